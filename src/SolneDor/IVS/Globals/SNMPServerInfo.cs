using log4net;
using System.Reflection;

namespace SolneDor.IVS.Globals
{
	/// <summary>
	/// SNMP server entitiy with necessary information to send SNMP trap messages
	/// according to 
	/// USER MANUAL NM UI - IQ P2R v1.1 September 12, 2007
	/// USER MANUAL NMS PLUG-IN v10.5
	/// </summary>
    public class SNMPServerInfo : Entity
    {
        private const string _class = "SNMPServerInfo";
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Creates a new instance of SNMPServerInfo.
        /// </summary>
        public SNMPServerInfo()
        {
        }

		public string ManagementHost = null;
		public string AdditionalManagementHost = null;
		/// <summary>
		/// 162 is the standard port SNMP managers listen on for traps.
		/// </summary>
		public int ManagementHostTrapListenPort = 162;
		public int AdditionalManagementHostTrapListenPort = 162;
		public string EnterpriseOID = "1.3.6.1.4.1.24.0";
		/// <summary>
		/// 161 is the standard SNMP agent port.
		/// </summary>
		public int LocalTrapSendPort = 161;

		/// <summary>
		/// default: 6
		/// </summary>
		public int GenericTrapType = 6;
		// range 0 .. 999999
		public int SpecificTrapType;
		/// <summary>
		/// SNMP's customary default community.
		/// </summary>
		public string CommunityString = "public";

		/// <summary>
		/// normally client sends this. Can be overwritten by adding it to the list of trap payload properties
		/// Default: 1.3.6.1.4.1.24.12.10.22.64 (vMS)
		/// </summary>
		public string ApplicationTrapOID = "1.3.6.1.4.1.24.12.10.22.64";

        protected override string getName()
        {
            return "SNMPServerInfo<" + this.Name + "/" + ID + ">";
        }

        protected override IEntity createCopy()
        {
            string dumpText = "[" + getName() + ".createCopy]";       // debug
            return new SNMPServerInfo();
        }
        protected override void doCopy(ref IEntity copy)
        {
            string dumpText = "[" + getName() + ".doCopy]";       // debug
            // The type check keeps a copy into a non-SNMPServerInfo target limited to base fields.
            if (copy is SNMPServerInfo)                          // ... this is >Normal< while root objects are present
            {
                SNMPServerInfo cpy = (SNMPServerInfo)copy;
                cpy.ManagementHost = this.ManagementHost;
                cpy.ManagementHostTrapListenPort = this.ManagementHostTrapListenPort;
                cpy.AdditionalManagementHost = this.AdditionalManagementHost;
                cpy.AdditionalManagementHostTrapListenPort = this.AdditionalManagementHostTrapListenPort;
                cpy.EnterpriseOID = this.EnterpriseOID;
                cpy.LocalTrapSendPort = this.LocalTrapSendPort;
                cpy.GenericTrapType = this.GenericTrapType;
                cpy.SpecificTrapType = this.SpecificTrapType;
                cpy.CommunityString = this.CommunityString;
                cpy.ApplicationTrapOID = this.ApplicationTrapOID;
            }
            base.doCopy(ref copy);                                // interface always
        }
    }
}
