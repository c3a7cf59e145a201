using Briberio.Clients.Gateway.SDK.Core;
namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// Digital output channel can be used to control digital outputs.
    /// </summary>
    public class DigitalOutputChannel : DeviceChannel
    {
        /// <summary>
        /// Creates a new DigitalOutputChannel with Channel context and Device id (can be null).
        /// </summary>
        /// <param name="aChannelContext"></param>
        /// <param name="aDeviceId"></param>
        internal DigitalOutputChannel(ChannelContext aChannelContext, string aDeviceId) : base(aChannelContext, aDeviceId)
        {

        }

        /// <summary>
        /// Digital output is pulsed for a duration defined in DigitalOutputNode.
        /// </summary>
        public void Pulse()
        {
            // Without a resolved device nothing is sent and no error is raised. Toggle behaves the
            // same way.
            if (Device != null)
            {
                Message outputCommand = CreateMessage("switch/pulse");
                // The pulse length is read from the device node on every call, so a changed
                // PulseDuration applies to the next pulse.
                int duration = ((DigitalOutputNode)Device).PulseDuration;
                outputCommand.AddParameter("duration", duration);
                SendMessage(outputCommand);
            }
        }

        /// <summary>
        /// Digital output is toggled. 
        /// </summary>
        public void Toggle()
        {
            if (Device != null)
            {
                Message outputCommand = CreateMessage("switch/toggle");
                SendMessage(outputCommand);
            }
        }
    }
}
