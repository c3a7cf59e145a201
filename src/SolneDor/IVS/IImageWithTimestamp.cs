/*
 * Marked obsolete, this pairs a drawing Image with a DateTime timestamp.
 */
using System;
using System.Drawing;

namespace SolneDor.IVS {
    [Obsolete]
    public interface IImageWithTimestamp {
        Image Image { get; }
        DateTime Timestamp { get; }
    }
}
