/*
 * Carries a streaming group's new status to event handlers, fixed at construction and read-only
 * afterwards.
 */
using System;
using Briberio.Clients.Gateway.SDK.Recorder;

namespace Briberio.Clients.Gateway.SDK.Events
{
    public class StreamingGroupEventArgs : EventArgs
    {
        private StreamingGroupStatus _status;

        public StreamingGroupEventArgs(StreamingGroupStatus aStatus)
        {
            _status = aStatus;
        }

        public StreamingGroupStatus Status
        {
            get { return _status; }
        }

    }
}
