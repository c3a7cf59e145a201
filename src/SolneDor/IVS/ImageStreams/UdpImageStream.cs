/*
 * Reassembles a session's UDP segments into content frames and raises OnNewImageStream with each
 * frame, either decoded to a Bitmap or with its header stripped. Init picks the unicast or
 * multicast demux, registers this instance with it under the session ID and starts a worker
 * thread. That thread drains InputQueue, groups segments by the frame number in bytes 12–15 of
 * each segment, and hands frames to sendFrame in strict number order once a frame reports IsReady.
 * sendFrame drops frames when the input backlog grows, and after a loss suppresses P-frames and
 * audio until an I-frame gets through. Dispose stops the worker, closes the demux session and
 * releases the wait handle.
 */
namespace SolneDor.IVS.ImageStreams
{
	#region Using Directives

	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Drawing;
	using System.IO;
	using System.Reflection;
	using System.Runtime.CompilerServices;
	using System.Threading;

	using log4net;

	using SolneDor.IVS;
	using SolneDor.IVS.CoreServiceProxies;
	using SolneDor.IVS.Globals;

	#endregion

	/// <summary>
	/// Receives a compressed image stream over UDP and reassembles its content frames.
	/// </summary>
	public class UdpImageStream : IImageStream, IDisposable, IStreamReceiver
	{
		#region Private Fields (24) 

		/// <summary>
		/// Length of the prefix on an assembled frame: bytes 4–11 hold the timestamp, bytes 12–15
		/// the frame type, and the payload starts after it.
		/// </summary>
		private const int HEADERSIZE = 20;

		private bool anyAudioFrameReceived = false;

		private bool bConfigMode = false;
		private bool bMobotix = false;
		/// <summary>
		/// Once an MxPEG frame is seen on a Mobotix source this stays true, so every later frame
		/// there is passed on as raw payload.
		/// </summary>
		private bool bUseMxPEG = false;

		private bool disposed = false;

		/// <summary>
		/// The worker thread waits on this for up to a second per pass; Dispose closes it and sets
		/// it to null.
		/// </summary>
		private AutoResetEvent dataAvailable;

		private bool DirtyFlagOverride = false;

		private byte[] data;

		private long entID;

		private EntityType entityType;

		private IAsyncResult result;

		/// <summary>
		/// Number of the last frame handed to sendFrame. uint.MaxValue means none yet: the
		/// old-segment test skips it, and lastContentFrameNr + 1 wraps to 0, so frame 0 is expected
		/// first.
		/// </summary>
		private uint lastContentFrameNr = unchecked(Math.Max(0, (uint)(-1)));

		/// <summary>
		/// Used only to warn when a segment's frame number is lower than the previous segment's.
		/// </summary>
		private uint lastReceivedFrameNr = unchecked(Math.Max(0, (uint)(-1)));

		/// <summary>
		/// Compared in sendFrame to detect gaps between delivered frames; 0 turns that check off.
		/// </summary>
		private long lastSentFrameNr = 0;

		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		private int maximumSegmentsPerContentFrame = 1;

		/// <summary>
		/// Frames still being assembled, keyed by frame number. The worker removes the oldest when
		/// more than 5 are held, so at most 6 exist after a segment is added.
		/// </summary>
		private Dictionary<uint, ContentFrame> contentFrames = new Dictionary<uint, ContentFrame>(5);

		private Guid instID;
		private ulong sessionID;
		private long processedSegmentCounter = 0;
		private long invalidSegmentCounter = 0;
		private long completeFramesCounter = 0;
		private long incompleteFramesCounter = 0;

		private bool runThread = true;

		/// <summary>
		/// Volatile because ClearQueue sets it from another thread and the worker reads and clears
		/// it.
		/// </summary>
		private volatile bool clearRequested = false;

		private StreamType streamType;

		private Queue inputQueue = null;

		private Queue unsyncInputQueue = null;

		private Thread t = null;

		private IUdpDemux udpDemux = null;

		private VsMulticast multicast;

		/// <summary>
		/// Counts consecutive segments for frames at or below lastContentFrameNr; any newer segment
		/// resets it.
		/// </summary>
		private int oldFrameSegmentCounter = 0;

		private long unprocessedSegmentCounter = 0;

		private bool UseOptimizedJPEGMode = false;

		/// <summary>
		/// While true, P-frames and audio are not delivered. Backlog drops, frame-number gaps and
		/// evicted incomplete frames set it; only an accepted I-frame clears it.
		/// </summary>
		private bool waitForNextIFrame = true;

		#endregion Private Fields 

		#region Public Fields (7) 

		public bool AnyAudioFrameReceived
		{
			get { return this.anyAudioFrameReceived; }
		}

		public ulong SessionID
		{
			get { return this.sessionID; }
		}

		public long EntityID
		{
			get { return this.entID; }
		}

		public VsMulticast Multicast
		{
			get { return multicast; }
		}

		public Queue InputQueue
		{
			get { return this.inputQueue; }
		}

		public AutoResetEvent DataAvailable
		{
			get { return this.dataAvailable; }
		}

		public bool WaitForNextFullFrame
		{
			get { return this.waitForNextIFrame; }
			set { waitForNextIFrame = value; }
		}

		public bool Running
		{
			get
			{
				return this.running;
			}

			set
			{
				// Unchanged values return early, so the demux is told only about real changes,
				// together with this session's ID.
				if (running == value)
				{
					return;
				}

				this.running = value;
				if (udpDemux != null)
				{
					udpDemux.SetRunning(running, sessionID);
				}
			}
		}

		private bool running = false;

		private OnNewImageStreamHandler NewImageStreamEventHandler;
		private OnConnectionBrokenHandler ConnectionBrokenEventHandler;

		/// <summary>
		/// These pairs throttle warnings: each holds the time of the last warning and the number of
		/// events suppressed since.
		/// </summary>
		public DateTime LastJPEGImageIgnored = new DateTime(2000, 1, 1);
		public int JPEGImagesIgnoredCounter = 0;
		public DateTime LastPFRAMEImageIgnored = new DateTime(2000, 1, 1);
		public int PFRAMEImagesIgnoredCounter = 0;
		public DateTime LastIFRAMEImageIgnored = new DateTime(2000, 1, 1);
		public int IFRAMEImagesIgnoredCounter = 0;
		public DateTime LastLogNotNextContentFrameIgnored = new DateTime(2000, 1, 1);
		public int LogNotNextContentFrameCounter = 0;

		#endregion Public Fields 

		#region Public Events (2) 

		public event OnNewImageStreamHandler OnNewImageStream
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { this.NewImageStreamEventHandler += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.NewImageStreamEventHandler -= value; }
		}

		public event OnConnectionBrokenHandler OnConnectionBroken
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add { this.ConnectionBrokenEventHandler += value; }
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove { this.ConnectionBrokenEventHandler -= value; }
		}

		#endregion Public Events 

		#region Public Methods (7) 

		/// <summary>
		/// Pending segments go at once; frames in assembly are dropped by the worker, which also
		/// resets lastContentFrameNr to the sentinel so the next segment's number is accepted as
		/// new.
		/// </summary>
		public void ClearQueue()
		{
			this.inputQueue.Clear();
			inputQueue.TrimToSize();
			// The worker thread resets its frames before it takes the next segment: a reset made
			// here was overwritten by the frame it was delivering meanwhile.
			clearRequested = true;
		}

		public int MaximumSegmentsPerContentFrame
		{
			get
			{
				return maximumSegmentsPerContentFrame;
			}
			// The value only ever grows, so it keeps the largest frame seen: setting 3 and then 2
			// leaves 3. sendFrame scales its backlog limits by it.
			set
			{
				if (value > maximumSegmentsPerContentFrame)
				{
					maximumSegmentsPerContentFrame = value;
				}
			}
		}

		/// <summary>
		/// Constructor. No processing is started, yet.
		/// </summary>
		private UdpImageStream()
		{
		}

		public static IImageStream GetInstance()
		{
			UdpImageStream imageStream = null;

			try
			{
				imageStream = new UdpImageStream();
			}
			catch (Exception ex)
			{
				log.Error("ImageStream GetInstance: Exception: " + ex.Message);
			}

			return imageStream;
		}

		/// <summary>
		/// Same as the parameterless overload, but also sets the config-mode and optimized-JPEG
		/// flags that decide in sendFrame whether JPEGs become Bitmaps.
		/// </summary>
		public static IImageStream GetInstance(bool IsConfigMode, bool UseOptimizedJPEGMode)
		{
			UdpImageStream imageStream = null;

			try
			{
				imageStream = new UdpImageStream();
			}
			catch (Exception ex)
			{
				log.Error("ImageStream GetInstance: Exception: " + ex.Message);
			}

			imageStream.bConfigMode = IsConfigMode;
			imageStream.UseOptimizedJPEGMode = UseOptimizedJPEGMode;
			return imageStream;
		}

		/// <summary>
		/// Checks the given session against the demux singleton chosen by the multicast flag; it
		/// reads none of this instance's state.
		/// </summary>
		public bool IsSessionIDValid(ulong sessionId, VsMulticast multicast)
		{
			IUdpDemux demux;
			if (multicast.Enabled == false)
			{
				demux = UdpUnicastDemuxEx.GetInstance();
			}
			else
			{
				demux = UdpMulticastDemuxEx.GetInstance();
			}

			return demux.IsSessionIDValid(sessionId);
		}

		/// <summary>
		/// Stores the stream identity, then wires the demux and the worker thread. Returns false
		/// only when no demux instance is available.
		/// </summary>
		public bool Init(EntityType parentEntityType, EntityType entityType, StreamType streamType, ulong sessionID, byte[] dummy, Guid installationID, long entID, string dummy2, int dummy3, VsMulticast multicast, bool DirtyFlagOverride)
		{
			this.entityType = entityType;
			this.sessionID = sessionID;
			this.instID = installationID;
			this.entID = entID;
			this.streamType = streamType;
			this.multicast = multicast;
			this.DirtyFlagOverride = DirtyFlagOverride;

			log.Debug("UDPImageStream. INIT");

			// Mobotix parents get separate handling in sendFrame: MxPEG detection and Bitmap
			// decoding of JPEGs.
			if (CoreServiceHelper.GetIEntityMgrProxy(instID).IsSubType(EntityType.VideoServer_MOBOTIX, parentEntityType))
			{
				bMobotix = true;
			}
			else
			{
				bMobotix = false;
			}

			// The synchronized wrapper is what InputQueue exposes, so the queue can be filled from
			// another thread while the worker dequeues. Queue and event exist before the thread
			// starts, because the thread reads both.
			unsyncInputQueue = new Queue(16, 1.2f);

			inputQueue = Queue.Synchronized(unsyncInputQueue);
			dataAvailable = new AutoResetEvent(false);

			// The choice here must match the one in IsSessionIDValid, since both pick the demux
			// from the same multicast flag.
			if (multicast.Enabled == false)
			{
				udpDemux = UdpUnicastDemuxEx.GetInstance();
			}
			else
			{
				udpDemux = UdpMulticastDemuxEx.GetInstance();
			}

			if (udpDemux == null)
			{
				return false;
			}
			udpDemux.Open(this, sessionID);

			// A repeated Init aborts the previous worker before a new one is started, so one
			// thread drains this stream's queue.
			if (t != null)
			{
				try
				{
					t.Abort();
				}
				catch (Exception ex)
				{
					log.Error(ex.Message + ex.StackTrace);
				}
			}

			// Background thread, so it does not keep the process alive; AboveNormal priority helps
			// it keep up with incoming segments.
			t = new Thread(imageStreamThreadEx);
			t.IsBackground = true;
			t.Priority = ThreadPriority.AboveNormal;

			t.Start();

			return true;
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Reads the counters without locking while the worker may update them. Queue length is 0
		/// before Init.
		/// </summary>
		public void GetStatistics(out int queueLength, out long completeFrames, out long incompleteFrames, out long processedSegments, out long unprocessedSegments, out long invalidSegments)
		{
			if (inputQueue != null)
			{
				queueLength = inputQueue.Count;
			}
			else
			{
				queueLength = 0;
			}

			completeFrames = completeFramesCounter;
			incompleteFrames = incompleteFramesCounter;
			processedSegments = processedSegmentCounter;
			unprocessedSegments = unprocessedSegmentCounter;
			invalidSegments = invalidSegmentCounter;
		}

		public void ResetStatistics()
		{
			completeFramesCounter = 0;
			incompleteFramesCounter = 0;
			processedSegmentCounter = 0;
			unprocessedSegmentCounter = 0;
			invalidSegmentCounter = 0;
		}

		#endregion Public Methods 

		#region Private Methods (7) 

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		private void Dispose(bool disposing)
		{
			// runThread is cleared even when called from the finalizer, so the worker stops on its
			// next pass. Only an explicit Dispose closes the demux session, empties the queue and
			// closes the event.
			if (!this.disposed)
			{
				// If disposing is true, dispose all managed
				// and unmanaged resources.
				runThread = false;

				if (disposing)
				{
					try
					{
						if (udpDemux != null)
						{
							udpDemux.Close(this.sessionID);
							udpDemux = null;
						}

						inputQueue.Clear();
						inputQueue.TrimToSize();
					}
					catch (Exception e)
					{
						log.Error("Disposing ImageStream udpDemux.Close exception: " + e.Message);
					}
					
					try
					{
						if (dataAvailable != null)
						{
							dataAvailable.Close();
							dataAvailable = null;
						}
					}
					catch (Exception e)
					{
						log.Error("Disposing ImageStream AutoResetEvent Close exception: " + e.Message);
					}
				}
			}
			// Set on every call, so later calls do nothing and the worker leaves at its next
			// disposed check.
			disposed = true;
		}

		/// <summary>
		/// Reaching here means Dispose was never called; only the worker is stopped, because
		/// managed objects may already be finalized.
		/// </summary>
		~UdpImageStream()
		{
			log.Error("Destructor of image stream called: this should not happen!");
			Dispose(false);
		}

		/// <summary>
		/// Runs until runThread is cleared or the stream is disposed. Each pass waits for a signal,
		/// then drains the queue segment by segment. Exceptions are caught per pass, so one bad
		/// segment does not end the thread.
		/// </summary>
		private void imageStreamThreadEx()
		{
			while (runThread)
			{
				try
				{
				if (disposed)
				{
					log.Debug("imageStreamThreadEx thread finished before WaitOne");
					break;
				}

				// The one-second timeout means queued segments are processed within a second even
				// without a signal; disposed is checked again afterwards because the event may
				// have been closed meanwhile.
				dataAvailable.WaitOne(1000, false);
				if (disposed)
				{
					log.Debug("imageStreamThreadEx thread finished after WaitOne");
					break;
				}

				if (runThread == false)
				{
					inputQueue.Clear();
					inputQueue.TrimToSize();
					contentFrames.Clear();
					lastContentFrameNr = uint.MaxValue;
				}

				// Segment handling has three steps: reject short or old segments, add the rest to
				// their content frame, then deliver every consecutive ready frame.
				while (inputQueue.Count != 0)
				{
					if (runThread == false)
					{
						inputQueue.Clear();
						inputQueue.TrimToSize();
						break;
					}

					// Handled on this thread, before a segment is taken, so the reset cannot
					// collide with a frame being assembled or delivered.
					if (clearRequested)
					{
						clearRequested = false;
						contentFrames.Clear();
						this.lastContentFrameNr = unchecked(Math.Max(0, (uint)(-1)));
					}

					data = (byte[])inputQueue.Dequeue();

					// Shrinks the queue's storage while it holds more than 70 segments.
					if (inputQueue.Count > 70)
					{
						inputQueue.TrimToSize();
						log.Debug("ImageStream: Queue Trimmed to Size");
					}

					processedSegmentCounter++;

					// At least 16 bytes are needed to read the frame number at bytes 12–15.
					if (data == null || data.Length < 16)
					{
						log.Warn("imageStreamThread: received frame segment too short -> ignore it, EntityID:" + entID.ToString() + " Session ID:" + sessionID.ToString());
						invalidSegmentCounter++;
						continue;
					}

					uint currentFrameSegmentNr = Utils.ToUint(data[12], data[13], data[14], data[15]);
					if ((currentFrameSegmentNr < lastReceivedFrameNr) && (lastReceivedFrameNr != uint.MaxValue))
					{
						log.Warn("Received packets out of order. Packet for frame number: " + currentFrameSegmentNr.ToString() + " arived after one for frame number: " + lastReceivedFrameNr.ToString());
					}
					lastReceivedFrameNr = currentFrameSegmentNr;

					// A segment for an already delivered or skipped frame is dropped: with
					// lastContentFrameNr 9, segments for frames 0 to 9 are rejected.
					if ((currentFrameSegmentNr <= lastContentFrameNr) && (lastContentFrameNr != uint.MaxValue))
					{
						log.Warn("imageStreamThread: received old frame segment (" +
							currentFrameSegmentNr.ToString() + " CurrentContentFrameNr: " +
							lastContentFrameNr.ToString() + ")-> ignore it, EntityID:" +
							entID.ToString() + " Session ID:" + sessionID.ToString());
						invalidSegmentCounter++;

						// After 20 old segments in a row, everything in assembly is dropped and
						// lastContentFrameNr goes back to the sentinel, so the sender's numbering
						// is taken up fresh.
						if (++oldFrameSegmentCounter >= 20)
						{
							foreach (ContentFrame cf in this.contentFrames.Values)
							{
								cf.Delete();
							}
							this.contentFrames.Clear();
							lastContentFrameNr = uint.MaxValue;
							log.Error("imageStreamThread: received more than " + 20.ToString() + " old frame segments, resetting contentFrames, EntityID:" + entID.ToString() + " Session ID:" + sessionID.ToString());
						}
					}
					else
					{
						oldFrameSegmentCounter = 0;

						// More than 5 frames in assembly means one is unlikely to complete; the
						// lowest number is dropped as incomplete, and P-frames that depended on it
						// are held back.
						if (contentFrames.Count > 5)
						{
							incompleteFramesCounter++;
							// delete first (and oldest) frame and remember to wait for the
							// next I-Frame
							uint firstContentFrameNr = uint.MaxValue;
							foreach (uint contentFrameNr in contentFrames.Keys)
							{
								firstContentFrameNr = Math.Min(firstContentFrameNr, contentFrameNr);
							}
							contentFrames[firstContentFrameNr].Delete();
							contentFrames.Remove(firstContentFrameNr);
							this.waitForNextIFrame = true;

							log.Warn("Deleting oldest uncomplete ContentFrame, too many Uncomplete Content Frames (Deleting Nr: " + firstContentFrameNr.ToString() + " Received Nr: " + currentFrameSegmentNr.ToString() + "), EntityID:" + entID.ToString() + " Session ID:" + sessionID.ToString());

							// Advancing to the dropped number makes its late segments count as
							// old.
							lastContentFrameNr = firstContentFrameNr;
						}

						if (!contentFrames.ContainsKey(currentFrameSegmentNr))
						{
							ContentFrame cf = new ContentFrame(currentFrameSegmentNr);
							cf.AddContentFrameSegment(data);
							contentFrames.Add(currentFrameSegmentNr, cf);
						}
						else
						{
							contentFrames[currentFrameSegmentNr].AddContentFrameSegment(data);
						}

                        #region next expected contentframe must be available
                        // Delivers as many frames in a row as are ready; stops at the first
                        // missing or incomplete one.
                        while (true)
                        {
                            // With the uint.MaxValue sentinel this wraps to 0.
                            uint nextFrameNeeded = lastContentFrameNr + 1;

                            if ((contentFrames.Count > 0) && !contentFrames.ContainsKey(nextFrameNeeded))
                            {
								uint firstCFNr = UInt32.MaxValue;
								uint lastCFNr = 0;

								foreach (uint cfNr in contentFrames.Keys)
								{
									firstCFNr = Math.Min(firstCFNr, cfNr);
									lastCFNr = Math.Max(lastCFNr, cfNr);
								}

								// Gives up on the missing frame only when held numbers span more
								// than 5. Example: lastContentFrameNr 9, held {11…17}: span 6, so
								// 10 is skipped, lastContentFrameNr becomes 10, and 11 is tried.
								if (lastCFNr - firstCFNr > 5)
								{
									log.Warn("Next Expected Content Frame (Nr:" + nextFrameNeeded.ToString() + ") not found, determining oldest frame we have....Next Content Frame Nr. is " + firstCFNr.ToString() + ", EntityID:" + entID.ToString() + " Session ID:" + sessionID.ToString());
									nextFrameNeeded = firstCFNr;
									lastContentFrameNr = nextFrameNeeded - 1;
                                }
                            }
                            // The frame must be present and complete; a partial frame blocks all
                            // later ones.
                            if ((contentFrames.Count > 0) && contentFrames.ContainsKey(nextFrameNeeded) && contentFrames[nextFrameNeeded].IsReady)
                            {
                                completeFramesCounter++;
								// We have the Frame, send it
								sendFrame(contentFrames[nextFrameNeeded]);
								// Removing and advancing only after sendFrame keeps delivery in
								// strict number order.
								contentFrames.Remove(nextFrameNeeded);
								lastContentFrameNr = nextFrameNeeded;
							}
							else
							{
								// We are still waiting for the next Frame. 
								break;
							}
						}
						#endregion
                    }
				}
				}
				catch (ThreadAbortException tae)
				{
					// The runtime re-raises this at the end of the catch block, so an abort still
					// ends the thread.
					log.Debug("ThreadabortException received: " + tae.Message);
				}
				catch (Exception e)
				{
					log.Error("Exception received: " + e.Message);
				}
			}
		}

		/// <summary>
		/// Warns at most once per 10 seconds while running. Events inside the window are only
		/// counted: a drop at 0 s warns, five more within 10 s raise the counter to 5, and a drop
		/// at 12 s warns with 5 and resets it.
		/// </summary>
		private void LogIgnoreJPEGImage()
		{
			if (DateTime.Now - new TimeSpan(0, 0, 10) > LastJPEGImageIgnored)
			{
				if (running == true)
				{
					log.Warn("UDP imageStreamThread: max input queue length exceeded -> " + JPEGImagesIgnoredCounter.ToString() + " JPEG frames ignored, EntityID:" + entID.ToString() + " Session ID:" + sessionID.ToString());
				}
				LastJPEGImageIgnored = DateTime.Now;
				JPEGImagesIgnoredCounter = 0;
			}
			else
			{
				JPEGImagesIgnoredCounter++;
			}
		}
		private void LogIgnorePFRAMEImage()
		{
			if (DateTime.Now - new TimeSpan(0, 0, 10) > LastPFRAMEImageIgnored)
			{
				if (running == true)
				{
					log.Warn("UDP imageStreamThread: max input queue lenght exceeded -> " + PFRAMEImagesIgnoredCounter.ToString() + " P-frames ignored, EntityID:" + entID.ToString() + " Session ID:" + sessionID.ToString());
				}
				LastPFRAMEImageIgnored = DateTime.Now;
				PFRAMEImagesIgnoredCounter = 0;
			}
			else
			{
				PFRAMEImagesIgnoredCounter++;
			}

		}
		private void LogIgnoreIFRAMEImage()
		{
			if (DateTime.Now - new TimeSpan(0, 0, 10) > LastIFRAMEImageIgnored)
			{
				if (running == true)
				{
					log.Warn("UDP imageStreamThread: max input queue length exceeded -> " + IFRAMEImagesIgnoredCounter.ToString() + " I-frames ignored, EntityID:" + entID.ToString() + " Session ID:" + sessionID.ToString());
				}
				LastIFRAMEImageIgnored = DateTime.Now;
				IFRAMEImagesIgnoredCounter = 0;
			}
			else
			{
				IFRAMEImagesIgnoredCounter++;
			}
		}
		/// <summary>
		/// Same throttling as the ignore loggers, but with a 2-second window.
		/// </summary>
		private void LogNotNextContentFrame(string text)
		{
			if (DateTime.Now - new TimeSpan(0, 0, 2) > LastLogNotNextContentFrameIgnored)
			{
				if (running == true)
				{
					log.Warn(LogNotNextContentFrameCounter + " Frames; " + text);
				}
				LastLogNotNextContentFrameIgnored = DateTime.Now;
				LogNotNextContentFrameCounter = 0;
			}
			else
			{
				LogNotNextContentFrameCounter++;
			}
		}

		/// <summary>
		/// Parses the header, applies gap and backlog rules by frame type, builds the event
		/// arguments and raises OnNewImageStream. Frames dropped for backlog add their segments to
		/// unprocessedSegmentCounter.
		/// </summary>
		private void sendFrame(ContentFrame contentFrame)
		{
			NewImageEventArgs nie;
			long timestamp;
			int frameType = 0;
			int maxQueueLength;

			byte[] cachedFrame = contentFrame.GetContentFrame();

			// A frame shorter than the header has no timestamp or type to read, so it is counted
			// as unprocessed and skipped.
			if (cachedFrame == null || cachedFrame.Length < HEADERSIZE)
			{
				log.Warn("UDP imageStreamThread: content frame (" + contentFrame.Nr.ToString() + ") too short -> ignore it, EntityID:" + entID.ToString() + " Session ID:" + sessionID.ToString());
				this.unprocessedSegmentCounter += contentFrame.SegmentCount;
				return;
			}
			
			timestamp = (long)Utils.ToUlong(cachedFrame[4], cachedFrame[5], cachedFrame[6], cachedFrame[7],
				cachedFrame[8], cachedFrame[9], cachedFrame[10], cachedFrame[11]);
			frameType = (int)Utils.ToUint(cachedFrame[12], cachedFrame[13], cachedFrame[14], cachedFrame[15]);

			// testing shown, that I-Packets with id 33 came out of order from camera in a multicast scenario
			// so we have to deal with it and wait for next IFrame
			if (contentFrame.Nr != (ulong)(lastSentFrameNr + 1) && contentFrame.Nr != 0 && lastSentFrameNr !=0 )
			{
				// A gap in delivered numbers means lost data, so P-frames and audio wait for the
				// next I-frame; frame number 0 or lastSentFrameNr 0 skips this check.
				log.Warn(" UDP imageStreamThread: contenFrame.Nr(" + contentFrame.Nr.ToString() + ") not next of last one (" + lastSentFrameNr.ToString() + "), EntityID:" + entID.ToString() + " Session ID:" + sessionID.ToString());
				this.waitForNextIFrame = true;	
			}
			
			lastSentFrameNr = contentFrame.Nr;

			// Limits are in queued input segments, scaled by the largest frame's segment count:
			// with frames of up to 4 segments, a JPEG is dropped above 120 queued segments, an
			// I-frame above 260 and a P-frame above 200, or 293 and 233 once audio has arrived.
			switch (frameType)
			{
				//JPEG
				case ImageProvider.IMAGE_JPEG:
					// Store maximum segment count per cotent frame
					this.MaximumSegmentsPerContentFrame = contentFrame.SegmentCount;
					if (inputQueue.Count > 30 * MaximumSegmentsPerContentFrame)
					{
						LogIgnoreJPEGImage();
						this.unprocessedSegmentCounter += contentFrame.SegmentCount;
						return;
					}
					break;

				// I-Frame
				case ImageProvider.IMAGE_JPEG2000_I:
					// Store maximum segment count per cotent frame
					this.MaximumSegmentsPerContentFrame = contentFrame.SegmentCount;
					// Once audio has arrived, I-frames and P-frames each allow 33 more queued
					// segments before dropping.
					maxQueueLength = 65 * MaximumSegmentsPerContentFrame;
					if (anyAudioFrameReceived)
					{
						maxQueueLength += 33;
					}

					if (inputQueue.Count > maxQueueLength)
					{
						LogIgnoreIFRAMEImage();
						this.unprocessedSegmentCounter += contentFrame.SegmentCount;
						waitForNextIFrame = true;
						return;
					}
					else
					{
						// An I-frame that passes the backlog check ends the wait, so P-frames and
						// audio flow again.
						waitForNextIFrame = false;
					}
					break;

				// P-Frame
				case ImageProvider.IMAGE_JPEG2000_P_26X:
				case ImageProvider.IMAGE_JPEG2000_P:
					// Store maximum segment count per cotent frame
					this.MaximumSegmentsPerContentFrame = contentFrame.SegmentCount;

					// A P-frame without its preceding I-frame is dropped without being counted as
					// unprocessed.
					if (this.waitForNextIFrame)
					{
						log.Debug("UDP imageStreamThread: Waiting for next I-Frame-> P-frame ignored, EntityID:" + entID.ToString() + " Session ID:" + sessionID.ToString());
						return;
					}
					else
					{
						maxQueueLength = 50 * MaximumSegmentsPerContentFrame;
						if (anyAudioFrameReceived)
						{
							maxQueueLength += 33;
						}

						if (inputQueue.Count > maxQueueLength)
						{
							LogIgnorePFRAMEImage();
							this.unprocessedSegmentCounter += contentFrame.SegmentCount;
							waitForNextIFrame = true;
							return;
						}
					}
					break;

				// Audio-Frame
				case FRAME_TYPE.AUDIO:
					// For entities that are not CameraVoip subtypes, audio marks the stream as
					// carrying audio and follows the same wait rule as P-frames; CameraVoip audio
					// always passes.
					if (!CoreServiceHelper.GetIEntityMgrProxy(instID).IsSubType(EntityType.CameraVoip, entityType))
					{
						this.anyAudioFrameReceived = true;
						if (this.waitForNextIFrame)
						{
							log.Debug("Audio frame ignored because of waiting for I-frame, EntityID:" + entID.ToString() + " Session ID:" + sessionID.ToString());
							return;
						}
					}
					break;
			}

			try
			{
				// DirtyFlagOverride sends Mobotix sources through the generic path below.
				if (bMobotix && DirtyFlagOverride == false)
				{
					// Frames whose payload Utils.CheckForMxPEG accepts are relabelled as MxPEG
					// before the branch below.
					if (Utils.CheckForMxPEG(cachedFrame, HEADERSIZE))
					{
						frameType = ImageProvider.IMAGE_MxPEG;
					}

					if (frameType == ImageProvider.IMAGE_MxPEG || bUseMxPEG == true)
					{
						byte[] newFrame = new byte[cachedFrame.Length - HEADERSIZE];
						// remove additional header info
						Array.Copy(cachedFrame, HEADERSIZE, newFrame, 0, cachedFrame.Length - HEADERSIZE);

						if (frameType == ImageProvider.IMAGE_JPEG)
						{
							frameType = ImageProvider.IMAGE_MxPEG_DIGEST_JPEG;
						}

						nie = new NewImageEventArgs(newFrame, timestamp, frameType, Error.OK);
						// Sticky: every later frame from this stream also takes this path, and
						// JPEGs become MxPEG digest JPEGs.
						bUseMxPEG = true;
					}
					else
					{
						// Before any MxPEG is seen, Mobotix JPEGs are decoded into Bitmaps and
						// other types keep their raw payload.
						if (frameType == ImageProvider.IMAGE_JPEG)
						{
							frameType = ImageProvider.IMAGE_JPEG_BITMAP;

							MemoryStream memstream = new MemoryStream(cachedFrame, HEADERSIZE, cachedFrame.Length - HEADERSIZE);
							Bitmap bmp = new Bitmap(memstream);

							nie = new NewImageEventArgs(bmp, timestamp, frameType, Error.OK);
						}
						else
						{
							byte[] newFrame = new byte[cachedFrame.Length - HEADERSIZE];
							// remove additional header info
							Array.Copy(cachedFrame, HEADERSIZE, newFrame, 0, cachedFrame.Length - HEADERSIZE);

							nie = new NewImageEventArgs(newFrame, timestamp, frameType, Error.OK);
						}
					}
				}
				else
				{
					// For other sources only JPEG is treated specially; every other type is passed
					// as header-stripped bytes.
					switch (frameType)
					{
						case ImageProvider.IMAGE_JPEG:
							{
								// JPEG-Image
								// for configmode: always create full images, also when optimized JPEG mode is on
								if (!bConfigMode && UseOptimizedJPEGMode == true)
								{
									// for optimized JPEG mode, we need the raw data without bitmap
									byte[] newFrame = new byte[cachedFrame.Length - HEADERSIZE];
									Array.Copy(cachedFrame, HEADERSIZE, newFrame, 0, cachedFrame.Length - HEADERSIZE);
									nie = new NewImageEventArgs(newFrame, timestamp, frameType, Error.OK);
									break;
								}

								// In config mode, or without optimized JPEG mode, the payload is
								// decoded into a Bitmap and typed IMAGE_JPEG_BITMAP.
								frameType = ImageProvider.IMAGE_JPEG_BITMAP;
								MemoryStream memstream = new MemoryStream(cachedFrame, HEADERSIZE, cachedFrame.Length - HEADERSIZE);
								Bitmap bmp = new Bitmap(memstream);
								nie = new NewImageEventArgs(bmp, timestamp, frameType, Error.OK);
								break;
							}
						default:
							{
								byte[] newFrame = new byte[cachedFrame.Length - HEADERSIZE];
								// remove additional header info
								Array.Copy(cachedFrame, HEADERSIZE, newFrame, 0, cachedFrame.Length - HEADERSIZE);

								nie = new NewImageEventArgs(newFrame, timestamp, frameType, Error.OK);
								break;
							}
					}
				}

				// handle delayed deleted images
				if (disposed || NewImageStreamEventHandler == null)
				{
					// Covers a stream disposed while the frame was being built, or one with no
					// subscriber.
					return;
				}

				// Handlers on a WinForms Control go through Utilities.Invoke; others are started
				// asynchronously below.
				if (NewImageStreamEventHandler.Target.GetType().IsSubclassOf(typeof(System.Windows.Forms.Control)))
				{
					Utilities.Invoke((Delegate)NewImageStreamEventHandler, new object[] { this, nie });
				}
				else
				{
					if (this.runThread)
					{
						result = NewImageStreamEventHandler.BeginInvoke(this, nie, null, null);
					}

					if (result != null)
					{
						// Waits up to one second for the handler, which limits how far the worker
						// runs ahead of a slow subscriber.
						result.AsyncWaitHandle.WaitOne(1000, false);
					}

				}
			}
			catch (ThreadAbortException e)
			{
				log.Debug("readImage ThreadAbortException: " + e.Message);
				throw e;
			}
			catch (OutOfMemoryException)
			{
					log.Error("[UdpImageStream.sendFrame] OutOfMemoryException while reading image.");
					// On low memory the backlog is discarded and subscribers get an empty image
					// with ClientLowSystemResources instead of the frame.
					inputQueue.Clear();
					inputQueue.TrimToSize();
					Utilities.Invoke((Delegate)NewImageStreamEventHandler, new object[] { this, new NewImageEventArgs(null, timestamp, frameType, new Error(ErrorCode.ClientLowSystemResources)) });

			}
			catch (Exception e)
			{
				log.Warn("readImage exception: " + e.Message + e.StackTrace);
				// Any other failure, such as a payload Bitmap cannot decode, is reported as a 1×1
				// Bitmap with Error.Unknown so subscribers still receive an event.
				nie = new NewImageEventArgs(new Bitmap(1, 1), timestamp, ImageProvider.IMAGE_JPEG_BITMAP, Error.Unknown);
				if (NewImageStreamEventHandler.Target.GetType().IsSubclassOf(typeof(System.Windows.Forms.Control)))
				{
					Utilities.Invoke((Delegate)NewImageStreamEventHandler, new object[] { this, nie });
				}
				else
				{
					NewImageStreamEventHandler(this, nie);
				}
			}
		}

		#endregion Private Methods 
	}
}
