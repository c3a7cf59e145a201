/*
 * Works out which video stream settings a Sanyo camera accepts by asking the native
 * SanyoCamUtil.dll library, then translates its answer into the program's StreamingModeSetting
 * lists. VideoProfile objects are converted into the library's ST_STREAM_SETTING layout (codec,
 * resolution index, frame-rate index and display mode) and passed to GetStreamLimit through
 * CamUtilWrapper. The ST_STREAM_LIMIT counts that come back are expanded into resolutions with
 * allowed frame rates, using the constant tables. GetSettings picks which requests to send based
 * on the stream being configured, and merges several answers with union or intersect.
 * CheckSettings builds on GetSettings to snap a lone base profile's frame rates to allowed values.
 * The model code and TV format fixed in the constructor go into every request.
 */
namespace SolneDor.IVS.Globals
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Text;

    /// <summary>
    /// Implements IStreamChecker for the Sanyo entity types. An instance is bound to one entity
    /// type at construction and keeps no other state between calls.
    /// </summary>
    class SanyoStreamChecker : IStreamChecker
    {
        #region Sanyo Constants

        /// <summary>
        /// Holds the native library's constants and lookup tables. The array positions in the
        /// frame-rate and resolution tables are the index numbers exchanged with the library.
        /// </summary>
        private static class SanyoConstants
        {
            internal const int MAX_STRLEN_VERSION = 9;
            /// <summary>
            /// The name buffer in ST_STREAM is one byte longer than this, so a 64-byte name still
            /// leaves room for the terminating zero.
            /// </summary>
            internal const int MAX_STRLEN_STREAMNAME = 64;
            /// <summary>
            /// Fixes the length of ST_STREAM_SETTING.stream, so convertToStreamSetting can place at
            /// most this many profiles.
            /// </summary>
            internal const int MAX_NUM_STREAM = 4;		/* 最大ストリーム数 */

            /* [返り値] */
            internal const int CAMUTIL_OK = 0;
            /// <summary>
            /// Only CAMUTIL_OK is tested in this class. Any other return from GetStreamLimit leaves
            /// the limit zeroed, whatever the specific error code.
            /// </summary>
            internal const int CAMUTIL_ERR_INVALIDARG = -1;
            internal const int CAMUTIL_ERR_INVALIDSETTING = -2;		/* 設定値異常 */
            internal const int CAMUTIL_ERR_INVALIDSTREAM = -3;		/* ストリーム配分異常 */
            internal const int CAMUTIL_ERR_OTHER = -999;

            /* [設定値共用] */
            internal const int CAMUTIL_OFF = 0;						/* OFF */
            internal const int CAMUTIL_ON = 1;						/* ON */

            /* [設定値1] RecTrigger */
            internal const int RECTRIGGER_OFF = 0;					/* OFF 録画オフ */
            /// <summary>
            /// convertToStream always sends rec_trigger 0, which is RECTRIGGER_OFF.
            /// </summary>
            internal const int RECTRIGGER_NORMAL = 1;				/* NORMAL MOTION_DETECTION_SENSOR */
            internal const int RECTRIGGER_ALARM = 2;				/* ALARM ALARM_INPUT_SENSOR */
            internal const int RECTRIGGER_NORMALALARM = 3;			/* NORMAL / ALARM MOTION_DETECTION_SENSOR|ALARM_INPUT_SENSOR */
            internal const int RECTRIGGER_NETWORK_FAILURE = 4;		/* NETWORK_FAILURE NETWORK_FAILURE_SENSOR */

            /* [設定値1] Codec */
            internal const int CODEC_JPEG = 0;						/* JPEG */
            internal const int CODEC_H264 = 1;						/* H264 */

            /* [設定値1] Priority */
            internal const int PRIORITY_QUALITY = 0;				/* 画質重視 */
            /// <summary>
            /// convertToStream always sends priority 0, which is PRIORITY_QUALITY, and quality 3,
            /// which is QUALITY_FINE.
            /// </summary>
            internal const int PRIORITY_BITRATE = 1;				/* ビットレート重視 */

            /* [設定値1] Quality */
            internal const int QUALITY_BASIC = 0;					/*標準 */
            internal const int QUALITY_NORMAL = 1;					/* きれい */
            internal const int QUALITY_ENHANCED = 2;				/* よりきれい */
            internal const int QUALITY_FINE = 3;					/* もっときれい */
            internal const int QUALITY_SUPERFINE = 4;				/* とってもきれい */

            /* [設定値0] DispMode */
            internal const int DISPMODE_HD = 0;						/* HD 出力装置がハイビジョンテレビ*/
            /// <summary>
            /// convertAspectRatio returns exactly these two values, so a size in a 16:9 table
            /// becomes DISPMODE_HD and any other size DISPMODE_SD.
            /// </summary>
            internal const int DISPMODE_SD = 1;						/* SD 出力装置がSDテレビ */

            /* [設定値0] TvFormat */
            internal const int TVFORMAT_NTSC = 0;					/* NTSC */
            internal const int TVFORMAT_PAL = 1;					/* PAL */

            /* [設定値0] TvTerminal */
            internal const int TVTERMINAL_HDMI = 0;					/* HDMI */
            internal const int TVTERMINAL_MONITOROUT = 1;			/* MONITOROUT */
            /// <summary>
            /// getDummySetting sends tv_terminal 2, which is TVTERMINAL_AUTO.
            /// </summary>
            internal const int TVTERMINAL_AUTO = 2;					/* AUTO */

            /* [設定値0] TvSize */
            internal const int TVSIZE_480P576P = 0;					/* 480P/576P */
            internal const int TVSIZE_720P = 1;						/* 720P */
            internal const int TVSIZE_1080I = 2;					/* 1080I */

            /* [返り値GetStreamLimit] HDMI_RESULT */
            internal const int LIMIT_HDMIRESULT_480P576P = 0;		/* 480P/576P */
            internal const int LIMIT_HDMIRESULT_720P = 1;			/* 720P */
            internal const int LIMIT_HDMIRESULT_1080I_AUTO = 2;		/* 1080I/AUTO */
            internal const int LIMIT_HDMIRESULT_MONITOROUTONLY = 3;	/* MONITOROUTONLY */

            /* フレームレーテーブル (table = FrameRateTable[Tv_Format][codec] */
            // [PAL],[NTSC]
            internal static int[] FrameRate_JPG_PAL = new[] { 0, 100, 200, 500, 1000, 2500, 5000, 8000, 12500, 25000 };	// [mF/s]
            /// <summary>
            /// Position 0 of each frame-rate table holds 0 and is never offered. For example, 30000
            /// mF/s at position 9 of the NTSC JPEG table is 30 frames per second. A limit count n
            /// is read as table positions 1 to n.
            /// </summary>
            internal static int[] FrameRate_JPG_NTSC = new[] { 0, 100, 200, 500, 1000, 3000, 5000, 10000, 15000, 30000 };	// [mF/s]
            internal static int[] FrameRate_H264_PAL = new[] { 0, 5000, 8000, 12500, 25000 };	// [mF/s]
            internal static int[] FrameRate_H264_NTSC = new[] { 0, 5000, 10000, 15000, 30000 };	// [mF/s]

            /* 解像度テーブル (table = ResolutionTable[ウルトラワイドFlag][codec][解像度番号]) */	
            //[0]:ウルトラワイド対応モデル以外
            //[1]:ウルトラワイド対応モデル

            internal static Size[] Resol_JPEG_16_9 = new[] { new Size(640, 360), new Size(1024, 576), new Size(1280, 720), new Size(1920, 1080), Size.Empty, Size.Empty, Size.Empty };
            /// <summary>
            /// Each resolution table has seven slots, padded with Size.Empty, so index j lines up
            /// with jpegResult[j] and lowIpsValidFlags[j]. The H.264 limit covers only the first
            /// five slots of an H.264 table.
            /// </summary>
            internal static Size[] Resol_H264_16_9 = new[] { new Size(320, 180), new Size(640, 360), new Size(1280, 720), new Size(1920, 1080), Size.Empty, Size.Empty, Size.Empty };
            internal static Size[] Resol_JPEG_4_3 = new[] { new Size(320, 240), new Size(640, 480), new Size(800, 600), new Size(1024, 768), new Size(1280, 960), new Size(1600, 1200), new Size(2288, 1712) };
            internal static Size[] Resol_H264_4_3 = new[] { new Size(320, 240), new Size(640, 480), new Size(1024, 768), new Size(1280, 960), new Size(1600, 1200), Size.Empty, Size.Empty };
        }

        /// <summary>
        /// MAKE STREAM SETTINGに渡す出力装置種別 ST_STREAM_SETTINGのcam_modelにセットする値
        /// </summary>
        public enum CAMERA_MODEL_TYPE    // CAMUTIL_MODEL_TYPE
        {
            // 1chipモデル
            CAMERA_MODEL_TYPE_HD2500 = 0,	// HD2500/HD2501/HD2504
            CAMERA_MODEL_TYPE_HD3500 = 1,	// HD3500
            CAMERA_MODEL_TYPE_HD4600 = 2,
            CAMERA_MODEL_TYPE_HD5400 = 3,
            CAMERA_MODEL_TYPE_HD5600 = 4,

            // 3chipモデル
            CAMERA_MODEL_TYPE_HD2100 = 5, // VCC-HD2100/VCC-HD2100R
            CAMERA_MODEL_TYPE_HD2300 = 6, // VCC-HD2300/VCC-HD2300R
            CAMERA_MODEL_TYPE_HD3100 = 7, // VCC-HD3100/VCC-HD3100R
            CAMERA_MODEL_TYPE_HD3300 = 8, // VCC-HD3300/VCC-HD3300R

            /// <summary>
            /// Count marker only; the constructor never assigns it as a model.
            /// </summary>
            MAX_CAMERA_MODEL_TYPE = 9
        }

        /// <summary>
        /// Selects which version record GetVersionData returns; only VERSION_TYPE_MAKESTREAM is
        /// requested.
        /// </summary>
        public enum VERSION_TYPE // CAMUTIL_VERSION_TYPE
        {
            VERSION_TYPE_MAKESTREAM = 0, // MAKE STREAM SETTING API で使用
            MAX_VERSION_TYPE = 1
        }

        /// <summary>
        /// Read from unmanaged memory by CamUtil_GetVersionData; each field is a fixed 10-character
        /// inline string.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct ST_VERSION_MAKESTREAM
        {
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string version; /* バージョン番号 */

            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
            public string version_date; /* 作成日 */
        }

        /// <summary>
        /// One stream entry laid out as the native library reads it, with 4-byte packing. It is
        /// embedded by value in ST_STREAM_SETTING, so field order, types and packing decide the
        /// bytes the library sees.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Pack = 4)]
        public struct ST_STREAM
        {
            /// <summary>
            /// Set to 1 by convertToStream for every real profile and by getDummySetting for the
            /// single probe stream.
            /// </summary>
            public byte available; /* 0:disable, 1:enable */
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = SanyoConstants.MAX_STRLEN_STREAMNAME + 1)]
            public byte[] name;	//[64+1], /* ストリーム名。'\0'終端する */
            public byte rec_trigger; /* Real.1) CAMUTIL_RECTRIGGER_xxx */
            public UInt16 codec;   /* Real.2) CAMUTIL_CODEC_xxx */
            public UInt16 resol;   /* Real.3) 出力解像度 JpegA-resol.h or H264-resol.h の値を使用 */
            public UInt16 crop_sw; /* Real.4) 画素数ダウン動作 0:同画角 1:画角優先 */
            public UInt16 frames_per_gop; /* Real.6) Iピクチャー配分を単位frameで設定 H264-frame_per_gopの値を使用 */
            public UInt16 frame_rate;  /* Real.7) frame_rate index番号で設定 (表1-3 or 表1-4)の値を使用 */
            public UInt16 priority;/* Real.8) Priority(0:画質重視 1:ビットレート重視) CAMUTIL_PRIORITY_xxx */
            public UInt16 bitrate; /* Real.9) 使用不可 */
            public byte quality;	/* Real.10) CAMUTIL_QUALITY_xxx */

            /// <summary>
            /// The bool argument is ignored and only gives the struct an explicit constructor. It
            /// allocates the 65-byte name buffer that ByValArray marshaling expects and zeroes
            /// every other field.
            /// </summary>
            public ST_STREAM(bool whatever)
            {
                this.name = new byte[SanyoConstants.MAX_STRLEN_STREAMNAME + 1];
                name.Initialize();
                this.quality = 0;
                this.bitrate = 0;
                this.priority = 0;
                this.frame_rate = 0;
                this.frames_per_gop = 0;
                this.crop_sw = 0;
                this.resol = 0;
                this.codec = 0;
                this.rec_trigger = 0;
                this.available = 0;
            }
        }

        /// <summary>
        /// Output layout for GetStreamSpec: the codec memory byte count and the two pixel counts
        /// for a stream setting.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct ST_STREAM_SPEC
        {
            public int codecMemory;	//コーデックメモリのバイト数
            public int encPixels;		//内蔵DSPへ入力される画素数
            public int vppPixels;		//出力する画素数
        }

        /// <summary>
        /// Whole-camera request sent to GetStreamLimit: model, display and TV options plus up to
        /// four streams. stream_num tells the library how many stream entries are in use.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct ST_STREAM_SETTING
        {
            public CAMERA_MODEL_TYPE cam_model; /* CAMERA_MODEL_TYPE_xxx */
            public byte disp_mode; /* デバイス出力解像度判別  Real.11) CAMUTIL_DISPMODE_xxx */
            public byte tv_format; /* Real.12) CAMUTIL_TVFORMAT_xxx */
            public byte interlace; /* 未使用 */
            public byte recording_sw; /* 録画機能制限　 0:録画なしモデル 上記以外:録画ありモデル  */
            public byte codec_audio_sw; /* 音声機能制限 0:音声なしモデル 上記以外:音声ありモデル */
            public byte tv_terminal;/* CAMUTIL_TVTERMINAL_xxx */
            public byte tv_size; /* CAMUTIL_TVSIZE_xxx */
            public byte alteration_detection; /* 未使用 */
            /// <summary>
            /// ByValArray marshaling needs the array to hold MAX_NUM_STREAM elements, which is why
            /// the constructor always allocates the full array.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = SanyoConstants.MAX_NUM_STREAM, ArraySubType = UnmanagedType.Struct)]
            public ST_STREAM[] stream;	//[CAMUTIL_MAX_NUM_STREAM];
            /// <summary>
            /// convertToStreamSetting sets this to the profile count, and getDummySetting sets it
            /// to 1.
            /// </summary>
            public byte stream_num; /* 使用ストリーム数 設定可能なストリーム数はRealボタン下の 解像度が"Off"ではないストリームの数 */

            /// <summary>
            /// Allocates the four-element stream array, sets every byte option to 0 and sets the
            /// model to HD2500. getDummySetting then overwrites the model with the instance's own.
            /// </summary>
            internal ST_STREAM_SETTING(bool whatever)
            {
                this.stream = new ST_STREAM[SanyoConstants.MAX_NUM_STREAM];
                this.disp_mode = 0;
                this.tv_format = 0;
                this.interlace = 0;
                this.recording_sw = 0;
                this.codec_audio_sw = 0;
                this.tv_terminal = 0;
                this.tv_size = 0;
                this.alteration_detection = 0;
                this.stream_num = 0;                
                this.cam_model = CAMERA_MODEL_TYPE.CAMERA_MODEL_TYPE_HD2500;
            }
        }

        /// <summary>
        /// Answer from GetStreamLimit. convertToStreamingModeSettings reads each byte of jpegResult
        /// and h264Result as the number of frame-rate table positions, from 1 upward, allowed for
        /// the resolution at the same index. lowIpsValidFlags[j] set to 1 removes JPEG rates under
        /// 1000 mF/s for that resolution.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        struct ST_STREAM_LIMIT
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
            public byte[] jpegResult; /* JPEG出力解像度判定 */
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
            public byte[] h264Result; /* H264出力解像度判定 */
            public byte isDPTZ; /* 0:DPTZ以外 1:DPTZ */
            public byte enableAudio; /* 0:音声以外 1:音声 */
            public byte enableRecording; /* 0:録画以外 1:録画 */
            public byte hdmiResult; /* ST_STREAM_SETTING.disp_mode = 出力装置:HDで TV出力端子上下限判定*/
            public byte interlaceResult; /* 未使用 */
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
            public byte[] lowIpsValidFlags; /* Jpeg配分出力解像度 下限値フレームレート判定 */

            /// <summary>
            /// Pre-sizes the three arrays, so a limit left untouched after a failed call still has
            /// 7, 5 and 7 zero entries that convertToStreamingModeSettings can index.
            /// </summary>
            public ST_STREAM_LIMIT(bool whatever)
            {
                this.jpegResult = new byte[7];
                this.h264Result = new byte[5];
                this.lowIpsValidFlags = new byte[7];
                this.isDPTZ = 0;
                this.enableAudio = 0;
                this.enableRecording = 0;
                this.hdmiResult = 0;
                this.interlaceResult = 0;
            }
        };

        #endregion

        /// <summary>
        /// Device definition of the entity type. Its Type drives isOneChipModel, and its
        /// SupportedStreamingModes feed addTransmissionsTypes.
        /// </summary>
        private DEVICE_DEFINITION _devDefinition;
        /// <summary>
        /// Model code sent in every request built by getDummySetting.
        /// </summary>
        private CAMERA_MODEL_TYPE _cameraType;
        /// <summary>
        /// 0 selects the NTSC tables and 1 the PAL tables, matching TVFORMAT_NTSC and TVFORMAT_PAL.
        /// </summary>
        private byte _tvFormat;
        private CamUtilWrapper _wrapper;

        /// <summary>
        /// Maps the entity type to a model code and TV format: each N variant gets format 0, and
        /// its plain counterpart gets format 1. An entity type not listed leaves both fields at
        /// their defaults, model HD2500 and format 0.
        /// </summary>
        internal SanyoStreamChecker(EntityType type)
        {
            // Creating the wrapper does not load the native library. DllImport resolves the DLL at
            // the first call, which is the call Available makes to probe for it.
            _wrapper = new CamUtilWrapper();
            _devDefinition = DEFINITIONS.GetDeviceDefinition(type);
            switch (type)
            {
                case EntityType.VideoServer_SANYO_VCC_HD2100:
                    _cameraType = CAMERA_MODEL_TYPE.CAMERA_MODEL_TYPE_HD2100;
                    _tvFormat = 1;
                    break;
                case EntityType.VideoServer_SANYO_VCC_HD2100N:
                    _cameraType = CAMERA_MODEL_TYPE.CAMERA_MODEL_TYPE_HD2100;
                    _tvFormat = 0;
                    break;
                case EntityType.VideoServer_SANYO_VCC_HD2300:
                    _cameraType = CAMERA_MODEL_TYPE.CAMERA_MODEL_TYPE_HD2300;
                    _tvFormat = 1;
                    break;
                case EntityType.VideoServer_SANYO_VCC_HD2300N:
                    _cameraType = CAMERA_MODEL_TYPE.CAMERA_MODEL_TYPE_HD2300;
                    _tvFormat = 0;
                    break;
                case EntityType.VideoServer_SANYO_VCC_HD3100:
                    _cameraType = CAMERA_MODEL_TYPE.CAMERA_MODEL_TYPE_HD3100;
                    _tvFormat = 1;
                    break;
                case EntityType.VideoServer_SANYO_VCC_HD3100N:
                    _cameraType = CAMERA_MODEL_TYPE.CAMERA_MODEL_TYPE_HD3100;
                    _tvFormat = 0;
                    break;
                case EntityType.VideoServer_SANYO_VCC_HD3300:
                    _cameraType = CAMERA_MODEL_TYPE.CAMERA_MODEL_TYPE_HD3300;
                    _tvFormat = 1;
                    break;
                case EntityType.VideoServer_SANYO_VCC_HD3300N:
                    _cameraType = CAMERA_MODEL_TYPE.CAMERA_MODEL_TYPE_HD3300;
                    _tvFormat = 0;
                    break;
                case EntityType.VideoServer_SANYO_VCC_HD2500:
                    _cameraType = CAMERA_MODEL_TYPE.CAMERA_MODEL_TYPE_HD2500;
                    _tvFormat = 1;
                    break;
                case EntityType.VideoServer_SANYO_VCC_HD2500N:
                    _cameraType = CAMERA_MODEL_TYPE.CAMERA_MODEL_TYPE_HD2500;
                    _tvFormat = 0;
                    break;
                case EntityType.VideoServer_SANYO_VCC_HD3500:
                    _cameraType = CAMERA_MODEL_TYPE.CAMERA_MODEL_TYPE_HD3500;
                    _tvFormat = 1;
                    break;
                case EntityType.VideoServer_SANYO_VCC_HD3500N:
                    _cameraType = CAMERA_MODEL_TYPE.CAMERA_MODEL_TYPE_HD3500;
                    _tvFormat = 0;
                    break;
                case EntityType.VideoServer_SANYO_VCC_HD4600:
                    _cameraType = CAMERA_MODEL_TYPE.CAMERA_MODEL_TYPE_HD4600;
                    _tvFormat = 1;
                    break;
                case EntityType.VideoServer_SANYO_VCC_HD4600N:
                    _cameraType = CAMERA_MODEL_TYPE.CAMERA_MODEL_TYPE_HD4600;
                    _tvFormat = 0;
                    break;
                case EntityType.VideoServer_SANYO_VCC_HD5400:
                    _cameraType = CAMERA_MODEL_TYPE.CAMERA_MODEL_TYPE_HD5400;
                    _tvFormat = 1;
                    break;
                case EntityType.VideoServer_SANYO_VCC_HD5400N:
                    _cameraType = CAMERA_MODEL_TYPE.CAMERA_MODEL_TYPE_HD5400;
                    _tvFormat = 0;
                    break;
                case EntityType.VideoServer_SANYO_VCC_HD5600:
                    _cameraType = CAMERA_MODEL_TYPE.CAMERA_MODEL_TYPE_HD5600;
                    _tvFormat = 1;
                    break;
                case EntityType.VideoServer_SANYO_VCC_HD5600N:
                    _cameraType = CAMERA_MODEL_TYPE.CAMERA_MODEL_TYPE_HD5600;
                    _tvFormat = 0;

                    break;
            }            
        }

        /// <summary>
        /// True for the HD2100, HD2300, HD3100 and HD3300 entity types and their N variants. When
        /// it is true, convertToStreamingModeSettings leaves out the first two H.264 frame rates.
        /// </summary>
        private bool isOneChipModel
        {
            get
            {
                return _devDefinition.Type == EntityType.VideoServer_SANYO_VCC_HD2100 ||
                       _devDefinition.Type == EntityType.VideoServer_SANYO_VCC_HD2100N ||
                       _devDefinition.Type == EntityType.VideoServer_SANYO_VCC_HD2300 ||
                       _devDefinition.Type == EntityType.VideoServer_SANYO_VCC_HD2300N ||
                       _devDefinition.Type == EntityType.VideoServer_SANYO_VCC_HD3100 ||
                       _devDefinition.Type == EntityType.VideoServer_SANYO_VCC_HD3100N ||
                       _devDefinition.Type == EntityType.VideoServer_SANYO_VCC_HD3300 ||
                       _devDefinition.Type == EntityType.VideoServer_SANYO_VCC_HD3300N;
            }            
        }

        /// <summary>
        /// Returns 0 when the size appears in either 16:9 table and 1 otherwise; the result is used
        /// directly as disp_mode. For example, 1280x720 gives 0 and 1600x1200 gives 1. Because the
        /// 16:9 tables contain Size.Empty, a 0x0 size also gives 0.
        /// </summary>
        private byte convertAspectRatio(CameraResolution res)
        {
            for (int i = 0; i < SanyoConstants.Resol_H264_16_9.Length; i++)
            {
                Size s = SanyoConstants.Resol_H264_16_9[i];
                if (s.Width == res.Width && s.Height == res.Height)
                {
                    return 0;
                }
            }

            for (int i = 0; i < SanyoConstants.Resol_JPEG_16_9.Length; i++)
            {
                Size s = SanyoConstants.Resol_JPEG_16_9[i];
                if (s.Width == res.Width && s.Height == res.Height)
                {
                    return 0;
                }
            }
            return 1;
        }

        /// <summary>
        /// Returns the table position of the size, searching the codec's 4:3 table first and then
        /// its 16:9 table. For JPEG, 1280x720 is not in the 4:3 table and is found at position 2 of
        /// the 16:9 table. For H.264, 640x480 is position 1 of the 4:3 table. A size found in
        /// neither table gives 123.
        /// </summary>
        private UInt16 convertResolution(CameraResolution res, UInt16 codec)
        {
            Size[] resols = SanyoConstants.Resol_JPEG_4_3;
            Size[] resols169 = SanyoConstants.Resol_JPEG_16_9;

            // Any codec other than 1, including the 123 returned for an unknown streaming mode,
            // uses the JPEG tables.
            if (codec == 1)
            {
                resols = SanyoConstants.Resol_H264_4_3;
                resols169 = SanyoConstants.Resol_H264_16_9;
            }

            for (int i = 0; i < resols.Length; i++)
            {
                Size s = resols[i];
                if (s.Width == res.Width && s.Height == res.Height)
                {
                    return (UInt16)i;
                }
            }

            for (int i = 0; i < resols169.Length; i++)
            {
                Size s = resols169[i];
                if (s.Width == res.Width && s.Height == res.Height)
                {
                    return (UInt16)i;
                }
            }
            return 123;
        }

        /// <summary>
        /// Matches the streaming mode exactly and case-sensitively: image/jpeg gives CODEC_JPEG,
        /// video/H.264 gives CODEC_H264, and any other string gives 123.
        /// </summary>
        private UInt16 convertCodec(string streamingMode)
        {
            UInt16 codec = 123;

            if (string.Equals(streamingMode, "image/jpeg", StringComparison.Ordinal))
            {
                codec = 0;
            }
            else if (string.Equals(streamingMode, "video/H.264", StringComparison.Ordinal))
            {
                codec = 1;
            }

            return codec;
        }

        /// <summary>
        /// Converts the I-frame distance and frame rate into frames per group of pictures, clamped
        /// to 1..255. For example, a distance of 1000 at 30000 mF/s gives 30000000 / 1000000 = 30,
        /// and a distance of 0 gives the minimum of 1.
        /// </summary>
        private UInt16 convertIFrameDist(int iFrameDist, int fps)
        {
            int gop = iFrameDist * fps / 1000000;

            if (gop < 1) gop = 1;
            if (gop > 255) gop = 255;
            return (UInt16)gop;
        }

        /// <summary>
        /// Chooses the table from the codec and TV format. Any combination not matched below,
        /// including JPEG with PAL and an unknown codec, keeps the JPEG PAL table.
        /// </summary>
        private UInt16 convertFramerate(int fps, UInt16 codec)
        {
            int[] framerates = SanyoConstants.FrameRate_JPG_PAL;

            if ((codec == 0) && (this._tvFormat == 0))
            {
                framerates = SanyoConstants.FrameRate_JPG_NTSC;
            }
            else if ((codec == 1) && (this._tvFormat == 1))
            {
                framerates = SanyoConstants.FrameRate_H264_PAL;
            }
            else if ((codec == 1) && (this._tvFormat == 0))
            {
                framerates = SanyoConstants.FrameRate_H264_NTSC;
            }

            // Returned only if the table had no entry after position 0, which none of the four
            // tables lacks.
            int closestFpsIndex = 123;

            int currentDifference = int.MaxValue;
            // Starts at 1 to skip the 0 entry, and stores the position minus one. Because the
            // comparison is strict, the earlier entry wins a tie. For NTSC JPEG at 12000 mF/s,
            // 10000 at position 7 differs by 2000 and 15000 by 3000, so 6 is returned.
            for (int i = 1; i < framerates.Length; i++)
            {
                int diff = Math.Abs(fps - framerates[i]);
                if (diff < currentDifference)
                {
                    closestFpsIndex = i - 1;
                    currentDifference = diff;
                }
            }
            return (UInt16)closestFpsIndex;
        }

        /// <summary>
        /// Builds one enabled stream entry from a profile. Apart from the converted fields, it uses
        /// fixed choices: recording off, no cropping, quality priority and QUALITY_FINE.
        /// </summary>
        private ST_STREAM convertToStream(VideoProfile profile)
        {
            ST_STREAM stream = new ST_STREAM(true);
            stream.available = 1;

            // The name is ASCII-encoded and cut to 64 bytes, so the last byte of the zeroed buffer
            // stays as the terminator. A null Name makes GetBytes throw ArgumentNullException.
            byte[] bytesProfileName = Encoding.ASCII.GetBytes(profile.Name);
            int length = Math.Min(bytesProfileName.Length, stream.name.Length - 1);
            Array.Copy(bytesProfileName, stream.name, length);

            stream.rec_trigger = (byte)0;
            
            // The codec must be set first, because resol and frame_rate are both looked up in
            // tables chosen by stream.codec.
            stream.codec = convertCodec(profile.StreamingMode);
            stream.resol = convertResolution(profile.ImageSize, stream.codec);
            stream.crop_sw = 0;
            stream.frames_per_gop = convertIFrameDist(profile.IFrameDistance, profile.Framerate);
            stream.frame_rate = convertFramerate(profile.Framerate, stream.codec);
            stream.priority = 0;
            stream.quality = 3;
            return stream;
        }

        /// <summary>
        /// Copies every transmission type that the device definition lists for the same streaming
        /// mode into the new setting. A mode the device does not list gets no transmission types.
        /// </summary>
        private void addTransmissionsTypes(ref StreamingModeSetting modeSetting)
        {
            foreach (var currType in _devDefinition.SupportedStreamingModes)
            {
                if (string.Equals(currType.StreamingMode, modeSetting.StreamingMode, StringComparison.Ordinal))
                {
                    foreach (var t in currType.SupportedTransmissionTypes)
                    {
                        modeSetting._transmissionTypes.Add(t);                  
                    }
                }                                    
            }
        }

        /// <summary>
        /// Expands a GetStreamLimit answer into at most two streaming modes, JPEG first and then
        /// H.264. Resolutions with no remaining frame rate, and modes with no resolution, are left
        /// out. An all-zero limit therefore yields an empty list.
        /// </summary>
        private List<StreamingModeSetting> convertToStreamingModeSettings(byte aspectRatio, ST_STREAM_LIMIT limit)
        {

            List<StreamingModeSetting> resultList = new List<StreamingModeSetting>();
            StreamingModeSetting modeSetting;
            ResolutionSetting resolutionSetting;

            bool reduceFramrates;
            Size[] resolutions = SanyoConstants.Resol_JPEG_16_9;
            Size[] resolutions169 = SanyoConstants.Resol_H264_16_9;

            // aspectRatio is the disp_mode of the request: 0 selects the two 16:9 tables and 1 the
            // two 4:3 tables; the first table serves JPEG and the second H.264.
            if (aspectRatio == 1)
            {
                resolutions = SanyoConstants.Resol_JPEG_4_3;
                resolutions169 = SanyoConstants.Resol_H264_4_3;
            }

            int[] jpgFramerates = SanyoConstants.FrameRate_JPG_PAL;
            int[] h264Framerates = SanyoConstants.FrameRate_H264_PAL;

            if (_tvFormat == 0)
            {
                jpgFramerates = SanyoConstants.FrameRate_JPG_NTSC;
                h264Framerates = SanyoConstants.FrameRate_H264_NTSC;
            }

            modeSetting = new StreamingModeSetting("image/jpeg");
            addTransmissionsTypes(ref modeSetting);
            
            for (int j = 0; j < limit.jpegResult.Length; j++)
            {
                // With the flag set, only JPEG rates of 1000 mF/s or more are kept. For example,
                // on NTSC with a count of 5 the list is 100, 200, 500, 1000, 3000 without the flag
                // and 1000, 3000 with it.
                reduceFramrates = limit.lowIpsValidFlags[j] == 1 ? true : false;
                // The j-th limit entry describes the j-th slot of the selected table.
                resolutionSetting = new ResolutionSetting(resolutions[j]);
                resolutionSetting.FramerateRestriction = FramerateSettingType.List;
                for (int k = 1; k <= limit.jpegResult[j]; k++)
                {
                    if (!reduceFramrates || jpgFramerates[k] >= 1000)
                    {
                        resolutionSetting._framerateList.Add(jpgFramerates[k]);
                    }
                }
                if (resolutionSetting._framerateList.Count > 0)
                {
                    modeSetting._resolutions.Add(resolutionSetting);
                }
            }
            // Orders the JPEG resolutions widest first.
            modeSetting._resolutions.Sort((r1, r2) => { return r2.Resolution.Width - r1.Resolution.Width; });
            if (modeSetting._resolutions.Count > 0)
            {
                resultList.Add(modeSetting);
            }

            modeSetting = new StreamingModeSetting("video/H.264");
            addTransmissionsTypes(ref modeSetting);
            
            for (int j = 0; j < limit.h264Result.Length; j++)
            {
                resolutionSetting = new ResolutionSetting(resolutions169[j]);
                resolutionSetting.FramerateRestriction = FramerateSettingType.List;
                for (int k = 1; k <= limit.h264Result[j]; k++)
                {
                    // When isOneChipModel is true, positions 1 and 2 are skipped. On NTSC with a
                    // count of 4, that leaves 15000 and 30000 instead of 5000, 10000, 15000 and
                    // 30000.
                    if ((!isOneChipModel) || k >= 3)
                    {
                        resolutionSetting._framerateList.Add(h264Framerates[k]);
                    }
                }
                if (resolutionSetting._framerateList.Count > 0)
                {
                    modeSetting._resolutions.Add(resolutionSetting);
                }
            }
            modeSetting._resolutions.Sort((r1, r2) => { return r2.Resolution.Width - r1.Resolution.Width; });
            if (modeSetting._resolutions.Count > 0)
            {
                resultList.Add(modeSetting);
            }

            return resultList;
        }

        /// <summary>
        /// Probe request with one enabled but otherwise zeroed stream, the instance's model and TV
        /// format, HD display mode and TV terminal AUTO. It asks what a first stream may use on its
        /// own.
        /// </summary>
        private ST_STREAM_SETTING getDummySetting()
        {
            ST_STREAM_SETTING setting = new ST_STREAM_SETTING(true);
            setting.cam_model = _cameraType;
            setting.tv_format = _tvFormat;
            setting.disp_mode = 0;
            setting.tv_terminal = 2;
            setting.stream[0].available = 1;
            setting.stream_num = 1;
            return setting;            
        }

        private ST_STREAM_SETTING getHDDummySetting()
        {
            var setting = getDummySetting();
            setting.disp_mode = 0;
            return setting;
        }

        private ST_STREAM_SETTING getSDDummySetting()
        {
            var setting = getDummySetting();
            // disp_mode 1 asks about the 4:3 family and also makes convertToStreamingModeSettings
            // read the 4:3 tables.
            setting.disp_mode = 1;
            return setting;
        }

        /// <summary>
        /// Fills the request from real profiles, with disp_mode taken from the first profile's
        /// aspect family alone. The list must hold one to four profiles: an empty list fails at
        /// profiles[0], and a fifth profile runs past the stream array.
        /// </summary>
        private ST_STREAM_SETTING convertToStreamSetting(List<VideoProfile> profiles)
        {           
            ST_STREAM_SETTING setting = getDummySetting();
            setting.disp_mode = convertAspectRatio(profiles[0].ImageSize);
            for (int i = 0; i < profiles.Count; i++)
            {
                setting.stream[i] = convertToStream(profiles[i]);
            }
            setting.stream_num = (byte)profiles.Count;
            return setting;
        }

        /// <summary>
        /// Sorts each mode's resolutions widest first. List.Sort is not stable, so resolutions of
        /// equal width can come out in any order.
        /// </summary>
        private void sortResolutions(List<StreamingModeSetting> list)
        {
            list.ForEach(sms =>
            {
                sms._resolutions.Sort((s1, s2) => -1 * s1.Resolution.Width.CompareTo(s2.Resolution.Width));
            });
        }

        /// <summary>
        /// Merges two mode lists by streaming mode. When a mode is in both lists, the second list's
        /// resolutions are appended to the first list's object, which is changed in place. Equal
        /// resolutions are not combined, so a size offered by both probes appears once per probe,
        /// each with its own frame rates.
        /// </summary>
        private List<StreamingModeSetting> union(List<StreamingModeSetting> settings1, List<StreamingModeSetting> settings2)
        {
            List<StreamingModeSetting> result = new List<StreamingModeSetting>();
            result.AddRange(settings1);
            foreach (StreamingModeSetting setting in settings2)
            {
                var currSetting = result.Find(s => string.Equals(s.StreamingMode, setting.StreamingMode, StringComparison.Ordinal));
                if (currSetting != null)
                {
                    currSetting._resolutions.AddRange(setting._resolutions);
                }
                else
                {
                    // A mode found only in the second list is added as the same object.
                    result.Add(setting);
                }
            }
            sortResolutions(result);
            return result;
        }

        /// <summary>
        /// Keeps only what both lists allow: modes present in both, transmission types in both,
        /// resolutions both offer as frame-rate lists, and the frame rates common to both. Order
        /// follows the first list, and a resolution or mode left empty is dropped.
        /// </summary>
        private List<StreamingModeSetting> intersect(List<StreamingModeSetting> settings1, List<StreamingModeSetting> settings2)
        {
            List<StreamingModeSetting> result = new List<StreamingModeSetting>();
            StreamingModeSetting newSetting;
            ResolutionSetting newResSetting;
            foreach (var streamingMode1 in settings1)
            {
                newSetting = new StreamingModeSetting(streamingMode1.StreamingMode);
                // The two-argument string.Equals is also an ordinal comparison, like the other
                // lookups here.
                StreamingModeSetting matchingSetting = settings2.Find(s => string.Equals(streamingMode1.StreamingMode, s.StreamingMode));
                if (matchingSetting != null)
                {
                    newSetting._transmissionTypes.AddRange(streamingMode1._transmissionTypes.FindAll(t => {return matchingSetting._transmissionTypes.Contains(t);}));
                    foreach (ResolutionSetting resSetting1 in streamingMode1.Resolutions)
                    {
                        var matchingResSetting = matchingSetting._resolutions.Find(r => resSetting1.Resolution.Equals(r.Resolution));
                        if ((matchingResSetting != null) && 
                            (resSetting1.FramerateRestriction == matchingResSetting.FramerateRestriction) &&
                            (resSetting1.FramerateRestriction == FramerateSettingType.List))
                        {
                            newResSetting = new ResolutionSetting(resSetting1.Resolution);
                            newResSetting.FramerateRestriction = resSetting1.FramerateRestriction;
                            newResSetting._framerateList.AddRange(resSetting1._framerateList.FindAll(fps => (matchingResSetting._framerateList.Contains(fps))));
                            if (newResSetting._framerateList.Count > 0)
                            {
                                newSetting._resolutions.Add(newResSetting);
                            }
                        }
                    }
                    if (newSetting._resolutions.Count > 0)
                    {
                        result.Add(newSetting);
                    }
                }
            }
            sortResolutions(result);
            return result;
        }

        #region IStreamChecker Members

        /// <summary>
        /// Probes the native library by reading its version. Any exception, such as the DLL failing
        /// to load, reports the checker as unavailable.
        /// </summary>
        public bool Available
        {
            get 
            {
                bool available = false;
                try
                {
                    _wrapper.CamUtil_GetVersionData();
                    available = true;
                } 
                catch (Exception)
                {
                    available = false;
                }
                return available;
            }
        }

        /// <summary>
        /// Adjusts profiles only when there are no additional streams; otherwise both outputs hold
        /// the input profiles and true is returned. For base profile 0, and profile 1 if present, a
        /// matching mode and exact resolution from GetSettings snaps the frame rate to the nearest
        /// allowed value and makes the method return false.
        /// </summary>
        public bool CheckSettings(IEnumerable<VideoProfile> baseProfile, IEnumerable<VideoProfile> additionalStreams, out IEnumerable<VideoProfile> newBaseProfile, out IEnumerable<VideoProfile> newAdditionalStreams)
        {
            bool parametersValid = true;
            // Each input is copied into a list so its profiles can be indexed. baseProfileCopy and
            // newBaseProfileCopy are separate lists built from the same input sequence.
            IList<VideoProfile> baseProfileCopy = new List<VideoProfile>(baseProfile);
            IList<VideoProfile> additionalStreamsCopy = new List<VideoProfile>(additionalStreams);

            IList<VideoProfile> newBaseProfileCopy = new List<VideoProfile>(baseProfile);
            IList<VideoProfile> newAdditionalStreamsCopy = new List<VideoProfile>(additionalStreams);
            if (additionalStreamsCopy.Count == 0)
            {
                IList<IStreamingModeSetting> modes = new List<IStreamingModeSetting>(GetSettings(newBaseProfileCopy, additionalStreamsCopy, 0));
                foreach (IStreamingModeSetting mode in modes)
                {
                    if (string.Equals(mode.StreamingMode, newBaseProfileCopy[0].StreamingMode, StringComparison.Ordinal))
                    {
                        // Only an exact resolution match adjusts the frame rate. A size the camera
                        // does not list leaves the profile unchanged.
                        Size expectedSize = new Size(newBaseProfileCopy[0].ImageSize.Width, baseProfileCopy[0].ImageSize.Height);
                        foreach (var resolutionSetting in mode.Resolutions)
                        {
                            if (expectedSize.Equals(resolutionSetting.Resolution))
                            {
                                int closestFramerateDifference = int.MaxValue;
                                // The start value is always replaced, because every resolution
                                // produced by convertToStreamingModeSettings, union and intersect
                                // has at least one frame rate.
                                int closestFramerate = 2000;
                                foreach (int fps in resolutionSetting.FramerateList)
                                {
                                    int diff = Math.Abs(fps - newBaseProfileCopy[0].Framerate);
                                    if (diff < closestFramerateDifference)
                                    {
                                        closestFramerate = fps;
                                        closestFramerateDifference = diff;
                                    }
                                }
                                // For example, a requested 12000 mF/s against the list 10000,
                                // 15000, 30000 becomes 10000, and the method returns false. An
                                // exact match changes nothing.
                                if (closestFramerateDifference > 0)
                                {
                                    parametersValid = false;
                                    newBaseProfileCopy[0].Framerate = closestFramerate;
                                }
                            }
                        }
                    }
                }

                if (newBaseProfileCopy.Count > 1)
                {
                    // Repeats the same frame-rate snapping for the second base profile, using the
                    // modes fetched for stream 0.
                    foreach (IStreamingModeSetting mode in modes)
                    {
                        if (string.Equals(mode.StreamingMode, newBaseProfileCopy[1].StreamingMode, StringComparison.Ordinal))
                        {
                            Size expectedSize = new Size(newBaseProfileCopy[1].ImageSize.Width, baseProfileCopy[1].ImageSize.Height);
                            foreach (var resolutionSetting in mode.Resolutions)
                            {
                                if (expectedSize.Equals(resolutionSetting.Resolution))
                                {
                                    int closestFramerateDifference = int.MaxValue;
                                    int closestFramerate = 2000;
                                    foreach (int fps in resolutionSetting.FramerateList)
                                    {
                                        int diff = Math.Abs(fps - newBaseProfileCopy[1].Framerate);
                                        if (diff < closestFramerateDifference)
                                        {
                                            closestFramerate = fps;
                                            closestFramerateDifference = diff;
                                        }
                                    }
                                    if (closestFramerateDifference > 0)
                                    {
                                        parametersValid = false;
                                        newBaseProfileCopy[1].Framerate = closestFramerate;
                                    }
                                }
                            }
                        }
                    }
                    // A single request carries one disp_mode, taken from the first profile. When
                    // the two base profiles fall in different aspect families, the second profile
                    // is overwritten with the first profile's encoding settings and a new
                    // resolution object of the same size.
                    CameraResolution resolution1 = new CameraResolution(string.Empty, string.Empty, newBaseProfileCopy[0].ImageSize.Width, baseProfileCopy[0].ImageSize.Height);
                    CameraResolution resolution2 = new CameraResolution(string.Empty, string.Empty, newBaseProfileCopy[1].ImageSize.Width, baseProfileCopy[1].ImageSize.Height);
                    if (convertAspectRatio(resolution1) != convertAspectRatio(resolution2))
                    {
                        parametersValid = false;
                        newBaseProfileCopy[1].BandWidth = newBaseProfileCopy[0].BandWidth;
                        newBaseProfileCopy[1].BandwidthControl = newBaseProfileCopy[0].BandwidthControl;
                        newBaseProfileCopy[1].Compression = newBaseProfileCopy[0].Compression;
                        newBaseProfileCopy[1].Framerate = newBaseProfileCopy[0].Framerate;
                        newBaseProfileCopy[1].IFrameDistance = newBaseProfileCopy[0].IFrameDistance;
                        newBaseProfileCopy[1].ImageSize = new CameraResolution(newBaseProfileCopy[0].ImageSize.Resolution, 
                            newBaseProfileCopy[0].ImageSize.DisplayResolution, newBaseProfileCopy[0].ImageSize.Width, 
                            newBaseProfileCopy[0].ImageSize.Height);
                    }
                }
            }
            newBaseProfile = newBaseProfileCopy;
            newAdditionalStreams = newAdditionalStreamsCopy;
            return parametersValid;
        }

        /// <summary>
        /// Returns the modes, resolutions and frame rates allowed for the stream at index
        /// streamToConfigure, as a read-only collection. Additional streams fill the stream slots
        /// after a base profile. baseProfile must not be empty, because every path except the
        /// single-profile probe reads its first element.
        /// </summary>
        public IEnumerable<IStreamingModeSetting> GetSettings(IEnumerable<VideoProfile> baseProfile, IEnumerable<VideoProfile> addionalStreams, int streamToConfigure)
        {
            IList<VideoProfile> baseProfileCopy = new List<VideoProfile>(baseProfile);
            IList<VideoProfile> additionalStreamsCopy = new List<VideoProfile>(addionalStreams);
            ST_STREAM_SETTING setting;
            ST_STREAM_LIMIT limit;
            List<StreamingModeSetting> result = null;

            if (streamToConfigure == 0)
            {
                if (additionalStreamsCopy.Count == 0)
                {
                    // With one base profile and nothing else fixed, both the HD and SD probes are
                    // sent and their answers merged, so both 16:9 and 4:3 sizes are offered.
                    if (baseProfileCopy.Count == 1)
                    {
                        setting = getHDDummySetting();
                        limit = _wrapper.CamUtil_GetStreamLimit(setting, streamToConfigure);
                        List<StreamingModeSetting> resultHD = new List<StreamingModeSetting>(convertToStreamingModeSettings(setting.disp_mode, limit));
                        
                        setting = getSDDummySetting();
                        limit = _wrapper.CamUtil_GetStreamLimit(setting, streamToConfigure);
                        List<StreamingModeSetting> resultSD = new List<StreamingModeSetting>(convertToStreamingModeSettings(setting.disp_mode, limit));

                        result = union(resultHD, resultSD);                        
                    }
                    else
                    {                        
                        result = new List<StreamingModeSetting>();
                        // With several base profiles, only the first profile's aspect family is
                        // probed, so the choices offered stay within that one family.
                        byte aspectRatio = convertAspectRatio(baseProfileCopy[0].ImageSize);

                        if (aspectRatio == 0)
                        {
                            setting = getHDDummySetting();
                        }
                        else
                        {
                            setting = getSDDummySetting();
                        }
                        limit = _wrapper.CamUtil_GetStreamLimit(setting, streamToConfigure);
                        result.AddRange(convertToStreamingModeSettings(setting.disp_mode, limit));
                    }
                }
                else
                {
                    // With additional streams present, the real request (base profile 0 followed
                    // by the additional streams) is sent, and its answer is used directly.
                    List<VideoProfile> tmpProfiles = new List<VideoProfile>();
                    tmpProfiles.Add(baseProfileCopy[0]);
                    tmpProfiles.AddRange(additionalStreamsCopy);
                    setting = convertToStreamSetting(tmpProfiles);
                    limit = _wrapper.CamUtil_GetStreamLimit(setting, streamToConfigure);
                    result = convertToStreamingModeSettings(setting.disp_mode, limit);
                }                
            }
            else
            {
                // For a later stream, the request is built from base profile 0 and the additional
                // streams. If a second base profile exists, the same request is also built with it
                // in slot 0, and only options allowed under both requests are returned.
                List<VideoProfile> tmpProfiles = new List<VideoProfile>();
                tmpProfiles.Add(baseProfileCopy[0]);
                tmpProfiles.AddRange(additionalStreamsCopy);
                setting = convertToStreamSetting(tmpProfiles);
                limit = _wrapper.CamUtil_GetStreamLimit(setting, streamToConfigure);
                List<StreamingModeSetting> streamingModeSettings1 = new List<StreamingModeSetting>(convertToStreamingModeSettings(setting.disp_mode, limit));
                List<StreamingModeSetting> streamingModeSettings2 = new List<StreamingModeSetting>();
                
                if (baseProfileCopy.Count > 1)
                {
                    tmpProfiles.Clear();
                    tmpProfiles.Add(baseProfileCopy[1]);
                    tmpProfiles.AddRange(additionalStreamsCopy);
                    setting = convertToStreamSetting(tmpProfiles);
                    limit = _wrapper.CamUtil_GetStreamLimit(setting, streamToConfigure);
                    streamingModeSettings2 = convertToStreamingModeSettings(setting.disp_mode, limit); 
                    result = intersect(streamingModeSettings1, streamingModeSettings2);
                }
                else
                {
                    result = streamingModeSettings1;
                }
            }            
            // Converts the items to IStreamingModeSetting and wraps them read-only, so callers
            // cannot add or remove modes.
            return new System.Collections.ObjectModel.ReadOnlyCollection<IStreamingModeSetting>(result.ConvertAll<IStreamingModeSetting>(s => s));
        }

        #endregion

        /// <summary>
        /// P/Invoke layer over SanyoCamUtil.dll that marshals the structs above to and from
        /// unmanaged memory allocated with AllocHGlobal.
        /// </summary>
        private class CamUtilWrapper
        {

            [DllImport("SanyoCamUtil.dll")]
            public static extern UIntPtr GetVersionData(VERSION_TYPE nVerType, IntPtr pData, UIntPtr iDataSize);

            [DllImport("SanyoCamUtil.dll")]
            public static extern int GetStreamLimit(IntPtr pStreamSetting, int iChangeStream, IntPtr pStreamLimit);

            [DllImport("SanyoCamUtil.dll")]
            public static extern int GetStreamSpec(IntPtr pStreamSetting, IntPtr pStreamSpec);


            public ST_VERSION_MAKESTREAM CamUtil_GetVersionData()
            {
                ST_VERSION_MAKESTREAM stVersion = new ST_VERSION_MAKESTREAM();
                UIntPtr iDataSize = UIntPtr.Zero;

                // The first call, with a null buffer and size 0, returns the number of bytes
                // needed. The second call fills a buffer of that size.
                iDataSize = GetVersionData(VERSION_TYPE.VERSION_TYPE_MAKESTREAM, IntPtr.Zero, UIntPtr.Zero);

                // A zero size skips the read and returns the default struct, whose strings are
                // null.
                if (iDataSize.ToUInt32() > 0)
                {
                    IntPtr ptrVersionData = Marshal.AllocHGlobal((int)iDataSize.ToUInt32());

                    iDataSize = GetVersionData(VERSION_TYPE.VERSION_TYPE_MAKESTREAM, ptrVersionData, iDataSize);

                    Byte[] b = new Byte[(long)iDataSize.ToUInt32()];
                    Marshal.Copy(ptrVersionData, b, 0, (int)iDataSize.ToUInt32());

                    // Reads the two version strings from the filled buffer before it is freed.
                    stVersion = (ST_VERSION_MAKESTREAM)Marshal.PtrToStructure(ptrVersionData, typeof(ST_VERSION_MAKESTREAM));

                    Marshal.FreeHGlobal(ptrVersionData);
                }
                return stVersion;
            }

            /// <summary>
            /// The setting is copied into unmanaged memory for the call, and the result is read
            /// back before both buffers are freed. When the library reports an error, the all-zero
            /// limit is returned.
            /// </summary>
            public ST_STREAM_LIMIT CamUtil_GetStreamLimit(ST_STREAM_SETTING stream_setting, int streamNo)
            {
                // The pre-sized limit is also the result on error. Its zero counts make
                // convertToStreamingModeSettings return an empty list rather than fail on missing
                // arrays.
                ST_STREAM_LIMIT stStreamLimit = new ST_STREAM_LIMIT(true);
                IntPtr ptrSetting = Marshal.AllocHGlobal(Marshal.SizeOf(stream_setting));
                Marshal.StructureToPtr((ST_STREAM_SETTING)stream_setting, ptrSetting, true);

                IntPtr ptrResult = Marshal.AllocHGlobal(Marshal.SizeOf(stStreamLimit));
                // streamNo is passed as the index of the stream being changed.
                int ret = GetStreamLimit(ptrSetting, streamNo, ptrResult);
                if (ret == SanyoConstants.CAMUTIL_OK)
                {
                    stStreamLimit = (ST_STREAM_LIMIT)Marshal.PtrToStructure(ptrResult, typeof(ST_STREAM_LIMIT));
                }

                Marshal.FreeHGlobal(ptrResult);
                Marshal.FreeHGlobal(ptrSetting);

                return stStreamLimit;
            }
        }
    }
}
