using System.Net.Sockets;
using Briberio.Clients.Gateway.SDK.Core;

namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// Realtime variant of a streaming group. It supplies the realtime commands that its channels
    /// use.
    /// </summary>
    public class VideoRealtimeGroup : VideoStreamingGroup
	{
        internal VideoRealtimeGroup(ChannelContext aChannelContext, string aGroupId, int aMaxStreams) 
            : base(StreamingGroupType.Realtime, aChannelContext, aGroupId, aMaxStreams)
        {
		}

        /// <summary>
        /// Determines if the streaming group can create an realtime streaming channel.
        /// </summary>
        /// <returns>True, if the streaming group can create an realtime streaming channel, otherwise false.</returns>
        /// <param name="aCameraProfile">A profile of the device for which the streaming channel would be created.</param>
        public override bool CanCreateStreamingChannel(CameraNode aCameraProfile)
        {
            // All three checks must pass. Short-circuiting means the streaming service is never
            // asked about a null camera or one without realtime support.
            return (aCameraProfile != null
                && aCameraProfile.CanCreateRealtimeStream
                && ChannelContext.RecorderService.VideoStreamingService.CanCreateStreamingChannel(this));
        }

        /// <summary>
        /// Command to append realtime channel to an existing realtime group.
        /// </summary>
        public override string SubscribeCommand
        {
            // Channels read these commands from their Parent to build subscribe, unsubscribe and
            // properties messages.
            get { return SubscribeRealtimeCommand; }
        }

        /// <summary>
        /// Command to remove an realtime channel from an existing realtime group.
        /// </summary>
        public override string UnsubscribeCommand
        {
            get { return UnsubscribeRealtimeCommand; }
        }

        /// <summary>
        /// Command to update realtime group settings.
        /// </summary>
        public override string PropertiesCommand
        {
            get { return PropertiesRealtimeCommand; }
        }
	}
}
