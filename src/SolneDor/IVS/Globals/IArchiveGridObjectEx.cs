using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Event structure for time changed events
    /// </summary>
    /// <param name="sender">sender of the event</param>
    /// <param name="time">time</param>
    public delegate void TimeChangedDelegate(IArchiveGridObjectEx sender, long time);

    /// <summary>
    /// IArchiveGridObjectEx is an abstraction for a grid object displaying archive images and the interaction with it.
    /// </summary>
    public interface IArchiveGridObjectEx
    {
        /// <summary>
        /// Camera id in the record database
        /// </summary>
        long ID { get; }
        /// <summary>
        /// Guid of the installation of this camera
        /// </summary>
        Guid InstallationID { get; }
        /// <summary>
        /// Camera id in the media database
        /// </summary>
        long CameraID { get; }
        /// <summary>
        /// Position of the grid object
        /// </summary>
        GridPosition Position { get; }
        /// <summary>
        /// The display mode of the grid object
        /// </summary>
        AudioMode AudioMode { get; }
        /// <summary>
        /// Playback speed of the stream
        /// </summary>
        float Speed { get; set; }
        /// <summary>
        /// Volume of the audio stream
        /// </summary>
        int Volume { get; set; }
        /// <summary>
        /// true, when the audio is muted, false otherwise
        /// </summary>
        bool Mute { get; set; }
        /// <summary>
        /// Overlay to display in the grid object
        /// </summary>
        Overlay ShowOverlay { get; set; }
        /// <summary>
        /// Archive time of the stream
        /// </summary>
        long Time { get; }
        /// <summary>
        /// Event for TimeChanged, see <see cref="IArchiveGridObjectEx.TimeChanged" />
        /// </summary>
        event TimeChangedDelegate TimeChanged;
        /// <summary>
        /// Shows, if the stream is playing
        /// </summary>
        bool IsPlaying { get; }
        /// <summary>
        /// Set the position of the stream
        /// </summary>
        /// <param name="mode">the mode</param>
        void Goto(GotoMode mode);
        /// <summary>
        /// Set the position of the stream
        /// </summary>
        /// <param name="mode">the mode</param>
        /// <param name="time">time to go to</param>
        void Goto(GotoMode mode, long time);
        /// <summary>
        /// Play the stream at time, use 0 for Time to use the last playback time
        /// </summary>
        /// <param name="time">time to play from</param>
        void Play(long time);
        /// <summary>
        /// Pauses playback of the camera
        /// </summary>
        void Pause();
        /// <summary>
        /// Show a selected indicator for this grid object
        /// </summary>
        bool Selected { get; set; }
        /// <summary>
        /// ContextMenuItems to show in the context menu, if this grid object is clicked
        /// </summary>
        ToolStripItem[] ContextMenuItems { get; }
        /// <summary>
        /// Called when the ContextMenu is opened
        /// </summary>
        void ContextMenuOpening();
        /// <summary>
        /// Gets the image displayed by this grid object if it is loaded in a layout display
        /// </summary>
        /// <returns>Image used in the image overlay service call or null for the default empty frame</returns>
        Image GetImage();
        /// <summary>
        /// Returns, if this object has restrictions
        /// </summary>
        bool HasRestrictions { get;  }
        /// <summary>
        /// Returns the currently used restrictions
        /// </summary>
        IEnumerable<IArchiveRestriction> Restrictions { get; }
        /// <summary>
        /// Adds a restriction to the archive representation
        /// </summary>
        /// <param name="restriction"></param>
        void AddRestriction(IArchiveRestriction restriction);
        /// <summary>
        /// Removes a restriction from the archive representation
        /// </summary>
        /// <param name="restriction"></param>
        void RemoveRestriction(IArchiveRestriction restriction);
        /// <summary>
        /// Removes all restrictions from the archive representation
        /// </summary>
        void RemoveAllRestrictions();
        /// <summary>
        /// Occurs when the restrictions to this grid elements are changed
        /// </summary>
        event Action<IArchiveGridObjectEx> RestrictionsChanged;
    }
}
