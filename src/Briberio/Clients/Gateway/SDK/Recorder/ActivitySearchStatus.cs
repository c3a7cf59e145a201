namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// Represents result of search device/channel activity.
    /// </summary>
    public enum ActivitySearchStatus
    {
        /// <summary>
        /// Unknown search status.
        /// </summary>
        Unknown,
        /// <summary>
        /// Invalid search operation, try again later.
        /// </summary>
        InvalidOperation,
        /// <summary>
        /// Invalid search operation for this profile.
        /// </summary>
        InvalidProfileId,
        /// <summary>
        /// The channel id identifies to channel defined in the profile.
        /// </summary>
        InvalidChannelId,
        /// <summary>
        /// The search succeeded; the table holds the activity.
        /// </summary>
        Success
    }
}
