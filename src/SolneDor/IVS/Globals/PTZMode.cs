using System;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Marked serializable so that stored values must keep these numbers.
    /// </summary>
    [System.SerializableAttribute()]
    public enum PTZModeType
    {
        Continuous = 0,
        Absolute = 1,
        Relative = 2,
        Automatic = 3,
        RelativeAndAbsolute = 4
    }

    [System.SerializableAttribute()]
    public enum RenderModeType
    {
        HighQuality = 0,
        HighSpeed = 1,
        Jpeg = 2,
        SmoothInterpolated = 3
    }

    /// <summary>
    /// Archive is 0, so a default value means archive, not live.
    /// </summary>
    public enum StreamType
    {
        Archive = 0,
        Live = 1,
        SecondaryStream = 2,
        Audio = 3,
    }

    [System.SerializableAttribute()]
    public enum VideowallType
    {
        Barco = 0,
        Eyevis = 1,
        SolneDorDisplayAgent = 2,
        WindowDecorator = 3,
    }

    public enum LPRMode
    {
        Always,
        Triggered
    }

    /// <summary>
    /// Enum about LPR lane role
    /// </summary>
    public enum LPRLaneRole
    {
        /// <summary>
        /// Unspecified - for editor internal use only, will not be serializable
        /// </summary>
        Unspecified = 0,
        /// <summary>
        /// Entrance
        /// </summary>
        Entrance = 1,
        /// <summary>
        /// Exit
        /// </summary>
        Exit = 2
    }
}
