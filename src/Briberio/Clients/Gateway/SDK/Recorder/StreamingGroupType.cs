namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// Represents type of the streaming group.
    /// </summary>
    public enum StreamingGroupType
    {
        /// <summary>
        /// Playback streaming group.
        /// </summary>
        Playback,
        /// <summary>
        /// Realtime streaming group.
        /// </summary>
        Realtime
    }
}
