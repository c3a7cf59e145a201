/*
 * Image handler for MJPEG streams: it reports MJPG as its media subtype and fills each output
 * sample of the generic source filter with one stored JPEG frame. MyFillBuffer advances a circular
 * read index over the buffered frames, copies the frame bytes into the sample after checking them
 * against the size the filter allows, passes the index to the timestamp tracker and trims the
 * buffer. When no frame is buffered it appends a black frame one 25 fps interval later and
 * delivers that. Each return path signals MediaSampleWaiter.
 */
using System;
using DirectShowLib;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using GenericSampleSourceFilterClasses;
using log4net;
using SolneDor.IVS.Globals;
using FilterImport;

namespace SolneDor.IVS.Renderer
{
	public class ImageHandlerDefaultMJPEGImageBitmap : ImageHandler
	{
		/// <summary>
		/// Hides the base class logger, so messages carry this class's name.
		/// </summary>
		new internal static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

		public ImageHandlerDefaultMJPEGImageBitmap(int MyVideoNumber, string CamNameString)
		{
			this.MyVideoSource = VideoSource.DefaultMJPEG;
			this.MyVideoNumber = MyVideoNumber;
			this.CamNameString = CamNameString;
			this.HandlerCatchUpSpaceCheck = true;
			MediaSubtype = DirectShowLib.MediaSubType.MJPG;
			log.Debug("Created ImageHandlerDefaultImage" + this.VideoGraphicalLifeFeedbackString);
		}

        /// <summary>
        /// InitTranscoding reads this to choose the RTSP grabber subtype, so MJPEG reaches the RTSP
        /// server unchanged when streaming without transcoding.
        /// </summary>
        public override Guid GetMediaSubType()
        {
            return MediaSubType.MJPG;
        }
	
		/// <summary>
		/// FrameNumberBufferCounter is the read index into MyFrames and FramesCounter the number of
		/// buffered frames; the index wraps by subtraction, e.g. 4 with 5 frames becomes 0. maxsize
		/// points to an Int32 holding the largest sample the filter accepts.
		/// </summary>
		protected override int MyFillBuffer(System.IntPtr SamplePointer, ref ulong BytesCounter, System.IntPtr maxsize)
		{
			NextMediaSampleAvailable = false;
			FrameNumberBufferCounter++;
			if (FrameNumberBufferCounter >= FramesCounter)
			{
				FrameNumberBufferCounter = FrameNumberBufferCounter - FramesCounter;
			}
			if (FramesCounter > 0)
			{
				if (MyTimeStampTracker != null)
				{
					// With a timeshift active, the stream time follows the tracker's last
					// delivered timestamp.
					if (Timeshift.In != 0)
					{
						NextStreamTimeStamp = MyTimeStampTracker.LastDeliveredTimestamp;
					}
				}
				// Read as unsigned, so the test below fires when the allowed size is zero.
				ulong maxsize2 = (ulong)Marshal.ReadInt32(maxsize);
				if (maxsize2 <= 0)
				{
					MediaSampleWaiter.Set();
					Int32 hr2 = DsResults.E_InvalidMediaType;
					return hr2;
				}

			}
			else
			{
				// Empty buffer: the stream time advances by 10,000,000 / 25 = 400,000, one 25 fps
				// frame where 10,000,000 is one second, and a black I-frame with that time is
				// appended under BufferAccess and becomes the frame read below.
				NextStreamTimeStamp += (long)((double)(10 * 1000 * 1000) / (double)25);
				BufferAccess.WaitOne();
				SolneDorFrameData NewSample;
				NewSample = new SolneDorFrameData();
				NewSample.FrameData = ImageBlackBox;
                NewSample.Imagewidth = this.VideoGraphSetupData.samplewidth;
                NewSample.Imageheight = this.VideoGraphSetupData.sampleheight;
                NewSample.FrameType = (int)RealVideoFrameType.FRAMETYPE_IFRAME;
                NewSample.TimeStamp = NextStreamTimeStamp;
				MyFrames.Add(NewSample);

				FramesCounter++;
				BufferAccess.ReleaseMutex();
				FrameNumberBufferCounter = 0;
			}

            // Reads MyFrames at the read index, also on the black-frame path, which puts its frame
            // into MyFrames.
            byte[] FrameBytes = (byte[])MyFrames[(int)FrameNumberBufferCounter].FrameData;
			// A frame larger than the sample fails with E_InvalidMediaType instead of being cut.
			int MaxSampleSize = Marshal.ReadInt32(maxsize);
			if (FrameBytes.Length > MaxSampleSize)
			{
				log.Error("Frame size " + FrameBytes.Length.ToString() + " exceeds sample buffer size " + MaxSampleSize.ToString() + this.CamNameString);
				MediaSampleWaiter.Set();
				return DsResults.E_InvalidMediaType;
			}
            Marshal.Copy(FrameBytes, 0, SamplePointer, FrameBytes.Length);
			// BytesCounter tells the caller how many bytes of the sample are valid.
			BytesCounter = (UInt32)FrameBytes.Length;
			if (MyTimeStampTracker != null)
			{
                 // The tracker gets the index of the frame just delivered.
                 MyTimeStampTracker.DeliverNewTimeStamp((Int32)FrameNumberBufferCounter);
			}
			CutBuffer();
			MediaSampleWaiter.Set();
			Int32 hr = 0;
			return hr;
		}
		

	}
}
