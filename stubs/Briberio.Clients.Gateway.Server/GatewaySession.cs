// STAND-IN: one client connection of the gateway stand-in (wire format: see GatewayServer.cs).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;

namespace Briberio.Clients.Gateway.Server
{
    /// <summary>
    /// Reads the requests of one client, answers them, and streams its subscribed video.
    /// </summary>
    public class GatewaySession
    {
        private const int FramePeriod = 200;
        private const uint FourccMjpg = 0x47504A4D;

        private GatewayServer _server;
        private TcpClient _client;
        private NetworkStream _stream;
        private object _writeLock = new object();
        private volatile bool _closed;
        private string _digestKey;
        private XmlElement _user;
        private volatile string _userName;
        private string _profileName;
        private Dictionary<string, StreamGroup> _groups = new Dictionary<string, StreamGroup>();

        private class StreamChannel
        {
            public string Pid;
            public XmlElement Camera;
            public int Width;
            public int Height;
            public string Type;
            public string Format;
            public string LastStatus;
        }

        private class StreamGroup
        {
            public bool Playback;
            public long Position;
            public int Direction = 1;
            public int Speed;
            public bool Playing;
            public Dictionary<int, StreamChannel> Channels = new Dictionary<int, StreamChannel>();
        }

        public GatewaySession(GatewayServer aServer, TcpClient aClient)
        {
            _server = aServer;
            _client = aClient;
            _stream = aClient.GetStream();
        }

        public string UserName
        {
            get { return _userName; }
        }

        public override string ToString()
        {
            return (_userName ?? "(not logged on)") + " " + _client.Client.RemoteEndPoint + " profile " + _profileName;
        }

        public void Start()
        {
            Thread lReader = new Thread(ReadRequests);
            lReader.IsBackground = true;
            lReader.Start();
            Thread lStreamer = new Thread(StreamVideo);
            lStreamer.IsBackground = true;
            lStreamer.Start();
        }

        public void Close()
        {
            _closed = true;
            LogOff();
            try
            {
                _client.Close();
            }
            catch (Exception)
            {
            }
            _server.RemoveSession(this);
        }

        /// <summary>
        /// Ends the user's session: streams stop and owned domes are released.
        /// </summary>
        public void LogOff()
        {
            _userName = null;
            lock (_groups)
            {
                _groups.Clear();
            }
            lock (_server.PtzOwners)
            {
                foreach (string lPid in new List<string>(_server.PtzOwners.Keys))
                {
                    if (_server.PtzOwners[lPid] == this)
                    {
                        _server.PtzOwners.Remove(lPid);
                    }
                }
            }
        }

        /// <summary>
        /// Sends one message: aHeaders holds key, value, key, value...
        /// </summary>
        public void Send(string[] aHeaders, byte[] aBody)
        {
            StringBuilder lHeaders = new StringBuilder();
            for (int i = 0; i + 1 < aHeaders.Length; i += 2)
            {
                lHeaders.Append(aHeaders[i]).Append(": ").Append(aHeaders[i + 1]).Append("\r\n");
            }
            lHeaders.Append("\r\n");
            byte[] lHead = Encoding.UTF8.GetBytes(lHeaders.ToString());
            int lBodyLength = aBody == null ? 0 : aBody.Length;
            byte[] lPacket = new byte[4 + lHead.Length + lBodyLength];
            BitConverter.GetBytes(lHead.Length + lBodyLength).CopyTo(lPacket, 0);
            lHead.CopyTo(lPacket, 4);
            if (aBody != null)
            {
                aBody.CopyTo(lPacket, 4 + lHead.Length);
            }
            try
            {
                lock (_writeLock)
                {
                    _stream.Write(lPacket, 0, lPacket.Length);
                }
            }
            catch (Exception)
            {
                Close();
            }
        }

        #region Reading requests

        private void ReadRequests()
        {
            try
            {
                byte[] lLength = new byte[4];
                while (!_closed && ReadFully(lLength))
                {
                    byte[] lData = new byte[BitConverter.ToInt32(lLength, 0)];
                    if (!ReadFully(lData))
                    {
                        break;
                    }
                    string lRequest = Encoding.ASCII.GetString(lData);
                    int lQuery = lRequest.IndexOf('?');
                    string lCommand = lQuery < 0 ? lRequest : lRequest.Substring(0, lQuery);
                    Dictionary<string, string> lParameters = new Dictionary<string, string>();
                    if (lQuery >= 0)
                    {
                        foreach (string lPair in lRequest.Substring(lQuery + 1).Split('&'))
                        {
                            int lEquals = lPair.IndexOf('=');
                            if (lEquals > 0)
                            {
                                lParameters[lPair.Substring(0, lEquals)] = Uri.UnescapeDataString(lPair.Substring(lEquals + 1));
                            }
                        }
                    }
                    Handle(lCommand, lParameters);
                }
            }
            catch (Exception e)
            {
                if (!_closed)
                {
                    Console.WriteLine("session error: " + e.Message);
                }
            }
            Close();
        }

        private bool ReadFully(byte[] aBuffer)
        {
            int lRead = 0;
            while (lRead < aBuffer.Length)
            {
                int lCount = _stream.Read(aBuffer, lRead, aBuffer.Length - lRead);
                if (lCount <= 0)
                {
                    return false;
                }
                lRead += lCount;
            }
            return true;
        }

        private void Refuse(string aCommand, string aStatus)
        {
            Send(new string[] { "Response", "request/validation", "Request", aCommand, "Status", aStatus }, null);
        }

        private static string Get(Dictionary<string, string> aParameters, string aKey)
        {
            string lValue;
            return aParameters.TryGetValue(aKey, out lValue) ? lValue : null;
        }

        private static int GetInt(Dictionary<string, string> aParameters, string aKey, int aDefault)
        {
            int lValue;
            return int.TryParse(Get(aParameters, aKey), out lValue) ? lValue : aDefault;
        }

        private static long GetLong(Dictionary<string, string> aParameters, string aKey, long aDefault)
        {
            long lValue;
            return long.TryParse(Get(aParameters, aKey), out lValue) ? lValue : aDefault;
        }

        private void Handle(string aCommand, Dictionary<string, string> aParameters)
        {
            switch (aCommand)
            {
                case "user/authenticate":
                    Authenticate(aParameters);
                    return;
                case "user/logon":
                    LogOn(aParameters);
                    return;
                case "test":
                    Send(new string[] { "Response", "test", "Time", Get(aParameters, "time") ?? "0" }, null);
                    return;
            }
            if (_userName == null)
            {
                Refuse(aCommand, "UserUnauthorized");
                return;
            }
            if (aCommand.StartsWith("video/"))
            {
                HandleVideo(aCommand, aParameters);
            }
            else if (aCommand.StartsWith("camera/ptz/"))
            {
                HandlePtz(aCommand, aParameters);
            }
            else
            {
                switch (aCommand)
                {
                    case "user/logoff":
                        LogOff();
                        break;
                    case "user/profile":
                    case "user/profile/reload":
                        SendProfile(aCommand, Get(aParameters, "name"));
                        break;
                    case "user/settings":
                        UpdateSettings(aParameters);
                        break;
                    case "switch/pulse":
                    case "switch/toggle":
                        Switch(aCommand, aParameters);
                        break;
                    case "search/activity/camera":
                    case "search/activity/video":
                        SearchActivity(aCommand, aParameters);
                        break;
                    default:
                        Refuse(aCommand, "UnknownCommand");
                        break;
                }
            }
        }

        #endregion

        #region User

        private void Authenticate(Dictionary<string, string> aParameters)
        {
            if (string.IsNullOrEmpty(Get(aParameters, "user-agent")))
            {
                Send(new string[] { "Response", "user/authenticate", "Status", "UnsupportedUserAgent" }, null);
                return;
            }
            byte[] lKey = new byte[8];
            using (RandomNumberGenerator lRandom = RandomNumberGenerator.Create())
            {
                lRandom.GetBytes(lKey);
            }
            _digestKey = ToHex(lKey);
            Send(new string[] { "Response", "user/authenticate", "Status", "OK", "Digest-Key", _digestKey }, null);
        }

        private void LogOn(Dictionary<string, string> aParameters)
        {
            XmlElement lUser = _server.FindUser(Get(aParameters, "uid") ?? string.Empty);
            string lStatus;
            if (_digestKey == null || lUser == null)
            {
                lStatus = "UserUnauthorized";
            }
            else if (MaskPassword(_server.GetPassword(lUser), _digestKey) != Get(aParameters, "pass"))
            {
                lStatus = "InvalidPassword";
            }
            else
            {
                _user = lUser;
                _userName = Get(aParameters, "uid");
                Send(new string[] { "Response", "user/logon", "Status", "LoggedIn" }, Encoding.UTF8.GetBytes(_server.GetSessionXml(lUser)));
                return;
            }
            Send(new string[] { "Response", "user/logon", "Status", lStatus }, null);
        }

        private void SendProfile(string aCommand, string aName)
        {
            string lXml = _server.GetProfileNames(_user).Contains(aName ?? string.Empty) ? _server.GetProfileXml(aName) : null;
            if (lXml == null)
            {
                Refuse(aCommand, "InvalidProfile");
                return;
            }
            _profileName = aName;
            Send(new string[] { "Response", "user/profile", "Status", "OK" }, Encoding.UTF8.GetBytes(lXml));
        }

        /// <summary>
        /// The new password is AES-128-CBC encrypted with the first 16 bytes of
        /// PBKDF2-SHA1(current password, ASCII(digest key), 1024) and the given iv.
        /// </summary>
        private void UpdateSettings(Dictionary<string, string> aParameters)
        {
            string lStatus;
            try
            {
                byte[] lSalt = Encoding.ASCII.GetBytes(_digestKey);
                Rfc2898DeriveBytes lKeyGenerator = new Rfc2898DeriveBytes(_server.GetPassword(_user), lSalt, 1024);
                RijndaelManaged lAes = new RijndaelManaged();
                lAes.KeySize = 128;
                lAes.BlockSize = 128;
                lAes.Mode = CipherMode.CBC;
                lAes.Padding = PaddingMode.PKCS7;
                lAes.Key = lKeyGenerator.GetBytes(16);
                lAes.IV = FromHex(Get(aParameters, "iv"));
                byte[] lCipher = FromHex(Get(aParameters, "pass"));
                byte[] lPlain = lAes.CreateDecryptor().TransformFinalBlock(lCipher, 0, lCipher.Length);
                string lPassword = new UTF8Encoding(false, true).GetString(lPlain);
                if (lPassword.Length > 64)
                {
                    lStatus = "PasswordTooLong";
                }
                else if (lPassword.Length == 0 || lPassword.IndexOfAny(new char[] { '\0', '\r', '\n', '\t' }) >= 0)
                {
                    lStatus = "PasswordInvalidCharacters";
                }
                else
                {
                    _server.SetPassword(_user, lPassword);
                    lStatus = "UserSettingsUpdateOk";
                }
            }
            catch (Exception)
            {
                lStatus = "PasswordDecryptionFailed";
            }
            Send(new string[] { "Response", "user/settings", "Status", lStatus }, null);
        }

        #endregion

        #region Devices

        private XmlElement FindDevice(Dictionary<string, string> aParameters)
        {
            string lPid = Get(aParameters, "pid");
            return lPid == null ? null : _server.FindDevice(_profileName, lPid);
        }

        private void Switch(string aCommand, Dictionary<string, string> aParameters)
        {
            XmlElement lOutput = FindDevice(aParameters);
            if (lOutput == null || lOutput.Name != "DigitalOutput")
            {
                Refuse(aCommand, "InvalidProfileId");
                return;
            }
            string lPid = Get(aParameters, "pid");
            if (aCommand == "switch/toggle")
            {
                _server.PushRecorderEvent(lPid, "IOState", _server.GetAttribute(lOutput, "state") == "On" ? "Off" : "On");
            }
            else
            {
                _server.PushRecorderEvent(lPid, "IOState", "On");
                int lDuration = GetInt(aParameters, "duration", 1000);
                new Timer(delegate { _server.PushRecorderEvent(lPid, "IOState", "Off"); }, null, Math.Max(lDuration, 0), Timeout.Infinite);
            }
        }

        private void HandlePtz(string aCommand, Dictionary<string, string> aParameters)
        {
            XmlElement lDome = FindDevice(aParameters);
            if (lDome == null || lDome.Name != "PtzCamera")
            {
                Refuse(aCommand, "InvalidProfileId");
                return;
            }
            string lPid = Get(aParameters, "pid");
            string lAction = aCommand.Substring("camera/ptz/".Length);

            GatewaySession lOwner;
            lock (_server.PtzOwners)
            {
                _server.PtzOwners.TryGetValue(lPid, out lOwner);
                if (lAction == "takeover" || (lOwner == null && lAction == "open"))
                {
                    _server.PtzOwners[lPid] = this;
                }
            }
            if (lAction == "takeover")
            {
                if (lOwner != null && lOwner != this)
                {
                    lOwner.Send(new string[] { "Response", "camera/ptz/event", "Pid", lPid, "Status", "DomeReserved", "OwnerName", _userName }, null);
                }
                return;
            }
            if (lOwner != null && lOwner != this)
            {
                Send(new string[] { "Response", "camera/ptz/event", "Pid", lPid, "Status", "DomeReserved", "OwnerName", lOwner.UserName ?? string.Empty }, null);
                return;
            }

            switch (lAction)
            {
                case "open":
                    Send(new string[] { "Response", "camera/ptz/properties", "Pid", lPid,
                        "Actions", _server.GetAttribute(lDome, "actions"),
                        "Presets", _server.GetAttribute(lDome, "presets"),
                        "Programs", _server.GetAttribute(lDome, "programs"),
                        "Timeout", _server.GetAttribute(lDome, "timeout") }, null);
                    break;
                case "close":
                    lock (_server.PtzOwners)
                    {
                        _server.PtzOwners.Remove(lPid);
                    }
                    Send(new string[] { "Response", "camera/ptz/event", "Pid", lPid, "Status", "DomeReleased" }, null);
                    break;
                case "preset":
                    SetPtzPosition(lPid, "preset " + Get(aParameters, "name"));
                    Send(new string[] { "Response", "camera/ptz/event", "Pid", lPid, "Status", "DomeOk", "PresetName", Get(aParameters, "name") }, null);
                    break;
                case "program/start":
                case "program/stop":
                case "program/nextstep":
                case "program/prevstep":
                    SetPtzPosition(lPid, lAction + " " + Get(aParameters, "name"));
                    Send(new string[] { "Response", "camera/ptz/event", "Pid", lPid, "Status", "DomeOk",
                        "ProgramName", Get(aParameters, "name"), "ProgramState", lAction == "program/start" ? "True" : "False" }, null);
                    break;
                case "center":
                case "areazoom":
                    SetPtzPosition(lPid, lAction + " " + Get(aParameters, "x") + "," + Get(aParameters, "y") +
                        (lAction == "areazoom" ? " z " + Get(aParameters, "z") : string.Empty));
                    break;
                default:
                    // Moves, zoom, focus, iris, unzoom and stop: shown on the camera's frames.
                    SetPtzPosition(lPid, lAction + (aParameters.ContainsKey("speed") ? " speed " + Get(aParameters, "speed") : string.Empty));
                    break;
            }
        }

        private void SetPtzPosition(string aPid, string aText)
        {
            lock (_server.PtzPositions)
            {
                _server.PtzPositions[aPid] = aText;
            }
        }

        #endregion

        #region Video

        private void HandleVideo(string aCommand, Dictionary<string, string> aParameters)
        {
            string lGid = Get(aParameters, "gid") ?? string.Empty;
            int lCid = GetInt(aParameters, "cid", -1);
            bool lPlayback = aCommand.StartsWith("video/playback/");
            string lAction = aCommand.Substring(lPlayback ? "video/playback/".Length : "video/realtime/".Length);
            lock (_groups)
            {
                StreamGroup lGroup;
                _groups.TryGetValue(lGid, out lGroup);
                switch (lAction)
                {
                    case "subscribe":
                        XmlElement lCamera = FindDevice(aParameters);
                        string lRefusal = null;
                        if (lCamera == null || (lCamera.Name != "Camera" && lCamera.Name != "PtzCamera"))
                        {
                            lRefusal = "InvalidIdentity";
                        }
                        else if (!("," + _server.GetAttribute(lCamera, "permissions") + ",").Contains(lPlayback ? ",Playback," : ",Realtime,"))
                        {
                            lRefusal = lPlayback ? "PlaybackPermissionDenied" : "RealtimePermissionDenied";
                        }
                        if (lRefusal != null)
                        {
                            SendChannelStatus(lGid, lCid, lRefusal);
                            return;
                        }
                        if (lGroup == null)
                        {
                            lGroup = new StreamGroup();
                            lGroup.Playback = lPlayback;
                            lGroup.Position = GetLong(aParameters, "starttime", NowMillis());
                            _groups[lGid] = lGroup;
                        }
                        StreamChannel lChannel = new StreamChannel();
                        lChannel.Pid = Get(aParameters, "pid");
                        lChannel.Camera = lCamera;
                        lChannel.Width = GetInt(aParameters, "width", 320);
                        lChannel.Height = GetInt(aParameters, "height", 240);
                        lChannel.Type = Get(aParameters, "type") ?? "FullRate";
                        lChannel.Format = Get(aParameters, "format") ?? "JPEG";
                        lGroup.Channels[lCid] = lChannel;
                        if (lPlayback)
                        {
                            // A playback channel starts paused and shows the frame at the group's position.
                            SendFrame(lGid, lCid, lChannel, lGroup.Position, true);
                        }
                        break;
                    case "unsubscribe":
                        if (lGroup != null)
                        {
                            lGroup.Channels.Remove(lCid);
                            if (lGroup.Channels.Count == 0)
                            {
                                _groups.Remove(lGid);
                            }
                        }
                        break;
                    case "properties":
                        StreamChannel lProperties;
                        if (lGroup != null && lGroup.Channels.TryGetValue(lCid, out lProperties))
                        {
                            lProperties.Width = GetInt(aParameters, "width", lProperties.Width);
                            lProperties.Height = GetInt(aParameters, "height", lProperties.Height);
                            lProperties.Type = Get(aParameters, "type") ?? lProperties.Type;
                            lProperties.Format = Get(aParameters, "format") ?? lProperties.Format;
                        }
                        break;
                    default:
                        if (lGroup == null || !lGroup.Playback)
                        {
                            Refuse(aCommand, "InvalidChannelId");
                            return;
                        }
                        Playback(lGid, lGroup, lAction, aParameters);
                        break;
                }
            }
        }

        private void Playback(string aGid, StreamGroup aGroup, string aAction, Dictionary<string, string> aParameters)
        {
            switch (aAction)
            {
                case "play":
                    aGroup.Position = GetLong(aParameters, "starttime", aGroup.Position);
                    aGroup.Direction = 1;
                    aGroup.Speed = 0;
                    aGroup.Playing = true;
                    break;
                case "forward":
                case "rewind":
                    aGroup.Direction = aAction == "forward" ? 1 : -1;
                    aGroup.Speed = GetInt(aParameters, "speed", 0);
                    aGroup.Playing = true;
                    break;
                case "stop":
                    aGroup.Playing = false;
                    Send(new string[] { "Response", "video/stream", "Gid", aGid, "Status", "PlaybackStopped" }, null);
                    break;
                case "nextframe":
                case "previousframe":
                    aGroup.Playing = false;
                    aGroup.Position += aAction == "nextframe" ? FramePeriod : -FramePeriod;
                    foreach (KeyValuePair<int, StreamChannel> lEntry in aGroup.Channels)
                    {
                        SendFrame(aGid, lEntry.Key, lEntry.Value, aGroup.Position, true);
                    }
                    break;
                default:
                    Refuse("video/playback/" + aAction, "UnknownCommand");
                    break;
            }
        }

        private void SendChannelStatus(string aGid, int aCid, string aStatus)
        {
            Send(new string[] { "Response", "video/stream", "Gid", aGid, "Cid", aCid.ToString(), "Status", aStatus }, null);
        }

        private void StreamVideo()
        {
            while (!_closed)
            {
                Thread.Sleep(FramePeriod);
                long lNow = NowMillis();
                lock (_groups)
                {
                    foreach (KeyValuePair<string, StreamGroup> lGroupEntry in new List<KeyValuePair<string, StreamGroup>>(_groups))
                    {
                        StreamGroup lGroup = lGroupEntry.Value;
                        long lTime = lNow;
                        if (lGroup.Playback)
                        {
                            if (!lGroup.Playing)
                            {
                                continue;
                            }
                            lGroup.Position += (long)(lGroup.Direction * FramePeriod * Math.Pow(2, lGroup.Speed));
                            if (lGroup.Position > lNow)
                            {
                                // The end of the recording: playback stops.
                                lGroup.Position = lNow;
                                lGroup.Playing = false;
                                Send(new string[] { "Response", "video/stream", "Gid", lGroupEntry.Key, "Status", "PlaybackStopped" }, null);
                                continue;
                            }
                            lTime = lGroup.Position;
                        }
                        foreach (KeyValuePair<int, StreamChannel> lEntry in new List<KeyValuePair<int, StreamChannel>>(lGroup.Channels))
                        {
                            if (lEntry.Value.Type != "MotionOnly" || HasMotion(lTime))
                            {
                                SendFrame(lGroupEntry.Key, lEntry.Key, lEntry.Value, lTime, lGroup.Playback);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws a frame (camera name, time, live or playback, last PTZ command) as JPEG at the
        /// requested size, or at the camera's resolution for the Native format. A live camera
        /// that is not OK sends its state instead.
        /// </summary>
        private void SendFrame(string aGid, int aCid, StreamChannel aChannel, long aTime, bool aPlayback)
        {
            string lState = _server.GetAttribute(aChannel.Camera, "state");
            if (!aPlayback && lState != "OK")
            {
                if (aChannel.LastStatus != lState)
                {
                    aChannel.LastStatus = lState;
                    SendChannelStatus(aGid, aCid, lState);
                }
                return;
            }
            aChannel.LastStatus = "OK";

            string lResolution = _server.GetAttribute(aChannel.Camera, "resolution");
            string[] lSource = lResolution.Split(' ')[1].Split('x');
            Size lSize = aChannel.Format == "Native"
                ? new Size(int.Parse(lSource[0]), int.Parse(lSource[1]))
                : new Size(Math.Min(Math.Max(aChannel.Width, 16), 1920), Math.Min(Math.Max(aChannel.Height, 16), 1080));
            bool lMotion = HasMotion(aTime);
            string lPtz;
            lock (_server.PtzPositions)
            {
                _server.PtzPositions.TryGetValue(aChannel.Pid, out lPtz);
            }

            byte[] lJpeg;
            using (Bitmap lBitmap = new Bitmap(lSize.Width, lSize.Height))
            {
                using (Graphics lGraphics = Graphics.FromImage(lBitmap))
                using (Font lFont = new Font(FontFamily.GenericSansSerif, Math.Max(8f, lSize.Height / 14f), GraphicsUnit.Pixel))
                {
                    lGraphics.Clear(aPlayback ? Color.FromArgb(40, 30, 60) : Color.FromArgb(20, 50, 70));
                    // A bar that moves with the seconds shows that the picture changes.
                    int lBar = (int)((aTime / 100) % 100);
                    lGraphics.FillRectangle(Brushes.SteelBlue, lBar * lSize.Width / 100, lSize.Height - lSize.Height / 10, lSize.Width / 10, lSize.Height / 10);
                    float lLine = lFont.Height * 1.2f;
                    // The text starts below the top, where viewers put their toolbars.
                    float lTop = lSize.Height / 6f;
                    lGraphics.DrawString(_server.GetAttribute(aChannel.Camera, "name"), lFont, Brushes.White, 4, lTop);
                    lGraphics.DrawString(FromMillis(aTime).ToString("yyyy-MM-dd HH:mm:ss.f"), lFont, Brushes.Yellow, 4, lTop + lLine);
                    lGraphics.DrawString(aPlayback ? "PLAYBACK" : "LIVE", lFont, Brushes.LightGreen, 4, lTop + 2 * lLine);
                    if (lPtz != null)
                    {
                        lGraphics.DrawString("PTZ: " + lPtz, lFont, Brushes.Orange, 4, lTop + 3 * lLine);
                    }
                    if (lMotion)
                    {
                        lGraphics.DrawString("MOTION", lFont, Brushes.Red, 4, lTop + 4 * lLine);
                    }
                }
                using (MemoryStream lStream = new MemoryStream())
                {
                    lBitmap.Save(lStream, ImageFormat.Jpeg);
                    lJpeg = lStream.ToArray();
                }
            }
            Send(new string[] { "Response", "video/stream", "Gid", aGid, "Cid", aCid.ToString(), "Status", "OK",
                "Resolution", lResolution, "Size", lSize.Width + "x" + lSize.Height, "Time", aTime.ToString(),
                "Motion", lMotion ? "1" : "0", "Fourcc", FourccMjpg.ToString() }, lJpeg);
        }

        #endregion

        #region Activity

        /// <summary>
        /// Answers an activity search with the table of the period that holds the time (local
        /// time): Hour 60 minutes x 60 seconds (1 byte, 0/1), Day 24 hours x 60 minutes (2 bytes,
        /// seconds of motion), Month 33 days x 24 hours (3 bytes), Year 12 months x 33 days
        /// (4 bytes). Time after now has no activity.
        /// </summary>
        private void SearchActivity(string aCommand, Dictionary<string, string> aParameters)
        {
            string lSid = Get(aParameters, "sid") ?? string.Empty;
            bool lKnown;
            if (aCommand == "search/activity/video")
            {
                lock (_groups)
                {
                    StreamGroup lGroup;
                    lKnown = _groups.TryGetValue(Get(aParameters, "gid") ?? string.Empty, out lGroup)
                        && lGroup.Channels.ContainsKey(GetInt(aParameters, "cid", -1));
                }
                if (!lKnown)
                {
                    Send(new string[] { "Response", "search/activity", "Sid", lSid, "Status", "InvalidChannelId", "Error", "No such channel" }, null);
                    return;
                }
            }
            else
            {
                XmlElement lCamera = FindDevice(aParameters);
                if (lCamera == null || (lCamera.Name != "Camera" && lCamera.Name != "PtzCamera"))
                {
                    Send(new string[] { "Response", "search/activity", "Sid", lSid, "Status", "InvalidProfileId", "Error", "No such camera" }, null);
                    return;
                }
            }
            byte[] lTable = BuildActivityTable(Get(aParameters, "type"), FromMillis(GetLong(aParameters, "time", NowMillis())), DateTime.Now);
            if (lTable == null)
            {
                Send(new string[] { "Response", "search/activity", "Sid", lSid, "Status", "InvalidOperation", "Error", "Unknown search type" }, null);
                return;
            }
            Send(new string[] { "Response", "search/activity", "Sid", lSid, "Status", "Success" }, lTable);
        }

        public static byte[] BuildActivityTable(string aType, DateTime aTime, DateTime aNow)
        {
            MemoryStream lTable = new MemoryStream();
            switch (aType)
            {
                case "Hour":
                    DateTime lHour = new DateTime(aTime.Year, aTime.Month, aTime.Day, aTime.Hour, 0, 0);
                    for (int lMinute = 0; lMinute < 60; lMinute++)
                        for (int lSecond = 0; lSecond < 60; lSecond++)
                        {
                            DateTime lTime = lHour.AddMinutes(lMinute).AddSeconds(lSecond);
                            WriteCell(lTable, lTime <= aNow && lSecond < MotionSeconds(lHour.Hour, lMinute) ? 1 : 0, 1);
                        }
                    return lTable.ToArray();
                case "Day":
                    for (int lHourOfDay = 0; lHourOfDay < 24; lHourOfDay++)
                        for (int lMinute = 0; lMinute < 60; lMinute++)
                        {
                            DateTime lTime = aTime.Date.AddHours(lHourOfDay).AddMinutes(lMinute);
                            WriteCell(lTable, lTime <= aNow ? MotionSeconds(lHourOfDay, lMinute) : 0, 2);
                        }
                    return lTable.ToArray();
                case "Month":
                    DateTime lMonth = new DateTime(aTime.Year, aTime.Month, 1);
                    for (int lDay = 0; lDay < 33; lDay++)
                        for (int lHourOfDay = 0; lHourOfDay < 24; lHourOfDay++)
                        {
                            DateTime lTime = lMonth.AddDays(lDay).AddHours(lHourOfDay);
                            WriteCell(lTable, lTime.Month == lMonth.Month && lTime <= aNow ? HourSeconds(lHourOfDay) : 0, 3);
                        }
                    return lTable.ToArray();
                case "Year":
                    for (int lMonthOfYear = 1; lMonthOfYear <= 12; lMonthOfYear++)
                        for (int lDay = 0; lDay < 33; lDay++)
                        {
                            DateTime lTime = new DateTime(aTime.Year, lMonthOfYear, 1).AddDays(lDay);
                            int lDaySeconds = 0;
                            for (int lHourOfDay = 0; lHourOfDay < 24; lHourOfDay++)
                            {
                                lDaySeconds += HourSeconds(lHourOfDay);
                            }
                            WriteCell(lTable, lTime.Month == lMonthOfYear && lTime <= aNow ? lDaySeconds : 0, 4);
                        }
                    return lTable.ToArray();
            }
            return null;
        }

        /// <summary>
        /// Seconds of motion at the start of a minute; the same every day, more by day (7-19).
        /// </summary>
        public static int MotionSeconds(int aHour, int aMinute)
        {
            int lSeconds = (aHour * 31 + aMinute * 17) % 60;
            return lSeconds < (aHour >= 7 && aHour < 19 ? 45 : 10) ? lSeconds : 0;
        }

        private static int HourSeconds(int aHour)
        {
            int lSum = 0;
            for (int lMinute = 0; lMinute < 60; lMinute++)
            {
                lSum += MotionSeconds(aHour, lMinute);
            }
            return lSum;
        }

        private static bool HasMotion(long aTime)
        {
            DateTime lTime = FromMillis(aTime);
            return lTime.Second < MotionSeconds(lTime.Hour, lTime.Minute);
        }

        private static void WriteCell(Stream aTable, int aValue, int aWidth)
        {
            aTable.Write(BitConverter.GetBytes(aValue), 0, aWidth);
        }

        #endregion

        #region Utilities

        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private static long NowMillis()
        {
            return (long)(DateTime.UtcNow - Epoch).TotalMilliseconds;
        }

        private static DateTime FromMillis(long aMillis)
        {
            return Epoch.AddMilliseconds(aMillis).ToLocalTime();
        }

        public static string MaskPassword(string aPassword, string aKey)
        {
            using (SHA1 lSha1 = SHA1.Create())
            {
                return ToHex(lSha1.ComputeHash(Encoding.Unicode.GetBytes(aPassword + aKey)));
            }
        }

        private static string ToHex(byte[] aBytes)
        {
            StringBuilder lHex = new StringBuilder();
            foreach (byte lByte in aBytes)
            {
                lHex.Append(lByte.ToString("x2"));
            }
            return lHex.ToString();
        }

        private static byte[] FromHex(string aHex)
        {
            byte[] lBytes = new byte[aHex.Length / 2];
            for (int i = 0; i < lBytes.Length; i++)
            {
                lBytes[i] = Convert.ToByte(aHex.Substring(2 * i, 2), 16);
            }
            return lBytes;
        }

        #endregion
    }
}
