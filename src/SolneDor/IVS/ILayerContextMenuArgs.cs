using System;
using System.Collections.Generic;
using System.Drawing;

namespace SolneDor.IVS {
    public interface ILayerContextMenuItem {
        /// <summary>
        /// The context menuitem ID.
        /// </summary>
        [Obsolete]
        ILayerContextMenuItemID ID { get; }
        /// <summary>
        /// Indicates if this item is enabled.
        /// </summary>
        bool Enabled { get; }
        /// <summary>
        /// Indicates if this item is checked.
        /// </summary>
        bool Checked { get; }
        /// <summary>
        /// The images assigned to this item.
        /// </summary>
        Image Image { get; }

        /// <summary>
        /// The text assigned to this item.
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Returns the sub items if any are available.
        /// </summary>
        IEnumerable<ILayerContextMenuItem> Entries { get; }
    }

    /// <summary>
    /// The IDs for the <see cref="ILayerContextMenuItem"/>.
    /// </summary>
    [Obsolete]
    public enum ILayerContextMenuItemID {
        /// <summary>
        /// Unknown is zero, so an ID that was never assigned reads as Unknown.
        /// </summary>
        Unknown = 0,
        Separator,
        /// <summary>
        /// Indicates if quad (ResolutionInfoQuad) or normal (ResolutionInfo) layers are displayed.
        /// </summary>
        ResolutionInfo,
        /// <summary>
        /// Sets the resolution to the recorded resolution for streams directly coming from a camera.
        /// </summary>
        OriginalSize,
        /// <summary>
        /// Members without an explicit value count up by one from the previous member, so inserting
        /// or reordering entries here shifts every later value up to the next explicit one.
        /// </summary>
        Close,
        Remove,
        /// <summary>
        /// Brings this layer in focus if the tile isnt.
        /// </summary>
        FocusTile,
        ShowFlyout,

        /// <summary>
        /// Opens archive image flyout with preselected time.
        /// </summary>
        ArchiveFlyouts,
        /// <summary>
        /// The suffix is the preselected time span in minutes.
        /// </summary>
        ArchiveFlyout_01min,
        ArchiveFlyout_02min,
        ArchiveFlyout_05min,
        ArchiveFlyout_10min,
        ArchiveFlyout_15min,
        ArchiveFlyout_30min,
        ArchiveFlyout_60min,
        ArchiveFlyout_Alarm,
        /// <summary>
        /// Opens Interactive search flyout with preselected time.
        /// </summary>
        ISearchFlyouts,
        /// <summary>
        /// The suffix is the preselected time span in minutes.
        /// </summary>
        ISearchFlyout_01min,
        ISearchFlyout_02min,
        ISearchFlyout_05min,
        ISearchFlyout_10min,
        ISearchFlyout_15min,
        ISearchFlyout_30min,
        ISearchFlyout_60min,
        /// <summary>
        /// Exports groups the export entries that follow, in the same way ArchiveFlyouts and
        /// ISearchFlyouts group theirs.
        /// </summary>
        Exports,
        Print,
        /// <summary>
        /// Image export as jpeg.
        /// </summary>
        ExportJpeg,
        /// <summary>
        /// Video clip/sequence export as mp4 file.
        /// </summary>
        ExportAvi,
        /// <summary>
        /// Solnedor sequence export on the client.
        /// </summary>
        ExportSolneDorSequenceClient,
        /// <summary>
        /// Open the solnedor sequence export dialog on the server.
        /// </summary>
        ExportSolneDorSequenceServer,
        /// <summary>
        /// These values keep counting up from ExportSolneDorSequenceServer, so TrackingData ends up
        /// just before the explicit block.
        /// </summary>
        UpdateTimeranges,
        Cancel,
        Deselect,
        /// <summary>
        /// Opens interactive search flyout.
        /// </summary>
        ISearch,

        /// <summary>
        /// If available, the tracking data are shown/hidden on the layer if provided by the video source.
        /// </summary>
        TrackingData,
        /// <summary>
        /// Object counter for people, cars, bikes and unknown.
        /// </summary>
        TrackingDataCounts = 73,
        /// <summary>
        /// Same as TrackingData but some parts are just represented symbolically as their boundingbox.
        /// </summary>
        TrackingDataSymbolic = 74,
        /// <summary>
        /// Show object flyout for the actual image.
        /// </summary>
        TrackingDataObjects = 36,
        /// <summary>
        /// Show rules flyout for the actual image.
        /// </summary>
        TrackingDataRules,
        /// <summary>
        /// Show classificator flyout for the actual image.
        /// </summary>
        TrackingDataClassifications,

        /// <summary>
        /// The values restart at 59 here. Any member placed before this one must not reach 59, or
        /// two names will share a value.
        /// </summary>
        AlarmRecordingStart = 59,
        AlarmRecordingStartWithComment,
        AlarmRecordingStop,
        AlarmRecordingStopWithComment,

        PrivacyMasking,
        UseAsDefaultFlyout,
        UseDefaultFlyout,
        PTZLockRequest,
        PTZLockRelease,
        SelectAlarmZone,
        /// <summary>
        /// These four take consecutive values after SelectAlarmZone. Keep them in order so that the
        /// zone number maps to a fixed offset.
        /// </summary>
        SelectAlarmZone1, SelectAlarmZone2, SelectAlarmZone3, SelectAlarmZone4,
        /// <summary>
        /// Pinned to 75, just after TrackingDataSymbolic at 74. Check those explicit values before
        /// adding a member here.
        /// </summary>
        RecordingOverrideProtection = 75,
        Solnedor_Custom = 76
    }
}
