using System;
using System.Collections.Generic;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// StreamingMode here is a string naming the stream content, not the StreamingMode enum.
    /// </summary>
    public interface IStreamingModeSetting
    {
        /// <summary>
        /// Content of the stream
        /// </summary>
        String StreamingMode { get; }

        /// <summary>
        /// Possible Streaming protocol for transmitting this stream structure
        /// </summary>
        IEnumerable<TransmissionType> TransmissionTypes { get; }

        /// <summary>
        /// List of selectable stream structures
        /// </summary>
        IEnumerable<IResolutionSetting> Resolutions { get; }
    }
}
