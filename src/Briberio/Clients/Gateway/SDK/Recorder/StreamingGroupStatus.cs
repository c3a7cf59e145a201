namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// Represents streaming group status event type.
    /// </summary>
    public enum StreamingGroupStatus
    {
        /// <summary>
        /// Unknown status.
        /// </summary>
        Unknown,
        /// <summary>
        /// Playback has been stopped. The server will process pending command.
        /// In this mode the server can reject the pending command with error code "7".
        /// </summary>
        PlaybackStopped
    }
}
