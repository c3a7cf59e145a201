/*
 * Shows triggered alarms as a sortable four-column list (priority with a per-media icon, name,
 * status, date) and links a clicked row to a details panel and, for the date column, to an archive
 * player. The host must call MyInitializeComponent before use, since it creates the image-index
 * cache, the comparer and the columns. SetAlarms then replaces all rows, marshalling to the UI
 * thread if needed. Column clicks change the shared comparer's key or direction, and
 * BeginInit/EndInit run Init on a pool thread and hand its Error to a callback.
 */
using System;
using System.Collections;
using System.Reflection;

using System.Collections.Generic;

using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using log4net;

using SolneDor.IVS.Globals;
using SolneDor.IVS.Utils;
using SolneDor.IVS.CoreServiceProxies;

namespace SolneDor.IVS.Archive
{
  [ToolboxItem(false)]
  public class AlarmSummaryControl : System.Windows.Forms.ListView
  {
    private static readonly ILog _log = LogManager.GetLogger( MethodBase.GetCurrentMethod().DeclaringType );
    private static readonly ILog _logProfiling = LogManager.GetLogger( "SolneDor.IVS.Archive.Profiling" );

    const string _class = "AlarmSummaryControl";

    protected virtual string getName()
    {
      return _class;
    }

    private string _processed;
    private string _open;
    /// <summary>
    /// Maps a media ID to its index in SmallImageList, so each icon is loaded only once.
    /// </summary>
    private Hashtable _idToImageIndex;
    /// <summary>
    /// The same object is set as ListViewItemSorter, so changing its fields and calling Sort
    /// reorders the rows.
    /// </summary>
    private AlarmComparer _sorter;

    public AlarmControl AlarmControl;
    public AlarmDetailsControl Details;
    public ArchivePanel Player;
    public ArchivePanelEx PlayerEx;
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.Container components = null;

    private InitDelegate _del;

    public AlarmSummaryControl()
    {
      // This call is required by the Windows.Forms Designer.
      InitializeComponent();
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing && components != null )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    public void MyDispose()
    {
      string cmethod = "[" + getName() + ".MyDispose]";

      _log.Info( cmethod + ( InvokeRequired ? " Should invoke" : " No need to invoke" ) );

      Items.Clear();
    }

    #region Component Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }
    /// <summary>
    /// Must run before SetAlarms, sorting or clicks, which use the cache, comparer and columns made
    /// here; the name column takes the width left after the other three (100+125+150=375), e.g. 425
    /// for an 800-pixel client area.
    /// </summary>
    internal void MyInitializeComponent()
    {
      _idToImageIndex = new Hashtable();
      _sorter = new AlarmComparer();
      // Default sorting is accoring to time
      _sorter.SortBy = AlarmComparer.SortByMember.Time;
      _sorter.ReverseOrder = true;

      this.View = System.Windows.Forms.View.Details;
      this.LabelEdit = false;
      this.MultiSelect = false;
      this.FullRowSelect = true;
      this.GridLines = true;
      this.SmallImageList = new System.Windows.Forms.ImageList();
      this.ListViewItemSorter = _sorter;

      for( int i = 0; i < 4; ++i )
      {
        switch( i )
        {
        case 0 : Columns.Add( Constants.GetString( "List.Priority" ), 100, HorizontalAlignment.Center ); continue;
        case 1 : Columns.Add( Constants.GetString( "List.Name" ), ClientRectangle.Width - 375, HorizontalAlignment.Left ); continue;
        case 2 : Columns.Add( Constants.GetString( "List.Status" ), 125, HorizontalAlignment.Center ); continue;
        case 3 : Columns.Add( Constants.GetString( "List.Date" ), 150, HorizontalAlignment.Left ); continue;
        }
      }
      _processed = Constants.GetString( "Status.Processed" );
      _open = Constants.GetString( "Status.Open" );

      this.ColumnClick += new ColumnClickEventHandler( onColumnClick );

      this.Resize += new EventHandler( onResize );
      this.MouseDown += new MouseEventHandler( onMouseDown );
    }
    #endregion

    private delegate Error InitDelegate( ref Action<Error> cb);
    public IAsyncResult BeginInit( Action<Error> cb)
    {
      string cmethod = "[" + getName() + ".BeginInit]";
      if( _log.IsDebugEnabled )
        _log.Debug( cmethod );

      InitDelegate del = new InitDelegate( this.Init );
      // Init ignores cb, but EndInvoke in EndInit returns it through the ref parameter, so the
      // callback receives Init's result.
      IAsyncResult iar = del.BeginInvoke( ref cb, new AsyncCallback( this.EndInit ), del );
      // Set after BeginInvoke returns; EndInit takes the delegate from the async state.
      _del = del;

      if( _log.IsDebugEnabled )
        _log.Debug( cmethod + " Returning" );
      return iar;
    }
    private Error Init( ref Action<Error> cb )
    {
      return Init();
    }
    private void EndInit( IAsyncResult iar )
    {
      string cmethod = "[" + getName() + ".EndInit]";
      if( _log.IsDebugEnabled )
        _log.Debug( cmethod );

      // The delegate comes from the async state, so this does not depend on _del having been set
      // yet.
      InitDelegate del = iar.AsyncState as InitDelegate;
      if( del == null )
      {
        _log.Error( cmethod + " Could not get function delegate, returning ..." );
        return;
      }

      Action<Error> cb = null;
      Error ret = del.EndInvoke( ref cb, iar );
      Utilities.CallDelegate( cmethod, cb, new object[] { ret } );
      _del = null;
    }
    internal Error Init()
    {
      return Error.OK;
    }

    internal void SetAlarms( List<ITriggeredAlarm> alarms )
    {
      if( InvokeRequired )
      {
        Invoke( new Action<List<ITriggeredAlarm>>( this.SetAlarms ), new object[] { alarms } );
        return;
      }

      // Empties the details panel, because every row, including any shown one, is removed below.
      Details.ShowDetails( null );

      ListViewItem[] arrItems = new ListViewItem[alarms.Count];
      for( int i = 0; i < arrItems.Length; ++i )
      {
        arrItems[i] = createItemFromAlarm( alarms[i] );
      }
      // Items are built before BeginUpdate, so the clear, add and sort happen in a single redraw.
      BeginUpdate();
      Items.Clear();
      Items.AddRange( arrItems );
      Sort();
      EndUpdate();
    }
    protected ListViewItem createItemFromAlarm( ITriggeredAlarm alarm )
    {
      // IDs of zero or less load no image and get no cache entry, so such items are created
      // without an image index.
      loadImage( alarm.Alarm.MediaID );

      ListViewItem item = null;
      if( _idToImageIndex.ContainsKey( alarm.Alarm.MediaID ) )
      {
        item = new ListViewItem( Alarm.GetLocalizedPriorityString( alarm.Alarm.Priority ), (int)_idToImageIndex[alarm.Alarm.MediaID] );
      }
      else
        item = new ListViewItem( Alarm.GetLocalizedPriorityString( alarm.Alarm.Priority ) );
      
      item.SubItems.Add( CoreServiceHelper.FormatName( alarm.InstallationID, alarm.Alarm.LocalizedName ) );
      // Priority 3 alarms show an empty status; the others show the localized processed or open
      // text.
      item.SubItems.Add( alarm.Alarm.Priority == 3 ? "" : alarm.Processed ? _processed : _open  );
      item.SubItems.Add( alarm.Time.ToShortDateString() + " " + alarm.Time.ToShortTimeString() );

      // onMouseDown casts Tag back to ITriggeredAlarm to seek the player and show details.
      item.Tag = alarm;
      return item;
    }
    protected void loadImage( long id )
    {
      string cmethod = "[" + getName() + ".loadImage]";
      if( id <= 0 )
        return;

      if( !_idToImageIndex.ContainsKey( id ) )
      {
        SmallImageList.Images.Add( ImageBlobHelper.GetStaticImage( id, 16 ) );
        // The image just added is last in the list, so its index is Count - 1.
        _idToImageIndex[id] = SmallImageList.Images.Count - 1;
      }
      return;
    }
    /// <summary>
    /// Gives column 1 the width left after the others, less 2 pixels: 800 - (100+125+150) - 2 =
    /// 423.
    /// </summary>
    private void onResize( object sender, EventArgs e )
    {
      int width = ClientRectangle.Width;
      int i;
      for( i = 0; i < Columns.Count; ++i )
      {
        if( i != 1 )
          width -= Columns[i].Width;
      }
      if( 1 < Columns.Count )
      {
        Columns[1].Width = width - 2;
      }
    }
    private void onMouseDown( object sender, System.Windows.Forms.MouseEventArgs e )
    {
      string cmethod = "[" + getName() + ".onMouseDown]";

      ListViewItem item = GetItemAt( e.X, e.Y );
      if( item == null )
        return;

      // Finds the clicked column by summing widths from the left; with widths 100, 423, 125 and
      // 150, x = 700 passes 100, 523 and 648 and stops at 798, giving column 3.
      int i = -1;
      int x = 0;
      for( int col = 0; col < Columns.Count; ++col )
      {
        x += Columns[col].Width;
        if( e.X < x )
        {
          i = col;
          break;
        }
      }

      // Only the date column seeks the player, and PlayerEx is preferred over Player; a click on
      // any column then shows the details.
      if( i == 3 )
      {
        if(PlayerEx != null)
        {
          PlayerEx.SetTimeFromExternal(TimeUtils.DateTimeToLong(((ITriggeredAlarm)item.Tag).Time));
        }
        else if(Player != null)
          Player.setTimeFromAlarmCtrl( TimeUtils.DateTimeToLong( ((ITriggeredAlarm)item.Tag).Time ));
      }
      if( Details != null )
        Details.ShowDetails( (ITriggeredAlarm)item.Tag );
      else
        _log.Info( cmethod + " No AlarmDetailsControl set" );
    }
    /// <summary>
    /// Column 3 and any other index fall back to sorting by time.
    /// </summary>
    private AlarmComparer.SortByMember columnToMember( int col )
    {
      switch( col )
      {
      case 1 : return AlarmComparer.SortByMember.Name;
      case 0 : return AlarmComparer.SortByMember.Priority;
      case 2 : return AlarmComparer.SortByMember.StatusArchive;
      }
      return AlarmComparer.SortByMember.Time;
    }
    private void onColumnClick( object sender, System.Windows.Forms.ColumnClickEventArgs e )
    {
      string cmethod = "[" + getName() + ".addAlarm]";

      AlarmComparer.SortByMember member = columnToMember( e.Column );

      // Clicking the current sort column flips the direction; a new column starts with
      // ReverseOrder true, like the default time sort.
      if( _sorter.SortBy == member )
      {
        _sorter.ReverseOrder = !_sorter.ReverseOrder;
      }
      else
      {
        _sorter.ReverseOrder = true;
        _sorter.SortBy = member;
      }
      Sort();
    }
  }
}
