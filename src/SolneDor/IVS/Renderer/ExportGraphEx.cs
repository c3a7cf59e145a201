/*
 * Builds and runs a DirectShow export graph. It writes camera frames either into an AVI or WebM
 * file, through an optional encoder, a multiplexer and a file writer, or into a JPEG sequence,
 * through an RGB24 sample grabber. InitExportGraphControl is the entry point: it sets the
 * sample-grabber flag, lets the base class build the main video branch, adds the encoder path,
 * then adds one source/decoder/scaler branch per additional stream feeding the combine filter,
 * optional audio and rendering. At run time PushNewArchiveSample sends each frame to the image
 * handler whose size and source match it, draining the previous handler first when the target
 * changes. The static members enumerate installed compressors once into a friendly-name map,
 * filter it with fixed white and black lists, and open a codec's configuration page.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DirectShowLib;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.Renderer
{
    /// <summary>Exports a Video Stream to a file (avi or webm)</summary>
    public class ExportGraphEx : GraphControl
    {
        #region member variables

        /// <summary>
        /// These are the device names AddVideoEncoder matches exactly to choose the sample grabber
        /// subtype. Five of the whitelist entries equal these strings.
        /// </summary>
        private const string DVEncoder = "DV Video Encoder";
        private const string XvidEncoder = "Xvid MPEG-4 Codec";
        private const string MJPEGCompressor = "MJPEG Compressor";
        private const string Cinepak = "Cinepak Codec by Radius";
        private const string MicrosoftV1 = "Microsoft Video 1";
        private const string ffdshow = "ffdshow Video Codec";

        /// <summary>
        /// The muliplexer for Export
        /// </summary>
        IBaseFilter MyMultiplexer;

        /// <summary>
        /// The filewriter for the Multiplexer
        /// </summary>
        IBaseFilter MyFileWriter;

        /// <summary>
        /// This data contains the settings this filter was initialized with
        /// </summary>
        public ExportVideoSetupData ExportVideoSetupData;

        /// <summary>
        /// ImageHandlers for the additional Videostreams
        /// </summary>
        private ImageHandler[] MyAdditionalImageHandlers;

        /// <summary>
        /// Source filters for the additional Videostreams
        /// </summary>
        private IBaseFilter[] MyAdditionalGenericImageSourceFilters;

        /// <summary>
        /// Decoders for the additional Videostreams
        /// </summary>
        private IBaseFilter[] MyAdditionalDecoders;

        /// <summary>
        /// Output pins for the additional Videostreams
        /// </summary>
        private IPin[] MyAdditionalVideoOutputPins;

        /// <summary>
        /// Scalers for the additional Videostreams
        /// </summary>
        private FilterImport.CSIR_RTVC_ScaleFilter[] MyAdditionalVideoScalers;

        /// <summary>
        /// Combines the Videostreams into one stream
        /// </summary>
        private IBaseFilter StreamCombineFilter;

        /// <summary>
        /// Index of the last used ImageHandler (0 is the main ImageHandler)
        /// </summary>
        private int LastImagehandlerIndex;

        #endregion




        #region OleCreatePropertyFrame
        /// <summary>
        /// Opens the OLE property frame for one object. DisplayPropertyPage passes the filter and
        /// the page CLSIDs from ISpecifyPropertyPages, and turns a failing HRESULT into an
        /// exception.
        /// </summary>
        [DllImport("oleaut32.dll")]
        public static extern int OleCreatePropertyFrame(IntPtr hwndOwner, int x, int y, [MarshalAs(UnmanagedType.LPWStr)] string lpszCaption, int cObjects, [MarshalAs(UnmanagedType.Interface)] ref Object ppUnk, int cPages, IntPtr lpPageClsID, int lcid, int dwReserved, IntPtr lpvReserved);
        #endregion





        #region Member Override


        /// <summary>
        /// Returns true if the last frame was delivered to the 
        /// filter without even one being dropped
        /// </summary>
        public bool GraphExitCompletedEx
        {
            // Returns true as soon as any single source reports completion: the base flag, the
            // main handler, or any one additional handler. In a multi-stream export, one finished
            // stream is therefore enough.
            get
            {
                if (GraphExitCompleted)
                    return true;
                if (MyImageHandler.LastFrameDelivered)
                    return true;
                // The additional handler array stays null until
                // InitAdditionalVideoGraphImagehandlers runs with additional stream data, so in
                // that case only the main handler is checked.
                if (MyAdditionalImageHandlers != null)
                    foreach (var handler in MyAdditionalImageHandlers)
                        if (handler.LastFrameDelivered)
                            return true;
                return false;
            }
        }
        /// <summary>
        /// Per-stream routing applies only when ExportAviFile is set; otherwise every frame goes to
        /// the main handler. A frame matches a handler when its width, height and VideoSource all
        /// equal the handler's, and the main handler is tested first. LastImagehandlerIndex holds
        /// the handler that got the previous frame: 0 for the main handler and i+1 for additional
        /// handler i. When the target changes, the old handler's buffered samples are drained
        /// before the new frame is pushed.
        /// </summary>
        protected override ErrorCode PushNewArchiveSample(SolneDorFrameData NewFrame, long LASTS, long LASRT, bool SetDiscontinuityExplicit)
        {

            if (ExportVideoSetupData.ExportAviFile)
            {
                var vs = NewFrame.VideoSource;

                //Check if Main ImageHandler can handle this Framesize
                if (NewFrame.Imagewidth == MyImageHandler.Width && NewFrame.Imageheight == MyImageHandler.Height && vs == MyImageHandler.MyVideoSource)
                {
                    // The previous frame went to an additional handler, so this is a switch back
                    // to the main one.
                    if (LastImagehandlerIndex != 0)
                    {
                        NewFrame.Continue = false; //reset the error flag to cope with ImageScaler N+ and following MxPEG frames
                        // A stored -1 means there is no previous handler to drain. Any other
                        // non-zero value is one above an array position.
                        if (LastImagehandlerIndex != -1)
                        {
                            // Polls every 100 ms with no timeout. The calling thread blocks until
                            // that handler's BufferedSamples reaches zero.
                            while (MyAdditionalImageHandlers[LastImagehandlerIndex - 1].BufferedSamples > 0)
                            {
                                System.Threading.Thread.Sleep(100);
                            }
                        }

                    }
                    // Recorded before the push, so the next frame of a different size knows which
                    // handler to drain.
                    LastImagehandlerIndex = 0;

                    return MyImageHandler.PushNewSample(NewFrame, LASTS, LASRT, SetDiscontinuityExplicit);
                }
                //Search for any other ImageHandler
                int index = -1;
                // The first matching handler wins. Example: with additional handlers at 640x480
                // and 320x240 from the same source, a 320x240 frame stops the loop at index 1, is
                // pushed to handler 1 and is recorded as LastImagehandlerIndex 2.
                for (int i = 0; MyAdditionalImageHandlers != null && i < MyAdditionalImageHandlers.Length; i++)
                {
                    if (NewFrame.Imagewidth == MyAdditionalImageHandlers[i].Width && NewFrame.Imageheight == MyAdditionalImageHandlers[i].Height && vs == MyAdditionalImageHandlers[i].MyVideoSource)
                    {
                        index = i;
                        break;
                    }
                }


                if (index != -1)
                {
                    // Stored values are offset by one, so array index 1 corresponds to the stored
                    // value 2. Any other stored value means a different handler took the previous
                    // frame.
                    if (LastImagehandlerIndex != index + 1)
                    {
                        NewFrame.Continue = false; //reset the error flag to cope with ImageScaler N+ and following MxPEG frames
                        if (LastImagehandlerIndex != 0)// check if last handler  was main video handler
                        {
                            while (MyAdditionalImageHandlers[LastImagehandlerIndex - 1].BufferedSamples > 0)
                            {
                                System.Threading.Thread.Sleep(100);
                            }
                        }
                        else
                        {
                            // The previous frame went to the main handler, so its buffer is the
                            // one drained.
                            while (MyImageHandler.BufferedSamples > 0)
                            {
                                System.Threading.Thread.Sleep(100);
                            }
                        }
                    }
                    LastImagehandlerIndex = index + 1;
                    return MyAdditionalImageHandlers[index].PushNewSample(NewFrame, LASTS, LASRT, SetDiscontinuityExplicit);
                }

                // No handler has this size and source. The frame is dropped after logging, and the
                // value 0 cast to ErrorCode is returned instead of a handler result.
                log.Error("AVI Export: ImageHandler not found for this Frame, Frame ignored");
                return 0;
            }
            else
                return MyImageHandler.PushNewSample(NewFrame, LASTS, LASRT, SetDiscontinuityExplicit);
        }

        /// <summary>
        /// Triggers the last deliverysample. Um Abspielende, weil Variablenlängen beachtet werden sonst immer das letzte Bild doppelt wiederholt wird.
        /// </summary>
        public override void PushLastVideoSample()
        {
            // Sends the final sample through whichever handler received the most recent frame: 0
            // selects the main handler, and a value n selects additional handler n-1.
            if (MyImageHandler != null)
                if (LastImagehandlerIndex == 0)
                {
                    MyImageHandler.PushLastVideoSample();
                    return;
                }
                else
                {
                    MyAdditionalImageHandlers[LastImagehandlerIndex - 1].PushLastVideoSample();
                }
            return;
        }
        /// <summary>
        /// Initializes the videograph, will build up the entire filtergraph
        /// </summary>
        /// <param name="myGraphSetupData">The setup data.</param>
        /// <returns>
        /// returns any ErrorCode that might occur
        /// </returns>
        public ErrorCode InitExportGraphControl(ExportVideoSetupData myGraphSetupData)
        {
            // Appended to this graph's log lines so they name the camera.
            CamNameString = " CamName :" + myGraphSetupData.CamName + "; ";
            log.Info("ExportGraphEx: InitExportGraphControl called" + CamNameString);
            try
            {
                ErrorCode innHR = ErrorCode.OK;
                //Wenn es ein Encoder ist oder ein JPEG Sequenz Export, dann Sample braucht man immer auf jeden Fall
                if ((myGraphSetupData.Encoder != null && myGraphSetupData.Encoder.Length > 0)
                    || myGraphSetupData.ContainerFormat.ToLower().Contains("jpeg") || myGraphSetupData.ContainerFormat.ToLower().Contains("jpg"))
                {
                        // Any non-empty encoder name, or a container containing jpeg or jpg, needs
                        // the sample grabber. A null or empty encoder with another container is
                        // the pass-through path without one. The flag is written into the setup
                        // data handed to InitVideoGraphInternal, so it must be decided before that
                        // call.
                        myGraphSetupData.VideoGraphSetupData.UseSampleGrabber = true;
                }
                else
                {
                    myGraphSetupData.VideoGraphSetupData.UseSampleGrabber = false;
                }
                // Stored before the base init because the overrides AddImageHandler,
                // AddVideoDecoder, AddScaler and AddStreamCombineFilter all read
                // ExportVideoSetupData.
                ExportVideoSetupData = myGraphSetupData;
                //call INit from baseclass
                innHR = InitVideoGraphInternal(myGraphSetupData.VideoGraphSetupData);
                // Only negative codes abort at this point; positive non-OK codes pass on. The
                // render check further down accepts only ErrorCode.OK.
                if (innHR < ErrorCode.OK) //check for any errors reported
                {
                    MyErrorCode = innHR;
                    return innHR;
                }

                // Additional handlers copy this tracker reference, and the audio handler gets its
                // own tracker started from the same FirstFrameTimeStamp.
                MyImageHandler.MyTimeStampTracker = new TimeStampTracker(myGraphSetupData.FirstFrameTimeStamp);

                // Runs after the base init because the encoder and JPEG paths extend
                // VideoOutputPinToBeRendered from the main video branch.
                innHR = InitEncoder(myGraphSetupData);
                if (innHR < ErrorCode.OK) //check for any errors reported
                {
                    MyErrorCode = innHR;
                    return innHR;
                }
                // Built after InitEncoder, so the encoder and multiplexer already exist. Each
                // extra stream ends at the stream combine filter.
                innHR = InitAdditionalVideoGraphImagehandlers(); //Additional Physical Videostreams
                if (innHR < ErrorCode.OK) //check for any errors reported
                {
                    MyErrorCode = innHR;
                    return innHR;
                }
                // Audio is wired only when WithAudio is set and an audio source is configured. Its
                // PCM grabber feeds the multiplexer, which only InitEncoder's file path creates.
                if (ExportVideoSetupData.WithAudio)
                {
                    if (myGraphSetupData.AudioGraphSetupData.myAudioSource!=AudioSource.None)
                    {
                        InitAudioGraphInternal(myGraphSetupData.AudioGraphSetupData);
                        // The audio handler is the grabber callback. Each ConnectFilters call
                        // updates AudioOutputPinToBeRendered by ref, so the second link starts
                        // from the grabber's output.
                        AddSampleGrabberToGraph(MediaSubType.PCM, (ISampleGrabberCB)this.MyAudioHandler
                            , true, "AudioSamplegrabber", false);
                        
                        ConnectFilters(AudioOutputPinToBeRendered, (IBaseFilter)MySampleGrabber, 
                            ref AudioOutputPinToBeRendered, 0);
                        ConnectFilters(AudioOutputPinToBeRendered, MyMultiplexer,
                            ref AudioOutputPinToBeRendered, 0);


                        MyAudioHandler.MyTimeStampTracker = new TimeStampTracker(myGraphSetupData.FirstFrameTimeStamp);
                        MyAudioHandler.AviExport = true;
                      
                    }
                }

                // Rendered with no window handle. Unlike the earlier checks, any result other than
                // OK counts as failure here.
                innHR = RenderVideoGraph(IntPtr.Zero);
                if (innHR != ErrorCode.OK) //check for any errors reported
                {
                    MyErrorCode = innHR;
                    return innHR;
                }


                //Vorher die Schrift setzen
                if (myGraphSetupData.NewWidth != 0)
                {
                    TimeStampFontsize = Convert.ToInt32(myGraphSetupData.NewHeight * TimeStampFontSizeFactor);
                    TimeStampLinesize = Convert.ToInt32(TimeStampFontsize * TimeStampLinespaceFactor);
                    TimeStampPosition = new System.Drawing.Rectangle(TimeStampBorder, myGraphSetupData.NewHeight - TimeStampBorder / 2 - 2 * TimeStampLinesize, myGraphSetupData.NewWidth - 2 * TimeStampBorder - 4,
                        2 * TimeStampLinesize);
                }
                else
                {
                    // Without scaling, the same layout uses the source sample size from
                    // VideoGraphSetupData.
                    TimeStampFontsize = Convert.ToInt32(myGraphSetupData.VideoGraphSetupData.sampleheight * TimeStampFontSizeFactor);
                    TimeStampLinesize = Convert.ToInt32(TimeStampFontsize * TimeStampLinespaceFactor);
                    TimeStampPosition = new System.Drawing.Rectangle(TimeStampBorder, myGraphSetupData.VideoGraphSetupData.sampleheight - TimeStampBorder / 2 - 2 * TimeStampLinesize, myGraphSetupData.VideoGraphSetupData.samplewidth - 2 * TimeStampBorder - 4,
                        2 * TimeStampLinesize);
                }

                TimeStampFont = new System.Drawing.Font(System.Drawing.FontFamily.GenericMonospace, TimeStampFontsize, System.Drawing.FontStyle.Bold);
                TimeStampLine2 = myGraphSetupData.CamName;
                tcBrush = new System.Drawing.SolidBrush(tcColor);
                tcBrushShadow = new System.Drawing.SolidBrush(tcColorShadow);
                // Set true for every Encoder value other than this literal marker, including null
                // and empty. It is never set false in this method.
                if (myGraphSetupData.Encoder != "AviExport.CompressionUncompressed")
                    ShowTimeCode = true;

            }
            catch (Exception ex)
            {

                // Any exception is reported as DSSetupGraphError. On success the method returns
                // MyErrorCode as the helper steps left it, not the local innHR.
                log.Error("[Renderer.VideoGraphControl]Error in InitGraphControl" + CamNameString, ex);
                MyErrorCode = ErrorCode.DSSetupGraphError;
            }
            return MyErrorCode;
        }
        public override void StartHandler()
        {
            // The main handler is started unconditionally; the audio handler and the additional
            // handlers are started only when they exist.
            MyImageHandler.StartHandler();
            if (MyAudioHandler != null)
                MyAudioHandler.StartHandler();
            if (MyAdditionalImageHandlers != null && MyAdditionalImageHandlers.Length > 0)
            {
                foreach (var eximhandler in MyAdditionalImageHandlers)
                {
                    eximhandler.StartHandler();
                }
            }

        }
        
        public override int Stop()
        {
            // The additional and audio handlers are stopped before base.Stop runs.
            if (MyAdditionalImageHandlers != null && MyAdditionalImageHandlers.Length > 0)
            {
                foreach (var eximhandler in MyAdditionalImageHandlers)
                {
                    // A graph whose setup failed may hold no handler for a stream.
                    if (eximhandler != null)
                        eximhandler.StopHandler();
                }
            }
            if (MyAudioHandler != null)
                MyAudioHandler.StopHandler();
            return base.Stop();        
        }

        /// <summary>
        /// Releases all Filters that where loaded in the filtergraph.
        /// </summary>
        internal override void ReleaseFilters()
        {
            // The base releases its own filters first, then the export-only filters are dropped.
            // Each reference gets FinalReleaseComObject only if it is a COM wrapper, and is then
            // nulled so a later call skips it.
            base.ReleaseFilters();
            try
            {

  

                log.Info("[Renderer.ExportGraph]ReleaseFilters done for " + this.VideoGraphSetupData.myVideoSource.ToString() + " in Graph #" + MyVideoNumber + CamNameString );

                if (MyMultiplexer != null)
                {
                    if (Marshal.IsComObject(MyMultiplexer)) Marshal.FinalReleaseComObject(MyMultiplexer);
                    MyMultiplexer = null;
                }
                if (MyFileWriter != null)
                {
                    if (Marshal.IsComObject(MyFileWriter)) Marshal.FinalReleaseComObject(MyFileWriter);
                    MyFileWriter = null;
                }

                // IsComObject decides whether a handler needs a COM release. Either way, its slot
                // is cleared.
                if (MyAdditionalImageHandlers != null)
                {
                    for (int i = 0; i < MyAdditionalImageHandlers.Length; i++)
                    {
                        if (MyAdditionalImageHandlers[i] != null)
                        {
                            if (Marshal.IsComObject(MyAdditionalImageHandlers[i])) Marshal.FinalReleaseComObject(MyAdditionalImageHandlers[i]);
                            MyAdditionalImageHandlers[i] = null;
                        }
                    }

                }
                if (MyAdditionalGenericImageSourceFilters != null)
                {
                    for (int i = 0; i < MyAdditionalGenericImageSourceFilters.Length; i++)
                    {
                        if (MyAdditionalGenericImageSourceFilters[i] != null)
                        {
                            if (Marshal.IsComObject(MyAdditionalGenericImageSourceFilters[i])) Marshal.FinalReleaseComObject(MyAdditionalGenericImageSourceFilters[i]);
                            MyAdditionalGenericImageSourceFilters[i] = null;
                        }
                    }
                }


                if (MyAdditionalDecoders != null)
                {
                    for (int i = 0; i < MyAdditionalDecoders.Length; i++)
                    {
                        if (MyAdditionalDecoders[i] != null)
                        {
                            if (Marshal.IsComObject(MyAdditionalDecoders[i])) Marshal.FinalReleaseComObject(MyAdditionalDecoders[i]);
                            MyAdditionalDecoders[i] = null;
                        }
                    }
                }
                // Scalers are released in the same way as the source and decoder slots, one entry
                // per additional stream.
                if (MyAdditionalVideoScalers != null)
                {
                    for (int i = 0; i < MyAdditionalVideoScalers.Length; i++)
                    {
                        if (MyAdditionalVideoScalers[i] != null)
                        {
                            if (Marshal.IsComObject(MyAdditionalVideoScalers[i])) Marshal.FinalReleaseComObject(MyAdditionalVideoScalers[i]);
                            MyAdditionalVideoScalers[i] = null;
                        }

                    }
                }
                if (StreamCombineFilter != null)
                {
                    if (Marshal.IsComObject(StreamCombineFilter)) Marshal.FinalReleaseComObject(StreamCombineFilter);
                    StreamCombineFilter = null;
                }

            }
            catch (Exception ex)
            {
                // An exception stops the remaining releases in this block. It is logged and not
                // rethrown.
                log.Error("[Renderer.ExportGraphControl]ReleaseFilters,Error while ReleaseComObject myFilterGraph:" + CamNameString, ex);
            }
        }

        #endregion

        #region protected functions

             
        /// <summary>
        /// Initializes the all encoder like MPEG4, MJPEG etc.
        /// </summary>
        /// <param name="myGraphSetupData">The Structure of VideoGraph Settings</param>
        /// <returns>returns any error that might come up</returns>
        private ErrorCode InitEncoder(ExportVideoSetupData myGraphSetupData)
        {
            //init the video encoder, connect all filters
            ErrorCode innHR = ErrorCode.OK;
            // There are two paths. A container naming jpeg or jpg writes an image sequence through
            // an RGB24 grabber, with no encoder or file writer. Anything else adds the encoder
            // plus the AVI or WebM multiplexer and writer. The test is a case-insensitive
            // substring match, so a container value of MJPEG also selects the sequence path.
            if (myGraphSetupData.ContainerFormat.ToLower().Contains("jpeg") || myGraphSetupData.ContainerFormat.ToLower().Contains("jpg"))
            {

                //Wichtig, die Größe, Format ist RGB24 so wie es angefordert wird (kein umrechnung, extra Scaler verwenden sonst)

                if (MySampleGrabber == null)
                {
                    // Added only if no grabber exists yet. This instance is the callback and
                    // receives frames in RGB24.
                    innHR = AddSampleGrabberToGraph(MediaSubType.RGB24, (ISampleGrabberCB)this, false);
                    if (innHR != ErrorCode.OK) //check for any errors reported
                    {
                        return innHR;
                    }
                    // ConnectFilters takes the pin by ref, so afterwards
                    // VideoOutputPinToBeRendered is the grabber's output.
                    innHR = ConnectFilters(VideoOutputPinToBeRendered, (IBaseFilter)MySampleGrabber,
                         ref VideoOutputPinToBeRendered, "Samplegrabber JPEG Stream");
                    if (innHR != ErrorCode.OK) //check for any errors reported
                    {
                        return innHR;
                    }
                }



                // The sequence path ends in a null renderer; the frames leave the graph through
                // the grabber callback.
                VideoGraphSetupData.myVideoDestination = VideoDestination.NullRenderer;
                //Sequenz Exportieren braucht den Dateinamen nach dem letzten Punkt:

                JPEGFilenamePart1 = myGraphSetupData.ExportFilename;
                JPEGSequenceFPS = myGraphSetupData.ExportFps;

                // Removes a trailing lowercase .jpg, so cam1.jpg becomes cam1. The test is
                // case-sensitive, so a name ending in .JPG is kept whole.
                if (JPEGFilenamePart1.EndsWith(".jpg"))
                    JPEGFilenamePart1 = JPEGFilenamePart1.Substring(0, JPEGFilenamePart1.Length - 4);
                  


            }
            else
            {
                // A null Encoder is passed as the empty name, which AddVideoEncoder treats as
                // pass-through using the main handler's subtype.
                innHR = AddVideoEncoder(myGraphSetupData.Encoder ?? "");
                if (innHR != ErrorCode.OK) //check for any errors reported
                {
                    MyErrorCode = innHR;
                    return innHR;
                }
                // Creates the multiplexer and writer that the additional streams, audio and
                // rendering steps use later.
                innHR = AddFileWriterAndMultiplexer();
                if (innHR != ErrorCode.OK) //check for any errors reported
                {
                    MyErrorCode = innHR;
                    return innHR;
                }
            }
            return innHR;
        }

      
    
        /// <summary>
        /// Initializes any Additional Streams for the case that more then one Videos are Rendered in one multiview image
        /// ImageHandlers and Genericimagesource filter needs to be added for each Videostream
        /// </summary>
        /// <returns>returns any error that might come up</returns>
        protected ErrorCode InitAdditionalVideoGraphImagehandlers()
        {
            try
            {

                // With no additional setup data, every array stays null. PushNewArchiveSample,
                // Stop and ReleaseFilters all test for that.
                if (this.ExportVideoSetupData.VideoGraphSetupData.AdditionalVideoGraphSetupData != null)
                {
                    // All five arrays get one slot per additional stream, so index i refers to the
                    // same stream in each.
                    MyAdditionalImageHandlers = new ImageHandler[this.ExportVideoSetupData.VideoGraphSetupData.AdditionalVideoGraphSetupData.Length];
                    MyAdditionalGenericImageSourceFilters = new IBaseFilter[this.ExportVideoSetupData.VideoGraphSetupData.AdditionalVideoGraphSetupData.Length];
                    MyAdditionalDecoders = new IBaseFilter[this.ExportVideoSetupData.VideoGraphSetupData.AdditionalVideoGraphSetupData.Length];
                    MyAdditionalVideoOutputPins = new IPin[this.ExportVideoSetupData.VideoGraphSetupData.AdditionalVideoGraphSetupData.Length];
                    MyAdditionalVideoScalers = new FilterImport.CSIR_RTVC_ScaleFilter[this.ExportVideoSetupData.VideoGraphSetupData.AdditionalVideoGraphSetupData.Length];

                    for (int i = 0; i < this.ExportVideoSetupData.VideoGraphSetupData.AdditionalVideoGraphSetupData.Length; i++)
                    {
                        // Uses this class's AddImageHandler override, so AVI export picks an
                        // export handler from the stream's VideoSource.
                        AddImageHandler(this.ExportVideoSetupData.VideoGraphSetupData.AdditionalVideoGraphSetupData[i].myVideoSource, ref MyAdditionalImageHandlers[i]);
                        // Sharing the main tracker puts all streams' timestamps on one time base.
                        MyAdditionalImageHandlers[i].MyTimeStampTracker = MyImageHandler.MyTimeStampTracker;

                        // Each branch runs source, then decoder, then scaler. Each step takes the
                        // output pin by ref, and the first failure returns at once, leaving later
                        // slots null.
                        ErrorCode hr = AddGenericImageSourceFilterToGraph(ref MyAdditionalGenericImageSourceFilters[i], ref MyAdditionalVideoOutputPins[i], ref MyAdditionalImageHandlers[i],
                            this.ExportVideoSetupData.VideoGraphSetupData.AdditionalVideoGraphSetupData[i].samplewidth,
                            this.ExportVideoSetupData.VideoGraphSetupData.AdditionalVideoGraphSetupData[i].sampleheight);
                        if (hr != ErrorCode.OK)
                            return hr;
                        hr = AddVideoDecoder(this.ExportVideoSetupData.VideoGraphSetupData.AdditionalVideoGraphSetupData[i].myVideoSource, ref MyAdditionalDecoders[i], ref MyAdditionalGenericImageSourceFilters[i], ref MyAdditionalVideoOutputPins[i]);
                        if (hr != ErrorCode.OK)
                            return hr;
                        hr = AddScaler(MyAdditionalDecoders[i], ref MyAdditionalVideoScalers[i], ref MyAdditionalVideoOutputPins[i]);
                        if (hr != ErrorCode.OK)
                            return hr;
                        // Stream i is connected with index i+1. The main stream reaches the
                        // combine filter separately, in AddStreamCombineFilter.
                        ConnectFilters(MyAdditionalVideoOutputPins[i], StreamCombineFilter, ref MyAdditionalVideoOutputPins[i], i + 1);
                        if (MyAdditionalImageHandlers[i] != null)
                            MyAdditionalImageHandlers[i].IsArchiveVideo = this.VideoGraphSetupData.IsArchiveVideo;
                    }

                }

            }
            catch (Exception ex)
            {

                // Exceptions map to DSSetupGraphError. The normal return is MyErrorCode, not the
                // per-step hr.
                log.Error("[Renderer.VideoGraphControl]Error in InitGraphControlInternal" + CamNameString, ex);
                MyErrorCode = ErrorCode.DSSetupGraphError;
            }
            return MyErrorCode;
        }

       /// <summary>
       /// Outside AVI export the base picks the handler. For export, the handler is chosen by
       /// VideoSource. MJPEG is the only source with two choices: pass-through MJPEG when no
       /// encoder is named and the container is not JPEG, and otherwise the ToBitmap variant.
       /// </summary>
       protected override void AddImageHandler(VideoSource VideoSource,ref ImageHandler MyImageHandler)
        {
            if(!ExportVideoSetupData.ExportAviFile ) //Only AVI Export needs to be ExportImageHandler
            {
              base.AddImageHandler(VideoSource, ref MyImageHandler);
            }
            else
            {  
                VideoSource vs = VideoSource;
                switch (vs)
                {
                    case SolneDor.IVS.Globals.VideoSource.DefaultH264:
                        MyImageHandler = new ImageExportHandlerDefaultH264Image(MyVideoNumber, CamNameString);
                        break;
                    case VideoSource.DefaultMJPEG:
                        // Always true here, since this branch already requires ExportAviFile.
                        if(ExportVideoSetupData.ExportAviFile)
                        {
                            if (ExportVideoSetupData.Encoder == null || ExportVideoSetupData.Encoder.Length == 0)
                            {
                                //Special Case for AVI exporting without Encoding
                                if (!ExportVideoSetupData.ContainerFormat.ToLower().Contains("jpeg") && !ExportVideoSetupData.ContainerFormat.ToLower().Contains("jpg"))
                                {
                                    MyImageHandler = new ImageExportHandlerDefaultMJPEGImage(MyVideoNumber, CamNameString);
                                    // This break leaves the switch from inside the nested ifs, so
                                    // the ToBitmap assignment below is skipped.
                                    break;
                                }
                            }
                        }
                        MyImageHandler = new ImageExportHandlerDefaultMJPEGToBitmapImage(MyVideoNumber, CamNameString);
                        break;
                    case VideoSource.DefaultMPEG4:
                        MyImageHandler = new ImageExportHandlerDefaultMPEG4Image(MyVideoNumber, CamNameString);
                        break;
                    case VideoSource.MxPEG:
                        MyImageHandler = new ImageExportHandlerBoschH263Image(MyVideoNumber, CamNameString);
                        break;
                    case VideoSource.MXPEGColor:
                        MyImageHandler = new ImageExportHandlerBoschH263Image(MyVideoNumber, CamNameString);
                        // Same handler type as MxPEG, but MyVideoSource is overwritten so that
                        // PushNewArchiveSample matches MXPEGColor frames to it.
                        MyImageHandler.MyVideoSource = VideoSource.MXPEGColor;
                        break;
                    // Proprietary leaves the ref argument as it was passed in, and so does any
                    // source value not listed here.
                    case VideoSource.Proprietary:
                        break;
                    case VideoSource.NTSC_RAWYUV422://NTSC kann erstmal ganz weg
                        MyImageHandler = new ImageHandlerNone();
                        break;
                }
            }



        }

        /// <summary>
        /// Adds the video decoder, an AVI Export without encoding needs no decoder
        /// </summary>
        protected override ErrorCode AddVideoDecoder(VideoSource myVideoSource, ref IBaseFilter MyVideoDecoder, ref IBaseFilter SourceFilter, ref IPin VideoOutputPin)
        {
            // Pass-through AVI export (no encoder and a non-JPEG container) keeps the stream as
            // delivered. The decoder and pin references stay untouched; every other case uses the
            // base decoder.
            if (ExportVideoSetupData.ExportAviFile)
            {
                if (ExportVideoSetupData.Encoder == null || ExportVideoSetupData.Encoder.Length == 0)
                {
                    if (!ExportVideoSetupData.ContainerFormat.ToLower().Contains("jpeg") && !ExportVideoSetupData.ContainerFormat.ToLower().Contains("jpg"))
                    {
                        return ErrorCode.OK;
                    }
                }
            }
            ErrorCode innHR = base.AddVideoDecoder(myVideoSource, ref MyVideoDecoder, ref SourceFilter, ref VideoOutputPin);
            return innHR;
        }

        /// <summary>
        /// Adds a scaler for the AVI Export if a new size is requested
        /// </summary>
        protected override ErrorCode AddScaler(IBaseFilter MyVideoDecoder, ref FilterImport.CSIR_RTVC_ScaleFilter ScalerFilter, ref IPin VideoOutputPin)
        {
            // A scaler is added only for AVI export with a non-zero NewWidth. It is created by the
            // three-argument AddScaler and linked after the current pin, which then points at the
            // scaler's output.
            if (ExportVideoSetupData.ExportAviFile && ExportVideoSetupData.NewWidth != 0)
            {
                ErrorCode innHR = AddScaler(ref ScalerFilter, ExportVideoSetupData.NewWidth, ExportVideoSetupData.NewHeight);
                if (innHR < ErrorCode.OK) //check for any errors reported
                {
                    MyErrorCode = innHR;
                    return innHR;
                }
                innHR = ConnectFilters(VideoOutputPin, (IBaseFilter)ScalerFilter, ref VideoOutputPin, "ScaleFilter");
                return innHR;
            }
            return ErrorCode.OK;
        }

        /// <summary>
        /// Adds the stream combine filter if more then one Videostream is exported to AVI
        /// </summary>
        protected override ErrorCode AddStreamCombineFilter()
        {
            // A combine filter is needed only for AVI export with at least one additional stream.
            // The main stream is linked into it, and VideoOutputPinToBeRendered moves to its
            // output.
            if (ExportVideoSetupData.ExportAviFile && ExportVideoSetupData.VideoGraphSetupData.AdditionalVideoGraphSetupData != null && ExportVideoSetupData.VideoGraphSetupData.AdditionalVideoGraphSetupData.Length > 0)
            {
                AddStreamCombineFilterEx();
                ErrorCode innHR = ConnectFilters(VideoOutputPinToBeRendered, StreamCombineFilter, ref VideoOutputPinToBeRendered, "StreamCombineFilter");
                return innHR;
            }
            return ErrorCode.OK;
        }

        #endregion

 
        #region codec devicenames
        /// <summary>
        /// The list of blacklisted codec names (a blacklisted codecs are filtered of and should not be used)
        /// </summary>
        protected static List<string> EncoderBlacklist = setupBlacklist();
        /// <summary>
        /// The list of whitelisted  codec names. Whitlisted codec are gurantee to use
        /// </summary>
        protected static List<string> EncoderWhitelist = setupWhitelist();

        /// <summary>
        /// Gets the blacklist of codec names.
        /// </summary>
        /// <returns>blacklisted codec names</returns>
        public static List<string> getBlacklist()
        {
            // Returns the shared static list itself, so a caller that edits it changes what
            // getEncoderlist filters.
            return EncoderBlacklist;
        }
        /// <summary>
        /// Setups the blacklisted codec names.
        /// </summary>
        /// <returns>list of blacklisted codec names</returns>
        protected static List<string> setupBlacklist()
        {
            // This local list shadows the static field of the same name; the field initializer
            // stores the returned list.
            List<string> EncoderBlacklist = new List<string>();

            // Principal (disable) encoders
            EncoderBlacklist.Add("Microsoft H.261 Video Codec");
            EncoderBlacklist.Add("Microsoft H.263 Video Codec");

            // Principal decoders
            EncoderBlacklist.Add("WMVideo8 Encoder DMO");
            EncoderBlacklist.Add("MSScreen encoder DMO");
            EncoderBlacklist.Add("WMVideo9 Encoder DMO");
            EncoderBlacklist.Add("MSScreen 9 encoder DMO");
            EncoderBlacklist.Add("Indeo® video 5.10 Compression Filter");
            EncoderBlacklist.Add("Intel 4:2:0 Video V2.50");
            EncoderBlacklist.Add("Intel Indeo(R) Video R3.2");
            EncoderBlacklist.Add("Intel Indeo® Video 4.5");
            EncoderBlacklist.Add("Indeo® video 5.10");
            EncoderBlacklist.Add("Intel IYUV Codec");

          


            return EncoderBlacklist;
        }


        /// <summary>
        /// Gets the whitelisted codec names.
        /// </summary>
        /// <returns>whitelisted codec names</returns>
        public static List<string> getWhitelist()
        {
            return EncoderWhitelist;
        }
        /// <summary>
        /// Setups the whitelisted codec names.
        /// </summary>
        /// <returns>list of whitelisted codec names</returns>
        protected static List<string> setupWhitelist()
        {
            List<string> EncoderWhitelist = new List<string>();

            //Principal (known) encoders
            EncoderWhitelist.Add(("Microsoft Video 1"));
            // Entries are compared case-insensitively against device names, not against the
            // friendly keys, in getEncoderlist.
            EncoderWhitelist.Add((ExportGraphEx.XvidEncoder));
            EncoderWhitelist.Add((ExportGraphEx.DVEncoder));
            EncoderWhitelist.Add((ExportGraphEx.MJPEGCompressor));
            EncoderWhitelist.Add((ExportGraphEx.Cinepak));

            return EncoderWhitelist;
        }

        #endregion

	#region Encoder dev to friendly name mapping
        /// <summary>
        /// Filled once, when the static fields are initialized, by enumerating installed devices. A
        /// codec installed later is not listed until the process restarts.
        /// </summary>
        protected static Dictionary<string, string> encoderDevicelist = setupEncoderDevicelist();
    

        /// <summary>
        /// Shows the codec config.
        /// </summary>
        /// <param name="hwnd">The HWND.</param>
        /// <param name="friendlyname">The friendlyname.</param>
        public static void ShowCodecConfig(IntPtr hwnd, string friendlyname)
        {
            string devicename;
            // Looks up the device name for a friendly key, then opens the page of every compressor
            // with exactly that name; an unknown key does nothing. Keys that start with (AMC)
            // still map to names searched only in the compressor category here.
            if (encoderDevicelist.TryGetValue(friendlyname, out devicename)) {
                foreach (DsDevice dev in DsDevice.GetDevicesOfCat(FilterCategory.VideoCompressorCategory))
                {
                    if (dev.Name != null && dev.Name.Equals(devicename))
                    {
                        object filter;
                        Guid filterGuid = typeof(IBaseFilter).GUID;
                        // Binding the moniker creates an IBaseFilter instance for the device.
                        dev.Mon.BindToObject(null, null, ref filterGuid, out filter);
                        ExportGraphEx.DisplayPropertyPage(filter as IBaseFilter, hwnd);
                    }
                }
            }
        }

        /// <summary>
        /// Displays the property page.
        /// </summary>
        /// <param name="dev">The dev.</param>
        /// <param name="WindowHandle">The window handle.</param>
        private static void DisplayPropertyPage(IBaseFilter dev, IntPtr WindowHandle)
        {
            // ISpecifyPropertyPages is preferred. A filter without it but with the VfW
            // compress-dialog interface gets its configuration dialog instead, and a filter with
            // neither returns silently.
            ISpecifyPropertyPages pPropPages = dev as ISpecifyPropertyPages;
            int hr = 0;
            // Create a new property page frame
            if (pPropPages == null) {
                var pCompressDialog = dev as IAMVfwCompressDialogs;
                if (pCompressDialog != null)
                {
                    // Shown with no parent window. A failing HRESULT is thrown as an exception.
                    hr = pCompressDialog.ShowDialog(VfwCompressDialogs.Config, IntPtr.Zero);
                    DsError.ThrowExceptionForHR(hr);
                }
                return;
            }

            FilterInfo filterInfo;
            // The filter name becomes the frame caption. QueryFilterInfo also returns a graph
            // reference, which is released at the end.
            hr = dev.QueryFilterInfo(out filterInfo);
            DsError.ThrowExceptionForHR(hr);

            // Get the propertypages from the property bag
            DsCAUUID caGUID;
            hr = pPropPages.GetPages(out caGUID);
            DsError.ThrowExceptionForHR(hr);
            // Create and display the OlePropertyFrame
            object objfilter = dev;
            // The frame is modal and shows the pages from caGUID for this one filter. The call
            // returns when the user closes it.
            hr = ExportGraphEx.OleCreatePropertyFrame(WindowHandle, 0, 0, filterInfo.achName, 1, ref objfilter, caGUID.cElems, caGUID.pElems, 0, 0, IntPtr.Zero);
            DsError.ThrowExceptionForHR(hr);

            // Release COM objects

            Marshal.FreeCoTaskMem(caGUID.pElems);
            // The page array from GetPages is freed just above. These releases run only if none of
            // the earlier calls threw.
            if (Marshal.IsComObject(pPropPages)) Marshal.ReleaseComObject(pPropPages);

            if (filterInfo.pGraph != null)
                if (Marshal.IsComObject(filterInfo.pGraph)) Marshal.ReleaseComObject(filterInfo.pGraph);
        }

        /// <summary>
        /// Gets the list of all available devices.
        /// </summary>
        /// <returns></returns>
        public static List<string> getEncoderDevicelist()
        {
            // Returns a new list holding the friendly keys, so callers may change it freely.
            List<string> devnames = new List<string>();
            foreach (string key in encoderDevicelist.Keys)
            {
                devnames.Add(key);
            }
            return devnames;
        }
        /// <summary>
        /// Gets and enlists the available encoder codecs
        /// </summary>
        /// <returns>A mapping from "pretty" CodecName to device name </returns>
        protected static Dictionary<string, string> setupEncoderDevicelist()
        {
            // Keys are the names shown to users; values are the device names used to find the
            // filter again. Compressors whose names contain YUV or YV12 are skipped. Legacy
            // filters are included only if their name contains Encoder, and they get a prefix, so
            // X Encoder becomes the key (AMC) X Encoder.
            Dictionary<string, string> devnames = new Dictionary<string, string>();
            string name;

            //Compressors
            foreach (DsDevice dev in DsDevice.GetDevicesOfCat(FilterCategory.VideoCompressorCategory))
            {
                if (dev.Name != null)
                { 
                    name = dev.Name;
                    // For compressors the key and value are the same name. The checks skip names
                    // the enumeration reports twice, which Dictionary.Add would otherwise reject
                    // with an exception.
                    if (!dev.Name.Contains("YUV") && !dev.Name.Contains("YV12") && !devnames.ContainsKey(name) && !devnames.ContainsValue(dev.Name))
                    {
                        devnames.Add(name, dev.Name); 
                    }
                }
            }

            //Legacy Filters
            foreach (DsDevice dev in DsDevice.GetDevicesOfCat(FilterCategory.LegacyAmFilterCategory))
            {
                if (dev.Name != null && dev.Name.Contains("Encoder"))
                {
                    name = "(AMC) " + dev.Name;
                    // A legacy filter is skipped when a compressor already has the same device
                    // name, because of the ContainsValue check.
                    if (!devnames.ContainsKey(name) && !devnames.ContainsValue(dev.Name))
                    {
                        devnames.Add(name, dev.Name);
                    }
                }
            }

            return devnames;
        }

        /// <summary>
        /// Lists all the availible encoding codecs
        /// </summary>
        /// <param name="bUseWhitelist">If bypass-list should be ignored and codeclist is automaticly gathered</param>
        /// <param name="bUseBlacklist">Use a blacklist</param>
        /// <returns>list of codec names</returns>
        public static List<string> getEncoderlist(bool bUseWhitelist, bool bUseBlacklist) {
         // There are three modes, and the whitelist takes precedence. The whitelist mode returns
         // installed keys whose device name equals an entry ignoring case, in whitelist order. The
         // blacklist mode returns every key whose device name is not blacklisted. With both flags
         // false, every key is returned.
         List<string> Encoders = new List<string>();
          
          //Use the predefined Whitelist
          if (bUseWhitelist)
          {
              foreach (string n in EncoderWhitelist)
              {
                  foreach (string devkey in encoderDevicelist.Keys)
                  {
                      // A whitelisted codec that is not installed simply does not appear in the
                      // result.
                      if (n.ToLowerInvariant().Equals(encoderDevicelist[devkey].ToLowerInvariant()))
                      {
                          Encoders.Add(devkey);
                      }                  
                  }
              }
          }
          else if (bUseBlacklist){
              //check if any blacklisted device is present
              foreach (KeyValuePair<string, string> kvp in encoderDevicelist)
              {
                  bool isok = true;
                  foreach (string n in EncoderBlacklist)
                  {
                      // The loop carries on after a match, but isok only ever changes from true to
                      // false.
                      if (kvp.Value.ToLowerInvariant().Equals(n.ToLowerInvariant()))
                      {
                          isok = false;
                      }      
                  }
                  if (isok)
                  {
                      Encoders.Add(kvp.Key);
                  }
              }
          }
          else
          {
              foreach (KeyValuePair<string, string> kvp in encoderDevicelist)
              {
                  Encoders.Add(kvp.Key);
              }
          }

          return Encoders;
        }
        #endregion //codec devicenames
        #region filter handling
        /// <summary>
        /// Adds a Filewriter and and Multiplexer
        /// </summary>
        /// <returns></returns>
        private ErrorCode AddFileWriterAndMultiplexer()
        {
            try
            {
                //add multiplexer and filewriter to the graph
               if (this.ExportVideoSetupData.ExportFilename.EndsWith("webm",true, null))
                {
                    // A filename ending in webm, compared ignoring case, selects the VP8
                    // multiplexer; every other name gets the AVI multiplexer. The writer is added
                    // second because it connects to the multiplexer's first output pin.
                    MyErrorCode = AddVP8MultiplexerToGraph();
                    if (MyErrorCode != ErrorCode.OK)
                    {
                        return MyErrorCode;
                    }
                    MyErrorCode = AddFileWriterToGraph(ExportVideoSetupData.ExportFilename);
                    if (MyErrorCode != ErrorCode.OK)
                    {
                        return MyErrorCode;
                    }
                
                }
                else
                {
                    MyErrorCode = AddAviMultiplexerToGraph();
                    if (MyErrorCode != ErrorCode.OK)
                    {
                        return MyErrorCode;
                    }
                    MyErrorCode = AddFileWriterToGraph(ExportVideoSetupData.ExportFilename);
                    if (MyErrorCode != ErrorCode.OK)
                    {
                        return MyErrorCode;
                    }
                }

                // An external sound file is muxed after the writer is in place, on multiplexer
                // input 1.
                if (ExportVideoSetupData.Soundtrack!= null)
                {
                    MyErrorCode = AddExternalSoundToGraph(ExportVideoSetupData.Soundtrack);
                    if (MyErrorCode != ErrorCode.OK)
                    {
                        return MyErrorCode;
                    }
                }

                // If the writer reports a different current file, the setup data takes that name
                // so later code uses the file actually written. An empty result (no writer, or no
                // sink interface) leaves the name unchanged.
                string filenamefromfilewriter = getFilenameFromFilewriter();
                
                if (!filenamefromfilewriter.Equals(ExportVideoSetupData.ExportFilename) && filenamefromfilewriter!="")
                {
                    log.Error("AviExportDS: Filename changed by direct show!");
                    log.Error("AviExportDS Old filename:" + ExportVideoSetupData.ExportFilename);
                    log.Error("AviExportDS New filename:" + filenamefromfilewriter);
                    ExportVideoSetupData.ExportFilename = filenamefromfilewriter;
                }

            }
            catch (Exception ex)
            {
                // Any exception in this sequence is reported as ClientAviExportFileAccess.
                log.Error("Error while adding File Writer and Multiplexer for AVI Export:" + ex.Message + ex.StackTrace);
                return ErrorCode.ClientAviExportFileAccess;
            }
            return MyErrorCode;
        }
        
       
        /// <summary>
        /// Adds the avi multiplexer to the directshow graph
        /// </summary>
        /// <returns>ErrorCode</returns>
        private ErrorCode AddAviMultiplexerToGraph()
        {
            try
            {
                int innHR = 0;
                string Filtername = " ";

                // Created from the COM class type, then added to the graph before any
                // configuration.
                MyMultiplexer = (IBaseFilter)Activator.CreateInstance(typeof(FilterImport.AviMux));
                Filtername = "Avi Multiplexer(@SolneDor GraphControl)";
                
                innHR = MyFilterGraph.AddFilter(MyMultiplexer, Filtername);
                // CheckForError returns the checked HRESULT. A negative value is reported as
                // ClientAviExportFileAccess rather than as a filter error.
                innHR = GraphControl.CheckForError(innHR, "AddMainConceptMultiplexerToGraph,Error Adding Filter to FilterGraph");

                if (innHR < 0)//check if there was no error
                {
                    MyErrorCode = ErrorCode.ClientAviExportFileAccess;
                    return MyErrorCode;
                }
                // Master stream and interleaving are set once the multiplexer is in the graph.
                // SetMaster changes MyErrorCode only on failure.
                SetMaster();
            }
            catch (Exception ex)
            {
                // A creation failure, for example an unregistered class that makes CreateInstance
                // throw, maps to DSAddingFilterError.
                MyErrorCode = ErrorCode.DSAddingFilterError;

                GraphControl.log.Error("[Renderer.VideoGraphControl]Error Adding MP4 Multiplexer,make sure it is installed on your system", ex);
            }
            return MyErrorCode;
        }

        private ErrorCode AddVP8MultiplexerToGraph()
        {
            try
            {
                int innHR = 0;
                string Filtername = " ";

                // Same steps as the AVI variant but without SetMaster, so no master-stream or
                // interleaving settings are applied.
                MyMultiplexer = (IBaseFilter)Activator.CreateInstance(typeof(FilterImport.VP8Mux));
                Filtername = "VP8 Multiplexer(@SolneDor GraphControl)";

                innHR = MyFilterGraph.AddFilter(MyMultiplexer, Filtername);
                innHR = GraphControl.CheckForError(innHR, "AddMainConceptMultiplexerToGraph,Error Adding Filter to FilterGraph");

                if (innHR < 0)//check if there was no error
                {
                    MyErrorCode = ErrorCode.ClientAviExportFileAccess;
                    return MyErrorCode;
                }
            }
            catch (Exception ex)
            {
                MyErrorCode = ErrorCode.DSAddingFilterError;

                GraphControl.log.Error("[Renderer.VideoGraphControl]Error Adding VP8 Multiplexer,make sure it is installed on your system", ex);
            }
            return MyErrorCode;
        }

        /// <summary>
        /// Adds the file writer to the directshow graph
        /// </summary>
        /// <param name="filename">export filename</param>
        /// <returns>ErrorCode</returns>
        private ErrorCode AddFileWriterToGraph(string filename)
        {
            try
            {
                int innHR = 0;
                string Filtername = " ";

                MyFileWriter = (IBaseFilter)Activator.CreateInstance(typeof(FilterImport.FileWriter));
                Filtername = "File Writer(@SolneDor GraphControl)";

                innHR = MyFilterGraph.AddFilter(MyFileWriter, Filtername);
                innHR = GraphControl.CheckForError(innHR, "AddFileWriterToGraph,Error Adding File writer Filter to FilterGraph");

                if (innHR < 0)//check if there was no error
                {
                    MyErrorCode = ErrorCode.ClientAviExportFileAccess;
                    return MyErrorCode;
                }

                //get the filename to save to
                var FileWriterFilter = (IFileSinkFilter)MyFileWriter;
                // The output path is fixed before connecting; a null media type leaves the format
                // to the writer.
                FileWriterFilter.SetFileName(filename, null);


                //connect the multiplexer to the filewriter
                IPin DestinationPin = DsFindPin.ByDirection(MyFileWriter, PinDirection.Input, 0);
                // Connects multiplexer output 0 to writer input 0, so MyMultiplexer must already
                // be set.
                IPin SourcePin = DsFindPin.ByDirection(MyMultiplexer, PinDirection.Output, 0);
                MyFilterGraph.Connect(SourcePin, DestinationPin);
            }
            catch (Exception ex)
            {
                MyErrorCode = ErrorCode.DSAddingFilterError;

                GraphControl.log.Error("[Renderer.ExportGraphControl]Error Filewriter,make sure it is installed on your system", ex);
            }
            return MyErrorCode;
        }
        private string getFilenameFromFilewriter()
        {
            // Returns an empty string when there is no writer or it lacks IFileSinkFilter;
            // otherwise returns the path the writer holds.
            if (MyFileWriter == null )
                return "";
            var filterfilesink = MyFileWriter as IFileSinkFilter;
            if (filterfilesink == null)
                return "";
            string fileName;
            filterfilesink.GetCurFile(out fileName, null);
            return fileName;
        }
        /// <summary>Initializes the video encoder by setting the name and video pin type.</summary>
        /// <returns>the devicename</returns>
        public ErrorCode AddVideoEncoder(string EncoderName)
        {
            string encoderDev;
            // Default subtype for names the switch does not list. The switch picks the subtype the
            // sample grabber is set to; the empty name takes the main handler's own subtype, so
            // the stream passes through unchanged.
            Guid Compression = EncoderFormat.MPEG4_XVID;
            ErrorCode innHR = ErrorCode.OK;
          

            switch (EncoderName)
            {
                case ExportGraphEx.DVEncoder:
                    Compression = EncoderFormat.DVEncoder; //besseres format ? macht der cutter
                    break;
                case ExportGraphEx.XvidEncoder:
                    Compression = EncoderFormat.MPEG4_XVID;

                    //Disable Status Display from Xvid - It does not work in DirectShow,
                    //since it inplace modifies the image instaed of creating a copy!
                    try
                    {
                        // Written for the current user and for the .DEFAULT profile. A failure,
                        // such as missing rights on HKEY_USERS, is only logged.
                        Registry.SetValue("HKEY_CURRENT_USER\\Software\\GNU\\Xvid", "display_status", 0, RegistryValueKind.DWord);
                        Registry.SetValue("HKEY_USERs\\.DEFAULT\\Software\\GNU\\Xvid", "display_status", 0, RegistryValueKind.DWord);
                    }
                    catch(Exception ex)
                    {
                        log.Error("Error while trying to disable status display for Xvid",ex);
                    }

                    break;
                case ExportGraphEx.MJPEGCompressor:
                    Compression = EncoderFormat.MJPEG;
                    break;
                case ExportGraphEx.Cinepak:
                    Compression = EncoderFormat.Cinepak;
                    break;
                case ExportGraphEx.MicrosoftV1:
                    Compression = EncoderFormat.MicrosoftVideo1;
                    break;
                case ExportGraphEx.ffdshow:
                    Compression = EncoderFormat.ffdShowEncoder;
                    break;
                // Literal marker for uncompressed RGB24 export. The same string turns off the
                // timecode overlay in InitExportGraphControl.
                case "AviExport.CompressionUncompressed":
                    Compression = DirectShowLib.MediaSubType.RGB24;
                    break;
                    
                case "":
                    Compression = MyImageHandler.MediaSubType;
                    break;
                default:
                    break;
            }

            if (EncoderName == ExportGraphEx.XvidEncoder)
            {
                //There is a Windows Bug,when executing dshow in a different user context (e.g. network service), a MMX-Optimization segfault may happen
                //This why we overwrite the Xvidvalue here (for .Default registry and current user) 
                try
                {
                    
                    // Reads cpu_flags as a boxed int, with -1 as the default when the value is
                    // missing. A missing key gives null, and the cast then throws into the catch.
                    var cpu_flags_val = Registry.GetValue("HKEY_CURRENT_USER\\Software\\GNU\\Xvid", "cpu_flags", -1);
                    Int64 cpu_flags_set = (int)cpu_flags_val;
                    
                    // Sets bit 31 and clears bit 0 using Int64 arithmetic. Example: a stored 5
                    // becomes 5 + int.MinValue = -2147483643, then -2147483644, which is
                    // 0x80000004 as an int and is written because it differs from 5. A missing
                    // value (-1) becomes -2.
                    if ((cpu_flags_set & 0x80000000) == 0)
                        cpu_flags_set += int.MinValue;
                    if ((cpu_flags_set & 0x00000001) > 0)
                        cpu_flags_set -= 1;
                    // Writes to both hives only when the flags actually changed.
                    if (cpu_flags_set != (int)cpu_flags_val)
                    {
                        Registry.SetValue("HKEY_CURRENT_USER\\Software\\GNU\\Xvid", "cpu_flags", (int)cpu_flags_set, RegistryValueKind.DWord);
                        Registry.SetValue("HKEY_USERs\\.DEFAULT\\Software\\GNU\\Xvid", "cpu_flags", (int)cpu_flags_set, RegistryValueKind.DWord);
                    }
                }
                catch(Exception ex)
                {
                    log.Error("Error while trying to disable MMX Optimization for Xvid", ex);
                }
                // Copies every value under the current user's Xvid key to the .DEFAULT profile,
                // keeping each value's kind. If a subkey is missing, OpenSubKey returns null and
                // the chain throws into the catch.
                try
                {
                    //Copy Xvid config to .default user config
                    string[] valuenames = Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("GNU").OpenSubKey("Xvid").GetValueNames();
                    foreach(string valuename in valuenames)
                    {
                        var regvaluetkind =Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("GNU").OpenSubKey("Xvid").GetValueKind(valuename);
                        var regvaluevl =Registry.CurrentUser.OpenSubKey("Software").OpenSubKey("GNU").OpenSubKey("Xvid").GetValue(valuename);
                        Registry.SetValue("HKEY_USERs\\.DEFAULT\\Software\\GNU\\Xvid", valuename, regvaluevl, regvaluetkind);
                    }

                }
                catch(Exception ex)
                {
                    log.Error("Error while trying to copy Xvid Config to .DEFAULT User Registry", ex);
                }
            }

            // The grabber is set to the chosen subtype with this instance as callback. It is added
            // even when the encoder name is not a known device.
            innHR = AddSampleGrabberToGraph(Compression, (ISampleGrabberCB)this, true, "TimeStamp Handler", false);
            if (innHR != ErrorCode.OK) //check for any errors reported
            {
                return innHR;
            }

            // Only keys in the device list add a filter. Other names, such as the empty
            // pass-through name, return OK with just the grabber in place.
            if (encoderDevicelist.TryGetValue(EncoderName,out encoderDev))
            {            
                // Looked up by device name and added under the friendly name with a suffix.
                MyErrorCode = AddDeviceToVideoPipeline(encoderDev, EncoderName + "(@SolneDor GraphControl)");
                return MyErrorCode;
            }
            else
            {
                return ErrorCode.OK;
            }
        }

        /// <summary>
        /// Adds the Filter to the Pipeline. The Filter is identified by its type
        /// </summary>
        /// <param name="filtertyp"></param>
        /// <param name="FilterName"></param>
        /// <returns></returns>
        public ErrorCode AddFilterToVideoPipeline(Type filtertyp, string FilterName, out IBaseFilter filterhandle)
        {
            // Creates the COM type, adds it under FilterName, then links
            // VideoOutputPinToBeRendered to its first input. The pin then moves to the filter's
            // first output, so repeated calls chain filters. The out handle stays set even if a
            // later step fails.
            filterhandle = null;
            try
            {
                filterhandle = (IBaseFilter)Activator.CreateInstance(filtertyp);
                int innHR = MyFilterGraph.AddFilter(filterhandle, FilterName);
                innHR = GraphControl.CheckForError(innHR, "AddFilterToVideoPipeline,Error Adding Filter to FilterGraph");

                if (innHR < 0)//if there certain problem adding this filter
                {
                    MyErrorCode = ErrorCode.ClientAviExportFileAccess;
                    return MyErrorCode;
                }

                //connect it either to sample grabber or video decoder (depending if it has been used)
                IPin destinationPin = DsFindPin.ByDirection(filterhandle, PinDirection.Input, 0);


                    MyFilterGraph.Connect(VideoOutputPinToBeRendered, destinationPin);

                    VideoOutputPinToBeRendered = DsFindPin.ByDirection(filterhandle, PinDirection.Output, 0);
                // Only the input pin is released; the new output pin stays as the graph's current
                // end.
                if (Marshal.IsComObject(destinationPin)) Marshal.ReleaseComObject(destinationPin);


            }
            catch (Exception ex)
            {
                MyErrorCode = ErrorCode.DSAddingFilterError;
                GraphControl.log.Error("[Renderer.VideoGraphControl]Error Adding Filter to Pipeline, make sure it is installed on your system", ex);
            }
            return MyErrorCode;
        }
        public ErrorCode AddFilterToVideoPipeline(Type filtertyp, string FilterName)
        {
            IBaseFilter filter;
            return AddFilterToVideoPipeline(filtertyp, FilterName, out filter);
        }
        /// <summary>
        /// Adds the Device to the Pipeline. A Device that exposes filter are adressed by its name
        /// </summary>
        /// <param name="devname"></param>
        /// <param name="FilterName"></param>
        /// <returns></returns>
        public ErrorCode AddDeviceToVideoPipeline(string devname, string FilterName)
        {
            IBaseFilter filter;
            return AddDeviceToVideoPipeline(devname, FilterName, out filter);
        }
        /// <summary>
        /// Adds the Filter to the Pipeline. The Filter is identified by its CLSID
        /// </summary>
        /// <param name="clsid"></param>
        /// <param name="FilterName"></param>
        /// <returns></returns>
        public ErrorCode AddFilterToVideoPipeline(string clsid, string FilterName)
        {
            IBaseFilter filter;
            // The string must parse as a GUID, or the Guid constructor throws before anything is
            // created. GetTypeFromCLSID does not check registration, so an unknown CLSID fails
            // later at CreateInstance and ends as DSAddingFilterError.
            Type myType = Type.GetTypeFromCLSID(new Guid(clsid));
            return AddFilterToVideoPipeline(myType, FilterName, out filter);
        }
        /// <summary>
        /// Adds the Filter to the Pipeline. The Filter is identified by its CLSID
        /// </summary>
        /// <param name="clsid"></param>
        /// <param name="FilterName"></param>
        /// <param name="filterhandle"></param>
        /// <returns></returns>
        public ErrorCode AddFilterToVideoPipeline(string clsid, string FilterName, out IBaseFilter filterhandle)
        {
            Type myType = Type.GetTypeFromCLSID(new Guid(clsid));
            return AddFilterToVideoPipeline(myType, FilterName, out filterhandle);
        }

        public ErrorCode AddDeviceToVideoPipeline(string devname, string FilterName, out IBaseFilter filterhandle)
        {


            //List the Available Codecs
            DsDevice dev = null;
            filterhandle = null;
            // Searches compressors first, then legacy filters, for an exact device name, and the
            // first match wins. No match returns ClientAviExportFileAccess without touching the
            // graph.
            foreach (DsDevice dv in DsDevice.GetDevicesOfCat(FilterCategory.VideoCompressorCategory))
            {
                if (dv.Name != null && dv.Name == devname)
                {
                    dev = dv;
                    break;

                }
            }
            if (dev == null)
            {
                foreach (DsDevice dv in DsDevice.GetDevicesOfCat(FilterCategory.LegacyAmFilterCategory))
                {
                    if (dv.Name != null && dv.Name == devname)
                    {
                        dev = dv;
                        break;
                    }
                }
            }
            if (dev == null)
            {
                MyErrorCode = ErrorCode.ClientAviExportFileAccess;
                return MyErrorCode;
            }
            try
            {
                //Create the Codec, Add it to Graph
                object filter;
                Guid filterGuid = typeof(IBaseFilter).GUID;
                // Binding the moniker creates the filter instance.
                dev.Mon.BindToObject(null, null, ref filterGuid, out filter);
                filterhandle = filter as IBaseFilter;
                //Some filter support a dialog box to setup confugre every aspect of the graph and even its inner working,we use it here to configure the xvid filter for optmizing decoding speed
                try
                {
                    // When the setup data carries a config window, the filter's property page or
                    // VfW dialog is shown modally before the filter joins the graph. Any error
                    // from it is ignored.
                    if (ExportVideoSetupData.ConfigWindow != IntPtr.Zero)
                        DisplayPropertyPage(filterhandle, ExportVideoSetupData.ConfigWindow);
                }
                catch (Exception )
                {
                    //Ignore, Filter may not support it all
                }

                 int innHR = MyFilterGraph.AddFilter(filterhandle, FilterName);
                innHR = GraphControl.CheckForError(innHR, "AddFilterToVideoPipeline,Error Adding Filter to FilterGraph");

                if (innHR < 0)//if there certain problem adding this filter
                {
                    MyErrorCode = ErrorCode.ClientAviExportFileAccess;
                    return MyErrorCode;
                }

                //connect it either to sample grabber or video decoder (depending if it has been used)
                IPin destinationPin = DsFindPin.ByDirection(filterhandle, PinDirection.Input, 0);


                // The filter is linked here only when the graph has no main video decoder;
                // otherwise this method adds it but does not connect it.
                if (MyVideoDecoder == null)
                {
                 innHR = MyFilterGraph.Connect(VideoOutputPinToBeRendered, destinationPin);
                 if (innHR < 0)//if there certain problem adding this filter
                 {
                     MyErrorCode = ErrorCode.ClientAviExportFileAccess;
                     return MyErrorCode;
                 }
                 // The pin advances only on an exact 0 result; positive success codes leave
                 // VideoOutputPinToBeRendered where it was.
                 if (innHR == 0)
                 {
                     IPin nextPin = DsFindPin.ByDirection(filterhandle, PinDirection.Output, 0);
                     if (nextPin != null) 
                         VideoOutputPinToBeRendered = nextPin;

                     if (destinationPin != null)
                         if (Marshal.IsComObject(destinationPin)) Marshal.ReleaseComObject(destinationPin);
                 }
                 
                }
                // A null sync source means the filter runs without a reference clock.
                innHR = filterhandle.SetSyncSource(null);

                return MyErrorCode;

            }
            catch (Exception ex)
            {
                MyErrorCode = ErrorCode.DSAddingFilterError;
                GraphControl.log.Error("[Renderer.VideoGraphControl]Error Adding Filter to Pipeline, make sure it is installed on your system", ex);
            }
            return MyErrorCode;
        }


        /// <summary>
        /// Filelocation of the wav file to mux
        /// </summary>
        /// <returns></returns>
        public ErrorCode AddExternalSoundToGraph(string filename)
        {
            try
            {
              IBaseFilter soundFilter;
              // The graph picks a source filter that matches the file. Its output pin 0 is then
              // connected to multiplexer input pin 1.
              int  innHR =  MyFilterGraph.AddSourceFilter(filename,"Sample-Sound "+filename,out soundFilter);
                    if (innHR < 0)//if there certain problem adding this filter
                    {
                        MyErrorCode = ErrorCode.ClientAviExportFileAccess;
                        return MyErrorCode;
                    }
                IPin SrcPin = DsFindPin.ByDirection(soundFilter, PinDirection.Output, 0);
                IPin DestPin = DsFindPin.ByDirection(MyMultiplexer, PinDirection.Input, 1);
                MyFilterGraph.Connect(SrcPin,DestPin);
                if (Marshal.IsComObject(DestPin)) Marshal.ReleaseComObject(DestPin);
                if (Marshal.IsComObject(SrcPin)) Marshal.ReleaseComObject(SrcPin);
            }
            catch (Exception ex)
            {
                MyErrorCode = ErrorCode.DSAddingFilterError;

                GraphControl.log.Error("[Renderer.VideoGraphControl]Error Adding MP4 Multiplexer,make sure it is installed on your system", ex);
            }
            return MyErrorCode;
        }

        public ErrorCode AddScaler(ref FilterImport.CSIR_RTVC_ScaleFilter scaler, int TargetWidth, int TargetHeight)
        {
            ErrorCode innHR = ErrorCode.OK;
            // A 0x0 target means no scaling and leaves the scaler reference untouched. A non-zero
            // value in only one dimension still creates a scaler.
            if (TargetWidth == 0 && TargetHeight == 0)
                return ErrorCode.OK;

            // The target size is kept in the shared fields targetWidth and targetHeight, as well
            // as passed to the filter.
            targetWidth = TargetWidth;
            targetHeight = TargetHeight;

            
            {
                string th = TargetHeight.ToString();
                string tw = TargetWidth.ToString();


                FilterImport.ISettingsInterface settings;

                try
                {
                    //Create the  scaling filter, Add it to Graph
                    scaler = (FilterImport.CSIR_RTVC_ScaleFilter)Activator.CreateInstance(typeof(FilterImport.CSIR_RTVC_ScaleFilter));
                    // The display name carries the size, so a 640x480 target gives Scaling Filter
                    // (640x480).
                    int  hr  = MyFilterGraph.AddFilter((IBaseFilter)scaler, "Scaling Filter (" + tw.ToString() + "x" + th.ToString() + ")");
                    hr = GraphControl.CheckForError(hr, "AddFilterToVideoPipeline,Error Adding Scaling Filter to FilterGraph");

                    if (hr < 0)//if there certain problem adding this filter
                    {
                        return MyErrorCode;
                    }

                    try
                    {
                        // Parameters are passed as strings through ISettingsInterface. Without
                        // that interface, settings is null and the call throws; the inner catch
                        // swallows that, and the scaler stays in the graph.
                        settings = scaler as FilterImport.ISettingsInterface;
                        log.Info(" Setting Target Size to: " + tw + "x" + th);

                        settings.SetParameter("targetwidth", tw);
                        settings.SetParameter("targetheight", th);
                    }
                    catch
                    {
                        //ignore, Filter may not support it all
                    }
                }

                catch (Exception ex)
                {
                    MyErrorCode = ErrorCode.DSAddingFilterError;
                    GraphControl.log.Error("[Renderer.VideoGraphControl]Error Adding Filter to Pipeline, make sure it is installed on your system", ex);
                }

            }
            return innHR;
        }
        //Adds the Streamcombinefilter to the graph
        public ErrorCode AddStreamCombineFilterEx()
        {
            ErrorCode innHR = ErrorCode.OK;
            try
            {
                // Creates the filter into the StreamCombineFilter field.
                // InitAdditionalVideoGraphImagehandlers later connects each extra stream to it.
                StreamCombineFilter = (IBaseFilter)Activator.CreateInstance(typeof(FilterImport.SolneDorStreamCombineFilter));
                int hr = MyFilterGraph.AddFilter(StreamCombineFilter, "Stream Combine Filter");

                hr = GraphControl.CheckForError(hr, "AddFilterToVideoPipeline,Error Adding Stream Combine Filter to FilterGraph");

                if (hr < 0)//if there certain problem adding this filter
                {
                    return MyErrorCode;
                }
            }
            catch (Exception ex)
            {
                MyErrorCode = ErrorCode.DSAddingFilterError;
                GraphControl.log.Error("[Renderer.VideoGraphControl]Error Adding Stream Combine Filter to Graph, make sure it is installed on your system", ex);
            }
            return innHR;
        }
     
        private void SetMaster()
        {
            
            
            // Applies only when the multiplexer exposes IConfigAviMux. SetMasterStream(-1) leaves
            // no stream as master, so no single stream's timing drives the others.
            var muxconfig =MyMultiplexer as IConfigAviMux;
            if (muxconfig != null)
            {
                
                //0 is the Videostream, which is the first stream hooked up in the graph. 
                //Not sure from where -1 will come from, but this does not fit for AVI!!!
                 int innHR = muxconfig.SetMasterStream(-1);
                innHR = GraphControl.CheckForError(innHR, "RenderGraph,Setting Master Stream");
                if (innHR < 0) //if there a problem setting the master concept
                {
                    MyErrorCode = ErrorCode.ClientAviExportFileAccess;
                }
                //Option 2: Old style compatibility mode. The multiplexer does not rewrite
                //the entire index, producing a malformed output file that can be 
                //correctly played using some file readers (such as VfW 
                //based applications). 
                muxconfig.SetOutputCompatibilityIndex(true);
            }
            
            // Interleaving mode None is set through IConfigInterleaving. A failure in either block
            // only sets MyErrorCode, which AddAviMultiplexerToGraph then returns.
            IConfigInterleaving intergraph = MyMultiplexer as IConfigInterleaving;
            if (intergraph != null)
            {
                InterleavingMode inMode = InterleavingMode.None;
                int innHR = intergraph.put_Mode(inMode);
                innHR = GraphControl.CheckForError(innHR, "RenderGraph,Setting Stream Interleaving");
                if (innHR < 0) //if there a problem setting the master concept
                {
                    MyErrorCode = ErrorCode.ClientAviExportFileAccess;
                }
            }
        }
        #endregion

    }
}
