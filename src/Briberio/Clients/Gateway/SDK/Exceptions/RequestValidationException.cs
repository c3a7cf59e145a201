using System;

namespace Briberio.Clients.Gateway.SDK.Exceptions
{
    /// <summary>
    /// The gateway refused a request: the message names the command and the reason.
    /// </summary>
    public class RequestValidationException : Exception
    {
        public RequestValidationException(string aRequest, string aStatus)
            : base("Request '" + aRequest + "' refused by the gateway: " + aStatus)
        {
        }
    }
}
