namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// Represents possible values for Pan-Tilt-Zoom dome status.
    /// </summary>
    public enum PtzStatus
    {
        /// <summary>
        /// Unknown.
        /// </summary>
        Unknown,
        /// <summary>
        /// Dome close failed.
        /// </summary>
        DomeCloseFailed,
        /// <summary>
        /// Dome is not available.
        /// </summary>
        DomeNotAvailable,
        /// <summary>
        /// Dome movement is OK.
        /// </summary>
        DomeOk,
        /// <summary>
        /// Dome is open.
        /// </summary>
        DomeOpen,
        /// <summary>
        /// Dome open failed.
        /// </summary>
        DomeOpenFailed,
        /// <summary>
        /// Dome has been released.
        /// </summary>
        DomeReleased,
        /// <summary>
        /// Dome has been reserved.
        /// </summary>
        DomeReserved
    }
}
