/*
 * Contract for message handlers: each receives the message and the session's services.
 */
using Briberio.Clients.Gateway.SDK.Core;

namespace Briberio.Clients.Gateway.SDK.Actions
{
    internal interface IAction
    {
        void Execute(ActionContext aActionContext, SessionContext aSessionContext);
    }
}
