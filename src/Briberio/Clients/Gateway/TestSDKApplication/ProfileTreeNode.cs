/*
 * Keeps a tree node's label in step with a profile, showing its name and, for a device, its
 * current state, refreshed on each state change.
 */
using System;
using System.Windows.Forms;

using Briberio.Clients.Gateway.SDK;
using Briberio.Clients.Gateway.SDK.Recorder;
using Briberio.Clients.Gateway.SDK.Utils;

namespace Briberio.Clients.Gateway.TestSDKApplication
{
	[Serializable]
    public class ProfileTreeNode : TreeNode
    {
        private ProfileNode _profileNode;
        private DeviceNode _deviceNode;

        private TreeView _parent;

		public ProfileNode ProfileNode
		{
			get { return _profileNode; }
		}

		public DeviceNode DeviceNode
		{
			get { return _deviceNode; }
		}

		public ProfileTreeNode(ProfileNode aProfileNode, TreeView aParent)
			: base(aProfileNode.Name) //This will be overridden right away...
		{
			_profileNode = aProfileNode;
            _parent = aParent;

			// This stays null for profiles that are not a DeviceNode, and both the subscription
			// below and SetName branch on that null.
			_deviceNode = _profileNode as DeviceNode;

            if (_deviceNode != null)
            {
                _deviceNode.StateChanged += OnDeviceNode_StateChanged;
            }

			SetName();
		}

		protected ProfileTreeNode(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info,context)
		{}

        private void OnDeviceNode_StateChanged(object sender, EventArgs e)
        {
            // Disallow update after parent disposed or closed
            if (_parent.Disposing || _parent.IsDisposed)
            {
                return;
            }

            // StateChanged may be raised off the UI thread, so BeginInvoke re-enters this handler
            // on the TreeView's thread without blocking the sender, and Text is set only there.
            if (_parent.InvokeRequired)
            {
                _parent.BeginInvoke(new EventHandler(OnDeviceNode_StateChanged), new object[] { sender, e });
            }
            else
            {
                SetName();
            }
        }

		private void SetName()
		{
			if(_deviceNode == null)
			{
				this.Text = _profileNode.Name;
			}
			else
			{
				// A device named "Cam1" is shown as "Cam1 - " followed by the text of its State
				// value.
				this.Text = _profileNode.Name + " - " + _deviceNode.State.ToString();
			}
		}
	}
}
