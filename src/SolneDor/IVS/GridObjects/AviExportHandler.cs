using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using log4net;
using SolneDor.IVS.Cameras;
using SolneDor.IVS.Decoder4Service;
using SolneDor.IVS.Globals;
using SolneDor.IVS.Renderer;
using SolneDor.IVS.Utils;
using System.Threading;
using System.Windows.Forms;
namespace SolneDor.IVS.GridObjects
{
    public class AviExportHandler
    {
        /// <summary>
        /// Timeout in milliseconds, shared by the camera connection wait in go() and the I-frame
        /// polling in CheckTimestamp.
        /// </summary>
        private const int MaximumFrameWaitTime = 10000;

        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        protected Camera camera;
        protected VideoSourceEntity videoSourceEntity;
        /// <summary>
        /// Start and stop of the requested range. CheckParameters needs both to be nonzero, with
        /// stop greater than start.
        /// </summary>
        protected long myTimeStampStart;
        protected long myTimeStampStop;
        /// <summary>
        /// Timestamp the export has reached so far. Report, speedup and the MxPEG handler's next
        /// request all read it.
        /// </summary>
        protected long myTimeStampPosition; 
        /// <summary>
        /// Zero means no frame has been seen yet. The analyzer pass sets it first, so the later
        /// export pass keeps the analyzer's value.
        /// </summary>
        protected long myTimeStampFirstFrame = 0;
        protected int exportedFrames = 0;
        /// <summary>
        /// Frames counted in the export pass. If it is still zero when the last empty packet
        /// arrives, the export ends in error.
        /// </summary>
        private int NrOfFramesReceived = 0;
        private long myTimeStampLastFrame = 0;

        /// <summary>
        /// When true, InitServicePicture installs an empty VsPrivacyMask instead of the source's
        /// mask.
        /// </summary>
        public bool SuppressPrivacyMasksInAviExportService = false;
        /// <summary>
        /// Copied into the video graph setup once, in InitServicePicture. Changing it after the
        /// service picture exists has no effect on that instance.
        /// </summary>
        public VsDewarping MyDewarpingOptions = new VsDewarping(false, DewarpingType.None, DewarpingOrientation.None);
        /// <summary>
        /// Distinct width, height and source combinations found by the analyzer that differ from
        /// the first frame's. go() clears the list, and InitServicePicture copies it into an array.
        /// </summary>
        private IList<AdditionalVideoGraphSetupData> AdditionalVideoGraphSetupData = new List<AdditionalVideoGraphSetupData>();

        /// <summary>
        /// Retry limit for the MxPEG route. The counter is incremented before it is compared, so
        /// with 3, the first two failed blocks are retried and the third ends the export.
        /// </summary>
        protected int ciMaxFailedRequestsForMultipleFrames = 3;

        /// <summary>
        /// Stays OK until something fails. When the status becomes error while this is still OK,
        /// the status setter substitutes a generic export error code.
        /// </summary>
        private Error mylastError = new Error(ErrorCode.OK);
        /// <summary>
        /// Filled when the status is set to finished with the resolution or framerate flag raised.
        /// Dictionary.Add throws on a key that is already present.
        /// </summary>
        protected Dictionary<AviExportWarning, string> warningsDuringExport = new Dictionary<AviExportWarning, string>();

        public DefaultServicePicture servicePicture;
        
        /// <summary>
        /// Builds a new ArrayList on every read, so the derived properties below can Remove entries
        /// without affecting each other. MPEG-4 P- and B-frames are left out when OnlyIFrames is
        /// set, and audio is included only when IncludeAudio is set.
        /// </summary>
        ArrayList MEDIA_TYPES
        {
            get
            {
                ArrayList ar = new ArrayList();
                ar.Add(MediaTypes.VIDEO);
                ar.Add(MediaTypes.VIDEO_MJPEG);
                ar.Add(MediaTypes.VIDEO_MPEG4_I_FRAME);
                ar.Add(MediaTypes.VIDEO_JPEG);
                ar.Add(MediaTypes.VIDEO_H264);
                if (!OnlyIFrames)
                {
                    ar.Add(MediaTypes.VIDEO_MPEG4_P_FRAME);
                    ar.Add(MediaTypes.VIDEO_MPEG4_B_FRAME);
                }
                if (IncludeAudio) ar.Add(MediaTypes.AUDIO);
                ar.Add(MediaTypes.COMMAND);
                ar.Add(MediaTypes.TRACKING);
                ar.Add(MediaTypes.XML);
                return ar;
            }
        }
        /// <summary>
        /// ArrayList.Remove deletes the first matching boxed value and does nothing if audio was
        /// never added.
        /// </summary>
        ArrayList ONLY_VIDEO_MEDIA_TYPES
        {
            get
            {
                var ar = MEDIA_TYPES;
                ar.Remove(MediaTypes.AUDIO);
                return ar;
            }
        }
        ArrayList ONLY_AUDIO_MEDIA_TYPES = new ArrayList(new int[] { MediaTypes.AUDIO });

        /// <summary>
        /// The full list without audio and without MPEG-4 P- and B-frames. The remaining entries
        /// keep the order MEDIA_TYPES gives them.
        /// </summary>
        ArrayList ANALYZER_VIDEO_MEDIA_TYPES
        {
            get
            {
                var ar = MEDIA_TYPES;
                ar.Remove(MediaTypes.AUDIO);
                ar.Remove(MediaTypes.VIDEO_MPEG4_P_FRAME);
                ar.Remove(MediaTypes.VIDEO_MPEG4_B_FRAME);
                return ar;
            }
        }

        /// <summary>
        /// Replacing the source disposes any previous camera and creates a fresh one initialised
        /// for a live stream. A null value, or a value set once the export has started, is ignored,
        /// but CheckParameters runs in every case.
        /// </summary>
        public VideoSourceEntity VideoSourceEntity
        {
            get
            {
                return videoSourceEntity;
            }
            set
            {
                if (value != null)
                {
                    if (status == ExportStatus.idle || status == ExportStatus.initialized)
                    {
                        videoSourceEntity = value;
                        if (camera != null)
                        {
                            camera.Stop();
                            camera.MyDispose();
                            camera = null;
                        }
                        camera = new Camera(videoSourceEntity);
                        camera.Init(StreamType.Live);
                    }
                }
                CheckParameters();
            }
        }

        /// <summary>
        /// Once the camera is null, CheckParameters can no longer promote idle to initialized. The
        /// current status is left unchanged.
        /// </summary>
        public void StopCam()
        {
            if (camera != null)
            {
                camera.Stop();
                camera.MyDispose();
                camera = null;
            }
        }


        /// <summary>
        /// Start of the range. A value written after the status has passed initialized is dropped
        /// without notice, and CheckParameters is re-run either way.
        /// </summary>
        public long startTime 
        {
            get { return myTimeStampStart; } 
            set
            {
                if (status == ExportStatus.idle || status == ExportStatus.initialized)
                {
                    myTimeStampStart = value;
                }
                CheckParameters();

            }
        }
        /// <summary>
        /// Same status guard as startTime. CheckParameters will only accept a stop that lies after
        /// the start.
        /// </summary>
        public long stopTime 
        {
          get { return myTimeStampStop; } 
          set
            {
                if (status == ExportStatus.idle || status == ExportStatus.initialized)
                    myTimeStampStop = value;
                CheckParameters();
            } 
        }

        /// <summary>
        /// These pass-through properties all write to exportVideoSetupData only while the status is
        /// idle or initialized, and each setter re-runs CheckParameters.
        /// </summary>
        public string Soundtrack
        {
            get { return exportVideoSetupData.Soundtrack; }
            set 
            {   
                if (status == ExportStatus.idle || status == ExportStatus.initialized)
                    exportVideoSetupData.Soundtrack = value;
                CheckParameters();
            }
        }

        public string Encoder
        {
            get { return exportVideoSetupData.Encoder; }
            set
            {
                if (status == ExportStatus.idle || status == ExportStatus.initialized)
                    exportVideoSetupData.Encoder = value;
                CheckParameters();
            }
        }

        public string ContainerFormat
        {
            get { return exportVideoSetupData.ContainerFormat; }
            set
            {
                if (status == ExportStatus.idle || status == ExportStatus.initialized)
                    exportVideoSetupData.ContainerFormat = value;
                CheckParameters();
            }
        }

        public bool ZipFile
        {
            get { return exportVideoSetupData.ZipFile; }
            set
            {
                if (status == ExportStatus.idle || status == ExportStatus.initialized)
                    exportVideoSetupData.ZipFile = value;
                CheckParameters();
            }
        }

        public bool DrawTimecode
        {
            get { return exportVideoSetupData.DrawTimeCode; }
            set
            {
                if (status == ExportStatus.idle || status == ExportStatus.initialized)
                    exportVideoSetupData.DrawTimeCode = value;
                CheckParameters();
            }
        }

        /// <summary>
        /// Also decides whether MEDIA_TYPES includes audio, and so whether the analyzer sees audio
        /// frames whose header it can read.
        /// </summary>
        public bool IncludeAudio
        {
            get { return exportVideoSetupData.WithAudio; }
            set 
            {
                if (status == ExportStatus.idle || status == ExportStatus.initialized)
                    exportVideoSetupData.WithAudio = value;
                CheckParameters();
            }
        }
        public bool HadAudio
        {
            get { return bAudioSamplesExported; }
        }

        /// <summary>
        /// When true, MEDIA_TYPES and the lists derived from it leave out MPEG-4 P- and B-frames.
        /// </summary>
        public bool OnlyIFrames
        {
            get { return exportVideoSetupData.OnlyIFrames; }
            set 
            {
                if (status == ExportStatus.idle || status == ExportStatus.initialized)
                    exportVideoSetupData.OnlyIFrames = value;
                CheckParameters();
            }
        }

        protected bool bAudioSamplesExported;

        public int ExportFps
        {
            get { return exportVideoSetupData.ExportFps; }
            set 
            {
                if (status == ExportStatus.idle || status == ExportStatus.initialized)
                    exportVideoSetupData.ExportFps = value;
                CheckParameters();
            }
        }

        /// <summary>
        /// Converts the image handler's AviDuration from milliseconds to seconds, for example 12500
        /// becomes 12.5. Any exception along the member chain is swallowed and yields 0.
        /// </summary>
        public double secondsRuntime
        {
            get
            {
                try
                {
                    if (servicePicture == null)
                        return 0;
                    else
                        return (double)servicePicture.solneDorVideo1.myVideoGraph.MyImageHandler.AviDuration / 1000;
                }
                catch 
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Also switches ScaleExport on. It does not call CheckParameters, and it is ignored once
        /// the export has started. go() turns scaling off again if no encoder is set.
        /// </summary>
        public void setNewSize(int newWidth, int newHeight)
        {
            if (status == ExportStatus.idle || status == ExportStatus.initialized)
            {
                exportVideoSetupData.NewHeight = newHeight;
                exportVideoSetupData.NewWidth = newWidth;
                exportVideoSetupData.ScaleExport = true;
            }
        }

        public void getNewSize(out int NewWidth, out int NewHeight)
        {
            NewWidth = exportVideoSetupData.NewWidth;
            NewHeight = exportVideoSetupData.NewHeight;
        }
        public string getFilename()
        {
            return exportVideoSetupData.ExportFilename;
        }

        /// <summary>
        /// The overwrite check uses the filename as passed in, before any extension is rewritten.
        /// File system exceptions from that check come back as FilesystemError.
        /// </summary>
        public AviExportWarning setFilename(string filename, bool allowOverwrite)
        {
            try
            {
                if (status > ExportStatus.initialized)
                    return AviExportWarning.tooLateToConfigure;
                else if (!allowOverwrite && File.Exists(filename))
                    return AviExportWarning.overwriteNeeded;
            }
            catch (Exception)
            {
                return AviExportWarning.FilesystemError;
            }
            // For IP360 sources without DirtyFlagOverride, every ".avi" or ".jpg" in the name
            // becomes ".mxg", for example "cam.avi" becomes "cam.mxg". go() relies on that ending
            // to choose the MxPEG route.
            if (CoreServiceProxies.CoreServiceHelper.IsSubType(EntityType.VideoSource_IP360, VideoSourceEntity) && !VideoSourceEntity.DirtyFlagOverride)
            {
                filename = filename.Replace(".avi", ".mxg");
                filename = filename.Replace(".jpg", ".mxg");
            }
            exportVideoSetupData.ExportFilename = filename;

            CheckParameters();

            return AviExportWarning.OK;
        }

        /// <summary>
        /// Returns the extension without a dot. The first match wins, in this order: zip, then ogg
        /// for any encoder name containing "theora" in any case, then mxg for IP360 sources, and
        /// otherwise avi.
        /// </summary>
        public string FileExtension
        {
            get 
            {
                if (exportVideoSetupData.ZipFile) return "zip";
                if (Encoder != null && Encoder.ToUpperInvariant().Contains("theora".ToUpperInvariant())) return "ogg";
                if (CoreServiceProxies.CoreServiceHelper.IsSubType(EntityType.VideoSource_IP360, VideoSourceEntity) && !VideoSourceEntity.DirtyFlagOverride) return "mxg";
                else return "avi";
            }
        }

        private ExportVideoSetupData exportVideoSetupData;



        /// <summary>
        /// Check if all required parameters are set up.
        /// If so, the status is changed to initialized.
        /// 
        /// Minimum setup:
        ///  * camera
        ///  * videosourceentity
        ///  * startTime
        ///  * endTime
        ///  * filename
        /// </summary>
        public bool CheckParameters()
        {
            // All nine conditions must hold. Meeting them only promotes idle to initialized and
            // never demotes anything, so an export that has already started reports false here
            // even when its parameters are still complete.
            if (camera != null
                && videoSourceEntity != null
                && myTimeStampStart != 0
                && myTimeStampStop != 0
                && myTimeStampStop > myTimeStampStart
                && exportVideoSetupData.ContainerFormat != null
                && exportVideoSetupData.ContainerFormat != String.Empty
                && exportVideoSetupData.ExportFilename != null
                && exportVideoSetupData.ExportFilename.Length > 0)
            {
                if (myExportStatus == ExportStatus.idle)
                    myExportStatus = ExportStatus.initialized;
            }
            // True only while the status is exactly initialized. go() therefore returns without
            // doing anything once a run has begun.
            return (status == ExportStatus.initialized);
        }


        /// <summary>
        /// Unlike the other setup properties, this one has no status guard.
        /// </summary>
        public IntPtr hwinConfigWindow
        {
            get { return exportVideoSetupData.ConfigWindow; }
            set { exportVideoSetupData.ConfigWindow = value; }
        }

        // Error handling

        public Error lastError
        {
            get
            {
                return mylastError;
            }
        }


        // Report

        public struct AviExportReport
        {
            /// <summary>
            /// start and stop hold the requested range, and firstPos and lastPos hold the
            /// timestamps actually reached.
            /// </summary>
            public long start;
            public long stop;
            public long lastPos;
            public long firstPos;
            /// <summary>
            /// durationEst is stop minus start. Report never fills durationDB, durationDS,
            /// framediff or timespampslookedupahead, so they stay zero.
            /// </summary>
            public long durationEst;
            public long durationDB;
            public long durationDS;
            public int exportedFrames;
            public int framediff;
            public int timespampslookedupahead;
            public TimeSpan runtime;
            public double speedup;

            /// <summary>
            /// Share of the requested range that has been covered. For example, with start 0, stop
            /// 60000, firstPos 1000 and lastPos 31000, the result is 30000 / 60000 * 100 = 50. A
            /// zero-length range gives a double infinity or NaN.
            /// </summary>
            public double percent
            {
                get
                {
                    long durationRq = stop - start;
                    long durationAct = lastPos - firstPos;
                    return ((double)durationAct / (double)durationRq) * 100;
                }
            }

            /// <summary>
            /// Times use the 12-hour "hh" format with four fraction digits. Durations are divided
            /// by 1000, rounded to three places and shown as seconds. Each line ends in "\n\r".
            /// </summary>
            public override string ToString()
            {
                string Result = "";
                Result+="Export Region: "+TimeUtils.LongToDateTime(start).ToString("hh:mm:ss.ffff")+" - ";
                Result+=TimeUtils.LongToDateTime(stop).ToString("hh:mm:ss.ffff")+"\n\r";
                Result+="Timestamps: "+TimeUtils.LongToDateTime(firstPos).ToString("hh:mm:ss.ffff")+" - ";
                Result+=TimeUtils.LongToDateTime(lastPos).ToString("hh:mm:ss.ffff")+"\n\r";
                Result += "Duration (Est/DB/Avi) (in sec): " + Math.Round((float)durationEst/1000.0, 3) + " / ";
                Result += Math.Round((float)durationDB/1000.0, 3) + " / ";
                Result += Math.Round((float)durationDS/1000.0, 3)+ "\n\r";
                Result+=exportedFrames+" Frames ("+framediff+" Frames missing)\n\r";
                Result+="Runningtime: "+Math.Round(runtime.TotalMinutes, 2)+"min (x " + Math.Round(speedup, 2) + ")\n\r";
                return Result;
            }
        }

        public AviExportReport Report
        {
            get
            {
                // Takes a snapshot of the counters. runtime is rebuilt from runningtime's ticks,
                // so it reflects the status at the moment it is read.
                return new AviExportReport()
                {
                    start = myTimeStampStart,
                    stop = myTimeStampStop,
                    firstPos = myTimeStampFirstFrame,
                    lastPos = myTimeStampPosition,
                    exportedFrames = exportedFrames,
                    durationEst = myTimeStampStop - myTimeStampStart,
                    runtime = new TimeSpan(runningtime.Ticks),
                    speedup = speedup,
                };
            }
        }

        /// <summary>
        /// Returns the live dictionary itself, not a copy.
        /// </summary>
        public Dictionary<AviExportWarning, string> Exportwarnings
        {
            get
            {
                return warningsDuringExport;
            }
        }

        // Control

        public enum AviExportWarning
        {
            /// <summary>
            /// setFilename returns the first four values. The last two are added to
            /// warningsDuringExport only when the status is set to finished.
            /// </summary>
            OK = 0,
            tooLateToConfigure = 1,
            overwriteNeeded = 2,
            FilesystemError = 3,
            ResolutionChangeDetected = 4,
            FramerateChangeDetected = 5
        }

        /// <summary>
        /// The declaration order matters: setFilename treats every status after initialized, from
        /// waiting on, as too late to configure.
        /// </summary>
        public enum ExportStatus
        {
            idle,
            initialized,
            waiting,
            running,
            stopped,
            finished,
            error
        }

        /// <summary>
        /// Each status change calls the heartbeat callback directly, so cbHeartbeat must be
        /// assigned before go() or any other status change.
        /// </summary>
        public ExportStatus status
        {
            get
            {
                return myExportStatus;
            }
            protected set
            {
                // Running is stored and reported on every assignment, even when it repeats. The
                // change check below then finds no difference, so each assignment produces exactly
                // one heartbeat, for example once per ten-frame chunk in ReceiveFramePacket.
                if (value == ExportStatus.running)
                {
                    myExportStatus = value;
                    mycbHeartbeat(myExportStatus);
                }

                // Logs the finish and records any resolution or framerate warning, and does so
                // even if the status is already finished. The assignment itself is handled by the
                // change check that follows.
                if (value == ExportStatus.finished)
                {
                    String ReportLog = "AviExportDS Statusupdate: finished.";
                    if (resolutionchanged)
                    {
                        warningsDuringExport.Add(AviExportWarning.ResolutionChangeDetected, "");
                        ReportLog += " ResolutionChanged";
                    }
                    if (frameratechanged)
                    {
                        warningsDuringExport.Add(AviExportWarning.FramerateChangeDetected, "");
                        ReportLog += " FramerateChanged";
                    }
                    _log.Info(ReportLog);
                }
                // Other values are logged, stored and reported only when they differ from the
                // current status, so repeating error or stopped is silent.
                if (value != myExportStatus)
                {
                    if (value == ExportStatus.error)
                    {
                        if (mylastError == Error.OK)
                            mylastError = new Error(ErrorCode.ClientAviExportError);
                        _log.Error("AviExport Statusupdate ERROR " + mylastError.ToStringWithCode());
                    }
                    else
                    {
                        _log.Info("AviExport Statusupdate " + value.ToString());
                    }
                    myExportStatus = value;
                    mycbHeartbeat(myExportStatus);
                }
            }
        }

        private ExportStatus myExportStatus = ExportStatus.idle;

        /// <summary>
        /// Both flags are read only when the status is set to finished.
        /// </summary>
        protected bool resolutionchanged =false;
        protected bool frameratechanged = false;

        public delegate void Heartbeat(ExportStatus status);

        /// <summary>
        /// Write-only. The callback runs synchronously inside the status setter, on whichever
        /// thread changes the status, including the frame packet handlers.
        /// </summary>
        public Heartbeat cbHeartbeat
        {
            set { mycbHeartbeat = value; }
        }

        private Heartbeat mycbHeartbeat;

        /// <summary>
        /// Wall-clock duration of the export. While running it is measured from StartDateTime to
        /// now, for stopped and finished it is StopDateTime minus StartDateTime, and for every
        /// other status it is zero.
        /// </summary>
        public TimeSpan runningtime
        {
            get
            {
                switch (status)
                {
                    case ExportStatus.running: return (DateTime.Now - StartDateTime);
                    case ExportStatus.stopped:
                    case ExportStatus.finished: return (StopDateTime - StartDateTime);
                    default: return new TimeSpan(0);
                }
            }
        }

        /// <summary>
        /// Archive seconds covered per wall-clock second. For example, with position minus first
        /// frame equal to 120000 ms and 60 s of runtime, the result is 120 / 60 = 2.0. A zero
        /// runtime gives a double infinity or NaN.
        /// </summary>
        public double speedup
        {
            get
            {
                return ((myTimeStampPosition - myTimeStampFirstFrame) / 1000.0) / runningtime.TotalSeconds;
            }
        }

        // Go !

        protected DateTime StartDateTime;
        protected DateTime StopDateTime;

        /// <summary>
        /// Counts non-OK results received by BlockverarbeitungsfunktionMxPEG and is compared
        /// against ciMaxFailedRequestsForMultipleFrames.
        /// </summary>
        protected int iFailedRequestsForMultipleFrames = 0;

        protected struct sInitialValues
        {
            public int height;
            public int width;
            public double framerate;
		}
        protected sInitialValues initialValues;

        /// <summary>
        /// Returns silently unless the status is initialized. Everything after the initial request
        /// runs in the packet callbacks, so this method returns before the export is done.
        /// </summary>
        public void go()
        {
            if (!CheckParameters())
                return;

            StartDateTime = DateTime.Now;
            _log.Info("Export Setup Data: ##################################################");
            _log.Info("ContainerFormat:" + exportVideoSetupData.ContainerFormat.ToString() + " Encoder: " + exportVideoSetupData.Encoder + " FileName: " + exportVideoSetupData.ExportFilename.ToString());
            _log.Info("Draw TimeCode: " + exportVideoSetupData.DrawTimeCode.ToString() + " FPS: " + exportVideoSetupData.ExportFps.ToString() + " Only-I-Frames: " + exportVideoSetupData.OnlyIFrames.ToString());
            _log.Info("Scale Export: " + exportVideoSetupData.ScaleExport.ToString() + " Scale to: " + exportVideoSetupData.NewWidth.ToString() + "x" + exportVideoSetupData.NewHeight.ToString());
            _log.Info("Include Audio: " + exportVideoSetupData.WithAudio.ToString());
            _log.Info("##################################################");
            // Without an encoder, frames are kept in their native format, so a timecode overlay
            // and scaling cannot be applied and both are switched off.
            if (exportVideoSetupData.Encoder == null || exportVideoSetupData.Encoder.Length == 0)
            {
                if (exportVideoSetupData.DrawTimeCode)
                {
                    _log.Error("No Encoder Chosen. Exporting in Native Format. No TimeCode Possible in Native Format. TimeCode will not be in Video!");
                    exportVideoSetupData.DrawTimeCode = false;
                }
                if (exportVideoSetupData.ScaleExport)
                {
                    _log.Error("No Encoder Chosen. Exporting in Native Format. Scaling not  Possible in Native Format. Video will be in Native Size!");
                    exportVideoSetupData.ScaleExport = false;
                }
            }
            _log.Info("AviExportDS starting camera");

            // The position starts at the requested start, so Report and speedup have a defined
            // base before any frame arrives.
            myTimeStampPosition = myTimeStampStart;
            exportVideoSetupData.ExportAviFile = true;

            Error mlin = Error.OK;
            if (mlin.Code != ErrorCode.OK)
            {
                mylastError = mlin;
                status = ExportStatus.error;
                return;
            }

            // Cleared so that resolutions from a previous run do not leak into this analysis.
            AdditionalVideoGraphSetupData.Clear();

            long ActualTimeToWait = 0;
            _log.Info("AviExportDS Wait for camera start");
            _log.Warn("AviExportDS Waiting for Camera initialization. Current State:" + camera.State.ToString() + " Connected:" + camera.Connected);
            // Polls every 300 ms and pumps Windows messages while waiting. The check uses strict
            // greater-than, so the loop gives up after 34 sleeps (10200 ms > 10000).
            status = ExportStatus.waiting;
            while (!camera.Connected)
            {
                Thread.Sleep(300);
                ActualTimeToWait += 300;
                Application.DoEvents();
                if (ActualTimeToWait > MaximumFrameWaitTime)
                {
                    _log.Error("AviExportDS: TIMEOUT waiting for Camera initialization. Abort with Error to user. Current State:" + camera.State.ToString() + " Connected:" + camera.Connected);
                    mylastError = new Error(ErrorCode.ClientArchiveNoImage);
                    status = ExportStatus.error;
                    return;
                }
            }

			// The position is reset to the corrected start so that progress is measured from the
			// I-frame actually used.
			myTimeStampStart = CheckTimestamp(myTimeStampStart); // FIXING TO PREVIOUS IFRAME
			myTimeStampPosition = myTimeStampStart;
			
            _log.Info("AviExportDS: Initial Blockrequest. ");
            // EndsWith with ignoreCase true treats ".MXG" the same as ".mxg". This route writes
            // raw frames and never builds a service picture.
            if (exportVideoSetupData.ExportFilename.EndsWith("mxg", true, null))
            {
                mlin = camera.ReadMultipleFrames(BlockverarbeitungsfunktionMxPEG, MEDIA_TYPES, -1, myTimeStampStart, myTimeStampStop, 5);
            }
            else
            {
                // The counters are reset before the analyzer pass. The export pass itself is
                // started later, from the analyzer's final empty packet.
                NrOfFramesReceived = 0;
                myTimeStampLastFrame = 0;
                _log.Error("Analyzing Export Data from: " + TimeUtils.LongToDateTime(myTimeStampStart).ToString("yyyy'-'MM'-'dd HH:mm:ss.fff") + " to: " + TimeUtils.LongToDateTime(myTimeStampStop).ToString("yyyy'-'MM'-'dd HH:mm:ss.fff"));
                mlin = RequestFrames(ANALYZER_VIDEO_MEDIA_TYPES, -1, myTimeStampStart, myTimeStampStop, 5, true);
            }
            // RequestFrames always returns Error.OK, so this check only catches a failed MxPEG
            // request. Failures on the analyzer route set the error status inside
            // RequestNextFramePacket.
            if (mlin.Code != ErrorCode.OK)
            {
                _log.Error("AviExportDS Initial Blockrequest failed with Error " + mlin.ToStringWithCode());
                mylastError = mlin;
                status = ExportStatus.error;
            }

        }
        /// <summary>
        /// Runs only while servicePicture is null, so it takes effect once per handler instance.
        /// Any exception is logged and turns the status to error, which stops the analyzer handler
        /// from starting the export pass.
        /// </summary>
        private void InitServicePicture()
        {
            try
            {
                if (servicePicture == null)
                {
                    // An empty mask is used when suppression is requested or the source grants the
                    // PrivacyZones right. Otherwise the mask in effect at the start timestamp is
                    // used.
                    if (SuppressPrivacyMasksInAviExportService || CoreServiceProxies.CoreServiceHelper.HasRight(VideoSourceEntity, RightType.PrivacyZones))
                        exportVideoSetupData.VideoGraphSetupData.MyPrivacyMask = new VsPrivacyMask();
                    else
                        exportVideoSetupData.VideoGraphSetupData.MyPrivacyMask = VideoSourceEntity.GetPrivacyMask(myTimeStampStart);
                    // CheckScaling must run while the analyzer results are still in the list,
                    // before the list is copied into the setup array.
                    CheckScaling();
                    exportVideoSetupData.VideoGraphSetupData.AdditionalVideoGraphSetupData = new AdditionalVideoGraphSetupData[AdditionalVideoGraphSetupData.Count];
                    exportVideoSetupData.VideoGraphSetupData.MyDewarpingOptions = MyDewarpingOptions;
                    AdditionalVideoGraphSetupData.CopyTo(exportVideoSetupData.VideoGraphSetupData.AdditionalVideoGraphSetupData, 0);

                    exportVideoSetupData.CamName = VideoSourceEntity.Name;

                    // Built with the same mask stored in the setup data and initialised with the
                    // whole export setup, including the resolutions found by the analyzer.
                    servicePicture = new DefaultServicePicture(exportVideoSetupData.VideoGraphSetupData.MyPrivacyMask);
                    servicePicture.Init(VideoSourceEntity, StreamType.Live, exportVideoSetupData);

                    // The tracking display flags are read only here, so changing them later does
                    // not affect an existing service picture.
                    servicePicture.ShowTrackingData = showTrackingData;
                    servicePicture.ShowRules = showTrackingRules;
                    servicePicture.ShowClassification = showTrackingClassification;

                    // Encoding errors reported by the service picture cancel the packet requests
                    // through servicePicture_OnError.
                    servicePicture.OnError += new DefaultServicePicture.OnErrorHandler(servicePicture_OnError);
                }
            }
            catch (Exception e)
            {
                _log.Error("Error Initialising ServicePicture: " + e.Message + e.StackTrace);
                status = ExportStatus.error;
            }
        }

        /// <summary>
        /// An OK result is ignored. Any other result stops further requests and is recorded as the
        /// last error before the status becomes error.
        /// </summary>
        void servicePicture_OnError(object sender, Renderer.ErrorEventArgs args)
        {
            if (args.Result != Error.OK)
            {
                _log.Error("Error Coding Video: " + args.Result.ToString());
                CancelRequest();
                mylastError = args.Result;
                status = ExportStatus.error;
            }
        }

        public bool showTrackingData = true;
        public bool showTrackingRules = false;
        public bool showTrackingClassification = false;

        /// <summary>
        /// Cancels outstanding requests and stops the service picture, if there is one, before the
        /// status becomes stopped.
        /// </summary>
        public void stop()
        {
            CancelRequest();
            status = ExportStatus.stopped;
        }

        /// <summary>
        /// Keeps an earlier error if one is already recorded. It does not call CancelRequest; the
        /// MxPEG handler stops on its next block because MxgExportCancelled also checks for the
        /// error status.
        /// </summary>
        public void UserAbort()
        {
            if (mylastError.Code == ErrorCode.OK)
            {
                mylastError = new Error(ErrorCode.ClientAviExportAborted);
            }
            status = ExportStatus.error;
        }

        /// <summary>
        /// Runs only when the analyzer found more than one resolution and no explicit size was set.
        /// It scales to the widest entry, taking height from that same entry. For example, 640x480
        /// first with 1280x720 and 704x576 in the list gives 1280x720, and with equal widths the
        /// earlier entry wins because the comparison is strict.
        /// </summary>
        private void CheckScaling()
        {
            if (AdditionalVideoGraphSetupData.Count > 0 && !exportVideoSetupData.ScaleExport)
            {
                int width = exportVideoSetupData.VideoGraphSetupData.samplewidth;
                int height = exportVideoSetupData.VideoGraphSetupData.sampleheight;
                foreach (AdditionalVideoGraphSetupData avgsd in AdditionalVideoGraphSetupData)
                {
                    if (avgsd.samplewidth > width)
                    {
                        width = avgsd.samplewidth;
                        height = avgsd.sampleheight;
                    }
                }
                exportVideoSetupData.ScaleExport = true;
                exportVideoSetupData.NewHeight = height;
                exportVideoSetupData.NewWidth = width;
            }
        }

        // Requesting frames

        protected Error RequestFrames(ArrayList mediaTypes, int track, long from, long to, long maxPacketSize, bool AnalyzeExport)
        {
            // Resets all packet-chaining state for a new pass. LastRequestedPacketFrom is set to 0
            // so that the first RequestNextFramePacket is not mistaken for a repeat, since
            // CheckParameters rules out a zero start.
            RequestedPacketTrack = track;
            RequestedPacketFrom = from;
            RequestedPacketTo = to;
            RequestedPacketMaxPacketSize = maxPacketSize;
            NextRequestedPacketMaxPacketSize = RequestedPacketMaxPacketSize;
            RequestedPacketsComplete = false;
            LastRequestedPacketFrom = 0;
            CancelMultipleFramesRequest = false;
            // The service picture's cancel flag is cleared only for the export pass, because the
            // analyzer pass runs before any service picture exists.
            if (!AnalyzeExport)
                servicePicture.CancelMultipleFramesRequest = false;
            // Issues only the first request. Each packet handler then asks for the next one, so
            // this returns before any data has arrived.
            RequestNextFramePacket(false, false, AnalyzeExport);

            return Error.OK;
        }

        /// <summary>
        /// Marks both this handler and the service picture as cancelled, so RequestNextFramePacket
        /// stops issuing requests.
        /// </summary>
        private void CancelRequest()
        {
            if (servicePicture != null)
            {
                servicePicture.CancelMultipleFramesRequest = true;
                servicePicture.Stop();
            }
            CancelMultipleFramesRequest = true;
        }

        /// <summary>
        /// RequestedPacketFrom is where the next request starts. LastRequestedPacketFrom is the
        /// start already requested and guards against asking for the same start twice. The size
        /// fields are in megabytes.
        /// </summary>
        private int RequestedPacketTrack;
        private long RequestedPacketFrom;
        private long LastRequestedPacketFrom;
        private long RequestedPacketTo;
        private float RequestedPacketMaxPacketSize;
        private float NextRequestedPacketMaxPacketSize;
        private float LastRequestedPacketMaxPacketSize;
        /// <summary>
        /// Set while a packet handler runs. A handler that arrives during that time sleeps in 500
        /// ms steps until it clears, so packets are processed one at a time.
        /// </summary>
        private bool ReceivePacketBusy = false;
        public bool RequestedPacketsComplete = false;

        private bool CancelMultipleFramesRequest = false;

        /// <summary>
        /// The increase flag raises the next size by 1 MB, up to 10. The decrease flag halves it,
        /// down to 0.1, and returns without requesting anything. Every caller in this class passes
        /// false for both flags, so only the request branch below runs.
        /// </summary>
        protected void RequestNextFramePacket(bool IncreasePacketSize, bool DecreasePacketSize, bool AnalyzeExport)
        {
            if (IncreasePacketSize && NextRequestedPacketMaxPacketSize != RequestedPacketMaxPacketSize + 1)
            {
                NextRequestedPacketMaxPacketSize = RequestedPacketMaxPacketSize + 1;
                // At the cap, the current size is pinned to 9 so that a repeated increase compares
                // 9 + 1 against 10 and is skipped.
                if (NextRequestedPacketMaxPacketSize > 10)
                {
                    NextRequestedPacketMaxPacketSize = 10;
                    RequestedPacketMaxPacketSize = 9;
                }
                if (LastRequestedPacketMaxPacketSize != NextRequestedPacketMaxPacketSize)
                {
                    _log.Warn("+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
                    _log.Warn("Raising Max Packet Size to " + NextRequestedPacketMaxPacketSize + " MB");
                }
            }
            if (DecreasePacketSize)
            {
                if (NextRequestedPacketMaxPacketSize != RequestedPacketMaxPacketSize / 2)
                {
                    NextRequestedPacketMaxPacketSize = RequestedPacketMaxPacketSize / 2;
                    // At the floor, the current size is pinned to 0.2 so that a repeated decrease
                    // compares 0.2 / 2 against 0.1 and is skipped.
                    if (NextRequestedPacketMaxPacketSize < 0.1)
                    {
                        NextRequestedPacketMaxPacketSize = 0.1f;
                        RequestedPacketMaxPacketSize = 0.2f;
                    }
                    if (LastRequestedPacketMaxPacketSize != NextRequestedPacketMaxPacketSize)
                    {
                        _log.Warn("+++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++++");
                        _log.Warn("Lowering Max Packet Size to " + NextRequestedPacketMaxPacketSize + " MB");
                    }
                }
                return;
            }

            if (CancelMultipleFramesRequest) return;

            // A request is sent only when the handler has moved RequestedPacketFrom. A packet
            // whose last timestamp repeats the previous one leaves it unchanged, and no further
            // request follows from that packet.
            if (!RequestedPacketsComplete && LastRequestedPacketFrom != RequestedPacketFrom)
            {
                Error ret = Error.OK;
                LastRequestedPacketFrom = RequestedPacketFrom;
                // The size is converted from megabytes to bytes, for example 5 becomes 5242880.
                // AnalyzeExport chooses the callback, and MEDIA_TYPES is what gets requested.
                if (AnalyzeExport)
                    ret = camera.ReadMultipleFrames(ReceiveFramePacketForAnalyzer, MEDIA_TYPES, RequestedPacketTrack, RequestedPacketFrom, RequestedPacketTo, (long)(NextRequestedPacketMaxPacketSize * 1024 * 1024));
                else
                    ret = camera.ReadMultipleFrames(ReceiveFramePacket, MEDIA_TYPES, RequestedPacketTrack, RequestedPacketFrom, RequestedPacketTo, (long)(NextRequestedPacketMaxPacketSize * 1024 * 1024));

                RequestedPacketMaxPacketSize = NextRequestedPacketMaxPacketSize;
                LastRequestedPacketMaxPacketSize = NextRequestedPacketMaxPacketSize;
                _log.Info("Reading Multiple Frames from " + TimeUtils.LongToDateTime(RequestedPacketFrom).ToString("yyyy'-'MM'-'dd HH:mm:ss.fff") + " to " + TimeUtils.LongToDateTime(RequestedPacketTo).ToString("yyyy'-'MM'-'dd HH:mm:ss.fff"));
                // A failed read cancels everything and records the error. The memory log and the
                // forced collection below still run.
                if (ret != Error.OK)
                {
                    _log.Error("Reading Multiple Frames from " + TimeUtils.LongToDateTime(RequestedPacketFrom).ToString("yyyy'-'MM'-'dd HH:mm:ss.fff") + " to " + TimeUtils.LongToDateTime(RequestedPacketTo).ToString("yyyy'-'MM'-'dd HH:mm:ss.fff"));
                    _log.Error("Error Getting Video Data: " + ret.ToString());
                    CancelRequest();
                    mylastError = ret;
                    status = ExportStatus.error;
                }

                // Logs the managed heap size, then forces a full garbage collection after each
                // request.
                long previousMemory = GC.GetTotalMemory(false);
                _log.Info(" Mem before GC.Collect: " + previousMemory);
                GC.Collect();
                _log.Info(" GC.Collect called in RequestNextFramePacket");

            }


        }

        /// <summary>
        /// Handles export-pass packets. An empty packet marks the end of the range. A non-empty
        /// packet triggers the next request before its own frames are processed, so the next fetch
        /// overlaps with decoding. Exceptions are logged and swallowed, and the finally block
        /// always clears the busy flag.
        /// </summary>
        private void ReceiveFramePacket(MultipleFramesEventArgs multipleFramesEventArgs)
        {
            while (ReceivePacketBusy)
            {
                Thread.Sleep(500);
            }
            ReceivePacketBusy = true;

            // Counted before the empty check, so the final empty packet adds nothing.
            NrOfFramesReceived += multipleFramesEventArgs.ContentFrames.Count;
            try
            {
                if (multipleFramesEventArgs.ContentFrames.Count == 0) // last MF packet with empty contentframes arraylist 
                {
                    RequestedPacketsComplete = true;
                    _log.Info("Received last Packet of Multiple Frames");
                    _log.Info("Number of Frames received: " + NrOfFramesReceived +
                              " First Frame: " +
                              TimeUtils.LongToDateTime(myTimeStampFirstFrame).ToString("yyyy'-'MM'-'dd HH:mm:ss.fff") +
                              " Last Frame: " +
                              TimeUtils.LongToDateTime(myTimeStampLastFrame).ToString("yyyy'-'MM'-'dd HH:mm:ss.fff"));

                    // Setting finished first records any resolution or framerate warnings. The
                    // status then becomes stopped if frames were received, or error if none were.
                    servicePicture.SoftStop();
                    status = ExportStatus.finished;

                    if (NrOfFramesReceived > 0)
                        status = ExportStatus.stopped;
                    else
                    {
                        _log.Error("No Video Data Available for given Timerange");
                        status = ExportStatus.error;
                    }
                }
                else
                {
                    long start = ((SingleContentFrame)multipleFramesEventArgs.ContentFrames[0]).StartTimeStamp;
                    long stop =
                        ((SingleContentFrame)multipleFramesEventArgs.ContentFrames[multipleFramesEventArgs.ContentFrames.Count - 1]).
                            StartTimeStamp;

                    // Set only when the analyzer pass has not already set it.
                    if (myTimeStampFirstFrame == 0)
                        myTimeStampFirstFrame = start;
                    myTimeStampLastFrame = stop;

                    _log.Info("******************************************************************************************************");
                    _log.Info("Received " + multipleFramesEventArgs.ContentFrames.Count + " Multiple Frames from " +
                              TimeUtils.LongToDateTime(start).ToString("yyyy'-'MM'-'dd HH:mm:ss.fff") + " to " +
                              TimeUtils.LongToDateTime(stop).ToString("yyyy'-'MM'-'dd HH:mm:ss.fff"));
                    _log.Info("******************************************************************************************************");

                    // If the start is already one past this packet's last timestamp, the same
                    // packet has arrived twice; this is logged as an error.
                    if (RequestedPacketFrom == stop + 1)
                    {
                        _log.Error("We already received a Packet with this endtime. Did the Server send somthing twice? ");
                    }

                    RequestedPacketFrom = stop + 1; // damit wir keine frames doppelt haben.
                    RequestNextFramePacket(false, false, false);

                    // Frames go to the service picture in chunks of at most ten, for example 25
                    // frames become 10, 10 and 5. The position is set to each chunk's first
                    // timestamp, and each chunk sets the status to running, so the heartbeat fires
                    // once per chunk.
                    while (multipleFramesEventArgs.ContentFrames.Count > 0)
                    {
                        int startIndex = 0;
                        int count = Math.Min(10, multipleFramesEventArgs.ContentFrames.Count);

                         // GetType equality matches only an object whose runtime type is exactly
                         // DefaultServicePicture.
                         if (((object)servicePicture).GetType() == typeof(DefaultServicePicture))
                         {
                            myTimeStampPosition = ((SingleContentFrame)multipleFramesEventArgs.ContentFrames[0]).StartTimeStamp;
                            status = ExportStatus.running;
                            servicePicture.SetImageData(multipleFramesEventArgs.ContentFrames.GetRange(startIndex, count), true);
                            multipleFramesEventArgs.ContentFrames.RemoveRange(startIndex, count);
                            multipleFramesEventArgs.ContentFrames.TrimToSize();
                         }
                    }
                }
            }
            catch (Exception e)
            {
                _log.Error(e.Message + " " + e.StackTrace);
            }
            finally
            {
                _log.Info("Packet Processed in CameraGridObject");
                ReceivePacketBusy = false;
            }
        }

        /// <summary>
        /// Handles analyzer-pass packets and records the stream's properties without decoding. The
        /// final empty packet builds the service picture and restarts the same range with the full
        /// media types for the real export, unless building it set the error status.
        /// </summary>
        private void ReceiveFramePacketForAnalyzer(MultipleFramesEventArgs multipleFramesEventArgs)
        {
            while (ReceivePacketBusy)
            {
                Thread.Sleep(500);
            }
            ReceivePacketBusy = true;

            try
            {
                if (multipleFramesEventArgs.ContentFrames.Count == 0) // last MF packet with empty contentframes arraylist 
                {
                    _log.Info("******************************************************************************************************");
                    _log.Info("Received last Packet of Multiple Frames Analyzer");
                    _log.Info("******************************************************************************************************");
                    // Initialize the servicepicture.
                    InitServicePicture();
                    _log.Error("Starting Export from: " + TimeUtils.LongToDateTime(myTimeStampStart).ToString("yyyy'-'MM'-'dd HH:mm:ss.fff") + " to: " + TimeUtils.LongToDateTime(myTimeStampStop).ToString("yyyy'-'MM'-'dd HH:mm:ss.fff"));
                    if (status != ExportStatus.error)
                        RequestFrames(MEDIA_TYPES, -1, myTimeStampStart, myTimeStampStop, 5, false);
                }
                else
                {
                    long start = ((SingleContentFrame)multipleFramesEventArgs.ContentFrames[0]).StartTimeStamp;
                    long stop =
                        ((SingleContentFrame)multipleFramesEventArgs.ContentFrames[multipleFramesEventArgs.ContentFrames.Count - 1]).
                            StartTimeStamp;

                    // Keeping the first analyzed timestamp here means the export pass, which only
                    // fills a zero value, does not overwrite it.
                    if (myTimeStampFirstFrame == 0)
                        myTimeStampFirstFrame = start;
                 
                    _log.Info("******************************************************************************************************");
                    _log.Info("Received Multiple Frames from " +
                              TimeUtils.LongToDateTime(start).ToString("yyyy'-'MM'-'dd HH:mm:ss.fff") + " to " +
                              TimeUtils.LongToDateTime(stop).ToString("yyyy'-'MM'-'dd HH:mm:ss.fff"));
                    _log.Info("******************************************************************************************************");

                    if (RequestedPacketFrom == stop + 1)
                    {
                        _log.Error("We already received a Packet with this endtime. Did the Server send somthing twice? ");
                    }

                    // Moving the start before the frames are examined lets the next analyzer
                    // packet be fetched while this one is scanned.
                    RequestedPacketFrom = stop + 1; // damit wir keine frames doppelt haben.
                    RequestNextFramePacket(false, false, true);

                    foreach (SingleContentFrame contentframe in multipleFramesEventArgs.ContentFrames)
                    {
                        if (contentframe.FrameType == MediaTypes.VIDEO_MPEG4_P_FRAME 
                            || contentframe.FrameType == MediaTypes.VIDEO_MPEG4_I_FRAME
                            || contentframe.FrameType == MediaTypes.VIDEO_MPEG4_B_FRAME
                            || contentframe.FrameType == MediaTypes.VIDEO_H264_KEYFRAME
                            || contentframe.FrameType == MediaTypes.VIDEO_JPEG
                            || contentframe.FrameType == MediaTypes.VIDEO
                            || contentframe.FrameType == MediaTypes.VIDEO_H264
                        )
                        {
                            // Frame position is tracked for progress reporting even though nothing
                            // is encoded in this pass.
                            myTimeStampPosition = contentframe.StartTimeStamp;
                            short width = 0;
                            short height = 0;
                            VideoSource myVideoSource = VideoSource.None;
                            if (contentframe.FrameType == MediaTypes.VIDEO_MPEG4_P_FRAME
                                || contentframe.FrameType == MediaTypes.VIDEO_MPEG4_I_FRAME
                                || contentframe.FrameType == MediaTypes.VIDEO_MPEG4_B_FRAME
                            )
                            {
                                // MPEG-4 frames carry their width in bytes 0-1 and their height in
                                // bytes 2-3, read with Utilities.GetInt2, and a codec id in byte
                                // 4.
                                width = Utilities.GetInt2(contentframe.Data, 0);
                                height = Utilities.GetInt2(contentframe.Data, 2);
                                byte[] codectypebytes = { contentframe.Data[4], 0 };
                                short codecType = BitConverter.ToInt16(codectypebytes, 0);

                                // This return leaves the whole handler. The finally block still
                                // clears the busy flag, and the remaining frames of this packet
                                // are not analyzed.
                                if (width <= 0 || height <= 0)
                                {
                                    _log.Error("mpegSetImageData: invalid image resolution: " + width + ", " + height);
                                    return;
                                }

                                switch (codecType)
                                {
                                    case 0: // MPEG 4
                                        myVideoSource = VideoSource.DefaultMPEG4;
				                        break;
                                    case 5: // MPEG 4
                                        myVideoSource = VideoSource.DefaultMPEG4;
                                        break;
                                    case 6: // JPEG
                                        myVideoSource = VideoSource.DefaultMJPEG;
                                        break;
                                    case 7:    // H.261
                                        myVideoSource = VideoSource.H261;
                                        break;
                                    case 8:    // H.263
                                        myVideoSource = VideoSource.BoschH263;
                                        break;
                                    default:
                                        myVideoSource = VideoSource.None;
                                        break;
                                }

                            }
                            else if (contentframe.FrameType == MediaTypes.VIDEO
                                || contentframe.FrameType == MediaTypes.VIDEO_JPEG)
                            {
                                // The return code is ignored. If no size can be found, width and
                                // height stay 0 and the check below logs an analysis error.
                                AviExportHandler.GetSizeFromJPEG(contentframe.Data, ref width, ref height);
                                myVideoSource = VideoSource.DefaultMJPEG;
                            }

                            if (height == 0 || width == 0 || myVideoSource == VideoSource.None)
                                _log.Error("Error Analyzing Frame Information");

                            // The first analyzed frame fixes the primary sample size and source.
                            // Its values come from that frame even if they are zero.
                            if (exportVideoSetupData.VideoGraphSetupData.samplewidth == 0)
                            {
                                exportVideoSetupData.VideoGraphSetupData.samplewidth = width;
                                exportVideoSetupData.VideoGraphSetupData.sampleheight = height;
                                exportVideoSetupData.VideoGraphSetupData.myVideoSource = myVideoSource;
                            }
                            // A differing frame is added to the additional list only if no entry
                            // with the same width, height and source exists yet. For example,
                            // 640x480 first followed by 1280x720 twice yields one extra entry.
                            if (exportVideoSetupData.VideoGraphSetupData.samplewidth != width
                                || exportVideoSetupData.VideoGraphSetupData.sampleheight != height
                                || exportVideoSetupData.VideoGraphSetupData.myVideoSource != myVideoSource)
                            {
                                bool newresolution = true;
                                foreach (AdditionalVideoGraphSetupData addvidgraphsetupdata in AdditionalVideoGraphSetupData)
                                {
                                    if (addvidgraphsetupdata.sampleheight == height && addvidgraphsetupdata.samplewidth == width && addvidgraphsetupdata.myVideoSource == myVideoSource)
                                    {
                                        newresolution = false;
                                        break;
                                    }
                                }
                                if (newresolution)
                                {
                                    AdditionalVideoGraphSetupData vgsd = new AdditionalVideoGraphSetupData();
                                    vgsd.myVideoSource = myVideoSource;
                                    vgsd.sampleheight = height;
                                    vgsd.samplewidth = width;
                                    AdditionalVideoGraphSetupData.Add(vgsd);
                                }
                            }
                        }

                        // Reads the audio header: channels in bytes 0-1, bits per sample in bytes
                        // 2-3, a codec id in byte 4, and byte 5 multiplied by 8 as the bitrate, so
                        // a byte value of 8 gives 64. A decoded bitrate of zero is replaced by a
                        // per-codec default, and codec id 3 is the only one mapped to an audio
                        // source.
                        if (contentframe.FrameType == MediaTypes.AUDIO)
                        {
                            AudioSource audioSource = AudioSource.None;
                            short bitrate = 64;
                            try
                            {
                                byte[] my_header = contentframe.Data;
                                int m_packetsize = my_header.Length;
                                short channels = Utilities.GetInt2(my_header, 0);
                                short bitspersample = Utilities.GetInt2(my_header, 2);
                                byte[] audiocodecbytes = { my_header[4], 0 };
                                short audioCodec = BitConverter.ToInt16(audiocodecbytes, 0);
                                byte[] bitratebytes = { my_header[5], 0 };
                                bitrate = (short)(BitConverter.ToInt16(bitratebytes, 0) * 8);
                                switch (audioCodec)
                                {
                                    case 0:
                                        audioSource = AudioSource.None;
                                        if (bitrate == 0) bitrate = 32;
                                        break;
                                    case 1:
                                        audioSource = AudioSource.None;
                                        if (bitrate == 0) bitrate = 64;
                                        break;
                                    case 2:
                                        audioSource = AudioSource.None;
                                        if(bitrate == 0) bitrate = 32;
                                        break;
                                    case 3:
                                        audioSource = AudioSource.IMA_ADPCM;
                                        if (bitrate == 0) bitrate = 128;
                                        break;
                                    case 4:
                                        audioSource = AudioSource.None;
                                        if (bitrate == 0) bitrate = 128;
                                        break;
                                    case 9:
                                        audioSource = AudioSource.None;
                                        if (bitrate == 0) bitrate = 64;
                                        break;
                                    // Unknown codec ids leave audioSource at None, and the bitrate
                                    // stays as decoded.
                                    default:
                                        audioSource = AudioSource.None;
                                        break;
                                }
                            }
                            catch (Exception e)
                            {
                                _log.Error(e.StackTrace + e.Message);
                            }

                            // Each audio frame overwrites these settings, so the last audio frame
                            // analyzed decides them. The buffer size is the payload length minus
                            // 12, cast to short.
                            exportVideoSetupData.AudioGraphSetupData.myAudioSource = audioSource;
                            exportVideoSetupData.AudioGraphSetupData.Bitrate = bitrate;
                            exportVideoSetupData.AudioGraphSetupData.myAudioDestination = AudioDestination.NullRenderer;
                            exportVideoSetupData.AudioGraphSetupData.AudioSourceFilterBufferSize = (short)(contentframe.Data.Length - 12);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _log.Error(e.Message + " " + e.StackTrace);
            }
            finally
            {
                _log.Info("Packet Processed in CameraGridObject");
                ReceivePacketBusy = false;
            }
        }

        /// <summary>
        /// Most Blockrequest-verarbeitungsroutine possible :)
        /// </summary>
        /// <param name="datenblock">returned Multipleframes from camera</param>
        protected void BlockverarbeitungsfunktionMxPEG(MultipleFramesEventArgs datenblock)
        {
            // Handles each MxPEG block. Blocks are chained: every block either finishes, stops
            // because of a cancel or error, or requests the range from just after the current
            // position. Failed results are retried after 300 ms until the failure limit is
            // reached.
            ErrorCode returnCode = datenblock.Result.Code;

            // Once cancelled, or once the status is error, the file is closed and no further block
            // is requested.
            if (MxgExportCancelled())
            {
                CloseMxgFile();
                return;
            }

            if (returnCode != ErrorCode.OK)
            {
                iFailedRequestsForMultipleFrames++;
                if (iFailedRequestsForMultipleFrames < ciMaxFailedRequestsForMultipleFrames)
                {
                    Thread.Sleep(300);
                    // The retry resumes one tick after the last frame written, so frames already
                    // on disk are not requested again.
                    Error mlin = camera.ReadMultipleFrames(BlockverarbeitungsfunktionMxPEG, MEDIA_TYPES, -1, myTimeStampPosition + 1, myTimeStampStop, 5);
                    if (mlin.Code != ErrorCode.OK)
                    {
                        CloseMxgFile();
                        mylastError = mlin;
                        status = ExportStatus.error;
                    }
                    return;
                }
                else
                {
                    CloseMxgFile();
                    mylastError = new Error(returnCode);
                    status = ExportStatus.error;
                    return;
                }
            }
            if (datenblock.ContentFrames.Count > 0)
            {
                foreach (SingleContentFrame contentFrame in datenblock.ContentFrames)
                {
                    // Frames earlier than the current position are skipped. A frame at or after
                    // the stop ends the loop before it is written, so the stop timestamp itself is
                    // excluded.
                    if (contentFrame != null && contentFrame.StartTimeStamp >= myTimeStampPosition)
                    {
                        myTimeStampPosition = contentFrame.StartTimeStamp;
                        if (myTimeStampPosition >= myTimeStampStop || MxgExportCancelled())
                            break;
                        status = ExportStatus.running;
                        // The file is created lazily, when the first frame is written.
                        // FileMode.Create replaces any existing file, and the first frame's
                        // timestamp becomes the start of the progress range.
                        if (fsMxgFile == null)
                        {
                            fsMxgFile = new FileStream(exportVideoSetupData.ExportFilename, FileMode.Create);
                            myTimeStampFirstFrame = contentFrame.StartTimeStamp;
                        }
                        fsMxgFile.Write(contentFrame.Data, 0, contentFrame.Data.Length);
                    }
                }
            }
            else
            {
                // An empty block means there is nothing left to read, so the position jumps to the
                // stop and the export completes below.
                myTimeStampPosition = myTimeStampStop;
            }
            if (myTimeStampPosition >= myTimeStampStop)
            {
                CloseMxgFile();
                StopDateTime = DateTime.Now;
                // Finished is set first so the warning check and log run, and stopped then becomes
                // the final status.
                status = ExportStatus.finished;
                status = ExportStatus.stopped;         
            }
            else if (MxgExportCancelled())
            {
                CloseMxgFile();
            }
            else
            {
                // Hier NICHT mit datenblock.lastposition arbeiten, weils wohl new iteams gibt...
                // testfall: eine minute, dabei ist gerfundenes MF-packed immer ca 3 Sekunden lang...

                Error mlin = camera.ReadMultipleFrames(BlockverarbeitungsfunktionMxPEG, MEDIA_TYPES, -1, myTimeStampPosition + 1, myTimeStampStop, 5);
                if (mlin.Code != ErrorCode.OK)
                {
                    CloseMxgFile();
                    mylastError = mlin;
                    status = ExportStatus.error;
                }
            }
        }
        
        /// <summary>
        /// True after CancelRequest or once the status is error, for example after UserAbort.
        /// </summary>
        private bool MxgExportCancelled()
        {
            return CancelMultipleFramesRequest || status == ExportStatus.error;
        }

        /// <summary>
        /// Safe to call repeatedly: the null check and reset make every call after the first a
        /// no-op.
        /// </summary>
        private void CloseMxgFile()
        {
            if (fsMxgFile != null)
            {
                fsMxgFile.Flush();
                fsMxgFile.Close();
                fsMxgFile = null;
            }
        }

        #region statische Helferfunktionen

        /// <summary>
        /// Patches the header of an existing AVI file so that its timing matches a measured
        /// runtime. It reads the first 2048 bytes, finds the 'avih' chunk, skips past it by its
        /// little-endian size plus 8 to find 'strh', and requires the stream type there to be
        /// "vids". Any modified values are written back in one 2048-byte write.
        /// </summary>
        public static ErrorCode SetAviRuntime(String avifile, double secondsruntime)
        {
            FileStream fsrw;
            byte[] header = new byte[2048];
            int pos = 0;

            try
            {
                fsrw = new FileStream(avifile, FileMode.Open, FileAccess.ReadWrite);
                fsrw.Seek(0, SeekOrigin.Begin);
                fsrw.Read(header, 0, 2048);
            }
            catch (FileNotFoundException)
            {
                return ErrorCode.ClientArchiveNoImage;
            }
            catch (Exception)
            {
                return ErrorCode.ClientAviExportError;
            }

            pos = 0;
            for (; pos < 2047; pos++)
            {
                if (header[pos] == 'a' && header[pos + 1] == 'v' && header[pos + 2] == 'i' && header[pos + 3] == 'h') break;
            }
            if (pos >= 2047)
            {
                fsrw.Close();
                return ErrorCode.ClientAviExportError;
            }

            // The first DWORD of the avih data is the microseconds per frame value, which is
            // overwritten below.
            int avihdrpos = pos + 8;
            pos += (int)Utilities.GetUInt4LE(header, pos + 4) + 8;
            for (; pos < 2047; pos++)
            {
                if (header[pos] == 's' && header[pos + 1] == 't' && header[pos + 2] == 'r' && header[pos + 3] == 'h') break;
            }
            if (pos >= 2047)
            {
                fsrw.Close();
                return ErrorCode.ClientAviExportError;
            }

            if (Utilities.GetFourCC(header, pos + 8) != "vids")
            {
                fsrw.Close(); fsrw.Dispose(); fsrw = null;
                return ErrorCode.ClientArchiveNoContent;
            }

            // These offsets are counted from the start of the 'strh' tag, so +40 is the stream's
            // frame count. The values at +28 and +32 are read, and +32 is overwritten.
            int fccTypePos = pos + 28;
            int dwMaxBytesPerSecPos = pos + 32;
            int dwlengthpos = pos + 40;
            uint dwmicrocsecperframe = Utilities.GetUInt4LE(header, avihdrpos);			//existing value
            uint dwsuggestedBufferSize = Utilities.GetUInt4LE(header, fccTypePos);		//existing value
            uint dwMaxBytesPerSec = Utilities.GetUInt4LE(header, dwMaxBytesPerSecPos);
            uint dwlength = Utilities.GetUInt4LE(header, dwlengthpos); 				//existing value

            // Frames per second is the frame count divided by the runtime. For example, 300 frames
            // over 12 s gives 25, so +32 receives 25 times the value at +28 and the microseconds
            // per frame become 12000000 / 300 = 40000. A runtime of zero or less leaves the values
            // unchanged, but the header is still rewritten.
            if (secondsruntime > 0)
            {
                double frames = (double)dwlength / secondsruntime;
                dwMaxBytesPerSec = (uint)(frames * (double)dwsuggestedBufferSize);	//calc bytes/sec
                dwmicrocsecperframe = (uint)((secondsruntime * 1000000) / dwlength);
                Utilities.SetUInt4LE(dwMaxBytesPerSec, header, dwMaxBytesPerSecPos);//write back corrected value back
                Utilities.SetUInt4LE(dwmicrocsecperframe, header, avihdrpos);		//write back corrected value back
            }

            try
            {
                fsrw.Seek(0, SeekOrigin.Begin);
                fsrw.Write(header, 0, 2048);
                fsrw.Close();
                fsrw.Dispose();
                fsrw = null;
            }
            catch (Exception)
            {
                return ErrorCode.ClientAviExportError;
            }

            return ErrorCode.OK;
        }

        /// <summary>
        /// Walks the JPEG marker segments after the FF D8 start marker. Each segment's big-endian
        /// length includes its two length bytes, so the next marker lies at pos + length + 2, for
        /// example 2 + 16 + 2 = 20. Only a baseline C0 frame header is recognised, giving height at
        /// +5 and width at +7. Returns 0 on success, -1 if the data is not a JPEG, and -2 if no C0
        /// marker is found before a non-marker byte or the end of the data.
        /// </summary>
        public static int GetSizeFromJPEG(Byte[] jpg, ref short width, ref short height)
        {
            if (jpg[0] != 0xFF || jpg[1] != 0xD8)
            {
                return -1;
            }
            int pos = 2;
            int marker_length = 0;
            width = 0; height = 0;
            while (pos < jpg.Length)
            {
                if (jpg[pos] != 0xFF)
                {
                    break;
                }
                if (jpg[pos + 1] == 0xC0)
                {
                    height = (short)getInt2(jpg, pos + 5);
                    width = (short)getInt2(jpg, pos + 7);
                    return 0;
                }
                marker_length = getInt2(jpg, pos + 2);
                pos += marker_length + 2;
            }
            return -2;
        }

        /// <summary>
        /// Reads a big-endian unsigned 16-bit value, for example bytes 0x01 and 0xE0 give 1 * 256 +
        /// 224 = 480.
        /// </summary>
        public static int getInt2(Byte[] b, int offset)
        {
            byte onebyte = b[offset];
            byte secondbyte = b[offset + 1];
            int val = (onebyte * 256) + secondbyte;
            return val;
        }
        #endregion

        /// <summary>
        /// Blocks until camera_OnNewImage reports an accepted frame or the 10000 ms timeout passes,
        /// polling every 100 ms. On timeout the original timestamp is returned. Removing a newly
        /// constructed delegate works because delegate equality compares the target and the method.
        /// </summary>
        private long CheckTimestamp(long timestamp)
        {
            // StartTimestamp on IFame, because receiving H264 PFrames alone is not possible
                camera.OnNewImage += new Camera.OnNewImageHandler(camera_OnNewImage);

                TimestampToCheck = timestamp;
                camera.ReadFrame(GotoMode.Nearest, timestamp);

                int time = 0;
                while (CorrectedTimestamp == 0)
                {
                    Thread.Sleep(100);
                    time += 100;
                    if (time > MaximumFrameWaitTime)
                    {
                        _log.Error("Correcting Avi Export Start Timestamp timed out");
                        break;
                    }
                }
                camera.OnNewImage -= new Camera.OnNewImageHandler(camera_OnNewImage);
                if (CorrectedTimestamp == 0) 
                    return timestamp;

                return CorrectedTimestamp;
        }

        /// <summary>
        /// A B-frame, or an I-frame later than the target, triggers a read of the previous frame,
        /// and that reply arrives through this same handler. An I-frame at or before the target is
        /// accepted. Any other frame type accepts the target unchanged.
        /// </summary>
        private void camera_OnNewImage(object sender, NewImageEventArgs newImageEventArgs)
        {
            if (newImageEventArgs.FrameType == MediaTypes.VIDEO_MPEG4_B_FRAME)
            {
                camera.ReadFrame(GotoMode.Previous, TimestampToCheck);
                return;
            }
            if (newImageEventArgs.FrameType == MediaTypes.VIDEO_MPEG4_I_FRAME)
            {
                if (newImageEventArgs.TimeStamp > TimestampToCheck)
                {
                    camera.ReadFrame(GotoMode.Previous, TimestampToCheck); 
                    return;
                }
                CorrectedTimestamp = newImageEventArgs.TimeStamp;

                if (CorrectedTimestamp != TimestampToCheck)
                    _log.Warn(" StartTimestamp corrected from : " + TimeUtils.LongToDateTime(TimestampToCheck).ToString("yyyy'-'MM'-'dd HH:mm:ss.fff") + " to Previous I-Frame: " + TimeUtils.LongToDateTime(CorrectedTimestamp).ToString("yyyy'-'MM'-'dd HH:mm:ss.fff")); 
            }
            else
            CorrectedTimestamp = TimestampToCheck;
        }

        private long TimestampToCheck;
        /// <summary>
        /// Zero means no frame has been accepted yet, and CheckTimestamp waits as long as it stays
        /// zero.
        /// </summary>
        private long CorrectedTimestamp = 0;

        /// <summary>
        /// Null until the first MxPEG frame is written, and reset to null by CloseMxgFile.
        /// </summary>
        FileStream fsMxgFile;
    }
}
