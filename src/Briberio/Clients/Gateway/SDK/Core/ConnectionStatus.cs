/*
 * Lists the states the gateway connection can report.
 */
namespace Briberio.Clients.Gateway.SDK.Core
{
    public enum ConnectionStatus
    {
        Unknown,
        Connected,
        Disconnected,
        ConnectionEnded,
        ConnectionFailed,
        ConnectionLost
    }
}
