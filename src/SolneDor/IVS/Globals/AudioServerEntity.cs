/*
 * An audio server entity that adds an REID and a SIP address to DeviceEntity. Copying builds a
 * fresh instance in createCopy, sets both values in doCopy and then hands on to the base doCopy.
 */
using System.Reflection;
using log4net;

namespace SolneDor.IVS.Globals
{
	/// <summary>
	///  Audio Server entity
	/// </summary>
	public class AudioServerEntity : DeviceEntity
	{
		#region attributes
		private const string _class = "AudioServerEntity";
		#region static definitions
		private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		#endregion

		public long REID;
		public string SIPAddress = "";
		#endregion
		#region constructors
		protected override string getName() { return "AudioServerEntity<" + Name + "/" + ID + ">"; }

		/// <summary>
		/// Always starts with id -1, name AudioServer and media id 27.
		/// </summary>
		public AudioServerEntity() : base(-1L, "AudioServer", EntityType.AudioServer, 27L)
		{
		}
		#endregion
		#region copy functions
		protected override IEntity createCopy()
		{
			AudioServerEntity copy = new AudioServerEntity();
			return copy;
		}
		protected override void doCopy(ref IEntity copy)
		{
			if (copy is AudioServerEntity)
			{
				AudioServerEntity a = (AudioServerEntity)copy;
				a.REID = this.REID;
				a.SIPAddress = this.SIPAddress;
			}
			base.doCopy(ref copy);
		}
		#endregion
	}
}
