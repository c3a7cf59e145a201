/*
 * Buffers video frames between a frame source and a consumer, or in live mode passes each frame
 * straight to a callback without storing it. A producer calls AddImageArray, which appends the
 * frame under myLockObject, adds its byte length to ActualBufferSize and notifies the callbacks
 * asynchronously. The consumer takes frames in arrival order with ConsumeImage, which subtracts
 * the size again and, depending on how full the buffer is, asks the source through the
 * get-next-frames callback for larger, unchanged or smaller batches. AddImageArray waits while the
 * buffer is over MaximumBufferSize, so consuming frames is what lets the producer continue. Once
 * LastFrameSendToDecoder is set, consuming the final frame marks it and sets LastFrameConsumed.
 */
using System;
using System.Collections.Generic;
using SolneDor.IVS.Globals;
using System.Reflection;

namespace SolneDor.IVS.Renderer
{
    public class ImageCollection : System.Collections.CollectionBase
    {
        internal static readonly log4net.ILog log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        public delegate void AddImageArrayCallback(byte[] image, int videowidth, int wideoheight, long timestamp, bool flip, UniversalRegionTypeCollection StaticAreas);
        public delegate void GetNextFramesCallback(bool IncreasePacketSize, bool DecreasePacketSize);
        public delegate void NextFrameReadyCallback();
        public delegate void SingleFrameReadyCallback(byte[] image, int videowidth, int wideoheight, long timestamp, bool flip, UniversalRegionTypeCollection StaticAreas);

        /// <summary>
        /// Running total of the ImageArray byte lengths of the stored frames: raised in
        /// AddImageArray and lowered in ConsumeImage.
        /// </summary>
        public long ActualBufferSize = 0;
        public bool LastFrameSendToDecoder = false;
        public bool CancelMultipleFramesRequest = false;
        /// <summary>
        /// Once true, ConsumeImage returns null and the indexer stops requesting more frames.
        /// </summary>
        public bool LastFrameConsumed = false;
        public bool FirstFrameReceived = false;
        private bool GetOnlyOneFrame = false;
        /// <summary>
        /// In this mode frames are never stored; AddImageArray only forwards them to the
        /// single-frame callback.
        /// </summary>
        private bool LiveWithNoStorage = false;
        private GetNextFramesCallback myGetNextFramesCallback = null;
        private NextFrameReadyCallback myNextFrameReadyCallback = null;
        private SingleFrameReadyCallback mySingleFrameReadyCallback = null;
        private Action<Error> myErrorCallback = null;

        /// <summary>
        /// Drops the callbacks so no further notifications are started, then empties the stored
        /// frames.
        /// </summary>
        public void Dispose()
        {
            myGetNextFramesCallback = null;
            myNextFrameReadyCallback = null;
            mySingleFrameReadyCallback = null;
            Clear();
        }

        /// <summary>
        /// Defaults to 100 MiB (100 × 1024 × 1024 bytes); the refill thresholds in ConsumeImage are
        /// fractions of it.
        /// </summary>
        public long MaximumBufferSize = 104857600;
        Object myLockObject = new Object();
        public ImageCollection(long MaximumBufferSize, GetNextFramesCallback myGetNextFramesCallback, NextFrameReadyCallback myNextFrameReadyCallback, Action<Error> myErrorCallback)
            : base()
        {
            this.MaximumBufferSize = MaximumBufferSize;
            this.myGetNextFramesCallback = myGetNextFramesCallback;
            this.myNextFrameReadyCallback = myNextFrameReadyCallback;
            this.myErrorCallback = myErrorCallback;
        }

        //Konstruktor fqr Callbacks

        public ImageCollection(GetNextFramesCallback myGetNextFramesCallback, NextFrameReadyCallback myNextFrameReadyCallback, Action<Error> myErrorCallback)
            : base()
        {
            this.myGetNextFramesCallback = myGetNextFramesCallback;
            this.myNextFrameReadyCallback = myNextFrameReadyCallback;
            this.myErrorCallback = myErrorCallback;
        }

        /// <summary>
        /// If no next-frame callback is given, the collection switches to live mode, and frames go
        /// only to mySingleFrameReadyCallback.
        /// </summary>
        public ImageCollection(SingleFrameReadyCallback mySingleFrameReadyCallback, NextFrameReadyCallback myNextFrameReadyCallback, bool GetOnlyOneFrame, Action<Error> myErrorCallback)
            : base()
        {
            this.myGetNextFramesCallback = null;
            this.myNextFrameReadyCallback = myNextFrameReadyCallback;
            this.mySingleFrameReadyCallback = mySingleFrameReadyCallback;
            this.GetOnlyOneFrame = GetOnlyOneFrame;
            this.myErrorCallback = myErrorCallback;
            if (myNextFrameReadyCallback == null)
            {
                LiveWithNoStorage = true;
            }
        }

        /// <summary>
        /// Live mode only: every frame is forwarded to the callback and nothing is buffered.
        /// </summary>
        public ImageCollection(SingleFrameReadyCallback mySingleFrameReadyCallback, Action<Error> myErrorCallback)
            : base()
        {
            this.myGetNextFramesCallback = null;
            this.myNextFrameReadyCallback = null;
            this.mySingleFrameReadyCallback = mySingleFrameReadyCallback;
            this.myErrorCallback = myErrorCallback;
            this.GetOnlyOneFrame = false;
            LiveWithNoStorage = true;
        }

        public void AddImageArray(
            byte[] image,
            int videowidth,
            int wideoheight,
            long timestamp,
            bool flip,
            UniversalRegionTypeCollection StaticAreas)
        {
            // In one-frame mode, any frame after the first is dropped.
            if (GetOnlyOneFrame)
            {
                if (FirstFrameReceived)  //Wenn nur ein Frame geholt werden soll und bereits sowchonmal da wa Stoppen
                {
                    return;
                }
            }


            if (LiveWithNoStorage)
            {
                if (mySingleFrameReadyCallback != null)
                {
                    // Invoked asynchronously so the producer is not held up; EndSingleFrameReady
                    // completes the call.
                    mySingleFrameReadyCallback.BeginInvoke(
                        image,
                        videowidth,
                        wideoheight,
                        timestamp,
                        flip,
                        StaticAreas,
                        new AsyncCallback(EndSingleFrameReady),
                        null);
                    FirstFrameReceived = true;
                }
                return;
            }


            try
            {
                // Above 800 MiB of managed memory, a generation-0 collection is forced before
                // buffering more.
                if (GC.GetTotalMemory(false) > (long)1024 * (long)1024 * (long)800)
                {
                    GC.Collect(0, GCCollectionMode.Forced);
                }
                // Polls every 5 ms until ConsumeImage brings the total back under the limit, so a
                // producer blocks here while the consumer is behind.
                while (ActualBufferSize > MaximumBufferSize)
                {
                    System.Threading.Thread.Sleep(5);
                }


                lock (myLockObject)
                {
                    //Bild hinzuf?gen
                    this.List.Add(new ImageCollectionData(image, videowidth, wideoheight, timestamp, flip, StaticAreas));
                    // The entry at index 0 is flagged as the first of the request, once per
                    // request, together with FirstFrameReceived.
                    if (!FirstFrameReceived)
                    {
                        ((ImageCollectionData)this.List[0]).FirstFrameOfRequest = true;
                        FirstFrameReceived = true;
                    }
                    
                    this.ActualBufferSize = this.ActualBufferSize + image.Length;
                }
                log.Debug("Adding Image to Buffer,  BufferSize for ImageCollection: " + ActualBufferSize.ToString() + " an contains " + this.List.Count.ToString() + " images");

                //Wenn ein Callbackobjekt gesetzt ist, informiere den Entschl?sseler von dem neuen Frame

                if (myNextFrameReadyCallback != null)
                    myNextFrameReadyCallback.BeginInvoke(
                        null,
                        null);

                // When both callbacks are set, a buffered frame is also handed straight to the
                // single-frame callback.
                if (mySingleFrameReadyCallback != null)
                    mySingleFrameReadyCallback.BeginInvoke(
                        image,
                        videowidth,
                        wideoheight,
                        timestamp,
                        flip,
                        StaticAreas,
                        new AsyncCallback(EndSingleFrameReady),
                        null);

            }
            catch (OutOfMemoryException)
            {
                if (myErrorCallback != null)
                {
                    // Running out of memory is reported to the caller as low system resources; any
                    // other exception is only logged, and the frame may be lost.
                    myErrorCallback(new Error(ErrorCode.ClientLowSystemResources));
                }
            }
            catch (Exception ex)
            {
                 log.Error("[Renderer.ImageCollection] Error in AddImageArray: " ,ex);
            }
        }

        /// <summary>
        /// Completes an asynchronous BeginInvoke of the single-frame callback by recovering the
        /// delegate from the async result.
        /// </summary>
        private void EndSingleFrameReady(IAsyncResult iar)
        {
            SingleFrameReadyCallback singleFrameReadyCallback =
                (SingleFrameReadyCallback)((System.Runtime.Remoting.Messaging.AsyncResult)iar).AsyncDelegate;
            singleFrameReadyCallback.EndInvoke(iar);
        }


        private void EndNextFrameReady(IAsyncResult iar)
        {
            NextFrameReadyCallback nextFrameReadyCallback =
                (NextFrameReadyCallback)((System.Runtime.Remoting.Messaging.AsyncResult)iar).AsyncDelegate;
            nextFrameReadyCallback.EndInvoke(iar);
        }

        private void EndGetNextFrames(IAsyncResult iar)
        {
            GetNextFramesCallback getNextFramesCallback =
                (GetNextFramesCallback)((System.Runtime.Remoting.Messaging.AsyncResult)iar).AsyncDelegate;
            getNextFramesCallback.EndInvoke(iar);
        }

        /// <summary>
        /// Returns null for an index out of range rather than throwing.
        /// </summary>
        public ImageCollectionData this[int index]
        {
            get
            {
                ImageCollectionData tmpImageData = null;
                lock (myLockObject)
                {
                    if ((index > -1) && (index < this.List.Count))
                    {
                        tmpImageData = (ImageCollectionData)this.List[index];
                    }
                }

                // In one-frame mode, reading the frame also marks it as the last of the request.
                if (GetOnlyOneFrame)
                {
                    if (tmpImageData != null)
                    {
                        tmpImageData.LastFrameOfRequest = true;
                    }
                    else
                    {
                        log.Error("This is bad an should not happen");
                    }
                }

                // A missing frame before the stream end triggers a request for more data with
                // IncreasePacketSize set.
                if ((tmpImageData == null) && (!LastFrameConsumed) && (myGetNextFramesCallback != null))
                {
                    myGetNextFramesCallback.BeginInvoke(true, false, null, null);
                }
                return tmpImageData;
            }

            set
            {
                lock (myLockObject)
                {
                    this.List[index] = value;
                }
            }
        }

        public ImageCollectionData ConsumeImage()
        {
            ImageCollectionData img = null;
            lock (myLockObject)
            {
                // Returns null before the first frame has arrived and after the final frame was
                // consumed.
                if (!LastFrameConsumed && FirstFrameReceived)
                {
                    if (this.List.Count != 0)
                    {
                        img = (ImageCollectionData)this.List[0];
                        log.Debug("Consuming Image from Buffer,  BufferSize for ImageCollection: " + ActualBufferSize.ToString() + " an contains " + this.List.Count.ToString() + " images");
                    }
                    else
                    {
                        log.Debug("Trying to Consume Image from Buffer,  BufferSize for ImageCollection: " + ActualBufferSize.ToString() + " an contains " + this.List.Count.ToString() + " images");
                        // Empty buffer: asks the source for more with a larger packet size and
                        // returns null without touching the size total.
                        if (myGetNextFramesCallback != null)
                        {
                            myGetNextFramesCallback.BeginInvoke(true, false, null, null);
                        }
                        return img;
                    }


                    if (img != null)
                    {
                        // The size must be subtracted so that AddImageArray's wait loop can end.
                        ActualBufferSize -= img.ImageArray.Length;
                    }

                    if ((this.List.Count > 0) && (this.List[0] != null))
                    {
                        this.List.RemoveAt(0);
                    }
                }
                else
                {
                    return img;
                }
            }

            #region l?dt Bufferdaten nach
            //wenn wenig Bilder innerhalb der Buffers sind, neue Bilder nachladen
            //wenn weniger als 10% voll wird
            if (!LastFrameSendToDecoder)
            {
                // With the default 100 MiB limit: below 10 MiB requests (true, false) to grow
                // batches, below 50 MiB requests (false, false), above 100 MiB requests (false,
                // true) to shrink them, and between 50 and 100 MiB requests nothing.
                if (ActualBufferSize < (MaximumBufferSize / 10))
                {
                    if (myGetNextFramesCallback != null)
                    {
                        myGetNextFramesCallback.BeginInvoke(true, false, null, null);
                    } 
                }
                else if (ActualBufferSize < (MaximumBufferSize / 2))
                {
                    if (myGetNextFramesCallback != null)
                    {
                        myGetNextFramesCallback.BeginInvoke(false, false, null, null);
                    }
                }
                else if (ActualBufferSize > MaximumBufferSize)
                {
                    if (myGetNextFramesCallback != null)
                    {
                        myGetNextFramesCallback.BeginInvoke(false, true, null, null);
                    }
                }
            }
            else
            {
                // After the source has sent its last frame, a one-frame request ends with this
                // frame.
                if (GetOnlyOneFrame)
                {
                    img.LastFrameOfRequest = true;
                    LastFrameConsumed = true;
                }

                // Otherwise the stream ends once the buffer has been drained; img is non-null here
                // because an empty buffer returned earlier.
                if (this.List.Count== 0)
                {
                    img.LastFrameOfRequest = true;
                    LastFrameConsumed = true;
                }

            }
            #endregion
            // The frame has already been removed from the list, so the caller owns it from here
            // on.
            return img;
        }
    }
}
