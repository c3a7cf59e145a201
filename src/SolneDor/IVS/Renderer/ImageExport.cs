/*
 * These four export handlers adapt codec-specific image handlers (MJPEG, MPEG-4, H.263, H.264) for
 * writing AVI output. Each one overrides GetVideoMediaType: it takes the base media type, copies
 * its VideoInfoHeader out of unmanaged memory, sets AvgTimePerFrame to AviFrameDurationTicks, and
 * writes the header into a newly allocated block. That way every exported stream declares the same
 * frame duration. Timeshift is turned off: the getter builds a fresh Timeshift on each read and
 * the setter discards its value. Each captured sample goes to the base class's
 * SampleCallbackForAvi.
 */
using System;
using System.Runtime.InteropServices;
using DirectShowLib;
using System.Windows.Forms;


namespace SolneDor.IVS.Renderer
{
    public class ImageExportHandlerDefaultMJPEGToBitmapImage : ImageHandlerDefaultMJPEGImageBitmap
    {
        public ImageExportHandlerDefaultMJPEGToBitmapImage(int MyVideoNumber, string CamName) : base(MyVideoNumber, CamName)
        {
        }

        /// <summary>
        /// Builds the base media type first, then replaces its format block with a copy whose frame
        /// duration is fixed for AVI synchronization.
        /// </summary>
        protected override AMMediaType GetVideoMediaType(Guid mediaSubType, short BitCount, int Width, int Height)
        {
            AMMediaType MyVideoMediaType = base.GetVideoMediaType(mediaSubType, BitCount, Width, Height);

            // The managed VideoInfoHeader is filled from MyVideoMediaType.formatPtr, so the base
            // type must carry a VideoInfoHeader-shaped format block.
            VideoInfoHeader VideoInfo = new VideoInfoHeader();

            //backup
            Marshal.PtrToStructure(MyVideoMediaType.formatPtr, VideoInfo);

            //change frame rate for synchronizing
            VideoInfo.AvgTimePerFrame = AviFrameDurationTicks;
            // The edited header goes into a new CoTaskMem block sized for VideoInfoHeader, and
            // formatPtr is pointed at it; the base block is not written to.
            MyVideoMediaType.formatPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(VideoInfo));
            //use fixed size samples.
            MyVideoMediaType.fixedSizeSamples = true;
            // fDeleteOld is false because the new block holds no earlier structure to destroy.
            Marshal.StructureToPtr(VideoInfo, MyVideoMediaType.formatPtr, false);

            return MyVideoMediaType;
        }

        /// <summary>
        /// Each get returns a new default Timeshift, and any value assigned is dropped, so the
        /// export keeps no timeshift state.
        /// </summary>
        public override Timeshift Timeshift
        {
            get
            {
                return new Timeshift();
            }
            set
            {

            }
        }

        #region CaptureCallBack
        /// <summary>
        /// Every sample is routed to the AVI sample path in the base class, and its result is
        /// returned to DirectShow.
        /// </summary>
        public override int SampleCallback(IMediaSample pSample)
        {
            return SampleCallbackForAvi(pSample);
        }
        #endregion
    }
    public class ImageExportHandlerDefaultMPEG4Image : ImageHandlerDefaultMPEG4Image
    {
        public ImageExportHandlerDefaultMPEG4Image(int MyVideoNumber, string CamName) : base(MyVideoNumber, CamName)
        {
        }

        /// <summary>
        /// Follows the same steps as the MJPEG handler, except that fixedSizeSamples is left as the
        /// base type set it.
        /// </summary>
        protected override AMMediaType GetVideoMediaType(Guid mediaSubType, short BitCount, int Width, int Height)
        {
            AMMediaType MyVideoMediaType = base.GetVideoMediaType(mediaSubType, BitCount, Width, Height);
            VideoInfoHeader VideoInfo = new VideoInfoHeader();
            //backup
            Marshal.PtrToStructure(MyVideoMediaType.formatPtr, VideoInfo);
            //change frame rate for synchronizing
            VideoInfo.AvgTimePerFrame = AviFrameDurationTicks;
            MyVideoMediaType.formatPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(VideoInfo));
            Marshal.StructureToPtr(VideoInfo, MyVideoMediaType.formatPtr, false);

            // The returned media type already holds the header written above; these two lines
            // change only the managed VideoInfo copy.
            Marshal.PtrToStructure(MyVideoMediaType.formatPtr, VideoInfo);
            VideoInfo.AvgTimePerFrame = AviFrameDurationTicks;


            return MyVideoMediaType;
        }

        public override Timeshift Timeshift
        {
            get
            {
                return new Timeshift();
            }
            set
            {

            }
        }

        #region CaptureCallBack
        public override int SampleCallback(IMediaSample pSample)
        {
            return SampleCallbackForAvi(pSample);
        }
        #endregion
    }
    /// <summary>
    /// Applies the AVI frame-duration override to the H.263 handler; its sample sizes are left as
    /// the base type set them.
    /// </summary>
    public class ImageExportHandlerBoschH263Image : ImageHandlerBoschH263Image
    {
        public ImageExportHandlerBoschH263Image(int MyVideoNumber, string CamName) : base(MyVideoNumber, CamName)
        {
        }

        protected override AMMediaType GetVideoMediaType(Guid mediaSubType, short BitCount, int Width, int Height)
        {
            AMMediaType MyVideoMediaType = base.GetVideoMediaType(mediaSubType, BitCount, Width, Height);

            VideoInfoHeader VideoInfo = new VideoInfoHeader();

            //backup
            Marshal.PtrToStructure(MyVideoMediaType.formatPtr, VideoInfo);

            //change frame rate for synchronizing
            VideoInfo.AvgTimePerFrame = AviFrameDurationTicks;
            MyVideoMediaType.formatPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(VideoInfo));
            Marshal.StructureToPtr(VideoInfo, MyVideoMediaType.formatPtr, false);

            return MyVideoMediaType;
        }

        public override Timeshift Timeshift
        {
            get
            {
                return new Timeshift();
            }
            set
            {

            }
        }

        #region CaptureCallBack
        public override int SampleCallback(IMediaSample pSample)
        {
            return SampleCallbackForAvi(pSample);
        }
        #endregion
    }
    public class ImageExportHandlerDefaultH264Image : ImageHandlerDefaultH264Image
    {
        public ImageExportHandlerDefaultH264Image(int MyVideoNumber, string CamName) : base(MyVideoNumber, CamName)
        {
        }
        protected override AMMediaType GetVideoMediaType(Guid mediaSubType, short BitCount, int Width, int Height)
        {
            // For sizes above 1920x1080 the subtype is swapped before the base builds the media
            // type. For example, 2560x1440 and a portrait 1080x1920 both switch, while exactly
            // 1920x1080 does not.
            if (Width > 1920 || Height > 1080)
            {
                // The new GUID is also stored in the MyMediaSubType field, so it stays on the
                // instance after this call; nothing here sets it back for smaller sizes.
                MyMediaSubType = new Guid("31637661-0000-0010-8000-00AA00389B71");
                mediaSubType = MyMediaSubType;
            }
            AMMediaType MyVideoMediaType = base.GetVideoMediaType(mediaSubType, BitCount, Width, Height);

            VideoInfoHeader VideoInfo = new VideoInfoHeader();

            //backup
            Marshal.PtrToStructure(MyVideoMediaType.formatPtr, VideoInfo);

            //change frame rate for synchronizing
            VideoInfo.AvgTimePerFrame = AviFrameDurationTicks;
            // Same header rewrite as the other handlers, applied to whichever subtype was chosen
            // above.
            MyVideoMediaType.formatPtr = Marshal.AllocCoTaskMem(Marshal.SizeOf(VideoInfo));
            Marshal.StructureToPtr(VideoInfo, MyVideoMediaType.formatPtr, false);

            return MyVideoMediaType;
        }

        public override Timeshift Timeshift
        {
            get
            {
                return new Timeshift();
            }
            set
            {

            }
        }

        #region CaptureCallBack
        /// <summary>
        /// H.264 samples also take the shared AVI path, whichever subtype was chosen.
        /// </summary>
        public override int SampleCallback(IMediaSample pSample)
        {
            return SampleCallbackForAvi(pSample);
        }
        #endregion
    }
}
