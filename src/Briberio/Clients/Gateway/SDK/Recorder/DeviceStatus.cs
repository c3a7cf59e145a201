namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// Indicate the state of the DevicaNode.
    /// </summary>
    public enum DeviceStatus
    {
        /// <summary>
        /// Not in use.
        /// </summary>
        Unknown,
        /// <summary>
        /// The IO device is on.
        /// </summary>
        On,
        /// <summary>
        /// The IO device is off.
        /// </summary>
        Off,
        /// <summary>
        /// Set together with the others from the status code of IO and camera state events.
        /// </summary>
        Disconnected,
        /// <summary>
        /// The is OK.
        /// </summary>
        OK,
        /// <summary>
        /// The camera has no signal.
        /// </summary>
        NoSignal,
        NotConfigured
    }
}
