using System;
using System.Collections.Generic;
using System.Drawing;

using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Events;
using Briberio.Clients.Gateway.SDK.Exceptions;
using Briberio.Clients.Gateway.SDK.Utils;

namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// A group of video channels subscribed and streaming from this Gateway.
    /// </summary>
    public abstract class VideoStreamingGroup
    {
        #region Commands
        /// <summary>
        /// Command for subscribing to a video stream.
        /// </summary>
        public const String SubscribeRealtimeCommand = "video/realtime/subscribe";

        /// <summary>
        /// Command for unsubscribing from a video stream
        /// </summary>
        public const String UnsubscribeRealtimeCommand = "video/realtime/unsubscribe";

        /// <summary>
        /// Command for pausing and resuming a video stream
        /// </summary>
        public const String PropertiesRealtimeCommand = "video/realtime/properties";

        /// <summary>
        /// Command for subscribing to a video stream.
        /// </summary>
        public const String SubscribePlaybackCommand = "video/playback/subscribe";

        /// <summary>
        /// Command for unsubscribing from a video stream
        /// </summary>
        public const String UnsubscribePlaybackCommand = "video/playback/unsubscribe";

        /// <summary>
        /// Command for pausing and resuming a video stream
        /// </summary>
        public const String PropertiesPlaybackCommand = "video/playback/properties";

        /// <summary>
        /// Command for resuming a playback stream in the current direction.
        /// </summary>
        public const String PlayCommand = "video/playback/play";

        /// <summary>
        /// Command for pausing the playback stream (rewind/forward).
        /// </summary>
        public const String StopCommand = "video/playback/stop";

        /// <summary>
        /// Command for playing a playback stream in reverse and with a given speed.
        /// </summary>
        public const String RewindCommand = "video/playback/rewind";

        /// <summary>
        /// Command for playing a playback stream forwards and with a given speed.
        /// </summary>
        public const String ForwardCommand = "video/playback/forward";

        /// <summary>
        /// Command for playing a video by a single frame forward.
        /// </summary>
        public const String NextFrameCommand = "video/playback/nextframe";

        /// <summary>
        /// Command to play a video by a single frame backward.
        /// </summary>
        public const String PreviousFrameCommand = "video/playback/previousframe";
        #endregion

        /// <summary>
        /// _orderedChannels maps channel ID to channel by slot; _subscribedChannels holds the same
        /// channels as a list, and both must change together under the lock on _subscribedChannels.
        /// </summary>
        private ChannelContext _channelContext;
        private VideoStreamingChannel[] _orderedChannels;
        private IList<VideoStreamingChannel> _subscribedChannels;
        /// <summary>
        /// Starts at the time the group is created, in milliseconds, until playback sets an offset.
        /// </summary>
        private Int64 _utcTime = Helper.CurrentTimeMillis();
        private Int32 _maxStreams;
        private String _groupId;
        private StreamingGroupType _streamingGroupType;

        /// <summary>
        /// Event is fired when the state of a streaming group or one of the included streaming channels changes.
        /// </summary>
        public event EventHandler<StreamingGroupEventArgs> StreamingGroupStatus;

        /// <summary>
        /// Checks if a streaming channel of a profile can be created in this group.
        /// </summary>
        /// <param name="aCameraProfile">Camear profile</param>
        /// <returns>True if a channel for the profile can be created.</returns>
        public abstract bool CanCreateStreamingChannel(CameraNode aCameraProfile);

        /// <summary>
        /// Streaming start Command for this streaming group type.
        /// </summary>
        public abstract String SubscribeCommand { get; }

        /// <summary>
        /// Streaming stop Command for this streaming group type.
        /// </summary>
        public abstract String UnsubscribeCommand { get; }

        /// <summary>
        /// Stream property set Command for this streaming group type.
        /// </summary>
        public abstract String PropertiesCommand { get; }

        /// <summary>
        /// Internal initialization
        /// </summary>
        /// <param name="aStreamingGroupType">Streaming group type</param>
        /// <param name="aChannelContext">Channel context</param>
        /// <param name="aGroupId">Group ID for this streaming group</param>
        /// <param name="aMaxStreams">Maximum amount of streams</param>
        protected VideoStreamingGroup(StreamingGroupType aStreamingGroupType, ChannelContext aChannelContext, String aGroupId, Int32 aMaxStreams)
        {
            _maxStreams = aMaxStreams;
            // The slot count is fixed here, so channel IDs range from 0 to aMaxStreams - 1.
            _orderedChannels = new VideoStreamingChannel[_maxStreams];
            _subscribedChannels = new List<VideoStreamingChannel>(); ;
            _channelContext = aChannelContext;
            _groupId = aGroupId;
            _streamingGroupType = aStreamingGroupType; 
        }

        /// <summary>
        /// Channel context.
        /// </summary>
        protected ChannelContext ChannelContext
        {
            get { return _channelContext; }
        }

        /// <summary>
        /// Streaming group type of this group (Realtime or Playback).
        /// </summary>
        public StreamingGroupType StreamingGroupType
        {
            get { return _streamingGroupType; }
        }

        /// <summary>
        /// Group ID of this group.
        /// </summary>
        public String GroupId
        {
            get { return _groupId; }
        }

        /// <summary>
        /// True if this streaming group doesn't have any active channels.
        /// </summary>
        public Boolean IsEmpty
        {
            get { return ChannelCount == 0; }
        }

        /// <summary>
        /// Number of streaming channels.
        /// </summary>
        public Int32 ChannelCount
        {
            get
            {
                // The list is also the lock object for all channel bookkeeping in this group.
                lock (_subscribedChannels)
                {
                    return _subscribedChannels.Count;
                }
            }
        }

        /// <summary>
        /// Current sequence time in UTC format (for playback).
        /// </summary>
        public Int64 UtcTime
        {
            get { return _utcTime; }
            internal set { _utcTime = value; }
        }

        /// <summary>
        /// Find a a streaming channel by ID.
        /// </summary>
        /// <param name="aChannelId">Channel ID</param>
        /// <returns>A streaming channel with the ID, null if none found.</returns>
        public VideoStreamingChannel GetVideoStreamingChannel(Int32 aChannelId)
        {
            lock (_subscribedChannels)
            {
                // Out-of-range IDs return null instead of throwing.
                return (aChannelId >= 0 && aChannelId < _maxStreams) ? _orderedChannels[aChannelId] : null;
            }
        }

        /// <summary>
        /// Create streaming channel using defaults of full rate streaming type and jpeg streaming format.
        /// </summary>
        /// <param name="aCameraProfile">Camera profile to which to create a channel to.</param>
        /// <param name="aPreferredSize">Preferred size (width,height) video stream.</param>
        /// <returns>
        ///     Streaming channel. Null if streaming channel cannot be created (if not <see cref="CanCreateStreamingChannel"/>).
        /// </returns>
        public VideoStreamingChannel CreateVideoStreamingChannel(CameraNode aCameraProfile, Size aPreferredSize)
        {
            return CreateVideoStreamingChannel(aCameraProfile, VideoStreamingType.FullRate, VideoStreamingFormat.JPEG, aPreferredSize);
        }

        /// <summary>
        /// Create a video streaming channel.
        /// </summary>
        /// <param name="aCameraProfile">Camera profile to which to create a channel to.</param>
        /// <param name="aVideoStreamingType">Streaming type.</param>
        /// <param name="aVideoStreamingFormat">Format of the stream.</param>
        /// <param name="aPreferredSize">Preferred size (width,height) video stream.</param>
        /// <returns>
        ///     Streaming channel. Null if streaming channel cannot be created (if not <see cref="CanCreateStreamingChannel"/>).
        /// </returns>
        public VideoStreamingChannel CreateVideoStreamingChannel(CameraNode aCameraProfile, VideoStreamingType aVideoStreamingType,
                                                                 VideoStreamingFormat aVideoStreamingFormat, Size aPreferredSize)
        {
            VideoStreamingChannel lStreamingChannel = null;

            // Locking the shared streaming service keeps the capacity check and slot claim atomic
            // across groups; this path also takes the _subscribedChannels lock while writing
            // both collections.
            lock (_channelContext.RecorderService.VideoStreamingService)
            {
                if (CanCreateStreamingChannel(aCameraProfile))
                lock (_subscribedChannels)
                {
                    // Returns the lowest free slot, or -1 when all are taken, so
                    // CanCreateStreamingChannel must rule out a full group first or the array
                    // store below throws.
                    Int32 lChannelId = FindAvailableChannelId();
                    lStreamingChannel = new VideoStreamingChannel(this, _channelContext, aCameraProfile.ProfileId, lChannelId, 
                                                                  aVideoStreamingType, aVideoStreamingFormat, aPreferredSize);
                    
                    _orderedChannels[lChannelId] = lStreamingChannel;
                    _subscribedChannels.Add(lStreamingChannel);
                }
            }

            return lStreamingChannel;
        }

        /// <summary>
        /// Pause (stop streaming) video for all channels.
        /// </summary>
        public void PauseAll()
        {
            lock (_subscribedChannels)
            {
                foreach (VideoStreamingChannel lChannel in _subscribedChannels)
                {
                    lChannel.Pause();
                }
            }
        }

        /// <summary>
        /// Pause (stop streaming) video for all channels except a given one.
        /// </summary>
        /// <param name="aStreamChannel">Channel NOT to pause.</param>
        public void PauseAllExcept(VideoStreamingChannel aStreamChannel)
        {
            lock (_subscribedChannels)
            {
                foreach (VideoStreamingChannel lChannel in _subscribedChannels)
                {
                    if (lChannel != aStreamChannel)
                        lChannel.Pause();
                }
            }
        }

        /// <summary>
        /// Resume video streaming to all channels.
        /// </summary>
        public void ResumeAll()
        {
            lock (_subscribedChannels)
            {
                foreach (VideoStreamingChannel lChannel in _subscribedChannels)
                {
                    lChannel.Resume();
                }
            }
        }

        /// <summary>
        /// Resume video streaming to all channels except a given one.
        /// </summary>
        /// <param name="aStreamChannel">Channel NOT to resume.</param>
        public void ResumeAllExcept(VideoStreamingChannel aStreamChannel)
        {
            lock (_subscribedChannels)
            {
                foreach (VideoStreamingChannel lChannel in _subscribedChannels)
                {
                    if (lChannel != aStreamChannel)
                        lChannel.Resume();
                }
            }
        }

        /// <summary>
        /// Set a preferred video stream size for all channels.
        /// </summary>
        /// <param name="aPreferredSize">Preferred size</param>
        public void SetPreferredSizeAll(Size aPreferredSize)
        {
            lock (_subscribedChannels)
            {
                foreach (VideoStreamingChannel lChannel in _subscribedChannels)
                {
                    lChannel.PreferredSize = aPreferredSize;
                }
            }
        }

        /// <summary>
        /// Stop and cleanup all streaming channels.
        /// </summary>
        public void Reset()
        {
            lock (_subscribedChannels)
            {
                // Slots are cleared before Dispose, and the list is cleared only after the loop,
                // so a Dispose that calls back into Dispose(channel) would modify the list during
                // enumeration.
                foreach (VideoStreamingChannel lChannel in _subscribedChannels)
                {
                    _orderedChannels[lChannel.ChannelId] = null;
                    lChannel.Dispose();
                }
                _subscribedChannels.Clear();
            }
        }

        //
        // INTERNAL METHODS
        //

        /// <summary>
        /// Notify streaming group status event if subscribed.
        /// </summary>
        /// <param name="aArgs">Event arguments</param>
        internal void NotifyStreamingGroupStatus(StreamingGroupEventArgs aArgs)
        {
            // Handlers run on the caller's thread.
            if (StreamingGroupStatus != null)
            {
                StreamingGroupStatus(this, aArgs);
            }
        }

        /// <summary>
        /// Frees the channel's slot so FindAvailableChannelId can reuse its ID.
        /// </summary>
        internal void Dispose(VideoStreamingChannel aStreamChannel)
        {
            lock (_subscribedChannels)
            {
                _subscribedChannels.Remove(aStreamChannel);
                _orderedChannels[aStreamChannel.ChannelId] = null;
            }
        }

        /// <summary>
        /// Pushes one device status to every channel in the group; each channel raises its own
        /// event only if its status changes.
        /// </summary>
        internal void OnChannelStatusChanged(DeviceChannelStatus aChannelStatus)
        {
            lock (_subscribedChannels)
            {
                foreach (VideoStreamingChannel lChannel in _subscribedChannels)
                {
                    lChannel.ChannelStatus = aChannelStatus;
                }
            }
        }

        //
        // PRIVATE METHODS
        //

        /// <summary>
        /// Send a message.
        /// The message is copied to the send queue.
        /// </summary>
        /// <param name="aMessage">Message to send</param>
        protected void SendMessage(Message aMessage)
        {
            _channelContext.SendMessage(aMessage);
        }

        private Int32 FindAvailableChannelId()
        {
            // Linear scan; lower IDs are reused first, for example after channel 1 of 0,1,2 is
            // removed, the next channel gets ID 1.
            for (Int32 lCnt = 0; lCnt < _maxStreams; lCnt++)
            {
                if (_orderedChannels[lCnt] == null)
                    return lCnt;
            }

            return -1;
        }
    }
}
