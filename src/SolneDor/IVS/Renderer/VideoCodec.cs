/*
 * Collects fixed GUID constants: media subtypes for incoming video and for encoder selection, and
 * setting identifiers for two decoder modules. The values are only declared here; nothing in this
 * file reads them. Several values appear in more than one class, so changing one copy leaves the
 * others as they were.
 */
using System;
using System.Runtime.InteropServices;
using DirectShowLib;
using System.Reflection;

namespace SolneDor.IVS.Renderer
{
	/// <summary>
	/// Subtype identifiers for incoming video; MJPEG and BITMAP come from the DirectShowLib
	/// MediaSubType table, while the others are built here.
	/// </summary>
	public class VideoCodec
	{
        public static Guid MJPEG = MediaSubType.MJPG;
		public static Guid BITMAP = MediaSubType.RGB24;
        /// <summary>
        /// These share every field but the first 32-bit one with each other, following the layout
        /// DirectShow uses for subtypes formed from a four-character code.
        /// </summary>
        public static Guid MPEG4_DX50 = new Guid(0x30355844, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xaa, 0x00, 0x38, 0x9b, 0x71);
        public static Guid MPEG4_XVID = new Guid(0x44495658, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xaa, 0x00, 0x38, 0x9b, 0x71);
        public static Guid MPEG4_MP4V = new Guid(0x5634504D, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xaa, 0x00, 0x38, 0x9b, 0x71);
        public static Guid MPEG4_MS = new Guid(0x3447504D, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xaa, 0x00, 0x38, 0x9b, 0x71);
        public static Guid H263 = new Guid(0x33363268, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xaa, 0x00, 0x38, 0x9b, 0x71);
        public static Guid H264 = new Guid(0x34363248, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xAA, 0x00, 0x38, 0x9B, 0x71);
        public static Guid MXPG = new Guid(0x4750584D, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xAA, 0x00, 0x38, 0x9B, 0x71);
	}

    /// <summary>
    /// Subtypes that select an output encoding; MJPEG, MPEG4_DX50 and MPEG4_XVID repeat the
    /// VideoCodec values, and the remaining entries use the same fixed layout.
    /// </summary>
    public class EncoderFormat
    {
        public static Guid MJPEG = MediaSubType.MJPG;
        public static Guid MPEG4_DX50 = new Guid(0x30355844, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xaa, 0x00, 0x38, 0x9b, 0x71);
        public static Guid MPEG4_XVID = new Guid(0x44495658, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xaa, 0x00, 0x38, 0x9b, 0x71);
        public static Guid MPEG4_DIVX = new Guid(0x58564944, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xaa, 0x00, 0x38, 0x9b, 0x71);
        public static Guid MicrosoftVideo1 = new Guid(0x4D415243, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xAA, 0x00, 0x38, 0x9B, 0x71);
        public static Guid Cinepak = new Guid(0x64697663, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xAA, 0x00, 0x38, 0x9B, 0x71);
        public static Guid DVEncoder = new Guid(0x64737664, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xAA, 0x00, 0x38, 0x9B, 0x71);
        /// <summary>
        /// Holds the same value as VideoCodec.MPEG4_MP4V; the hex literals differ only in letter
        /// case.
        /// </summary>
        public static Guid ffdShowEncoder = new Guid(0x5634504d, 0x0000, 0x0010, 0x80, 0x00, 0x00, 0xAA, 0x00, 0x38, 0x9B, 0x71);
    }

    /// <summary>
    /// Setting identifiers held as Guid keys for the H.264 holder. Several match an entry in the
    /// MPEG-4 class below: quality, deinterlace, error concealment, on-screen display, frames
    /// displayed or decoded, frames skipped, picture capture and stream order.
    /// </summary>
    public class MainConceptH264ModuleConfig
    {
        /// <summary>
        /// Module decoder settings
        /// </summary>
        public static Guid EMC_Qualitiy = new Guid("9CF1A330-E72B-4a6d-BBE8-199595944546"); 
        public static Guid EH264VD_ErrorResilience = new Guid("23E71B01-F642-4a66-8C90-9749A5C094A4");
        public static Guid EH264VD_Deblock = new Guid("8DE7DD1D-F577-4531-ABCD-F15BF5F0CCF7");
        /// <summary>
        /// EMC_Qualitiy, this entry, EH264VD_HQUpsample and EH264VD_DoubleRate differ only in the
        /// last hex digit of their first group.
        /// </summary>
        public static Guid EH264VD_Deinterlace = new Guid("9CF1A332-E72B-4a6d-BBE8-199595944546");
        /// <summary>
        /// Same value as EM4VD_IDCTPrecision in the MPEG-4 class, although the names differ.
        /// </summary>
        public static Guid EH264VD_HQUpsample = new Guid("9CF1A333-E72B-4a6d-BBE8-199595944546");
        public static Guid EH264VD_DoubleRate = new Guid("9CF1A339-E72B-4a6d-BBE8-199595944546");
        public static Guid EH264VD_FieldsReordering = new Guid("9951682E-0F78-4924-92A4-BD7BFBA30063");
        public static Guid EH264VD_FieldsReorderingCondition = new Guid("8AE4A3D8-240B-427d-B845-5474965CBB48");        
        public static Guid EH264VD_MediaTimeStart_Readonly = new Guid("3903A73E-6A89-4e09-8E9F-95E8A56F614D");
        public static Guid EH264VD_MediaTimeStop_Readonly = new Guid("BCF5D243-B80E-400a-9B60-035A1D3E5C38");
        /// <summary>
        /// Holds the same value as EMC_FramesDecoded in the MPEG-4 class.
        /// </summary>
        public static Guid EH264VD_FramesDisplayed_Readonly = new Guid("575BA759-6F13-4a84-A126-005A5523D203");
        public static Guid EH264VD_FramesSkipped_Readonly = new Guid("592A9FAB-CBF8-4592-A0B2-21D0C79DACE4");
        public static Guid EH264VD_OSD = new Guid("F5C51906-ED89-4c6e-9C37-A5CCB34F5389");
        public static Guid EH264VD_SYNCHRONIZING = new Guid("24F62768-7740-437f-9651-9ED347C0CAD6");
        public static Guid EH264VD_FormatVideoInfo = new Guid("110272F6-DA17-4162-B6BA-866CC5CB6889");
        public static Guid EMC_ErrorConcealment = new Guid("BB8F00E9-655B-47c4-966A-A4B4BBF8D2D2");
        public static Guid EMC_MultiThread = new Guid("0612C1C6-DEF7-4d01-A0DA-90F426F9B312");        
        public static Guid EH264VD_RateMode = new Guid("AF65371F-7E7D-40a4-A1BA-AAFD10090ACD");
        public static Guid EH264VD_FrameRate = new Guid("1959B33C-DB92-47ec-B466-6308D9FBC081");
        /// <summary>
        /// Enables the low-latency mode
        /// </summary>
        public static Guid EH264VD_LowLatency = new Guid("4B5E5B27-8D3F-492a-8B28-1265E7E5CE51");
        /// <summary>
        /// currently not used
        /// </summary>
        public static Guid EH264VD_StreamOrder = new Guid("938C1C39-2D34-4ee5-9789-E67C0D1ADD40"); 
        /// <summary>
        /// -1, 0 = automatic, 1, 2
        /// </summary>
        public static Guid EMC_NumThreads = new Guid("39108716-B2F5-491c-9E9B-C2ABF38475B4");
        /// <summary>
        /// use value 0 or 1, else no picture
        /// </summary>
        public static Guid EH264VD_MotionVectorsPrecision = new Guid("0CDEC584-A8E0-45d2-AA35-72F65837DF29");
        /// <summary>
        /// currently not used
        /// </summary>
        public static Guid EH264VD_IsSVCContent = new Guid("3A8CEAE2-EA5D-4010-B8D6-04ECA01DFBA3");
        /// <summary>
        /// currently not used
        /// </summary>
        public static Guid EH264VD_ReallocationOfOutputBuffer = new Guid("69F3278F-5643-4d25-92E1-92E13980BEE7");
        public static Guid EH264VD_MediaTimeMode = new Guid(" 92B8B412-2FA6-4cda-8153-0F1150CD3AC3");
        /// <summary>
        /// Use this value to enable hardware-accelerated decoding
        /// </summary>
        public static Guid MC_HardwareAcceleration = new Guid("BA6DDF74-5F8A-4bdc-88BB-A2563314BC3E");
        /// <summary>
        /// Returns current hardware-accelerated decoding state
        /// </summary>
        public static Guid MC_HardwareAccelerationState = new Guid("D035CBA4-15C2-490f-B694-C15D77A4B788");
        /// <summary>
        /// Use this value to trigger capture of a snapshot of a current picture coming out of decoder
        /// </summary>
        public static Guid MC_CapturePicture = new Guid("6118A160-0FF0-43c8-94E4-345AC9E9F362");
        /// <summary>
        /// Use this value to set the size of output queue in decoder (more than 2 makes no sense for real-time processing)
        /// </summary>
        public static Guid MC_OutputQueue = new Guid("0C58E5D5-B706-4724-8F00-43C65773F75D");
    }

    /// <summary>
    /// Setting identifiers for the MPEG-4 holder; some strings use a different letter case from
    /// their H.264 twins, but they parse to equal values.
    /// </summary>
    public class MainConceptMPEG4ModuleConfig
    {
        /// <summary>
        /// EMC_Brightness, EMC_Quality, EMC_PostProcess, EMC_Deinterlace and EM4VD_IDCTPrecision
        /// share their last four groups and differ only in the first group.
        /// </summary>
        public static Guid EMC_Brightness           = new Guid("9CF1A336-E72B-4A6D-BBE8-199595944546"); 
        public static Guid EMC_Contrast             = new Guid("23E2776D-3BB5-4AA5-9563-4DBE5AF9539E"); 
        public static Guid EMC_ErrorConcealment     = new Guid("BB8F00E9-655B-47C4-966A-A4B4BBF8D2D2"); 
        public static Guid EMC_Quality              = new Guid("9CF1A330-E72B-4A6D-BBE8-199595944546"); 
        public static Guid EMC_PostProcess          = new Guid("9CF1A334-E72B-4A6D-BBE8-199595944546");
        /// <summary>
        /// Distinct from the H.264 deblock entry; brightness, contrast, post-processing and
        /// whole-frame entries also have no H.264 counterpart.
        /// </summary>
        public static Guid EM4VD_DeblockStrength    = new Guid("6961D126-9D2C-4dcf-978A-35F3DED742EC");
        public static Guid EMC_OSD                  = new Guid("F5C51906-ED89-4C6E-9C37-A5CCB34F5389"); 
        public static Guid EMC_Deinterlace          = new Guid("9CF1A332-E72B-4A6D-BBE8-199595944546");
        public static Guid EM4VD_IDCTPrecision      = new Guid("9CF1A333-E72B-4a6d-BBE8-199595944546");
        public static Guid EMC_FramesDecoded        = new Guid("575BA759-6F13-4a84-A126-005A5523D203");
        public static Guid EMC_FramesSkipped        = new Guid("592A9FAB-CBF8-4592-A0B2-21D0C79DACE4");
        public static Guid EMC_CapturePicture       = new Guid("6118A160-0FF0-43c8-94E4-345AC9E9F362");
        public static Guid EMC_WholeFramePerSample  = new Guid("2F9C2BA1-39F8-4ae7-BC94-46D26A948FF2");
        public static Guid EMC_StreamOrder          = new Guid("938C1C39-2D34-4ee5-9789-E67C0D1ADD40");
    }
}
