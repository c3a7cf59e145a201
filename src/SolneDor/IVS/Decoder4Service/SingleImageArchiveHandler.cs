/*
 * Fetches single decoded archive frames synchronously. Init resolves the video source entity for
 * an installation, initialises an ArchiveDecoder4ServiceObject, wraps it in a DecoderWrapper and
 * waits for its camera to connect. GetArchiveImage turns a time and step direction into a goto
 * mode and position, issues the request through the wrapper and blocks until the decoder's frame
 * callback signals an event or the wait times out. The wrapper owns the decoder and unhooks its
 * camera events when disposed; VideoSourceID is reset to -1 on each failure Init checks.
 */
using System;
using System.Reflection;
using System.Threading;

using SolneDor.IVS;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Cameras;
using SolneDor.IVS.Renderer;
using SolneDor.IVS.CoreServiceProxies;

using log4net;

namespace SolneDor.IVS.Decoder4Service
{
    internal class SingleImageArchiveHandler : ISingleImageArchiveHandler
    {
        private const string _class = "SingleImageArchiveHandler";
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Turns the decoder's callback-based frame request into a blocking call: requestImage
        /// clears the last result and resets the event, frameReadyCallback stores a result and sets
        /// it, and waitForImage waits on it.
        /// </summary>
        internal class DecoderWrapper : IDisposable
        {
            private ArchiveDecoder4ServiceObject _decoder;
            private AutoResetEvent _resetEvent;
            private ImageWrapper _imgWrapper;
            private Error _error;

            internal DecoderWrapper(ArchiveDecoder4ServiceObject decoder)
            {
                _error = Error.OK;
                _decoder = decoder;
                _resetEvent = new AutoResetEvent(false);


                // Camera errors and service state changes are recorded in _error; Dispose removes
                // these handlers again.
                _decoder.camera.OnError += new CameraEngine.OnErrorHandler(onDecoderError);
                _decoder.camera.OnService += new CameraService.OnServiceHandler(onDecoderService);
            }

            #region CameraEngineEvents
            public void onDecoderError(object sender, SolneDor.IVS.Cameras.ErrorEventArgs args)
            {
                _error = args.Result;
            }

            public void onDecoderService(object sender, ServiceEventArgs serviceEventArgs)
            {
                _error = new Error(serviceEventArgs.State);
            }
            #endregion

            /// <summary>
            /// Non-empty data yields a full wrapper with OK; null or empty data yields a
            /// timestamp-only wrapper, whose image has a null Image, with Error.Unknown. The event
            /// is set either way so a waiter wakes up.
            /// </summary>
            private void frameReadyCallback(byte[] data, int width, int height, long timestamp, bool flip, UniversalRegionTypeCollection StaticAreas)
            {
                if (data != null && data.Length > 0)
                {
                    _imgWrapper = new ImageWrapper(timestamp, data, width, height, flip);
                    _error = Error.OK;
                }
                else
                {
                    _imgWrapper = new ImageWrapper(timestamp);
                    _error = Error.Unknown;
                }
                _resetEvent.Set();
            }

            /// <summary>
            /// Clearing the result and resetting the event before the request means a stale frame
            /// or an earlier signal cannot satisfy the wait for this request.
            /// </summary>
            internal void requestImage(GotoMode gotoMode, long tsPosition)
            {
                _imgWrapper = null;
                _resetEvent.Reset();
                _decoder.RequestFrames(frameReadyCallback, gotoMode, tsPosition);
            }

            /// <summary>
            /// Returns Error.Unknown and a null image on timeout or when no frame was stored. After a
            /// signal that delivered a frame it returns OK even
            /// when the frame was empty or the callback stored an error; only the image's null
            /// Image shows the failure.
            /// </summary>
            internal Error waitForImage(int timeout, out IImageWithTimestamp image)
            {
                image = null;
                Error error = Error.OK;

                if (_resetEvent.WaitOne(timeout, false))
                {
                    // A signal without a wrapper comes from Dispose, which sets the event without
                    // storing a frame.
                    var wrapper = _imgWrapper;
                    if (wrapper != null)
                        image = wrapper.ImageWithTimestamp;
                    else
                        error = Error.Unknown;
                }
                else
                {
                    error = Error.Unknown;
                }

                return error;
            }

            #region IDisposable Members

            public void Dispose()
            {
                // release all waiting requests for resetEvent.WaitOne(timeout, false);
                _error = Error.Unknown;
                // Setting the event first lets a thread blocked in waitForImage return at once
                // instead of waiting out its timeout.
                _resetEvent.Set();

                if (_decoder != null)
                {
                    if (_decoder.camera != null)
                    {
                        // Removing a new delegate for the same method and instance unhooks the
                        // handlers added in the constructor, since delegates compare by target and
                        // method.
                        _decoder.camera.OnError -= new CameraEngine.OnErrorHandler(onDecoderError);
                        _decoder.camera.OnService -= new CameraService.OnServiceHandler(onDecoderService);
                    }
                    // A second Dispose skips this block because _decoder is then null.
                    _decoder.CancelRequest();
                    _decoder.Dispose();
                    _decoder = null;
                }
            }

            #endregion

            /// <summary>
            /// Holds raw frame data from the callback and converts it to an Image only when
            /// ImageWithTimestamp is read.
            /// </summary>
            private class ImageWrapper
            {
                private byte[] _data;
                private int _width, _height;
                private bool _flip;
                private long _timestamp;

                internal ImageWrapper(long timestamp)
                {
                    _timestamp = timestamp;
                }

                internal ImageWrapper(long timestamp, byte[] data, int width, int height, bool flip)
                {
                    _timestamp = timestamp;
                    _data = data;
                    _width = width;
                    _height = height;
                    _flip = flip;
                }

                /// <summary>
                /// Each read builds a new result and a new Image; empty data leaves Image null
                /// while the timestamp is still converted.
                /// </summary>
                internal IImageWithTimestamp ImageWithTimestamp
                {
                    get
                    {
                        var meta = new ImageWithTimestamp();
                        meta.Timestamp = TimeUtils.LongToDateTime(_timestamp);
                        if (_data != null && _data.Length > 0)
                        {
                            meta.Image = ImageHelperClass.ArrayToImage(_data, _flip, _width, _height);
                        }
                        return meta;
                    }
                }
            }
        }

        /// <summary>
        /// Null until Init creates it; Dispose releases it together with the decoder it owns.
        /// </summary>
        private DecoderWrapper _decoderWrapper;

        /// <summary>
        /// Log prefix, e.g. "SingleImageArchiveHandler&lt;42&gt;", or "&lt;-1&gt;" before Init or
        /// after a failed one.
        /// </summary>
        private string getName()
        {
            return string.Format("{0}<{1}>", _class, VideoSourceID);
        }
        #region ISingleImageArchiveHandler Members

        internal SingleImageArchiveHandler()
        {
            // -1 marks a handler without a usable video source.
            VideoSourceID = -1;
        }

        #region IDisposable Members

        public void Dispose()
        {
            if (_decoderWrapper != null)
            {
                _decoderWrapper.Dispose();
                _decoderWrapper = null;
            }
        }

        #endregion


        public long VideoSourceID { get; private set; }
        public Guid InstallationID { get; private set; }

        public Error Init(long videoSourceID)
        {
            // Uses the first installation ID that CoreServiceHelper returns.
            return Init(CoreServiceHelper.GetInstallationIDs()[0], videoSourceID);
        }

        public Error Init(Guid installationID, long videoSourceID)
        {
            // IDs are stored before loading so log prefixes show the source even when loading
            // fails.
            InstallationID = installationID;
            VideoSourceID = videoSourceID;

            // ------------------ load IEntity ------------------
            IEntity videoSourceEntity = null;
            var error = CoreServiceHelper.GetIEntityMgrProxy(installationID).GetEntityByID(videoSourceID, out videoSourceEntity);
            if (error != Error.OK)
            {
                _log.WarnFormat("[{0}.{1}] Error loading videosource entity: {2}", getName(), MethodBase.GetCurrentMethod().Name, error);
                VideoSourceID = -1;
                return error;
            }

            // ------------------ init decoder ------------------
            var decoder = new ArchiveDecoder4ServiceObject(videoSourceEntity);
            error = decoder.Init(StreamType.Archive);
            // The wrapper is created before the error check, so the decoder is owned and later
            // disposed even when its Init failed.
            _decoderWrapper = new DecoderWrapper(decoder);

            if (error != Error.OK)
            {
                _log.WarnFormat("[{0}.{1}] Error initializing decoder: {2}", getName(), MethodBase.GetCurrentMethod().Name, error);
                VideoSourceID = -1;
                return error;
            }

            if (_log.IsInfoEnabled)
            {
                _log.WarnFormat("[{0}.{1}] Waiting for camera to connect", getName(), MethodBase.GetCurrentMethod().Name);
            }

            // Polls every 500 ms; the limit is checked after each sleep, so failure comes after 21
            // sleeps, when wait reaches 10,500 ms.
            int wait = 0;
            while (!decoder.camera.Connected)
            {
                Thread.Sleep(500);
                wait += 500;
                if (wait > 10000)
                {
                    error = Error.Unknown;
                    _log.WarnFormat("[{0}.{1}] Camera not connected after to seconds", getName(), MethodBase.GetCurrentMethod().Name);
                    VideoSourceID = -1;
                    return error;
                }
            }

            return Error.OK;
        }

        public Error GetArchiveImage(DateTime timestamp, StepDirection direction, out IImageWithTimestamp image)
        {
            image = null;

            if (_decoderWrapper == null)
            {
                _log.WarnFormat("[{0}.{1}] No decoder object", getName(), MethodBase.GetCurrentMethod().Name);
                return Error.Unknown;
            }

            // Any direction other than Next or Previous asks for the frame nearest the timestamp.
            GotoMode gotoMode = GotoMode.Nearest;

            long posInTicks = TimeUtils.DateTimeToLong(timestamp);

            // Stepping shifts the position one unit away from the timestamp so the search starts
            // beside the given frame rather than at it, e.g. Next from position 1000 asks for the
            // next frame from 1001, Previous from 999.
            if (direction == StepDirection.Next)
            {
                gotoMode = GotoMode.Next;
                posInTicks = posInTicks + 1;
            }
            if (direction == StepDirection.Previous)
            {
                gotoMode = GotoMode.Previous;
                posInTicks = posInTicks - 1;
            }


            // Blocks the calling thread for up to 5000 ms waiting for the decoder's callback.
            _decoderWrapper.requestImage(gotoMode, posInTicks);
            var error = _decoderWrapper.waitForImage(5000, out image);

            return error;
        }


        #endregion
    }
}
