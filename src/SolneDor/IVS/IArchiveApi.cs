using System;

namespace SolneDor.IVS {
    /// <summary>
    /// Playback control for the recorded archive. The time reported by CurrentArchiveTimeChanged
    /// can differ from the timestamp of the image on screen.
    /// </summary>
    public interface IArchiveApi {
        /// <summary>
        /// Occurs on the api thread and provides the time of the memory mapping.
        /// This is not necessarily equal to the timestamp of the shown image.
        /// </summary>
        event Action<DateTime> CurrentArchiveTimeChanged;
        DateTime CurrentArchiveTime { get; set; }
        float CurrentPlaybackSpeed { get; set; }
        bool CamerasSynchronized { get; set; }

        bool IsPlaying { get; }

        void Play();
        void PlayBackwards();
        void Pause();
        void SingleStep();
        void SingleStepBackwards();
    }
}
