namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// Status of one streaming channel, set from each streaming message status code.
    /// </summary>
    public enum DeviceChannelStatus
    {
        /// <summary>
        /// Not known.
        /// </summary>
        Unknown,
        /// <summary>
        /// Device is currently connecting.
        /// </summary>
        Connecting,
        /// <summary>
        /// Device is disabled.
        /// </summary>
        Disabled,
        /// <summary>
        /// Device is disconnected.
        /// </summary>
        Disconnected,
        /// <summary>
        /// Invalid identity.
        /// </summary>
        InvalidIdentity,
        /// <summary>
        /// The end of the material.
        /// </summary>
        MaterialEnd,
        /// <summary>
        /// Device not configured.
        /// </summary>
        NotConfigured,
        /// <summary>
        /// No video signal.
        /// </summary>
        NoSignal,
        /// <summary>
        /// Device OK
        /// </summary>
        OK,
        /// <summary>
        /// Playback permission denied.
        /// </summary>
        PlaybackPermissionDenied,
        /// <summary>
        /// Realtime permission denied.
        /// </summary>
        RealtimePermissionDenied,
        /// <summary>
        /// Error while initialization stream.
        /// </summary>
        StreamOpenError,
        /// <summary>
        /// Too many streams connected.
        /// </summary>
        TooManyStreams,
        /// <summary>
        /// Server connection lost.
        /// </summary>
        ServerConnectionLost,
        /// <summary>
        /// Server ended connection.
        /// </summary>
        ServerConnectionEnded
    }
}
