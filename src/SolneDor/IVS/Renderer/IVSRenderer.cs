/*
 * Defines the codes, formats and data carriers used by the renderer, plus a wrapper that dewarps
 * fisheye frames through a native library. VivotekDewarping holds one native handle and one
 * FisheyeOption struct: UpdateWarpedImage copies an RGB32 frame into unmanaged memory and points
 * the options at the input and output buffers, the mouse handlers change scale, pitch, yaw or roll
 * and set the matching flag bits, and UpdateDewarpedImage sets the output region, sends the
 * options, dewarps one frame and copies the result into a managed array. The expected order is
 * construct, UpdateWarpedImage, any mouse calls, then UpdateDewarpedImage. The finalizer releases
 * the handle and both buffers. The remaining structs and enums only carry settings for graph
 * setup, export, tracking data and image effects.
 */
using log4net;
using SolneDor.IVS.Globals;
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SolneDor.IVS.Renderer
{
    #region Enums
    /// <summary>
    /// IV Error Codes
    /// This is usefull when we get a status back from deWarping. 
    /// Usually its an E_OK.
    /// Other important ones would be "Buffer not initialized" and
    /// "Source and destination memory points to the same address".
    /// </summary>
    public enum IVErrorCode
    {
        E_ERR_OK = 0,
        E_ERR_OUTOFMEMORY = 1,
        E_ERR_NOBUFFER = 2,
        E_ERR_VTYPEINVALID = 3,
        E_ERR_CPOSINVALID = 4,
        E_ERR_COLORINVALID = 5,
        E_ERR_IBUFINVALID = 6,
        E_ERR_OBUFINVALID = 7,
        E_ERR_INDEXINVALID = 8,
        E_ERR_NOTINITALIZED = 9,
        E_ERR_NOTPANOMORPH = 10,
    }

    /// <summary>
    /// Values run without gaps from 0 to 19, and each format has an _STD twin a fixed distance
    /// above it: 3 for the RGB and planar YUV groups, 4 for the packed YUV group.
    /// </summary>
    public enum IVColorFormat
    {
        E_RGB_16 = 0,
        E_RGB_24 = 1,
        E_RGB_32 = 2,
        E_RGB_16_STD = 3,
        E_RGB_24_STD = 4,
        E_RGB_32_STD = 5,
        E_YUV_YV12 = 6,
        E_YUV_IYUV = 7,
        E_YUV_I420 = 8,
        E_YUV_YV12_STD = 9,
        E_YUV_IYUV_STD = 10,
        E_YUV_I420_STD = 11,
        E_YUV_UYVY = 12,
        E_YUV_YUYV = 13,
        E_YUV_YVYU = 14,
        E_YUV_YUY2 = 15,
        E_YUV_UYVY_STD = 16,
        E_YUV_YUYV_STD = 17,
        E_YUV_YVYU_STD = 18,
        E_YUV_YUY2_STD = 19,
    }

    public enum IVCoordinates
    {
        E_COOR_ABSOLUTE = 0,
        E_COOR_RELATIVE = 1,
    }

    /// <summary>
    /// Codes of the video formats in byte 4 of a compressed frame's header, the same table
    /// DefaultServicePicture reads by number (008).
    /// </summary>
    public enum SolneDorMediaFormat
    {
        /// <summary>
        /// No member has the numbers 1 to 4, so a header byte holding one of them casts to an
        /// unnamed value and matches none of these names.
        /// </summary>
        MPEG4_SIMPLE_PROFILE = 0,
        MPEG4_ADVANCED_SIMPLE_PROFILE = 5,
        H264_HIGH_PROFILE = 6,
        MPEG4_SEEIT_PROFILE = 7,
        MPEG4_SEEIT_BP_PROFILE = 8,
    }

    /// <summary>
    /// VideoDestination and AudioDestination share the numbers 0 to 3, so a cast between them maps
    /// Screen to Speaker and the other names one to one.
    /// </summary>
    public enum VideoDestination
    {
        Screen = 0,
        NullRenderer = 1,
        RTSPFilter = 2,
        AVIFile = 3,
    }

    public enum AudioDestination
    {
        Speaker = 0,
        NullRenderer = 1,
        RTSPFilter = 2,
        AVIFile = 3,
    }

    /// <summary>
    /// Audio source used to initialize the audio filter graph.
    /// </summary>
    public enum AudioSource
    {
        /// <summary>
        /// Numbers are implicit, from 0 up to None at 8; inserting a member before None changes the
        /// number of every member after it.
        /// </summary>
        DefaultG711u_law,
        DefaultG726,
        DefaultAAC,
        DefaultPCM,
        DefaultG711A_law,
        DebugAxisLife,
        MS_ADPCM,
        IMA_ADPCM,
        None
    }

    #endregion Enums

    #region ErrorEventArgs
    /// <summary>
    /// Holds the Error given to the constructor; Result returns that same reference and nothing can
    /// replace it afterwards.
    /// </summary>
    public class ErrorEventArgs : System.EventArgs
    {
        private Error error;

        /// <summary>
        /// Error should be an object. eg. DeWarpError.
        /// </summary>
        /// <param name="error"></param>
        public ErrorEventArgs(Error error)
        {
            this.error = error;
        }

        /// <summary>
        /// Property call result.
        /// </summary>
        public Error Result
        {
            get { return error; }
        }
    }
    #endregion ErrorEventArgs

    #region Vivotek Dewarping Class
    public class VivotekDewarping
    {
        #region DLL Imports
        //compatible with SDK version 1.1.5.0

        [DllImport(DLLNAME)]
        public static extern int Fisheye_SetOption(IntPtr handle, ref FisheyeOption option);
        /// <summary>
        /// Takes the handle by ref, so the library can read and write the field passed in.
        /// </summary>
        [DllImport(DLLNAME)]
        public static extern int Fisheye_Release(ref IntPtr handle);

        [DllImport(DLLNAME)]
        public static extern int Fisheye_OneFrame(IntPtr handle);

        /// <summary>
        /// Writes the new native handle into the ref argument; the int is the version code the
        /// library is asked for.
        /// </summary>
        [DllImport(DLLNAME)]
        public static extern int Fisheye_Initial(ref IntPtr handle, int version);
        #endregion

        #region Structures & Enumerations


        public enum FisheyePixelFormat
        {
            FisheyePixelFormatYUV420P,
            FisheyePixelFormatRGB32
        }

        public enum FisheyeMountType
        {
            FE_MOUNT_WALL,
            FE_MOUNT_CEILING,
            FE_MOUNT_FLOOR
        }

        public enum FisheyeDewarpType
        {
            FE_DEWARP_RECTILINEAR,
            FE_DEWARP_FULLVIEWPANORAMA,
            FE_DEWARP_DUALVIEWPANORAMA
        }

        public struct FisheyePoint
        {
            public int X;
            public int Y;
        }

        public struct FisheyeRect
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        public struct FisheyePicture
        {
            public int Width;
            public int Height;
            public int Stride;
            public FisheyePixelFormat Pixelformat;
            public IntPtr Buffer;
        }

        /// <summary>
        /// Each flag is a single bit, so several options can be combined in Flags with | and sent
        /// in one Fisheye_SetOption call.
        /// </summary>
        public enum FisheyeOptionFlag
        {
            FE_OPTION_INIMAGEHEADER = 0x0001,
            FE_OPTION_INIMAGEBUFFER = 0x0002,
            FE_OPTION_OUTIMAGEHEADER = 0x0004,
            FE_OPTION_OUTIMAGEBUFFER = 0x0008,
            FE_OPTION_FOVCENTER = 0x0010,
            FE_OPTION_FOVRADIUS = 0x0020,
            FE_OPTION_MOUNTTYPE = 0x0040,
            FE_OPTION_DEWARPTYPE = 0x0080,
            FE_OPTION_YAW = 0x0100,
            FE_OPTION_PITCH = 0x0200,
            FE_OPTION_ROLL = 0x0400,
            FE_OPTION_SCALE = 0x0800,
            FE_OPTION_SCROLL = 0x1000,
            FE_OPTION_OUTROI = 0x2000
        }

        /// <summary>
        /// Passed by ref to native code, so the order and types of these fields, including the
        /// nested structs, set the memory layout the library reads; reordering them changes what it
        /// sees.
        /// </summary>
        public struct FisheyeOption
        {
            public int Flags;

            public FisheyePicture InVPicture;
            public FisheyePicture OutVPicture;

            public FisheyePoint FOVCenter;
            public int FOVRadius;

            public FisheyeMountType MountType;
            public FisheyeDewarpType DewarpingType;

            public int Yaw;
            public int Pitch;
            public int Roll;
            public int Scale;
            public int Scroll;

            public FisheyeRect OutRoi;
        }
        #endregion

        /// <summary>
        /// The library is loaded on the first native call, which the constructor makes, so building
        /// a VivotekDewarping needs this DLL present.
        /// </summary>
        private const string DLLNAME = "fisheyesw.dll";

        /// <summary>
        /// Zero until Fisheye_Initial writes a handle; every later native call uses this value as
        /// is.
        /// </summary>
        IntPtr DewarpingHandle = IntPtr.Zero;

        /// <summary>
        /// A mutable struct held in a field, so the handlers below change it in place and the
        /// changes persist until the next Fisheye_SetOption.
        /// </summary>
        FisheyeOption FisheyeOptions;

        public FisheyeMountType MountType;

        public int VideoWidth;
        public int VideoHeight;
        public int VideoStride;

        /// <summary>
        /// Both buffers are unmanaged memory owned by this object; they are freed when a larger
        /// frame arrives and in the finalizer, so copies of these pointers must not outlive those
        /// events.
        /// </summary>
        public IntPtr InputBuffer;
        public IntPtr OutputBuffer;

        /// <summary>
        /// Capacity of InputBuffer in bytes; the output buffer is allocated at twice this size.
        /// </summary>
        private int BufferSize;

        /// <summary>
        /// One logger shared by all instances; native failures are reported here rather than
        /// thrown.
        /// </summary>
        internal static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Packs the low byte of each argument with ch0 lowest, e.g. MakeFourCC(1, 2, 3, 4) gives
        /// 0x04030201.
        /// </summary>
        private static int MakeFourCC(int ch0, int ch1, int ch2, int ch3)
        {
            return ((byte)ch0 | ((byte)ch1 << 8) | ((byte)ch2 << 16) | ((byte)ch3 << 24));
        }

        /// <summary>
        /// Constructor called for each grabber. 
        /// </summary>
        /// <param name="mountType"></param>
        public VivotekDewarping(FisheyeMountType mountType)
        {
            int lFourCC = 0x30303031;
            int status = Fisheye_Initial(ref DewarpingHandle, lFourCC);
            // On a nonzero status only an error is logged; the object is still built and later
            // calls use whatever handle the field holds.
            if(status != 0)
            {
                log.Error("Error Initialising Vivotek Fisheye Dewarping");
            }

            MountType = mountType;

            FisheyeOptions.Scale = 100;
            // VideoWidth and VideoHeight are still 0 here, so the center and radius start at 0 and
            // the ROI at -1; UpdateWarpedImage and UpdateDewarpedImage set real values before any
            // frame is dewarped.
            FisheyeOptions.FOVCenter.X = VideoWidth >> 1;
            FisheyeOptions.FOVCenter.Y = VideoHeight >> 1;

            FisheyeOptions.FOVRadius = VideoHeight >> 1;
            FisheyeOptions.MountType = MountType;
            FisheyeOptions.DewarpingType = FisheyeDewarpType.FE_DEWARP_RECTILINEAR;

            FisheyeOptions.OutRoi.Left = 0;
            FisheyeOptions.OutRoi.Top = 0;
            FisheyeOptions.OutRoi.Right = VideoWidth - 1;
            FisheyeOptions.OutRoi.Bottom = VideoHeight - 1;

            // 0x20FF sets every flag from 0x0001 to 0x0080 plus 0x2000, the output ROI bit.
            FisheyeOptions.Flags = 0x20FF; // update image headers, buffers, fov, mount type, dewarp type and roi
        }

        /// <summary>
        /// Runs on the finalizer thread, so native cleanup happens only when the garbage collector
        /// collects the object.
        /// </summary>
        ~VivotekDewarping()
        {
            if(DewarpingHandle != IntPtr.Zero)
            {
                Fisheye_Release(ref DewarpingHandle);
            }
            Marshal.FreeCoTaskMem(InputBuffer);
            Marshal.FreeCoTaskMem(OutputBuffer);
        }

        /// <summary>
        /// Update unwarped image buffers
        /// </summary>
        /// <param name="videoWidth"></param>
        /// <param name="videoHeight"></param>
        /// <param name="videoStride"></param>
        /// <param name="image"></param>
        public void UpdateWarpedImage(int videoWidth, int videoHeight, int videoStride, byte[] image)
        {
            VideoWidth = videoWidth;
            VideoHeight = videoHeight;
            VideoStride = videoStride;

            // The buffers are allocated on the first call and again whenever a frame needs more
            // memory than the current buffers hold.
            if(InputBuffer == IntPtr.Zero || VideoWidth * VideoHeight * 4 > BufferSize)
            {
                Marshal.FreeCoTaskMem(InputBuffer);
                Marshal.FreeCoTaskMem(OutputBuffer);
                OutputBuffer = IntPtr.Zero;
                // Four bytes per RGB32 pixel: an 800 x 480 frame needs 1,536,000 bytes. Smaller
                // frames keep the larger buffers.
                BufferSize = VideoWidth * VideoHeight * 4;
                InputBuffer = Marshal.AllocCoTaskMem(BufferSize);
            }
            // The image array must hold at least width * height * 4 bytes; the stride does not
            // enter the byte count.
            Marshal.Copy(image, 0, InputBuffer, VideoWidth * VideoHeight * 4);

            if(OutputBuffer == IntPtr.Zero)
            {
                // OutputBuffer is set to zero when the input is reallocated, so it is reallocated
                // with it at twice the input size, e.g. 3,072,000 bytes for 800 x 480.
                OutputBuffer = Marshal.AllocCoTaskMem(VideoWidth * VideoHeight * 4 * 2);
            }

            // The field of view is centered on the frame with a radius of half its height: for 800
            // x 480 the center is (400, 240) and the radius 240.
            FisheyeOptions.FOVCenter.X = VideoWidth >> 1;
            FisheyeOptions.FOVCenter.Y = VideoHeight >> 1;

            FisheyeOptions.FOVRadius = VideoHeight >> 1;

            FisheyeOptions.InVPicture.Width = VideoWidth;
            FisheyeOptions.InVPicture.Height = VideoHeight;
            FisheyeOptions.InVPicture.Stride = VideoStride;
            // RGB32 matches the four bytes per pixel used for the buffer sizes above; input and
            // output share width, height and stride.
            FisheyeOptions.InVPicture.Pixelformat = FisheyePixelFormat.FisheyePixelFormatRGB32;
            FisheyeOptions.InVPicture.Buffer = InputBuffer;

            FisheyeOptions.OutVPicture.Width = VideoWidth;
            FisheyeOptions.OutVPicture.Height = VideoHeight;
            FisheyeOptions.OutVPicture.Stride = VideoStride;
            FisheyeOptions.OutVPicture.Pixelformat = FisheyePixelFormat.FisheyePixelFormatRGB32;
            FisheyeOptions.OutVPicture.Buffer = OutputBuffer;
        }

        /// <summary>
        /// Allow Zoom In Out with the mouse wheel
        /// </summary>
        /// <param name="e"></param>
        public void dewarping_MouseWheel(MouseEventArgs e)
        {
            // Flags is not cleared, so options still pending are applied together with the
            // scale change by the next Fisheye_SetOption.
            // Each event moves Scale by exactly one, whatever the size of Delta. A Delta of zero
            // counts as zoom out. Scale starts at 100.
            if(e.Delta > 0)
            {
                FisheyeOptions.Scale++;
                FisheyeOptions.Flags |= (int)FisheyeOptionFlag.FE_OPTION_SCALE;
            }
            else
            {
                FisheyeOptions.Scale--;
                FisheyeOptions.Flags |= (int)FisheyeOptionFlag.FE_OPTION_SCALE;
            }
        }

        /// <summary>
        /// We can do Relative Pan and Tilth using the Vivotek Fisheye Library
        /// </summary>
        /// <param name="e"></param>
        public void dewarping_RelativePT(MouseEventArgs e)
        {
            // The mouse coordinates are taken as the angles themselves, so each call replaces the
            // previous value instead of adding to it.
            FisheyeOptions.Pitch = e.Y;
            FisheyeOptions.Flags |= (int)FisheyeOptionFlag.FE_OPTION_PITCH;

            // With a wall mount the horizontal position drives yaw; with a ceiling or floor mount
            // it drives roll.
            if(MountType == FisheyeMountType.FE_MOUNT_WALL)
            {
                FisheyeOptions.Yaw = e.X;
                FisheyeOptions.Flags |= (int)FisheyeOptionFlag.FE_OPTION_YAW;
            }
            else
            {
                FisheyeOptions.Roll = e.X;
                FisheyeOptions.Flags |= (int)FisheyeOptionFlag.FE_OPTION_ROLL;
            }
        }

        /// <summary>
        /// This dll will work with UInt on and off VIVOTEK cameras
        /// The max resolution it could warp is 800 x 480
        /// The dll version is 1.1.5
        /// </summary>
        /// <param name="targetWidth"></param>
        /// <param name="targetHeight"></param>
        /// <returns></returns>
        public byte[] UpdateDewarpedImage(int targetWidth, int targetHeight)
        {
            byte[] Output = null;

            // update output region size
            FisheyeOptions.OutRoi.Left = 0;
            FisheyeOptions.OutRoi.Top = 0;
            // The region is inclusive, so a 640 x 360 target gives Right 639 and Bottom 359.
            FisheyeOptions.OutRoi.Right = targetWidth - 1;
            FisheyeOptions.OutRoi.Bottom = targetHeight - 1;
            FisheyeOptions.Flags |= (int)FisheyeOptionFlag.FE_OPTION_OUTROI;

            // update dewarping options
            int status = Fisheye_SetOption(DewarpingHandle, ref FisheyeOptions);
            // Flags is never cleared after a send, so every bit set so far is sent again on each
            // call. A failure here returns null without dewarping.
            if(status != 0)
            {
                log.Error("Error Seeting Options on Vivotek Fisheye Dewarping");
                return null;
            }

            // do dewarping
            status = Fisheye_OneFrame(DewarpingHandle);
            // Requires UpdateWarpedImage to have run, since the options must point at allocated
            // input and output buffers.
            if(status != 0)
            {
                log.Error("Error Dewarping Frame in Vivotek Fisheye Dewarping");
                return null;
            }

            // fetch dewarped image from deWarp library
            Output = new byte[(VideoWidth * VideoHeight) * 4];
            // The copy length comes from the last input frame's width and height, not from the
            // target size, e.g. 800 x 480 always yields 1,536,000 bytes.
            Marshal.Copy(OutputBuffer, Output, 0, Output.Length);
            return Output;
        }
    }
    #endregion

    #region SolneDor Structures
    /// <summary>
    /// A video buffer of the panomorph dewarping SDK (DotNetIMV1Wrapper): its size, the part of
    /// it in use and its pixels.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public unsafe class ImmerVisionVideo_Buffer
    {
        /// <summary>
        /// Sequential layout with Pack = 1 puts the six uints and the pointer back to back with no
        /// padding. Being a class, it is marshaled by reference.
        /// </summary>
        public uint width;
        public uint height;
        public uint frameX;
        public uint frameY;
        public uint frameWidth;
        public uint frameHeight;
        /// <summary>
        /// A raw pointer to the pixels, so this type compiles only with unsafe code enabled; the
        /// memory it points to is not tracked by the garbage collector.
        /// </summary>
        public void* data;
    }

    public struct AdditionalVideoGraphSetupData
    {
        /// <summary>
        /// Carries the source and the sample size for setting up a video graph; all three fields
        /// are read as given.
        /// </summary>
        public VideoSource myVideoSource;
        public int samplewidth;
        public int sampleheight;
    }

    public struct AudioGraphSetupData
    {
        public string sPath;
        /// <summary>
        /// Selects one AudioSource member, from the G.711, G.726, AAC, PCM and ADPCM defaults to
        /// None.
        /// </summary>
        public AudioSource myAudioSource;
        public AudioDestination myAudioDestination;
        public bool UseSampleGrabber;
        public int MyGraphNumber;
        public bool IsArchiveAudio;
        public short Bitrate;
        public short AudioSourceFilterBufferSize;
    }

    public struct ExportVideoSetupData
    {
        /// <summary>
        /// Both setup structs are nested by value, so copying an ExportVideoSetupData copies both
        /// sets of settings.
        /// </summary>
        public VideoGraphSetupData VideoGraphSetupData;
        public AudioGraphSetupData AudioGraphSetupData;
        public string ExportFilename;
        public string Soundtrack;
        public string Encoder;
        public string CamName;
        public bool WithAudio;
        public bool DrawTimeCode;
        public bool OnlyIFrames;
        public bool ScaleExport;
        public int NewHeight;
        public int NewWidth;
        public IntPtr ConfigWindow;
        public bool ExportAviFile;
        public long FirstFrameTimeStamp;
        public int ExportFps;
        public bool ZipFile;
        public string ContainerFormat;
    }

    public struct SolneDorTrackingData
    {
        /// <summary>
        /// An array is a reference, so copies of this struct share the same tracking bytes.
        /// </summary>
        public byte[] TrackingData;
        public long TimeStamp;
        public int FrameType;
    }

    /// <summary>
    /// Each member is a distinct power of two, so effects combine with |, e.g. FlipVertical |
    /// Rotate90 is 5.
    /// </summary>
    [Flags]
    public enum ImageEffectsFlags
    {
        None = 0,
        FlipVertical = 1,
        FlipHorizontal = 2,
        Rotate90 = 4,
        Rotate180 = 8,
        Rotate270 = 16,
        /// <summary>
        /// No member uses 32; the bits jump from Rotate270 at 16 to 64.
        /// </summary>
        PrivacyMaskStaticMode = 64,
        PrivacyMaskMovingObjects = 128,
        PrivavyMaskOfficeMode = 256,
        DeInterlace = 512,
        TrackinData = 1024,
        ShowRules = 2048,
        ShowClassification = 4096,
        ShowCounts = 8192,
        ShowSymbolic = 16384,
        LifeTimeLineEnable = 32768,
        NoMoreCampraxis = 65536,
        MouseCapture = 131072,
        TimeStampCapture = 262144

    }
    #endregion


}
