/*
 * Holds a fixed description of one device model: identity, streaming and bitrate abilities,
 * network defaults, credentials, resolutions, audio options, I/O counts and virtual-camera
 * settings. Five constructors form a chain. The shorter overloads feed into one base constructor
 * that assigns the common fields, and the longer overloads call it first and then add or overwrite
 * the virtual-camera, timeshift and bandwidth values. Every field except IsDirty is readonly, so a
 * definition cannot change after construction except through that flag. The lookup methods scan
 * the stored lists: two pick the largest-area resolution allowed for a mode, and two find a
 * streaming or capture mode definition by name, ignoring case.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Instances are built from long positional argument lists with many adjacent bool and int
    /// parameters. Swapping two same-typed arguments still compiles, so when adding an overload or
    /// a parameter, keep the order identical in the signature and in every chained call.
    /// </summary>
    public class DEVICE_DEFINITION
    {
        public readonly EntityType Type;
        public readonly string Name;
        public readonly string Manufacturer;
        /// <summary>
        /// The base constructor wraps this list in a ReadOnlyCollection. Callers cannot add or
        /// remove entries through this field, but the wrapper still shows any later change made to
        /// the list that was passed in.
        /// </summary>
        public readonly IList<string> SupportedVersions;
        /// <summary>
        /// Unlike the version, display, render, camera and audio lists, this one is stored exactly
        /// as passed. It can be modified through this field, and GetStreamingModeDefinition
        /// iterates it without a null check.
        /// </summary>
        public readonly IList<StreamingModesDefinition> SupportedStreamingModes;
        public readonly string DefaultStreamingMode;
        public readonly int MaxTotalNumberOfStreams;
        public readonly bool CanVBR; //Variable Bitrate
        public readonly bool CanVBRQuality;
        public readonly bool CanCBR; //Constant Bitrate
        public readonly bool CanCBRQuality;
        /// <summary>
        /// SupportedDisplayModes, SupportedRenderModes and SupportedCams are wrapped in
        /// ReadOnlyCollection by the base constructor, just like SupportedVersions.
        /// </summary>
        public readonly IList<string> SupportedDisplayModes;
        public readonly IList<RenderModeType> SupportedRenderModes;
        public readonly int NoOfCams;
        public readonly long REType;
        public readonly int MaxFps;
        public readonly bool CanPTZ;
        public readonly IList<EntityType> SupportedCams;
        public readonly int SupportedCamsMode;
        public readonly string DefaultHardwareHost;
        public readonly int DefaultHardwarePort;
        public readonly bool CanChangeHardwarePort;
        public readonly bool CanHttps;
        public readonly int DefaultHardwareHttpsPort;
        public readonly bool CanChangeHardwareHttpsPort;
        public readonly int DefaultHardwareRtspPort;
        /// <summary>
        /// Assigned from the canRtspPort argument.
        /// </summary>
        public readonly bool canChangeRtspPort;
        public readonly bool CanColor;
        public readonly bool CanTimeDate;
        public readonly bool CanTitle;
        public readonly string DefaultAPI;
        public readonly bool EnablePassword;
        public readonly string DefaultUser;
        public readonly string DefaultPassword;
        public readonly BlobID DefaultMediaID;
        /// <summary>
        /// Stored as passed, with no null or empty check. Both GetMaxResolution overloads treat a
        /// null list as having no resolutions.
        /// </summary>
        public readonly IList<CameraResolutionDefinition> Resolutions;
        /// <summary>
        /// No constructor checks this value against the bounds of Resolutions.
        /// </summary>
        public readonly int DefaultResolutionIndex;
        public readonly bool CanAudio;
        /// <summary>
        /// AudioCodecs and AudioDefaultBitrates are separate wrapped lists. No constructor checks
        /// that they have the same length, or that DefaultAudioCodecIndex falls inside either of
        /// them.
        /// </summary>
        public readonly IList<String> AudioCodecs;
        public readonly IList<Int32> AudioDefaultBitrates;
        public readonly int DefaultAudioCodecIndex;
        public readonly int NoOfInputs; //How many Inputs has the HW?
        public readonly int NoOfOutputs; //How many Outputs has the HW?
        public readonly int NoOfRS232s; //How many COM Ports has the HW?
        public readonly int NoOfHWMDInputs;
        public readonly bool CanDetectTampering;
        public readonly bool CanDetectVideoloss;
        /// <summary>
        /// The base constructor sets this to false. Only the overloads that take canVirtualCamera
        /// give it another value.
        /// </summary>
        public readonly bool CanVirtualCamera;
        /// <summary>
        /// This field and MaximumHardwareResolutionforVirtualCam are assigned only by the two
        /// longest constructors. Every other overload leaves them at false and 0.
        /// </summary>
        public readonly bool CanVirtualCameraCropping;
        public readonly int MaximumHardwareResolutionforVirtualCam;
        /// <summary>
        /// The base constructor sets this to null, and only the two longest overloads supply a
        /// list. GetCaptureModeDefinition returns null while it is null.
        /// </summary>
        public readonly IList<CaptureModeResolution> CaptureModeResolutions;
        /// <summary>
        /// Assigned only by the two longest constructors; otherwise it stays 0.
        /// </summary>
        public readonly int DefaultCaptureModeIndex;
        /// <summary>
        /// The base constructor always assigns 0 here, replacing the declared 1. Only the two
        /// longest overloads give it another value.
        /// </summary>
        public readonly int NoOfVirtualCameras = 1;
        public readonly bool CanRotateMPEGImage;
        public readonly bool CanRotateJPEGImage;
        /// <summary>
        /// No constructor assigns this, so every instance holds 100.0f.
        /// </summary>
        public readonly float PTZSpeedMultiplier = 100.0f;
        /// <summary>
        /// The base constructor sets this to false. Only the two longest overloads pass a caller
        /// value through.
        /// </summary>
        public readonly bool CanTimeshift;
        /// <summary>
        /// This is the only writable field, so code holding a definition can change it after
        /// construction. Every constructor sets it, and the shortest overload passes false.
        /// </summary>
        public bool IsDirty;
        /// <summary>
        /// Keeps 24576 unless an overload that takes maxBandwidth is used. Those overloads assign
        /// it in their own body, after the chained constructor has returned.
        /// </summary>
        public readonly Int32 MaxBandwidth = 24576;

        /// <summary>
        /// The most complete overload. It first runs the virtual-camera overload below, which
        /// itself first runs the base constructor. Only after both have finished does this body set
        /// MaxBandwidth, so every other field is already in place when it runs.
        /// </summary>
        public DEVICE_DEFINITION(EntityType type, string name, string manufacturer,
                                    IList<string> supportedVersions,
                                    IList<StreamingModesDefinition> supportedStreamingModes, string defaultStreamingMode,
                                    int maxTotalNumberOfStreams, bool canVBR, bool canVBRQuality,
                                    bool canCBR, bool canCBRQuality,
                                    IList<string> supportedDisplayModes,
                                    IList<RenderModeType> supportedRenderModes,
                                    int nrCams, long reType, int maxFps,
                                    bool canPTZ, bool canColor, bool canTimeDate, bool canTitle,
                                    IList<EntityType> supportedCams, int supportedCamsMode,
                                    string defaultHardwareHost, int defaultHardwarePort, bool canChangeHardwarePort,
                                    bool canHttps, int defaultHardwareHttpsPort, bool canChangeHardwareHttpsPort,
                                    int defaultHardwareRtspPort, bool canRtspPort,
                                    string defaultAPI,
                                    bool enablePassword, string defaultUser, string defaultPassword,
                                    BlobID defaultMediaID,
                                    IList<CameraResolutionDefinition> resolutions, int defaultResolutionIndex,
                                    bool canAudio, IList<String> audioCodecs, IList<Int32> audioDefaultBitrates, int defaultAudioCodecIndex,
                                    int nrInputs, int nrOutputs, int nrRS232s,
                                    int nrHWMDInputs,
                                    bool canDetectTampering, bool canDetectVideoloss,
                                    bool canVirtualCamera,
                                    bool canVirtualCameraCropping,
                                    int maximumHardwareResolutionforVirtualCam,
                                    IList<CaptureModeResolution> CaptureModeResolutions,
                                    int DefaultCaptureModeIndex,
                                    int NoOfVirtualCameras,
                                    bool canRotateMPEGImage,
                                    bool canRotateJPEGImage,
                                    bool canTimeshift,
                                    bool isDirty,
                                    Int32 maxBandwidth)
            : this(type, name, manufacturer,
                supportedVersions,
                supportedStreamingModes, defaultStreamingMode,
                maxTotalNumberOfStreams, canVBR, canVBRQuality, canCBR, canCBRQuality,
                supportedDisplayModes,
                supportedRenderModes,
                nrCams, reType, maxFps, 
                canPTZ, canColor, canTimeDate, canTitle, 
                supportedCams, supportedCamsMode,
                defaultHardwareHost, defaultHardwarePort, canChangeHardwarePort,
                canHttps, defaultHardwareHttpsPort, canChangeHardwareHttpsPort, 
                defaultHardwareRtspPort, canRtspPort,
                defaultAPI,
                enablePassword, defaultUser, defaultPassword, 
                defaultMediaID,
                resolutions, defaultResolutionIndex, 
                canAudio, audioCodecs, audioDefaultBitrates, defaultAudioCodecIndex,
                nrInputs, nrOutputs, nrRS232s,
                nrHWMDInputs,
                canDetectTampering, canDetectVideoloss,
                canVirtualCamera,
                canVirtualCameraCropping,
                maximumHardwareResolutionforVirtualCam,
                CaptureModeResolutions,
                DefaultCaptureModeIndex,
                NoOfVirtualCameras,
                canRotateMPEGImage, canRotateJPEGImage,
                canTimeshift,
                isDirty)
        {
            // A readonly field can still be assigned here because this is a constructor body. That
            // lets this overload override the 24576 from the declaration.
            MaxBandwidth = maxBandwidth;
        }

        /// <summary>
        /// The chained base constructor resets the virtual-camera, capture-mode,
        /// virtual-camera-count and timeshift fields to fixed defaults. This body runs after that
        /// call, so the assignments below replace those defaults with the caller's values. The
        /// cropping flag, the maximum virtual-camera resolution and the default capture mode index
        /// are assigned only here and in the overload that calls this one.
        /// </summary>
        public DEVICE_DEFINITION(EntityType type, string name, string manufacturer,
                                    IList<string> supportedVersions,
                                    IList<StreamingModesDefinition> supportedStreamingModes, string defaultStreamingMode,
                                    int maxTotalNumberOfStreams, bool canVBR, bool canVBRQuality,
                                    bool canCBR, bool canCBRQuality,
                                    IList<string> supportedDisplayModes,
                                    IList<RenderModeType> supportedRenderModes,
                                    int nrCams, long reType, int maxFps,
                                    bool canPTZ, bool canColor, bool canTimeDate, bool canTitle,
                                    IList<EntityType> supportedCams, int supportedCamsMode,
                                    string defaultHardwareHost, int defaultHardwarePort, bool canChangeHardwarePort,
                                    bool canHttps, int defaultHardwareHttpsPort, bool canChangeHardwareHttpsPort, 
                                    int defaultHardwareRtspPort, bool canRtspPort,
                                    string defaultAPI,
                                    bool enablePassword, string defaultUser, string defaultPassword,
                                    BlobID defaultMediaID,
                                    IList<CameraResolutionDefinition> resolutions, int defaultResolutionIndex, 
                                    bool canAudio, IList<String> audioCodecs, IList<Int32> audioDefaultBitrates, int defaultAudioCodecIndex,
                                    int nrInputs, int nrOutputs, int nrRS232s,
                                    int nrHWMDInputs,
                                    bool canDetectTampering, bool canDetectVideoloss,
                                    bool canVirtualCamera,
                                    bool canVirtualCameraCropping,
                                    int maximumHardwareResolutionforVirtualCam,
                                    IList<CaptureModeResolution> CaptureModeResolutions,
                                    int DefaultCaptureModeIndex,
                                    int NoOfVirtualCameras,
                                    bool canRotateMPEGImage,
                                    bool canRotateJPEGImage,
                                    bool canTimeshift,
                                    bool isDirty) 
            : this(type, name, manufacturer, 
                supportedVersions, 
                supportedStreamingModes, defaultStreamingMode, 
                maxTotalNumberOfStreams, canVBR, canVBRQuality, canCBR, canCBRQuality, 
                supportedDisplayModes, 
                supportedRenderModes, 
                nrCams, reType, maxFps, 
                canPTZ, canColor, canTimeDate, canTitle, 
                supportedCams, supportedCamsMode,
                defaultHardwareHost, defaultHardwarePort, canChangeHardwarePort,
                canHttps, defaultHardwareHttpsPort, canChangeHardwareHttpsPort, 
                defaultHardwareRtspPort, canRtspPort,
                defaultAPI,
                enablePassword, defaultUser, defaultPassword, 
                defaultMediaID,
                resolutions, defaultResolutionIndex, 
                canAudio, audioCodecs, audioDefaultBitrates, defaultAudioCodecIndex,
                nrInputs, nrOutputs, nrRS232s,
                nrHWMDInputs,
                canDetectTampering, canDetectVideoloss,
                canRotateMPEGImage, canRotateJPEGImage,
                isDirty) {
            CanVirtualCamera = canVirtualCamera;
            CanVirtualCameraCropping = canVirtualCameraCropping;
            MaximumHardwareResolutionforVirtualCam = maximumHardwareResolutionforVirtualCam;
            // The parameter has the same name as the field, so this. is required. Without it the
            // parameter would be assigned to itself and the field would keep the null set by the
            // base constructor.
            this.CaptureModeResolutions = CaptureModeResolutions;
            this.DefaultCaptureModeIndex = DefaultCaptureModeIndex;
            // Replaces the 0 set by the base constructor with the caller's count.
            this.NoOfVirtualCameras = NoOfVirtualCameras;
            CanTimeshift = canTimeshift;
            IsDirty = isDirty;
        }

        /// <summary>
        /// The only constructor that does not chain to another. Field initializers therefore run in
        /// it alone, just before this body. Wrapping in ReadOnlyCollection throws
        /// ArgumentNullException on a null list, so supportedVersions, supportedDisplayModes,
        /// supportedRenderModes, supportedCams, audioCodecs and audioDefaultBitrates must be
        /// non-null. Streaming modes and resolutions are stored without any check.
        /// </summary>
        public DEVICE_DEFINITION(EntityType type, string name, string manufacturer,
                                    IList<string> supportedVersions,
                                    IList<StreamingModesDefinition> supportedStreamingModes, string defaultStreamingMode,
                                    int maxTotalNumberOfStreams, bool canVBR, bool canVBRQuality,
                                    bool canCBR, bool canCBRQuality,
                                    IList<string> supportedDisplayModes,
                                    IList<RenderModeType> supportedRenderModes,
                                    int nrCams, long reType, int maxFps,
                                    bool canPTZ, bool canColor, bool canTimeDate, bool canTitle,
                                    IList<EntityType> supportedCams, int supportedCamsMode,
                                    string defaultHardwareHost, int defaultHardwarePort, bool canChangeHardwarePort,
                                    bool canHttps, int defaultHardwareHttpsPort, bool canChangeHardwareHttpsPort,
                                    int defaultHardwareRtspPort, bool canRtspPort,
                                    string defaultAPI,
                                    bool enablePassword, string defaultUser, string defaultPassword,
                                    BlobID defaultMediaID,
                                    IList<CameraResolutionDefinition> resolutions, int defaultResolutionIndex,
                                    bool canAudio, IList<String> audioCodecs, IList<Int32> audioDefaultBitrates, int defaultAudioCodecIndex,
                                    int nrInputs, int nrOutputs, int nrRS232s,
                                    int nrHWMDInputs,
                                    bool canDetectTampering, bool canDetectVideoloss,
                                    bool canRotateMPEGImage,
                                    bool canRotateJPEGImage,
                                    bool isDirty)
        {
            Type = type;
            Name = name;
            Manufacturer = manufacturer;
            // Wrapping rather than storing the list means the field cannot be used to add or
            // remove versions.
            SupportedVersions = new ReadOnlyCollection<string>(supportedVersions);
            // Stored as passed, so a null list is accepted here but makes
            // GetStreamingModeDefinition throw later.
            SupportedStreamingModes = supportedStreamingModes;
            DefaultStreamingMode = defaultStreamingMode;
            MaxTotalNumberOfStreams = maxTotalNumberOfStreams;
            CanVBR = canVBR;
            CanVBRQuality = canVBRQuality;
            CanCBR = canCBR;
            CanCBRQuality = canCBRQuality;
            SupportedDisplayModes = new ReadOnlyCollection<string>(supportedDisplayModes);
            SupportedRenderModes = new ReadOnlyCollection<RenderModeType>(supportedRenderModes);
            NoOfCams = nrCams;
            REType = reType;
            MaxFps = maxFps;
            CanPTZ = canPTZ;
            CanColor = canColor;
            CanTimeDate = canTimeDate;
            CanTitle = canTitle;
            SupportedCams = new ReadOnlyCollection<EntityType>(supportedCams);
            SupportedCamsMode = supportedCamsMode;
            DefaultHardwareHost = defaultHardwareHost;
            DefaultHardwarePort = defaultHardwarePort;
            CanChangeHardwarePort = canChangeHardwarePort;
            CanHttps = canHttps;
            DefaultHardwareHttpsPort = defaultHardwareHttpsPort;
            CanChangeHardwareHttpsPort = canChangeHardwareHttpsPort;
            DefaultHardwareRtspPort = defaultHardwareRtspPort;
            canChangeRtspPort = canRtspPort;
            DefaultAPI = defaultAPI;
            EnablePassword = enablePassword;
            DefaultUser = defaultUser;
            DefaultPassword = defaultPassword;
            DefaultMediaID = defaultMediaID;
            // Stored as passed; null is tolerated by the resolution lookups.
            Resolutions = resolutions;
            DefaultResolutionIndex = defaultResolutionIndex;
            CanAudio = canAudio;
            AudioCodecs = new ReadOnlyCollection<String>(audioCodecs);
            AudioDefaultBitrates = new ReadOnlyCollection<Int32>(audioDefaultBitrates);
            DefaultAudioCodecIndex = defaultAudioCodecIndex;
            NoOfInputs = nrInputs;
            NoOfOutputs = nrOutputs;
            NoOfRS232s = nrRS232s;
            NoOfHWMDInputs = nrHWMDInputs;
            CanDetectTampering = canDetectTampering;
            CanDetectVideoloss = canDetectVideoloss;
            // These fixed defaults cover virtual cameras, capture modes, the virtual camera count
            // and timeshift. The overload taking those arguments overwrites them after this body
            // finishes.
            CanVirtualCamera = false;
            CanRotateMPEGImage = canRotateMPEGImage;
            CanRotateJPEGImage = canRotateJPEGImage;
            // While this stays null, GetCaptureModeDefinition returns null for every capture mode.
            CaptureModeResolutions = null;
            // This assignment replaces the declared initializer value of 1 with 0 for every
            // instance. The longest overloads then set their own count.
            NoOfVirtualCameras = 0;
            CanTimeshift = false;
            IsDirty = isDirty;
        }

        /// <summary>
        /// Base fields plus an explicit bandwidth. The virtual-camera, capture-mode and timeshift
        /// fields keep the base constructor's defaults, and MaxBandwidth is set after the base body
        /// has run.
        /// </summary>
        public DEVICE_DEFINITION(EntityType type, string name, string manufacturer,
                                    IList<string> supportedVersions,
                                    IList<StreamingModesDefinition> supportedStreamingModes, string defaultStreamingMode,
                                    int maxTotalNumberOfStreams, bool canVBR, bool canVBRQuality,
                                    bool canCBR, bool canCBRQuality,
                                    IList<string> supportedDisplayModes,
                                    IList<RenderModeType> supportedRenderModes,
                                    int nrCams, long reType, int maxFps,
                                    bool canPTZ, bool canColor, bool canTimeDate, bool canTitle,
                                    IList<EntityType> supportedCams, int supportedCamsMode,
                                    string defaultHardwareHost, int defaultHardwarePort, bool canChangeHardwarePort,
                                    bool canHttps, int defaultHardwareHttpsPort, bool canChangeHardwareHttpsPort, 
                                    int defaultHardwareRtspPort, bool canRtspPort,
                                    string defaultAPI,
                                    bool enablePassword, string defaultUser, string defaultPassword,
                                    BlobID defaultMediaID,
                                    IList<CameraResolutionDefinition> resolutions, int defaultResolutionIndex, 
                                    bool canAudio, IList<String> audioCodecs, IList<Int32> audioDefaultBitrates, int defaultAudioCodecIndex,
                                    int nrInputs, int nrOutputs, int nrRS232s,
                                    int nrHWMDInputs,
                                    bool canDetectTampering, bool canDetectVideoloss,
                                    bool canRotateMPEGImage,
                                    bool canRotateJPEGImage,
                                    bool isDirty, 
                                    Int32 maxBandwidth) 
            :this(type, name, manufacturer, 
                supportedVersions, 
                supportedStreamingModes, defaultStreamingMode,
                maxTotalNumberOfStreams, canVBR, canVBRQuality, canCBR, canCBRQuality, 
                supportedDisplayModes, 
                supportedRenderModes, 
                nrCams, reType, maxFps, 
                canPTZ, canColor, canTimeDate, canTitle, 
                supportedCams, supportedCamsMode,
                defaultHardwareHost, defaultHardwarePort, canChangeHardwarePort,
                canHttps, defaultHardwareHttpsPort, canChangeHardwareHttpsPort, 
                defaultHardwareRtspPort, canRtspPort,
                defaultAPI,
                enablePassword, defaultUser, defaultPassword, 
                defaultMediaID,
                resolutions, defaultResolutionIndex,
                canAudio, audioCodecs, audioDefaultBitrates, defaultAudioCodecIndex,
                nrInputs, nrOutputs, nrRS232s,
                nrHWMDInputs,
                canDetectTampering, canDetectVideoloss,
                canRotateMPEGImage, canRotateJPEGImage,
                isDirty) {
            MaxBandwidth = maxBandwidth;
        }

        /// <summary>
        /// The shortest overload. It passes false for isDirty, and MaxBandwidth keeps its declared
        /// 24576 because nothing here assigns it.
        /// </summary>
        public DEVICE_DEFINITION(EntityType type, string name, string manufacturer,
                                    IList<string> supportedVersions,
                                    IList<StreamingModesDefinition> supportedStreamingModes, string defaultStreamingMode,
                                    int maxTotalNumberOfStreams, bool canVBR, bool canVBRQuality,
                                    bool canCBR, bool canCBRQuality,
                                    IList<string> supportedDisplayModes,
                                    IList<RenderModeType> supportedRenderModes,
                                    int nrCams, long reType, int maxFps,
                                    bool canPTZ, bool canColor, bool canTimeDate, bool canTitle,
                                    IList<EntityType> supportedCams, int supportedCamsMode,
                                    string defaultHardwareHost, int defaultHardwarePort, bool canChangeHardwarePort,
                                    bool canHttps, int defaultHardwareHttpsPort, bool canChangeHardwareHttpsPort,
                                    int defaultHardwareRtspPort, bool canRtspPort,
                                    string defaultAPI,
                                    bool enablePassword, string defaultUser, string defaultPassword,
                                    BlobID defaultMediaID,
                                    IList<CameraResolutionDefinition> resolutions, int defaultResolutionIndex, 
                                    bool canAudio, IList<String> audioCodecs, IList<Int32> audioDefaultBitrates, int defaultAudioCodecIndex,
                                    int nrInputs, int nrOutputs, int nrRS232s,
                                    int nrHWMDInputs,
                                    bool canDetectTampering, bool canDetectVideoloss,
                                    bool canRotateMPEGImage,
                                    bool canRotateJPEGImage) 
            :this(type, name, manufacturer, 
                supportedVersions, 
                supportedStreamingModes, defaultStreamingMode, 
                maxTotalNumberOfStreams, canVBR, canVBRQuality, canCBR, canCBRQuality, 
                supportedDisplayModes, 
                supportedRenderModes, 
                nrCams, reType, maxFps, 
                canPTZ, canColor, canTimeDate, canTitle, 
                supportedCams, supportedCamsMode,
                defaultHardwareHost, defaultHardwarePort, canChangeHardwarePort,
                canHttps, defaultHardwareHttpsPort, canChangeHardwareHttpsPort,
                defaultHardwareRtspPort, canRtspPort,
                defaultAPI,
                enablePassword, defaultUser, defaultPassword, 
                defaultMediaID,
                resolutions, defaultResolutionIndex,
                canAudio, audioCodecs, audioDefaultBitrates, defaultAudioCodecIndex,
                nrInputs, nrOutputs, nrRS232s,
                nrHWMDInputs,
                canDetectTampering, canDetectVideoloss,
                canRotateMPEGImage, canRotateJPEGImage,
                false) { }
        
        /// <summary>
        /// Scans Resolutions for the entry with the largest pixel area, skipping any entry whose
        /// UnsupportedStreamingModes contains the given mode. For example, with 640x480 (307200
        /// pixels) and 1280x720 (921600 pixels) both allowed, it returns the 1280x720 resolution.
        /// If 1280x720 lists the mode as unsupported, it returns 640x480.
        /// </summary>
        public CameraResolution GetMaxResolution(string streamingmode)
        {
            // This placeholder is returned when Resolutions is null or empty, or when every entry
            // excludes the mode. Callers can detect that case by the "undefined" names and -1
            // values.
            CameraResolution resolution = new CameraResolution("undefined", "undefined", -1, -1);
            int curResolution;
            // Starting below zero means any allowed entry replaces the placeholder, even one whose
            // area is 0.
            int resolutionSize = -1;

            if (Resolutions != null)
            {
                foreach (CameraResolutionDefinition curMode in Resolutions)
                {
                    // An entry is excluded only when the mode is listed in its
                    // UnsupportedStreamingModes. Whether that match is case-sensitive depends on
                    // that collection's Contains, unlike the case-insensitive comparison in
                    // GetStreamingModeDefinition.
                    if (curMode.UnsupportedStreamingModes.Contains(streamingmode) == false)
                    {
                        // The area is width times height computed in int, and it is only used to
                        // rank entries against each other.
                        curResolution = curMode.CameraResolution.Width * curMode.CameraResolution.Height;
                        // The comparison is strictly greater-than, so when two entries have the
                        // same area, the one earlier in Resolutions wins.
                        if (curResolution > resolutionSize)
                        {
                            resolutionSize = curResolution;
                            resolution = curMode.CameraResolution;
                        }
                    }
                }
            }
            return (resolution);
        }

        /// <summary>
        /// Same scan as the overload above, but an entry must be allowed by both filters. For
        /// example, a 1920x1080 entry that lists the capture mode in UnsupportedCaptureModes is
        /// skipped even if the streaming mode is allowed. The next largest entry passing both
        /// checks is returned instead, or the placeholder if none passes.
        /// </summary>
        public CameraResolution GetMaxResolution(string streamingmode, string capturemode)
        {
            CameraResolution resolution = new CameraResolution("undefined", "undefined", -1, -1);
            int curResolution;
            int resolutionSize = -1;

            if (Resolutions != null)
            {
                foreach (CameraResolutionDefinition curMode in Resolutions)
                {
                    // Both exclusion lists are read for every entry, so each entry needs non-null
                    // UnsupportedStreamingModes and UnsupportedCaptureModes collections.
                    if (curMode.UnsupportedStreamingModes.Contains(streamingmode) == false && 
                        curMode.UnsupportedCaptureModes.Contains(capturemode) == false)
                    {
                        curResolution = curMode.CameraResolution.Width * curMode.CameraResolution.Height;
                        if (curResolution > resolutionSize)
                        {
                            resolutionSize = curResolution;
                            resolution = curMode.CameraResolution;
                        }
                    }
                }
            }
            return (resolution);
        }

        /// <summary>
        /// Linear search for the first definition whose StreamingMode equals the argument under
        /// ordinal, case-insensitive comparison, so "mjpeg" matches "MJPEG". Returns null when
        /// nothing matches. The argument must be non-null because Equals is called on it, and
        /// SupportedStreamingModes must be non-null because it is iterated without a check.
        /// </summary>
        public StreamingModesDefinition GetStreamingModeDefinition(string streamingmode)
        {
            foreach (StreamingModesDefinition curDef in SupportedStreamingModes)
            {
                if (streamingmode.Equals(curDef.StreamingMode, StringComparison.OrdinalIgnoreCase))
                {
                    return curDef;
                }
            }
            return null;
        }

        /// <summary>
        /// Capture modes are identified by the DisplayResolution string of each entry's
        /// CameraResolution, compared ordinally and ignoring case. The first match is returned;
        /// null comes back when no entry matches. The argument must be non-null because Equals is
        /// called on it.
        /// </summary>
        public CaptureModeResolution GetCaptureModeDefinition(string capturemode)
        {
            // Instances built by the shorter constructors always have a null list here, so this
            // check makes them return null instead of throwing.
            if (CaptureModeResolutions != null) 
            { 
                foreach (CaptureModeResolution curDef in CaptureModeResolutions)
                {
                    if (capturemode.Equals(curDef.CameraResolution.DisplayResolution, StringComparison.OrdinalIgnoreCase))
                    {
                        return curDef;
                    }
                }
            }
            return null;
        }
    }

}
