// STAND-IN: a small gateway server for the Briberio gateway SDK (002) and its test program (022).
// It replaces the real gateway server, which is not part of this repository. It listens on
// 127.0.0.1 only and serves users and profiles from gateway-data.xml beside it.
//
// Wire format. Client -> server, as the SDK's ProtocolHandler writes it: a 4-byte little-endian
// length, then ASCII "command?key=value&key=value" with values escaped by Uri.EscapeDataString.
// Server -> client (the choices the SDK code left open; GatewayConnection and the actions read
// exactly this):
// - Framing: a 4-byte little-endian length N, then N bytes: UTF-8 "Key: Value" header lines,
//   each ended by CRLF, an empty line (CRLF), then the body (the rest; no body when empty).
//   Every message has "Response: <command>" (the ActionController key).
// - Status strings: the name of the SDK enum member (AuthenticationStatus, DeviceStatus,
//   DeviceChannelStatus, PtzStatus, UserSettingsStatus, ActivitySearchStatus,
//   StreamingGroupStatus, ProfileEventType, RecorderEventType), e.g. "Status: LoggedIn".
// - Digest key: the user/authenticate reply carries it in the header "Digest-Key" (16 hex
//   characters, new per connection). user/logon's pass must be
//   hex(SHA1(UTF-16LE(password + key))).
// - user/logon reply: Status LoggedIn with the session XML as body
//   (<Session language=".."><RealtimeStreams max=".."/><PlaybackStreams max=".."/>
//   <Profiles><Profile><Id/><Name/></Profile></Profiles></Session>), else the refusal status.
// - Profile tree (reply to user/profile and user/profile/reload): the Profile element of the data
//   file as body: <Profile name><Site id name>..</Site></Profile>, sites nest, devices are
//   Camera, PtzCamera, DigitalInput, DigitalOutput with id, name, state (DeviceStatus name),
//   permissions (Realtime, Playback, DomeControl, TakeDomeOwnership) and pulse (ms, outputs).
// - PTZ properties (camera/ptz/properties, the reply to camera/ptz/open): headers Pid, Actions,
//   Presets, Programs (comma-separated lists) and Timeout (seconds of idle control).
// - PTZ events (camera/ptz/event): Pid, Status (PtzStatus name), and PresetName, ProgramName,
//   ProgramState (True/False) or OwnerName.
// - Video (video/stream): Gid, Cid, Status, Resolution "type WxH", Size "WxH", Time (epoch ms),
//   Motion (0/1), Fourcc (decimal; MJPG) and a JPEG body; a group status has no Cid.
// - Activity (search/activity): Sid, Status, Error, and on Success the table as body (the cell
//   widths ActivitySearchEventArgs reads, little-endian).
// - Refused requests: "Response: request/validation", Request (the command) and Status.
// - test: the reply echoes the request's time (DateTime ticks) as the header Time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml;

namespace Briberio.Clients.Gateway.Server
{
    /// <summary>
    /// The stand-in gateway: accepts connections on 127.0.0.1, keeps the data and the sessions,
    /// and runs the console commands that push user and recorder events.
    /// </summary>
    public class GatewayServer : IDisposable
    {
        private XmlDocument _data = new XmlDocument();
        private TcpListener _listener;
        private Thread _acceptThread;
        private List<GatewaySession> _sessions = new List<GatewaySession>();
        private volatile bool _stopped;

        /// <summary>
        /// The session that controls each dome, and the last PTZ command of each dome (drawn on
        /// its frames), by device id.
        /// </summary>
        internal readonly Dictionary<string, GatewaySession> PtzOwners = new Dictionary<string, GatewaySession>();
        internal readonly Dictionary<string, string> PtzPositions = new Dictionary<string, string>();

        public GatewayServer(string aDataFile)
        {
            _data.Load(aDataFile);
        }

        /// <summary>
        /// Starts listening; port 0 picks a free port. Returns the port.
        /// </summary>
        public int Start(int aPort)
        {
            _listener = new TcpListener(IPAddress.Loopback, aPort);
            _listener.Start();
            _acceptThread = new Thread(AcceptClients);
            _acceptThread.IsBackground = true;
            _acceptThread.Start();
            return ((IPEndPoint)_listener.LocalEndpoint).Port;
        }

        public void Dispose()
        {
            _stopped = true;
            if (_listener != null)
            {
                _listener.Stop();
            }
            foreach (GatewaySession lSession in Sessions())
            {
                lSession.Close();
            }
        }

        #region Data

        public XmlElement FindUser(string aName)
        {
            lock (_data)
            {
                foreach (XmlElement lUser in _data.DocumentElement.SelectNodes("User"))
                {
                    if (lUser.GetAttribute("name") == aName)
                    {
                        return lUser;
                    }
                }
                return null;
            }
        }

        public void SetPassword(XmlElement aUser, string aPassword)
        {
            lock (_data)
            {
                aUser.SetAttribute("password", aPassword);
            }
        }

        public string GetPassword(XmlElement aUser)
        {
            lock (_data)
            {
                return aUser.GetAttribute("password");
            }
        }

        public List<string> GetProfileNames(XmlElement aUser)
        {
            List<string> lNames = new List<string>();
            lock (_data)
            {
                foreach (string lName in aUser.GetAttribute("profiles").Split(','))
                {
                    if (lName.Trim().Length > 0)
                    {
                        lNames.Add(lName.Trim());
                    }
                }
            }
            return lNames;
        }

        public string GetProfileXml(string aName)
        {
            lock (_data)
            {
                foreach (XmlElement lProfile in _data.DocumentElement.SelectNodes("Profile"))
                {
                    if (lProfile.GetAttribute("name") == aName)
                    {
                        return lProfile.OuterXml;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// The session XML the log on reply and the profile/language events carry.
        /// </summary>
        public string GetSessionXml(XmlElement aUser)
        {
            StringBuilder lXml = new StringBuilder();
            lock (_data)
            {
                XmlElement lRoot = _data.DocumentElement;
                lXml.AppendFormat("<Session language=\"{0}\"><RealtimeStreams max=\"{1}\"/><PlaybackStreams max=\"{2}\"/><Profiles>",
                    SecurityElementEscape(lRoot.GetAttribute("language")), lRoot.GetAttribute("realtimeStreams"), lRoot.GetAttribute("playbackStreams"));
            }
            foreach (string lName in GetProfileNames(aUser))
            {
                lXml.AppendFormat("<Profile><Id>{0}</Id><Name>{0}</Name></Profile>", SecurityElementEscape(lName));
            }
            lXml.Append("</Profiles></Session>");
            return lXml.ToString();
        }

        /// <summary>
        /// The device element of the id in the given profile (any profile when null).
        /// </summary>
        public XmlElement FindDevice(string aProfileName, string aId)
        {
            lock (_data)
            {
                foreach (XmlElement lProfile in _data.DocumentElement.SelectNodes("Profile"))
                {
                    if (aProfileName != null && lProfile.GetAttribute("name") != aProfileName)
                    {
                        continue;
                    }
                    foreach (XmlElement lDevice in lProfile.SelectNodes(".//*[@id]"))
                    {
                        if (lDevice.Name != "Site" && lDevice.GetAttribute("id") == aId)
                        {
                            return lDevice;
                        }
                    }
                }
                return null;
            }
        }

        public string GetAttribute(XmlElement aElement, string aName)
        {
            lock (_data)
            {
                return aElement.GetAttribute(aName);
            }
        }

        /// <summary>
        /// Sets the state of the device in every profile that holds it.
        /// </summary>
        public void SetDeviceState(string aId, string aState)
        {
            lock (_data)
            {
                foreach (XmlElement lDevice in _data.DocumentElement.SelectNodes("Profile//*[@id]"))
                {
                    if (lDevice.Name != "Site" && lDevice.GetAttribute("id") == aId)
                    {
                        lDevice.SetAttribute("state", aState);
                    }
                }
            }
        }

        #endregion

        #region Sessions and events

        public List<GatewaySession> Sessions()
        {
            lock (_sessions)
            {
                return new List<GatewaySession>(_sessions);
            }
        }

        internal void RemoveSession(GatewaySession aSession)
        {
            lock (_sessions)
            {
                _sessions.Remove(aSession);
            }
        }

        /// <summary>
        /// Sets a device's state (IOState, CameraState) and sends the recorder event to every
        /// logged-on session.
        /// </summary>
        public void PushRecorderEvent(string aId, string aEvent, string aStatus)
        {
            if (aEvent == "IOState" || aEvent == "CameraState")
            {
                SetDeviceState(aId, aStatus);
            }
            foreach (GatewaySession lSession in Sessions())
            {
                if (lSession.UserName != null)
                {
                    lSession.Send(new string[] { "Response", "recorder/event", "Pid", aId, "Event", aEvent, "Status", aStatus }, null);
                }
            }
        }

        /// <summary>
        /// Runs one console command and returns what to print.
        /// </summary>
        public string ExecuteCommand(string aLine)
        {
            string[] lWords = aLine.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (lWords.Length == 0)
            {
                return string.Empty;
            }
            switch (lWords[0])
            {
                case "sessions":
                    StringBuilder lText = new StringBuilder();
                    foreach (GatewaySession lSession in Sessions())
                    {
                        lText.AppendLine(lSession.ToString());
                    }
                    return lText.ToString();
                case "user":
                    if (lWords.Length >= 3)
                    {
                        return PushUserEvent(lWords[1], lWords[2], lWords.Length > 3 ? lWords[3] : null);
                    }
                    break;
                case "recorder":
                    if (lWords.Length == 4)
                    {
                        PushRecorderEvent(lWords[1], lWords[2], lWords[3]);
                        return "sent";
                    }
                    break;
            }
            return "commands:\n" +
                "  sessions\n" +
                "  user <name> ForceClose|ForceLogOff|PasswordHasChanged|ProfileHasChanged\n" +
                "  user <name> LanguageHasChanged <language>\n" +
                "  recorder <device id> IOState On|Off\n" +
                "  recorder <device id> CameraState OK|NoSignal|Disconnected|NotConfigured\n" +
                "  recorder <device id> VideoMotion <status>";
        }

        private string PushUserEvent(string aUserName, string aEvent, string aLanguage)
        {
            XmlElement lUser = FindUser(aUserName);
            if (lUser == null)
            {
                return "unknown user " + aUserName;
            }
            if (aEvent == "LanguageHasChanged" && aLanguage != null)
            {
                lock (_data)
                {
                    _data.DocumentElement.SetAttribute("language", aLanguage);
                }
            }
            byte[] lBody = null;
            if (aEvent == "ProfileHasChanged" || aEvent == "LanguageHasChanged")
            {
                lBody = Encoding.UTF8.GetBytes(GetSessionXml(lUser));
            }
            int lCount = 0;
            foreach (GatewaySession lSession in Sessions())
            {
                if (lSession.UserName == aUserName)
                {
                    lSession.Send(new string[] { "Response", "user/event", "Status", aEvent }, lBody);
                    lCount++;
                    if (aEvent == "ForceClose" || aEvent == "ForceLogOff" || aEvent == "PasswordHasChanged")
                    {
                        lSession.LogOff();
                    }
                }
            }
            return "sent to " + lCount + " session(s)";
        }

        #endregion

        private void AcceptClients()
        {
            while (!_stopped)
            {
                try
                {
                    TcpClient lClient = _listener.AcceptTcpClient();
                    GatewaySession lSession = new GatewaySession(this, lClient);
                    lock (_sessions)
                    {
                        _sessions.Add(lSession);
                    }
                    lSession.Start();
                }
                catch (Exception)
                {
                    if (_stopped)
                    {
                        return;
                    }
                }
            }
        }

        private static string SecurityElementEscape(string aText)
        {
            return System.Security.SecurityElement.Escape(aText);
        }
    }
}
