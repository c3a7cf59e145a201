/*
 * Turns a test response into a round-trip delay. The Time header is read as DateTime ticks, and
 * the milliseconds elapsed from then until the local clock's now are passed to the session as a
 * test-response event.
 */
using System;
using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Events;
using Briberio.Clients.Gateway.SDK.Utils;

namespace Briberio.Clients.Gateway.SDK.Actions
{
    /// <summary>
    /// Handles a Test response.
    /// </summary>
    internal class TestResponseAction : IAction
    {
        ///<inheritdoc cref="IAction.Execute(Briberio.Clients.Gateway.SDK.Actions.ActionContext,Briberio.Clients.Gateway.SDK.Core.SessionContext)"/>
        public void Execute(ActionContext aActionContext, SessionContext aSessionContext)
        {
            long lSendTime = aActionContext.ParseLongHeader("Time", 0);

            // A zero or negative Time value raises no event.
            if (lSendTime > 0)
            {
                double lDelay = (DateTime.Now - new DateTime(lSendTime)).TotalMilliseconds;
                aSessionContext.NotifyTestResponse(new TestResponseEventArgs(lDelay));
            }
        }
    }
}
