using System;
using System.Windows.Forms;
using SolneDor.IVS.Events;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Archive service description, this interface must be implemented as singleton!
    /// </summary>
    public interface IArchivePanel
    {
        #region Methodes

        /// <summary>
        /// Register a camera
        /// </summary>
        /// <param name="cam"></param>
        /// <returns></returns>
        Error Register(IArchiveCamera cam);

        /// <summary>
        /// Deregister a camera
        /// </summary>
        /// <param name="cam"></param>
        /// <returns></returns>
        Error Deregister(IArchiveCamera cam);

        /// <summary>
        /// Register a camera as selected
        /// </summary>
        /// <param name="cam"></param>
        /// <returns></returns>
        Error RegisterSelected(IArchiveCamera cam);

        /// <summary>
        /// Deregister a camera as selected
        /// </summary>
        /// <param name="cam"></param>
        /// <returns></returns>
        Error DeregisterSelected(IArchiveCamera cam);

        #endregion

        #region Properties
        /// <summary>
        /// Get the selected camera
        /// </summary>
        IArchiveCamera SelectedCamera { get; }

        /// <summary>
        /// Get or set time
        /// </summary>
        long Time { get; set; }

        #endregion

        #region Events
        #region Service -> Client (Notification)

        /// <summary>
        /// Notifies about a changed content stream status of a camera
        /// </summary>
        /// <param name="cam"></param>
        /// <param name="content"></param>
        Error UpdateContentStreamStatus(IArchiveCamera cam, ContentInfo content);

        /// <summary>
        /// Notifies that a camera has stopped
        /// </summary>
        /// <param name="cam"></param>
        Error  CameraStopped(IArchiveCamera cam);

        /// <summary>
        /// Retrieves the recorded range of a camera around the given time
        /// </summary>
        /// <param name="cam">the camera</param>
        /// <param name="time">the time</param>
        /// <param name="start">start of the range</param>
        /// <param name="stop">end of the range</param>
        /// <param name="recording">flag whether a recording exists</param>
        Error GetRange(IArchiveCamera cam, long time, ref long start, ref long stop, ref bool recording);

        #endregion Service -> Client (Notification)
        #endregion

        /// <summary>
        /// Shows a modal AVI export dialog on the currently selected camera
        /// </summary>
        /// <param name="width">overrides width</param>
        /// <param name="height">overrides height</param>
        void ShowAviDialog(Guid installationID, long cameraID, int width, int height);

        /// <summary>
        /// Shows a modal DXF export dialog on the given camera mediadb (id)
        /// </summary>
        /// <param name="cameraID"></param>
        /// <param name="mmdbID"></param>
        void ShowImageExportDialog(Guid installationID, long cameraID, long mmdbID);

        /// <summary>
        /// Updates the time range of the given camera
        /// </summary>
        /// <param name="installationID"></param>
        /// <param name="cameraID"></param>
        void UpdateTimeRange(Guid installationID, long cameraID);

        /// <summary>
        /// Collects the result of the finished avi export
        /// </summary>
        /// <param name="error">Error that is returned</param>
        void FinishedAviExport(Error error);

        /// <summary>
        /// Gets the underlying containing control
        /// </summary>
        Control Control { get; }

    }
}
