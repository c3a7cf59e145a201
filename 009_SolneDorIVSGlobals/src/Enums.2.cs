using System;

namespace SolneDor.IVS.Globals
{

    #region Enums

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
        Error_Network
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
        Disposed = 4
    }

    [System.SerializableAttribute()]
    public enum StreamingMode
    {
        Full = 0,
        Reduced = 1
    }

    /// <summary>
    /// Note that TransmissionProtocol below uses the opposite numbers (TCP = 0), so never cast one
    /// enum to the other.
    /// </summary>
    public enum StreamingProtocolType
    {
        UDP = 0,
        TCP = 1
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
    /// None is the last value (6) rather than 0, so a default-initialized field means DefaultH264.
    /// </summary>
    public enum VideoSource
    {
        DefaultH264 = 0,
        DefaultMJPEG = 1,
        DefaultMPEG4 = 2,
        BoschH263 = 3,
        VCSH263 = 4,
        MxPEG = 5,
        None = 6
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
