/*
 * Represents one video stream within a streaming group and sends the commands that control it.
 * Subscribe starts the stream with the current size, type and format, and the property setters
 * resend changes while subscribed. Pause and Resume toggle the subscription, while Unsubscribe
 * also removes the channel from its group and disposes it. Every command is built under one lock,
 * so subscribe, unsubscribe, property and dispose steps cannot interleave. Frames and activity
 * search results arrive from outside through the notify methods, which raise this channel's
 * events.
 */
using System;
using System.Net.Sockets;
using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Events;
using System.Drawing;
using Briberio.Clients.Gateway.SDK.Utils;

namespace Briberio.Clients.Gateway.SDK.Recorder
{
    public class VideoStreamingChannel : DeviceChannel, IActivityProvider
    {
        #region Constants
        private const string SearchVideoActivityCommand = "search/activity/video";
        #endregion

        #region Events

        public event EventHandler<VideoFrameEventArgs> VideoFrame;
        public event EventHandler<ActivitySearchEventArgs> ActivitySearchEventReceived;

        #endregion

        #region Private data members

        /// <summary>
        /// Guards _subscribed, _parent and the order of outgoing commands, and every command path
        /// and Dispose take it.
        /// </summary>
        private object _commandLock = new object();
        private bool _subscribed;        
        private Size _preferredSize;
        private VideoStreamingType _videoStreamingType;
        private VideoStreamingFormat _videoStreamingFormat;
        private int _channelId;
        /// <summary>
        /// Null means disposed: Dispose clears it and Disposed tests it, which turns every later
        /// command into a no-op.
        /// </summary>
        private VideoStreamingGroup _parent;

        #endregion

        #region Constructors

        internal VideoStreamingChannel(VideoStreamingGroup aParent, ChannelContext aChannelContext, string aProfileId, int aChannelId, 
            VideoStreamingType aVideoStreamingType, VideoStreamingFormat aVideoStreamingFormat, Size aPreferredSize)
            : base(aChannelContext, aProfileId)
        {
            _parent = aParent;
            _channelId = aChannelId;
            _videoStreamingType = aVideoStreamingType;
            _videoStreamingFormat = aVideoStreamingFormat;
            _preferredSize = aPreferredSize;
        }


        #endregion
        
        #region Public Properties

        /// <summary>
        /// The preferred size of the video stream. Can be changed during the streaming session.
        /// </summary>
        public Size PreferredSize
        {
            set
            {
                // The value is stored even when not subscribed, so the next Subscribe uses it, but
                // the properties message goes out only while subscribed and not disposed.
                _preferredSize = value;
                lock (_commandLock)
                {
                    if (!Disposed && Subscribed)
                    {
                        Message propertiesMessage = new Message(Parent.PropertiesCommand);
                        propertiesMessage.AddParameter("gid", Parent.GroupId);
                        // gid plus cid name which channel of which group the change applies to;
                        // for example, a 640 by 480 size sends width 640 and height 480.
                        propertiesMessage.AddParameter("cid", ChannelId);
                        propertiesMessage.AddParameter("width", PreferredSize.Width);
                        propertiesMessage.AddParameter("height", PreferredSize.Height);
                        SendMessage(propertiesMessage);
                    }
                }
            }
            get { return _preferredSize; }
        }
        
        /// <summary>
        /// A preferred stream type for streaming.
        /// Only for streaming device that has more than one stream available (e.g. multistreaming IP cameras).
        /// </summary>
        public VideoStreamingType VideoStreamingType
        {
            set
            {
                _videoStreamingType = value;
                lock (_commandLock)
                {
                    if (!Disposed && Subscribed)
                    {
                        Message propertiesMessage = new Message(Parent.PropertiesCommand);
                        propertiesMessage.AddParameter("gid", Parent.GroupId);
                        propertiesMessage.AddParameter("cid", ChannelId);
                        // The name of the enum member is sent as the type value.
                        propertiesMessage.AddParameter("type", _videoStreamingType.ToString());
                        SendMessage(propertiesMessage);
                    }
                }
            }
            get { return _videoStreamingType; }
        }
        
        /// <summary>
        /// A preferred streaming format.
        /// Default format is JPEG.
        /// </summary>
        public VideoStreamingFormat VideoStreamingFormat
        {
            set
            {
                _videoStreamingFormat = value;
                lock (_commandLock)
                {
                    if (!Disposed && Subscribed)
                    {
                        Message propertiesMessage = new Message(Parent.PropertiesCommand);
                        propertiesMessage.AddParameter("gid", Parent.GroupId);
                        propertiesMessage.AddParameter("cid", ChannelId);
                        propertiesMessage.AddParameter("format", _videoStreamingFormat.ToString());
                        SendMessage(propertiesMessage);
                    }
                }
            }
            get { return _videoStreamingFormat; }
        }
        
        public bool Disposed
        {
            get { return (Parent == null); }
        }

        /// <summary>
        /// True, if subscribed to the stream, false otherwise.
        /// </summary>
        public bool Subscribed
        {
            get { return _subscribed; }
            private set { _subscribed = value; }
        }

        /// <summary>
        /// The id of an channel.
        /// </summary>
        public int ChannelId
        {
            get { return _channelId; }
        }

       
        /// <summary>
        /// The streaming group parent of an channel.
        /// </summary>
        public VideoStreamingGroup Parent
        {
            get { return _parent; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Subscribes to the video stream.
        /// </summary>
        public void Subscribe()
        {
            lock (_commandLock)
            {
                // Repeated calls while already subscribed send nothing.
                if (!Disposed && !Subscribed)
                {
                    // The flag is set inside the lock before the send, so a concurrent Subscribe
                    // sees it and cannot send a second subscribe message.
                    Subscribed = true;
                    Message subscribeMessage = new Message(Parent.SubscribeCommand);
                    subscribeMessage.AddParameter("gid", Parent.GroupId);
                    subscribeMessage.AddParameter("pid", ProfileId);
                    subscribeMessage.AddParameter("cid", ChannelId);
                    subscribeMessage.AddParameter("width", PreferredSize.Width);
                    subscribeMessage.AddParameter("height", PreferredSize.Height);
                    // The start time is read from the parent group at the moment of subscribing.
                    subscribeMessage.AddParameter("starttime", Parent.UtcTime.ToString());
                    subscribeMessage.AddParameter("type", VideoStreamingType.ToString());
                    subscribeMessage.AddParameter("format", VideoStreamingFormat.ToString());
                    SendMessage(subscribeMessage);
                }
            }
        }

        /// <summary>
        /// Unsubscribes from the video stream and disposes the channel.
        /// </summary>
        public void Unsubscribe()
        {
            // Passing true both stops the stream and disposes the channel, so it cannot be
            // subscribed again.
            Unsubscribe(true);
        }

        /// <summary>
        /// Continue video stream.
        /// </summary>
        public void Resume()
        {
            // Resume only calls Subscribe, so it works after Pause but not after Unsubscribe,
            // which disposes the channel.
            Subscribe();
        }

        
        /// <summary>
        /// Pause video stream.
        /// </summary>
        public void Pause()
        {
            // Passing false stops the stream but keeps the link to the group, so Resume can
            // subscribe again.
            Unsubscribe(false);
        }

        /// <summary>
        /// Searches movement or audio activity from video. Results are returned as an event.
        /// </summary>
        /// <param name="aSearchTime">UTC to start the search.</param>
        /// <param name="aSearchPeriod">Type of activity to search.</param>
        public void SearchActivity(DateTime aSearchTime, SearchType aSearchPeriod)
        {
            lock (_commandLock)
            {
                // A search is sent only on a live, subscribed channel; otherwise the call does
                // nothing and no event follows.
                if (!Disposed && Subscribed)
                {   
                    // A fresh GUID names this search so its response can be matched to the stored
                    // args.
                    string searchId = Guid.NewGuid().ToString();

                    ActivitySearchEventArgs args = new ActivitySearchEventArgs(this, aSearchTime, aSearchPeriod);
                    // The search is registered before sending, so it is already known when its
                    // response is handled.
                    ChannelContext.RecorderService.AddActivitySearch(searchId, args);

                    Message searchMessage = new Message(SearchVideoActivityCommand);
                    searchMessage.AddParameter("sid", searchId);
                    searchMessage.AddParameter("gid", Parent.GroupId);
                    searchMessage.AddParameter("cid", ChannelId);
                    searchMessage.AddParameter("time", aSearchTime.ToEpochTimeMillis().ToString());
                    searchMessage.AddParameter("type", aSearchPeriod.ToString());
                    SendMessage(searchMessage);
                }
            }
        }
        #endregion

        #region Internal/Private methods

        internal void Dispose()
        {
            lock (_commandLock)
            {
                // Clearing the parent makes Disposed true, but no unsubscribe message is sent
                // here, so callers that need the stream stopped must go through Unsubscribe.
                _subscribed = false;
                _parent = null;
            }
        }


        private void Unsubscribe(bool aDisposing)
        {
            lock (_commandLock)
            {
                if (!Disposed)
                {
                    // A paused channel has nothing to unsubscribe, so only the disposal below
                    // runs.
                    if (Subscribed)
                    {
                        Subscribed = false;
                        Message unsubscribeMessage = new Message(Parent.UnsubscribeCommand);
                        unsubscribeMessage.AddParameter("gid", Parent.GroupId);
                        unsubscribeMessage.AddParameter("cid", ChannelId);
                        SendMessage(unsubscribeMessage);
                    }
                    if (aDisposing)
                    {
                        if (_parent != null)
                        {
                            // The group is told first, then the channel clears its own state. Both
                            // happen under the lock, and Monitor locks are reentrant, so a call
                            // back into Dispose on this thread does not deadlock.
                            _parent.Dispose(this);
                        }
                        Dispose();
                    }
                }
            }
        }

        internal void NotifyVideoFrameEvent(VideoFrameEventArgs aFrameArgs)
        {
            // Handlers run on the thread that delivers the frame, and with none attached the frame
            // is dropped.
            if (VideoFrame != null)
            {
                VideoFrame(this, aFrameArgs);
            }
        }

        public void NotifyActivitySearchEventReceived(ActivitySearchEventArgs aEventArgs)
        {
            // Raises the result event synchronously, and nothing happens when no handler is
            // attached.
            if (ActivitySearchEventReceived != null)
            {
                ActivitySearchEventReceived(this, aEventArgs);
            }
        }

        #endregion
    }
}
