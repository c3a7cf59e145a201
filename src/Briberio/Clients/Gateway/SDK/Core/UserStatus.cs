/*
 * Lists user session states: kicked out, logged in, logged out, log-on error.
 */
namespace Briberio.Clients.Gateway.SDK.Core
{
    public enum UserStatus
    {
        KickedOut,
        LoggedIn,
        LoggedOut,
        LogOnError
    }
}
