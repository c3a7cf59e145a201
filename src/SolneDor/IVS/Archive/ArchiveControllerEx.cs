/*
 * Coordinates archive playback for the panes of a video grid, one pane at a time or in step when
 * synchronized. Panes register with GridObjectManager, and 200 ms after the last layout change
 * visibleCamerasChanged rebuilds a position-sorted list of ArchiveProxy objects. Each proxy pairs
 * a pane with its camera's media info from the shared MediaSourceProxyManager cache. Player,
 * joystick and pane events look up recording ranges, per pane in _states or merged in _syncRanges,
 * to decide where to play, step, pause or jump gaps. Range updates clear those caches and are
 * batched into a rebuild of the merged ranges. Export and write-protection dialogs also open from
 * here.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;

using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Events;
using SolneDor.IVS.GridLayers;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Layers;
using SolneDor.IVS.Renderer;
using SolneDor.IVS.Utils;

using log4net;
using System.Reflection;

namespace SolneDor.IVS.Archive
{
  /// <summary>
  /// Owns the managers and proxy list for the one player UI passed to the constructor. Subclasses
  /// may override the virtual hooks for entity lookup, lock acquisition, joystick handling and
  /// extra export data.
  /// </summary>
  public class ArchiveControllerEx : IArchiveControllerEx
  {
    private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    private const string _class = "ArchiveControllerEx";
    /// <summary>
    /// Supplies the class name used in the bracketed location prefixes of log messages; it is
    /// virtual so a subclass can report its own name.
    /// </summary>
    protected virtual string getName()
    {
      return _class;
    }

    /// <summary>
    /// Raised by fireArchiveTimeChanged with the sync master's time, or with the stored time when
    /// no master exists. It is raised only when that value differs from the last one raised.
    /// </summary>
    public event Action<long> CurrentArchiveTimeChanged;

    /// <summary>
    /// Wraps one grid pane and its camera's media info behind a single object. Playback and pane
    /// state calls go to the grid object, range and metadata calls go to the media info. Goto
    /// requests are throttled, so a rapid series of them collapses into at most one executed goto
    /// per 150 ms interval.
    /// </summary>
    private class ArchiveProxy : IArchiveProxyEx, IArchiveGridObjectEx, IArchiveMediaInfoEx
    {
      private IArchiveMediaInfoEx _mediaInfo = null;
      private IArchiveGridObjectEx _gridObject = null;
      private ArchiveControllerEx _controller = null;

      /// <summary>
      /// Kept as one delegate instance so that the exact same handler can be added to the grid
      /// object's TimeChanged event and later removed from it.
      /// </summary>
      private TimeChangedDelegate _timeChangedFromGridObject = null;
      /// <summary>
      /// Subscribers of this proxy; while there are none, the proxy stays unsubscribed from the
      /// grid object.
      /// </summary>
      private event TimeChangedDelegate _timeChanged = null;

      /// <summary>
      /// Plays the same single-instance role as the time delegate, for the media info's
      /// RangesUpdated event.
      /// </summary>
      private Action<IArchiveMediaInfoEx> _rangesUpdatedFromMediaInfo = null;
      private event Action<IArchiveMediaInfoEx> _rangesUpdated = null;

      /// <summary>
      /// Raised from onRestrictionsChanged. The proxy listens to the grid object's event for its
      /// whole life, so only local subscribers are tracked here.
      /// </summary>
      private event Action<IArchiveGridObjectEx> _restrictionsChanged = null;

      internal ArchiveProxy(ArchiveControllerEx controller, IArchiveMediaInfoEx mediaInfo, IArchiveGridObjectEx gridObject)
      {
        _controller = controller;
        _mediaInfo = mediaInfo;
        _gridObject = gridObject;
        _timeChangedFromGridObject = new TimeChangedDelegate(timeChangedFromGridObject);
        _rangesUpdatedFromMediaInfo = new Action<IArchiveMediaInfoEx>(rangesUpdatedFromMediaInfo);

        // The grid object is dereferenced here, so constructing a proxy with a null grid object
        // throws.
        _gridObject.RestrictionsChanged += new Action<IArchiveGridObjectEx>(onRestrictionsChanged);

        // AutoReset is true, but gotoTimerElapsed stops the timer as its first step, so each Start
        // leads to one run.
        _gotoTimer = new System.Timers.Timer();
        _gotoTimer.AutoReset = true;
        _gotoTimer.Interval = 150;
        _gotoTimer.Elapsed += new ElapsedEventHandler(gotoTimerElapsed);

      }

      /// <summary>
      /// Time of the last executed goto. The value -1 makes the first Goto run at once, because now
      /// minus -1 exceeds the interval.
      /// </summary>
      private long _lastGotoExecuted = -1;

      public override string ToString()
      {
        return string.Format("ArchiveProxy for [{0}/{1}, UniqueID {2}, {3}]",
                             EntityName, EntityID, ID, Position);
      }

      /// <summary>
      /// Restrictions change which ranges count for this pane. The controller's cached range for
      /// this pane ID is therefore dropped, under the same lock getState uses, so the next lookup
      /// recomputes it. Subscribers then get RestrictionsChanged and RangesUpdated, both with this
      /// proxy as sender.
      /// </summary>
      private void onRestrictionsChanged(IArchiveGridObjectEx sender)
      {

        Monitor.Enter(_controller._states);
        try
        {
          if (_controller._states.ContainsKey(ID))
          {
            _controller._states.Remove(ID);
          }

        }
        finally
        {
          Monitor.Exit(_controller._states);
        }

        if (_restrictionsChanged != null) Utilities.CallDelegate("[ArchiveProxy.onRestrictionsChanged]", _restrictionsChanged, this);

        if (_rangesUpdated != null) Utilities.CallDelegate("", _rangesUpdated, this);
      }

      /// <summary>
      /// Puts this proxy in place of the grid object as sender, so controller handlers receive the
      /// proxy itself.
      /// </summary>
      private void timeChangedFromGridObject(IArchiveGridObjectEx gridObject, long time)
      {
        Utilities.CallDelegate("", _timeChanged, this, time);
      }

      /// <summary>
      /// Passes the media info on unchanged as sender. The handlers attached in
      /// visibleCamerasChanged ignore the argument and use their captured proxy instead.
      /// </summary>
      private void rangesUpdatedFromMediaInfo(IArchiveMediaInfoEx sender)
      {
        Utilities.CallDelegate("", _rangesUpdated, sender);
      }

      #region IArchiveGridObject

      public void Goto(GotoMode mode, System.DateTime time)
      {
        Goto(mode, TimeUtils.DateTimeToLong(time));
      }

      public Guid InstallationID
      {
        get
        {
          return _mediaInfo.InstallationID;
        }
      }

      /// <summary>
      /// Without a grid object these getters return -1, an invalid position, false, AudioMode.None,
      /// 0 or Overlay.None, and the setters do nothing.
      /// </summary>
      public long CameraID
      {
        get
        {
          if (_gridObject == null)
            return -1;
          return _gridObject.CameraID;
        }
      }

      public long ID
      {
        get
        {
          if (_gridObject == null)
            return -1;
          return _gridObject.ID;
        }
      }

      public GridPosition Position
      {
        get
        {
          if (_gridObject == null)
            return new GridPosition(-1, -1);
          return _gridObject.Position;
        }
      }

      public bool Selected
      {
        get
        {
          if (_gridObject == null)
            return false;
          return _gridObject.Selected;
        }
        set
        {
          if (_gridObject != null)
            _gridObject.Selected = value;
        }
      }

      public AudioMode AudioMode
      {
        get
        {
          if (_gridObject == null)
            return AudioMode.None;
          return _gridObject.AudioMode;
        }
      }

      public float Speed
      {
        get
        {
          if (_gridObject == null)
            return 0.0F;
          return _gridObject.Speed;
        }
        set
        {
          if (_gridObject != null)
            _gridObject.Speed = value;
        }
      }

      public int Volume
      {
        get
        {
          if (_gridObject == null)
            return 0;
          return _gridObject.Volume;
        }
        set
        {
          if (_gridObject != null)
            _gridObject.Volume = value;
        }
      }

      public bool Mute
      {
        get
        {
          if (_gridObject == null)
            return false;
          return _gridObject.Mute;
        }
        set
        {
          if (_gridObject != null)
            _gridObject.Mute = value;
        }
      }

      public Overlay ShowOverlay
      {
        get
        {
          if (_gridObject == null)
            return Overlay.None;
          return _gridObject.ShowOverlay;
        }
        set
        {
          if (_gridObject != null)
            _gridObject.ShowOverlay = value;
        }
      }

      public long Time
      {
        get
        {
          if (_gridObject == null)
            return -1;
          return _gridObject.Time;
        }
      }

      /// <summary>
      /// Subscribes the forwarding handler to the grid object when the first subscriber arrives and
      /// removes it after the last one leaves. A proxy that nobody listens to therefore stops
      /// forwarding time changes, and visibleCamerasChanged relies on this when it unsubscribes old
      /// proxies.
      /// </summary>
      public event TimeChangedDelegate TimeChanged
      {
        add
        {
          if (_timeChanged == null || _timeChanged.GetInvocationList() == null ||
              _timeChanged.GetInvocationList().Length == 0)
          {
            _gridObject.TimeChanged += _timeChangedFromGridObject;
          }
          _timeChanged += value;
        }
        remove
        {
          _timeChanged -= value;
          if (_timeChanged == null || _timeChanged.GetInvocationList() == null ||
              _timeChanged.GetInvocationList().Length == 0)
          {
            _gridObject.TimeChanged -= _timeChangedFromGridObject;
          }
        }
      }

      /// <summary>
      /// Pending goto request, where -1 means none. Goto writes it, and gotoTimerElapsed takes it
      /// atomically, possibly on a timer thread.
      /// </summary>
      private long _lastGotoTime = -1;
      /// <summary>
      /// This value is not reset after use, so a timer run executes whichever mode was stored last.
      /// </summary>
      private GotoMode _lastGotoMode = GotoMode.Next;
      /// <summary>
      /// Runs the latest stored goto at most once per timer period. A time of -1 means nothing is
      /// pending, and times of 0 or less are dropped. It runs either on the caller's thread or on a
      /// thread-pool thread from System.Timers.Timer. The timer is stopped and the pending time
      /// taken before the goto runs, so a goto stored meanwhile starts the timer again and is not
      /// lost.
      /// </summary>
      private void gotoTimerElapsed(object sender, ElapsedEventArgs args)
      {
        _gotoTimer.Stop();
        long time = Interlocked.Exchange(ref _lastGotoTime, -1);
        if (time > 0)
        {
          // Passes the wrapped grid object rather than this proxy. The final Goto inside
          // onTimeChangedFromUI therefore reaches the pane directly and does not pass through this
          // throttle again.
          _controller.onTimeChangedFromUI(_gridObject, _lastGotoMode, time);
          _lastGotoExecuted = TimeUtils.NowAsLong;
        }
      }

      /// <summary>
      /// Derives a target one unit away from the current time and leaves the real stepping to the
      /// goto mode. With Time 1000, Next targets 1001, Previous targets 999 and any other mode
      /// targets 1000.
      /// </summary>
      public void Goto(GotoMode mode)
      {
        if (mode == GotoMode.Next)
          Goto(mode, Time + 1);
        else if (mode == GotoMode.Previous)
          Goto(mode, Time - 1);
        else
          Goto(mode, Time);
      }

      private System.Timers.Timer _gotoTimer = null;
      /// <summary>
      /// Stores the latest request. It runs the request at once if more than one interval has
      /// passed since the last executed goto; otherwise it makes sure the timer is running.
      /// Example: calls at 0, 50 and 100 ms run the first immediately and start the timer at 50. At
      /// about 200 ms the timer executes only the request stored at 100, because it overwrote the
      /// one from 50.
      /// </summary>
      public void Goto(GotoMode mode, long time)
      {
        _lastGotoMode = mode;
        _lastGotoTime = time;

        if (TimeUtils.NowAsLong - _lastGotoExecuted > _gotoTimer.Interval)
        {
          gotoTimerElapsed(this, null);
        }
        else
        {
          if (!_gotoTimer.Enabled)
          {
            _gotoTimer.Start();
          }
        }
      }

      /// <summary>
      /// These forward without null checks; the constructor already requires a grid object.
      /// </summary>
      public bool IsPlaying
      {
        get
        {
          return _gridObject.IsPlaying;
        }
      }

      public void Play(long time)
      {
        _gridObject.Play(time);
      }

      public void Pause()
      {
        _gridObject.Pause();
      }

      public ToolStripItem[] ContextMenuItems
      {
        get
        {
          return _gridObject.ContextMenuItems;
        }
      }

      public void ContextMenuOpening()
      {
        _gridObject.ContextMenuOpening();
      }
      #endregion

      #region IArchiveGridObjectEx
      /// <summary>
      /// These explicit implementations forward straight to the grid object. The range properties
      /// at the end of the class reach them through interface casts.
      /// </summary>
      bool IArchiveGridObjectEx.HasRestrictions
      {
        get
        {
          return _gridObject.HasRestrictions;
        }
      }

      IEnumerable<IArchiveRestriction> IArchiveGridObjectEx.Restrictions
      {
        get
        {
          return _gridObject.Restrictions;
        }
      }

      void IArchiveGridObjectEx.AddRestriction(IArchiveRestriction restriction)
      {
        _gridObject.AddRestriction(restriction);
      }

      void IArchiveGridObjectEx.RemoveRestriction(IArchiveRestriction restriction)
      {
        _gridObject.RemoveRestriction(restriction);
      }

      void IArchiveGridObjectEx.RemoveAllRestrictions()
      {
        _gridObject.RemoveAllRestrictions();
      }

      /// <summary>
      /// Only the local list changes; the subscription to the grid object was made in the
      /// constructor.
      /// </summary>
      public event Action<IArchiveGridObjectEx> RestrictionsChanged
      {
        add
        {
          _restrictionsChanged += value;
        }
        remove
        {
          _restrictionsChanged -= value;
        }
      }
      #endregion

      #region IArchiveMediaInfoEx

      public long EntityID
      {
        get
        {
          return _mediaInfo.EntityID;
        }
      }

      public string EntityName
      {
        get
        {
          return _mediaInfo.EntityName;
        }
      }

      public List<long> GetAvailableScenarios()
      {
        return _mediaInfo.GetAvailableScenarios();
      }

      public List<Range> GetAlarmRanges()
      {
        return _mediaInfo.GetAlarmRanges();
      }

      public List<Range> GetAlarmRanges(IEnumerable<IArchiveRestriction> restrictions)
      {
        return _mediaInfo.GetAlarmRanges(restrictions);
      }

      public List<Range> GetNormalRanges()
      {
        return _mediaInfo.GetNormalRanges();
      }

      public List<Range> GetNormalRanges(IEnumerable<IArchiveRestriction> restrictions)
      {
        return _mediaInfo.GetNormalRanges(restrictions);
      }

      public List<Range> GetCumulatedRanges()
      {
        return _mediaInfo.GetCumulatedRanges();
      }

      public List<Range> GetCumulatedRanges(IEnumerable<IArchiveRestriction> restrictions)
      {
        return _mediaInfo.GetCumulatedRanges(restrictions);
      }

      public List<UserCommentArgs> Comments
      {
        get
        {
          return _mediaInfo.Comments;
        }
      }

      /// <summary>
      /// Uses the same first-in, last-out subscription scheme as TimeChanged, applied to the media
      /// info's RangesUpdated. The media info is shared by every proxy of the same camera, so each
      /// proxy subscribes its own delegate.
      /// </summary>
      public event Action<IArchiveMediaInfoEx> RangesUpdated
      {
        add
        {
          if (_rangesUpdated == null ||
              _rangesUpdated.GetInvocationList() == null ||
              _rangesUpdated.GetInvocationList().Length == 0)
          {
            _mediaInfo.RangesUpdated += _rangesUpdatedFromMediaInfo;
          }
          _rangesUpdated += value;
        }
        remove
        {
          _rangesUpdated -= value;

          if (_rangesUpdated == null ||
              _rangesUpdated.GetInvocationList() == null ||
              _rangesUpdated.GetInvocationList().Length == 0)
          {
            _mediaInfo.RangesUpdated -= _rangesUpdatedFromMediaInfo;
          }
        }
      }

      /// <summary>
      /// Starts a refresh whose result arrives later through RangesUpdated. UpdateRanges below
      /// returns an Error instead, and the CurrentArchiveTime setter calls it directly.
      /// </summary>
      public void BeginUpdateRanges()
      {
        _mediaInfo.BeginUpdateRanges();
      }

      public Error UpdateRanges()
      {
        return _mediaInfo.UpdateRanges();
      }

      public Error GetAlarmRecording(DateTime time, out Range range)
      {
        throw new Exception("The method or operation is not implemented.");
      }

      /// <summary>
      /// Start and stop are passed by reference so the media info can write values back. The
      /// protection dialog code reads them afterwards for its messages.
      /// </summary>
      public Error SetWriteProtection(ref long startTimestamp, ref long stopTimestamp)
      {
        return _mediaInfo.SetWriteProtection(ref startTimestamp, ref stopTimestamp);
      }

      public Error RemoveWriteProtection(long startTimestamp, long stopTimestamp)
      {
        return _mediaInfo.RemoveWriteProtection(startTimestamp, stopTimestamp);
      }

      public Error ListWriteProtections(long startTimestamp, long stopTimestamp, out List<Range> protectedRanges)
      {
        return _mediaInfo.ListWriteProtections(startTimestamp, stopTimestamp, out protectedRanges);
      }
      #endregion

      /// <summary>
      /// Chooses restricted or unrestricted cumulated ranges depending on whether the pane has
      /// restrictions. Every read asks the media info again, so a caller that reads the property
      /// several times makes several lookups.
      /// </summary>
      public List<Range> CumulatedRanges
      {
        get
        {
          if (((IArchiveGridObjectEx)this).HasRestrictions)
            return ((IArchiveMediaInfoEx)this).GetCumulatedRanges(((IArchiveGridObjectEx)this).Restrictions);
          return ((IArchiveMediaInfoEx)this).GetCumulatedRanges();
        }
      }

      /// <summary>
      /// Makes the same choice as CumulatedRanges, for alarm recordings only.
      /// </summary>
      public List<Range> AlarmRanges
      {
        get
        {
          if (((IArchiveGridObjectEx)this).HasRestrictions)
            return ((IArchiveMediaInfoEx)this).GetAlarmRanges(((IArchiveGridObjectEx)this).Restrictions);
          else
            return ((IArchiveMediaInfoEx)this).GetAlarmRanges();
        }
      }

      /// <summary>
      /// Makes the same choice as CumulatedRanges, for normal recordings only.
      /// </summary>
      public List<Range> NormalRanges
      {
        get
        {
          if (((IArchiveGridObjectEx)this).HasRestrictions)
            return ((IArchiveMediaInfoEx)this).GetNormalRanges(((IArchiveGridObjectEx)this).Restrictions);
          else
            return ((IArchiveMediaInfoEx)this).GetNormalRanges();
        }
      }

      public System.Drawing.Image GetImage()
      {
        System.Drawing.Image img = null;

        
        return img;
      }
    }

    /// <summary>
    /// Caches one media proxy per installation and media source ID, so that all panes showing a
    /// camera share its range data. Every proxy it creates reports range updates to the
    /// controller's onRangesUpdated. A two-minute timer, started by Get, asks every cached proxy to
    /// refresh.
    /// </summary>
    private class MediaSourceProxyManager
    {
      private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
      private const string _class = "MediaSourceProxyManager";
      protected virtual string getName()
      {
        return _class;
      }

      /// <summary>
      /// Keyed by installation and entity ID. The storage object also serves as the lock for every
      /// access in this class.
      /// </summary>
      private EntityDataStorage<MediaSourceProxy> _mediaProxies;

      private Action<IArchiveMediaInfoEx> _onRangesUpdated;

      /// <summary>
      /// The controller's virtual createMediaSourceProxy. A null result means the entity is
      /// unknown, and nothing is cached for it.
      /// </summary>
      private Globals.Func<Guid, long, MediaSourceProxy> _createMediaSourceProxy;

      internal MediaSourceProxyManager(Action<IArchiveMediaInfoEx> rangesUpdatesCallback, Globals.Func<Guid, long, MediaSourceProxy> createMediaSourceProxy)
      {
        _mediaProxies = new EntityDataStorage<MediaSourceProxy>();
        _onRangesUpdated = rangesUpdatesCallback;
        _createMediaSourceProxy = createMediaSourceProxy;
        // Removing an installation drops all of its cached proxies, so later Get calls for that
        // installation create new ones.
        CoreServiceHelper.OnInstallationRemoved += new Action<Guid>(onInstallationRemoved);

        _timer = new System.Timers.Timer();
        _timer.AutoReset = true;
        // 2 mins
        _timer.Interval = 120000;
        _timer.Elapsed += new ElapsedEventHandler(updateTimerElapsed);
      }

      private void onInstallationRemoved(Guid installationID)
      {
        Monitor.Enter(_mediaProxies);
        try
        {
          _mediaProxies.RemoveAll(installationID);
        }
        finally
        {
          Monitor.Exit(_mediaProxies);
        }
      }

      /// <summary>
      /// Runs on a thread-pool thread every 120000 ms while enabled. The count in the log message
      /// is read before the lock is taken.
      /// </summary>
      private void updateTimerElapsed(object sender, ElapsedEventArgs args)
      {
        string location = "[" + getName() + ".updateTimerElapsed]";
        if (_log.IsDebugEnabled)
        {
          _log.DebugFormat("{0} Timer callback, updating TiemRange info for {1} MediaSourceProxies",
                           location, _mediaProxies.Count);
        }
        updateAll();
      }

      /// <summary>
      /// Only starts a refresh on each proxy. Finished refreshes come back through RangesUpdated to
      /// onRangesUpdated, which clears cached states and rebuilds the synchronized ranges.
      /// </summary>
      internal void updateAll()
      {
        Monitor.Enter(_mediaProxies);
        try
        {
          foreach (MediaSourceProxy proxy in _mediaProxies.Values)
          {
            proxy.BeginUpdateRanges();
          }
        }
        finally
        {
          Monitor.Exit(_mediaProxies);
        }
      }

      /// <summary>
      /// Disposes and forgets every cached proxy and disables the timer; the next Get starts the
      /// timer again.
      /// </summary>
      internal void Clear()
      {
        Monitor.Enter(_mediaProxies);
        try
        {
          foreach (MediaSourceProxy proxy in _mediaProxies.Values)
          {
            proxy.Dispose();
          }
          _mediaProxies.Clear();
        }
        finally
        {
          Monitor.Exit(_mediaProxies);
        }
        _timer.Enabled = false;
      }

      private System.Timers.Timer _timer;

      /// <summary>
      /// Negative IDs, and entities missing from the local copy, return null. The first Get creates
      /// the proxy and (re)starts the refresh timer, which Clear stops.
      /// </summary>
      internal IArchiveMediaInfoEx Get(Guid installationID, long mediaSourceID)
      {
        if (mediaSourceID < 0)
          return null;
        MediaSourceProxy mediaProxy = null;

        Monitor.Enter(_mediaProxies);
        try
        {
          // A proxy is created only for a missing key. If the factory returns null, the method
          // returns null and stores nothing, so a later Get tries again; the finally block still
          // releases the lock on that early return.
          if (!_mediaProxies.ContainsKey(installationID, mediaSourceID))
          {

            mediaProxy = _createMediaSourceProxy(installationID, mediaSourceID);
            if (mediaProxy == null)
              return null;
            // Each new proxy reports its range updates to the controller.
            mediaProxy.RangesUpdated += _onRangesUpdated;
            _mediaProxies.SetValue(installationID, mediaSourceID, mediaProxy);
          }
        }
        finally
        {
          Monitor.Exit(_mediaProxies);
        }

        if (!_timer.Enabled)
        {
          _timer.Start();
        }

        // Read again through the indexer after the lock is released, so newly created and already
        // cached proxies both come from the storage.
        return _mediaProxies[installationID, mediaSourceID];
      }
    }

    /// <summary>
    /// The IArchivePanelEx handed to panes. Panes register, deregister and report position changes
    /// here, and each of these restarts a one-shot 200 ms timer, so a burst of layout changes leads
    /// to a single call of visibleCamerasChanged. It also holds the selected pane and tells the
    /// controller when the selection changes.
    /// </summary>
    private class GridObjectManager : IArchivePanelEx
    {
      private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
      private const string _class = "GridObjectManager";
      protected virtual string getName()
      {
        return _class;
      }

      private System.Timers.Timer _timer;
      private List<IArchiveGridObjectEx> _gridObjects;
      /// <summary>
      /// Time of the last pane removed in embedded mode, or -1. It is moved into the controller's
      /// stored time so the next layout can resume there.
      /// </summary>
      private long _lastTime = -1;
      private IArchiveGridObjectEx _goSelected = null;

      private ArchiveControllerEx _controller;

      internal GridObjectManager(ArchiveControllerEx controller)
      {
        _controller = controller;
        _gridObjects = new List<IArchiveGridObjectEx>();

        _timer = new System.Timers.Timer();
        _timer.AutoReset = false;
        _timer.Interval = 200;
        _timer.Elapsed += new ElapsedEventHandler(updateTimerElapsed);
      }

      /// <summary>
      /// Stop followed by Start restarts the countdown. For example, three registrations 50 ms
      /// apart trigger a single rebuild about 200 ms after the last one.
      /// </summary>
      private void resetTimer()
      {
        _timer.Stop();
        _timer.Start();
      }

      /// <summary>
      /// Runs on a thread-pool thread. The remembered time is handed over only when panes exist
      /// again; with no panes it is kept for a later run.
      /// </summary>
      private void updateTimerElapsed(object sender, ElapsedEventArgs args)
      {

        if (_lastTime > 0 && _gridObjects.Count > 0)
        {
          _controller._storedMediaTime = _lastTime;
          _lastTime = -1;
        }

        _controller.visibleCamerasChanged();
      }

      public IArchiveGridObjectEx Selected
      {
        get
        {
          return _goSelected;
        }
        set
        {
          _goSelected = value;
        }
      }

      /// <summary>
      /// A linear search that returns the first pane at that position, or null.
      /// </summary>
      public IArchiveGridObjectEx Get(GridPosition pos)
      {
        foreach (IArchiveGridObjectEx go in _gridObjects)
        {
          if (go.Position.Equals(pos))
            return go;
        }
        return null;
      }

      /// <summary>
      /// Sorts the live list in place by position and returns the first entry. An empty list makes
      /// the indexer throw.
      /// </summary>
      public IArchiveGridObjectEx GetFirst()
      {
        _gridObjects.Sort(
            delegate(IArchiveGridObjectEx objA, IArchiveGridObjectEx objB)
            {
              return objA.Position.CompareTo(objB.Position);
            });
        return _gridObjects[0];
      }

      /// <summary>
      /// Returns a copy, so callers can iterate while panes register or deregister.
      /// </summary>
      public List<IArchiveGridObjectEx> GetVisible()
      {
        return new List<IArchiveGridObjectEx>(_gridObjects);
      }

      #region IArchivePanelEx Members

      long IArchivePanelEx.CurrentArchiveTime
      {
        get
        {
          return _controller.CurrentArchiveTime;
        }
      }

      /// <summary>
      /// Refreshes every cached media source, not only the caller's.
      /// </summary>
      void IArchivePanelEx.UpdateTimeRange()
      {
        string location = "[" + getName() + ".UpdateTimeRange]";
        if (_log.IsDebugEnabled)
        {
          _log.Debug(location);
        }
        _controller.UpdateTimeranges();
      }

      /// <summary>
      /// No duplicate check is made, so registering a pane twice puts it in the list twice.
      /// </summary>
      void IArchivePanelEx.Register(IArchiveGridObjectEx mediaSource)
      {
        _gridObjects.Add(mediaSource);
        resetTimer();
      }

      /// <summary>
      /// An unknown pane is logged and ignored without restarting the timer. In embedded mode,
      /// removing the last pane keeps its time for the next rebuild.
      /// </summary>
      void IArchivePanelEx.Deregister(IArchiveGridObjectEx mediaSource)
      {
        if (!_gridObjects.Contains(mediaSource))
        {
          _log.WarnFormat("[" + getName() + ".Deregister] MediaSource list has {0} elements, but does not contain {1}", _gridObjects.Count, formatIArchiveMediaSourceEx(mediaSource));
          return; 
        }
        _gridObjects.Remove(mediaSource);
        if (Configuration.Conf.IsEmbedded && _gridObjects.Count == 0)
          _lastTime = mediaSource.Time;
        resetTimer();
      }

      /// <summary>
      /// Keeps a single selection: a different previous pane, compared by ID, is deselected first.
      /// The controller then updates the player buttons.
      /// </summary>
      void IArchivePanelEx.RegisterSelected(IArchiveGridObjectEx mediaSource)
      {
        if (_goSelected != null && _goSelected.ID != mediaSource.ID)
          _goSelected.Selected = false;
        _goSelected = mediaSource;
        _controller.selectedChangedFromGridObjectManager();
      }

      /// <summary>
      /// Compares by reference, so a pane that is not the current selection changes nothing.
      /// </summary>
      void IArchivePanelEx.DeregisterSelected(IArchiveGridObjectEx mediaSource)
      {
        if (_goSelected == mediaSource)
        {
          _goSelected = null;
          _controller.selectedChangedFromGridObjectManager();
        }
      }

      /// <summary>
      /// Proxies are sorted by position, and the first one can become sync master, so moving a pane
      /// needs a rebuild.
      /// </summary>
      void IArchivePanelEx.PositionChanged(IArchiveGridObjectEx mediaSource)
      {
        resetTimer();
      }

      void IArchivePanelEx.ShowAviDialog(IArchiveGridObjectEx mediaSourc, int width, int height,
        bool showTrackingData, bool showTrackingRules, bool showTrackingClassification, VsDewarping MyDewarpingOptions)
      {
        _controller.ShowAviDialog(mediaSourc, width, height,
          showTrackingData, showTrackingRules, showTrackingClassification, MyDewarpingOptions);
      }

      void IArchivePanelEx.FinishedAviExport(Error error)
      {
      }

      void IArchivePanelEx.ShowImageExportDialog(bool localExport, IArchiveGridObjectEx mediaSourc, long mmdbID)
      {
        _controller.ShowImageExportDialog(localExport, mediaSourc, mmdbID);
      }

      void IArchivePanelEx.ShowRecordingOverrideProtectionDialog(IArchiveGridObjectEx mediaSourc, long mmdbID)
      {
        _controller.ShowRecordingOverrideProtectionDialog(mediaSourc, mmdbID);
      }

      #endregion

      private string formatIArchiveMediaSourceEx(IArchiveGridObjectEx mediaSource)
      {
        return string.Format("IArchiveMediaSourceEx {0} @ {1}",
                             mediaSource.CameraID, mediaSource.Position);
      }
    }

    /// <summary>
    /// Time to apply when no proxy can take it, or -1. It is set by the CurrentArchiveTime setter,
    /// StepForward(DateTime) and the grid manager's timer, and visibleCamerasChanged consumes it
    /// once.
    /// </summary>
    private long _storedMediaTime = -1;

    #region special functions for archive media controller
    /// <summary>
    /// Reflects the sync master only, and returns false when there is none.
    /// </summary>
    public bool IsPlaying
    {
      get
      {
        IArchiveProxyEx gridObject = GetSyncMaster();
        if (gridObject == null) return false;
        return gridObject.IsPlaying;
      }
    }

    /// <summary>
    /// Reads the sync master's time and falls back to the stored time when no master exists.
    /// </summary>
    public long CurrentArchiveTime
    {
      get
      {
        IArchiveProxyEx gridObject = GetSyncMaster();
        if (gridObject != null)
        {
          return gridObject.Time;
        }
        return _storedMediaTime;
      }
      // If the target lies past the end of the last known cumulated range, UpdateRanges is called
      // on the master and a refresh of all sources is started before the throttled Nearest goto.
      // Example: if the last range stops at 5000 and the value is 6000, UpdateRanges runs first.
      // Without a master, the value and Nearest mode are stored for the next rebuild, and the
      // event fires with that stored value.
      set
      {
        
        IArchiveProxyEx gridObject = GetSyncMaster();
        if (gridObject != null)
        {
          if (gridObject.CumulatedRanges != null && gridObject.CumulatedRanges.Count > 0)
          {
            try
            {
              long tmpEnd = gridObject.CumulatedRanges[gridObject.CumulatedRanges.Count - 1].Stop;
              if (tmpEnd < value)
              {
                gridObject.UpdateRanges();
                UpdateTimeranges();
              }
            }
            catch (Exception ex)
            {
              _log.Warn("[ArchiveMediaControllerEx.CurrentArchiveTime.set]", ex);
            }

          }
          gridObject.Goto(GotoMode.Nearest, value);
        }
        else
        {
          _storedMediaTime = value;
          _storedGotoMode = GotoMode.Nearest;
          fireArchiveTimeChanged();
        }
      }
    }

    /// <summary>
    /// A selected proxy always wins. Otherwise the first proxy in position order is master, but
    /// only while synchronized; if not synchronized, the result is null. A reader-lock timeout
    /// skips the selection check and falls through to that fallback. visibleCamerasChanged calls
    /// this while holding the writer lock; ReaderWriterLock then counts the reader request as a
    /// nested writer acquisition, and ReleaseReaderLock undoes it.
    /// </summary>
    public IArchiveProxyEx GetSyncMaster()
    {
      if (_archiveProxies.Count == 0)
        return null;

      if (acquireLock(_archiveProxiesLock, false, _archiveProxiesLockReaderTimeout))
      {
        IArchiveProxyEx selected = _archiveProxies.Find(
            delegate(IArchiveProxyEx proxy)
            {
              return proxy.Selected;
            });
        _archiveProxiesLock.ReleaseReaderLock();
        if (selected != null)
          return selected;
      }

      if (!_synchronized)
        return null;
      return _archiveProxies[0];
    }

    /// <summary>
    /// Only starts refreshes; the results arrive through onRangesUpdated.
    /// </summary>
    public void UpdateTimeranges()
    {
      _mspManager.updateAll();
    }

    private long _lastArchiveTime = -1;
    /// <summary>
    /// Reads CurrentArchiveTime and raises the event only when the value changes. For example,
    /// raising 1000 and then finding 1000 again does nothing. Handlers run on the caller's thread,
    /// which may be a timer thread.
    /// </summary>
    protected void fireArchiveTimeChanged()
    {
      if (CurrentArchiveTimeChanged != null)
      {
        long archiveTime = CurrentArchiveTime;
        if (_lastArchiveTime != archiveTime)
        {
          _lastArchiveTime = archiveTime;
          CurrentArchiveTimeChanged(archiveTime);
        }
      }
    }
    #endregion

    #region IArchiveController methods
    /// <summary>
    /// Panes register with this object, which is the grid manager rather than the controller
    /// itself.
    /// </summary>
    public IArchivePanelEx GetIArchivePanelEx()
    {
      return _goManager;
    }


    /// <summary>
    /// Looks the entity up in the local admin tree copy. The result is null when the entity is
    /// unknown, which makes the media cache return null for that ID.
    /// </summary>
    protected virtual MediaSourceProxy createMediaSourceProxy(Guid installationID, long entityID)
    {
      MediaSourceProxy proxy = null;

      IEntity entity = CoreServiceHelper.GetIEntityMgrProxy(installationID).GetLocalEntityCopy(TreeType.Admin, entityID);
      if (entity != null)
        proxy = new MediaSourceProxy(entity);

      return proxy;
    }

    public virtual IArchiveMediaInfoEx GetIArchiveMediaInfoEx(Guid installationID, long entityID)
    {
      return _mspManager.Get(installationID, entityID);
    }

    /// <summary>
    /// Returns -1 when no pane is selected.
    /// </summary>
    public long SelectedCamID
    {
      get
      {
        if (_goManager.Selected != null)
          return _goManager.Selected.CameraID;
        return -1;
      }
    }

    #endregion

    #region private members   

    /// <summary>
    /// Shares media proxies between panes and refreshes them.
    /// </summary>
    private MediaSourceProxyManager _mspManager;
    /// <summary>
    /// Tracks registered panes and the current selection.
    /// </summary>
    private GridObjectManager _goManager;

    /// <summary>
    /// The player UI, which is kept in step with play state, speed, synchronization and gap
    /// jumping.
    /// </summary>
    protected IArchivePlayerUIEx _player;

    /// <summary>
    /// A single instance, so that the same handler can be removed from the old proxies when
    /// visibleCamerasChanged replaces them.
    /// </summary>
    private TimeChangedDelegate _timeChangedFromGridObject;
    /// <summary>
    /// GotoMode.None means nothing is pending; visibleCamerasChanged consumes the value and resets
    /// it to None.
    /// </summary>
    private GotoMode _storedGotoMode; // indirect, because performing goto asynchronized

    #region Multithreading
    /// <summary>
    /// Orders proxies by GridPosition.CompareTo; GetSyncMaster's fallback picks the first proxy in
    /// this order.
    /// </summary>
    private static int compareGridObjectsByPosition(IArchiveGridObjectEx x, IArchiveGridObjectEx y)
    {
      return x.Position.CompareTo(y.Position);
    }

    /// <summary>
    /// Replaced only by visibleCamerasChanged under the writer lock. Readers hold the reader lock,
    /// and every acquisition can time out.
    /// </summary>
    private List<IArchiveProxyEx> _archiveProxies;
    private ReaderWriterLock _archiveProxiesLock;

    /// <summary>
    /// The last range looked up for each pane ID, guarded with Monitor. Entries are dropped when
    /// ranges or restrictions change.
    /// </summary>
    private IDictionary<long, Range> _states;
    /// <summary>
    /// Cached range of _syncRanges around the last synchronized lookup. Null forces a fresh lookup;
    /// it is set to null whenever the merged ranges change or synchronization is toggled.
    /// </summary>
    private Range _syncState;

    /// <summary>
    /// The merged cumulated ranges of all proxies, used while synchronized.
    /// </summary>
    private List<Range> _syncRanges;
    private ReaderWriterLock _syncRangesLock;
    /// <summary>
    /// Delay timer for batching range updates; it is created idle in the constructor.
    /// </summary>
    private System.Threading.Timer _rangesUpdatedTimer;
    /// <summary>
    /// Time of the oldest range update not yet merged, or -1.
    /// </summary>
    private long _oldestRangesUpdatedRequest;
    #endregion

    private bool _synchronized;
    private bool _jumpGaps;

    /// <summary>
    /// Timeouts, in milliseconds, for the proxy list lock.
    /// </summary>
    private int _archiveProxiesLockReaderTimeout = 1000;
    private int _archiveProxiesLockWriterTimeout = 5000;
    #endregion

    #region constructor
    /// <summary>
    /// The managers and delegates are created before the joystick handlers are attached to the
    /// shared manager instance. The range timer is created without a due time, so it does not fire
    /// until onRangesUpdated arms it. getAdditionalDataHandler is virtual and called here, so an
    /// override runs before a subclass constructor body has run.
    /// </summary>
    public ArchiveControllerEx( IArchivePlayerUIEx player )
    {
      _timeChangedFromGridObject = new TimeChangedDelegate(onTimeChangedFromGridObject);
      _goManager = new GridObjectManager(this);
      _mspManager = new MediaSourceProxyManager(onRangesUpdated, createMediaSourceProxy);
      _archiveProxies = new List<IArchiveProxyEx>();
      _archiveProxiesLock = new ReaderWriterLock();

      _states = new SortedList<long, Range>();
      _syncRangesLock = new ReaderWriterLock();
      _syncRanges = new List<Range>();

      _rangesUpdatedTimer = new System.Threading.Timer(rangesUpdatedTimer);
      _oldestRangesUpdatedRequest = -1;

      IJoystickManager manager = JoystickManagerFactory.GetInstance();
      manager.ButtonAction += new Globals.Action<long, JoystickButtonAction>(onJoystickButton);
      manager.JogMove += new Globals.Action<long, long>(onJogDial);
      manager.ShuttleMove += new Globals.Action<long, long>(onShuttle);

      _player = player;
      _additionalData = getAdditionalDataHandler();

    }
    #endregion

    #region public methods

    /// <summary>
    /// When switching camera by selecting new items in the associated tree, the cache may overflow if not trimmed accordingly.
    /// If MediaSourceProxies are removed via GridObjectManager.Deregister not all instances are removed.
    /// </summary>
    public void TrimCaches()
    {
      // Disposes every cached media proxy and stops the refresh timer; the next lookup creates
      // fresh proxies.
      _mspManager.Clear();
    }

    #endregion

    /// <summary>
    /// Try to acquire a reader or writer lock. On failure methods return false.
    /// </summary>
    protected virtual bool acquireLock(ReaderWriterLock rwLock, bool writer, int timeout)
    {
      // ReaderWriterLock signals a timeout by throwing, which is turned into false here. Callers
      // release the lock only after a true result.
      try
      {
        if (writer)
        {
          rwLock.AcquireWriterLock(timeout);
        }
        else
        {
          rwLock.AcquireReaderLock(timeout);
        }
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }

    #region additional data handling
    /// <summary>
    /// Passed to each manual export as ManualExportInfo.GetAdditionalData. It is null unless a
    /// subclass supplies a handler.
    /// </summary>
    protected ManualExportInfo.GetAdditionalDataHandler _additionalData = null;
    protected virtual ManualExportInfo.GetAdditionalDataHandler getAdditionalDataHandler()
    {
      return null;
    }
    #endregion

    #region jog and shuttle control
    /// <summary>
    /// Handles only archive buttons, and only on press. When Utilities.InvokeRequired is true, the
    /// method re-invokes itself through Utilities.Invoke and returns, so the commands below run
    /// only when no invoke is required. The toggle buttons flip the current Synchronized and
    /// JumpGaps values.
    /// </summary>
    protected virtual void onJoystickButton(long joystickId, JoystickButtonAction jba)
    {
      if (jba.Category != JoystickButtonActionCategory.Archive)
        return;

      if (!jba.ButtonDown)
        return;

      if (Utilities.InvokeRequired)
      {
        Utilities.Invoke(new Globals.Action<long, JoystickButtonAction>(onJoystickButton), joystickId, jba);
        return;
      }

      if (jba.Type == JoystickButtonActionType.ArchivePause)
      {
        Pause();

      }
      else if (jba.Type == JoystickButtonActionType.ArchivePlayForwards)
      {
        StartPlayForward();
      }
      else if (jba.Type == JoystickButtonActionType.ArchivePlayBackwards)
      {
        StartPlayBackward();
      }
      else if (jba.Type == JoystickButtonActionType.ArchiveSingleStepForwards)
      {
        StepForward();
      }
      else if (jba.Type == JoystickButtonActionType.ArchiveSingleStepBackwards)
      {
        StepBackward();
      }
      else if (jba.Type == JoystickButtonActionType.ArchiveAlarmForwards)
      {
        AlarmForward();
      }
      else if (jba.Type == JoystickButtonActionType.ArchiveSpeedSetRealtime)
      {
        Speed = 1.0F;
      }
      else if (jba.Type == JoystickButtonActionType.ArchiveSynchronizedToggle)
      {
        Synchronized = !Synchronized;
      }
      else if (jba.Type == JoystickButtonActionType.ArchiveJumpGapsToggle)
      {
        JumpGaps = !JumpGaps;
      }
      else if (jba.Type == JoystickButtonActionType.ArchiveTimelineUpdate)
      {
        UpdateTimeranges();
      }
    }

    /// <summary>
    /// Marshalled to the UI thread like the buttons. Each event pauses and steps once in the
    /// direction of its sign, ignoring the magnitude; zero does nothing.
    /// </summary>
    protected virtual void onJogDial(long joystickId, long value)
    {
      if (Utilities.InvokeRequired)
      {
        Utilities.Invoke(new Globals.Action<long, long>(onJogDial), joystickId, value);
        return;
      }

      if (value > 0)
      {
        Pause();
        StepForward();
      }
      if (value < 0)
      {
        Pause();
        StepBackward();
      }
    }

    /// <summary>
    /// Turns the shuttle value into a speed by dividing it by 1000, with the sign choosing the
    /// direction. For example, 500 plays forward at 0.5, -2000 plays backward at 2.0, and 0 pauses
    /// and resets the speed to 1.0. The speed passed on is always positive; the start methods apply
    /// the direction.
    /// </summary>
    protected virtual void onShuttle(long joystickId, long value)
    {
      if (Utilities.InvokeRequired)
      {
        Utilities.Invoke(new Globals.Action<long, long>(onShuttle), joystickId, value);
        return;
      }
      float fSpeed = (float)value / 1000;

      if (value == 0)
      {
        Pause();
        Speed = 1.0F;
      }
      else if (fSpeed > 0)
      {
        Speed = fSpeed;
        StartPlayForward();
      }
      else
      {
        Speed = (-1.0F * fSpeed);
        StartPlayBackward();
      }
    }
    #endregion

    #region private methods

    /// <summary>
    /// Builds the grid layer that the export and protection dialogs receive. Returns null if
    /// creating the layer entity or initializing the layer fails.
    /// </summary>
    private static UserLayer createLayer(IEntity entity)
    {
      GridLayerEntity layerEntity;
      Error err = UIUtilities.CreateGridLayerEntity(entity, out layerEntity);
      if (err != Error.OK)
        return null;

      UserLayer layer = new GridLayer();
      err = ((Layer)layer).Init(layerEntity);
      if (err != Error.OK)
        return null;

      return layer;
    }

    /// <summary>
    /// Rebuilds the proxy list after layout changes and decides where the new proxies start. The
    /// start time begins at the fallback and is replaced by the selected pane's time or, when
    /// synchronized, the first visible pane's time. The old sync master's time then replaces that,
    /// a value of 0 falls back again, and a stored time overrides them all. This runs on the grid
    /// manager's timer thread; if the writer lock times out, nothing is rebuilt and the player is
    /// not updated.
    /// </summary>
    private void visibleCamerasChanged()
    {
      List<IArchiveProxyEx> proxies = null;
      // Fallback start time: 5000 below TimeUtils.NowAsLong.
      long defaultTime = TimeUtils.NowAsLong - 5000;
      // Read before the lock and given to every new proxy, so the new layout keeps the current
      // speed.
      float speed = Speed;
      long time = defaultTime;
      GotoMode gotoMode = GotoMode.Nearest;

      if (acquireLock(_archiveProxiesLock, true, _archiveProxiesLockWriterTimeout))
      {
        if (_goManager.Selected != null)
        {
          time = _goManager.Selected.Time;
        }
        else
        {
          List<IArchiveGridObjectEx> visible = _goManager.GetVisible();
          if (_synchronized && visible.Count > 0)
          {
            time = visible[0].Time;
          }
        }

        // This still sees the old proxy list, which is cleared only below, so the previous
        // master's time wins over the selected pane's.
        IArchiveProxyEx syncMaster = GetSyncMaster();
        if (syncMaster != null)
        {
          time = syncMaster.Time;
        }
        // A time of 0 counts as unset.
        if (time == 0)
        {
          time = defaultTime;
        }
        // A stored time and a stored goto mode are each consumed here exactly once.
        if (_storedMediaTime > 0)
        {
          time = _storedMediaTime;
          _storedMediaTime = -1;
        }
        if (_storedGotoMode != GotoMode.None)
        {
          gotoMode = _storedGotoMode;
          _storedGotoMode = GotoMode.None;
        }

        // The old proxies stop forwarding their panes' time changes, so each change is handled once.
        foreach (IArchiveProxyEx oldProxy in _archiveProxies)
          oldProxy.TimeChanged -= _timeChangedFromGridObject;
        _archiveProxies.Clear();
        Dictionary<IArchiveMediaInfoEx, Action<IArchiveMediaInfoEx>> actions =
          new Dictionary<IArchiveMediaInfoEx, Action<IArchiveMediaInfoEx>>();

        foreach (IArchiveGridObjectEx gridObject in _goManager.GetVisible())
        {
          // A pane without a camera, or with one missing from the local copy, has no media info
          // and gets no proxy.
          IArchiveMediaInfoEx paneMediaInfo = _mspManager.Get(gridObject.InstallationID, gridObject.CameraID);
          if (paneMediaInfo == null)
            continue;
          // Each rebuild creates fresh wrappers, while the media info behind them is shared and
          // cached.
          ArchiveProxy archiveProxy = new ArchiveProxy(this, paneMediaInfo, gridObject);
          archiveProxy.Speed = speed;

          // Positioning waits for the first range update when the proxy has no ranges yet or when
          // the wanted time lies past the end of its last known range.
          if (archiveProxy.CumulatedRanges == null || archiveProxy.CumulatedRanges.Count == 0 ||
              time > archiveProxy.CumulatedRanges[archiveProxy.CumulatedRanges.Count - 1].Stop)
          {
            // once the ranges are known, move the new proxy to the wanted time
            Action<IArchiveMediaInfoEx> onFirstRangesUpdate = delegate(IArchiveMediaInfoEx mediaInfo)
            {
              Action<IArchiveMediaInfoEx> registered;
              // The handler finds itself in the dictionary by its proxy and unsubscribes, so it
              // runs only once. A lambda cannot use its own variable inside that variable's
              // initializer, so the dictionary provides the reference.
              if (actions.TryGetValue(archiveProxy, out registered))
              {
                archiveProxy.RangesUpdated -= registered;
                actions.Remove(archiveProxy);
              }
              // Blocks the thread raising RangesUpdated for 150 ms before positioning.
              Thread.Sleep(150);
              // A pane that already has a positive time moves to the nearest recording around it.
              // Otherwise the time and mode chosen for this rebuild apply.
              if (archiveProxy.Time > 0)
              {
                onTimeChangedFromUI(archiveProxy, GotoMode.Nearest, archiveProxy.Time);
              }
              else
              {
                onTimeChangedFromUI(archiveProxy, gotoMode, time);
              }
            };
            actions.Add(archiveProxy, onFirstRangesUpdate);
            archiveProxy.RangesUpdated += onFirstRangesUpdate;
          }

          // Every new proxy starts a refresh, and its completion is what triggers the deferred
          // positioning above.
          archiveProxy.BeginUpdateRanges();
          // The first subscription also makes the proxy listen to its pane's time changes.
          archiveProxy.TimeChanged += _timeChangedFromGridObject;
          _archiveProxies.Add(archiveProxy);
        }

        // Sorted so that index 0 is the fallback sync master; the copy is used after the lock is
        // released.
        _archiveProxies.Sort(new Comparison<IArchiveProxyEx>(compareGridObjectsByPosition));
        proxies = new List<IArchiveProxyEx>(_archiveProxies);
        _archiveProxiesLock.ReleaseWriterLock();

        // Idle proxies are moved to the chosen time in one of three ways. At the fallback time
        // they go straight there with Nearest. When ranges are known they go through
        // onTimeChangedFromUI, so overlay and gap handling apply. Otherwise they go to the exact
        // time with GotoMode.None. Playing proxies are left alone.
        if (_synchronized)
        {
          foreach (IArchiveProxyEx proxy in proxies)
          {
            if (!proxy.IsPlaying)
            {
              if (time == defaultTime)
              {
                proxy.Goto(GotoMode.Nearest, time);
              }
              else if (proxy.CumulatedRanges != null && proxy.CumulatedRanges.Count > 0)
              {
                onTimeChangedFromUI(proxy, gotoMode, time);
              }
              else
              {
                proxy.Goto(GotoMode.None, time);
              }
            }
          }
        }
        else
        {
          // When unsynchronized, only proxies whose time is below 10000 are sent to the fallback
          // time; the others keep their position.
          foreach (IArchiveProxyEx proxy in proxies)
          {
            if (proxy.Time < 10000)
            {
              proxy.Goto(GotoMode.Nearest, defaultTime);
            }
          }
        }
      }

      // Runs even when the lock timed out, but the player is updated only with a rebuilt list.
      fireArchiveTimeChanged();
      if (proxies != null)
      {
        // The player offers play on the new proxy set, so the union play looks up is built first.
        if (_synchronized) updateSynchronizedRanges();
        _player.Update(proxies);
      }
      // Re-runs the Synchronized setter, which resets the cached sync state. When synchronized, it
      // also rebuilds the merged ranges and aligns every proxy with the master.
      Synchronized = _synchronized;
    }

    /// <summary>
    /// Makes the player buttons mirror the selected pane: the speed as an absolute value and the
    /// play direction from its sign. The player shows pause when nothing is selected or the pane is
    /// idle.
    /// </summary>
    internal void selectedChangedFromGridObjectManager()
    {
      _player.SelectedChanged();
      fireArchiveTimeChanged();

      IArchiveGridObjectEx selected = _goManager.Selected;
      if (selected == null)
      {
        _player.SetPause();
        return;
      }

      _player.Speed = Math.Abs(selected.Speed);
      if (selected.IsPlaying)
      {
        if (selected.Speed > 0)
          _player.SetPlayForward();
        else
          _player.SetPlayBackward();
      }
      else
      {
        _player.SetPause();
      }
    }

    #region IArchivePanelEx

    /// <summary>
    /// Moves to the start of the next alarm recording after the current time. When synchronized,
    /// the earliest next alarm over all proxies is used; if it lies less than 500 ahead, the search
    /// repeats from 500 past it. For example, at 10000 with the next alarm at 10200, the search
    /// restarts at 10700. Otherwise the selected pane is searched with its own restrictions.
    /// </summary>
    public void AlarmForward()
    {
      IArchiveGridObjectEx gridObject = null;
      long time = -1;

      if (Synchronized)
      {
        gridObject = GetSyncMaster();
        if (gridObject != null)
        {
          time = getSynchronizedNextAlarmStart(gridObject.Time);
          if (time - gridObject.Time < 500 && time > 0)
          {
            time = getSynchronizedNextAlarmStart(time + 500);
          }
        }
      }
      else
      {
        gridObject = _goManager.Selected;
        if (gridObject != null)
        {
          List<IArchiveRestriction> restrictions = new List<IArchiveRestriction>();
          if (gridObject.HasRestrictions)
          {
            restrictions.AddRange(gridObject.Restrictions);
          }

          time = getNextAlarmStart(gridObject.InstallationID, gridObject.CameraID, gridObject.Time, restrictions);
        }
      }

      if (gridObject != null && time > 0)
      {
        // A pane playing backward is paused first. A pane that is still playing then plays forward
        // from the alarm, and one that is not playing gets a Nearest goto.
        if (gridObject.IsPlaying && gridObject.Speed < 0)
        {
          setGridObjectPause(gridObject);
        }

        if (gridObject.IsPlaying)
        {
          setGridObjectPlayForward(gridObject, time);
        }
        else
        {
          gridObject.Goto(GotoMode.Nearest, time);
        }
      }
    }

    /// <summary>
    /// When synchronized, every proxy is paused regardless of the selection.
    /// </summary>
    public void Pause()
    {
      setGridObjectPause(_goManager.Selected);
      _player.SetPause();
    }

    /// <summary>
    /// Starts forward playback on the selected pane, or on the sync master when synchronized, using
    /// that pane's own range or the merged range at the current time. Inside a recording it plays
    /// from the current time; exactly at a recording's end it looks one unit later, at the
    /// following gap. Example: with a recording at 100-200 and the next starting at 300, time 200
    /// finds the gap 201-299 and starts at 300.
    /// </summary>
    public void StartPlayForward()
    {
      IArchiveGridObjectEx gridObject = _goManager.Selected;
      if (_synchronized)
      {
        gridObject = GetSyncMaster();
      }
      if (gridObject == null) return;

      string location = "[" + getName() + ".StartPlayForward]";
      if (_log.IsDebugEnabled)
      {
        _log.DebugFormat("{0} Speed = {1},  Time = {2} / {3}",
                         location, gridObject.Speed, gridObject.Time, TimeUtils.LongToDateTime(gridObject.Time));
      }
      // This fills the per-pane cache even when the merged range replaces the result right
      // afterwards.
      Range state = getState(gridObject, gridObject.Time);
      if (_synchronized)
      {
        state = getSynchronizedState(gridObject.Time);
      }

      _player.SetPlayForward();
      // Only the target pane takes the player's speed here. In synchronized mode the play helper
      // only makes each proxy's own speed positive.
      gridObject.Speed = _player.Speed;

      if (state.IsRecording)
      {
        if (gridObject.Time != state.Stop)
        {
          setGridObjectPlayForward(gridObject, gridObject.Time);
        }
        else
        {
          state = getState(gridObject, gridObject.Time + 1);
          if (_synchronized)
          {
            state = getSynchronizedState(gridObject.Time + 1);
          }
          // The gap ends just before the next recording, so playback starts there.
          if (state.Stop < TimeUtils.MaxAsLong)
          {
            setGridObjectPlayForward(gridObject, state.Stop + 1);
          }
          else
          {
            setGridObjectPause(gridObject);
            _player.SetPause();
          }
        }
      }
      else
      {

        // In a gap, playback starts from the gap's end plus one; with no later recording,
        // everything pauses.
        if (state.Stop != TimeUtils.MaxAsLong)
        {
          setGridObjectPlayForward(gridObject, state.Stop + 1);
        }
        else
        {
          setGridObjectPause(gridObject);
          _player.SetPause();
        }
      }
    }

    /// <summary>
    /// Mirrors StartPlayForward. At a recording's start it looks one unit earlier, at the preceding
    /// gap, and plays from just before that gap. Example: with recordings at 100-200 and 300-400,
    /// time 300 finds the gap 201-299 and starts at 200. A gap beginning at 0, which GetRange
    /// returns before the first recording, makes it pause.
    /// </summary>
    public void StartPlayBackward()
    {
      IArchiveGridObjectEx gridObject = _goManager.Selected;
      if (_synchronized)
      {
        gridObject = GetSyncMaster();
      }
      if (gridObject == null) return;

      Range state = getState(gridObject, gridObject.Time);
      if (_synchronized)
      {
        state = getSynchronizedState(gridObject.Time);
      }

      _player.SetPlayBackward();
      if (state.IsRecording)
      {
        if (gridObject.Time != state.Start)
        {
          setGridObjectPlayBackward(gridObject, gridObject.Time);
        }
        else
        {
          state = getState(gridObject, gridObject.Time - 1);
          if (_synchronized)
          {
            state = getSynchronizedState(gridObject.Time - 1);
          }
          if (state.Start > 0)
          {
            setGridObjectPlayBackward(gridObject, state.Start - 1);
          }
          else
          {
            setGridObjectPause(gridObject);
            _player.SetPause();
          }
        }
      }
      else
      {
        if (state.Start > 0)
        {
          setGridObjectPlayBackward(gridObject, state.Start - 1);
        }
        else
        {
          // Unlike the other pause paths, this pauses only the target pane, even when
          // synchronized.
          gridObject.Pause();
          _player.SetPause();
        }
      }

    }

    /// <summary>
    /// Without a target pane, the time and Next mode are stored for the next rebuild. Otherwise the
    /// step goes through the throttled Goto, and the player shows pause.
    /// </summary>
    public void StepForward(DateTime time)
    {
      IArchiveGridObjectEx gridObject = _goManager.Selected;
      if (_synchronized)
      {
        gridObject = GetSyncMaster();
      }

      if (gridObject == null)
      {
        _storedGotoMode = GotoMode.Next;
        _storedMediaTime = TimeUtils.DateTimeToLong( time );
        return;
      }
      gridObject.Goto(GotoMode.Next, TimeUtils.DateTimeToLong(time));
      _player.SetPause();
    }

    /// <summary>
    /// Steps one unit forward through Goto(GotoMode.Next) and leaves the player showing pause.
    /// </summary>
    public void StepForward()
    {
      IArchiveGridObjectEx gridObject = _goManager.Selected;
      if (_synchronized)
      {
        gridObject = GetSyncMaster();
      }
      if (gridObject == null) return;
      gridObject.Goto(GotoMode.Next);
      _player.SetPause();
    }

    public void StepBackward()
    {
      IArchiveGridObjectEx gridObject = _goManager.Selected;
      if (_synchronized)
      {
        gridObject = GetSyncMaster();
      }

      if (gridObject == null) return;
      gridObject.Goto(GotoMode.Previous);
      _player.SetPause();
    }

    #endregion

    #region private play & state methods

    /// <summary>
    /// When synchronized, every proxy is paused under the reader lock and the argument is ignored.
    /// An exception from one proxy is swallowed so the others still pause, and a lock timeout means
    /// no proxy is paused.
    /// </summary>
    private void setGridObjectPause(IArchiveGridObjectEx gridObject)
    {
      string location = "[" + getName() + ".setGridObjectPause]";
      if (_synchronized)
      {
        if (acquireLock(_archiveProxiesLock, false, _archiveProxiesLockReaderTimeout))
        {
          foreach (IArchiveProxyEx gridProxy in _archiveProxies)
          {
            try
            {
              gridProxy.Pause();
            }
            catch (Exception)
            {
            }
          }
          _archiveProxiesLock.ReleaseReaderLock();
        }
      }
      else
      {
        if (gridObject == null) return;
        gridObject.Pause();
      }
    }

    /// <summary>
    /// Turns a positive speed negative before playing, while a speed of 0 is left as it is. Locking
    /// and exception handling are the same as in setGridObjectPause.
    /// </summary>
    private void setGridObjectPlayBackward(IArchiveGridObjectEx gridObject, long time)
    {
      if (_synchronized)
      {
        if (acquireLock(_archiveProxiesLock, false, _archiveProxiesLockReaderTimeout))
        {
          foreach (IArchiveProxyEx gridProxy in _archiveProxies)
          {
            try
            {
              if (gridProxy.Speed > 0)
                gridProxy.Speed = -gridProxy.Speed;
              gridProxy.Play(time);
            }
            catch (Exception)
            {
            }
          }
          _archiveProxiesLock.ReleaseReaderLock();
        }
      }
      else
      {
        if (gridObject == null) return;
        if (gridObject.Speed > 0)
          gridObject.Speed = -gridObject.Speed;
        gridObject.Play(time);
      }
    }

    /// <summary>
    /// Turns a negative speed positive before playing from the given time; otherwise it matches the
    /// backward helper.
    /// </summary>
    private void setGridObjectPlayForward(IArchiveGridObjectEx gridObject, long time)
    {
      if (_synchronized)
      {
        if (acquireLock(_archiveProxiesLock, false, _archiveProxiesLockReaderTimeout))
        {
          foreach (IArchiveProxyEx gridProxy in _archiveProxies)
          {
            try
            {
              if (gridProxy.Speed < 0)
                gridProxy.Speed = -gridProxy.Speed;
              gridProxy.Play(time);
            }
            catch (Exception)
            {
            }
          }
          _archiveProxiesLock.ReleaseReaderLock();
        }
      }
      else
      {
        if (gridObject == null) return;
        if (gridObject.Speed < 0)
          gridObject.Speed = -gridObject.Speed;

        gridObject.Play(time);
      }
    }

    /// <summary>
    /// Sets the speed's magnitude while keeping each pane's direction. For example, a pane at -2
    /// given 0.5 becomes -0.5, and a pane at 0 counts as backward and gets -speed. When
    /// synchronized, it walks the visible panes rather than the proxy list.
    /// </summary>
    private void setGridObjectSpeed(IArchiveGridObjectEx gridObject, float speed)
    {
      if (_synchronized)
      {
        foreach (IArchiveGridObjectEx gridProxy in _goManager.GetVisible())
        {
          if (gridProxy.Speed > 0)
          {
            gridProxy.Speed = speed;
          }
          else
          {
            gridProxy.Speed = -speed;
          }
        }
      }
      else
      {
        if (gridObject == null) return;
        if (gridObject.Speed > 0)
        {
          gridObject.Speed = speed;
        }
        else
        {
          gridObject.Speed = -speed;
        }
      }
    }

    /// <summary>
    /// Reads the player's speed on the UI thread, marshalling itself there when needed. Returns 1.0
    /// when there is no player.
    /// </summary>
    private float getSpeedFromPlayer()
    {
      if (Utilities.InvokeRequired)
        return (float)Utilities.Invoke(new Globals.Func<float>(getSpeedFromPlayer));

      if (_player != null)
        return _player.Speed;

      return 1.0F;
    }

    /// <summary>
    /// The getter returns the selected pane's signed speed, or the player's unsigned speed when
    /// nothing is selected. The setter changes the panes through setGridObjectSpeed and shows the
    /// value on the player.
    /// </summary>
    public float Speed
    {
      get
      {
        if (_goManager.Selected == null)
          return getSpeedFromPlayer();

        return _goManager.Selected.Speed;
      }
      set
      {
        setGridObjectSpeed(_goManager.Selected, value);
        _player.Speed = value;
      }
    }

    /// <summary>
    /// Read by onTimeChangedFromGridObject at each recording boundary; the player mirrors the
    /// value.
    /// </summary>
    public bool JumpGaps
    {
      get
      {
        return _jumpGaps;
      }
      set
      {
        _jumpGaps = value;
        _player.JumpGaps = value;
      }
    }

    /// <summary>
    /// Always clears the cached sync state and tells the player. Enabling rebuilds the merged
    /// ranges and aligns the other proxies with the master. If the master is playing, they pause,
    /// take its speed and play from its time; otherwise they get a throttled Nearest goto to its
    /// time. Disabling leaves every proxy where it is.
    /// </summary>
    public bool Synchronized
    {
      get
      {
        return _synchronized;
      }
      set
      {
        _syncState = null;
        _synchronized = value;
        _player.Synchronized = _synchronized;

        if (_synchronized)
        {
          updateSynchronizedRanges();

          IArchiveProxyEx lastSelected = GetSyncMaster();
          if (lastSelected == null) return;

          if (acquireLock(_archiveProxiesLock, false, _archiveProxiesLockReaderTimeout))
          {
            foreach (IArchiveProxyEx gridProxy in _archiveProxies)
            {
              try
              {
                if (gridProxy != lastSelected)
                {
                  if (lastSelected.IsPlaying)
                  {
                    gridProxy.Pause();
                    gridProxy.Speed = lastSelected.Speed;
                    gridProxy.Play(lastSelected.Time);
                  }
                  else
                  {
                    gridProxy.Goto(GotoMode.Nearest, lastSelected.Time);
                  }
                }
              }
              catch (Exception)
              {
              }
            }
            _archiveProxiesLock.ReleaseReaderLock();
          }
        }
      }
    }

    /// <summary>
    /// Returns the range that contains the given time. A time outside all ranges
    /// yields a non-recording range covering the gap around it.
    /// </summary>
    /// <param name="ranges"></param>
    /// <param name="time"></param>
    /// <returns></returns>
    internal static Range GetRange(IList<Range> ranges, long time)
    {
      if (ranges == null || ranges.Count == 0)
      {
        return Range.NoRecordingRange;
      }

      // Walks the list in order and stops at the first range that starts after time, so the list
      // must be sorted by start. Example with ranges 100-200 and 300-400: 250 gives the gap
      // 201-299, 50 gives 0-99, and 500 gives a gap from 401 up to the converted
      // DateTime.MaxValue.
      for (int i = 0; i < ranges.Count; ++i)
      {
        if (ranges[i].Contains(time))
        {
          return ranges[i];
        }

        if (ranges[i].Start > time)
        {
          if (i == 0)
          {
            return new Range(Guid.Empty, -1, false, 0, ranges[i].Start - 1);
          }

          return new Range(Guid.Empty, -1, false, ranges[i - 1].Stop + 1, ranges[i].Start - 1);
        }
      }
      return new Range(Guid.Empty, -1, false, ranges[ranges.Count - 1].Stop + 1, TimeUtils.DateTimeToLong(DateTime.MaxValue));

    }

    /// <summary>
    /// Merges the cumulated ranges of all proxies with Range.Cumulate, using restricted ranges
    /// where a pane has restrictions, and replaces the contents of _syncRanges. When
    /// unsynchronized, the list becomes empty. It also ends any pending batch by resetting the
    /// oldest-request time. It may run on the range timer thread, the grid manager's timer thread
    /// or the caller's thread.
    /// </summary>
    private void updateSynchronizedRanges()
    {
      _oldestRangesUpdatedRequest = -1;
      ICollection<Range> syncRanges = new List<Range>();
      List<Range> cummulatedRanges = new List<Range>();
      if (_synchronized)
      {
        if (acquireLock(_archiveProxiesLock, false, _archiveProxiesLockReaderTimeout))
        {
          foreach (IArchiveProxyEx gridProxy in _archiveProxies)
          {
            if (gridProxy.CameraID >= 0)
            {
              IArchiveMediaInfoEx mediaInfo =
                _mspManager.Get(gridProxy.InstallationID, gridProxy.CameraID);
              if (mediaInfo != null)
              {
                if (gridProxy.HasRestrictions)
                cummulatedRanges.AddRange(
                    mediaInfo.GetCumulatedRanges(gridProxy.Restrictions));
                else
                cummulatedRanges.AddRange(mediaInfo.GetCumulatedRanges());
              }
            }
          }
          _archiveProxiesLock.ReleaseReaderLock();
        }
        syncRanges = Range.Cumulate(cummulatedRanges);
      }

      _syncState = null;
      // The writer lock waits up to 10000 ms; on timeout, a new list is assigned without the lock.
      if (acquireLock(_syncRangesLock, true, 10000))
      {
        try
        {
          _syncRanges.Clear();
        }
        catch( Exception )
        {
          _syncRanges = new List<Range>();
        }

        if (syncRanges != null) 
          _syncRanges.AddRange(syncRanges);
        _syncRangesLock.ReleaseWriterLock();
      }
      else
      {
        _syncRanges = new List<Range>(syncRanges);
      }
    }

    /// <summary>
    /// Reuses the cached range while the time stays inside it. For example, with 100-200 cached,
    /// 150 returns it and 250 triggers a new lookup. A reader-lock timeout caches NoRecordingRange.
    /// </summary>
    private Range getSynchronizedState(long time)
    {
      if (_syncState != null)
      {
        if (time < _syncState.Start || time > _syncState.Stop)
        {
          if (acquireLock(_syncRangesLock, false, 1000))
          {
            _syncState = GetRange(_syncRanges, time);
            _syncRangesLock.ReleaseReaderLock();
          }
          else
          {
            _syncState = Range.NoRecordingRange;
          }
        }        
      }
      else
      {
        if (acquireLock(_syncRangesLock, false, 1000))
        {
          _syncState = GetRange(_syncRanges, time);
          _syncRangesLock.ReleaseReaderLock();
        }
        else
        {
          _syncState = Range.NoRecordingRange;
        }        
      }
      return _syncState;
    }

    /// <summary>
    /// The per-pane version of getSynchronizedState, keyed by pane ID under the _states monitor. A
    /// cached range is reused while the time stays inside it and replaced otherwise. A pane with a
    /// negative camera ID yields NoRecordingRange, which is not cached.
    /// </summary>
    private Range getState(IArchiveGridObjectEx gridObject, long time)
    {     
      Range range = null;
      Monitor.Enter(_states);
      try
      {
        if (_states.ContainsKey(gridObject.ID))
        {
          range = _states[gridObject.ID];
          if (time < range.Start || time > range.Stop)
          {
            IArchiveMediaInfoEx mediaInfo =
              _mspManager.Get(gridObject.InstallationID, gridObject.CameraID);
            List<Range> mediaRanges;

            if (gridObject.HasRestrictions)
              mediaRanges = mediaInfo.GetCumulatedRanges(gridObject.Restrictions);
            else
              mediaRanges = mediaInfo.GetCumulatedRanges();

            range = GetRange(mediaRanges, time);
            _states.Remove(gridObject.ID);
            _states.Add(gridObject.ID, range);
          }
        }
        else
        {
          if (gridObject.CameraID < 0)
          {
            range = Range.NoRecordingRange;

          }
          else
          {
            IArchiveMediaInfoEx mediaInfo =
              _mspManager.Get(gridObject.InstallationID, gridObject.CameraID);

            List<Range> mediaRanges;
            if (gridObject.HasRestrictions)
              mediaRanges = mediaInfo.GetCumulatedRanges(gridObject.Restrictions);
            else
              mediaRanges = mediaInfo.GetCumulatedRanges();

            range = GetRange(mediaRanges, time);
            _states.Add(gridObject.ID, range);
          }
        }
      }
      finally
      {
        Monitor.Exit(_states);
      }
      return range;
    }
    #endregion

    #region private alarm methods

    /// <summary>
    /// Returns the start of the next alarm recording after time, or -1. Inside an alarm that ended
    /// before now, it moves to the gap after that alarm; from a gap that ends before now, the next
    /// alarm starts at the gap's end plus one. Example with alarms 100-200 and 500-600: time 150 or
    /// 300 gives 500, while 700 lands in the open gap after 600 and gives -1.
    /// </summary>
    private long getNextAlarmStart(Guid installationID, long entityID, long time, List<IArchiveRestriction> restrictions)
    {
      long nextAlarm = -1;

      IArchiveMediaInfoEx mediaInfo =
                      GetIArchiveMediaInfoEx(installationID, entityID);
      if (mediaInfo != null)
      {
        List<Range> alarmRanges;

        if (restrictions == null || restrictions.Count == 0)
        {
          alarmRanges = mediaInfo.GetAlarmRanges();
        }
        else
        {
          alarmRanges = mediaInfo.GetAlarmRanges(restrictions);
        }

        Range range = GetRange(alarmRanges, time);
        if (range.IsRecording && range.Stop < TimeUtils.NowAsLong)
        {
          range = GetRange(alarmRanges, range.Stop + 1);
        }

        if (range.Stop < TimeUtils.NowAsLong)
        {
          nextAlarm = range.Stop + 1;
        }
      }
      return nextAlarm;
    }

    /// <summary>
    /// Returns the earliest positive next alarm across all proxies, each searched with its own
    /// restrictions. Returns -1 when no proxy has one or the reader lock times out. Media info is
    /// looked up by the proxy's EntityID.
    /// </summary>
    private long getSynchronizedNextAlarmStart(long time)
    {
      long nextAlarm = -1;

      if (acquireLock(_archiveProxiesLock, false, _archiveProxiesLockReaderTimeout))
      {
        foreach (IArchiveProxyEx gridProxy in _archiveProxies)
        {
          List<IArchiveRestriction> restrictions = new List<IArchiveRestriction>();
          if (gridProxy.HasRestrictions)
          {
            restrictions.AddRange(gridProxy.Restrictions);
          }

          long valueTime = getNextAlarmStart(gridProxy.InstallationID, gridProxy.EntityID, time, restrictions);

          if (valueTime > 0)
          {
            if (valueTime < nextAlarm || nextAlarm < 0)
            {
              nextAlarm = valueTime;
            }
          }
        }
        _archiveProxiesLock.ReleaseReaderLock();
      }
      return nextAlarm;
    }
    #endregion

    /// <summary>
    /// Handles time reports from the proxies. An idle pane that is the synchronized master pulls
    /// every other proxy to its time with Nearest gotos and raises the time event. A playing pane
    /// is checked against its own range and, when synchronized, the merged range, to pause or jump
    /// at recording boundaries.
    /// </summary>
    protected virtual void onTimeChangedFromGridObject(IArchiveGridObjectEx gridObject, long time)
    {
      string location = "[" + getName() + ".onTimeChangedFromGridObject]";

      IArchiveProxyEx lastSelected = GetSyncMaster();
      if (gridObject.CameraID < 0) return;

      if (!gridObject.IsPlaying)
      {
        if (lastSelected != null && _synchronized && gridObject.ID == GetSyncMaster().ID)
        {

          foreach (IArchiveProxyEx gridProxy in _archiveProxies)
          {
            if (gridProxy.ID != gridObject.ID)
            {
              gridProxy.Goto(GotoMode.Nearest, gridObject.Time);
            }
          }
          fireArchiveTimeChanged();
        }
        return;
      }
      Range state = getState(gridObject, time);

      Range syncState =
        _synchronized ? getSynchronizedState(time) : state;

      if (gridObject.Speed > 0)
      {
        // Forward playback: reaching the end of the deciding range pauses. With gap jumping it
        // instead plays on from the start of the next recording, and pauses if there is no later
        // recording.
        if (syncState.IsRecording)
        {
          if (syncState.Stop == time)
          {
            if (_jumpGaps)
            {
              state = getState(gridObject, time + 1);
              syncState = _synchronized ? getSynchronizedState(time + 1) : state;

              if (syncState.Stop < TimeUtils.MaxAsLong)
              {
                long targetTime = syncState.Stop + 1;
                setGridObjectPlayForward(gridObject, targetTime);
              }
              else
              {
                gridObject.Pause();
                _player.SetPause();
              }
            }
            else
            {
              gridObject.Pause();
              _player.SetPause();
            }
          }
          else
          {
            // When the time is inside the merged recording but outside, or at the end of, this
            // pane's own recording, the pane shows its overlay permanently.
            if ((!state.IsRecording || state.Stop == time) &&
                gridObject.ShowOverlay != Overlay.Always)
            {
              gridObject.ShowOverlay = Overlay.Always;
            }
          }
        }
        else
        {
          // Playback inside a gap pauses. With gap jumping, it resumes at the gap's end plus one
          // when that end is finite.
          setGridObjectPause(gridObject);
          if (_jumpGaps)
          {
            if (syncState.Stop < TimeUtils.MaxAsLong)
            {
              long targetTime = syncState.Stop + 1;
              setGridObjectPlayForward(gridObject, targetTime);
            }
          }
        }
      }
      else
      {
        // Backward playback mirrors the forward case, using range starts and jumping to just
        // before the previous recording.
        if (syncState.IsRecording)
        {
          if (syncState.Start == time)
          {
            if (_jumpGaps)
            {
              state = getState(gridObject, time - 1);
              syncState = _synchronized ? getSynchronizedState(time - 1) : state;
              if (syncState.Start > 0)
              {
                long targetTime = syncState.Start - 1;
                setGridObjectPlayBackward(gridObject, targetTime);
              }
              else
              {
                gridObject.Pause();
                _player.SetPause();
              }
            }
            else
            {
              gridObject.Pause();
              _player.SetPause();
            }
          }
          else
          {
            if ((!state.IsRecording || state.Start == time) &&
                gridObject.ShowOverlay != Overlay.Always)
            {
              gridObject.ShowOverlay = Overlay.Always;
            }
          }
        }
        else
        {
          setGridObjectPause(gridObject);
          if (_jumpGaps)
          {
            if (syncState.Start > 0)
            {
              long targetTime = syncState.Start - 1;
              setGridObjectPlayBackward(gridObject, targetTime);
            }
          }
        }
      }

      // Only the master's reports change the public archive time.
      if (lastSelected != null && gridObject.ID == lastSelected.ID)
      {
        fireArchiveTimeChanged();
      }
    }

    /// <summary>
    /// Executes a goto requested by the UI or by a throttled proxy. The player and the pane, or
    /// every proxy when synchronized, are paused first, and the range is looked up even when the
    /// mode is None. Nearest goes to the time and shows the overlay only in a gap. Next and
    /// Previous hide the overlay and step from the time inside a recording. In the gap 201-299,
    /// Previous is sent with 202 and Next with 298. A gap that starts at 0 or has no end does
    /// nothing.
    /// </summary>
    private void onTimeChangedFromUI(IArchiveGridObjectEx gridObject, GotoMode mode, long time)
    {
      _player.SetPause();
      setGridObjectPause(gridObject);
      Range state = getState(gridObject, time);

      if (mode == GotoMode.None) return;

      if (mode == GotoMode.Nearest)
      {
        if (state.IsRecording)
        {
          if (gridObject.ShowOverlay != Overlay.None)
          {
            gridObject.ShowOverlay = Overlay.None;
          }

          gridObject.Goto(mode, time);
        }
        else
        {
          if (gridObject.ShowOverlay != Overlay.Always)
          {
            gridObject.ShowOverlay = Overlay.Always;
          }

          // this may get a bit dodgy, but we need exact destinations
          if (gridObject is ArchiveProxy)
          {
            gridObject.Goto(mode, time);
          }
          else
          {
            gridObject.Goto(GotoMode.None, time);
          }          
        }
      }
      else
      {
        if (gridObject.ShowOverlay != Overlay.None)
        {
          gridObject.ShowOverlay = Overlay.None;
        }

        if (state.IsRecording)
        {
          gridObject.Goto(mode, time);
        }
        else
        {
          if (mode == GotoMode.Previous)
          {
            if (state.Start > 0)
              gridObject.Goto(GotoMode.Previous, state.Start + 1);
          }
          else
          {
            if (state.Stop < TimeUtils.MaxAsLong)
              gridObject.Goto(GotoMode.Next, state.Stop - 1);
          }
        }
      }
    }


    /// <summary>
    /// Runs when any cached media proxy finishes a refresh, possibly off the UI thread. It clears
    /// the cached ranges of visible panes showing that entity, then batches the merge. The first
    /// update records its time, later updates within 5000 of it restart a 1000 ms delay, and once
    /// more than 5000 has passed the merge runs at once. For example, updates arriving every 500
    /// keep postponing the merge until one arrives after 5000.
    /// </summary>
    private void onRangesUpdated(IArchiveMediaInfoEx mediaProxy)
    {
      IDictionary<long, Range> _stcopy;
      // The monitor is entered and exited on the same captured reference.
      Monitor.Enter(_stcopy = _states);
      try
      {
        // clear all GridObject states that rely on this MediaProxy.
        foreach (IArchiveGridObjectEx gridObject in _goManager.GetVisible())
        {
          if (gridObject.CameraID == mediaProxy.EntityID && _states.ContainsKey(gridObject.ID))
          {
            _states.Remove(gridObject.ID);
          }
        }
      }
      finally
      {
        Monitor.Exit(_stcopy);
      }

      if (_oldestRangesUpdatedRequest < 0)
      {
        _oldestRangesUpdatedRequest = TimeUtils.NowAsLong;
      }
      if ((TimeUtils.NowAsLong - _oldestRangesUpdatedRequest) > 5000)
      {
        updateSynchronizedRanges();
      }
      else // Hold off a bit.
      {
        // Re-arming restarts the one-second delay on each update; rangesUpdatedTimer disables the
        // timer before merging.
        _rangesUpdatedTimer.Change(1000, 1000);
      }
    }

    /// <summary>
    /// Timer-thread callback; disabling the timer first keeps the periodic setting from firing
    /// again.
    /// </summary>
    private void rangesUpdatedTimer(Object state)
    {
      _rangesUpdatedTimer.Change(-1, -1);
      updateSynchronizedRanges();
    }
  

    /// <summary>
    /// Opens the write-protection dialog for a pane's camera, restoring its bounds and saving them
    /// whatever the result. On OK, the chosen range is protected through the shared media info. The
    /// success message shows the range written back. A failure with both values positive shows them
    /// as a partial failure; any other failure shows a plain error.
    /// </summary>
    public void ShowRecordingOverrideProtectionDialog(IArchiveGridObjectEx gridObject, long mmdbID)
    {
      IEntity entity = CoreServiceHelper.GetIEntityMgrProxy(gridObject.InstallationID).GetLocalEntityCopy(TreeType.Admin, gridObject.CameraID);
      if (entity == null)
      {
        _log.Warn( "[ArchvieControllerEx.ShowRecordingOverrideProtectionDialog] entity null");
        return;
      }

      UserLayer uLayer = createLayer(entity);
      if (uLayer == null)
      {
        _log.Warn("[ArchvieControllerEx.ShowRecordingOverrideProtectionDialog] entity null");
        return;
      }

      AlarmRecordOverrideProtectionSelectionDialog dlg = new AlarmRecordOverrideProtectionSelectionDialog();
      if (gridObject.HasRestrictions)
      {
        dlg.SetRestrictions(gridObject.Restrictions);
      }

      dlg.MediaInfo = _mspManager.Get(gridObject.InstallationID, gridObject.CameraID);
      dlg.Layer = uLayer;
      dlg.InitialTime = gridObject.Time;
      if (UIUtilities.IsPositionValid(Configuration.Conf.RecordingProtectionDialogBounds))
      {
        dlg.StartPosition = FormStartPosition.Manual;
        dlg.Bounds = Configuration.Conf.RecordingProtectionDialogBounds;
      }

      DialogResult result = Utilities.ShowDialog(dlg);

      Configuration.Conf.RecordingProtectionDialogBounds = dlg.Bounds;

      if (result == DialogResult.OK)
      {
        long tmpStartTimestamp = dlg.ExportStartTime;
        long tmpStopTimestamp = dlg.ExportStopTime;
        IArchiveMediaInfoEx proxy = _mspManager.Get(gridObject.InstallationID, gridObject.CameraID);
        Error err = proxy.SetWriteProtection(ref tmpStartTimestamp, ref tmpStopTimestamp);
        if (err == Error.OK)
        {
          DateTime dat1 = TimeUtils.LongToDateTime(tmpStartTimestamp);
          DateTime dat2 = TimeUtils.LongToDateTime(tmpStopTimestamp);
          Utilities.ShowInfo(Constants.GetString("WriteProtection_SetSuccess_Msg"),
                             string.Format(Constants.GetString("WriteProtection_SetTimeRange_Desc"),
                             dat1.ToLongTimeString(), dat1.ToShortDateString(),
                             dat2.ToLongTimeString(), dat2.ToShortDateString()));
        }
        else
        {
          if (tmpStartTimestamp > 0 && tmpStopTimestamp > 0)
          {
            DateTime dat1 = TimeUtils.LongToDateTime(tmpStartTimestamp);
            DateTime dat2 = TimeUtils.LongToDateTime(tmpStopTimestamp);
            Utilities.ShowError(Constants.GetString("WriteProtection_SetPartialFailure_Msg"), err,
                               string.Format(Constants.GetString("WriteProtection_SetTimeRange_Desc"),
                               dat1.ToLongTimeString(), dat1.ToShortDateString(),
                               dat2.ToLongTimeString(), dat2.ToShortDateString()));
          }
          else
          {
            Utilities.ShowError(Constants.GetString("WriteProtection_SetFailure_Msg"),
                                             err, "");
          }
        }
      }
    }


    /// <summary>
    /// Looks up the pane's media info and hands it to ImageExport.
    /// </summary>
    private void ShowImageExportDialog(bool localExport, IArchiveGridObjectEx gridObject, long mmdbID)
    {
      ImageExport(localExport, gridObject, _mspManager.Get(gridObject.InstallationID, gridObject.CameraID), mmdbID);
    }

    /// <summary>
    /// Runs the image export dialog for one pane, for a local or a server export, with fields
    /// filled from configuration. The bandwidth limit is switched on only when the stored limit is
    /// positive.
    /// </summary>
    public void ImageExport(bool localExport, IArchiveGridObjectEx gridObject, IArchiveMediaInfoEx mediaInfo, long mmdbID)
    {

      IEntity entity = CoreServiceHelper.GetIEntityMgrProxy(gridObject.InstallationID).GetLocalEntityCopy(TreeType.Admin, gridObject.CameraID);
      if (entity == null)
      {
        _log.Warn( "[ArchvieControllerEx.ImageExport] entity null");
        return;
      }

      UserLayer uLayer = createLayer(entity);
      if (uLayer == null)
      {
        _log.Warn( "[ArchvieControllerEx.ImageExport] entity null");
        return;
      }
      ImageExportDialogEx dlg = null;
      if (localExport)
      {
        dlg = new ImageExportDialogEx();
        dlg.Path = Configuration.Conf.ExportLocalPath;
      }
      else
      {
        dlg = new RemoteImageExportDialogEx();
        dlg.Path = Configuration.Conf.ExportServerPath;
        ((RemoteImageExportDialogEx)dlg).IsLocal = MultiMediaDBProxy.IsLocal(gridObject.InstallationID, mmdbID);
      }

      if (gridObject.HasRestrictions)
      {
        dlg.SetRestrictions(gridObject.Restrictions);
      }

      dlg.MediaInfo = mediaInfo;
      dlg.Layer = uLayer;
      dlg.InitialTime = gridObject.Time;

      dlg.UseStandardPassword = Configuration.Conf.ExportUseStandardPassword;
      dlg.CreateSubDirs = Configuration.Conf.ExportCreateSubdirectories;
      dlg.SplitSize = Configuration.Conf.ExportSplitSize;
      int bandwidthLimit = ManualExporter.GetBandwidthLimit(mmdbID);
      if (bandwidthLimit > 0)
      {
        dlg.UseBandwidthLimit = true;
        dlg.BandwidthLimit = bandwidthLimit;
      }
      else
      {
        dlg.UseBandwidthLimit = false;
      }

      if (UIUtilities.IsPositionValid(Configuration.Conf.ExportDialogBounds))
      {
        dlg.StartPosition = FormStartPosition.Manual;
        dlg.Bounds = Configuration.Conf.ExportDialogBounds;
      }

      DialogResult result;
      ManualExportInfo mExportInfo = new ManualExportInfo();
      bool wasValid = false;
      string reason = "";

      // Reopens the dialog until it is cancelled or passes validation. The checks run in this
      // order: missing password, mismatched password, no recording type chosen, empty path,
      // negative start or stop. The reason for the first failing check is shown before the dialog
      // opens again.
      do
      {
        result = Utilities.ShowDialog(dlg);
        if (result == DialogResult.OK)
        {
          if (!dlg.UseStandardPassword && (dlg.Pass == null || dlg.Pass == ""))
          {
            reason = Constants.GetString("ImageExport.PassEmpty");
            wasValid = false;
          }
          else if (!dlg.UseStandardPassword && dlg.Pass != dlg.PassRetyped)
          {
            reason = Constants.GetString("ImageExport.PassNotEqual");
            wasValid = false;
          }
          else if (!dlg.ExportAlarmRecordings && !dlg.ExportStandardRecordings)
          {
            reason = Constants.GetString("ImageExport.TrackNoSelection");
            wasValid = false;
          }
          else if (dlg.Path == null || dlg.Path == "")
          {
            reason = Constants.GetString("ImageExport.PathEmpty");
            wasValid = false;
          }
          else if (dlg.ExportStartTime < 0 || dlg.ExportStopTime < 0)
          {
            reason = Constants.GetString("ImageExport.RangeEmpty");
            wasValid = false;
          }
          else
          {
            wasValid = true;
          }

          if (!wasValid)
          {
            Utilities.ShowInfo(Constants.GetString("ImageExport.InvalidMsg"), reason);
          }
          else
          {
            mExportInfo.Cameras.Add(new EntityIdentifier(gridObject.InstallationID, gridObject.CameraID));
            mExportInfo.UseStandardPassword = dlg.UseStandardPassword;
            if (!mExportInfo.UseStandardPassword)
            {
              // Only an MD5 hash of the custom password is passed on.
              mExportInfo.Password = Utilities.CreateMD5(dlg.Pass);
            }
            mExportInfo.StartTimestamp = dlg.ExportStartTime;
            mExportInfo.StopTimestamp = dlg.ExportStopTime;
            mExportInfo.ExportStandardRecordung = dlg.ExportStandardRecordings;
            mExportInfo.ExportAlarmRecording = dlg.ExportAlarmRecordings;
            mExportInfo.CreateSubdirectories = dlg.CreateSubDirs;
            mExportInfo.SplizSize = dlg.SplitSize;
            if (localExport)
            {
              mExportInfo.TransferDataToClient = true;
              mExportInfo.LocalExportPath = dlg.Path;
              if (dlg.UseBandwidthLimit)
              {
                mExportInfo.BandwidthLimit = dlg.BandwidthLimit;
              }
              else
              {
                mExportInfo.BandwidthLimit = -1;
              }
            }
            else
            {
              mExportInfo.TransferDataToClient = false;
              mExportInfo.RemoteExportPath = dlg.Path;
            }
            // A positive ExportTimestamp leads to the queued message below instead of the size
            // report.
            if (dlg.UseTimeOffset)
            {
              mExportInfo.ExportTimestamp = dlg.TimeOffset;
            }
            else
            {
              mExportInfo.ExportTimestamp = 0;
            }
          }
        }
      } while (result == DialogResult.OK && !wasValid);

      // Dialog settings are saved even when the dialog was cancelled.
      Configuration.Conf.ExportDialogBounds = dlg.Bounds;
      Configuration.Conf.ExportCreateSubdirectories = dlg.CreateSubDirs;
      Configuration.Conf.ExportSplitSize = dlg.SplitSize;
      if (localExport)
      {
        Configuration.Conf.ExportLocalPath = dlg.Path;
        ManualExporter.SetBandwidthLimit(mmdbID, mExportInfo.BandwidthLimit);
      }
      else
      {
        Configuration.Conf.ExportServerPath = dlg.Path;
      }
      dlg.Dispose();

      // Reached with OK only when the loop ended on valid input.
      if (result == DialogResult.OK)
      {
        Configuration.Conf.ExportUseStandardPassword = mExportInfo.UseStandardPassword;
        mExportInfo.GetAdditionalData = _additionalData;

        ManualExporter mExport = new ManualExporter(mExportInfo);
        Error err = mExport.StartExport();

        if (err == Error.OK)
        {
          if (mExportInfo.ExportTimestamp > 0)
          {
            Utilities.ShowInfo(Constants.GetString("ImageExport_SuccessQueuedMsg"), "");
            return;
          }
          reason = "";
          double dGrB = mExport.ExportedSize;
          if (dGrB > 0)
          {
            // The byte count is divided by 1024 three times and formatted with N3, so 1610612736
            // becomes 1.500 in the current culture's notation.
            string sGrB = (dGrB / 1024 / 1024 / 1024).ToString("N3");
            try
            {
              reason = string.Format(Constants.GetString("ImageExport.SuccessDesc"), sGrB);
            }
            catch (Exception ex)
            {
              _log.Warn("[ArchvieControllerEx.ImageExport]", ex);
            }
          }
          else
          {
            _log.Warn("[ArchvieControllerEx.ImageExport] ManualExportDialog.ExportedSize = " + mExport.ExportedSize);
          }
          Utilities.ShowInfo(Constants.GetString("ImageExport.SuccessMsg"), reason);
          return;
        }
        else
        {
          // A running scheduled export ends here without a message.
          if((int) err.Code == (int) ErrorCode.ClientArchiveScheduledExportRunning)
          {
            return;
          }
          Utilities.ShowError(mExport.LastErrorMsg, null, mExport.LastErrorDesc);
        }
      }
    }

    /// <summary>
    /// Opens the AVI export dialog for a pane, with its layer, media info, time, tracking and
    /// dewarping options. If the dialog was cancelled while an export was running, it is briefly
    /// made visible, told of the abort through its own FinishedAviExport, and hidden again. The
    /// dialog is then released with both MyDispose and Dispose.
    /// </summary>
    private void ShowAviDialog(IArchiveGridObjectEx gridObject, int width, int height,
      bool showTrackingData, bool showTrackingRules, bool showTrackingClassification, VsDewarping MyDewarpingOptions)
    {
      IEntity entity = CoreServiceHelper.GetIEntityMgrProxy(gridObject.InstallationID).GetLocalEntityCopy(TreeType.Admin, gridObject.CameraID);
      if (entity == null)
      {
        _log.Warn( "[ArchvieControllerEx.ImageExport] entity null");
        return;
      }

      UserLayer uLayer = createLayer(entity);
      if (uLayer == null)
      {
        _log.Warn( "[ArchvieControllerEx.ImageExport] layer null");
        return;
      }
      IArchiveMediaInfoEx mediaInfo = _mspManager.Get(gridObject.InstallationID, gridObject.CameraID);
      AviExportDialogEx avidlg = new AviExportDialogEx();
      avidlg.MediaInfo = mediaInfo;
      avidlg.Layer = uLayer;
      avidlg.InitialTime = gridObject.Time;
      avidlg.showTrackingData = showTrackingData;
      avidlg.showTrackingRules = showTrackingRules;
      avidlg.showTrackingClassification = showTrackingClassification;
      avidlg.MyDewarpingOptions = MyDewarpingOptions;

      if (gridObject.HasRestrictions)
      {
        avidlg.SetRestrictions(gridObject.Restrictions);
      }

      if (UIUtilities.IsPositionValid(Configuration.Conf.AviDialogBounds))
      {
        avidlg.StartPosition = FormStartPosition.Manual;
        avidlg.Bounds = Configuration.Conf.AviDialogBounds;
      }

      DialogResult result = Utilities.ShowDialog(avidlg);

      Configuration.Conf.AviDialogBounds = avidlg.Bounds;

      if (result == DialogResult.Cancel && avidlg._exportInProgress)
      {
        avidlg.Visible = true;
        ((IArchivePanelEx)avidlg).FinishedAviExport(new Error(ErrorCode.ClientAviExportAborted));
        avidlg.Visible = false;
      }

      avidlg.MyDispose();
      avidlg.Dispose();
    }

    #endregion
  }
}
