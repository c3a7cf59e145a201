using System;

using log4net;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// A generic network device entity that carries the protocol, value encoding and control
    /// character options given by the constants below.
    /// </summary>
    [Serializable]
    public class GNDEntity : DeviceEntity
    {
        #region Constant declarations
        /// <summary>
        /// network protocol to TCP
        /// </summary>
        public const string NETWORK_PROTOCOL_TCP = "TCP";
        /// <summary>
        /// network protocol to HTTP (default)
        /// </summary>
        public const string NETWORK_PROTOCOL_HTTP = "HTTP";
        /// <summary>
        /// network protocol to HTTP-GET
        /// </summary>
        public const string NETWORK_PROTOCOL_HTTP_GET = "HTTP-GET";
        /// <summary>
        /// network protocol to HTTP-POST
        /// </summary>
        public const string NETWORK_PROTOCOL_HTTP_POST = "HTTP-POST";
        /// <summary>
        /// value type to ASCII (default)
        /// </summary>
        public const string VALUE_TYPE_ASCII = "ASCII";
        /// <summary>
        /// value type to HEX
        /// </summary>
        public const string VALUE_TYPE_HEX = "HEX";
        /// <summary>
        /// control character to NONE (default)
        /// </summary>
        public const string CONTROL_CHARACTER_NONE = "NONE";
        /// <summary>
        /// control character to CR
        /// </summary>
        public const string CONTROL_CHARACTER_CR = "CR";
        /// <summary>
        /// control character to LF
        /// </summary>
        public const string CONTROL_CHARACTER_LF = "LF";
        /// <summary>
        /// control character to CR/LF
        /// </summary>
        public const string CONTROL_CHARACTER_CRLF = "CR/LF";

        private const string _class = "GNDEntity";
        #endregion

        #region members
        /// <summary>
        /// the API of the device
        /// </summary>
        public string API = "";
        /// <summary>
        /// the register ID for the network driver
        /// </summary>
        public long REID;
        /// <summary>
        /// the IP addresses of the allowed IP list
        /// </summary>
        public string AllowedIPAddresses;

        // Proxy settings
        /// <summary>
        /// use Proxy or not
        /// </summary>
        public bool UseProxy = false;
        /// <summary>
        /// the address of the proxy
        /// </summary>
        public string ProxyHost = "";
        /// <summary>
        /// the port of the proxy
        /// </summary>
        public int ProxyPort;
        /// <summary>
        /// the username to acces the proxy
        /// </summary>
        public string ProxyUser = "";
        /// <summary>
        /// the password of the user
        /// </summary>
        public string ProxyPassword = "";
        #endregion

        protected override string getName()
        {
            // Name and ID together make log lines tell apart several devices of this type.
            return "GNDEntity<" + this.Name + "/" + ID + ">";
        }
        public GNDEntity()
            : base(-1, "GND", EntityType.GND, 56) {}

        /// <summary>
        /// Only creates an empty instance; doCopy fills in the values.
        /// </summary>
        protected override IEntity createCopy()
        {
            string _m = "[" + this.getName() + ".createCopy]";

            return new GNDEntity();
        }
        /// <summary>
        /// Copies this class's own fields before the base copy runs, and only when the target
        /// really is a GNDEntity.
        /// </summary>
        protected override void doCopy(ref IEntity copy)
        {
            string _m = "[" + this.getName() + ".doCopy]";
            if (copy is GNDEntity)
            {
                GNDEntity gndCopy = (GNDEntity)copy;
                gndCopy.API = API;
                gndCopy.REID = REID;
                gndCopy.AllowedIPAddresses = AllowedIPAddresses;
                gndCopy.UseProxy = UseProxy;
                gndCopy.ProxyHost = ProxyHost;
                gndCopy.ProxyPort = ProxyPort;
                gndCopy.ProxyUser = ProxyUser;
                // Any new field added to this class must also be copied here, or copies lose it.
                gndCopy.ProxyPassword = ProxyPassword;
            }
            base.doCopy(ref copy);
        }

        /// <summary>
        /// A device counts as affected when the base entity check matches or when the given ID is
        /// the register this device uses.
        /// </summary>
        public override bool IsAffectedBy(long entityID)
        {
            string _m = "[" + this.getName() + ".IsAffectedBy]";
            _log.Debug(_m + " " + entityID);
            if (base.IsAffectedBy(entityID))
                return true;
            // REID links the device to another entity, so a change to that entity affects this one
            // too.
            if (REID == entityID)
                return true;
            _log.Debug(_m + " return false");
            return false;
        }

        static readonly ILog _log = LogManager.GetLogger(
         System.Reflection.MethodInfo.GetCurrentMethod().DeclaringType);
    }
}
