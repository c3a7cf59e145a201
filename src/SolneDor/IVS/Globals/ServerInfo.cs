///
/// 
/// Server
/// 
using System;
using System.Runtime.Serialization.Formatters.Binary;
using log4net;
using System.Reflection;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Entity of type EmailSmtp holding mail server settings: host, port, credentials, protocol,
    /// sender and an encryption method chosen from the constants below. Constructors chain to the
    /// three-argument one, which expects ID 1052 and fills string defaults.
    /// </summary>
    public class ServerInfo : Entity
    {
        private const string _class = "Server";
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private const string DEFAULT_SENDER = "systeminfo@mailer.example";

		/// <summary>
		/// Values for EncryptionMethod; the field's own default of 0 matches ENCRYPTIONMETHOD_NONE.
		/// </summary>
		public const int ENCRYPTIONMETHOD_NONE = 0;
		public const int ENCRYPTIONMETHOD_SSL = 1;
		public const int ENCRYPTIONMETHOD_TLS = 2;

        protected override string getName()
        {
            return "Server<" + Name + "/" + ID + ">";
        }


        /// <summary>
        /// default constructor with ids
        /// </summary>
        public ServerInfo() : this (1052L, "unnamed")
        {
        }


        public ServerInfo(long id, string name) : this(id, name, -1L)
        {
        }

        public ServerInfo(long id, string name, long mediaID) : base(id, 
                                                                       name, 
                                                                       EntityType.EmailSmtp,
                                                                       mediaID)
        {
            string methodName = "[" + getName() + ".ctor]";       // debug
            // Any ID other than 1052 is only logged as an error; construction still completes with
            // that ID.
            if (id != 1052L)
                _log.Error(methodName + " Bad ID, is: " + id + ", should be: " + 1052L);

            // Empty strings rather than null for host and credentials, and a fixed default sender;
            // Protocol is left unset and Port stays 0.
            this.Server = "";
            this.User = "";
            this.Pass = "";
            this.Sender = DEFAULT_SENDER;
        }

		public int EncryptionMethod;

	    public String Server { get; set;}
        public String User { get; set; }
        public String Pass { get; set; }
        public String Protocol { get; set; }
        public String Sender { get; set; }
        public Int32 Port { get; set; }
        /// <summary>
        /// Uses the parameterless form, which passes ID 1052, so building the blank copy never logs
        /// the bad-ID error.
        /// </summary>
        protected override IEntity createCopy()
        {
            string dumpText = "[" + getName() + ".createCopy]";       // debug
            return new ServerInfo();
        }
        protected override void doCopy(ref IEntity copy)
        {
            string dumpText = "[" + getName() + ".doCopy]";       // debug
            // Copies all seven own settings across before the base class copies inherited state.
            if (copy is ServerInfo)                          // ... this is >Normal< while root objects are present
            {
                ServerInfo cpy = (ServerInfo)copy;
			    cpy.Server = this.Server;
                cpy.Port = this.Port;
                cpy.User = this.User;
                cpy.Pass = this.Pass;
                cpy.Sender = this.Sender;
                cpy.EncryptionMethod = this.EncryptionMethod;
                cpy.Protocol = this.Protocol;
            }
            base.doCopy(ref copy);                                // interface always
        }
    } // class ServerInfo
}   // namespace
