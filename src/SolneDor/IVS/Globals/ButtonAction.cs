using System.Windows.Forms;
using System.Xml.Serialization;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// This enum defines categories of joystick button actions
    /// </summary>
    public enum JoystickButtonActionCategory
    {
        /// <summary>
        /// No action at all
        /// </summary>
        NoAction,
        /// <summary>
        /// Category of actions that will show a camera
        /// </summary>
        ShowCamera,
        /// <summary>
        /// Category of actions that will show a layer
        /// </summary>
        ShowLayer,
        /// <summary>
        /// Category of actions that will show a map
        /// </summary>
        ShowMap,
        /// <summary>
        /// Category of actions that will show a website
        /// </summary>
        ShowWebsite,
        /// <summary>
        /// SolneDor button action category
        /// </summary>
        SolneDorButton,
        /// <summary>
        /// PTZ action category
        /// </summary>
        PTZAction,
        /// <summary>
        /// Category for archive actions
        /// </summary>
        Archive,
        /// <summary>
        /// MouseEmulation
        /// </summary>
        MouseEmulation,
        /// <summary>
        /// Change SolneDor IVS mode
        /// </summary>
        ChangeMode,
        /// <summary>
        /// Select and maximize grid object
        /// </summary>
        GridObject,
    }

    /// <summary>
    /// This enum defines the actions possible to assign to a joystick button
    /// </summary>
    public enum JoystickButtonActionType
    {
        /// <summary>
        /// No action
        /// </summary>
        NoAction,
        /// <summary>
        /// Shows a camera
        /// </summary>
        ShowCamera,
        /// <summary>
        /// Shows a Layer
        /// </summary>
        ShowLayer,
        /// <summary>
        /// Shows a map
        /// </summary>
        ShowMap,
        /// <summary>
        /// Shows a website in a browser
        /// </summary>
        ShowWebsite,
        /// <summary>
        /// Executes a SolneDor Button
        /// </summary>
        SolneDorButton,
        /// <summary>
        /// Aborts PTZ move to return home and moves
        /// </summary>
        PTZHome,
        /// <summary>
        /// Enables the 0 lux mode
        /// </summary>
        PTZ0LuxOn,
        /// <summary>
        /// Disables the 0 lux mode
        /// </summary>
        PTZ0LuxOff,
        /// <summary>
        /// Increases focus
        /// </summary>
        PTZFocusPlus,
        /// <summary>
        /// Decreases focus
        /// </summary>
        PTZFocusMinus,
        /// <summary>
        /// Turns auto focus on
        /// </summary>
        PTZAutoFocusOn,
        /// <summary>
        /// Opens the iris
        /// </summary>
        PTZIrisPlus,
        /// <summary>
        /// Closes the iris
        /// </summary>
        PTZIrisMinus,
        /// <summary>
        /// Turns auto iris on
        /// </summary>
        PTZAutoIrisOn,
        /// <summary>
        /// Set a PTZ preset
        /// </summary>
        PTZPreset,
        /// <summary>
        /// Zooms in continuously
        /// </summary>
        PTZContinousZoomPlus,
        /// <summary>
        /// Zooms out continuously
        /// </summary>
        PTZContinousZoomMinus,
        /// <summary>
        /// Updates the archive time line
        /// </summary>
        ArchiveTimelineUpdate,
        /// <summary>
        /// Zooms into the archive time line
        /// </summary>
        ArchiveTimelineZoomIn,
        /// <summary>
        /// Zooms out of the archive time line
        /// </summary>
        ArchiveTimelineZoomOut,
        /// <summary>
        /// Start playing archive backwards
        /// </summary>
        ArchivePlayBackwards,
        /// <summary>
        /// Start playing archive forwards
        /// </summary>
        ArchivePlayForwards,
        /// <summary>
        /// Jump to next 'alarm' timestamp
        /// </summary>
        ArchiveAlarmForwards,
        /// <summary>
        /// Jump one frame in the video stream backwards
        /// </summary>
        ArchiveSingleStepBackwards,
        /// <summary>
        /// Jump one frame in the video stream forwards
        /// </summary>
        ArchiveSingleStepForwards,
        /// <summary>
        /// Pause the archive
        /// </summary>
        ArchivePause,
        /// <summary>
        /// Enables/Disables the archive synchronisation
        /// </summary>
        ArchiveSynchronizedToggle,
        /// <summary>
        /// Set the archize speed to realtime
        /// </summary>
        ArchiveSpeedSetRealtime,
        /// <summary>
        /// Enables/disables jumping of gaps in the archive
        /// </summary>
        ArchiveJumpGapsToggle,
        /// <summary>
        /// Begin or stop mouse emulation
        /// </summary>
        MouseEmulation,
        /// <summary>
        /// Left mouse click
        /// </summary>
        MouseEmulationClickLeft,
        /// <summary>
        /// Right mouse click
        /// </summary>
        MouseEmulationClickRight, 
        /// <summary>
        /// Switch to Live mode
        /// </summary>
        ModeLive,
        /// <summary>
        /// Switch to Archive mode
        /// </summary>
        ModeArchive,
        /// <summary>
        /// Switch to Report mode
        /// </summary>
        ModeReport,
        /// <summary>
        /// Switch to configuration mode
        /// </summary>
        ModeConfiguration,
        /// <summary>
        /// Select grid object for further actions
        /// </summary>
        GridObjectSelect,
        /// <summary>
        /// Show selected grid object in focus tile
        /// </summary>
        GridObjectShowInFocusTile,
        /// <summary>
        /// Show form of selected grid object
        /// </summary>
        GridObjectSelectForm,
    }
}
