using System;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Object for the central definition of AudioCodecs
    /// by the SolneDor.Tools.ExportDefinitionsExcel
    /// </summary>
    public class AudioCodecDefinition
    {
        public AudioCodecDefinition()
        {
        }

        /// <summary>
        /// Setters are internal, so only code in this assembly can fill a definition.
        /// </summary>
        public bool IsDefault { get; internal set; }

        public string Name { get; internal set; }

        public int DefaultBitrate { get; internal set; }
    }
}
