using Briberio.Clients.Gateway.SDK.Events;
using Briberio.Clients.Gateway.SDK.Recorder;

namespace Briberio.Clients.Gateway.SDK.Core
{
    /// <summary>
    /// What the actions reach while handling a message of one connection.
    /// </summary>
    internal class SessionContext
    {
        private GatewayConnection _connection;
        private ErrorHandler _errorHandler;

        internal SessionContext(GatewayConnection aConnection)
        {
            _connection = aConnection;
            _errorHandler = new ErrorHandler(aConnection);
        }

        public ProfileService ProfileService
        {
            get { return _connection.ProfileService; }
        }

        public RecorderService RecorderService
        {
            get { return _connection.RecorderService; }
        }

        public ErrorHandler ErrorHandler
        {
            get { return _errorHandler; }
        }

        public void NotifyTestResponse(TestResponseEventArgs aArgs)
        {
            _connection.NotifyTestResponse(aArgs);
        }
    }
}
