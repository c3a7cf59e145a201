using System;
using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Events;
using Briberio.Clients.Gateway.SDK.Utils;

namespace Briberio.Clients.Gateway.SDK.Actions
{
    /// <summary>
    /// Handles the reply to user/logon. Status LoggedIn comes with the session XML as body
    /// (language, stream maxima, profile names); any other status is the reason of refusal.
    /// </summary>
    internal class LogOnAction : IAction
    {
        // IAction impl.
        public void Execute(ActionContext aActionContext, SessionContext aSessionContext)
        {
            ProfileService lProfileService = aSessionContext.ProfileService;
            AuthenticationStatus lStatus = Helper.ToAuthenticationStatus(aActionContext.StatusCode);

            if (lStatus != AuthenticationStatus.LoggedIn)
            {
                lProfileService.OnUserStatusChanged(UserStatus.LogOnError, lStatus);
                return;
            }

            SessionSaxHandler lSession = new SessionSaxHandler();
            try
            {
                lSession.Parse(aActionContext.Body);
            }
            catch (Exception e)
            {
                aSessionContext.ErrorHandler.ProcessSessionException(e);
                lProfileService.OnUserStatusChanged(UserStatus.LogOnError, AuthenticationStatus.SessionError);
                return;
            }

            lProfileService.Language = lSession.Language;
            lProfileService.ProfileNames = lSession.ProfileNames;
            aSessionContext.RecorderService.VideoStreamingService.SetStreamLimits(
                lSession.MaxRealtimeStreams, lSession.MaxPlaybackStreams);

            lProfileService.OnUserStatusChanged(UserStatus.LoggedIn, AuthenticationStatus.LoggedIn);
            lProfileService.NotifyProfileEventReceived(new ProfileEventArgs(ProfileEventType.ProfileNamesReceived));
        }
    }
}
