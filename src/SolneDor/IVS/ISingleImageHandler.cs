using System;

namespace SolneDor.IVS {
    /// <summary>
    /// Init must be called before the handler is used. Dispose releases it.
    /// </summary>
    public interface ISingleImageHandler : IDisposable {
        long VideoSourceID { get; }
        Guid InstallationID { get; }

        /// <summary>
        /// This method initializes the single image handler.
        /// If the database of the installation not had been initialized yet, the
        /// image handler will retrieve the IP and port of the media server corresponding
        /// to the single image handler's video source.
        /// </summary>
        /// <param name="installationID"></param>
        /// <param name="videoSourceID"></param>
        /// <returns></returns>
        Error Init(Guid installationID, long videoSourceID);
        /// <summary>
        /// This method initializes the single image handler.
        /// The IP and port of the corresponding media server will be retrieved from the
        /// local {videoSourceID, installationID} dict, if available, or will be set to
        /// the single image handler's video source's IP and port.
        /// </summary>
        /// <param name="videoSourceID"></param>
        /// <returns></returns>
        Error Init(long videoSourceID);
    }
}
