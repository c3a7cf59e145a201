/*
 * Holds the user's session state and turns user requests into protocol messages. Each request
 * method builds a Message and puts it on the shared MessageQueue, and replies come back through
 * the internal notify methods, which update state and raise the public events. Order matters:
 * Password and UserName must be set before LogOn, and LogOn stores the digest key that
 * UpdateSettings later uses as key-derivation salt and fallback password. SetCurrentProfile
 * supplies the device cache that GetDeviceNode reads, and before it runs every lookup returns
 * null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Security.Cryptography;
using System.IO;
using Briberio.Clients.Gateway.SDK.Recorder;
using Briberio.Clients.Gateway.SDK.Events;

namespace Briberio.Clients.Gateway.SDK.Core
{
    public class ProfileService
    {
        #region Constants

        // User methods.
        private const string UserSettingsCommand = "user/settings";
        private const string UserLogonCommand = "user/logon";
        private const string UserLogOffCommand = "user/logoff";
        private const string UserAuthenticateCommand = "user/authenticate";
        private const string UserProfileCommand = "user/profile";
        private const string UserReloadProfileCommand = "user/profile/reload";

        // User parameters.
        private const string UserAgentParam = "user-agent";

        // Product descriptions.
        private const string ProtocolName = "Promesa 3.0";
        private const string DefaultApplicationName = "Gateway SDK";

        #endregion

        #region Events

        public event EventHandler<ProfileEventArgs> ProfileEventReceived;
        public event EventHandler<AuthenticationEventArgs> UserStatusChanged;
        public event EventHandler<UserSettingsEventArgs> UserSettingsResponse;

        #endregion

        #region Private data

        /// <summary>
        /// Defaults to the built-in application name and feeds the UserAgent string that
        /// BeginAuthentication sends.
        /// </summary>
        private string _applicationName = DefaultApplicationName;
        private UserStatus _userStatus = UserStatus.LoggedOut;
        private IList<string> _profileNames;
        private SiteNode _profile;
        /// <summary>
        /// Device nodes keyed by device id, replaced as a whole by SetCurrentProfile and null until
        /// then.
        /// </summary>
        private Dictionary<string, DeviceNode> _deviceCache;
        private string _password;
        private string _username;
        private string _language;
        /// <summary>
        /// The key passed to LogOn, which is mixed into the password hash there and salts the key
        /// derivation in UpdateSettings.
        /// </summary>
        private string _digestKey;
        private MessageQueue _messageQueue;
        
        #endregion

        #region Properties

        /// <summary>
        /// The friendly identifier of the application connecting to the Promesa 3.0 server.
        /// </summary>
        public string ApplicationName
        {
            set { _applicationName = value; }
            get { return _applicationName; }
        }

        /// <summary>
        /// The name of the current user.
        /// </summary>
        public string UserName
        {
            get { return _username; }
            internal set { _username = value; }
        }
        
        /// <summary>
        /// The language setting of the current user.
        /// </summary>
        public string Language
        {
            get { return _language; }
            internal set { _language = value; }
        }
                
        /// <summary>
        /// The authentication status of the current user.
        /// </summary>
        public UserStatus UserStatus
        {
            get { return _userStatus; }
            private set { _userStatus = value; }
        }

        internal string Password
        {
            set { _password = value; }
        }
        
        /// <summary>
        /// A collection of friendly names of the user profiles.
        /// </summary>
        public IList<string> ProfileNames
        {
            get { return _profileNames; }
            internal set { _profileNames = value; }
        }

        /// <summary>
        /// The current working profile.
        /// </summary>
        public SiteNode CurrentProfile
        {
            get { return _profile; }
        }
                
        /// <summary>
        /// Identifier of the connecting application and Promesa 3.0 protocol version.
        /// </summary>
        public string UserAgent
        {
            // Built on each read, so a later change to ApplicationName shows up in the next
            // authentication request; with the default it is the default name, a slash and the
            // protocol constant.
            get { return ApplicationName + " / " + ProtocolName; }
        }

        #endregion

        #region Public methods

        public DeviceNode GetDeviceNode(string aDeviceId)
        {
            // Once a cache is set, a null device id throws ArgumentNullException.
            if (_deviceCache != null && _deviceCache.ContainsKey(aDeviceId))
            {
                return _deviceCache[aDeviceId];
            }
            return null;
        }
        #endregion

        #region Internal methods

        internal ProfileService(MessageQueue aMessageQueue)
        {
            _messageQueue = aMessageQueue;
        }

        public void LogOn(string aDigestKey)
        {
            _digestKey = aDigestKey;
            Message logonMessage = new Message(UserLogonCommand);
            logonMessage.AddParameter("uid", _username);
            // Sends a SHA-1 digest of the password plus the key rather than the password itself,
            // and MaskPassword throws ArgumentNullException if Password was never set or the key
            // is null.
            logonMessage.AddParameter("pass", MaskPassword(_password, _digestKey));
            _messageQueue.EnqueueMessage(logonMessage);
        }
        
        public void LogOff()
        {
            Message logoffMessage = new Message(UserLogOffCommand);
            // Besides the logoff command, the message carries the Disconnect status.
            logoffMessage.MessageStatus = MessageStatus.Disconnect;
            _messageQueue.EnqueueMessage(logoffMessage);
        }

        public void GetProfile(string aProfileName)
        {
            Message message = new Message(UserProfileCommand);
            message.AddParameter("name", aProfileName);
            _messageQueue.EnqueueMessage(message);
        }

        public void ReloadProfile()
        {
            // Without a current profile nothing is sent.
            if (_profile != null)
            {
                Message message = new Message(UserReloadProfileCommand);
                message.AddParameter("name", _profile.Name);
                _messageQueue.EnqueueMessage(message);
            }
        }

        public void UpdateSettings(string aOldPassword, string aPassword)
        {
            // encrypt new password using AES 128-bit CBC encryption
            // with a random IV and a key derived in 1024 iterations
            // Http api message parameter "iv" is encryption parameter
            byte[] pass = System.Text.Encoding.UTF8.GetBytes(aPassword);
            // Calling this before LogOn leaves _digestKey null and throws ArgumentNullException
            // here. The salt must also be at least 8 bytes, so a key shorter than 8 ASCII
            // characters makes Rfc2898DeriveBytes throw ArgumentException.
            byte[] salt = System.Text.Encoding.ASCII.GetBytes(_digestKey);
            if (String.IsNullOrEmpty(aOldPassword))
            {
                // An empty or null old password falls back to the digest key as the derivation
                // password.
                aOldPassword = _digestKey;
            }
            Rfc2898DeriveBytes keyGenerator =
                new Rfc2898DeriveBytes(aOldPassword, salt, 1024);

            RijndaelManaged cryptoAlgo = new RijndaelManaged();
            cryptoAlgo.KeySize = 128;
            cryptoAlgo.BlockSize = 128;
            cryptoAlgo.Mode = CipherMode.CBC;
            cryptoAlgo.Padding = PaddingMode.PKCS7;
            // KeySize is in bits, so 128 / 8 takes a 16-byte key from PBKDF2.
            cryptoAlgo.Key = keyGenerator.GetBytes(cryptoAlgo.KeySize / 8);
            
            MemoryStream msEnc = new MemoryStream();
            CryptoStream cs = new CryptoStream(
                msEnc,
                cryptoAlgo.CreateEncryptor(),
                CryptoStreamMode.Write);
            cs.Write(pass, 0, pass.Length);
            // Closing flushes the final PKCS7-padded block, so a 5-byte password yields 16 bytes
            // of ciphertext and a 16-byte one yields 32.
            cs.Close();
            
            // send http control protocol message
            Message message = new Message(UserSettingsCommand);
            // The algorithm object generates the IV, and it must travel with the ciphertext for
            // the receiver to decrypt it.
            message.AddParameter("iv", ToHex(cryptoAlgo.IV));
            message.AddParameter("pass", ToHex(msEnc.ToArray()));
            _messageQueue.EnqueueMessage(message);
        }

        public void SaveNewPassword(string aPassword)
        {
            _password = aPassword;
        }

        public bool IsPasswordValid(string aPassword)
        {
            // Ordinal, case-sensitive comparison against the password stored by the Password
            // setter or SaveNewPassword.
            return _password.Equals(aPassword);
        }

        internal void BeginAuthentication()
        {
            Message message = new Message(UserAuthenticateCommand);
            message.AddParameter(UserAgentParam, UserAgent);
            _messageQueue.EnqueueMessage(message);
        }

        internal void SetCurrentProfile(SiteNode aProfile, Dictionary<string, DeviceNode> aCache)
        {
            _profile = aProfile;
            _deviceCache = aCache;
        }

        #endregion

        #region Private Methods

        private static string ToHex(byte[] aValue)
        {
            StringBuilder buf = new StringBuilder();
            foreach (byte b in aValue)
                buf.Append(String.Format("{0,2:x}", b).Replace(" ", "0"));
            return buf.ToString();
        }

        private static string MaskPassword(string aPassword, string aRandomKey)
        {            
            if (aPassword == null)
                throw new ArgumentNullException("aPassword");

            if (aRandomKey == null)
                throw new ArgumentNullException("aRandomKey");

            UnicodeEncoding ue = new UnicodeEncoding();
            // UnicodeEncoding gives the UTF-16 little-endian bytes of the password followed by the
            // key, and SHA-1 turns them into 20 bytes, written as 40 lowercase hex characters.
            byte[] buf = ue.GetBytes(aPassword + aRandomKey);
            SHA1Managed sha1 = new SHA1Managed();
            byte[] hash = sha1.ComputeHash(buf);
            StringBuilder sb = new StringBuilder();
            foreach (byte b in hash)
                sb.Append(String.Format("{0:x2}", b));

            return sb.ToString();
        }

        internal void OnUserStatusChanged(UserStatus aUserStatus, AuthenticationStatus aAuthStatus)
        {
            // The status is stored before the event fires, so handlers that read UserStatus see
            // the new value.
            UserStatus = aUserStatus;

            // Handlers run synchronously on the caller's thread, and with none attached only the
            // status changes.
            if (UserStatusChanged != null)
            {
                UserStatusChanged(this, new AuthenticationEventArgs(aAuthStatus));
            }
        }

        internal void NotifyProfileEventReceived(ProfileEventArgs aArgs)
        {
            if (ProfileEventReceived != null)
            {   
                ProfileEventReceived(this, aArgs);
            }
        }

        internal void NotifyUserSettingsResponse(UserSettingsEventArgs aArgs)
        {
            if (UserSettingsResponse != null)
            {
                UserSettingsResponse(this, aArgs);
            }
        }

        #endregion
    }
}
