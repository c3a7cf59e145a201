/*
 * Event data for a PTZ camera notification; its setters are internal, so only SDK code fills it.
 * The parameterless constructor leaves EventType at PresetReceived, the enum's zero value.
 */
using System;

namespace Briberio.Clients.Gateway.SDK.Events
{
    public class PtzCameraEventArgs : EventArgs
    {
        private string _ownerName;
        private PtzEventType _eventType;

        public PtzCameraEventArgs()
        {
        }

        public PtzCameraEventArgs(PtzEventType aEventType)
        {
            EventType = aEventType;
        }
        
        public string OwnerName
        {
            get { return _ownerName; }
            internal set { _ownerName = value; }
        }

        public PtzEventType EventType
        {
            get { return _eventType; }
            internal set { _eventType = value; }
        }
    }
}
