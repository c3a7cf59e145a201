using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Utils;

namespace Briberio.Clients.Gateway.SDK.Actions
{
    /// <summary>
    /// Handles the reply to user/authenticate: the "Digest-Key" header carries the key that masks
    /// the password, and the log on follows at once. Without a key the Status header tells why
    /// the gateway refused.
    /// </summary>
    internal class AuthenticateAction : IAction
    {
        private const string DigestKeyHeader = "Digest-Key";

        // IAction impl.
        public void Execute(ActionContext aActionContext, SessionContext aSessionContext)
        {
            string lDigestKey = aActionContext.GetHeader(DigestKeyHeader);
            if (!string.IsNullOrEmpty(lDigestKey))
            {
                aSessionContext.ProfileService.LogOn(lDigestKey);
            }
            else
            {
                aSessionContext.ProfileService.OnUserStatusChanged(UserStatus.LogOnError,
                    Helper.ToAuthenticationStatus(aActionContext.StatusCode));
            }
        }
    }
}
