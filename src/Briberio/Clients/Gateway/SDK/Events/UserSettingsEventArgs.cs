using System;
using Briberio.Clients.Gateway.SDK.Core;

namespace Briberio.Clients.Gateway.SDK.Events
{
    /// <summary>
    /// The gateway's answer to a settings update.
    /// </summary>
    public class UserSettingsEventArgs : EventArgs
    {
        private UserSettingsStatus _status;

        public UserSettingsEventArgs(UserSettingsStatus aStatus)
        {
            _status = aStatus;
        }

        public UserSettingsStatus Status
        {
            get { return _status; }
        }
    }
}
