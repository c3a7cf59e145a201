/*
 * Bundles the inputs for building a video graph in one value type, and defines the event data that
 * reports completion with a DirectShow event code.
 */
using System;
using DirectShowLib;
using SolneDor.IVS.Globals;
using SolneDor.IVS.RTSPServer;
using SolneDor.IVS.PRImageProcessing;

namespace SolneDor.IVS.Renderer {
	/// <summary>
	/// Struct for the seleting the SetupVideoGraph function
	/// </summary>
	public struct VideoGraphSetupData
	{
		public string CamName;
		public string sPath;
		public IntPtr hWin;
		public SolneDor.IVS.Globals.VideoSource myVideoSource;
		public VideoDestination myVideoDestination;
		public int samplewidth;
		public int sampleheight;
		public bool UseSampleGrabber;
		public int MyGraphNumber;
		public bool IsISearch;
		public bool IsArchiveVideo;
		public SolneDor.IVS.Globals.VsPrivacyMask MyPrivacyMask;
		public ImageEffectsFlags MyImageEffects;
		public bool InitAsService;
		/// <summary>
		/// Copying the struct copies this array reference, so all copies share the same elements.
		/// </summary>
		public AdditionalVideoGraphSetupData[] AdditionalVideoGraphSetupData;
		public RTSPListener RTSPServer;
		public SolneDor.IVS.Globals.VsDewarping MyDewarpingOptions;
        /// <summary>
        /// Derived on each read rather than stored: null when no RTSPServer is set, otherwise that
        /// listener's transcoding channel data.
        /// </summary>
        public TransCodingGatewayChannelSolneDorEntity TransCodingConfig
        {
            get
            {
                if (RTSPServer != null)
                {
                    return RTSPServer.TransCodingGatewayChannelData;
                }

                return null;
            }
        }
	}

	public class CompletedArgs : EventArgs
	{
		public EventCode Result;
		/// <summary>
		/// Internal, so only this assembly can create completion arguments.
		/// </summary>
		internal CompletedArgs(EventCode ec)
		{
			Result = ec;
		}
	}
}
