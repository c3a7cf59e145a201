using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace SolneDor.IVS.Globals
{
    /// <summary>
    /// Connection, login and crypto settings of one installation (one entity manager), stored in
    /// Configuration.Installations.
    /// </summary>
    [Serializable]
    public class InstallationSettings
    {
        public Guid InstallationID = Guid.Empty;
        public ServerAddress EntityMgr = new ServerAddress();
        public string UserSpecifiedName = "";
        public bool AutoConnectOnStart;
        public bool AutoConnectOnMIL;
        public bool UseNatMapping;
        public long ClientID = -1;
        public List<long> ArchiveSelectedAlarmIDs = new List<long>();
        public List<long> ArchiveSelectedVideoSourceIDs = new List<long>();
        public SipSettings Sip = new SipSettings();
        public AuthenticationSettings Authentication = new AuthenticationSettings();

        public bool EncryptTraffic;
        public int SSLPortForClient = -1;
        public int SSLPortForServer = -1;
        /// <summary>
        /// The traffic key is fetched at each login and never written to the configuration file.
        /// </summary>
        [XmlIgnore]
        public CryptoMethod CryptoMethod = CryptoMethod.None;
        [XmlIgnore]
        public CryptoInfo CryptoInfo;

        /// <summary>
        /// The name shown when the user gave none and no entity manager is connected: "host:port".
        /// </summary>
        [XmlIgnore]
        public string DefaultName
        {
            get { return EntityMgr == null ? "" : EntityMgr.ToString(); }
        }

        /// <summary>
        /// A copy that shares nothing changeable with this instance.
        /// </summary>
        public InstallationSettings cloneSettings()
        {
            InstallationSettings s = (InstallationSettings)MemberwiseClone();
            s.EntityMgr = EntityMgr == null ? null : new ServerAddress(EntityMgr.Host, EntityMgr.Port);
            s.ArchiveSelectedAlarmIDs = new List<long>(ArchiveSelectedAlarmIDs ?? new List<long>());
            s.ArchiveSelectedVideoSourceIDs = new List<long>(ArchiveSelectedVideoSourceIDs ?? new List<long>());
            s.Authentication = Authentication == null ? null : (AuthenticationSettings)Authentication.Clone();
            return s;
        }
    }

    /// <summary>
    /// Login data of an installation. Only the user name is stored; the transient values live as
    /// long as the program and let a lost connection log in again.
    /// </summary>
    [Serializable]
    public class AuthenticationSettings : ICloneable
    {
        public string Username = "";
        [XmlIgnore]
        public string TransientUsername;
        [XmlIgnore]
        public string TransientPass;
        [XmlIgnore]
        public string TransientPass2;
        [XmlIgnore]
        public string TransientProfile;
        [XmlIgnore]
        public bool UseADLogin;

        public object Clone()
        {
            return MemberwiseClone();
        }
    }

    /// <summary>
    /// A PTZ lock a client holds on one camera instance of an installation (not stored).
    /// </summary>
    public class CamLock
    {
        public Guid InstallationID;
        public long CamID;
        public long InstanceID;
        public long ClientID;

        public CamLock(Guid installationID, long camID, long instanceID, long clientID)
        {
            InstallationID = installationID;
            CamID = camID;
            InstanceID = instanceID;
            ClientID = clientID;
        }
    }
}
