/*
 * Presents one archive camera as a single object that combines a media-info source and a grid
 * object, implementing all three of their interfaces. Most members forward straight to the wrapped
 * objects. Events from the wrapped objects are raised again with the proxy as sender. Range
 * queries use the grid object's restrictions whenever it has any. Goto with a time caches the last
 * range it looked up and switches the overlay depending on whether that range is recording, and
 * the range handlers clear that cache.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

using SolneDor.IVS.Globals;
using System.Windows.Forms;
using SolneDor.IVS.CoreServiceProxies;
using SolneDor.IVS.Events;

namespace SolneDor.IVS.Archive
{
    /// <summary>
    /// Implementing all three interfaces lets this object stand in wherever a grid object or media
    /// info is expected, while adding range-aware Goto behaviour on top.
    /// </summary>
    public class ArchiveProxyEx : IArchiveProxyEx, IArchiveGridObjectEx, IArchiveMediaInfoEx
    {
        #region Member
        private IArchiveMediaInfoEx _mediaInfo;
        private IArchiveGridObjectEx _gridObject;
        /// <summary>
        /// Range found by the last timed Goto; null means nothing is cached. Goto sets it, and
        /// onRangesUpdated and onRestrictionsChanged reset it to null.
        /// </summary>
        private Range _lastRange = null;
        #endregion

        #region ctor
        /// <summary>
        /// Both arguments are used right away to subscribe handlers, so a null argument fails here
        /// in the constructor rather than later.
        /// </summary>
        public ArchiveProxyEx(IArchiveMediaInfoEx mediaInfo, IArchiveGridObjectEx gridObject)
        {
            _mediaInfo = mediaInfo;
            _gridObject = gridObject;

            _gridObject.TimeChanged += new TimeChangedDelegate(onTimeChanged);
            _gridObject.RestrictionsChanged += new Action<IArchiveGridObjectEx>(onRestrictionsChanged);
            _mediaInfo.RangesUpdated += new Action<IArchiveMediaInfoEx>(onRangesUpdated);
        }
        #endregion

        #region Event handling
        /// <summary>
        /// Re-raises the event with the proxy as sender, so listeners see this object rather than
        /// the inner grid object.
        /// </summary>
        private void onTimeChanged(IArchiveGridObjectEx gridObject, long time)
        {
            Utilities.CallDelegate("[ArchiveProxyEx.onTimeChanged]", TimeChanged, new object[] { this, time });
        }

        private void onRangesUpdated(IArchiveMediaInfoEx mediaInfo)
        {
            // The cache is cleared before listeners run, so a Goto made from a RangesUpdated
            // handler looks up the new ranges.
            _lastRange = null;
            Utilities.CallDelegate("[ArchiveProxyEx.onTimeChanged]", RangesUpdated, new object[] { this });
        }

        private void onRestrictionsChanged(IArchiveGridObjectEx sender)
        {
            _lastRange = null;
            Utilities.CallDelegate("[ArchiveProxyEx.onRestrictionsChanged]", RestrictionsChanged, new object[] { this });
            // RangesUpdated is raised as well because the range getters return different lists
            // once the restrictions change, even though the stored ranges themselves did not
            // change.
            Utilities.CallDelegate("[ArchiveProxyEx.onTimeChanged]", RangesUpdated, new object[] { this });
        }
        #endregion
        #region IArchiveProxyEx Members

        public Guid InstallationID
        {
            get { return _mediaInfo.InstallationID; }
        }

        public event TimeChangedDelegate TimeChanged;

        /// <summary>
        /// Converts the DateTime with TimeUtils.DateTimeToLong and goes through the explicit timed
        /// Goto, so the range check and overlay switching apply here too.
        /// </summary>
        void IArchiveProxyEx.Goto(GotoMode mode, System.DateTime time)
        {
            (this as IArchiveGridObjectEx).Goto(mode, TimeUtils.DateTimeToLong(time));
        }

        /// <summary>
        /// Picks the restricted or unrestricted query on each read and caches nothing, so every
        /// access asks the media info again. AlarmRanges and NormalRanges below follow the same
        /// pattern.
        /// </summary>
        List<Range> IArchiveProxyEx.CumulatedRanges
        {
            get
            {
                if ((this as IArchiveGridObjectEx).HasRestrictions)
                {
                    return (this as IArchiveMediaInfoEx).GetCumulatedRanges((this as IArchiveGridObjectEx).Restrictions);
                }
                else
                {
                    return (this as IArchiveMediaInfoEx).GetCumulatedRanges();
                }
            }
        }

        List<Range> IArchiveProxyEx.AlarmRanges
        {
            get
            {
                if ((this as IArchiveGridObjectEx).HasRestrictions)
                {
                    return (this as IArchiveMediaInfoEx).GetAlarmRanges((this as IArchiveGridObjectEx).Restrictions);
                }
                else
                {
                    return (this as IArchiveMediaInfoEx).GetAlarmRanges();
                }
            }
        }

        List<Range> IArchiveProxyEx.NormalRanges
        {
            get
            {
                if ((this as IArchiveGridObjectEx).HasRestrictions)
                {
                    return (this as IArchiveMediaInfoEx).GetNormalRanges((this as IArchiveGridObjectEx).Restrictions);
                }
                else
                {
                    return (this as IArchiveMediaInfoEx).GetNormalRanges();
                }
            }
        }
        #endregion

        #region IArchiveGridObjectEx Members

        /// <summary>
        /// Most grid members from here on pass straight through to the wrapped grid object. Goto
        /// with a time is the one that adds its own logic.
        /// </summary>
        long IArchiveGridObjectEx.ID
        {
            get { return _gridObject.ID; }
        }

        long IArchiveGridObjectEx.CameraID
        {
            get { return _gridObject.CameraID; }
        }

        GridPosition IArchiveGridObjectEx.Position
        {
            get { return _gridObject.Position; }
        }

        AudioMode IArchiveGridObjectEx.AudioMode
        {
            get { return _gridObject.AudioMode; }
        }


        float IArchiveGridObjectEx.Speed
        {
            get
            {
                return _gridObject.Speed;
            }
            set
            {
                _gridObject.Speed = value;
            }
        }

        Int32 IArchiveGridObjectEx.Volume
        {
            get
            {
                return _gridObject.Volume;
            }
            set
            {
                _gridObject.Volume = value;
            }
        }

        Boolean IArchiveGridObjectEx.Mute
        {
            get
            {
                return _gridObject.Mute;
            }
            set
            {
                _gridObject.Mute = value;
            }
        }

        /// <summary>
        /// A value set here can be replaced by the next timed Goto, which forces None or Hybrid
        /// depending on whether the target range is recording.
        /// </summary>
        Overlay IArchiveGridObjectEx.ShowOverlay
        {
            get
            {
                return _gridObject.ShowOverlay;
            }
            set
            {
                _gridObject.ShowOverlay = value;
            }
        }

        long IArchiveGridObjectEx.Time
        {
            get { return _gridObject.Time; }
        }

        bool IArchiveGridObjectEx.IsPlaying
        {
            get { return _gridObject.IsPlaying; }
        }

        /// <summary>
        /// Unlike the timed overload, this one does not check ranges or touch the overlay.
        /// </summary>
        void IArchiveGridObjectEx.Goto(GotoMode mode)
        {
            _gridObject.Goto(mode);
        }

        void IArchiveGridObjectEx.Goto(GotoMode mode, long time)
        {
            // Range lookup is cached: a new range is fetched only when no range is cached yet or
            // time falls outside the cached one, so repeated jumps within one range skip the range
            // query. The cache is cleared when ranges or restrictions change.
            // The cache is read once, since the range handlers clear it on other threads.
            Range range = _lastRange;
            // Both bounds are inclusive. For a cached range with Start 100 and Stop 200, time 200
            // reuses it, while time 201 or 99 triggers a new lookup.
            if (range == null || range.Start > time || range.Stop < time)
            {
                // Uses the same choice between restricted and unrestricted ranges as
                // CumulatedRanges, so Goto and the displayed timeline agree on what is recorded.
                if (_gridObject.HasRestrictions)
                {
                    range = ArchiveControllerEx.GetRange(_mediaInfo.GetCumulatedRanges(_gridObject.Restrictions), time);
                }
                else
                {
                    range = ArchiveControllerEx.GetRange(_mediaInfo.GetCumulatedRanges(), time);
                }
                // The result is stored so the next jump into the same range skips the lookup.
                _lastRange = range;
            }

            // A recording range gets a plain overlay and the requested mode. A non-recording range
            // gets a nearest-frame jump and the Hybrid overlay.
            if (range.IsRecording)
            {
                // The overlay is only assigned when it differs, so repeated jumps inside recorded
                // footage do not set it again.
                if (_gridObject.ShowOverlay != Overlay.None)
                {
                    _gridObject.ShowOverlay = Overlay.None;
                }

                _gridObject.Goto(mode, time);
            }
            else
            {
                // This call stops playing in case of GotoMode.Play!
                _gridObject.Goto(GotoMode.Nearest, time);
                // As in the recording branch, the overlay is assigned only when it is not already
                // Hybrid.
                if (_gridObject.ShowOverlay != Overlay.Hybrid)
                {
                    _gridObject.ShowOverlay = Overlay.Hybrid;
                }
            }
        }

        void IArchiveGridObjectEx.Play(long time)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        void IArchiveGridObjectEx.Pause()
        {
        }

        bool IArchiveGridObjectEx.Selected
        {
            get
            {
                return _gridObject.Selected;
            }
            set
            {
                _gridObject.Selected = value;
            }
        }

        ToolStripItem[] IArchiveGridObjectEx.ContextMenuItems
        {
            get { return _gridObject.ContextMenuItems; }
        }

        void IArchiveGridObjectEx.ContextMenuOpening()
        {
            _gridObject.ContextMenuOpening();
        }

        /// <summary>
        /// The range getters and the timed Goto read this to decide whether to pass restrictions to
        /// the media info.
        /// </summary>
        bool IArchiveGridObjectEx.HasRestrictions
        {
            get { return _gridObject.HasRestrictions;  }
        }

        IEnumerable<IArchiveRestriction> IArchiveGridObjectEx.Restrictions
        {
            get { return _gridObject.Restrictions; }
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
        /// Raised from onRestrictionsChanged with the proxy as sender, after the range cache has
        /// been cleared.
        /// </summary>
        public event Action<IArchiveGridObjectEx> RestrictionsChanged;

        #endregion

        #region IArchiveMediaInfoEx Members

        /// <summary>
        /// Raised both when the inner media info reports new ranges and when the restrictions
        /// change.
        /// </summary>
        public event Action<IArchiveMediaInfoEx> RangesUpdated;

        long IArchiveMediaInfoEx.EntityID
        {
            get { return _mediaInfo.EntityID; }
        }

        string IArchiveMediaInfoEx.EntityName
        {
            get { return _mediaInfo.EntityName; }
        }

        /// <summary>
        /// Unlike most members here, this one is public rather than explicit, so it can be called
        /// on the class type directly.
        /// </summary>
        public List<long> GetAvailableScenarios()
        {
            return _mediaInfo.GetAvailableScenarios();
        }

        List<Range> IArchiveMediaInfoEx.GetAlarmRanges()
        {
            return _mediaInfo.GetAlarmRanges();
        }

        List<Range> IArchiveMediaInfoEx.GetAlarmRanges(IEnumerable<IArchiveRestriction> restrictions)
        {
            return _mediaInfo.GetAlarmRanges(restrictions);
        }

        List<Range> IArchiveMediaInfoEx.GetNormalRanges()
        {
            return _mediaInfo.GetNormalRanges();
        }

        List<Range> IArchiveMediaInfoEx.GetNormalRanges(IEnumerable<IArchiveRestriction> restrictions)
        {
            return _mediaInfo.GetNormalRanges(restrictions);
        }

        List<Range> IArchiveMediaInfoEx.GetCumulatedRanges()
        {
            return _mediaInfo.GetCumulatedRanges();
        }

        List<Range> IArchiveMediaInfoEx.GetCumulatedRanges(IEnumerable<IArchiveRestriction> restrictions)
        {
            return _mediaInfo.GetCumulatedRanges(restrictions);
        }

        List<UserCommentArgs> IArchiveMediaInfoEx.Comments
        {
            get { return _mediaInfo.Comments; }
        }

        /// <summary>
        /// These calls only forward the request. The proxy's range cache is cleared only when the
        /// inner RangesUpdated event fires, not by the calls themselves.
        /// </summary>
        void IArchiveMediaInfoEx.BeginUpdateRanges()
        {
            _mediaInfo.BeginUpdateRanges();
        }

        Error IArchiveMediaInfoEx.UpdateRanges()
        {
            return _mediaInfo.UpdateRanges();
        }

        Error IArchiveMediaInfoEx.GetAlarmRecording(DateTime time, out Range range)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        #endregion

        #region IArchiveMediaInfoEx Members


        /// <summary>
        /// The timestamps are passed by ref, so any change the inner media info makes to them
        /// reaches the caller.
        /// </summary>
        public Error SetWriteProtection(ref long startTimestamp, ref long stopTimestamp)
        {
            return _mediaInfo.SetWriteProtection(ref startTimestamp, ref stopTimestamp);
            
        }

        public Error RemoveWriteProtection(long startTimestamp, long stopTimestamp)
        {
            return _mediaInfo.RemoveWriteProtection(startTimestamp, stopTimestamp);
        }

        /// <summary>
        /// The protected ranges list is the one produced by the inner media info and is handed back
        /// as is.
        /// </summary>
        public Error ListWriteProtections(long startTimestamp, long stopTimestamp, out List<Range> protectedRanges)
        {
            return _mediaInfo.ListWriteProtections(startTimestamp, stopTimestamp, out protectedRanges);
        }

        #endregion

        #region Capture Image
        public Image GetImage()
        {
            Image highestFrame = null;
            return highestFrame;
        }

        #endregion
    }
}
