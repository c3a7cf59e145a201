using System;
using System.Collections.Generic;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// The device and camera tables of DEFINITIONS, in their plainest form: the types a small
    /// installation serves (a four channel video server with inputs and outputs, a network camera
    /// and a PTZ dome, each also as a device of its own).
    /// </summary>
    public partial class DEFINITIONS
    {
        private static readonly List<StreamingModesDefinition> _jpegAndH264 = new List<StreamingModesDefinition>
        {
            new StreamingModesDefinition(new List<TransmissionType> { TransmissionType.HTTP_Serverpush }, STREAMING_MODE.MJPEG, 25, 4),
            new StreamingModesDefinition(new List<TransmissionType> { TransmissionType.RTP_Over_RTSP_Over_TCP, TransmissionType.RTP_Over_UDP_Unicast }, STREAMING_MODE.H264, 25, 2),
        };

        private static List<CameraResolutionDefinition> resolutions()
        {
            return new List<CameraResolutionDefinition>
            {
                new CameraResolutionDefinition(new List<string>(), "1280x720", "1280x720 (16:9)", 1280, 720),
                new CameraResolutionDefinition(new List<string>(), "640x480", "640x480 (4:3)", 640, 480),
                new CameraResolutionDefinition(new List<string>(), "320x240", "320x240 (4:3)", 320, 240),
            };
        }

        private static DEVICE_DEFINITION device(EntityType type, string name, string manufacturer, string api,
            int nrCams, bool canPTZ, IList<EntityType> camTypes, int nrInputs, int nrOutputs)
        {
            return new DEVICE_DEFINITION(type, name, manufacturer,
                new List<string> { api },
                _jpegAndH264, STREAMING_MODE.MJPEG,
                nrCams * 2, true, true, true, true,
                new List<string> { DISPLAY_MODE.FILL_CONTAINER, DISPLAY_MODE.AUTO },
                new List<RenderModeType> { RenderModeType.HighQuality, RenderModeType.HighSpeed },
                nrCams, 0, 25,
                canPTZ, true, true, true,
                camTypes, 0,
                "", 80, true,
                true, 443, true,
                554, true,
                api,
                true, "", "",
                BlobID.VideoServerDigital,
                resolutions(), 1,
                false, new List<string>(), new List<int>(), 0,
                nrInputs, nrOutputs, 0,
                0,
                false, false,
                false, false);
        }

        public static readonly IList<DEVICE_DEFINITION> Devices = new List<DEVICE_DEFINITION>
        {
            device(EntityType.VideoServer_AXIS, "AXIS video server", "AXIS", API_STRINGS.AXIS_API_2,
                4, true, new List<EntityType> { EntityType.VideoSource_AXIS_211, EntityType.VideoSource_AXIS_213 }, 4, 4),
            device(EntityType.VideoServer_AXIS_211, "AXIS 211", "AXIS", API_STRINGS.AXIS_API_2,
                1, false, new List<EntityType> { EntityType.VideoSource_AXIS_211 }, 1, 1),
            device(EntityType.VideoServer_AXIS_213, "AXIS 213", "AXIS", API_STRINGS.AXIS_API_2,
                1, true, new List<EntityType> { EntityType.VideoSource_AXIS_213 }, 1, 1),
        };

        private static readonly VsFeatures _fixed = new VsFeatures();
        private static readonly VsFeatures _ptz = new VsFeatures(true, true, true, true, true, true, true, true, true,
            true, true, true, true, false, true,
            -180000, 180000, 0, 90000, 0, 100000, 0, 100000,
            -100, 100, 1);

        public static readonly IList<VIDEO_CAMERA_DEFINITION> VideoCameras = new List<VIDEO_CAMERA_DEFINITION>
        {
            new VIDEO_CAMERA_DEFINITION(EntityType.VideoSource_AXIS_211, BlobID.VideoSourceDigital, "AXIS 211", _fixed, DISPLAY_MODE.FILL_CONTAINER, false),
            new VIDEO_CAMERA_DEFINITION(EntityType.VideoSource_AXIS_213, BlobID.VideoSourcePTZ, "AXIS 213", _ptz, DISPLAY_MODE.AUTO, true),
        };

        /// <summary>
        /// The definition of a device type, or null for a type not in the table.
        /// </summary>
        public static DEVICE_DEFINITION GetDeviceDefinition(EntityType type)
        {
            foreach (DEVICE_DEFINITION d in Devices)
            {
                if (d.Type == type)
                {
                    return d;
                }
            }
            return null;
        }

        /// <summary>
        /// The definition of a camera type, or null for a type not in the table.
        /// </summary>
        public static VIDEO_CAMERA_DEFINITION GetVideoCameraDefinition(EntityType type)
        {
            foreach (VIDEO_CAMERA_DEFINITION d in VideoCameras)
            {
                if (d.Type == type)
                {
                    return d;
                }
            }
            return null;
        }
    }
}
