/*
 * Passes MJPEG media types to the generic sample source filter for live display and, in a derived
 * class, for AVI export. The export variant writes a fixed frame duration into the format block,
 * ignores timeshift, and sends every sample through the AVI callback.
 */
using System;
using SolneDor.IVS.Globals;
using DirectShowLib;
using GenericSampleSourceFilterClasses;
namespace SolneDor.IVS.Renderer
{
	public class ImageHandlerDefaultMJPEGImage : ImageHandler
	{
		#region "--Public--"

		public ImageHandlerDefaultMJPEGImage(int MyVideoNumber, string CamName)
			: base(MyVideoNumber, CamName)
		{
			MyMediaSubType = VideoCodec.MJPEG;
			MyVideoSource = VideoSource.DefaultMJPEG;
		}

		public override int SetMediaType(IGenericSampleConfig psc, int width, int height, int BufferSize)
		{
			Width = width; Height = height;
			// Builds an MJPEG format with a bit count of 8 for the given size; it is freed only
			// after the filter has accepted it.
			AMMediaType imt = GetVideoMediaType(MyMediaSubType, 8, Width, Height);
			CbData = BufferSize;
			int hr = 0;
			hr = psc.SetMediaTypeEx(imt, BufferSize);
			hr = GraphControl.CheckForError(hr, "SetMediaType,Error Setting Media Type");
			if (hr < 0)
				return hr;

			DsUtils.FreeAMMediaType(imt);
			return 0;
		}
		#endregion
	}

	public class ImageExportHandlerDefaultMJPEGImage : ImageHandlerDefaultMJPEGImage
	{
		#region "--Public--"

		public ImageExportHandlerDefaultMJPEGImage(int MyVideoNumber, string CamName)
			: base(MyVideoNumber, CamName)
		{
			MyMediaSubType = VideoCodec.MJPEG;
		}

		protected override AMMediaType GetVideoMediaType(Guid mediaSubType, short BitCount, int Width, int Height)
		{
			AMMediaType mediaType = base.GetVideoMediaType(mediaSubType, BitCount, Width, Height);
			VideoInfoHeader VIH = new VideoInfoHeader();
			// Copies the base format block into a managed VideoInfoHeader so that AvgTimePerFrame
			// can be set, then writes it into newly allocated memory.
			System.Runtime.InteropServices.Marshal.PtrToStructure(mediaType.formatPtr, VIH);
			VIH.AvgTimePerFrame = AviFrameDurationTicks;
			mediaType.formatPtr = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(System.Runtime.InteropServices.Marshal.SizeOf(VIH));
			System.Runtime.InteropServices.Marshal.StructureToPtr(VIH, mediaType.formatPtr, false);

			return mediaType;
		}
		/// <summary>
		/// Each read returns a new, empty Timeshift, and any assigned value is dropped.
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
		#endregion
		public override int SampleCallback(IMediaSample pSample)
		{

			return SampleCallbackForAvi(pSample);

		}
	}




}
