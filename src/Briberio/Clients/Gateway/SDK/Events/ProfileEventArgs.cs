using System;
using Briberio.Clients.Gateway.SDK.Core;

namespace Briberio.Clients.Gateway.SDK.Events
{
    /// <summary>
    /// A profile event; ProfileHasChanged tells that profile names came with a change of the
    /// user's profiles rather than with the log on.
    /// </summary>
    public class ProfileEventArgs : EventArgs
    {
        private ProfileEventType _eventType;
        private bool _profileHasChanged;

        public ProfileEventArgs(ProfileEventType aEventType)
            : this(aEventType, false)
        {
        }

        public ProfileEventArgs(ProfileEventType aEventType, bool aProfileHasChanged)
        {
            _eventType = aEventType;
            _profileHasChanged = aProfileHasChanged;
        }

        public ProfileEventType EventType
        {
            get { return _eventType; }
        }

        public bool ProfileHasChanged
        {
            get { return _profileHasChanged; }
        }
    }
}
