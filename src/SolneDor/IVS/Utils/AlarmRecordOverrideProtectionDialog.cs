/*
 * Lets the user pick video sources, look up each one's write-protected time ranges, list them and
 * remove the checked ones. The constructor loads sources from every installation; bRequest_Click
 * clears the list, blocks the buttons and hands the checked sources to a background thread.
 * startListWriteProtections starts one asynchronous query per source, whose callbacks fill the two
 * shared dictionaries under a lock, then waits and calls showResults, which moves to the UI
 * thread, shows rows and errors and empties the dictionaries. Removal runs synchronously on the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Utils
{
    public partial class AlarmRecordOverrideProtectionDialog : DefaultForm
    {
        protected virtual string getName() { return _class; }
        private const string _class = "AlarmRecordOverrideProtectionDialog";
        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Holds the sources whose query failed; it is guarded by the lock on _collectedRanges, not
        /// on itself, and is emptied by showResults after each request.
        /// </summary>
        private Dictionary<IEntity, Error> _collectedErrors = new Dictionary<IEntity, Error>();

        /// <summary>
        /// Maps each source that answered without error to its ranges, so within one request a
        /// source lands in at most one of the two dictionaries.
        /// </summary>
        private Dictionary<IEntity, List<Globals.Range>> _collectedRanges = new Dictionary<IEntity, List<Globals.Range>>();

        public AlarmRecordOverrideProtectionDialog()
        {
            InitializeComponent();

            // Must follow InitializeComponent, because lbCameras is created there.
            initVideoSourcesList();
        }

        /// <summary>
        /// Resolves and fills video sources list.
        /// </summary>
        private void initVideoSourcesList()
        {
            List<IEntity> entities = new List<IEntity>();
            foreach (Guid installationID in CoreServiceHelper.GetInstallationIDs())
            {
                // Installations without an entity manager proxy are logged and skipped, so the
                // list can end up partial or empty.
                IEntityMgrProxy entProxy = CoreServiceHelper.TryGetIEntityMgrProxy(installationID);
                if (entProxy == null)
                {
                    _log.Warn(string.Format("[{0}.initVideoSourcesList] Could not get IEntityMgrProxy for {1}", getName(), installationID));
                    continue;
                }
                List<IEntity> temp = new List<IEntity>(entProxy.GetLocalEntityCopiesByType(EntityType.VideoSource));
                // Keeps only sources whose parents are all enabled, checked against the same
                // installation's proxy.
                temp.RemoveAll(entity => !entProxy.AreAllParentsEnabled(entity.ID, true));
                entities.AddRange(temp);
            }
            lbCameras.SetEntitiesGeneric(entities, new List<IEntity>());
        }

        /// <param name="state">If <c>true</c>, return to normal ui, if <c>false</c>, ui blocked while executing a task</param>
        private void setUIEnabledState(bool state)
        {
            // Callable from the worker thread; the call is re-run on the form's thread through its
            // Invoke. Only the three action controls are blocked, so the close button stays
            // usable.
            if (Utilities.InvokeRequired)
            {
                Invoke(new Action<bool>(setUIEnabledState), state);
                return;
            }
            Cursor = state ? Cursors.Default : Cursors.WaitCursor;
            bRequest.Enabled = state;
            bRemove.Enabled = state;
            cbSelectAll.Enabled = state;
        }

        #region EventHandler

        private void cbSelectAll_CheckedChanged(object sender, EventArgs e)
        {
            // Unchecking clears every check, including ones the user set by hand.
            if (cbSelectAll.Checked)
            {
                lbCameras.CheckAll();
                return;
            }
            lbCameras.UnCheckAll();
        }

        private void bRequest_Click(object sender, EventArgs e)
        {
            // The old rows are cleared before the count check, so pressing with nothing checked
            // just empties the list.
            lvProtectedAlarmrecordings.Items.Clear();
            List<IEntity> lstVSs = lbCameras.GetCheckedEntitiesGeneric();
            if (lstVSs.Count <= 0)
                return;
            setUIEnabledState(false); // execute everything in a new thread to avoid deadlocks (handle not valid response on report)
            // A background thread does not keep the process alive on exit; the checked list is
            // passed as the thread state.
            new Thread(new ParameterizedThreadStart(startListWriteProtections)) { IsBackground = true }.Start(lstVSs);
        }

        #endregion

        private void startListWriteProtections(object state)
        {
            List<IAsyncResult> arrIARs = new List<IAsyncResult>();
            List<IEntity> lstVSs = state as List<IEntity>;
            // The callbacks run after their requests report completion, on several threads: the
            // results are stored one at a time and counted, and shown when all have arrived.
            CountdownEvent answered = new CountdownEvent(lstVSs.Count);
            // The countdown was sized to the list, and bRequest_Click never starts this with an
            // empty list, so each callback signals exactly once.
            foreach (IEntity currentEntity in lstVSs)
            {
                MediaSourceProxy proxy = new MediaSourceProxy(currentEntity); // don't use using here because of callback
                // The query covers the range from 0 up to the current time.
                IAsyncResult iar = proxy.BeginListWriteProtections(delegate(Error error, List<Globals.Range> list)
                {
                    try
                    {
                        lock (_collectedRanges)
                        {
                            // The return still runs the finally block, so the countdown is
                            // signaled on both the error and the success path.
                            if (error != Error.OK)
                            {
                                _collectedErrors.Add(currentEntity, error);
                                return;
                            }
                            _collectedRanges.Add(currentEntity, list);
                        }
                    }
                    finally
                    {
                        answered.Signal();
                    }
                }, 0, TimeUtils.NowAsLong);
                arrIARs.Add(iar);
            }

            // wait for all asyncs to be done
            foreach (IAsyncResult iar in arrIARs)
            {
                // Finished requests are skipped; the others block this worker thread, never the UI
                // thread.
                if (iar.IsCompleted)
                    continue;
                iar.AsyncWaitHandle.WaitOne();
            }
            answered.Wait();
            showResults();
        }

        private void showResults()
        {
            if (Utilities.InvokeRequired)
            {
                Utilities.Invoke(new MethodInvoker(showResults));
                return;
            }
            // Buttons are re-enabled before the rows are added.
            setUIEnabledState(true);

            // fill list
            List<ListViewItem> items = new List<ListViewItem>();
            // One row per range, so a source that answered with an empty list adds no row. The
            // dictionaries are read without the lock because every callback has already signaled.
            foreach (IEntity entity in _collectedRanges.Keys)
            {
                List<Globals.Range> list = _collectedRanges[entity];
                foreach (Globals.Range r in list)
                    items.Add(createListViewItem(entity, r));
            }
            lvProtectedAlarmrecordings.Items.AddRange(items.ToArray());

            // handle errors
            if (_collectedErrors.Count != 0)
            {
                // With failing sources A and B the message is the text, then a line with two
                // spaces and A, then one with two spaces and B.
                string message = Constants.GetString("WriteProtection_QueryErrorMsg");
                foreach (IEntity entity in _collectedErrors.Keys)
                    message += Environment.NewLine + "  " + entity.Name;
                Utilities.ShowError(message);
            }
            // Clearing here lets the next request start from empty dictionaries.
            _collectedRanges.Clear();
            _collectedErrors.Clear();
        }

        private ListViewItem createListViewItem(IEntity entity, Globals.Range r)
        {
            // The Range kept in Tag lets removal recover source, installation and times from a
            // checked row.
            return new ListViewItem()
            {
                Text = entity.Name,
                SubItems = { formatTime(r.Start), formatTime(r.Stop) },
                Tag = r
            };
        }

        private string formatTime(long timestamp)
        {
            DateTime time = TimeUtils.LongToDateTime(timestamp);
            // For example a date and time render as the short date, " - ", then the long time.
            return string.Format("{0} - {1}", time.ToShortDateString(), time.ToLongTimeString());
        }

        private IEnumerable<Globals.Range> getCheckedProtectedRanges()
        {
            // Lazily yields the Range of each checked row; every row is built by
            // createListViewItem, so each Tag is a Range.
            foreach (ListViewItem item in lvProtectedAlarmrecordings.CheckedItems)
                yield return (Globals.Range)item.Tag;
        }

        private void bRemove_Click(object sender, EventArgs e)
        {
            // Proxies are cached per installation and source ID so several ranges of one source
            // share one proxy; all are disposed after the loop.
            EntityDataStorage<MediaSourceProxy> proxyStorage = new EntityDataStorage<MediaSourceProxy>();
            bool removeFailure = false;
            foreach (Globals.Range range in getCheckedProtectedRanges())
            {
                MediaSourceProxy proxy;
                if (!proxyStorage.TryGetValue(range.InstallationID, range.ID, out proxy))
                {
                    proxy = new MediaSourceProxy(new Entity() { ID = range.ID, InstallationID = range.InstallationID });
                    proxyStorage.SetValue(range.InstallationID, range.ID, proxy);
                }
                // A failed removal is logged and the loop goes on with the remaining ranges.
                Error error = proxy.RemoveWriteProtection(range.Start, range.Stop);
                if (error != Error.OK)
                {
                    removeFailure = true;
                    _log.Warn(string.Format("[{0}.bRemove_Click] Could not remove write protection for {1} ({2} \\ {3}): {4}"
                        , getName(), proxy.EntityName, formatTime(range.Start), formatTime(range.Stop), error));
                }
            }
            foreach (MediaSourceProxy currentProxy in proxyStorage.Values)
                currentProxy.Dispose();

            // One summary message for all ranges; with nothing checked the loop does nothing and
            // the success message is shown.
            if (removeFailure)
                Utilities.ShowError(Constants.GetString("WriteProtection_RemoveFailureMsg"));
            else
                Utilities.ShowInfo(Constants.GetString("WriteProtection_RemoveSuccessMsg"), "");
        }
    }
}
