using System;
///
/// 
///                                   -- SPSEntity --
/// 
using System.Reflection;
using log4net;

namespace SolneDor.IVS.Globals
{
	/// <summary>
	/// Device entity for an SPS, reached at HardwareHost:HardwarePort, optionally through a proxy.
	/// </summary>
	[Serializable]
	public class SPSEntity : DeviceEntity
	{
		private const string _class = "SPSEntity";
		private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		protected override string getName()
		{
			return "SPSEntity<" + Name + "/" + ID + ">";
		}

		/// <summary cref="IPluginInput.HardwareHost">
		/// The server name or the dotted digit address of the hardware
		/// </summary>
		public string HardwareHost = "localhost";

		/// <summary cref="IPluginInput.HardwarePort">
		/// The port number, where the hardware is listening
		/// </summary>
		public int HardwarePort;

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
		/// Placeholder id -1 and name "SPS" until the real values are assigned.
		/// </summary>
		public SPSEntity() : base(-1L, "SPS", EntityType.SPS, 
			3000L)
		{
		}
		protected override IEntity createCopy()
		{
			string dumpText = "[" + getName() + ".createCopy]";       // debug
			return new SPSEntity();
		}
		/// <summary>
		/// Credentials are copied as they are, so the copy connects exactly as the source does.
		/// </summary>
		protected override void doCopy(ref IEntity copy)
		{
			string dumpText = "[" + getName() + ".doCopy]";       // debug
			if (copy is SPSEntity)                          // ... this is >Normal< while root objects are present
			{
				SPSEntity cpy = (SPSEntity)copy;
				cpy.HardwareHost = this.HardwareHost;
				cpy.HardwarePort = this.HardwarePort;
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
			}
			base.doCopy(ref copy);
		}
		/// <summary>
		/// Affected either through the base check or when entityID is the resource entity in REID.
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

	}   // SPSEntity
}
