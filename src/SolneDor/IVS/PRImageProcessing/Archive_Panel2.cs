/*
 * Adapts one archive camera to IArchivePanel2. The constructor looks up the camera's entity in the
 * Admin tree of its installation, wraps it in a MediaSourceProxy and loads its ranges once, and
 * the range getters then read from that proxy. Time changes go the other way: SetTimeFromTimeCtrl
 * passes them to the TimeChangeEvent subscribers.
 */
using System;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Utils;
using SolneDor.IVS.CoreServiceProxies;

namespace SolneDor.IVS.PRImageProcessing
{
	/// <summary>
	/// Summary description for Archive_Panel2.
	/// </summary>
	public class PseudoArchivePanel2 : IArchivePanel2{
		public IArchiveCamera pac;
        protected MediaSourceProxy _mediaProxy;

		public PseudoArchivePanel2(IArchiveCamera pac)
		{
			this.pac=pac;

            IEntity iEntity = CoreServiceHelper.GetIEntityMgrProxy(pac.InstallationID).GetLocalEntityCopy(TreeType.Admin, pac.CameraID);

            _mediaProxy = new MediaSourceProxy(iEntity);
            // Ranges are loaded only here, because UpdateTimeRange below is empty and does not
            // reload them.
            _mediaProxy.UpdateRanges();
		}
		/// <summary>
		/// Only pac changes. _mediaProxy stays bound to the camera given to the constructor, so
		/// SelectedProxy and the range getters keep reporting that camera.
		/// </summary>
		public void SetCam(IArchiveCamera cam){
			pac=cam;
		}
		#region IArchivePanel2 Member

        public IArchiveCamera SelectedCamera
        {
            get { return pac; }
        }

        public MediaSourceProxy SelectedProxy
        {
            get { return _mediaProxy; }
        }

        public delegate void TimeChangeEventHandler(object sender, TimeChangeEventArgs e);

        private TimeChangeEventHandler l;
        /// <summary>
        /// Add and remove are synchronized on the instance, so concurrent subscribers do not lose
        /// updates to the shared delegate l.
        /// </summary>
        public event TimeChangeEventHandler TimeChangeEvent {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add 
            {
                l += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove 
            {
                l -= value;
            }
        }

        public void SetTimeFromTimeCtrl(long time)
        {
            // Raises the event synchronously on the caller's thread, with this panel as the
            // sender.
            l(this, new TimeChangeEventArgs(time));
        }

        public void UpdateTimeRange()
        { } 

        /// <summary>
        /// The id argument is not used. The result is the proxy's alarm ranges, or a new empty list
        /// when the proxy returns null, so callers never get null.
        /// </summary>
        public System.Collections.Generic.IList<SolneDor.IVS.Globals.Range> GetAlarmRanges(long id)
        {
            System.Collections.Generic.List<SolneDor.IVS.Globals.Range> resultList = null;
            resultList = _mediaProxy.GetAlarmRanges();
            if (resultList != null)
                return resultList;

            return new System.Collections.Generic.List<Range>();
        }

        /// <summary>
        /// Works like GetAlarmRanges but reads the normal ranges, and it also ignores id.
        /// </summary>
        public System.Collections.Generic.IList<SolneDor.IVS.Globals.Range> GetNormalRanges(long id)
        {
            System.Collections.Generic.List<SolneDor.IVS.Globals.Range> resultList = null;
            resultList = _mediaProxy.GetNormalRanges();
            if (resultList != null)
                return resultList;

            return new System.Collections.Generic.List<Range>();
        }
        #endregion
	}
	
	public class TimeChangeEventArgs : System.EventArgs{

		public long time;
		public TimeChangeEventArgs(long time){
			this.time = time;
		}
	}



}
