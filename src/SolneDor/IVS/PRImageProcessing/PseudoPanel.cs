/*
 * Stands in for an archive panel that has no UI. Every IArchivePanel call reports ErrorCode.OK.
 * Register remembers the camera for SelectedCamera, Time stores a value, and GetRange reports an
 * open recording range.
 */
using System;
using System.Windows.Forms;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.PRImageProcessing
{
	/// <summary>
	/// Summary description for ArchivePanel.
	/// </summary>
	public class PseudoPanel : IArchivePanel
	{
		public IArchiveCamera pac;
		private long ttime;

		public PseudoPanel()
		{
		}
		#region IArchivePanel Member

		public Error Register(IArchiveCamera cam)
		{
			pac=cam;
			Error e = new Error(ErrorCode.OK);
			return e;
		}

		/// <summary>
		/// Does not clear pac, so SelectedCamera keeps returning the last registered camera.
		/// </summary>
		public Error Deregister(IArchiveCamera cam)
		{
			Error e = new Error(ErrorCode.OK);
			return e;
		}

		public Error RegisterSelected(IArchiveCamera cam)
		{
			Error e = new Error(ErrorCode.OK);
			return e;
		}

		public Error DeregisterSelected(IArchiveCamera cam)
		{
			Error e = new Error(ErrorCode.OK);
			return e;
		}

		public IArchiveCamera SelectedCamera
		{
			get{
				return pac;
			}
		}

		public long Time
		{
			get
			{
				return ttime;
			}
			set
			{
				ttime=value;
			}
		}

		public Error UpdateContentStreamStatus(IArchiveCamera cam, ContentInfo content)
		{
			Error e = new Error(ErrorCode.OK);
			return e;
		}

		public Error CameraStopped(IArchiveCamera cam)
		{
			Error e = new Error(ErrorCode.OK);
			return e;
		}

		/// <summary>
		/// Ignores cam and time. start is 0 and stop is the current time converted by
		/// TimeUtils.DateTimeToLong plus 10000, so the range always reaches a little past now, and
		/// recording is reported as true.
		/// </summary>
		public Error GetRange(IArchiveCamera cam, long time, ref long start, ref long stop, ref bool recording)
		{
			recording=true;
			start=0;
			stop=TimeUtils.DateTimeToLong(System.DateTime.Now)+10000;
			Error e = new Error(ErrorCode.OK);
			return e;
		}

        /// <summary>
        /// There is no control to host, so callers get null.
        /// </summary>
        public Control Control
		{
			get{return null;}
		}

        /// <summary>
        /// Does nothing, for the reason given inside the body.
        /// </summary>
        public void ShowAviDialog(System.Guid installationID, long cameraID, int width, int height)
        { 
            //Implementation is not possible from the view of recording service, 
            //because it gets for every camera a configuration. 
        }

        public void ShowImageExportDialog(System.Guid installationID, long cameraID, long mmdbID)
		{ }

        public void UpdateTimeRange(System.Guid installationID, long cameraID)
		{ }

        public void FinishedAviExport(Error error)
		{}

		#endregion
	}
}
