using System;
using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Exceptions;
using Briberio.Clients.Gateway.SDK.Utils;

namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// Base class for device channels
    /// </summary>
    public abstract class DeviceChannel
    {
        /// <summary>
        /// The context and profile ID are fixed at construction and never null.
        /// </summary>
        private ChannelContext _channelContext;
        private string _profileId;
        private DeviceChannelStatus _channelStatus;

        /// <summary>
        /// Event is fired when the device's status changes.
        /// </summary>
        public event EventHandler ChannelStatusChanged;


        /// <summary>
        /// Internal constructor.
        /// </summary>
        /// <param name="aChannelContext">Channel context</param>
        /// <param name="aProfileId">Profile ID</param>
        /// <exception cref="ArgumentNullException">
        ///     Thrown if the context or the identifier are null.
        /// </exception>
        internal DeviceChannel(ChannelContext aChannelContext, string aProfileId)
        {
            if (aChannelContext == null)
            {
                throw new ArgumentNullException("aChannelContext");
            }

            if (aProfileId == null)
            {
                throw new ArgumentNullException("aProfileId");
            }

            _channelContext = aChannelContext;
            _profileId = aProfileId;
            // Status starts as Unknown so the first real status set always differs and raises the
            // event.
            _channelStatus = DeviceChannelStatus.Unknown;
        }

        /// <summary>
        /// Device node for this channel.
        /// </summary>
        public DeviceNode Device
        {
            // Looked up on every read, so the node reflects the context's current state for this
            // profile.
            get { return _channelContext.GetDeviceNode(_profileId); }
        }

        /// <summary>
        /// Profile ID for this channel.
        /// </summary>
        public string ProfileId
        {
            get { return _profileId; }
        }

        /// <summary>
        /// Current device channel status.
        /// </summary>
        public DeviceChannelStatus ChannelStatus
        {
            get { return _channelStatus; }
            // The event fires only on an actual change; setting the same status again is silent.
            internal set
            {
                if (_channelStatus != value)
                {
                    _channelStatus = value;
                    NotifyDeviceChannelStatusEvent();
                }
            }
        }

        /// <summary>
        /// Channel context.
        /// </summary>
        protected ChannelContext ChannelContext
        {
            get { return _channelContext; }
        }

        //
        // INTERNAL METHODS
        //

        /// <summary>
        /// Internal.
        /// </summary>
        /// <param name="aCommand">Command</param>
        /// <returns>A message to be sent to Gateway.</returns>
        internal Message CreateMessage(string aCommand)
        {
            // Every message built here carries this channel's profile ID.
            return ChannelContext.CreateMessage(aCommand, _profileId);
        }

        /// <summary>
        /// Internal.
        /// </summary>
        /// <param name="aMessage">Message to send</param>
        internal void SendMessage(Message aMessage)
        {
            _channelContext.SendMessage(aMessage);
        }

        /// <summary>
        /// Internal.
        /// </summary>
        /// <param name="aCommand">Command</param>
        internal void SendMessage(string aCommand)
        {
            _channelContext.SendMessage(aCommand, _profileId);
        }

        /// <summary>
        /// Raise ChannelStatusChanged event.
        /// </summary>
        private void NotifyDeviceChannelStatusEvent()
        {
            // Handlers receive null event data, not EventArgs.Empty.
            if (ChannelStatusChanged != null)
            {
                ChannelStatusChanged(this, null);
            }
        }

    }
}
