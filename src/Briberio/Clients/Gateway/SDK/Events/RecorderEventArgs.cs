using System;
using Briberio.Clients.Gateway.SDK.Recorder;

namespace Briberio.Clients.Gateway.SDK.Events
{
    /// <summary>
    /// A device event: the device, the kind of event and the status string the gateway sent.
    /// </summary>
    public class RecorderEventArgs : EventArgs
    {
        private DeviceNode _deviceNode;
        private RecorderEventType _eventType;
        private string _status;

        public RecorderEventArgs(DeviceNode aDeviceNode, RecorderEventType aEventType, string aStatus)
        {
            _deviceNode = aDeviceNode;
            _eventType = aEventType;
            _status = aStatus;
        }

        public DeviceNode DeviceNode
        {
            get { return _deviceNode; }
        }

        public RecorderEventType EventType
        {
            get { return _eventType; }
        }

        public string Status
        {
            get { return _status; }
        }
    }
}
