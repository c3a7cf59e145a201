/*
 * Runs a motion search over one time slice of a camera's archive and returns the frames where
 * motion starts, with their timestamps. InitSearch stores the slice, widens the requested range by
 * EdgeMs for slices that have neighbours, and starts the archive decoder. StartSearch then
 * requests the frames and drains the decoder's buffer on the calling thread. Each frame is queued,
 * and once more than four are queued, the fourth is compared with the three before it inside the
 * area-of-interest mask, and then the oldest is dropped. Several modules share the static ARE
 * array, one event per module index, which the frame callback and KillModule set to wake a waiting
 * loop.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Decoder4Service;
using SolneDor.IVS.PRImageProcessing;
using SolneDor.IVS.Renderer;
using System.Threading;
using System.Drawing.Imaging;
using SolneDor.IVS.Utils;
using System.Diagnostics;

namespace SolneDor.IVS.ISearch
{
	public class ISearchModul
	{
		/// <summary>
		/// Holds the motion frames found inside [searchBegin, searchEnd), in the order they were
		/// found; StartSearch turns them into images.
		/// </summary>
		public ResultList ISearchResults = new ResultList();
		private int myID = -1;

		public ArchiveDecoder4ServiceObject myArchiveCamera = null;

		/// <summary>
		/// Set by KillModule; ProcessFrames checks it on each loop pass and stops when it is true.
		/// </summary>
		public bool cancel = false;
		/// <summary>
		/// Once true, the mask is rebuilt only when the tested frame's size differs from the three
		/// frames before it.
		/// </summary>
		public bool DidMaskSettings = false;
		/// <summary>
		/// Progress as a fraction of the requested range, updated for each tested frame by
		/// calculatePercentage.
		/// </summary>
		public double percentage = 0.0;

		protected ImageCollectionData lastIcd;
		private long searchBegin = 0;
		private long searchEnd = 0;
		// A later slice's module also reads the frames of the EdgeMs before its slice and an
		// earlier one those after it, so each slice's first and last frames are tested against the
		// three frames before them, with the motion state of the frame before, as one module
		// tests them; only changes inside the slice are reported (5 s hold four frames at 1 fps).
		private const long EdgeMs = 5000;
		/// <summary>
		/// The widened range actually requested from the archive; for example, a middle module with
		/// slice 10000 to 20000 requests 5000 to 25000.
		/// </summary>
		private long requestBegin = 0;
		private long requestEnd = 0;
		private UniversalRegionTypeCollection areaOfInterest = null;
		/// <summary>
		/// Sliding window of frames: index 3 is the frame under test and indexes 0 to 2 are its
		/// predecessors. It is locked because DoFullSearch is public.
		/// </summary>
		private ISearchImageFrameCollection Images = new ISearchImageFrameCollection();
		private PrMatrixRGB myImage = new PrMatrixRGB();
		/// <summary>
		/// One event per module index, shared across instances; it has 4 slots here, so myID must
		/// stay below 4 unless ARE is null when InitSearch first runs.
		/// </summary>
		public static AutoResetEvent[] ARE = new AutoResetEvent[4];

		// Settings
		private ISearchPreferences searchPreferences = new ISearchPreferences();
		/// <summary>
		/// True while consecutive tested frames show motion; only the first frame of such a run is
		/// reported unless DeadTime is zero or less.
		/// </summary>
		private bool wasMotionBefore = false;
		private long oldTime = 0;
		static public object ModuleLock = new object();

		public delegate void SendRequestFramesCB(ArchiveDecoder4ServiceObject cgo);
		private object camLock = new object();

		private ISearchImageFrame actualISImageFrame;

		#region setup
		/// <summary>
		/// Must run before StartSearch. If the entity lookup or the decoder construction throws,
		/// myArchiveCamera stays null and Init is skipped; errors are only logged.
		/// </summary>
		public void InitSearch(long searchBegin, long searchEnd, Guid installationID, long CamID, Control oneControl, int myID, int numberOfModules)
		{
			this.myID = myID;
			lock (ModuleLock)
			{
				if (ARE == null)
				{
					ARE = new AutoResetEvent[numberOfModules];
				}
			}

			ARE[myID] = new AutoResetEvent(false);

			try
			{
				this.searchEnd = searchEnd;
				this.searchBegin = searchBegin;
				// Module 0 starts exactly at searchBegin and the last module ends at searchEnd;
				// every other module extends by EdgeMs on the side that faces a neighbour.
				requestBegin = myID > 0 ? searchBegin - EdgeMs : searchBegin;
				requestEnd = myID < numberOfModules - 1 ? searchEnd + EdgeMs : searchEnd;
				IEntity ae0;
                CoreServiceProxies.CoreServiceHelper.GetIEntityMgrProxy(installationID).GetEntityByID(CamID, out ae0);
				myArchiveCamera = new ArchiveDecoder4ServiceObject(ae0);
				myArchiveCamera.Start(0);
				log.Debug("Init CGO for SearchModule");
			}
			catch { log.Error("Error initiating SearchModule"); }

			if (myArchiveCamera != null)
			{
				try
				{
					Error ierr = myArchiveCamera.Init();
					if (ierr.Code != ErrorCode.OK)
					{
						log.Error("Error initiating AchriveModule" + ierr.ToString());
					}
				}
                catch { log.Error("Error initiating SearchModule with defaults"); }
			}
		}
		#endregion
		#region Launch request
		public void SendRequestFrames(ArchiveDecoder4ServiceObject cgo)
		{
			DateTime re1 = TimeUtils.LongToDateTime(searchBegin);
			DateTime re2 = TimeUtils.LongToDateTime(searchEnd);

			int wait = 0;
			// Polls at most 21 times at 500 ms (10.5 s), pumping the message loop, then requests
			// frames whether or not the camera connected.
			while (!cgo.camera.Connected)
			{
				Application.DoEvents();  // for the snapshot port
				System.Threading.Thread.Sleep(500);
				wait += 500;
				if (wait > 10000) break;
			}

			// OnRequestedImageBlocks is the per-frame callback; the range is the widened request
			// range, not the slice.
			cgo.RequestFrames(new ImageCollection.NextFrameReadyCallback(OnRequestedImageBlocks), new ArrayList(new int[] { 0, 33, 35 }), -1, requestBegin, requestEnd);
		}
		#endregion
		#region Search
		/// <summary>
		/// Blocks until ProcessFrames ends, then converts each stored result to an Image; with no
		/// results, both arrays in the returned object stay null.
		/// </summary>
		public SearchResults StartSearch(UniversalRegionTypeCollection aoi)
		{

			areaOfInterest = aoi;

			SearchResults result = new SearchResults();

			SendRequestFrames(myArchiveCamera);

			ProcessFrames();
			if (ISearchResults != null && ISearchResults.Count > 0)
			{
				result.Images = new Image[ISearchResults.Count];
				result.TimeStamps = new long[ISearchResults.Count];
				for (int i = 0; i < ISearchResults.Count; i++)
				{
					result.TimeStamps[i] = ISearchResults.item(i).timestamp;
					result.Images[i] = myImage.ArrayToImage(ISearchResults.item(i).data, false, ISearchResults.item(i).ResX, ISearchResults.item(i).ResY);
				}
			}
			return result;
		}
		private void ProcessFrames()
		{
			bool requestFinished = false;
			myImage.ObjectSize = searchPreferences.ObjectSize;
			// Ends on cancel or on request completion, which is detected by LastFrameOfRequest or
			// by an empty buffer once RequestedPacketsComplete is set, and only after at least one
			// frame was consumed.
			while ((!cancel) && (!requestFinished))
			{
				if (myArchiveCamera.MyDecodedImageBuffer.Count > 0)
				{
					lastIcd = myArchiveCamera.MyDecodedImageBuffer.ConsumeImage();
					if (lastIcd != null)
					{
						lock (Images)
						{
							// Frames are cloned before queueing, and flipping is applied to the
							// clone; note that height is passed before width.
							Images.add(new ISearchImageFrame(
								(byte[])(lastIcd.FlipImage ? myImage.flip((byte[])lastIcd.ImageArray.Clone(), lastIcd.videoWidth, lastIcd.videoHeight) : lastIcd.ImageArray.Clone()),
															 lastIcd.videoHeight, lastIcd.videoWidth, lastIcd.timestamp));
						}
					}
					// Testing starts at five queued frames; each test removes one frame, so the
					// queue stays near five.
					if (Images.Count > 4) DoFullSearch();

					if (lastIcd != null)
					{
						TimeUtils.LongToDateTime(lastIcd.timestamp);
						if (lastIcd.LastFrameOfRequest)
							requestFinished = true;
					}
				}
				else
				{
					// Wakes on the callback's signal (more than 10 buffered frames) or on
					// KillModule, and otherwise after 2 s so the completion checks below still
					// run.
					ARE[myID].WaitOne(2000, false); // WaitOne with 2 seconds, make sure the thread ends when the srequest has no 
													//socket not found exception
				}

				if (lastIcd != null && myArchiveCamera != null)
				{
					if (myArchiveCamera.MyDecodedImageBuffer.Count <= 0 && myArchiveCamera.RequestedPacketsComplete)

						requestFinished = true;
					if (lastIcd.LastFrameOfRequest)
						requestFinished = true;
				}
			}
		}
		/// <summary>
		/// Without an area of interest the matrix is only initialised for the frame size; otherwise
		/// an RGB mask is built and only the first byte of each pixel is inspected.
		/// </summary>
		private void setMaskParameter2Matrix(ISearchImageFrame myssif)
		{
			
			if (areaOfInterest == null)
			{
				myImage.initThis(myssif.width, myssif.height);
				return;
			}
			
				myImage.Width = myssif.width;
				myImage.Height = myssif.height;

                //det mask soll aus der areaOfInterest generiert werden
				myImage.detectionMask = calculateMask(areaOfInterest, myssif.width, myssif.height);

				int x = 0;
				int gesamt = 0;
				for (x = 0; x < myImage.detectionMask.Length; x = x + 3)
				{
					if (myImage.detectionMask[x] > 0)
						break;
				}
				// Index of the first byte of the first masked pixel, or the array length when no
				// pixel is set.
				myImage.firstByteMask = x;

				// Scans backwards and stops at 3 at the lowest, so lastByteMask is 3 when no pixel
				// past the first is set.
				for (x = myImage.detectionMask.Length - 3; x > 3; x = x - 3)
				{
					if (myImage.detectionMask[x] > 0)
						break;
				}
				myImage.lastByteMask = x;

				for (x = 0; x < myImage.detectionMask.Length; x = x + 3)
				{
					if (myImage.detectionMask[x] > 0)
						gesamt += 3;
				}
				
		}

		public void calculatePercentage(long time)
		{
			try
			{
				// Example: requestBegin 5000, requestEnd 25000 and time 15000 give 0.5; a
				// zero-length range yields infinity or NaN in double arithmetic rather than an
				// exception.
				percentage = (double)((double)(time - requestBegin) / (double)(requestEnd - requestBegin));
			}
			catch { }
		}
		public void DoFullSearch()
		{
			lock (Images)
			{
				if (Images.Count > 4)
				{


					// The non-short-circuit & evaluates every null check; all four oldest frames
					// must be present before testing.
					if (!(Images.Item(2) == null) & !(Images.Item(1) == null) & !(Images.Item(0) == null) & !(Images.Item(3) == null))
					{
				
						actualISImageFrame = Images.Item(3);
						calculatePercentage(actualISImageFrame.timestamp);
						if (!DidMaskSettings)
						{
							setMaskParameter2Matrix(actualISImageFrame);
							DidMaskSettings = true;
						}

						// If any predecessor differs in size from the frame under test, the mask
						// is rebuilt for the new size and this frame is not tested for motion.
						if (!((actualISImageFrame.height == Images.Item(2).height) &
								(actualISImageFrame.width == Images.Item(2).width) &
								(actualISImageFrame.height == Images.Item(1).height) &
								(actualISImageFrame.width == Images.Item(1).width) &
								(actualISImageFrame.height == Images.Item(0).height) &
								(actualISImageFrame.width == Images.Item(0).width)))
						{
							setMaskParameter2Matrix(actualISImageFrame);
						}
						else
						{
							if (isMotion(actualISImageFrame.data, Images.Item(2).data, Images.Item(1).data, Images.Item(0).data))
							{
								// Wir haben eine Bewegung ... mal sehen ob das die erste in Reihe ist
  
                                if (!wasMotionBefore | (searchPreferences.DeadTime <= 0))  
								{
									myImage.showMarkers = true;
									// Frames in the EdgeMs margins still update the motion state
									// but are not reported; the slice end is exclusive.
									if (actualISImageFrame.timestamp >= searchBegin && actualISImageFrame.timestamp < searchEnd)
										ISearchResults.add(actualISImageFrame.data, actualISImageFrame.timestamp, actualISImageFrame.width, actualISImageFrame.height);
									wasMotionBefore = true;
									oldTime = actualISImageFrame.timestamp;
								}
                            }
							else
							{
								// Bei der Person ist keine Bewegung zum letzten Zeitpunkt gewesen
								wasMotionBefore = false;
							}
						}
						if (Images.Count > 0)
						{
							// Dropping the oldest frame shifts the window, so the next queued
							// frame becomes index 3.
							Images.RemoveAt(0);
						}
					}
					else
					{
						// Mindestens ein BIld ist null, daher loeschen wir dies
						try
						{
							// Removes only one null frame, checking from index 3 downwards; a
							// later call handles any other.
							if (Images.Item(3) == null)
								Images.RemoveAt(3);
							else if (Images.Item(2) == null)
								Images.RemoveAt(2);
							else if (Images.Item(1) == null)
								Images.RemoveAt(1);
							else if (Images.Item(0) == null)
								Images.RemoveAt(0);
						}
						catch { }
					}
				}
			}
		}

        public bool isMotion(byte[] actualImage, byte[] previous1, byte[] previous2, byte[] previous3)
		{  
			byte[] results = null;
			int pixel = 0;
			try
			{
				// PixelThreshold is passed to Motion4 and is also the count that pixel must
				// exceed; any exception counts as no motion.
				myImage.Motion4(actualImage, previous1, previous2, previous3, searchPreferences.PixelThreshold, out results, out pixel);

				if (pixel > searchPreferences.PixelThreshold)
					return true;
				else
					return false;
			}
			catch { return false; }

		}

		///////////////////////////////////
		private byte[] calculateMask(UniversalRegionTypeCollection urtc, Int32 width, Int32 height)
		{
			// Draws the regions white on a black bitmap of the frame size, so nonzero mask bytes
			// mark the area of interest; the regions are rescaled in place in the collection.
			Image myBitmap = null;
			myBitmap = new Bitmap(width, height);
		
			Graphics g = Graphics.FromImage(myBitmap);
			g.Clear(Color.Black);
			Color myWhiteColor = Color.FromArgb(255, Color.White);
			SolidBrush myWhiteBrush = new SolidBrush(myWhiteColor);
			for (int i = 0; i < urtc.Count; i++)
			{
				try
				{
					if (urtc[i] != null)
					{
						urtc[i] = recalculateRegions(urtc[i], width, height);
						switch (urtc[i].Type)
						{
							case UniversalRegionType.RegionType.Rectangle:
								g.DrawRectangle(new Pen(Color.White), urtc[i].myrect);
								g.FillRectangle(myWhiteBrush, urtc[i].myrect);
								break;
							case UniversalRegionType.RegionType.Ellipse:
								g.DrawEllipse(new Pen(Color.White), urtc[i].myrect);
								g.FillEllipse(myWhiteBrush, urtc[i].myrect);
								break;
							case UniversalRegionType.RegionType.Polygon:
								g.DrawPolygon(new Pen(Color.White), urtc[i].mypoints);
								g.FillPolygon(myWhiteBrush, urtc[i].mypoints);
								break;
							case UniversalRegionType.RegionType.Magic:
								g.DrawPolygon(new Pen(Color.White), urtc[i].mypoints);
								g.FillPolygon(myWhiteBrush, urtc[i].mypoints);
								break;
						}
					}
				}
				catch { };
			}
			byte[] mymask = myImage.ImageToArray(new Bitmap(myBitmap));
			return mymask;
		}
		private UniversalRegionType recalculateRegions(UniversalRegionType urt, int newwidth, int newheight)
		{
			if ((urt.ResolutionX != newwidth) || (urt.ResolutionY != newheight))
			{
				// Example: a region stored at 640×480 and used on 320×240 frames gives rx = ry =
				// 0.5, so a rectangle at (100,50) of size 200×100 becomes (50,25) of size 100×50;
				// the int casts truncate.
				double rx = (double)((double)newwidth / (double)urt.ResolutionX);
				double ry = (double)((double)newheight / (double)urt.ResolutionY);
				switch (urt.Type)
				{
					case UniversalRegionType.RegionType.Rectangle:
					case UniversalRegionType.RegionType.Ellipse:
						urt.myrect.X = (int)(urt.myrect.X * rx);
						urt.myrect.Y = (int)(urt.myrect.Y * ry);
						urt.myrect.Width = (int)(urt.myrect.Width * rx);
						urt.myrect.Height = (int)(urt.myrect.Height * ry);
						break;
					case UniversalRegionType.RegionType.Polygon:
					case UniversalRegionType.RegionType.Magic:
						for (int i = 0; i < urt.mypoints.Length; i++)
						{
							urt.mypoints[i].X = (int)(urt.mypoints[i].X * rx);
							urt.mypoints[i].Y = (int)(urt.mypoints[i].Y * ry);
						}
						break;
				}
				// Storing the new resolution makes later calls with the same size leave the region
				// unchanged.
				urt.ResolutionX = newwidth;
				urt.ResolutionY = newheight;
			}
			return urt;
		}
		#endregion
		#region Interface
		#region Interface: Core -> IModuleInterface
		/// <summary>
		/// Runs for each ready frame but wakes ProcessFrames only when more than 10 decoded frames
		/// are buffered.
		/// </summary>
		protected virtual void OnRequestedImageBlocks()
		{
			if (myArchiveCamera != null)
			{
				int count = myArchiveCamera.MyDecodedImageBuffer.Count;

				if (count > 10)
				{
					ARE[this.myID].Set();
				}
			}
		}
		
		/// <summary>
		/// Sets cancel and stops and releases the decoder under camLock, then signals this module's
		/// event so that a waiting ProcessFrames loop wakes and exits.
		/// </summary>
		public void KillModule()
		{
			lock (camLock)
			{
				cancel = true;
				if (myArchiveCamera != null)
				{
					myArchiveCamera.CancelRequest();
					myArchiveCamera.Stop();
					myArchiveCamera.Dispose();
					myArchiveCamera = null;
					Images.Clear();
				}
			}
			ARE[myID].Set();
		}
		#endregion
		#endregion
		
    internal static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

	}

	/// <summary>
	/// Parallel arrays: TimeStamps[i] belongs to Images[i].
	/// </summary>
	public class SearchResults
	{
		public Int64[] TimeStamps;
		public Image[] Images;
		public SearchResults()
		{

		}
	}
}
