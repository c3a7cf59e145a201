using System;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Archive controller as seen by the timeline. Speed, Synchronized and JumpGaps are the same
    /// settings IArchivePlayerUIEx exposes, so both sides should agree on their values.
    /// </summary>
    public interface IArchiveControllerEx
    {
        /// <summary>
        /// Releases cached archive data; callers can invoke it at any time without changing the
        /// playback position.
        /// </summary>
        void TrimCaches();
        /// <summary>
        /// If true, the active grid object is synchronized with its archive timeline and vice versa
        /// </summary>
        bool Synchronized { get; set; }
        /// <summary>
        /// If true, the archive controller will automatically jump over gaps in the recordings
        /// </summary>
        bool JumpGaps { get; set; }
        /// <summary>
        /// Set or get the speed for stream playback
        /// </summary>
        float Speed { get; set; }
        /// <summary>
        /// Indicates a change in the selected archive time
        /// </summary>
        event Action<long> CurrentArchiveTimeChanged;
        /// <summary>
        /// Archive time of the selected grid object. Used to retrieve or set the current position of 
        /// the playback.
        /// </summary>
        long CurrentArchiveTime { get; set; }
        /// <summary>
        /// Interface used by the IArchiveControllerTimelineControl to retrieve the needed time ranges
        /// </summary>
        /// <returns>instance of an IArchivePanelEx</returns>
        IArchivePanelEx GetIArchivePanelEx();
        /// <summary>
        /// Id of the selected IArchiveProxyEx
        /// </summary>
        long SelectedCamID { get; }
        /// <summary>
        /// Retrieves an instance of an IArchiveMediaInfoEx for a given installation and camera id.
        /// </summary>
        /// <param name="installationID">installation guid</param>
        /// <param name="entityID">camera id</param>
        /// <returns>an instance of an IArchiveMediaInfoEx</returns>
        IArchiveMediaInfoEx GetIArchiveMediaInfoEx(Guid installationID, long entityID);

        /// <summary>
        /// Tells whether playback is running, so a toggle control knows whether to call Pause or
        /// one of the StartPlay methods.
        /// </summary>
        bool IsPlaying { get; }

        void Pause();
        void StartPlayForward();
        void StartPlayBackward();
        /// <summary>
        /// Single steps move one frame and are expected while paused; the playback direction is
        /// chosen by the method, not by the sign of Speed.
        /// </summary>
        void StepForward();
        void StepBackward();

        /// <summary>
        /// Reloads the recorded time ranges shown on the timeline, for example after new recordings
        /// arrive.
        /// </summary>
        void UpdateTimeranges();
        /// <summary>
        /// Jumps playback to the next alarm time.
        /// </summary>
        void AlarmForward();
    }
}
