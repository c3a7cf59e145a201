using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using System.Globalization;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Data container for command line argument pharse results
    /// </summary>
    public class CmdLineArgs
    {
        /// <summary>
        /// Language prefix
        /// 'e.g. /lang:de-DE
        /// </summary>
        private static readonly string  ARG_LANG		        = "lang:";
        
        /// <summary>
        /// Host prefix
        /// 'e.g. /host:10.170.1.36
        /// </summary>
        private static readonly string	ARG_HOST		        = "host:";

        /// <summary>
        /// Port prefix
        /// 'e.g. /port:60000
        /// </summary>
        private static readonly string	ARG_PORT		        = "port:";

        /// <summary>
        /// Nat-Mapping prefix
        /// 'e.g. /nat:true
        /// </summary>
        private static readonly string	ARG_NAT		            = "nat:";
        
        /// <summary>
        /// User prefix
        /// 'e.g. /user:user
        /// </summary>
        private static readonly string	ARG_USER		        = "user:";
        
        /// <summary>
        /// Password prefix
        /// 'e.g. /pass:password
        /// </summary>
        private static readonly string	ARG_PASS		        = "pass:";
        
        /// <summary>
        /// Second Password prefix
        /// 'e.g. /pass2:password2
        /// </summary>
        private static readonly string	ARG_PASS2		        = "pass2:";
        
        /// <summary>
        /// Profile prefix
        /// 'e.g. /profile:Administrator
        /// </summary>
        private static readonly string  ARG_PROFILE             = "profile:";
        
        /// <summary>
        /// Set option to handle all exceptions
        /// 'e.g. /trycatch
        /// </summary>
        private static readonly string  ARG_TRYCATCH            = "trycatch";
        
        /// <summary>
        /// Set option ssoption to allow AD-Autologin
        /// 'e.g. /autoadlogin
        /// </summary>
        private static readonly string  ARG_AUTOAD              = "autoadlogin";

        /// <summary>
        /// Set option to start without layer management
        /// 'e.g. /nolayers
        /// </summary>
        private static readonly string  ARG_NOLAYERS            = "nolayers";

        /// <summary>
        /// Alternative config directory prrefix
        /// 'e.g. /config:directory
        /// </summary>
        private static readonly string  ARG_CONFIG              = "config:";

        /// <summary>
        /// Allarm
        /// 'e.g. /alarmid
        /// </summary>
        private static readonly string ARG_ALARMID              = "alarmid:";
        
        /// <summary>
        /// Never set by Parse, which stores the raw language text in Language, so Create writes no
        /// lang: argument unless a caller sets Culture.
        /// </summary>
        public CultureInfo  Culture;
        
        /// <summary>
        /// The host to logon to, original default value comes from the configuration
        /// </summary>
        public string       Host;
        
        /// <summary>
        /// The host's port number to logon to, default value comes from the configuration
        /// </summary>
        public int          Port = -1;
        
        /// <summary>
        /// The user name to logon with, original default value comes from the configuration
        /// </summary>
        public string       User;
        
        /// <summary>
        /// The one password or the first password to logon with, original default value comes from the configuration.
        /// </summary>
        public string       Password;
        
        /// <summary>
        /// The second password to logon with, original default value comes from the configuration.
        /// </summary>
        public string       Password2;

        /// <summary>
        /// Flag, if Nat-Mapping is used.
        /// </summary>
        private bool        _natMappingValid;
        /// <summary>
        /// _natMappingValid records whether NatMapping was ever assigned, so Create and
        /// PrintArguments output nat: only when it was given explicitly.
        /// </summary>
        private bool        _natMapping;
        
        /// <summary>
        /// Flag, if the automatic AD login is used.
        /// </summary>
        public bool         AutoADLogin;

        /// <summary>
        /// Together with the other Is...Valid checks, decides which values Create writes back to
        /// the command line.
        /// </summary>
        public bool IsHostValid {
            get {
                return Host != null && Host != string.Empty;
            }
        }

        public bool IsPortValid {
            get {
                return Port >= 0;
            }
        }

        public bool IsUserValid {
            get {
                return User != null && User != string.Empty;
            }
        }

        public bool IsPasswordValid {
            get {
                return Password != null && Password != string.Empty;
            }
        }

        public bool IsPassword2Valid {
            get {
                return Password2 != null && Password2 != string.Empty;
            }
        }

        /// <summary>
        /// Profile name to log in
        /// </summary>
        public string       Profile;

        /// <summary>
        /// If this is set all exceptions are handled
        /// </summary>
        public bool         TryCatch;

        /// <summary>
        /// Set alternative config directory
        /// </summary>
        public string ConfigDirectory;

        /// <summary>
        /// Alarm ID to auto-select when archive is loaded
        /// </summary>
        public long AlarmID = -1;

        public bool NatMapping {
            set {
                _natMapping = value;
                _natMappingValid = true;
            }
            get {
                return _natMapping;
            }
        }

        public bool IsNatMappingValid {
            get {
                return _natMappingValid;
            }
        }

        public bool IsProfileValid {
            get {
                return Profile != null && Profile != string.Empty;
            }
        }

        /// <summary>
        /// Only set is string is filled
        /// </summary>
        public bool IsConfigDirectoryValid {
            get {
                return (!String.IsNullOrEmpty(ConfigDirectory));
            }
        }
        
        /// <summary>
        /// Only set is ID is valid (bigger than 0)
        /// </summary>
        public bool IsAlarmIDValid
        {
            get
            {
                return (AlarmID > 0);
            }
        }

        /// <summary>
        /// Language name, e.g. "en-US" or "de-DE"
        /// </summary>
        public string       Language = string.Empty;

        /// <summary>
        /// Start with layer management
        /// </summary>
        public bool StartWithLayers = true;

        /// <summary>
        /// Unknown arguments 
        /// </summary>
        public IList<string> UnknownArgs = new List<string>();

        /// <summary>
        /// Creates a command line argument string out of the parsed arguments
        /// </summary>
        /// <returns>A command line argument string</returns>
        public string Create() {
            // Values are not quoted, so a host, user or password containing a space splits into
            // separate arguments when parsed again.
            StringBuilder _arg = new StringBuilder();

            if (Culture != null) {
                _arg.Append(ARG_LANG + Culture.Name + " ");
            }

            if (TryCatch) {
                _arg.Append(ARG_TRYCATCH + " ");
            }

            if (!StartWithLayers) {
                _arg.Append(ARG_NOLAYERS + " ");
            }

            if (IsHostValid) {
                _arg.Append(ARG_HOST + Host + " ");
            }
            
            if (IsPortValid) {
                _arg.Append(ARG_PORT + Port + " ");
            }
            
            if (IsNatMappingValid) {
                _arg.Append(ARG_NAT + NatMapping + " ");
            }
            
            if (AutoADLogin) {
                _arg.Append(ARG_AUTOAD + " ");
            }
            
            if (IsUserValid) {
                _arg.Append(ARG_USER + User + " ");
            }
            
            if (IsPasswordValid) {
                _arg.Append(ARG_PASS + Password + " ");
            }
            
            if (IsPassword2Valid) {
                _arg.Append(ARG_PASS2 + Password2 + " ");
            }
            
            if (IsProfileValid) {
                _arg.Append(ARG_PROFILE + Profile + " ");
            }
            
            if (IsAlarmIDValid)
            {
                _arg.Append(ARG_ALARMID + AlarmID + " ");
            }

            return _arg.ToString();
        }

        /// <summary>
        /// Parses the given command line argument string into its data container
        /// </summary>
        /// <param name="argv">The command line argument string</param>
        /// <returns>The data container</returns>
        public static CmdLineArgs Parse(string[] argv) {
            CmdLineArgs _ret = new CmdLineArgs();

            if ((null == argv) || (0 == argv.Length)) {
                return _ret;
            }

            foreach (string _argument in argv) {
                if (_argument.StartsWith(ARG_LANG, StringComparison.OrdinalIgnoreCase)) {
                    _ret.Language = _argument.Substring(ARG_LANG.Length);
                }
                else if (_argument.StartsWith(ARG_HOST, StringComparison.OrdinalIgnoreCase)) {
                    _ret.Host = _argument.Substring(ARG_HOST.Length);
                }
                else if (_argument.StartsWith(ARG_PORT, StringComparison.OrdinalIgnoreCase)) {
                    // A port that fails to parse is kept at -1 and reported as unknown, so Create
                    // leaves it out.
                    if (!int.TryParse(_argument.Substring(ARG_PORT.Length), out _ret.Port)) {
                        _ret.Port = -1;
                        _ret.UnknownArgs.Add(_argument);
                    }
                }
                else if (_argument.StartsWith(ARG_NAT, StringComparison.OrdinalIgnoreCase)) {
                    bool _parsedNat = false;
                    // Only "true" or "false" in any case are accepted; other text leaves
                    // NatMapping unset.
                    if (!bool.TryParse(_argument.Substring(ARG_NAT.Length), out _parsedNat)) {
                        _ret.UnknownArgs.Add(_argument);
                    } else {
                        _ret.NatMapping = _parsedNat;
                    }
                }
                else if (_argument.StartsWith(ARG_USER, StringComparison.OrdinalIgnoreCase)) {
                    _ret.User = _argument.Substring(ARG_USER.Length);
                }
                else if (_argument.StartsWith(ARG_PASS, StringComparison.OrdinalIgnoreCase)) {
                    _ret.Password = _argument.Substring(ARG_PASS.Length);
                }
                else if (_argument.StartsWith(ARG_PASS2, StringComparison.OrdinalIgnoreCase)) {
                    _ret.Password2 = _argument.Substring(ARG_PASS2.Length);
                }
                else if (_argument.Equals(ARG_AUTOAD, StringComparison.OrdinalIgnoreCase)) {
                    _ret.AutoADLogin = true;
                }
                else if (_argument.StartsWith(ARG_PROFILE, StringComparison.OrdinalIgnoreCase)) {
                    _ret.Profile = _argument.Substring(ARG_PROFILE.Length);
                }
                else if (_argument.StartsWith(ARG_CONFIG, StringComparison.OrdinalIgnoreCase)) {
                    _ret.ConfigDirectory = _argument.Substring(ARG_CONFIG.Length);
                }
                else if (_argument.Equals(ARG_TRYCATCH, StringComparison.OrdinalIgnoreCase))
                {
                    _ret.TryCatch = true;
                }
                else if (_argument.Equals(ARG_NOLAYERS, StringComparison.OrdinalIgnoreCase))
                {
                    _ret.StartWithLayers = false;
                }
                else if (_argument.StartsWith(ARG_ALARMID, StringComparison.OrdinalIgnoreCase))
                {
                    string idText = _argument.Substring(ARG_ALARMID.Length);
                    long aid;
                    // An alarm ID that fails to parse becomes -1 and is not reported as unknown; 0
                    // and negative values are likewise treated as unset by IsAlarmIDValid.
                    if (!long.TryParse(idText, out aid))
                    {
                        _ret.AlarmID = -1;
                    }
                    else
                    {
                        _ret.AlarmID = aid;
                    }
                }
                else {
                    _ret.UnknownArgs.Add(_argument);
                }
            }

            return _ret;
        }

        /// <summary>
        /// Prints the arguments using the given action for printing
        /// </summary>
        /// <param name="printer"></param>
        public void PrintArguments(Action<object> printer) {
            printer("Command Line Arguments : ");

            if (null != Culture) {
                printer("  Language  = " + Culture.ToString());
            }
            
            if (IsHostValid) {
                printer("  Host    = " + Host);
            }
            
            if (IsPortValid) {
                printer("  Port    = " + Port);
            }
            
            if (null != User && "" != User ) {
                printer("  User       = " + User);
            }
            
            if (null != Profile && "" != Profile) {
                printer("  Profile    = " + Profile);
            }
            
            if (IsNatMappingValid) {
                printer("  NatMapping = " + NatMapping);
            }
            
            if (null != Password && "" != Password) {
                printer("  Password given");
            }
            
            if (null != Password2 && "" != Password2) {
                printer("  Password2 given");
            }
            
            if (AutoADLogin) {
                printer("  AutoADLogin");
            }
            
            if (TryCatch) {
                printer("  TryCatch");
            }
            
            foreach (string _unknown in UnknownArgs) {
                printer("  Unknown : " + _unknown);
            }
        }
    }
}
