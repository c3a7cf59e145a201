namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Data definitions for display modes
    /// </summary>
    public class DISPLAY_MODE
    {
        /// <summary>
        /// 'Autodetect'. For dynamic PTZ position determination.
        ///</summary>
        public const string AUTO = "Auto";
        /// <summary>
        /// Values are plain strings and contain spaces and mixed case, so comparisons must match
        /// the exact text.
        /// </summary>
        public const string FILL_CONTAINER = "Fill Container";
    }
}
