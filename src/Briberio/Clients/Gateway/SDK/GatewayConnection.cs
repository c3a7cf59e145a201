using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using Briberio.Clients.Gateway.SDK.Actions;
using Briberio.Clients.Gateway.SDK.Core;
using Briberio.Clients.Gateway.SDK.Events;
using Briberio.Clients.Gateway.SDK.Recorder;

namespace Briberio.Clients.Gateway.SDK
{
    /// <summary>
    /// One connection to a gateway: owns the socket, a writer thread that drains the message
    /// queue and a reader thread that hands each received message to the actions.
    /// Inbound framing (what the gateway sends): a 4-byte little-endian length N, then N bytes
    /// holding UTF-8 "Key: Value" header lines ended by CRLF, an empty line, and the body (the
    /// rest of the N bytes; none when empty). The events of the SDK's services are raised on the
    /// reader thread.
    /// </summary>
    public class GatewayConnection
    {
        private static readonly byte[] HeaderEnd = new byte[] { 13, 10, 13, 10 };

        private TcpClient _client;
        private NetworkStream _stream;
        private Thread _writerThread;
        private Thread _readerThread;
        private volatile bool _closed;
        private ConnectionStatus _connectionStatus = ConnectionStatus.Disconnected;
        private object _closeLock = new object();

        private MessageQueue _messageQueue;
        private IProtocolHandler _protocolHandler;
        private ActionController _actionController;
        private ProfileService _profileService;
        private RecorderService _recorderService;
        private SessionContext _sessionContext;

        /// <summary>
        /// Raised when the connection opens, fails, ends or is lost.
        /// </summary>
        public event EventHandler ConnectionStatusChanged;

        /// <summary>
        /// Raised when the reply to <see cref="SendTest"/> arrives.
        /// </summary>
        public event EventHandler<TestResponseEventArgs> TestResponse;

        /// <summary>
        /// Raised for a message that could not be handled or a request the gateway refused.
        /// </summary>
        public event EventHandler<ErrorEventArgs> SessionError;

        public GatewayConnection()
        {
            _messageQueue = new MessageQueue();
            _protocolHandler = new ProtocolHandler();
            _actionController = new ActionController();
            _profileService = new ProfileService(_messageQueue);
            _recorderService = new RecorderService(_profileService, _messageQueue);
            _sessionContext = new SessionContext(this);
        }

        public ProfileService ProfileService
        {
            get { return _profileService; }
        }

        public RecorderService RecorderService
        {
            get { return _recorderService; }
        }

        public ConnectionStatus ConnectionStatus
        {
            get { return _connectionStatus; }
        }

        /// <summary>
        /// Opens the socket and starts the writer and reader threads. Throws the SocketException
        /// when the gateway can't be reached (status ConnectionFailed).
        /// </summary>
        public void Connect(string aHost, int aPort)
        {
            try
            {
                _client = new TcpClient();
                _client.NoDelay = true;
                _client.Connect(aHost, aPort);
                _stream = _client.GetStream();
            }
            catch (SocketException)
            {
                _closed = true;
                SetConnectionStatus(ConnectionStatus.ConnectionFailed);
                throw;
            }

            _writerThread = new Thread(WriteMessages);
            _writerThread.Name = "Gateway writer";
            _writerThread.IsBackground = true;
            _readerThread = new Thread(ReadMessages);
            _readerThread.Name = "Gateway reader";
            _readerThread.IsBackground = true;
            SetConnectionStatus(ConnectionStatus.Connected);
            _writerThread.Start();
            _readerThread.Start();
        }

        /// <summary>
        /// Authenticates and logs the user on; the result comes as ProfileService.UserStatusChanged.
        /// </summary>
        public void LogOn(string aUserName, string aPassword)
        {
            _profileService.UserName = aUserName;
            _profileService.Password = aPassword;
            _profileService.BeginAuthentication();
        }

        /// <summary>
        /// Sends a latency test; the delay comes as TestResponse.
        /// </summary>
        public void SendTest()
        {
            Message lMessage = new Message("test");
            lMessage.AddParameter("time", DateTime.Now.Ticks.ToString());
            _messageQueue.EnqueueMessage(lMessage);
        }

        /// <summary>
        /// Closes the connection without logging off.
        /// </summary>
        public void Disconnect()
        {
            Close(ConnectionStatus.ConnectionEnded);
        }

        #region Internal methods

        internal void Close(ConnectionStatus aStatus)
        {
            lock (_closeLock)
            {
                if (_closed)
                {
                    return;
                }
                _closed = true;
            }
            try
            {
                if (_client != null)
                {
                    _client.Close();
                }
            }
            catch (Exception)
            {
            }
            // Wakes the writer, which drops this message and the rest of the queue.
            _messageQueue.EnqueueMessage(new Message(null));
            _recorderService.VideoStreamingService.OnChannelStatusChanged(
                aStatus == ConnectionStatus.ConnectionLost ? DeviceChannelStatus.ServerConnectionLost : DeviceChannelStatus.ServerConnectionEnded);
            SetConnectionStatus(aStatus);
        }

        internal void NotifyTestResponse(TestResponseEventArgs aArgs)
        {
            if (TestResponse != null)
            {
                TestResponse(this, aArgs);
            }
        }

        internal void NotifySessionError(Exception aException)
        {
            if (SessionError != null)
            {
                SessionError(this, new ErrorEventArgs(aException));
            }
        }

        #endregion

        #region Private methods

        private void SetConnectionStatus(ConnectionStatus aStatus)
        {
            _connectionStatus = aStatus;
            if (ConnectionStatusChanged != null)
            {
                ConnectionStatusChanged(this, EventArgs.Empty);
            }
        }

        private void WriteMessages()
        {
            while (true)
            {
                Message lMessage = _messageQueue.DequeueMessage();
                if (_closed)
                {
                    lMessage.EndSend();
                    break;
                }
                try
                {
                    Queue<Packet> lPackets = _protocolHandler.BuildMessage(lMessage);
                    foreach (Packet lPacket in lPackets)
                    {
                        _stream.Write(lPacket.GetData(), lPacket.Offset, lPacket.Length);
                    }
                }
                catch (Exception)
                {
                    lMessage.EndSend();
                    ConnectionLost();
                    break;
                }
                lMessage.EndSend();

                if (lMessage.MessageStatus == MessageStatus.Disconnect)
                {
                    Close(ConnectionStatus.ConnectionEnded);
                    _profileService.OnUserStatusChanged(UserStatus.LoggedOut, AuthenticationStatus.LoggedOut);
                    break;
                }
            }
            _messageQueue.DisposeMessages();
        }

        private void ReadMessages()
        {
            try
            {
                byte[] lLength = new byte[4];
                while (!_closed && ReadFully(lLength))
                {
                    int lCount = BitConverter.ToInt32(lLength, 0);
                    byte[] lData = new byte[lCount];
                    if (!ReadFully(lData))
                    {
                        break;
                    }
                    HandleMessage(lData);
                }
            }
            catch (Exception)
            {
                // A closed or broken socket ends the loop.
            }
            ConnectionLost();
        }

        private void HandleMessage(byte[] aData)
        {
            int lHeaderLength = IndexOf(aData, HeaderEnd);
            int lBodyStart = lHeaderLength + HeaderEnd.Length;
            if (lHeaderLength < 0)
            {
                lHeaderLength = aData.Length;
                lBodyStart = aData.Length;
            }
            StringDictionary lHeaders = _protocolHandler.ParseHeaders(aData, 0, lHeaderLength);
            byte[] lBody = null;
            if (lBodyStart < aData.Length)
            {
                lBody = new byte[aData.Length - lBodyStart];
                Buffer.BlockCopy(aData, lBodyStart, lBody, 0, lBody.Length);
            }
            try
            {
                _actionController.ExecuteAction(new ActionContext(lHeaders, lBody), _sessionContext);
            }
            catch (Exception e)
            {
                _sessionContext.ErrorHandler.ProcessSessionException(e);
            }
        }

        /// <summary>
        /// A connection closed by the gateway (not by this side) is reported as lost.
        /// </summary>
        private void ConnectionLost()
        {
            if (!_closed)
            {
                Close(ConnectionStatus.ConnectionLost);
                _profileService.OnUserStatusChanged(UserStatus.LoggedOut, AuthenticationStatus.ConnectionError);
            }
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

        private static int IndexOf(byte[] aData, byte[] aPattern)
        {
            for (int i = 0; i + aPattern.Length <= aData.Length; i++)
            {
                int j = 0;
                while (j < aPattern.Length && aData[i + j] == aPattern[j])
                {
                    j++;
                }
                if (j == aPattern.Length)
                {
                    return i;
                }
            }
            return -1;
        }

        #endregion
    }
}
