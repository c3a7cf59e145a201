using System;
///
/// 
///                                   -- VideoServerEntity --
/// 
using System.Reflection;
using log4net;

namespace SolneDor.IVS.Globals
{
	/// <summary>
	/// Video server device: HTTP/HTTPS/RTSP ports, credentials, proxy, audio settings and archive
	/// data.
	/// </summary>
	[Serializable]
	public class VideoServerEntity : DeviceEntity
	{
		private const string _class = "VideoServerEntity";
		private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		protected override string getName()
		{
			return "VideoServerEntity<" + Name + "/" + ID + ">";
		}

		/// <summary cref="IPluginInput.HardwareHost">
		/// The server name or the dotted digit address of the hardware
		/// </summary>
		public string HardwareHost = "localhost";

		/// <summary cref="IPluginInput.HardwarePort">
		/// The port number, where the hardware is listening
		/// </summary>
		public int HardwarePort = 80;

		/// <summary>
		/// 443 and 554 are the standard HTTPS and RTSP ports. UseHttps decides which of the HTTP
		/// ports is meant.
		/// </summary>
		public int HardwareHttpsPort = 443;

		public int HardwareRtspPort = 554;

		public bool UseHttps = false;

		public string API = "";

		/// <summary>
		/// the id of the resource entity. Used by TextMessageHandler to start this device.
		/// </summary>
		public long REID;

		/// <summary cref="IPluginInput.User">
		/// The username
		/// </summary>
		public string User = "";

		/// <summary cref="IPluginInput.Password">
		/// The password
		/// </summary>
		public string Password = "";

		/// <summary>
		/// this is for video archives. If this server is an archive and the multimedia db hast stored
		/// passwords then this id leads to the multimedia db id where the structure VideoServerArchive is stored.
		/// </summary>
		public long AudioSourceID;
		/// <summary>
		/// Each server starts with its own archive object, but doCopy makes the copy share it.
		/// </summary>
		public VideoServerArchive Archive = new VideoServerArchive();
		public string AudioCodec = "";
		public int AudioDefaultBitrate = 64000;
		public int VolumeAdjustFactor;
		public CameraResolution CaptureModeResolution;

		/// <summary>
		/// enable or disable passwort protection
		/// </summary>
		public bool UseAuthorization;


		/// <summary>
		/// enable or disable accessing the server over a proxy
		/// </summary>
		public bool UseProxy;

		/// <summary>
		/// The host name of the proxy server or the dotted digit address of the hardware
		/// </summary>
		public string ProxyHost = "";

		/// <summary>
		/// The port number, where the proxy server is listening
		/// </summary>
		public int ProxyPort;

		/// <summary>
		/// The username for accessing the proxy
		/// </summary>
		public string ProxyUser = "";

		/// <summary>
		/// The password for accessing the proxy
		/// </summary>
		public string ProxyPassword = "";

		/// <summary>
		/// Set this to true if the server has virtual cameras embedded in the video stream
		/// </summary>
		public bool UseVirtualCameras = false;

		/// <summary>
		/// Placeholder id -1 and name "VideoServer" until the real values are assigned.
		/// </summary>
		public VideoServerEntity() : base(-1L, "VideoServer",
			 EntityType.VideoServer, 10L)
		{
		}
		protected override IEntity createCopy()
		{
			string dumpText = "[" + getName() + ".createCopy]";       // debug
			return new VideoServerEntity();
		}
		protected override void doCopy(ref IEntity copy)
		{
			string dumpText = "[" + getName() + ".doCopy]";       // debug
			if (copy is VideoServerEntity)                          // ... this is >Normal< while root objects are present
			{
				VideoServerEntity cpy = (VideoServerEntity)copy;
				cpy.HardwareHost = this.HardwareHost;
				cpy.HardwarePort = this.HardwarePort;
				cpy.HardwareHttpsPort = this.HardwareHttpsPort;
				cpy.HardwareRtspPort = this.HardwareRtspPort;
				cpy.UseHttps = this.UseHttps;
				cpy.API = this.API;
				cpy.REID = this.REID;
				cpy.UseAuthorization = this.UseAuthorization;
				cpy.User = this.User;
				cpy.Password = this.Password;
				cpy.UseProxy = this.UseProxy;
				cpy.ProxyHost = this.ProxyHost;
				cpy.ProxyPort = this.ProxyPort;
				cpy.ProxyUser = this.ProxyUser;
				cpy.ProxyPassword = this.ProxyPassword;
				cpy.AudioSourceID = this.AudioSourceID;
				// Same archive instance, not a copy: passwords added to one entity's archive show
				// up in the other's.
				cpy.Archive = this.Archive;
				cpy.AudioCodec = this.AudioCodec;
				cpy.AudioDefaultBitrate = this.AudioDefaultBitrate;
				cpy.VolumeAdjustFactor = this.VolumeAdjustFactor;
				cpy.UseVirtualCameras = this.UseVirtualCameras;
				cpy.CaptureModeResolution = this.CaptureModeResolution;
			}
			base.doCopy(ref copy);
		}
		/// <summary>
		/// Affected through the base check or REID only; AudioSourceID is not checked here.
		/// </summary>
		public override bool IsAffectedBy(long entityID)
		{
			string methodName = "[" + getName() + ".IsAffectedBy]";           // debug
			_log.Debug(methodName + " " + entityID);
			if (base.IsAffectedBy(entityID))
				return true;
			if (REID == entityID)
				return true;

			_log.Debug(methodName + " return false");
			return false;
		}
	}
}
