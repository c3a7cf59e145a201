/*
 * Declares the playback contract for an archived camera: speed, start, pause and stop in two
 * variants, normal and show-every-frame, plus a Goto seek and AVI export.
 */
using System;

namespace SolneDor.IVS.Globals
{
    public interface IArchiveCamera
    {
        #region Methods

        Error SetStreamParameter(float Speed);
        Error Start(long Time);

        Error Pause();

        Error Stop();

        Error SetStreamParameterForShowEveryFrame(float Speed);
        Error StartShowEveryFrame(long Time);
        Error PauseShowEveryFrame();
        Error StopShowEveryFrame();

        Error Goto(GotoMode Mode, long Time);

        #endregion

        #region Properties

        long Time { get; }

        Guid InstallationID { get; }
        long CameraID { get; }

        /// <summary>
        /// The export calls return void, so unlike the playback calls they report no Error.
        /// </summary>
        void StartExportAvi(IntPtr hwnd, long start, long stop, String name, int framerate,
            int width, int height);

        void AbortExportAvi();

        bool CanAutoAviExport { get; }

        #endregion
    }
}
