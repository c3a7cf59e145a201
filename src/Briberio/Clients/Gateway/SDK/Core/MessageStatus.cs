/*
 * Two outcomes for handling a message: Continue or Disconnect.
 */
namespace Briberio.Clients.Gateway.SDK.Core
{
    public enum MessageStatus
    {
        Continue,
        Disconnect
    }
}
