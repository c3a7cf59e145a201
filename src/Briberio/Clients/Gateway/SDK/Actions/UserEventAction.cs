/*
 * Handles user and profile events by turning the Status header into a ProfileEventType. Close,
 * log-off and password events go to the error handler as the matching AuthenticationStatus.
 * Profile and language changes re-read the session XML in the body and update the profile service
 * before notifying listeners. Any other type is forwarded to listeners unchanged.
 */
using System;
using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Utils;
using Briberio.Clients.Gateway.SDK.Events;

namespace Briberio.Clients.Gateway.SDK.Actions
{
    internal class UserEventAction : IAction
    {
        // IAction impl.
        public void Execute(ActionContext aActionContext, SessionContext aSessionContext)
        {
            ProfileService lProfileService = aSessionContext.ProfileService;

            ProfileEventType lEventType = Helper.ToProfileEventType(aActionContext.StatusCode);

            switch (lEventType)
            {
                case ProfileEventType.ForceClose:
                    aSessionContext.ErrorHandler.ForceLogOff(AuthenticationStatus.ForceClose);
                    break;

                case ProfileEventType.ForceLogOff:
                    aSessionContext.ErrorHandler.ForceLogOff(AuthenticationStatus.ForceLogOff);
                    break;

                case ProfileEventType.PasswordHasChanged:
                    aSessionContext.ErrorHandler.ForceLogOff(AuthenticationStatus.PasswordHasChanged);
                    break;

                case ProfileEventType.ProfileHasChanged:
                    {
                        // Listeners are told ProfileNamesReceived, not ProfileHasChanged, and only
                        // after ProfileNames has been replaced. A body that fails to parse yields
                        // null and no notification.
                        SessionSaxHandler lUserSession = ParseUserSession(aActionContext, aSessionContext);
                        if (lUserSession != null)
                        {
                            lProfileService.ProfileNames = lUserSession.ProfileNames;
                            lProfileService.NotifyProfileEventReceived(
                                new ProfileEventArgs(ProfileEventType.ProfileNamesReceived, true));
                        }
                    }
                    break;

                case ProfileEventType.LanguageHasChanged:
                    {
                        SessionSaxHandler lUserSession = ParseUserSession(aActionContext, aSessionContext);
                        if (lUserSession != null)
                        {
                            lProfileService.Language = lUserSession.Language;
                            lProfileService.NotifyProfileEventReceived(new ProfileEventArgs(lEventType));
                        }
                    }
                    break;

                // Reached by Unknown, ProfileNamesReceived and ProfileReceived, which change no
                // state here.
                default:
                    lProfileService.NotifyProfileEventReceived(new ProfileEventArgs(lEventType));
                    break;
            }
        }

        // Private methods
        private static SessionSaxHandler ParseUserSession(
            ActionContext aActionContext, SessionContext aSessionContext)
        {
            // Any parse exception, such as one from malformed XML or a null body, is reported
            // through ProcessSessionException. It becomes a null result, which both callers check.
            try
            {
                SessionSaxHandler lSaxHandler = new SessionSaxHandler();
                lSaxHandler.Parse(aActionContext.Body);
                return lSaxHandler;
            }
            catch (Exception e)
            {
                aSessionContext.ErrorHandler.ProcessSessionException(e);
                return null;
            }
        }
    }
}
