using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Exceptions;

namespace Briberio.Clients.Gateway.SDK.Actions
{
    /// <summary>
    /// Handles request/validation, the gateway's refusal of a request: Request names the command,
    /// Status the reason (e.g. InvalidProfileId). It is reported to the session's error handler.
    /// </summary>
    internal class RequestValidationAction : IAction
    {
        // IAction impl.
        public void Execute(ActionContext aActionContext, SessionContext aSessionContext)
        {
            aSessionContext.ErrorHandler.ProcessSessionException(
                new RequestValidationException(aActionContext.RequestCommand, aActionContext.StatusCode));
        }
    }
}
