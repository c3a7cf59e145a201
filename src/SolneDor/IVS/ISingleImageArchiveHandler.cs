/*
 * Extends ISingleImageHandler to fetch one archive image by timestamp and StepDirection, returning
 * an Error.
 */
using System;
using log4net;
using SolneDor.IVS.Events;

namespace SolneDor.IVS {
    public interface ISingleImageArchiveHandler : ISingleImageHandler {
        Error GetArchiveImage(DateTime timestamp, StepDirection direction, out IImageWithTimestamp image);
    }
}
