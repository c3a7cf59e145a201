/*
 * Turns each JPEG frame queued in the synchronized image buffer into raw bitmap pixels, written
 * bottom row first into the sample memory that GetImage receives. GetImage takes the timestamp of
 * the oldest frame and then decodes it with the WPF JPEG decoder while Net35Available holds, or
 * with GDI+ otherwise. A failed WPF load or decode clears that flag, so later frames take the GDI+
 * path. Both paths remove the frame after handling it, except when the WPF path throws. The WPF
 * path reuses one unmanaged scratch block, Scan0, which Dispose frees.
 */
using System;
using DirectShowLib;
using GenericSampleSourceFilterClasses;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using SolneDor.IVS.Globals;
using System.IO;
using System.Windows.Media.Imaging;
namespace SolneDor.IVS.Renderer
{
	public class ImageHandlerDefaultMJPEGImageBitmap : ImageHandler
	{
    /// <summary>
    /// Byte size of the block at Scan0. Each frame's size is compared with it to decide whether the
    /// block must be reallocated.
    /// </summary>
    int IntPtrSize;
		public ImageHandlerDefaultMJPEGImageBitmap(int MyVideoNumber, string CamName)
			: base(MyVideoNumber, CamName)
		{
			MyMediaSubType = VideoCodec.BITMAP; /// this is bitmap
			MyVideoSource = VideoSource.DefaultMJPEG;
		}

		/// <summary>
		/// Unmanaged scratch memory that holds the decoded, top-down WPF pixels before the rows are
		/// copied, flipped, into the sample. It stays zero until the first WPF decode.
		/// </summary>
		IntPtr Scan0 = IntPtr.Zero;


		#region --dispose--
		public override void Dispose()
		{
			// Only the WPF path allocates Scan0, so it can still be zero here.
			if (Scan0 != IntPtr.Zero)
				Marshal.FreeCoTaskMem(Scan0);
			base.Dispose();
		}
		#endregion

		#region --SetMediaType--

		protected override AMMediaType GetVideoMediaType(Guid mediaSubType, short BitCount, int Width, int Height)
		{

			AMMediaType imt = base.GetVideoMediaType(mediaSubType, BitCount, Width, Height);
			// Uncompressed bitmap frames all have the same byte size, so the samples are marked as
			// fixed size.
			imt.fixedSizeSamples = true;


			return imt;

		}
		#endregion

		#region --callback--
		/// <summary>
		/// Binds the C runtime memcpy. Callers must keep both ranges inside their buffers; the row
		/// loops do this for the destination by checking against iSize.
		/// </summary>
		[DllImport("msvcrt.dll", EntryPoint = "memcpy")]
		public static extern void CopyMemory(IntPtr pDest, IntPtr pSrc, int length);
		/// <summary>
		/// Needs at least one frame in mySyncdImageBuffer, since the timestamp is read from index 0
		/// before decoding. It always returns 0, and iRead reports how many bytes were written to
		/// ip, which is zero when decoding failed.
		/// </summary>
		internal override int GetImage(IntPtr ip, int iSize, out int iRead, out bool Continue, out bool SEIEndMessage, out bool SetDiscontinuityExplicit, out long Timestamp)
		{
			SetDiscontinuityExplicit = false;
			Continue = true;
			SEIEndMessage = false;
			Timestamp = ((ImageHandlerBufferData)mySyncdImageBuffer[0]).TimeStamp;
			/// decode jpeg
			try
			{
				if (Net35Available)
				{
					return GetImageNet35(ip, iSize, out iRead);
				}
				else
				{
					return GetImageNet20(ip, iSize, out iRead);
				}
			}
			catch (FileNotFoundException ex)
			{
				Net35Available = false;
				log.Error("[Renderer.Imagehandler.GetImage]:Fast JPEG Decoding failed. .Net 3.5 not found. Trying .net2.0 !!", ex);
				iRead = 0;
				Continue = true;
				SEIEndMessage = false;
				return 0;
			}
			catch (Exception ex)
			{
				log.Error("[Renderer.Imagehandler.GetImage]: " + new Error(ErrorCode.DSUnknownVideoError).ToString() + CamName, ex);
				iRead = 0;
				Continue = true;
				SEIEndMessage = false;
				return 0;
			}
		}

		/// <summary>
		/// GDI+ decode path. The frame is always removed from the buffer, even after a decode
		/// error, which sends nothing.
		/// </summary>
		private int GetImageNet20(IntPtr ip, int iSize, out int iRead)
		{
			iRead = ((ImageHandlerBufferData)mySyncdImageBuffer[0]).MyBuffer.Length;
			try
			{

				using (MemoryStream bmpStream = new MemoryStream(
						((ImageHandlerBufferData)mySyncdImageBuffer[0]).MyBuffer, 0, ((ImageHandlerBufferData)mySyncdImageBuffer[0]).MyBuffer.Length
					))
				using (Bitmap bmp = new Bitmap(bmpStream))
				{


				// Bytes per pixel are 4 for 32-bit RGB and 3 otherwise, so a 640 x 480 24-bit
				// frame gives iRead = 640 * 480 * 3 = 921600.
				int Size = 3;
				if (bmp.PixelFormat == PixelFormat.Format32bppRgb)
					Size = 4;
				iRead = bmp.Width * bmp.Height * Size;


				BitmapData bd = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), //rectangle - image to lock
					ImageLockMode.ReadOnly, // lock mode - "we want to read but not to use yourself
					bmp.PixelFormat //format - what to do with it
					);


				IntPtr sourceScan0 = bd.Scan0;

				int stride = bmp.Width * Size;
				// Writes destination row i from source row Height - 1 - i, which flips the image.
				// With a 1920-byte stride, row i is copied only while (i + 1) * 1920 fits in
				// iSize, so a short sample receives only its first rows.
				for (int i = 0; i < bmp.Height && (long)(i + 1) * stride <= iSize; i++)
				{
					int k = bmp.Height - i - 1;
					CopyMemory(new IntPtr(ip.ToInt64() + i * stride), new IntPtr(sourceScan0.ToInt64() + k * stride), iRead / bmp.Height);
				}

				bmp.UnlockBits(bd);
				}
			}///try
			catch (Exception ex)
			{
				log.Error("[Renderer.Imagehandler.GetImage]: " + new Error(ErrorCode.DSUnknownVideoError).ToString() + CamName, ex);
				iRead = 0;
			}
			// Clamps the reported count to the sample size, because the loop never writes more
			// than iSize bytes.
			if (iRead > iSize)
			{
				log.Error("[Renderer.Imagehandler]Buffer lenght longer than expected" + CamName);
				iRead = iSize;
			}
			/// delete data

			lock (mySyncdImageBuffer.SyncRoot)
			{
				mySyncdImageBuffer.RemoveAt(0);
				// Trims spare capacity only when it exceeds the midpoint between the minimum and
				// maximum sample counts. With 4 and 20 the threshold is 4 + 16 / 2 = 12.
				if (mySyncdImageBuffer.Capacity > MinimumSamplesInBuffer + (MaximumSamplesInBuffer - MinimumSamplesInBuffer) / 2)
					mySyncdImageBuffer.TrimToSize();

			}

			return 0;
		}


		/// <summary>
		/// WPF decode path. Unlike GetImageNet20, it removes the frame only when decoding succeeds.
		/// Any exception also clears Net35Available, so the next call decodes this same frame with
		/// GDI+.
		/// </summary>
		private int GetImageNet35(IntPtr ip, int iSize, out int iRead)
		{
			iRead = ((ImageHandlerBufferData)mySyncdImageBuffer[0]).MyBuffer.Length;
			try
			{
				MemoryStream stream = new MemoryStream(((ImageHandlerBufferData)mySyncdImageBuffer[0]).MyBuffer, 0, ((ImageHandlerBufferData)mySyncdImageBuffer[0]).MyBuffer.Length);
				System.Windows.Media.Imaging.JpegBitmapDecoder decoder = new System.Windows.Media.Imaging.JpegBitmapDecoder(stream, System.Windows.Media.Imaging.BitmapCreateOptions.None, System.Windows.Media.Imaging.BitmapCacheOption.None);
				Int32 size = 3;
				// Bgr32 frames use 4 bytes per pixel and other formats use 3, which matches the
				// stride passed to CopyPixels below.
				if (decoder.Frames[0].Format == System.Windows.Media.PixelFormats.Bgr32)
				{
					size = 4;
				}
				iRead = decoder.Frames[0].PixelHeight * decoder.Frames[0].PixelWidth * size;
        // Allocates the scratch block on first use and replaces it only when the frame size
        // changes, so a stream of same-sized frames reuses one block.
        if (Scan0 == IntPtr.Zero)
        {
          Scan0 = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(iRead);
          IntPtrSize = iRead;
        }
        else if (IntPtrSize != iRead)
        {
          System.Runtime.InteropServices.Marshal.FreeCoTaskMem(Scan0);
          Scan0 = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(iRead);
          IntPtrSize = iRead;
        }
				// An empty rectangle copies the whole frame, top row first, into Scan0 with no row
				// padding.
				decoder.Frames[0].CopyPixels(System.Windows.Int32Rect.Empty, Scan0, iRead, decoder.Frames[0].PixelWidth * size);

				//the first buffer line is the buttom line!!
				//the MC uses the line in the order they are given.
				//so here we have to "reverse" the buffer by copy the lastline to the first line and
				//the first line to the last line.


				Int32 stride = decoder.Frames[0].PixelWidth * size;
				// Flips the rows the same way as the GDI+ path and is bounded by iSize in the same
				// way, so only whole rows that fit are written.
				for (Int32 i = 0; i < decoder.Frames[0].PixelHeight && (long)(i + 1) * stride <= iSize; i++)
				{
					Int32 k = decoder.Frames[0].PixelHeight - i - 1;
					CopyMemory(new IntPtr(ip.ToInt64() + i * stride), new IntPtr(Scan0.ToInt64() + k * stride), iRead / decoder.Frames[0].PixelHeight);
				}
			}///try
			catch (FileNotFoundException ex)
			{
				Net35Available = false;
				log.Error("[Renderer.Imagehandler.GetImage]:Fast JPEG Decoding failed. .Net 3.5 not found. Trying .net2.0 !!", ex);
				iRead = 0;
				return 0;
			}
			catch (Exception ex)
			{

				log.Error("[Renderer.Imagehandler.GetImage]: " + new Error(ErrorCode.DSUnknownVideoError).ToString(), ex);
				Net35Available = false;
				log.Error("[Renderer.Imagehandler.GetImage]:Fast JPEG Decoding failed. .Net 3.5 not found. Trying .net2.0 !!", ex);
				iRead = 0;
				return 0;

			}
			if (iRead > iSize)
			{
				log.Error("[Renderer.Imagehandler]Buffer lenght longer than expected" + CamName);
				iRead = iSize;
			}
			/// delete data

			lock (mySyncdImageBuffer.SyncRoot)
			{
				// Removal and capacity trimming are the same as in the GDI+ path.
				mySyncdImageBuffer.RemoveAt(0);
				if (mySyncdImageBuffer.Capacity > MinimumSamplesInBuffer + (MaximumSamplesInBuffer - MinimumSamplesInBuffer) / 2)
					mySyncdImageBuffer.TrimToSize();

			}

			return 0;
		}
		#endregion

	}
}
