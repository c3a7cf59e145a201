namespace Briberio.Clients.Gateway.SDK.Recorder
{
   /// <summary>
   /// Represents type of digital output action.
   /// </summary>
    public enum DigitalOutputAction
    {
        /// <summary>
        /// Status unknown.
        /// </summary>
        Unknown,
        /// <summary>
        /// No action.
        /// </summary>
        NoAction,
        /// <summary>
        /// Open realtime.
        /// </summary>
        OpenRealtime,
        /// <summary>
        /// Pulse state.
        /// </summary>
        PulseState,
        /// <summary>
        /// Toogle state.
        /// </summary>
        ToggleState
    }
}
