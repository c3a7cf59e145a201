using Briberio.Clients.Gateway.SDK.Recorder;

namespace Briberio.Clients.Gateway.SDK.Core
{
    /// <summary>
    /// Gives the channels of one connection their device nodes and the send queue.
    /// </summary>
    public class ChannelContext
    {
        private ProfileService _profileService;
        private RecorderService _recorderService;
        private MessageQueue _messageQueue;

        internal ChannelContext(ProfileService aProfileService, RecorderService aRecorderService, MessageQueue aMessageQueue)
        {
            _profileService = aProfileService;
            _recorderService = aRecorderService;
            _messageQueue = aMessageQueue;
        }

        public RecorderService RecorderService
        {
            get { return _recorderService; }
        }

        public DeviceNode GetDeviceNode(string aProfileId)
        {
            return _profileService.GetDeviceNode(aProfileId);
        }

        /// <summary>
        /// A message for the command with the device's profile id as "pid".
        /// </summary>
        internal Message CreateMessage(string aCommand, string aProfileId)
        {
            Message lMessage = new Message(aCommand);
            lMessage.AddParameter("pid", aProfileId);
            return lMessage;
        }

        internal void SendMessage(Message aMessage)
        {
            _messageQueue.EnqueueMessage(aMessage);
        }

        internal void SendMessage(string aCommand, string aProfileId)
        {
            SendMessage(CreateMessage(aCommand, aProfileId));
        }
    }
}
