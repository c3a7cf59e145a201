using System;

namespace SolneDor.IVS.Globals
{

    #region Enums

    /// <summary>
    /// Codes of the audio formats in byte 4 of an audio frame's header (DShowPicture reads them by
    /// name, DefaultServicePicture by number).
    /// </summary>
    public enum AudioCodec
    {
        G711A = 0,
        G711U = 1,
        G722 = 2,
        AAC_LC = 3,
        HE_AAC = 4,
        G726 = 9
    }

    /// <summary>
    /// Overlay to display over the images of an archive
    /// </summary>
    public enum Overlay
    {
        /// <summary>
        /// No Overlay
        /// </summary>
        None = 0,
        /// <summary>
        /// No data is received from XProtect
        /// </summary>
        NoImageAvailable,
        /// <summary>
        /// Archive feature only available for SolneDor Operators
        /// </summary>
        Service,
        /// <summary>
        /// Picture data available, but archive permission for current operator is denied
        /// </summary>
        AccesDenied,
        /// <summary>
        /// Overlay for additional error information
        /// </summary>
        Error_Audio,
        /// <summary>
        /// Overlay for additional error information
        /// </summary>
        Error_Client,
        /// <summary>
        /// Overlay for additional error information
        /// </summary>
        Error_Server,
        /// <summary>
        /// Overlay for additional error information
        /// </summary>
        Error_Unknown,
        /// <summary>
        /// Overlay for additional error information
        /// </summary>
        Error_Video,
        /// <summary>
        /// Overlay for additional error information
        /// </summary>
        Error_Network,
        /// <summary>
        /// Waiting for the first picture or for a retry
        /// </summary>
        Waiting = 10,
        /// <summary>
        /// The connection to the stream was lost
        /// </summary>
        Lost_Connection = 11,
        /// <summary>
        /// The server that delivers the stream cannot be reached
        /// </summary>
        Server_Unavailable = 12,
        /// <summary>
        /// The decoder ran out of memory
        /// </summary>
        OutOfMemory = 13,
        /// <summary>
        /// The recording is still streaming; too little data for a picture
        /// </summary>
        LowBandwidth = 14,
        /// <summary>
        /// Display mode of a tile: show the overlay whatever the picture
        /// </summary>
        Always = 15,
        /// <summary>
        /// Display mode of a tile: picture with the overlay on top
        /// </summary>
        Hybrid = 16
    }

    /// <summary>
    /// Flag values start at 64, so several modes can be combined with bitwise OR, for example
    /// Static | MovingObjects = 192.
    /// </summary>
    [System.SerializableAttribute()]
    [System.FlagsAttribute()]
    public enum PrivacyMaskMode
    {
        Static = 64,
        MovingObjects = 128,
        OfficeMode = 256
    }

    /// <summary>
    /// Lifecycle order runs from Uninitialized through Ready; Disconnected can occur after Ready,
    /// and Disposed is final.
    /// </summary>
    public enum ProxyState
    {
        Uninitialized = 0,
        Initializing = 1,
        Ready = 2,
        Disconnected = 3,
        Disposed = 4,
        // A proxy that lost its connection and is trying to reach its service again.
        Reconnecting = 5,
        // Teardown has started; requests are blocked until the state becomes Disposed.
        Disposing = 6,
        // Reconnecting because the server configuration changed.
        ReconnectConfigChange = 7
    }

    [System.SerializableAttribute()]
    public enum StreamingMode
    {
        Full = 0,
        Reduced = 1,
        NoStreaming = 2,
        Undefined = -1
    }

    /// <summary>
    /// Note that TransmissionProtocol below uses the opposite numbers (TCP = 0), so never cast one
    /// enum to the other.
    /// </summary>
    public enum StreamingProtocolType
    {
        UDP = 0,
        TCP = 1,
        HTTP = 2,
        Rtsp = 3,
        MJPEG_Multicast = 4
    }

    /// <summary>
    /// ANYTHING is HUMAN | VEHICLE | UNKNOWN (1 + 2 + 4 = 7); test single classes with a bitwise
    /// AND.
    /// </summary>
    [System.FlagsAttribute()]
    public enum TARGET_CLASSIFICATION
    {
        TARGET_CLASSIFICATION_HUMAN = 1,
        TARGET_CLASSIFICATION_VEHICLE = 2,
        TARGET_CLASSIFICATION_UNKNOWN = 4,
        TARGET_CLASSIFICATION_ANYTHING = 7
    }

    public enum TrackingDataByteType
    {
        Target = 0,
        Rule = 1,
        AlertTarget = 2,
        DeviceInfo = 3,
        RuleCount = 4
    }

    public enum TransmissionProtocol
    {
        TCP = 0,
        UDP = 1
    }

    /// <summary>
    /// None is 6 rather than 0, so a default-initialized field means DefaultH264.
    /// </summary>
    public enum VideoSource
    {
        DefaultH264 = 0,
        DefaultMJPEG = 1,
        DefaultMPEG4 = 2,
        BoschH263 = 3,
        VCSH263 = 4,
        MxPEG = 5,
        None = 6,
        H261 = 7,
        MPEG2 = 8,
        MPEG1 = 9,
        NATIVE = 10,
        DIVX = 11,
        MJPEG_on_Bosch_Cam = 12,
        MXPEGColor = 13,
        Proprietary = 14,
        NTSC_RAWYUV422 = 15
    }

    public enum VirtualRightType
    {
        None = 0,
        User = 1,
        UserInherited = 2,
        Group = 3,
        GroupInherited = 4
    }
    #endregion
}
