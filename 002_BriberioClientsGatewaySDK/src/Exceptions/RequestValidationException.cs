using System;

namespace Briberio.Clients.Gateway.SDK.Exceptions
{
    /// <summary>
    /// The gateway refused a request: Request names the command, Status the reason.
    /// </summary>
    public class RequestValidationException : Exception
    {
        private string _request;
        private string _status;

        public RequestValidationException(string aRequest, string aStatus)
            : base("Request '" + aRequest + "' refused by the gateway: " + aStatus)
        {
            _request = aRequest;
            _status = aStatus;
        }

        public string Request
        {
            get { return _request; }
        }

        public string Status
        {
            get { return _status; }
        }
    }
}
