/*
 * Setup record for one video graph, filled by callers and read by GraphControl. As a class it is
 * shared by reference, so the changes GraphControl makes to myVideoDestination and hWin during
 * setup reach the caller's instance. Equals compares size, decoder ID, source, destination,
 * transcoding config and option flags, but not the camera name or maker, window handle, stride,
 * privacy mask, RTSP server, dewarping options or graph number.
 */
using System;
using NobelWong.Dewarping;
using System.Xml.Serialization;
using System.Windows.Markup;


namespace SolneDor.IVS.Renderer
{
    public class VideoGraphSetupData
    {
        public UInt16 MyGraphNumber = 0; //Videorenderer Generation
        public string CamName = "";
        public string CamManufacturer = "";
        /// <summary>
        /// Zero by default; GraphControl sets it back to zero when a dewarping callback is present.
        /// </summary>
        public IntPtr hWin = new IntPtr();
        /// <summary>
        /// Both sizes must be above 0, or GraphControl rejects the setup with DSInvalidResolution.
        /// </summary>
        public Int32 sampleheight;
        public Int32 samplewidth;
        public Int32 samplestride;
        public Int32 VideoDecoderId;
        /// <summary>
        /// Each instance gets its own mask object.
        /// </summary>
        public VsPrivacyMask MyPrivacyMask = new VsPrivacyMask();
        /// <summary>
        /// Non-null turns on the RTSP branch in GraphControl.InitTranscoding; Equals compares it
        /// with ==.
        /// </summary>
        public TransCodingGatewayChannelSolneDorEntity TransCodingConfig;
        public VideoSource myVideoSource { get; set; }
        /// <summary>
        /// GraphControl may rewrite this during setup, to NullRenderer for instant search, service
        /// mode, dewarping and transcoding.
        /// </summary>
        public VideoDestination myVideoDestination;
        public bool IsArchiveVideo = false;
        public bool IsISearch = false;
        public bool HasAudio = false;
        public ImageEffectsFlags MyImageEffects;
        public bool UseSampleGrabber;
        public bool UseMemoryRenderer;
        public int Orientation;
        public bool InitAsService;
        /// <summary>
        /// Must be set when TransCodingConfig is, since it receives the RTSP grabber's frames and
        /// timestamp updates.
        /// </summary>
        public SolneDor.IVS.RTSPServer.RTSPListener RTSPServer = null;
        /// <summary>
        /// A non-null DewarpingCallback here makes GraphControl switch to the null renderer and
        /// clear hWin.
        /// </summary>
        public NobelWong.Dewarping.DewarpingRunner MyDewarpingOptions;

        public override Boolean Equals(Object obj)
        {
            // If parameter cannot be cast to VideoGraphSetupData return false:
            VideoGraphSetupData p = obj as VideoGraphSetupData;
            if ((Object)p == null)
                return false;

            if ((this.sampleheight == p.sampleheight) && (this.samplewidth == p.samplewidth) && (this.TransCodingConfig == p.TransCodingConfig) && (this.VideoDecoderId == p.VideoDecoderId) && (this.myVideoSource == p.myVideoSource) && (this.myVideoDestination == p.myVideoDestination) && (this.IsArchiveVideo == p.IsArchiveVideo) && (this.IsISearch == p.IsISearch) && (this.HasAudio == p.HasAudio) && (this.MyImageEffects == p.MyImageEffects) && (this.UseSampleGrabber == p.UseSampleGrabber) && (this.UseMemoryRenderer == p.UseMemoryRenderer) && (this.Orientation == p.Orientation) && (this.InitAsService == p.InitAsService))
                return true;

            return false;
        }
    }
}
