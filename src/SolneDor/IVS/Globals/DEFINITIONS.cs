/*
 * Rewrites one device definition so that a single video source of a multi-view device gets its own
 * capability set and display name suffix. A nested switch picks one view: first by device type,
 * then by source entry number. The views are a quad view, four numbered fisheye views, two 180
 * degree panorama halves, a 360 panorama and a fisheye fallback. Each view is built by passing
 * almost every property of the incoming definition through one long positional DEVICE_DEFINITION
 * constructor. Only a few slots get new values: a display mode list, a resolution list, capture
 * and cams mode values, and some flags. Callers pass their own variables by ref and read the new
 * definition and suffix back from them afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace SolneDor.IVS.Globals
{
    // ReSharper disable once InconsistentNaming
    public partial class DEFINITIONS
    {       


        /// <summary>
        /// Replaces the caller's definition with a copy tailored to one video source and sets the
        /// name suffix for that source. The copy is chosen first by device type and then by source
        /// entry number. The original instance is only read, never assigned, so any other reference
        /// to it still sees the unadapted values. Unlisted types, the 200905/200906 pair, and entry
        /// numbers other than 5 on the 200095/200099 pair leave both ref arguments as they came in.
        /// A null definition throws when its Type is read, before anything is written.
        /// </summary>
        public static void ModifySpecialVideoServerDefinition(ref DEVICE_DEFINITION deviceDefinition, int videoSourceEntryNr, ref string sourceNameExtention)
        {
            // Declared before the switch so it is still in scope at the check after it. Staying
            // null means nothing was staged. That is the outcome for the no-op types, for unlisted
            // types, for the quad pair's other entry numbers, and for every branch that assigns
            // deviceDefinition directly.
            DEVICE_DEFINITION newDevice = null;

            // Each copy is built with the incoming Type. Passing an adapted definition back in
            // therefore selects the same branch again and derives from values this method already
            // changed.
            switch (deviceDefinition.Type)
            {
                // Only entry 5 is adapted for these two types. Any other entry number matches no
                // inner case, so neither the definition nor the suffix changes.
                case (EntityType)200095:
                // Stacked with 200095, so both types run one body; giving them different behaviour
                // would need separate case labels.
                case (EntityType)200099:
                    // This inner switch has no default section, unlike the ones for 201200/201201
                    // and 201202, so its single case is the only path here that produces a copy.
                    switch (videoSourceEntryNr)
                    {                       
                        // This case writes its copy into newDevice rather than into
                        // deviceDefinition. The caller receives it only through the assignment
                        // after the outer switch.
                        case 5:
                            // The suffix is written before the constructor runs. Because it is a
                            // ref parameter, the caller's variable changes at once. If the
                            // constructor throws, the caller keeps the new suffix next to the
                            // unchanged definition. The same holds in every branch below.
                            sourceNameExtention = " Quad ";    //GEUTEBRÜCK Quad = 219900;
                            // Passed in the later of the two cams mode slots, right after the
                            // resolution list. The earlier slot, after the new display mode list,
                            // still receives the incoming SupportedCamsMode. The fisheye fallbacks
                            // also use 0 here, while the numbered and panorama views use 1.
                            var supportedCamsModeQuad = 0;
                            // Index 0 selects the first entry, 1024x768. Inserting a resolution
                            // ahead of it changes the default.
                            var defaultCaptureModeIndexQuad = 0;
                            // Each entry takes a fresh empty string list and an empty string
                            // first, then a label, a width and a height. Where a label names two
                            // sizes, the stored size is the second one. For example, "CIF (352x240
                            // / 352x288)" is stored as 352x288 and "D1 (720x480 / 720x576)" as
                            // 720x576. Seven entries make 0 to 6 the valid default indexes.
                            var captureModeResolutionsQuad = new List<CameraResolutionDefinition>
                            {
                                new CameraResolutionDefinition(new List<string>(), "",  "1024x768 (4:3)", 1024,  768),
                                new CameraResolutionDefinition(new List<string>(), "",  "16CIF (1280x960 / 1536x1152)", 1536,  1152),
                                new CameraResolutionDefinition(new List<string>(), "",  "D1 (720x480 / 720x576)",720,576),
                                new CameraResolutionDefinition(new List<string>(), "",  "4CIF (704x480 / 704x576)",704,576),
                                new CameraResolutionDefinition(new List<string>(), "",  "2CIF (704x240 / 704x288)",704,288),
                                new CameraResolutionDefinition(new List<string>(), "",  "CIF (352x240 / 352x288)",352,288),
                                new CameraResolutionDefinition(new List<string>(), "",  "QCIF (176x120 / 176x144)",176,144)
                            };

                            // This list goes into the display mode slot after CanTitle. The slot
                            // after CanCBRQuality still gets the incoming SupportedDisplayModes,
                            // so the copy carries both the original list and this one-entry list.
                            // Every branch below follows the same two-slot pattern with its own
                            // display mode value.
                            IList<EntityType> newSupportedDisplayModes = new List<EntityType>
                            {
                                (EntityType)219900
                            };

                            // The quad view keeps the original stream limit, frame rate and
                            // streaming modes. It turns PTZ off and also both detection flags,
                            // which are the two false values after the capture mode index. It
                            // offers a single display mode, 219900, with supported cams mode 0.
                            // The constructor gets the quad resolutions and index in the earlier
                            // pair of slots, and gets the original CaptureModeResolutions and
                            // DefaultCaptureModeIndex again near the end. Only the earlier pair is
                            // replaced, here and in every branch below.
                            newDevice = new DEVICE_DEFINITION(deviceDefinition.Type, deviceDefinition.Name,
                                deviceDefinition.Manufacturer, deviceDefinition.SupportedVersions, deviceDefinition.SupportedStreamingModes,
                                deviceDefinition.DefaultStreamingMode, deviceDefinition.MaxTotalNumberOfStreams, deviceDefinition.CanVBR,
                                deviceDefinition.CanVBRQuality, deviceDefinition.CanCBR, deviceDefinition.CanCBRQuality,
                                deviceDefinition.SupportedDisplayModes, deviceDefinition.SupportedRenderModes, deviceDefinition.NoOfCams, deviceDefinition.REType,
                                deviceDefinition.MaxFps, false, deviceDefinition.CanColor, deviceDefinition.CanTimeDate,
                                deviceDefinition.CanTitle, newSupportedDisplayModes, deviceDefinition.SupportedCamsMode, deviceDefinition.DefaultHardwareHost,
                                deviceDefinition.DefaultHardwarePort, deviceDefinition.CanChangeHardwarePort, deviceDefinition.CanHttps,
                                deviceDefinition.DefaultHardwareHttpsPort, deviceDefinition.CanChangeHardwareHttpsPort,
                                deviceDefinition.DefaultHardwareRtspPort, deviceDefinition.canChangeRtspPort, deviceDefinition.DefaultAPI,
                                deviceDefinition.EnablePassword, deviceDefinition.DefaultUser, deviceDefinition.DefaultPassword, deviceDefinition.DefaultMediaID,
                                captureModeResolutionsQuad, supportedCamsModeQuad,
                                deviceDefinition.CanAudio, deviceDefinition.AudioCodecs, deviceDefinition.AudioDefaultBitrates,
                                deviceDefinition.DefaultAudioCodecIndex,
                                deviceDefinition.NoOfInputs, deviceDefinition.NoOfOutputs, deviceDefinition.NoOfRS232s,
                                defaultCaptureModeIndexQuad, false, false,
                                deviceDefinition.CanVirtualCamera, deviceDefinition.CanVirtualCameraCropping,
                                deviceDefinition.MaximumHardwareResolutionforVirtualCam,
                                deviceDefinition.CaptureModeResolutions,
                                deviceDefinition.DefaultCaptureModeIndex, deviceDefinition.NoOfVirtualCameras,
                                deviceDefinition.CanRotateMPEGImage, deviceDefinition.CanRotateJPEGImage, deviceDefinition.CanTimeshift,
                                deviceDefinition.IsDirty);
                            // Leaves only the inner switch. Control then reaches the outer break
                            // and drops to the newDevice check, which now finds the staged quad
                            // copy.
                            break;
                    }
                    // Reached after the inner switch whether or not entry 5 matched. An unmatched
                    // entry arrives here with newDevice still null and the suffix untouched.
                    break;

                // Listed so these types end in an explicit no-op: the definition and suffix stay
                // as passed in.
                case (EntityType)200905:
                // Shares the single break below with 200905.
                case (EntityType)200906:
                    // Leaving out both labels would not change the result. The outer switch has no
                    // default section, so an unlisted type also skips every branch and leaves both
                    // ref arguments alone.
                    break;

                // Both types share the same split of entry numbers: 1 to 4, then 5 and 6, then 7,
                // then everything else.
                case (EntityType)201200:
                // Because the label is stacked, neither type can be given a view the other lacks
                // unless the labels are split.
                case (EntityType)201201:
                    // This switch has a default section. Unlike the quad pair, every entry number
                    // here ends in a new deviceDefinition and a new suffix, unless the constructor
                    // throws.
                    switch (videoSourceEntryNr)
                    {                       
                        // Four stacked labels share one body, so the entry number survives only in
                        // the suffix.
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                            // Appends the bare entry number, so entry 3 yields " 3".
                            sourceNameExtention = " " + videoSourceEntryNr;  

                            IList<EntityType> newListDisplayModes1 = new List<EntityType>
                            {
                                (EntityType)211201,
                            };

                            // Placed in the later cams mode slot after the resolution list. The
                            // 180 and 360 views use 1 as well, while the fisheye fallback uses 0.
                            var supportedCamsModeFisheye1 = 1;
                            // Same positional default as on the quad view: index 0 makes 1024x768
                            // the default.
                            var defaultCaptureModeIndexFisheye1 = 0;
                            // New lists are built on every call, so this method never hands two
                            // adapted definitions the same resolution or display mode list.
                            var captureModeResolutionsFisheye1 = new List<CameraResolutionDefinition>
                            {
                                new CameraResolutionDefinition(new List<string>(), "",  "1024x768", 1024,  768),
                                new CameraResolutionDefinition(new List<string>(), "",  "640x480", 640,  480),
                                new CameraResolutionDefinition(new List<string>(), "",  "320x240", 320,  240),
                                new CameraResolutionDefinition(new List<string>(), "",  "160x120", 160,  120)
                            };

                            // Entries 1 to 4 share one definition and differ only in the suffix.
                            // The stream limit is forced to 1, while PTZ and the tampering and
                            // video loss flags are kept. No other view on this type pair keeps
                            // PTZ.
                            deviceDefinition = new DEVICE_DEFINITION(deviceDefinition.Type, deviceDefinition.Name,
                                deviceDefinition.Manufacturer, deviceDefinition.SupportedVersions, deviceDefinition.SupportedStreamingModes,
                                deviceDefinition.DefaultStreamingMode, 1, deviceDefinition.CanVBR,
                                deviceDefinition.CanVBRQuality, deviceDefinition.CanCBR, deviceDefinition.CanCBRQuality,
                                deviceDefinition.SupportedDisplayModes, deviceDefinition.SupportedRenderModes, deviceDefinition.NoOfCams, deviceDefinition.REType,
                                deviceDefinition.MaxFps, deviceDefinition.CanPTZ, deviceDefinition.CanColor, deviceDefinition.CanTimeDate,
                                deviceDefinition.CanTitle, newListDisplayModes1, deviceDefinition.SupportedCamsMode, deviceDefinition.DefaultHardwareHost,
                                deviceDefinition.DefaultHardwarePort, deviceDefinition.CanChangeHardwarePort, deviceDefinition.CanHttps,
                                deviceDefinition.DefaultHardwareHttpsPort, deviceDefinition.CanChangeHardwareHttpsPort,
                                deviceDefinition.DefaultHardwareRtspPort, deviceDefinition.canChangeRtspPort, deviceDefinition.DefaultAPI,
                                deviceDefinition.EnablePassword, deviceDefinition.DefaultUser, deviceDefinition.DefaultPassword, deviceDefinition.DefaultMediaID,
                                captureModeResolutionsFisheye1, supportedCamsModeFisheye1,
                                deviceDefinition.CanAudio, deviceDefinition.AudioCodecs, deviceDefinition.AudioDefaultBitrates,
                                deviceDefinition.DefaultAudioCodecIndex,
                                deviceDefinition.NoOfInputs, deviceDefinition.NoOfOutputs, deviceDefinition.NoOfRS232s,
                                defaultCaptureModeIndexFisheye1, deviceDefinition.CanDetectTampering, deviceDefinition.CanDetectVideoloss,
                                deviceDefinition.CanVirtualCamera, deviceDefinition.CanVirtualCameraCropping,
                                deviceDefinition.MaximumHardwareResolutionforVirtualCam, deviceDefinition.CaptureModeResolutions,
                                deviceDefinition.DefaultCaptureModeIndex, deviceDefinition.NoOfVirtualCameras,
                                deviceDefinition.CanRotateMPEGImage, deviceDefinition.CanRotateJPEGImage, deviceDefinition.CanTimeshift,
                                deviceDefinition.IsDirty);
                            // Ends entries 1 to 4. The outer break that follows leads to the
                            // newDevice check, which does nothing here because newDevice is still
                            // null.
                            break;

                        // Stacked with entry 6. The conditional expression below tells the two
                        // entries apart, and only in the suffix.
                        case 5:
                        case 6:
                            // Entry 5 gets suffix A and entry 6 gets suffix B. Both receive the
                            // same resolutions and display mode 211202, so only the name tells the
                            // two halves apart.
                            sourceNameExtention = videoSourceEntryNr == 5 ? " Panorama 180 A" : " Panorama 180 B";

                            // A one-entry list holding 211202, passed into the later display mode
                            // slot. The earlier slot keeps the incoming SupportedDisplayModes.
                            IList<EntityType> newListDisplayModes2 = new List<EntityType>
                            {
                                (EntityType)211202,
                            };

                            // Later cams mode slot, set to 1 as for the numbered views of this
                            // pair.
                            var supportedCamsModePanorama180 = 1;
                            // Index 0 selects the first resolution, which is 1024 pixels wide.
                            // With two entries, 0 and 1 are the only positions this list can
                            // serve.
                            var defaultCaptureModeIndexPanorama180 = 0;
                            // Both halves get the same two sizes. 1024x336 is 344,064 pixels and
                            // 640x208 is 133,120 pixels. The 360 view builds the same pair again
                            // as a separate list.
                            var captureModeResolutionsPanorama180 = new List<CameraResolutionDefinition>
                            {
                                new CameraResolutionDefinition(new List<string>(), "",  "1024x315", 1024,  336),
                                new CameraResolutionDefinition(new List<string>(), "",  "640x208", 640,  208)
                            };

                            // PTZ is forced off for both 180 degree halves, while the tampering
                            // and video loss flags are kept. The stream limit is forced to 1.
                            deviceDefinition = new DEVICE_DEFINITION(deviceDefinition.Type, deviceDefinition.Name,
                                deviceDefinition.Manufacturer, deviceDefinition.SupportedVersions, deviceDefinition.SupportedStreamingModes,
                                deviceDefinition.DefaultStreamingMode, 1, deviceDefinition.CanVBR,
                                deviceDefinition.CanVBRQuality, deviceDefinition.CanCBR, deviceDefinition.CanCBRQuality,
                                deviceDefinition.SupportedDisplayModes, deviceDefinition.SupportedRenderModes, deviceDefinition.NoOfCams, deviceDefinition.REType,
                                deviceDefinition.MaxFps,false, deviceDefinition.CanColor, deviceDefinition.CanTimeDate,
                                deviceDefinition.CanTitle, newListDisplayModes2, deviceDefinition.SupportedCamsMode, deviceDefinition.DefaultHardwareHost,
                                deviceDefinition.DefaultHardwarePort, deviceDefinition.CanChangeHardwarePort, deviceDefinition.CanHttps,
                                deviceDefinition.DefaultHardwareHttpsPort, deviceDefinition.CanChangeHardwareHttpsPort,
                                deviceDefinition.DefaultHardwareRtspPort, deviceDefinition.canChangeRtspPort, deviceDefinition.DefaultAPI,
                                deviceDefinition.EnablePassword, deviceDefinition.DefaultUser, deviceDefinition.DefaultPassword, deviceDefinition.DefaultMediaID,
                                captureModeResolutionsPanorama180, supportedCamsModePanorama180,
                                deviceDefinition.CanAudio, deviceDefinition.AudioCodecs, deviceDefinition.AudioDefaultBitrates,
                                deviceDefinition.DefaultAudioCodecIndex,
                                deviceDefinition.NoOfInputs, deviceDefinition.NoOfOutputs, deviceDefinition.NoOfRS232s,
                                defaultCaptureModeIndexPanorama180, deviceDefinition.CanDetectTampering, deviceDefinition.CanDetectVideoloss,
                                deviceDefinition.CanVirtualCamera, deviceDefinition.CanVirtualCameraCropping,
                                deviceDefinition.MaximumHardwareResolutionforVirtualCam, deviceDefinition.CaptureModeResolutions,
                                deviceDefinition.DefaultCaptureModeIndex, deviceDefinition.NoOfVirtualCameras,
                                deviceDefinition.CanRotateMPEGImage, deviceDefinition.CanRotateJPEGImage, deviceDefinition.CanTimeshift,
                                deviceDefinition.IsDirty);
                            // Ends the 180 degree case for both entry 5 and entry 6.
                            break;

                        // Only entry 7 reaches the 360 view. Entry 8 and above fall through to the
                        // fisheye default.
                        case 7:
                            // This suffix carries a leading and a trailing space, as the quad and
                            // fisheye suffixes do. The 180 suffixes have no trailing space.
                            sourceNameExtention = " Panorama 360 ";
                            // By entry range on this type pair, 211200 goes to the fisheye
                            // fallback, 211201 to entries 1 to 4, 211202 to the 180 halves and
                            // 211203 to this view.
                            IList<EntityType> newListDisplayModes3 = new List<EntityType>
                            {
                                (EntityType)211203
                            };

                            // Later cams mode slot, set to 1 to match the numbered and 180 views.
                            var supportedCamsModePanorama360 = 1;
                            // Index 0 makes 1024x336 the default, as on the 180 halves.
                            var defaultCaptureModeIndexPanorama360 = 0;
                            // These are the same two sizes as the 180 halves, but in a separate
                            // list instance. Adding to or removing from one view's list therefore
                            // leaves the other list as it was.
                            var captureModeResolutionsPanorama360 = new List<CameraResolutionDefinition>
                            {
                                new CameraResolutionDefinition(new List<string>(), "",  "1024x315", 1024,  336),
                                new CameraResolutionDefinition(new List<string>(), "",  "640x208", 640,  208)
                            };

                            // The 360 view turns off PTZ and both detection flags, which are the
                            // two false values after the capture mode index. The 180 degree views
                            // keep those flags.
                            deviceDefinition = new DEVICE_DEFINITION(deviceDefinition.Type, deviceDefinition.Name,
                                deviceDefinition.Manufacturer, deviceDefinition.SupportedVersions, deviceDefinition.SupportedStreamingModes,
                                deviceDefinition.DefaultStreamingMode, 1, deviceDefinition.CanVBR,
                                deviceDefinition.CanVBRQuality, deviceDefinition.CanCBR, deviceDefinition.CanCBRQuality,
                                deviceDefinition.SupportedDisplayModes, deviceDefinition.SupportedRenderModes, deviceDefinition.NoOfCams, deviceDefinition.REType,
                                deviceDefinition.MaxFps, false, deviceDefinition.CanColor, deviceDefinition.CanTimeDate,
                                deviceDefinition.CanTitle, newListDisplayModes3, deviceDefinition.SupportedCamsMode, deviceDefinition.DefaultHardwareHost,
                                deviceDefinition.DefaultHardwarePort, deviceDefinition.CanChangeHardwarePort, deviceDefinition.CanHttps,
                                deviceDefinition.DefaultHardwareHttpsPort, deviceDefinition.CanChangeHardwareHttpsPort,
                                deviceDefinition.DefaultHardwareRtspPort, deviceDefinition.canChangeRtspPort, deviceDefinition.DefaultAPI,
                                deviceDefinition.EnablePassword, deviceDefinition.DefaultUser, deviceDefinition.DefaultPassword, deviceDefinition.DefaultMediaID,
                                captureModeResolutionsPanorama360, supportedCamsModePanorama360,
                                deviceDefinition.CanAudio, deviceDefinition.AudioCodecs, deviceDefinition.AudioDefaultBitrates, deviceDefinition.DefaultAudioCodecIndex,
                                deviceDefinition.NoOfInputs, deviceDefinition.NoOfOutputs, deviceDefinition.NoOfRS232s,
                                defaultCaptureModeIndexPanorama360, false, false,
                                deviceDefinition.CanVirtualCamera, deviceDefinition.CanVirtualCameraCropping,
                                deviceDefinition.MaximumHardwareResolutionforVirtualCam, deviceDefinition.CaptureModeResolutions,
                                deviceDefinition.DefaultCaptureModeIndex, deviceDefinition.NoOfVirtualCameras,
                                deviceDefinition.CanRotateMPEGImage, deviceDefinition.CanRotateJPEGImage, deviceDefinition.CanTimeshift,
                                deviceDefinition.IsDirty);
                            // Ends the 360 view case.
                            break;

                        // Catches every entry number not matched above, including 0, negatives and
                        // anything above 7. These types therefore always leave with an adapted
                        // definition and a suffix. The stream limit is forced to 1 and PTZ is
                        // turned off, while the tampering and video loss flags are kept.
                        default:
                            // No entry number is appended. Two out-of-range entries on one device,
                            // such as 0 and 8, therefore get the identical suffix " Fisheye ".
                            sourceNameExtention = " Fisheye ";

                            // Passed into the later display mode slot, like the new list of every
                            // other view.
                            IList<EntityType> newListDisplayModes5 = new List<EntityType>
                            {
                                (EntityType)211200
                            };

                            // Set to 0 in the later cams mode slot, the same value the quad view
                            // uses. Entries 1 to 7 of this pair use 1.
                            var supportedCamsModeFisheye4 = 0;
                            // The default index is positional. Index 1 selects the second entry,
                            // so 1 MP (1024x1024) is the default rather than the first listed
                            // mode. Reordering the list changes that default, and shrinking it
                            // below two entries leaves the index pointing past its end.
                            var defaultCaptureModeIndexFisheye4 = 1;
                            // 4 MP is stored as 2144 wide and 1944 high, so it is not square,
                            // while 1 MP is 1024 by 1024. The labels carry no dimensions, so these
                            // numbers are the only record of the pixel sizes.
                            var captureModeResolutionsFisheye4 = new List<CameraResolutionDefinition>
                            {
                                new CameraResolutionDefinition(new List<string>(), "",  "4 MP", 2144, 1944),
                                new CameraResolutionDefinition(new List<string>(), "",  "1 MP", 1024,1024)
                            };

                            // The incoming frame rate and streaming modes pass through unchanged
                            // here. This differs from the 201202 fallback, which replaces both.
                            deviceDefinition = new DEVICE_DEFINITION(deviceDefinition.Type, deviceDefinition.Name,
                                deviceDefinition.Manufacturer, deviceDefinition.SupportedVersions, deviceDefinition.SupportedStreamingModes,
                                deviceDefinition.DefaultStreamingMode, 1, deviceDefinition.CanVBR,
                                deviceDefinition.CanVBRQuality, deviceDefinition.CanCBR, deviceDefinition.CanCBRQuality,
                                deviceDefinition.SupportedDisplayModes, deviceDefinition.SupportedRenderModes, deviceDefinition.NoOfCams, deviceDefinition.REType,
                                deviceDefinition.MaxFps, false, deviceDefinition.CanColor, deviceDefinition.CanTimeDate,
                                deviceDefinition.CanTitle, newListDisplayModes5, deviceDefinition.SupportedCamsMode, deviceDefinition.DefaultHardwareHost,
                                deviceDefinition.DefaultHardwarePort, deviceDefinition.CanChangeHardwarePort, deviceDefinition.CanHttps,
                                deviceDefinition.DefaultHardwareHttpsPort, deviceDefinition.CanChangeHardwareHttpsPort,
                                deviceDefinition.DefaultHardwareRtspPort, deviceDefinition.canChangeRtspPort, deviceDefinition.DefaultAPI,
                                deviceDefinition.EnablePassword, deviceDefinition.DefaultUser, deviceDefinition.DefaultPassword, deviceDefinition.DefaultMediaID,
                                captureModeResolutionsFisheye4, supportedCamsModeFisheye4,
                                deviceDefinition.CanAudio, deviceDefinition.AudioCodecs, deviceDefinition.AudioDefaultBitrates, deviceDefinition.DefaultAudioCodecIndex,
                                deviceDefinition.NoOfInputs, deviceDefinition.NoOfOutputs, deviceDefinition.NoOfRS232s,
                                defaultCaptureModeIndexFisheye4, deviceDefinition.CanDetectTampering, deviceDefinition.CanDetectVideoloss,
                                deviceDefinition.CanVirtualCamera, deviceDefinition.CanVirtualCameraCropping,
                                deviceDefinition.MaximumHardwareResolutionforVirtualCam, deviceDefinition.CaptureModeResolutions,
                                deviceDefinition.DefaultCaptureModeIndex, deviceDefinition.NoOfVirtualCameras,
                                deviceDefinition.CanRotateMPEGImage, deviceDefinition.CanRotateJPEGImage, deviceDefinition.CanTimeshift,
                                deviceDefinition.IsDirty);
                            // Ends the fallback, which handles every entry number the cases above
                            // did not claim.
                            break;
                    }
                    // Outer break for the 201200/201201 pair. Unless the constructor threw,
                    // deviceDefinition now holds a new instance and the suffix has been set.
                    break;

                // This type reuses the entry layout, suffixes, display modes and cams modes of the
                // pair above. It keeps the incoming stream limit for entries 1 to 7, and its
                // fisheye fallback sets its own streaming modes, frame rate and stream limit.
                case (EntityType)201202:
                    // This switch also has a default section, so every entry number for this type
                    // replaces deviceDefinition.
                    switch (videoSourceEntryNr)
                    {
                        // Entries 1 to 4 share one body, as on the pair above.
                        case 1:
                        case 2:
                        case 3:
                        case 4:
                            // The int is turned into text by string concatenation, so entry 1
                            // yields " 1".
                            sourceNameExtention = " " + videoSourceEntryNr;

                            // The same single 211201 display mode as the numbered views of the
                            // pair above, in a freshly created list.
                            IList<EntityType> newListDisplayModes1 = new List<EntityType>
                            {
                                (EntityType)211201,
                            };

                            // Later cams mode slot, set to 1.
                            var supportedCamsModeFisheye1 = 1;
                            // Index 0 makes 1024x768 the default, as on the pair above.
                            var defaultCaptureModeIndexFisheye1 = 0;
                            // Four sizes from 1024x768 down to 160x120. From 640x480 onward, each
                            // entry halves the width and height of the one before it.
                            var captureModeResolutionsFisheye1 = new List<CameraResolutionDefinition>
                            {
                                new CameraResolutionDefinition(new List<string>(), "",  "1024x768", 1024,  768),
                                new CameraResolutionDefinition(new List<string>(), "",  "640x480", 640,  480),
                                new CameraResolutionDefinition(new List<string>(), "",  "320x240", 320,  240),
                                new CameraResolutionDefinition(new List<string>(), "",  "160x120", 160,  120)
                            };

                            // Unlike the 201200/201201 pair, this type keeps the original stream
                            // limit for entries 1 to 4, both 180 degree panoramas and the 360
                            // view. Only its fisheye default changes it.
                            deviceDefinition = new DEVICE_DEFINITION(deviceDefinition.Type, deviceDefinition.Name,
                                deviceDefinition.Manufacturer, deviceDefinition.SupportedVersions, deviceDefinition.SupportedStreamingModes,
                                deviceDefinition.DefaultStreamingMode, deviceDefinition.MaxTotalNumberOfStreams, deviceDefinition.CanVBR,
                                deviceDefinition.CanVBRQuality, deviceDefinition.CanCBR, deviceDefinition.CanCBRQuality,
                                deviceDefinition.SupportedDisplayModes, deviceDefinition.SupportedRenderModes, deviceDefinition.NoOfCams, deviceDefinition.REType,
                                deviceDefinition.MaxFps, deviceDefinition.CanPTZ, deviceDefinition.CanColor, deviceDefinition.CanTimeDate,
                                deviceDefinition.CanTitle, newListDisplayModes1, deviceDefinition.SupportedCamsMode, deviceDefinition.DefaultHardwareHost,
                                deviceDefinition.DefaultHardwarePort, deviceDefinition.CanChangeHardwarePort, deviceDefinition.CanHttps,
                                deviceDefinition.DefaultHardwareHttpsPort, deviceDefinition.CanChangeHardwareHttpsPort,
                                deviceDefinition.DefaultHardwareRtspPort, deviceDefinition.canChangeRtspPort, deviceDefinition.DefaultAPI,
                                deviceDefinition.EnablePassword, deviceDefinition.DefaultUser, deviceDefinition.DefaultPassword, deviceDefinition.DefaultMediaID,
                                captureModeResolutionsFisheye1, supportedCamsModeFisheye1,
                                deviceDefinition.CanAudio, deviceDefinition.AudioCodecs, deviceDefinition.AudioDefaultBitrates,
                                deviceDefinition.DefaultAudioCodecIndex,
                                deviceDefinition.NoOfInputs, deviceDefinition.NoOfOutputs, deviceDefinition.NoOfRS232s,
                                defaultCaptureModeIndexFisheye1, deviceDefinition.CanDetectTampering, deviceDefinition.CanDetectVideoloss,
                                deviceDefinition.CanVirtualCamera, deviceDefinition.CanVirtualCameraCropping,
                                deviceDefinition.MaximumHardwareResolutionforVirtualCam, deviceDefinition.CaptureModeResolutions,
                                deviceDefinition.DefaultCaptureModeIndex, deviceDefinition.NoOfVirtualCameras,
                                deviceDefinition.CanRotateMPEGImage, deviceDefinition.CanRotateJPEGImage, deviceDefinition.CanTimeshift,
                                deviceDefinition.IsDirty);
                            // Ends entries 1 to 4 for this type.
                            break;

                        // As on the pair above, entries 5 and 6 share one body and differ only in
                        // the suffix.
                        case 5:
                        case 6:
                            // Any value other than 5 would give B, but only 5 and 6 can reach this
                            // line.
                            sourceNameExtention = videoSourceEntryNr == 5 ? " Panorama 180 A" : " Panorama 180 B";

                            // 211202 again marks the 180 degree views.
                            IList<EntityType> newListDisplayModes2 = new List<EntityType>
                            {
                                (EntityType)211202,
                            };

                            // Later cams mode slot, set to 1.
                            var supportedCamsModePanorama180 = 1;
                            // Index 0 makes 1024x336 the default.
                            var defaultCaptureModeIndexPanorama180 = 0;
                            // Same stored sizes as the 180 views of the pair above: 1024x336 and
                            // 640x208.
                            var captureModeResolutionsPanorama180 = new List<CameraResolutionDefinition>
                            {
                                new CameraResolutionDefinition(new List<string>(), "",  "1024x336", 1024,  336),
                                new CameraResolutionDefinition(new List<string>(), "",  "640x208", 640,  208)
                            };

                            // PTZ is off, while the tampering and video loss flags are taken from
                            // the incoming definition. IsDirty is also passed through as it came,
                            // so the copy reports the same value as the original.
                            deviceDefinition = new DEVICE_DEFINITION(deviceDefinition.Type, deviceDefinition.Name,
                                deviceDefinition.Manufacturer, deviceDefinition.SupportedVersions, deviceDefinition.SupportedStreamingModes,
                                deviceDefinition.DefaultStreamingMode, deviceDefinition.MaxTotalNumberOfStreams, deviceDefinition.CanVBR,
                                deviceDefinition.CanVBRQuality, deviceDefinition.CanCBR, deviceDefinition.CanCBRQuality,
                                deviceDefinition.SupportedDisplayModes, deviceDefinition.SupportedRenderModes, deviceDefinition.NoOfCams, deviceDefinition.REType,
                                deviceDefinition.MaxFps, false, deviceDefinition.CanColor, deviceDefinition.CanTimeDate,
                                deviceDefinition.CanTitle, newListDisplayModes2, deviceDefinition.SupportedCamsMode, deviceDefinition.DefaultHardwareHost,
                                deviceDefinition.DefaultHardwarePort, deviceDefinition.CanChangeHardwarePort, deviceDefinition.CanHttps,
                                deviceDefinition.DefaultHardwareHttpsPort, deviceDefinition.CanChangeHardwareHttpsPort,
                                deviceDefinition.DefaultHardwareRtspPort, deviceDefinition.canChangeRtspPort, deviceDefinition.DefaultAPI,
                                deviceDefinition.EnablePassword, deviceDefinition.DefaultUser, deviceDefinition.DefaultPassword, deviceDefinition.DefaultMediaID,
                                captureModeResolutionsPanorama180, supportedCamsModePanorama180,
                                deviceDefinition.CanAudio, deviceDefinition.AudioCodecs, deviceDefinition.AudioDefaultBitrates,
                                deviceDefinition.DefaultAudioCodecIndex,
                                deviceDefinition.NoOfInputs, deviceDefinition.NoOfOutputs, deviceDefinition.NoOfRS232s,
                                defaultCaptureModeIndexPanorama180, deviceDefinition.CanDetectTampering, deviceDefinition.CanDetectVideoloss,
                                deviceDefinition.CanVirtualCamera, deviceDefinition.CanVirtualCameraCropping,
                                deviceDefinition.MaximumHardwareResolutionforVirtualCam, deviceDefinition.CaptureModeResolutions,
                                deviceDefinition.DefaultCaptureModeIndex, deviceDefinition.NoOfVirtualCameras,
                                deviceDefinition.CanRotateMPEGImage, deviceDefinition.CanRotateJPEGImage, deviceDefinition.CanTimeshift,
                                deviceDefinition.IsDirty);
                            // Ends the 180 degree case for this type.
                            break;

                        // Only entry 7 reaches the 360 view. Higher numbers go to the fisheye
                        // default.
                        case 7:
                            // Same suffix, spaces included, as the 360 view of the pair above.
                            sourceNameExtention = " Panorama 360 ";
                            // 211203 again marks the 360 view.
                            IList<EntityType> newListDisplayModes3 = new List<EntityType>
                            {
                                (EntityType)211203
                            };

                            // Later cams mode slot, set to 1.
                            var supportedCamsModePanorama360 = 1;
                            // Index 0 makes 1024x336 the default.
                            var defaultCaptureModeIndexPanorama360 = 0;
                            // A fresh list holding the same two sizes as the 180 halves.
                            var captureModeResolutionsPanorama360 = new List<CameraResolutionDefinition>
                            {
                                new CameraResolutionDefinition(new List<string>(), "",  "1024x336", 1024,  336),
                                new CameraResolutionDefinition(new List<string>(), "",  "640x208", 640,  208)
                            };

                            // As on the other type pair, the 360 view turns off PTZ and both
                            // detection flags. The stream limit stays as it came in.
                            deviceDefinition = new DEVICE_DEFINITION(deviceDefinition.Type, deviceDefinition.Name,
                                deviceDefinition.Manufacturer, deviceDefinition.SupportedVersions, deviceDefinition.SupportedStreamingModes,
                                deviceDefinition.DefaultStreamingMode, deviceDefinition.MaxTotalNumberOfStreams, deviceDefinition.CanVBR,
                                deviceDefinition.CanVBRQuality, deviceDefinition.CanCBR, deviceDefinition.CanCBRQuality,
                                deviceDefinition.SupportedDisplayModes, deviceDefinition.SupportedRenderModes, deviceDefinition.NoOfCams, deviceDefinition.REType,
                                deviceDefinition.MaxFps, false, deviceDefinition.CanColor, deviceDefinition.CanTimeDate,
                                deviceDefinition.CanTitle, newListDisplayModes3, deviceDefinition.SupportedCamsMode, deviceDefinition.DefaultHardwareHost,
                                deviceDefinition.DefaultHardwarePort, deviceDefinition.CanChangeHardwarePort, deviceDefinition.CanHttps,
                                deviceDefinition.DefaultHardwareHttpsPort, deviceDefinition.CanChangeHardwareHttpsPort,
                                deviceDefinition.DefaultHardwareRtspPort, deviceDefinition.canChangeRtspPort, deviceDefinition.DefaultAPI,
                                deviceDefinition.EnablePassword, deviceDefinition.DefaultUser, deviceDefinition.DefaultPassword, deviceDefinition.DefaultMediaID,
                                captureModeResolutionsPanorama360, supportedCamsModePanorama360,
                                deviceDefinition.CanAudio, deviceDefinition.AudioCodecs, deviceDefinition.AudioDefaultBitrates, deviceDefinition.DefaultAudioCodecIndex,
                                deviceDefinition.NoOfInputs, deviceDefinition.NoOfOutputs, deviceDefinition.NoOfRS232s,
                                defaultCaptureModeIndexPanorama360, false, false,
                                deviceDefinition.CanVirtualCamera, deviceDefinition.CanVirtualCameraCropping,
                                deviceDefinition.MaximumHardwareResolutionforVirtualCam, deviceDefinition.CaptureModeResolutions,
                                deviceDefinition.DefaultCaptureModeIndex, deviceDefinition.NoOfVirtualCameras,
                                deviceDefinition.CanRotateMPEGImage, deviceDefinition.CanRotateJPEGImage, deviceDefinition.CanTimeshift,
                                deviceDefinition.IsDirty);
                            // Ends the 360 case for this type.
                            break;

                        // Every entry outside 1 to 7 lands here, including 0, negatives and
                        // numbers above 7. This type therefore also leaves each call with a new
                        // definition and a suffix, unless the constructor throws.
                        default:
                            // Same suffix as the other fisheye fallback, so out-of-range entries
                            // cannot be told apart by name.
                            sourceNameExtention = " Fisheye ";

                            // 211200 again marks the fisheye view.
                            IList<EntityType> newListDisplayModes5 = new List<EntityType>
                            {
                                (EntityType)211200
                            };

                            // Set to 0 in the later cams mode slot, as in the other fisheye
                            // fallback and the quad view.
                            var supportedCamsModeFisheye4 = 0;
                            // Same positional rule as on the 201200/201201 pair: index 1 makes 1
                            // MP the default.
                            var defaultCaptureModeIndexFisheye4 = 1;
                            // The 4 MP mode here is 2144x1944, which is 4,167,936 pixels. The 1 MP
                            // mode is 1024x1024, which is 1,048,576 pixels.
                            var captureModeResolutionsFisheye4 = new List<CameraResolutionDefinition>
                            {
                                new CameraResolutionDefinition(new List<string>(), "",  "4 MP", 2144, 1944),
                                new CameraResolutionDefinition(new List<string>(), "",  "1 MP", 1024,1024)
                            };

                            // JPEG and H.264
                            var newStreamingsMode = new List<StreamingModesDefinition> {
                                new StreamingModesDefinition( 
                                                         new List<TransmissionType> { TransmissionType.HTTP_Serverpush}, 
                                                         "image/jpeg",
                                                         12,
                                                         2                
                                                         ),
                                new StreamingModesDefinition( 
                                                           new List<TransmissionType> { TransmissionType.RTP_Over_RTSP_Over_TCP, TransmissionType.RTP_Over_UDP_Unicast}, 
                                                           "video/H.264",
                                                           2,
                                                           2                
                                                         )
                            };

                            // Fixed at 15 whatever the incoming MaxFps is, so a definition that
                            // arrives with 25 leaves with 15 for this view. The incoming
                            // DefaultStreamingMode still passes through unchanged beside the new
                            // two-entry streaming mode list.
                            var maxFps = 15;
                            // Passed as the stream limit below, not as the camera count. The
                            // fisheye view on this type therefore allows 2 streams, where the
                            // 201200/201201 fisheye view allows 1.
                            var noOfCams = 2;

                            // This is the only branch that replaces the streaming modes and the
                            // frame rate. The JPEG and H.264 modes built above take the
                            // SupportedStreamingModes slot, and maxFps takes the MaxFps slot.
                            // noOfCams takes the slot that the other branches fill with
                            // MaxTotalNumberOfStreams or 1. The NoOfCams slot further on still
                            // receives the original value.
                            deviceDefinition = new DEVICE_DEFINITION(deviceDefinition.Type, deviceDefinition.Name,
                                deviceDefinition.Manufacturer, deviceDefinition.SupportedVersions, newStreamingsMode,
                                deviceDefinition.DefaultStreamingMode, noOfCams, deviceDefinition.CanVBR,
                                deviceDefinition.CanVBRQuality, deviceDefinition.CanCBR, deviceDefinition.CanCBRQuality,
                                deviceDefinition.SupportedDisplayModes, deviceDefinition.SupportedRenderModes, deviceDefinition.NoOfCams, deviceDefinition.REType,
                                maxFps, false, deviceDefinition.CanColor, deviceDefinition.CanTimeDate,
                                deviceDefinition.CanTitle, newListDisplayModes5, deviceDefinition.SupportedCamsMode, deviceDefinition.DefaultHardwareHost,
                                deviceDefinition.DefaultHardwarePort, deviceDefinition.CanChangeHardwarePort, deviceDefinition.CanHttps,
                                deviceDefinition.DefaultHardwareHttpsPort, deviceDefinition.CanChangeHardwareHttpsPort,
                                deviceDefinition.DefaultHardwareRtspPort, deviceDefinition.canChangeRtspPort, deviceDefinition.DefaultAPI,
                                deviceDefinition.EnablePassword, deviceDefinition.DefaultUser, deviceDefinition.DefaultPassword, deviceDefinition.DefaultMediaID,
                                captureModeResolutionsFisheye4, supportedCamsModeFisheye4,
                                deviceDefinition.CanAudio, deviceDefinition.AudioCodecs, deviceDefinition.AudioDefaultBitrates, deviceDefinition.DefaultAudioCodecIndex,
                                deviceDefinition.NoOfInputs, deviceDefinition.NoOfOutputs, deviceDefinition.NoOfRS232s,
                                defaultCaptureModeIndexFisheye4, deviceDefinition.CanDetectTampering, deviceDefinition.CanDetectVideoloss,
                                deviceDefinition.CanVirtualCamera, deviceDefinition.CanVirtualCameraCropping,
                                deviceDefinition.MaximumHardwareResolutionforVirtualCam, deviceDefinition.CaptureModeResolutions,
                                deviceDefinition.DefaultCaptureModeIndex, deviceDefinition.NoOfVirtualCameras,
                                deviceDefinition.CanRotateMPEGImage, deviceDefinition.CanRotateJPEGImage, deviceDefinition.CanTimeshift,
                                deviceDefinition.IsDirty);
                            // Ends the 201202 fallback.
                            break;
                    }
                    // Last outer break. The newDevice check follows for every type, whether or not
                    // any branch ran.
                    break;
            }

            // Only the quad branch stages its copy in newDevice. Every other branch writes
            // deviceDefinition directly and leaves newDevice null, so this block runs for the quad
            // view alone. A branch that wrote deviceDefinition and also set newDevice would have
            // its direct write replaced here.
            if (newDevice != null)
            {
                // The caller's variable now refers to the quad copy. The instance it held before
                // is left unmodified, and any other reference to it still sees the original
                // values.
                deviceDefinition = newDevice;
            }
        }
    }
}
