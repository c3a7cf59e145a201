using System;

namespace SolneDor.IVS.CoreServiceProxies
{
    /// <summary>
    /// Serializable so the login data can be persisted or passed between app domains; every field
    /// here is written, including both password fields.
    /// </summary>
    [Serializable]
    public class LoginInfo
    {
        /// <summary>
        /// Host
        /// </summary>
        public string Host;
        /// <summary>
        /// Port
        /// </summary>
        public int Port;
        /// <summary>
        /// Use AD based login
        /// </summary>
        public bool UseAdLogin;
        /// <summary>
        /// User
        /// </summary>
        public string User;
        /// <summary>
        /// Password
        /// </summary>
        public string Pass;
        /// <summary>
        /// Additional password for User profile
        /// </summary>
        public string Pass2;
        /// <summary>
        /// Profile to use for login
        /// </summary>
        public string Profile;
        /// <summary>
        /// Hint for custom service proxies that the connection must use a specific NAT mapping.
        /// </summary>
        public bool? UseNat;

        /// <summary>
        /// Initializes the login info
        /// </summary>
        public LoginInfo()
        {
            Host = "";
            // Port -1 marks "not set"; callers must supply a real port before connecting.
            Port = -1;
            UseAdLogin = false;
            User = "";
            Pass = "";
            Pass2 = "";
            Profile = "";
            // Null means no NAT preference was given, which is distinct from an explicit false.
            UseNat = null;
        }
    }
}
