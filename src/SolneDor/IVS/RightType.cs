/*
 * Lists kinds of rights as long values, where Unknown is -1 and the others count up from
 * explicitly set values.
 */
namespace SolneDor.IVS {
    public enum RightType : long {
        Unknown = -1,
        CameraRecorded = 1,
        CameraLive,
        CameraPTZ,

        /// <summary>
        /// Jumping from CameraPTZ (3) to 6 leaves 4 and 5 unnamed, and ButtonUse follows as 7.
        /// </summary>
        MapUse = 6,
        ButtonUse,

        CameraPreset,
        CameraExport,
        ReportMode,

        /// <summary>
        /// Counting continues from ReportMode (10), so LayerUse is 11 and CITMode ends at 41.
        /// </summary>
        LayerUse,
        CameraPTZPriority,
        VerticalSolutions,
        MpegAudio,
        PrivacyZones,
        LPGroupUse,
        LPGroupChange,
        ReferenceImageCreate,
        EntityTree,
        EntityConfiguration,
        RightAdministration,
        Alarm,
        Administrator,
        Versatile1,
        Versatile2,
        ReadI7Signals,
        WriteI7Signals,
        ReadI7Commands,
        WriteI7Commands,
        AVSDefault,
        Place,
        Connect,
        Control,
        Delete,
        Grant,
        Manager,
        Read,
        Setup,
        Write,
        EventEvaluation,
        CITMode,
    }
}
