/*
 * Turns the user settings response's status code into a UserSettingsStatus and raises the profile
 * service's UserSettingsResponse event with it, changing no other state.
 */
using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Utils;
using Briberio.Clients.Gateway.SDK.Events;

namespace Briberio.Clients.Gateway.SDK.Actions
{
    class UserSettingsAction : IAction
    {
        public void Execute(ActionContext aActionContext, SessionContext aSessionContext)
        {
            UserSettingsStatus status = aActionContext.StatusCode.ToUserSettingsStatus();
            UserSettingsEventArgs args = new UserSettingsEventArgs(status);
            aSessionContext.ProfileService.NotifyUserSettingsResponse(args);
        }
    }
}
