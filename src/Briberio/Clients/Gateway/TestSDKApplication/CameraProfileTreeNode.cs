using System;
using System.Windows.Forms;
using Briberio.Clients.Gateway.SDK.Recorder;
using Briberio.Clients.Gateway.SDK.Events;

namespace Briberio.Clients.Gateway.TestSDKApplication
{
    // An instance of this class is used to map all the data/attributes of the
    // profile object into the tree view node.
    [Serializable]
    public class CameraProfileTreeNode : ProfileTreeNode
    {
        private IActivityProvider _activityProvider;
        private RecorderService _service;

        public CameraProfileTreeNode(CameraNode aCameraProfile, RecorderService aRecorderService, TreeView aParent) 
            : base(aCameraProfile, aParent)
        {
            _service = aRecorderService;
        }

        //  This is used by the serialising of profile tree
        protected CameraProfileTreeNode(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
        }

        public IActivityProvider ActivityProvider
        {
            // Checked before the cache, so an existing provider is not returned while the camera
            // is offline.
            get
            {
                // If the camera is offline, then it is not possible to create the activity channel
                if (this.DeviceNode.State == DeviceStatus.Disconnected)
                    return null;

                // If channel is not initialised, create it.
                if (_activityProvider == null)
                {
                    _activityProvider = _service.CreateCameraActivityChannel( this.DeviceNode.ProfileId);
                    // The handler is attached only when the provider is created, so it is
                    // subscribed once. Search results arrive through this event, not as a return
                    // value.
                    _activityProvider.ActivitySearchEventReceived += new EventHandler<ActivitySearchEventArgs>(OnActivitySearchEventReceived);
                }

                return _activityProvider;
            }
        }

        /// <summary>
        /// A failed search is only written to the console. A dialog is opened only on Success.
        /// </summary>
        private void OnActivitySearchEventReceived(object aSource, ActivitySearchEventArgs aArgs)
        {
            if (aArgs.StatusCode != ActivitySearchStatus.Success)
            {
                System.Console.WriteLine( aArgs.StatusCode + ": " + aArgs.ErrorMessage);
                return;
            }

            // The event comes on the SDK's reader thread, which must not wait for the dialog: the
            // dialog is shown modal on the thread of the tree view.
            if (TreeView != null && TreeView.InvokeRequired)
            {
                TreeView.BeginInvoke(new EventHandler<ActivitySearchEventArgs>(OnActivitySearchEventReceived), new object[] { aSource, aArgs });
                return;
            }

            // Open a dialog for displaying activity search event results.
            ActivitySearchDialog activityDialog = new ActivitySearchDialog( aArgs);
            activityDialog.ShowDialog();
        }
    }
}
