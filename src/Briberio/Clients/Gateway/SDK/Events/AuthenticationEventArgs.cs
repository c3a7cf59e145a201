using System;
using Briberio.Clients.Gateway.SDK.Core;

namespace Briberio.Clients.Gateway.SDK.Events
{
    /// <summary>
    /// Why the user's status changed (logged in, refused, logged out, forced out...).
    /// </summary>
    public class AuthenticationEventArgs : EventArgs
    {
        private AuthenticationStatus _status;

        public AuthenticationEventArgs(AuthenticationStatus aStatus)
        {
            _status = aStatus;
        }

        public AuthenticationStatus Status
        {
            get { return _status; }
        }
    }
}
