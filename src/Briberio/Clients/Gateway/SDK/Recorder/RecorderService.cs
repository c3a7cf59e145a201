using System;
using System.Collections.Generic;
using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Events;

namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// Creates the device channels of a connection, keeps the PTZ channels and the pending
    /// activity searches, and passes on recorder events.
    /// </summary>
    public class RecorderService
    {
        private ChannelContext _channelContext;
        private VideoStreamingService _videoStreamingService;
        private Dictionary<string, PtzCameraChannel> _ptzChannels = new Dictionary<string, PtzCameraChannel>();
        private Dictionary<string, ActivitySearchEventArgs> _activitySearches = new Dictionary<string, ActivitySearchEventArgs>();

        /// <summary>
        /// Raised for each device event of the current profile.
        /// </summary>
        public event EventHandler<RecorderEventArgs> RecorderEventReceived;

        internal RecorderService(ProfileService aProfileService, MessageQueue aMessageQueue)
        {
            _channelContext = new ChannelContext(aProfileService, this, aMessageQueue);
            _videoStreamingService = new VideoStreamingService(_channelContext);
        }

        public VideoStreamingService VideoStreamingService
        {
            get { return _videoStreamingService; }
        }

        /// <summary>
        /// The PTZ channel of the camera; a camera has one channel, so a second call gives the
        /// same one until it is disposed.
        /// </summary>
        public PtzCameraChannel CreatePtzCameraChannel(PtzCameraNode aCameraNode)
        {
            lock (_ptzChannels)
            {
                PtzCameraChannel lChannel;
                if (!_ptzChannels.TryGetValue(aCameraNode.ProfileId, out lChannel))
                {
                    lChannel = new PtzCameraChannel(_channelContext, aCameraNode.ProfileId);
                    _ptzChannels[aCameraNode.ProfileId] = lChannel;
                }
                return lChannel;
            }
        }

        public PtzCameraChannel GetPtzCameraChannel(string aProfileId)
        {
            lock (_ptzChannels)
            {
                PtzCameraChannel lChannel;
                return _ptzChannels.TryGetValue(aProfileId, out lChannel) ? lChannel : null;
            }
        }

        public DigitalOutputChannel CreateDigitalOutputChannel(DigitalOutputNode aOutputNode)
        {
            return new DigitalOutputChannel(_channelContext, aOutputNode.ProfileId);
        }

        public CameraActivityChannel CreateCameraActivityChannel(string aProfileId)
        {
            return new CameraActivityChannel(_channelContext, aProfileId);
        }

        #region Internal methods

        internal void DisposePtzCameraChannel(PtzCameraChannel aChannel)
        {
            lock (_ptzChannels)
            {
                PtzCameraChannel lChannel;
                if (_ptzChannels.TryGetValue(aChannel.ProfileId, out lChannel) && lChannel == aChannel)
                {
                    _ptzChannels.Remove(aChannel.ProfileId);
                }
            }
        }

        internal void AddActivitySearch(string aSearchId, ActivitySearchEventArgs aArgs)
        {
            lock (_activitySearches)
            {
                _activitySearches[aSearchId] = aArgs;
            }
        }

        /// <summary>
        /// The pending search of the id, removed; null if unknown.
        /// </summary>
        internal ActivitySearchEventArgs TakeActivitySearch(string aSearchId)
        {
            lock (_activitySearches)
            {
                ActivitySearchEventArgs lArgs;
                if (aSearchId == null || !_activitySearches.TryGetValue(aSearchId, out lArgs))
                {
                    return null;
                }
                _activitySearches.Remove(aSearchId);
                return lArgs;
            }
        }

        internal void NotifyRecorderEvent(RecorderEventArgs aArgs)
        {
            if (RecorderEventReceived != null)
            {
                RecorderEventReceived(this, aArgs);
            }
        }

        /// <summary>
        /// A new profile tree releases the PTZ channels' control.
        /// </summary>
        internal void OnProfileUpdated()
        {
            List<PtzCameraChannel> lChannels;
            lock (_ptzChannels)
            {
                lChannels = new List<PtzCameraChannel>(_ptzChannels.Values);
            }
            foreach (PtzCameraChannel lChannel in lChannels)
            {
                lChannel.OnProfileUpdated();
            }
        }

        #endregion
    }
}
