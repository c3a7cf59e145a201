using System.Collections.Generic;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Player UI side of the archive controls, driven by the controller with the current list of
    /// archive proxies.
    /// </summary>
    public interface IArchivePlayerUIEx
    {
        /// <summary>
        /// Called when the selected grid object changes, so the controls can show that object's
        /// state.
        /// </summary>
        void SelectedChanged();

        /// <summary>
        /// Replaces the set of archive objects the UI works with; an empty list leaves no object to
        /// control.
        /// </summary>
        void Update(IList<IArchiveProxyEx> archiveObjects);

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
        /// These only set the button state in the UI; they do not start or stop playback
        /// themselves.
        /// </summary>
        void SetPause();
        void SetPlayBackward();
        void SetPlayForward();
    }
}
