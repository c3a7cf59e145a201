/*
 * Lists automatic-export errors from the checked runtime MDB entities and lets the user retry or
 * discard the checked rows. The query button copies the checked entities into _selectedMdbIDs and
 * starts a background thread. That thread creates or reuses one MultiMediaDBProxy per MDB,
 * collects errors and per-MDB query failures, then hands both to showExportErrors, which moves to
 * the UI thread to report the failures and fill listView1. The action button passes the checked
 * errors to a second background thread, which looks up the cached proxy for each error. The
 * _proxies cache is shared by these threads and OnClosing, and each of them locks the list before
 * using it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Utils
{
  public partial class AutomaticExportErrorsForm : DefaultForm
  {
    /// <summary>
    /// Cache of initialized proxies keyed by installation ID and MDB id; initProxy removes every
    /// match before adding, so it holds at most one entry per pair.
    /// </summary>
    private List<MultiMediaDBProxy> _proxies;
    private List<EntityIdentifier> _selectedMdbIDs;
    /// <summary>
    /// Read by retryErrors and discardErrors; a click assigns a new list rather than editing this
    /// one, and a running foreach keeps the list it started with.
    /// </summary>
    private List<IAutomaticExportError> _selectedErrors;

    public AutomaticExportErrorsForm()
    {
      InitializeComponent();

      _proxies = new List<MultiMediaDBProxy>();
      _selectedMdbIDs = new List<EntityIdentifier>();
      _selectedErrors = new List<IAutomaticExportError>();

      eclbMDBs.UpdateEntities = true;
    }

    protected override void OnClosing(CancelEventArgs e)
    {
      base.OnClosing(e);

      // Takes the same lock as the worker threads, so it waits for a worker that is in the middle
      // of using a proxy before disposing the cache.
      lock (_proxies)
      {
        _proxies.ForEach(p => p.Dispose());
        _proxies.Clear();
      }
      _selectedMdbIDs.Clear();
      // Ends the async state even when a worker started by a button has not yet reached its own
      // EndAsyncOperation.
      Utilities.EndAsyncOperation();
    }

    private void AutomaticExportErrorsForm_Load(object sender, EventArgs e)
    {
      bClose.Text = CommonStrings.Exit;
      // Index 0 selects retry; button2_Click treats any other index as discard.
      cbAction.SelectedIndex = 0;

      List<IEntity> mdbs = new List<IEntity>(CoreServiceHelper.GetIEntityMgrProxy(CoreServiceHelper.ConfigInstallationID).GetLocalEntityCopiesByType(EntityType.RuntimeMDB));
      eclbMDBs.SetEntitiesGeneric(mdbs, new List<IEntity>());
    }

    private void button1_Click(object sender, EventArgs e)
    {
      // The checked entities are read here on the UI thread, so the worker never touches the
      // control.
      _selectedMdbIDs = eclbMDBs.GetCheckedEntitiesGeneric().ConvertAll(entity => new EntityIdentifier(entity));

      listView1.Items.Clear();
      
      Utilities.StartAsyncOperation();

      new Thread(initProxies) { IsBackground = true }.Start();
    }

    /// <summary>
    /// Returns OK without touching a cached proxy whose State is Ready. Otherwise it removes and
    /// disposes any stale entry, creates a new proxy, and caches it only when Init returns OK. Any
    /// exception becomes Error.Unknown. It takes no lock itself; initProxies calls it inside
    /// lock(_proxies).
    /// </summary>
    private Error initProxy(Guid installationID, long id)
    {
      Error ret = Error.OK;

      try
      {
        MultiMediaDBProxy tmpProxy = _proxies.Find(p => p.InstallationID.Equals(installationID) && p.Id == id);

        if (tmpProxy == null || tmpProxy.State != ProxyState.Ready)
        {
          _proxies.RemoveAll(p => p.InstallationID.Equals(installationID) && p.Id == id);

          if (tmpProxy != null)
          {
            tmpProxy.Dispose();
          }

          tmpProxy = new MultiMediaDBProxy();
          
          ret = tmpProxy.Init(installationID, id);

          if (ret == Error.OK)
          {
            _proxies.Add(tmpProxy);
          }
        }
      }
      catch (Exception)
      {
        ret = Error.Unknown;
      }

      return ret;
    }

    private void initProxies()
    {
      Error error;
      Dictionary<EntityIdentifier, Error> queryErrors = new Dictionary<EntityIdentifier, Error>();
      List<IAutomaticExportError> resultList = new List<IAutomaticExportError>();

      // Iterates a copy because OnClosing clears _selectedMdbIDs in place on the UI thread.
      foreach (EntityIdentifier id in new List<EntityIdentifier>(_selectedMdbIDs))
      {
        lock (_proxies)
        {
          error = initProxy(id.InstallationID, id.EntityID);

          // An MDB whose proxy fails to initialize is skipped and gets no queryErrors entry; only
          // a failed GetAutomaticExportErrors call is reported.
          if (error == Error.OK)
          {
            MultiMediaDBProxy tmpProxy = _proxies.Find(p => p.InstallationID.Equals(id.InstallationID) && p.Id == id.EntityID);
            
            if (tmpProxy != null)
            {
              List<IAutomaticExportError> errors;
              error = tmpProxy.GetAutomaticExportErrors(out errors);

              if (error == Error.OK)
              {
                resultList.AddRange(errors);
              }
              else
              {
                queryErrors.Add(id, error);
              }
            }
          }
        }
      }

      // Runs once after the loop, even when nothing was checked, so the list is still replaced and
      // EndAsyncOperation still runs.
      showExportErrors(queryErrors, resultList);
    }

    private void showExportErrors(Dictionary<EntityIdentifier, Error> queryErrors, List<IAutomaticExportError> errors)
    {
      // Called from the worker thread, it re-enters itself through Utilities.Invoke so that the
      // controls and the message box are used only on the UI thread.
      if (Utilities.InvokeRequired)
      {
        Utilities.Invoke(new SolneDor.IVS.Globals.Action<Dictionary<EntityIdentifier, Error>, List<IAutomaticExportError>>(showExportErrors), queryErrors, errors);
      }
      else
      {
        Utilities.EndAsyncOperation();

        if (queryErrors.Count > 0)
        {
          StringBuilder sb = new StringBuilder(Constants.GetString("AutomaticExport.QueryErrorMsg"));
          sb.Append(Environment.NewLine);
          sb.Append(Environment.NewLine);          
          foreach (EntityIdentifier id in queryErrors.Keys)
          {
            sb.AppendFormat("{0}: {1}{2}", CoreServiceHelper.GetIEntityMgrProxy(id.InstallationID).GetLocalEntity(id.EntityID).Name, queryErrors[id].ToString(), Environment.NewLine);
          }

          MessageBox.Show(this, sb.ToString(), CommonStrings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // Names are cached by MdbID, so 50 errors from two MDBs cost two entity lookups; an MDB
        // that is not found shows as "???".
        Dictionary<long, string> mdbNames = new Dictionary<long, string>();
        List<ListViewItem> items = new List<ListViewItem>();

        foreach (IAutomaticExportError error in errors)
        {
          string mdbName;
          if (!mdbNames.TryGetValue(error.MdbID, out mdbName))
          {
            IEntity mdb = CoreServiceHelper.GetIEntityMgrProxy(error.InstallationID).GetLocalEntity(error.MdbID);
            mdbName = mdb != null ? mdb.Name : "???";

            mdbNames.Add(error.MdbID, mdbName);
          }

          ListViewItem item = createItem(error, mdbName);

          if (item != null)
          {
            items.Add(item);
          }
        }

        listView1.Items.Clear();
        listView1.Items.AddRange(items.ToArray());
      }
    }

    /// <summary>
    /// Sub-items follow the column order: empty text under the checkbox column, then start, entity
    /// name, path, backup day and error. For mdbName "MDB1" and ExportPath "x", the path cell reads
    /// "(MDB1) x". Tag keeps the error so that button2_Click can read it back.
    /// </summary>
    private ListViewItem createItem(IAutomaticExportError exportError, string mdbName)
    {
      ListViewItem item = new ListViewItem("");

      item.SubItems.Add(exportError.Start.ToString());
      item.SubItems.Add(exportError.EntityName);
      item.SubItems.Add(String.Format("({0}) {1}", mdbName, exportError.ExportPath));
      item.SubItems.Add(exportError.BackupDay.ToShortDateString());
      item.SubItems.Add(exportError.Error.ToString());

      item.Tag = exportError;

      return item;
    }

    private void button2_Click(object sender, EventArgs e)
    {
      List<IAutomaticExportError> selectedErrors = new List<IAutomaticExportError>();

      foreach (ListViewItem item in listView1.CheckedItems)
      {
        selectedErrors.Add((IAutomaticExportError)item.Tag);
      }

      // With no checked rows it returns before replacing _selectedErrors or starting an async
      // operation.
      if (selectedErrors.Count == 0)
      {
        return;
      }

      _selectedErrors = selectedErrors;

      Thread t;

      if (cbAction.SelectedIndex == 0)
      {
        // This notice is shown on the UI thread before the retry thread starts; the discard path
        // shows none.
        Utilities.ShowInfo(Constants.GetString("AutomaticExport.Retry"), String.Empty);
        t = new Thread(retryErrors);
      }
      else
      {
        t = new Thread(discardErrors);
      }
      
      Utilities.StartAsyncOperation();

      t.IsBackground = true;
      t.Start();
    }

    private void retryErrors()
    {
      foreach (IAutomaticExportError exportError in _selectedErrors)
      {
        // The proxy is matched by installation ID and MdbID. Errors whose server has
        // no cached proxy are skipped silently.
        lock (_proxies)
        {
          MultiMediaDBProxy tmp = _proxies.Find(p => p.InstallationID.Equals(exportError.InstallationID) && p.Id == exportError.MdbID);
        
          if (tmp != null)
          {
            tmp.RetryExport(exportError);
          }
        }
      }

      // The list is not refreshed afterwards, so retried rows stay visible until the next query.
      Utilities.Invoke(new MethodInvoker(Utilities.EndAsyncOperation));
    }

    private void discardErrors()
    {
      foreach (IAutomaticExportError exportError in _selectedErrors)
      {
        lock (_proxies)
        {
          MultiMediaDBProxy tmp = _proxies.Find(p => p.InstallationID.Equals(exportError.InstallationID) && p.Id == exportError.MdbID);

          if (tmp != null)
          {
            tmp.DiscardExport(exportError);
          }
        }
      }

      // As with retry, listView1 keeps the discarded rows until the next query.
      Utilities.Invoke(new MethodInvoker(Utilities.EndAsyncOperation));
    }
  }
}
