namespace Briberio.Clients.Gateway.SDK.Events
{
    /// <summary>
    /// Represents Pan-Tilt-Zoom Camera event type.
    /// </summary>
    public enum PtzEventType
    {
        /// <summary>
        /// Preset(s) received from the source.
        /// </summary>
        PresetReceived,
        /// <summary>
        /// Program(s) received from the source.
        /// </summary>
        ProgramReceived,
        /// <summary>
        /// Status changed.
        /// </summary>
        StatusChanged
    }
}
