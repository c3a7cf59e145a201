using System;
using System.Collections.Generic;
using Briberio.Clients.Gateway.SDK.Core;

namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// Keeps the streaming groups of a connection by group id: one realtime group and any number
    /// of playback groups, within the stream maxima the gateway gives at log on.
    /// </summary>
    public class VideoStreamingService
    {
        private const String RealtimeGroupId = "realtime";
        private const String PlaybackGroupIdPrefix = "playback-";

        private ChannelContext _channelContext;
        private Dictionary<String, VideoStreamingGroup> _groups = new Dictionary<String, VideoStreamingGroup>();
        private VideoRealtimeGroup _realtimeGroup;
        private Int32 _maxRealtimeStreams;
        private Int32 _maxPlaybackStreams;
        private Int32 _playbackGroupCount;

        internal VideoStreamingService(ChannelContext aChannelContext)
        {
            _channelContext = aChannelContext;
        }

        /// <summary>
        /// The realtime group; null until logged on.
        /// </summary>
        public VideoRealtimeGroup RealtimeGroup
        {
            get { return _realtimeGroup; }
        }

        /// <summary>
        /// A new playback group; its channels play back together.
        /// </summary>
        public VideoPlaybackGroup CreatePlaybackGroup()
        {
            lock (_groups)
            {
                _playbackGroupCount++;
                VideoPlaybackGroup lGroup = new VideoPlaybackGroup(_channelContext, PlaybackGroupIdPrefix + _playbackGroupCount, _maxPlaybackStreams);
                _groups[lGroup.GroupId] = lGroup;
                return lGroup;
            }
        }

        public VideoStreamingGroup GetVideoStreamingGroup(String aGroupId)
        {
            lock (_groups)
            {
                VideoStreamingGroup lGroup;
                return (aGroupId != null && _groups.TryGetValue(aGroupId, out lGroup)) ? lGroup : null;
            }
        }

        /// <summary>
        /// True while the channels of all groups of the group's type are fewer than that type's
        /// maximum.
        /// </summary>
        public bool CanCreateStreamingChannel(VideoStreamingGroup aGroup)
        {
            Int32 lMax = aGroup.StreamingGroupType == StreamingGroupType.Realtime ? _maxRealtimeStreams : _maxPlaybackStreams;
            Int32 lCount = 0;
            lock (_groups)
            {
                foreach (VideoStreamingGroup lGroup in _groups.Values)
                {
                    if (lGroup.StreamingGroupType == aGroup.StreamingGroupType)
                    {
                        lCount += lGroup.ChannelCount;
                    }
                }
            }
            return lCount < lMax;
        }

        /// <summary>
        /// Drops the old groups and creates the realtime group with the new maxima.
        /// </summary>
        internal void SetStreamLimits(Int32 aMaxRealtimeStreams, Int32 aMaxPlaybackStreams)
        {
            lock (_groups)
            {
                foreach (VideoStreamingGroup lGroup in _groups.Values)
                {
                    lGroup.Reset();
                }
                _groups.Clear();
                _maxRealtimeStreams = aMaxRealtimeStreams;
                _maxPlaybackStreams = aMaxPlaybackStreams;
                _realtimeGroup = new VideoRealtimeGroup(_channelContext, RealtimeGroupId, aMaxRealtimeStreams);
                _groups[RealtimeGroupId] = _realtimeGroup;
            }
        }

        internal void OnChannelStatusChanged(DeviceChannelStatus aChannelStatus)
        {
            lock (_groups)
            {
                foreach (VideoStreamingGroup lGroup in _groups.Values)
                {
                    lGroup.OnChannelStatusChanged(aChannelStatus);
                }
            }
        }
    }
}
