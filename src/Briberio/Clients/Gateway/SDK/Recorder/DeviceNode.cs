using System;

namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// A device of the profile tree with its state, which recorder events update.
    /// </summary>
    public class DeviceNode : ProfileNode
    {
        private DeviceStatus _state = DeviceStatus.Unknown;

        /// <summary>
        /// Raised when State changes.
        /// </summary>
        public event EventHandler StateChanged;

        internal DeviceNode()
        {
        }

        public DeviceStatus State
        {
            get { return _state; }
            internal set
            {
                if (_state != value)
                {
                    _state = value;
                    if (StateChanged != null)
                    {
                        StateChanged(this, EventArgs.Empty);
                    }
                }
            }
        }
    }
}
