/*
 * Contracts for fetching single still images: a disposable handler bound to an installation and
 * video source, an archive variant that returns a frame near a given time, and the
 * image-with-timestamp result.
 */
using System;
using System.Drawing;

namespace SolneDor.IVS.Decoder4Service
{
    public interface ISingleImageHandler : IDisposable
    {
        Error Init(Guid installationID, long videoSourceID);
    }

    public interface ISingleImageArchiveHandler : ISingleImageHandler
    {
        long VideoSourceID { get; }
        Guid InstallationID { get; }

        Error Init(long videoSourceID);
        Error GetArchiveImage(DateTime timestamp, StepDirection direction, out IImageWithTimestamp image);
    }

    public interface IImageWithTimestamp
    {
        Image Image { get; }
        DateTime Timestamp { get; }
    }

    /// <summary>
    /// Internal setters let only this assembly fill in results; callers read them through the
    /// interface.
    /// </summary>
    internal class ImageWithTimestamp : IImageWithTimestamp
    {
        public Image Image { get; internal set; }
        public DateTime Timestamp { get; internal set; }
    }
}
