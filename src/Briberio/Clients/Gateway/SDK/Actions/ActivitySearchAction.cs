using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Events;
using Briberio.Clients.Gateway.SDK.Recorder;
using Briberio.Clients.Gateway.SDK.Utils;

namespace Briberio.Clients.Gateway.SDK.Actions
{
    /// <summary>
    /// Handles search/activity: Sid names the search, Status is an ActivitySearchStatus name,
    /// Error an optional message, and on Success the body is the activity table.
    /// </summary>
    internal class ActivitySearchAction : IAction
    {
        // IAction impl.
        public void Execute(ActionContext aActionContext, SessionContext aSessionContext)
        {
            ActivitySearchEventArgs lArgs = aSessionContext.RecorderService.TakeActivitySearch(aActionContext.GetHeader("Sid"));
            // A reply to an unknown search is dropped.
            if (lArgs == null)
            {
                return;
            }

            lArgs.StatusCode = Helper.ToActivitySearchStatus(aActionContext.StatusCode);
            lArgs.ErrorMessage = aActionContext.GetHeader("Error");
            if (lArgs.StatusCode == ActivitySearchStatus.Success && aActionContext.Body != null)
            {
                lArgs.UnserializeActivityData(aActionContext.Body);
            }
            lArgs.ActivityProvider.NotifyActivitySearchEventReceived(lArgs);
        }
    }
}
