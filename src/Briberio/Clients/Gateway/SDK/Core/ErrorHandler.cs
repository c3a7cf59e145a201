using System;
using System.Diagnostics;

namespace Briberio.Clients.Gateway.SDK.Core
{
    /// <summary>
    /// Ends the session when the gateway forces the user out, and reports errors met while
    /// handling a message.
    /// </summary>
    internal class ErrorHandler
    {
        private GatewayConnection _connection;

        internal ErrorHandler(GatewayConnection aConnection)
        {
            _connection = aConnection;
        }

        /// <summary>
        /// The connection is closed first, then the user is reported kicked out with the reason.
        /// </summary>
        public void ForceLogOff(AuthenticationStatus aReason)
        {
            _connection.Close(ConnectionStatus.ConnectionEnded);
            _connection.ProfileService.OnUserStatusChanged(UserStatus.KickedOut, aReason);
        }

        /// <summary>
        /// The session goes on; the error is written to the trace and raised as SessionError.
        /// </summary>
        public void ProcessSessionException(Exception aException)
        {
            Trace.WriteLine("Gateway session error: " + aException);
            _connection.NotifySessionError(aException);
        }
    }
}
