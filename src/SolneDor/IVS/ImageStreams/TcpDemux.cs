/*
 * Shares one TCP video connection per remote host and port among many image-stream sessions, and
 * splits the incoming byte stream into frames for each session's receiver. GetInstance creates or
 * reuses a demuxer from a static map, then waits for a single static monitor thread. That thread
 * connects every demuxer, sends its dispatch header, polls socket health and reconnects on
 * failure. For each connected socket the monitor starts a reader thread running
 * TcpDemuxThreadClass, whose state machine reads 24-byte headers and frame bodies and finds the
 * receiver by session ID through getReceiver. Open and Close register and remove receivers, while
 * DisposeConnections and the installation events tear connections down.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.IO;

using System.Diagnostics;
using log4net;
using System.Reflection;

using SolneDor.IVS.Globals;

using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using SolneDor.IVS.CoreServiceProxies.RPC;

namespace SolneDor.IVS.ImageStreams
{
	/// <summary>
	/// Instances exist only through GetInstance, one per host-and-port key. Their fields are
	/// written by callers under tcpDemuxersLock and by the monitor thread, and the reader thread
	/// reaches back into the instance only through getReceiver.
	/// </summary>
	public class TcpDemux
	{
		private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		/// <summary>
		/// Set by DisposeConnections and at application exit, and cleared by each GetInstance call;
		/// while it is true, the monitor and reader threads return instead of reporting errors.
		/// </summary>
		private static bool exiting = false;		
		/// <summary>
		/// Guards tcpDemuxers and the two static init flags. The monitor thread holds it for a
		/// whole pass, including its one-second sleeps after failures, so GetInstance and the
		/// disconnect handlers wait until that pass ends.
		/// </summary>
		private static object tcpDemuxersLock = new object();
		/// <summary>
		/// Keyed by the host text followed by the port digits, e.g. host "cam" and port 554 give
		/// "cam554".
		/// </summary>
		private static Dictionary<string, TcpDemux> tcpDemuxers = new Dictionary<string, TcpDemux>();
		
		// Hier liegen die Streams die auf TCP Frames warten.
		// Als Key gilt die SessionID
        private Dictionary<ulong, IStreamReceiver> imageStreams = new Dictionary<ulong, IStreamReceiver>();
        /// <summary>
        /// Kept apart from tcpDemuxersLock so the reader thread can look up receivers without
        /// waiting on the monitor thread.
        /// </summary>
        private object _imageStreamsLock = new object();

		// Gets changed when connection is on/off
		private bool initialized = false;
		// Gets changed when user connection object is set to not null (Open connection)
		private bool newdispatchheader = false;
		// On true the DemuxThread gets restarted
		private bool restartDemuxThread = false;
		// Tells if reconnection is in progress
		private bool reconnect = false;
		// Signal that the connfection is broken
		private bool connectionBroken = false;

		// local only
		private Socket VideoDataSocket;
		/// <summary>
		/// Port as requested by the caller; remoteHost holds the host and port actually used after
		/// NatMapping.
		/// </summary>
		private int remotePort;
		/// <summary>
		/// Replaced on every connection attempt with the result of NatMapping.Map, so connect calls
		/// and log messages use the mapped host and port.
		/// </summary>
		private ServerAddress remoteHost;
        /// <summary>
        /// Compared by onInstallationDisconnected to find the demuxers to drop.
        /// </summary>
        private Guid remoteInstallationID = Guid.Empty;

        /// <summary>
        /// Unmapped host as given to GetInstance; it rebuilds the map key and is fed to NatMapping
        /// on every reconnect.
        /// </summary>
        private string tempRemoteHost;
		/// <summary>
		/// Sent by the monitor thread whenever newdispatchheader is set, which happens after each
		/// successful connect and after each GetInstance call; the latest GetInstance call
		/// overwrites it.
		/// </summary>
		private byte[] lastDispatchHeader;

		/// <summary>
		/// Reader thread for the current socket; the monitor aborts it before starting a new one on
		/// reconnect.
		/// </summary>
		private Thread demuxThread;		
		/// <summary>
		/// State of the current reader thread; the monitor sets its restartDemuxThread flag to make
		/// the reader return.
		/// </summary>
		private TcpDemuxThreadClass _tcpDemuxThreadClass;

		/// <summary>
		/// Set true by the monitor in a pass where the connection is up and no failure occurred. No
		/// code in this class resets it, so later GetInstance calls for the same demuxer do not
		/// wait.
		/// </summary>
		private bool tcpPortReady = false;

		// this deteced Socket-ConnectionErrors
		private static Thread tcpMonitorThread;
		/// <summary>
		/// Raised by the monitor thread both for failures and for successful reconnects; the
		/// success case sets ReconnectSuccessfull on the event args.
		/// </summary>
		public event OnConnectionBrokenHandler OnConnectionBroken;
		/// <summary>
		/// Raised only when the monitor thread itself ends with an unexpected exception.
		/// </summary>
		public static event OnConnectionBrokenHandler StaticOnConnectionBroken;

		/// <summary>
		/// Set and cleared together with FirstTcpDemuxinitialized; CheckTcpPort and the exit
		/// handler read it.
		/// </summary>
		static bool AnyTCPDemuxInitialized = false;
		/// <summary>
		/// While false, the next GetInstance starts a fresh monitor thread and registers the exit
		/// handler.
		/// </summary>
		static bool FirstTcpDemuxinitialized = false;

		// this is the only instance that can instanciate an object
		private TcpDemux()
		{
		}

		/// <summary>
		/// Routes both installation-disconnected and installation-removed notifications to the same
		/// cleanup handler, once per process.
		/// </summary>
		static TcpDemux()
		{
            CoreServiceProxies.CoreServiceHelper.OnInstallationDisconnected += new Action<Guid>(onInstallationDisconnected);
            CoreServiceProxies.CoreServiceHelper.OnInstallationRemoved += new Action<Guid>(onInstallationDisconnected);
        }

		// this class implements a singleton pattern for each host/port
        public static TcpDemux GetInstance(byte[] Dispatchheader, string host, int port, Guid installationID)
		{
			// Clears the flag set by DisposeConnections or application exit, so the new monitor
			// and reader threads report errors again.
			exiting = false;
			TcpDemux tcpDemux;

			lock (tcpDemuxersLock)
			{
				string key = host + port.ToString();

				if (false == tcpDemuxers.TryGetValue(key, out tcpDemux))
				{
					// A new demuxer starts uninitialized, so the monitor thread connects it on its
					// next pass.
					tcpDemux = new TcpDemux();
                    tcpDemux.remoteInstallationID = installationID;

					tcpDemux.remotePort = port;
					tcpDemux.tempRemoteHost = host;
                    tcpDemux.remoteHost = new ServerAddress(host, port);
					tcpDemux.initialized = false;
					tcpDemux.restartDemuxThread = true;

					tcpDemuxers.Add(key, tcpDemux);
				}

				// Both new and existing demuxers take the latest header and mark it for sending.
				// An already connected demuxer resends it on the monitor's next pass.
				tcpDemux.lastDispatchHeader = Dispatchheader;
				tcpDemux.newdispatchheader = true;

				// Runs on the very first call, and again after DisposeConnections or after the
				// last demuxer was removed, since both reset this flag.
				if (FirstTcpDemuxinitialized == false)
				{
					Application.ApplicationExit += new EventHandler(Application_ApplicationExit);

					if (tcpMonitorThread != null) // may be running after DisposeConnections;
					{						
						try
						{
							// After DisposeConnections the old monitor thread keeps looping over
							// the now empty map, so it is aborted before a replacement starts.
							tcpMonitorThread.Abort();
						} catch(Exception ex)
						{
							log.Error(ex.Message + ex.StackTrace);
						}
					}
					// Runs as a background thread so it does not keep the process alive. It loops
					// in tcpMonitorThreadFunction until aborted, or until that function returns on
					// an exception.
					tcpMonitorThread = new Thread(new ThreadStart(tcpMonitorThreadFunction));
					tcpMonitorThread.Priority = ThreadPriority.Highest;
					tcpMonitorThread.IsBackground = true;
					tcpMonitorThread.Start();

					FirstTcpDemuxinitialized = true;
					AnyTCPDemuxInitialized = true;
				}
			}

			// wait for a bit;
            int timeout = 0;
			// Polls every 100 ms until the monitor reports the port ready. At 10000 ms, after 100
			// sleeps, it gives up and returns the demuxer anyway, possibly still unconnected. The
			// wait runs outside the lock so the monitor thread can take tcpDemuxersLock meanwhile.
			while (tcpDemux.tcpPortReady == false)
			{
				Thread.Sleep(100);
                timeout = timeout + 100;

                if (timeout == 10000) // 10s
                    break;
			}
			return tcpDemux;
		}

        /// <summary>
        /// Installation was disconnected. Close Sockets
        /// </summary>
        /// <param name="installationID"></param>
		private static void onInstallationDisconnected(Guid installationID)
		{
			// Runs on the thread that raises the core-service event and closes and removes every
			// demuxer of the given installation. Keys are collected first because the dictionary
			// cannot be changed while it is being enumerated.
			lock (tcpDemuxersLock)
			{
				List<string> keysToRemove = new List<string>();
				foreach (TcpDemux tcpDemux in tcpDemuxers.Values)
				{
					if (installationID.Equals(tcpDemux.remoteInstallationID))
					{
						// Rebuilds the key in the same host-plus-port form that GetInstance used.
						keysToRemove.Add(tcpDemux.tempRemoteHost + tcpDemux.remotePort);
					}
				}

				foreach (string key in keysToRemove)
				{
					TcpDemux tcpDemux;
					if(tcpDemuxers.TryGetValue(key, out tcpDemux))
					{
						if (tcpDemux.VideoDataSocket != null)
						{
								if (tcpDemux.VideoDataSocket.Connected || tcpDemux.VideoDataSocket.IsBound == true)
									tcpDemux.VideoDataSocket.Close();
						}
						// Once removed from the map, the monitor no longer visits this demuxer, so
						// it is not reconnected.
						tcpDemuxers.Remove(key);
					}
				}
				// With no demuxers left, the next GetInstance starts a new monitor thread.
				if (tcpDemuxers.Keys.Count == 0)
				{
					AnyTCPDemuxInitialized = false;
					FirstTcpDemuxinitialized = false;
				}
			}
		}

		// this class forces all demuxers to reconnect
		public static void DisposeConnections()
		{
            // Set before taking the lock, so threads that fail on the closing sockets return
            // quietly instead of raising connection-broken events.
            exiting = true;
			lock (tcpDemuxersLock)
			{
				foreach (TcpDemux tcpDemux in tcpDemuxers.Values)
				{
					if (tcpDemux.VideoDataSocket != null)
					{
						if (tcpDemux.VideoDataSocket.Connected || tcpDemux.VideoDataSocket.IsBound == true)
							tcpDemux.VideoDataSocket.Close();
					}						
				}
				// Resetting the flags makes the next GetInstance create fresh demuxers and a new
				// monitor thread; until then the old monitor thread keeps running over the empty
				// map.
				AnyTCPDemuxInitialized = false;
				FirstTcpDemuxinitialized = false;
				tcpDemuxers.Clear();
			}
		}

		// check the tcp port availability
		public static Error CheckTcpPort()
		{
			// Skips the probe while any demuxer has been set up since the last teardown.
			if (AnyTCPDemuxInitialized == true)			
				return Error.OK;
            
			int portToCheck = Configuration.Conf.StreamingPort;

			try
			{
                // Binds to the configured streaming port on every IPv4 interface and closes again.
                // Any failure, such as the port already being in use, is reported as
                // ClientConnectionRefused.
                Socket s = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
				IPEndPoint ep = new IPEndPoint(IPAddress.Any, portToCheck);				
				s.Bind(ep);
				s.Close();
			} catch (Exception ex)
			{
				log.Error("Exception in TcpDemux.CheckPort with port " + portToCheck.ToString() + ": " + ex.Message);
				return new Error(ErrorCode.ClientConnectionRefused);
			}
			return Error.OK;
		}

		/// <summary>
		/// Acts only if a demuxer was set up: it marks exiting so reader threads stop, then aborts
		/// the monitor thread and ignores any abort exception.
		/// </summary>
		static void Application_ApplicationExit(object sender, EventArgs e)
		{
			if (AnyTCPDemuxInitialized == true)
			{
				exiting = true;
				
				if (tcpMonitorThread != null) // may be running after DisposeConnections;
				{
					try
					{
						tcpMonitorThread.Abort();
					} catch
					{
					}
				}
			}
		}

		private void Dispose()
		{
			
		}

		/// <summary>
		/// Registers the receiver for a session, replacing any existing entry for the same ID, so
		/// the last Open wins. Frames for the session reach it from the reader thread through
		/// getReceiver.
		/// </summary>
		public void Open(IStreamReceiver imageStream, ulong sessionId)
		{
			lock (_imageStreamsLock)
			{
				if (imageStreams.ContainsKey(sessionId))
				{
					imageStreams.Remove(sessionId);
				}

				imageStreams.Add(sessionId, imageStream);
			}
		}

		/// <summary>
		/// Removing an unknown ID does nothing. Frames that arrive for a closed session are dropped
		/// in sendFrame because no receiver is found.
		/// </summary>
		public void Close(ulong sessionId)
		{			
			try
			{
				lock (_imageStreamsLock)
				{
					imageStreams.Remove(sessionId);
				}
			} catch (Exception ex)
			{
				log.Error("Exception closing tcp imageStream: " + ex.Message);						
			}
		}

		/// <summary>
		/// Handed to the reader thread as its GetStreamReceiver delegate; returns null for unknown
		/// session IDs.
		/// </summary>
		private IStreamReceiver getReceiver(ulong sessionId)
		{			
			IStreamReceiver imageStream = null;

			lock (_imageStreamsLock)
			{
                imageStreams.TryGetValue(sessionId, out imageStream);
			}

			return imageStream;
		}

        /// <summary>
        /// Resolves the host, connects a blocking TCP socket and returns it, or returns null when
        /// no address is found. A literal IP is used directly; a name goes through DNS. Connect
        /// failures throw to the caller.
        /// </summary>
        private static Socket createSocket(string host, int port, AddressFamily preferredAddressFamily)
        {
            if (log.IsDebugEnabled)
            {
                log.Debug("[TCPDemux.createSocket] " + host + ":" + port);
            }
            IPAddress ipv4address = null;

            if (!IPAddress.TryParse(host, out ipv4address))
            {
                List<IPAddress> addresses = new List<IPAddress>(Dns.GetHostEntry(host).AddressList);

                // Takes the first address of the preferred family, else the first address of any
                // family. For example, with InterNetwork preferred and only IPv6 addresses
                // returned, the first IPv6 address is used.
                ipv4address = addresses.Find(address => address.AddressFamily == preferredAddressFamily);
                if (ipv4address == null && addresses.Count > 0)
                    ipv4address = addresses[0];
            }

            // A null return makes the caller fail on its first access to the socket, which it
            // handles as a failed connection attempt.
            if (ipv4address == null)
            {
                log.Error("[TCPDemux.createSocket] Could not get IPAddress for " + host);
                return null;
            }

            if (log.IsInfoEnabled)
                log.Info("Endpoint to " + ipv4address.ToString());

            // Created with the family of the chosen address, so an IPv6 address gets an IPv6
            // socket.
            Socket socket = new Socket(ipv4address.AddressFamily, SocketType.Stream, ProtocolType.Tcp);
            socket.Blocking = true;

            // override OS connection timeout. C# does not have a timeout property, and the OS sometimes holds unused connections for 60s+
            socket.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.Linger, new LingerOption(false, 0));

            IPEndPoint hostEndPoint = new IPEndPoint(ipv4address, port);
            socket.Connect(hostEndPoint);
            return socket;
        }

		/// <summary>
		/// Runs forever on one background thread, visiting each demuxer once per second under
		/// tcpDemuxersLock. For each demuxer it reconnects when initialized is false, sends a
		/// pending dispatch header, marks the port ready and then checks the socket. Any failure
		/// clears initialized so the next pass reconnects. Exceptions while exiting return
		/// silently; any other escaping exception ends the thread and raises
		/// StaticOnConnectionBroken.
		/// </summary>
		private static void tcpMonitorThreadFunction()
		{
            // Shared by all demuxers in a pass and reset only when a reconnect is attempted. A
            // failure on one demuxer therefore also skips the header send and readiness mark of
            // any following, already connected demuxers in that pass.
            bool skipMain = false;
			try
			{
				while (true)
				{					
					lock (tcpDemuxersLock)
					{
						foreach (TcpDemux tcpDemux in tcpDemuxers.Values)
						{
							// Try to (re)connect
							if (tcpDemux.initialized == false)
							{								
								skipMain = false;

								// Close the dead channel if still open
								try
								{
									if (tcpDemux.VideoDataSocket != null)
									{
										// Closes the previous socket before it is replaced.
										if (tcpDemux.VideoDataSocket.Connected || tcpDemux.VideoDataSocket.IsBound == true)
											tcpDemux.VideoDataSocket.Close();
									}
								} catch(Exception ex)
								{
									log.Error("Exception in TcpDemux.GetInstance while disconnecting : " + ex.Message);
								}

								// open a new channel
								try
								{
                                    try
                                    {
                                        tcpDemux.VideoDataSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                                    }
                                    catch (Exception exceptionV4)
                                    {
                                        log.Warn(String.Format("[TcpDemux.tcpMonitorThreadFunction] Exception opening ip v4 VideoDataSocket: {0}", exceptionV4.Message));
                                        tcpDemux.VideoDataSocket = new Socket(AddressFamily.InterNetworkV6, SocketType.Stream, ProtocolType.Tcp);
                                    }

                                    // The host and port are remapped on each attempt, so a change
                                    // in NatMapping takes effect at the next reconnect.
                                    tcpDemux.remoteHost = NatMapping.Map(tcpDemux.tempRemoteHost, tcpDemux.remotePort);

                                    // this might throw an exception
                                    try
                                    {
                                        // IPv4 is tried first. If connecting throws, the same
                                        // mapped host is retried preferring IPv6, and an exception
                                        // from that retry drops into the outer catch as a failed
                                        // attempt.
                                        tcpDemux.VideoDataSocket = createSocket(tcpDemux.remoteHost.Host, tcpDemux.remoteHost.Port, AddressFamily.InterNetwork);
                                    }
                                    catch (Exception exceptionV4)
                                    {
                                        log.Warn(String.Format("[TcpDemux.tcpMonitorThreadFunction] Exception opening ip v4 VideoDataSocket: {0}", exceptionV4.Message));
                                        tcpDemux.VideoDataSocket = createSocket(tcpDemux.remoteHost.Host, tcpDemux.remoteHost.Port, AddressFamily.InterNetworkV6);
                                    }

                                    // Reads that wait longer than 15000 ms throw, which ends the
                                    // reader thread. The reader then closes the socket, and the
                                    // monitor reconnects on a later pass.
                                    tcpDemux.VideoDataSocket.ReceiveTimeout = 15000;
									
									log.Debug("tcpMonitorThread:Socket Connected to:" + tcpDemux.remoteHost.Host.ToString() + ":" + tcpDemux.remoteHost.Port.ToString());						
									// Clearing the flag re-arms the one-time failure notification
									// for the next outage.
									tcpDemux.connectionBroken = false;
								} catch (Exception ex)
								{
                                    // Failures during shutdown end the monitor thread without
                                    // notifying anyone.
                                    if (exiting)
                                    {
                                        return;
                                    }
									skipMain = true;

									// Consecutive failed attempts are reported to listeners and
									// logged only once, until a connect succeeds and clears
									// connectionBroken.
									if (tcpDemux != null && tcpDemux.OnConnectionBroken != null && !tcpDemux.connectionBroken)
									{
										Utilities.CallDelegate("TcpDemux.tcpMonitorThreadFunction",
												tcpDemux.OnConnectionBroken,
												new object[] { null, new ConnectionBrokenEventArgs(
													"tcpMonitorThread: Error while trying to connect to " + tcpDemux.remoteHost.Host + ":" + tcpDemux.remoteHost.Port) });
									}
									
									if (!tcpDemux.connectionBroken)
									{
										tcpDemux.connectionBroken = true;
										log.Error("[TcpDemux.tcpMonitorThreadFunction] Exception at " + ex.Source + ": " + ex.Message);
									}

									// Waits one second, still holding tcpDemuxersLock, before the
									// next demuxer is visited.
									Thread.Sleep(1000);
								}

								// stop the reading thread if still active
								try
								{
									// The old reader thread is aborted only after a new socket
									// exists. If the abort throws, no new reader starts and the
									// demuxer stays uninitialized for another attempt.
									if (skipMain == false)
									{
										if (tcpDemux.demuxThread != null)
											tcpDemux.demuxThread.Abort();
									}
								}  catch (Exception ex)
								{
									log.Error("tcpMonitorThread exception while demuxThread.Abort(): " + ex.Message);								
									skipMain = true;
								}

								// start a new demux thread
								try
								{
									if (skipMain == false)
									{
										// The flag is cleared before it is copied into the new
										// reader's state, so the new reader does not return at
										// once.
										tcpDemux.restartDemuxThread = false;
										
										tcpDemux._tcpDemuxThreadClass = new TcpDemuxThreadClass(tcpDemux.VideoDataSocket);
										// Gives the reader a lookup into this demuxer's session
										// map, read under _imageStreamsLock.
										tcpDemux._tcpDemuxThreadClass.GetStreamReceiver = tcpDemux.getReceiver;
										tcpDemux._tcpDemuxThreadClass.restartDemuxThread = tcpDemux.restartDemuxThread;
										tcpDemux._tcpDemuxThreadClass.restartDemuxThread = tcpDemux.restartDemuxThread;

										// Each reconnect gets a new TcpDemuxThreadClass and
										// thread, so no parser state from the old connection
										// carries over.
										tcpDemux.demuxThread = new Thread(new ThreadStart(tcpDemux._tcpDemuxThreadClass.ReadStreamingData));
										tcpDemux.demuxThread.Priority = ThreadPriority.Highest;
										tcpDemux.demuxThread.IsBackground = true;
										tcpDemux.demuxThread.Start();
									}
								} catch(Exception ex)
								{
                                    if (exiting)
                                    {
                                        return;
                                    }
									skipMain = true;
									log.Error("tcpMonitorThread exception: " + ex.Message);
								}
								
								// only mark complete when no exception was catched
								if (skipMain == false)
								{
									// Setting newdispatchheader makes the header go out on the new
									// connection in the continuous step below, within this same
									// pass.
									tcpDemux.initialized = true;									
									tcpDemux.reconnect = false;
									tcpDemux.newdispatchheader = true;									

									// send a connected event
									if (tcpDemux != null && tcpDemux.OnConnectionBroken != null)
									{
										// Success is reported through the same event with
										// ReconnectSuccessfull set, after every successful connect
										// including the first.
										ConnectionBrokenEventArgs eventArgs = new ConnectionBrokenEventArgs(
											"tcpMonitorThread: (Re)Connect to " + tcpDemux.remoteHost.Host + ":" + tcpDemux.remoteHost.Port + " successfull");
										eventArgs.ReconnectSuccessfull = true;

										Utilities.CallDelegate("TcpDemux.tcpMonitorThreadFunction",
											tcpDemux.OnConnectionBroken, new object[] { null, eventArgs });
									}
								}
							} // connection

							// continious job: check if dispatch header is not sent and sockets are ok
							try
							{
								if (skipMain == false)
								{
									// The header is sent only on a live connection that is not
									// waiting to reconnect. If sending fails, newdispatchheader
									// stays set, so the next connection sends it again.
									if (tcpDemux.newdispatchheader == true && tcpDemux.initialized == true && tcpDemux.reconnect == false)
									{
										tcpDemux.VideoDataSocket.Send(tcpDemux.lastDispatchHeader);
										tcpDemux.newdispatchheader = false;
									}

									// Reached when no failure has been seen in this pass, which
									// releases callers waiting in GetInstance.
									tcpDemux.tcpPortReady = true;
								}									
							} catch (Exception ex)
							{
                                if (exiting)
                                {
                                    return;
                                }
								// Unlike the other notifications, this handler is invoked
								// directly. An exception from it escapes to the outer catch and
								// ends the monitor thread.
								if (tcpDemux.OnConnectionBroken != null)
									tcpDemux.OnConnectionBroken(null, new ConnectionBrokenEventArgs("tcpMonitorThread: Error while sending dispatchheader"));

								log.Error("tcpMonitorThread exception while sending DispatchHeader: " + ex.Message);

								// Flags both this demuxer and the running reader to stop, then
								// clears initialized so the next pass reconnects and aborts the
								// old reader.
								tcpDemux.restartDemuxThread = true;
								if (tcpDemux._tcpDemuxThreadClass != null)
									tcpDemux._tcpDemuxThreadClass.restartDemuxThread = true;

								tcpDemux.initialized = false;
								tcpDemux.reconnect = true;

								Thread.Sleep(1000);
							}								
							
							// check wheter socket was closed
							try
							{
								// Checks run in order: the socket reference is gone, the socket
								// reports disconnected, a Poll finds an error, a Poll finds it not
								// writable. Each Poll waits up to 1000 microseconds, and the first
								// failing check triggers the reconnect path.
								if (tcpDemux.initialized == true)
								{
									// Only the bookkeeping is reset here; no event is raised for a
									// missing socket.
									if (tcpDemux.VideoDataSocket == null)
									{
										tcpDemux.initialized = false;
										if (tcpDemux._tcpDemuxThreadClass != null)
											tcpDemux._tcpDemuxThreadClass.restartDemuxThread = true;

										tcpDemux.restartDemuxThread = true;
										tcpDemux.reconnect = true;
									}
									else if (tcpDemux.VideoDataSocket.Connected == false)
									{
										log.Error("tcpMonitorThread: Socket is disconnected");

										try
										{
											if (tcpDemux.OnConnectionBroken != null)
												tcpDemux.OnConnectionBroken(null, new ConnectionBrokenEventArgs("tcpMonitorThread: Socket is disconnected, trying to reconnect..."));
										} catch (Exception ex)
										{
											log.Error(" Error Signaling ConnectionBroken, Continue anyway and reset Connection: " + ex.Message + ex.StackTrace);
										}

										tcpDemux.restartDemuxThread = true;
										if (tcpDemux._tcpDemuxThreadClass != null)
											tcpDemux._tcpDemuxThreadClass.restartDemuxThread = true;

										tcpDemux.initialized = false;
										tcpDemux.reconnect = true;

										Thread.Sleep(1000);
									}
									else if (tcpDemux.VideoDataSocket.Poll(1000, SelectMode.SelectError) == true)
									{
										log.Error("tcpMonitorThread polling Socket for error was positive");
										try
										{
											if (tcpDemux.OnConnectionBroken != null)
												tcpDemux.OnConnectionBroken(null, new ConnectionBrokenEventArgs("tcpMonitorThread detected a connection error, trying to reconnect..."));
										} catch (Exception ex)
										{
											log.Error(" Error Signaling ConnectionBroken, Continue anyway and reset Connection: " + ex.Message + ex.StackTrace);
										}

										tcpDemux.restartDemuxThread = true;
										if (tcpDemux._tcpDemuxThreadClass != null)
											tcpDemux._tcpDemuxThreadClass.restartDemuxThread = true;

										tcpDemux.initialized = false;
										tcpDemux.reconnect = true;

										Thread.Sleep(1000);
									}
									else if (tcpDemux.VideoDataSocket.Poll(1000, SelectMode.SelectWrite) == false)
									{
										log.Error("tcpMonitorThread polling Socket for Write-Status was negative");
										try
										{
											if (tcpDemux.OnConnectionBroken != null)
												tcpDemux.OnConnectionBroken(null, new ConnectionBrokenEventArgs("tcpMonitorThread: Socket.Write status negative, trying to reconnect..."));
										} catch (Exception ex)
										{
											log.Error(" Error Signaling ConnectionBroken, Continue anyway and reset Connection: " + ex.Message + ex.StackTrace);										 
										}
										
										tcpDemux.restartDemuxThread = true;
										if (tcpDemux._tcpDemuxThreadClass != null)
											tcpDemux._tcpDemuxThreadClass.restartDemuxThread = true;

										tcpDemux.initialized = false;
										tcpDemux.reconnect = true;

										Thread.Sleep(1000);
									}
								}
							} 
							catch (Exception ex)
							{
                                if (exiting)
                                {
                                    return;
                                }
								// Any exception while checking leads here, such as
								// ObjectDisposedException from polling a socket closed elsewhere.
								// It resets the demuxer for reconnection, and the running reader
								// is aborted on the next reconnect.
								tcpDemux.restartDemuxThread = true;

								tcpDemux.initialized = false;
								tcpDemux.reconnect = true;
								
								log.Error("Error in tcpMonitorThread, trying to reconnect ", ex);								

								if (tcpDemux != null && tcpDemux.OnConnectionBroken != null)
								{
									Utilities.CallDelegate("TcpDemux.tcpMonitorThreadFunction",
										tcpDemux.OnConnectionBroken, new object[] { null, new ConnectionBrokenEventArgs(
											"tcpMonitorThread: Error while Monitoring Connection, trying to reconnect...") });
								}
								Thread.Sleep(1000);
							}

						} // for each demuxer
					}

					// This sleep between passes runs outside the lock, giving GetInstance and the
					// disconnect handlers a chance to run.
					Thread.Sleep(1000);
				} // while
			} catch (Exception ex)
			{
                if (exiting)
                {
                    return;
                }
				// The loop has ended for good. No new monitor thread starts until
				// FirstTcpDemuxinitialized is reset.
				log.Error("tcpMonitorThread ended unsucpected", ex);
				if (StaticOnConnectionBroken != null)
				{
					Utilities.CallDelegate("TcpDemux.tcpMonitorThreadFunction",
						StaticOnConnectionBroken, new object[] { null, new ConnectionBrokenEventArgs(
							"tcpMonitorThread: Fatal error in tcpMonitorThread") });					
				}
			}
		} // End of tcpMonitorThreadFunction

		// here all the client connections are demultiplexed
		//*****************************************************
		//***************Thread Class de-multiplexing TCP channel
		class TcpDemuxThreadClass
		{
			/// <summary>
			/// A header is SYNC_SIZE magic bytes plus HEADER_PART_SIZE field bytes: session ID at
			/// offsets 4 to 11, medium at 12 to 15 and frame size at 16 to 19.
			/// </summary>
			const int SYNC_SIZE = 4;
			const int HEADER_PART_SIZE = 20;
			const int HEADER_SIZE = 24;
            /// <summary>
            /// Upper bound on one frame body; larger declared sizes are cut to this value.
            /// </summary>
            const int MAX_DATA_SIZE = 5000000;

			private Socket dataSocket;
			private NetworkStream netStream;						

            /// <summary>
            /// Opened with ownership of the socket, so closing it in freeResources also closes the
            /// socket.
            /// </summary>
            private NetworkStream dummyNetWriteStream;

			private BufferedStream dataStream;

			/// <summary>
			/// Written by the monitor thread and read after each state step and after an exception;
			/// when set, the reader returns quietly.
			/// </summary>
			internal bool restartDemuxThread;
		
			/// <summary>
			/// ReadHeader expects an aligned 24-byte header; Synchronize slides through the stream
			/// byte by byte looking for the magic; ReadHeaderPart then reads the 20 bytes after a
			/// found magic; ReadFrame reads the body.
			/// </summary>
			private enum States
			{
				Synchronize,				
				ReadHeaderPart,
				ReadHeader,
				ReadFrame
			}

			private States state;			
			/// <summary>
			/// Sliding four-byte window used by synchronize; each new byte enters at the last
			/// position.
			/// </summary>
			private byte[] sync = new Byte[SYNC_SIZE];
			private byte[] headerBuffer = new Byte[HEADER_SIZE];
			private int frameSize;
			/// <summary>
			/// Counts bytes read so far in the current header, header part or frame; initStateData
			/// resets it to 0 between them.
			/// </summary>
			private int frameOffset;
			private ulong sessionID;
			private ulong tempSessionID;
			private long consecutiveSessionIDs;			
			private byte[] frameBytes;

			internal DateTime LastPingReceived = DateTime.Now;

			/// <summary>
			/// Bound to the owning demuxer's getReceiver. freeResources sets it to null, after
			/// which sendFrame logs and drops frames.
			/// </summary>
			internal SolneDor.IVS.Globals.Func<ulong, IStreamReceiver> GetStreamReceiver = null;

			// intial
			internal TcpDemuxThreadClass(Socket dataSocket)
			{
				// only in single case
				if (this.dataSocket != null)
				{
					freeResources();					
				}
				this.dataSocket = dataSocket;
			}
			
			// On class function to demux read tcp frames from fow
			// If a tcp-frame is complete the referenced ImageStream is inquired to demux and enqueue the frame
			internal void ReadStreamingData()
			{				
                // Sets a 1 MB receive buffer, wraps the socket in a read stream with a 1 MB buffer
                // and runs the parse loop. When stopping is requested, resources are freed whether
                // the loop ended or threw; any other exception is logged and also frees them.
                try
                {
                    // improve buffer size;
                    this.dataSocket.ReceiveBufferSize = 1024 * 1024;

                    dummyNetWriteStream = new NetworkStream(dataSocket, FileAccess.Write, true);
                    // The read stream does not own the socket; only dummyNetWriteStream does, so
                    // the socket's lifetime follows that stream.
                    netStream = new NetworkStream(this.dataSocket, FileAccess.Read, false);

                    // Get a Network BufferedStream to client socket
                    dataStream = new BufferedStream(netStream, 1024 * 1024);

                    readStreamingData();
					
                    // If the loop ended because the socket disconnected without a stop request,
                    // nothing is freed here, and the monitor's disconnect check handles
                    // reconnecting.
                    if (TcpDemux.exiting == true || restartDemuxThread == true)
                    {
                        log.Debug("TcpDemuxThread exit");
                        freeResources();
                        return;
                    }
                }
                catch (Exception ex)
                {
					// Exceptions caused by shutdown or a requested restart are expected and only
					// logged at debug level.
					if (TcpDemux.exiting == true || restartDemuxThread == true)
					{
						log.Debug("TcpDemuxThread exit");
						freeResources();
						return;
					}
					
					log.Error("TcpDemuxThread exception: " + ex.Message + ex.StackTrace);

					freeResources();
				}
			}

			private void freeResources()
			{
                try
                {
                    if (dummyNetWriteStream != null)
                    {
                        dummyNetWriteStream.Close();
                        dummyNetWriteStream = null;
                    }
                }
                catch (Exception ex)
                {
                    log.Error("TcpDemuxThread close dummyNetWriteStream: Exception: " + ex.Message);
                }

                this.dataSocket = null;
				
				this.GetStreamReceiver = null;
			}

			private void readStreamingData()
            {
				// initialize
				initStateData();
				// Starts in ReadHeader on the assumption that the connection begins with a header;
				// a wrong magic switches to Synchronize.
				state = States.ReadHeader;
				// Each iteration runs one state step, and each step does at most one Read. The
				// loop stops when the socket reports disconnected, when a stop request is seen
				// after a step, or when a step throws.
				while (this.dataSocket.Connected)
				{
					switch (state)
					{
						case States.Synchronize:
						synchronize();
						break;
						case States.ReadHeaderPart:
						readHeaderPart();
						break;
						case States.ReadHeader:
						readHeader();
						break;
						case States.ReadFrame:
						readFrame();
						break;
						default:
						state = States.Synchronize;
						break;
					}
                    
                    if(TcpDemux.exiting == true || restartDemuxThread == true)
                    {
                        return;
                    }
				}		
			}

			/// <summary>
			/// headerBuffer is not cleared here, which is why readHeader and readHeaderPart can
			/// still read the header fields after calling this.
			/// </summary>
			void initStateData()
			{				
				frameSize = 0;
				frameOffset = 0;
				sessionID = 0;				
				// reset sync
				for (int i = 0; i < SYNC_SIZE; i++)
				{
					sync[i] = 0;
				}
			}

			void synchronize()
			{
				// Reads one byte into the last slot of the window, then tests all four bytes as an
				// int.
				int bytesRead = dataStream.Read(sync, SYNC_SIZE - 1, 1);
                if (exiting)
                {
                    return;
                }

				if (0 == bytesRead)
				{
					throw new EndOfStreamException();
				}

				// This signed constant is the same 32-bit value as the unsigned magic 3669678778
				// tested in readHeader (3669678778 − 4294967296 = −625288518), so both paths look
				// for the same four bytes.
				if (Utilities.GetInt4(sync, 0) == -625288518)
					// Informations from Recorder								
				{						
					// Resets frameOffset to 0 for the header-part read. The matched magic is not
					// copied into headerBuffer, whose first four bytes are not read afterwards.
					initStateData();
					state = States.ReadHeaderPart;
				}
				else
				{					
					// On no match the window shifts left by one: bytes [a,b,c,d] become [b,c,d,d],
					// and the next read overwrites the last slot.
					for (int i = 0; i < SYNC_SIZE - 1; i++)
					{
						sync[i] = sync[i + 1];
					}
				}			
			}

			// only headerpart as estimation: Integer and Long parts
			void readHeaderPart()
			{				
				// The 20 bytes go behind the magic, so the fields sit at the same offsets as in a
				// full header.
				int bytesRead = dataStream.Read(headerBuffer, SYNC_SIZE + frameOffset, HEADER_PART_SIZE - frameOffset);
                if (exiting)
                {
                    return;
                }

				if (0 == bytesRead)
				{
					throw new EndOfStreamException();
				}

				// Partial reads accumulate: reads of 12 and then 8 bytes take frameOffset to 12,
				// then 20, and only then are the fields parsed.
				frameOffset += bytesRead;
				if (frameOffset == HEADER_PART_SIZE)
				{
					// Resets frameOffset to 0 for the frame body; headerBuffer keeps the fields
					// parsed next.
					initStateData();

					sessionID = Utils.ToUlong(headerBuffer[4], headerBuffer[5], headerBuffer[6], headerBuffer[7],
											headerBuffer[8], headerBuffer[9], headerBuffer[10], headerBuffer[11]);
					frameSize = Utilities.GetInt4(headerBuffer, 16);
                    // video codec is (now) sent in the same byte array even though the size goes separate, don't use it here
					int medium = Utilities.GetInt4(headerBuffer, 12);

					//check for streamingpings: the declared size of the frame is 0
					if (frameSize <= 0 || medium == -1)
					{
						// A ping carries no body, so the next bytes must be an aligned header.
						log.Debug("TcpDemux: Ping received");

						LastPingReceived = DateTime.Now;
						
						//set the state back to get new headers
						state = States.ReadHeader;
						return;
					}

					// A declared size of 6,000,000 bytes reads only 5,000,000. The remaining
					// 1,000,000 are then read as header bytes, and unless they happen to start
					// with the magic, the reader falls back to Synchronize.
					if (frameSize > MAX_DATA_SIZE)
						frameSize = MAX_DATA_SIZE;

					// A new array per frame, because the array itself is enqueued to the receiver
					// and must not be reused.
					frameBytes = new Byte[frameSize];
					state = States.ReadFrame;
				}
			}

			void readHeader()
			{				
				// Fills headerBuffer from offset 0 across as many reads as needed, then checks the
				// magic before parsing the same fields as readHeaderPart.
				int bytesRead = dataStream.Read(headerBuffer, frameOffset, HEADER_SIZE - frameOffset);
                if (exiting)
                {
                    return;
                }

				if (0 == bytesRead)
				{
					throw new EndOfStreamException();
				}

				frameOffset += bytesRead;
				if (HEADER_SIZE == frameOffset)
				{					
					uint magic = (uint)Utilities.GetInt4(headerBuffer, 0);
					if (magic != 3669678778u)
					{
						// On a wrong magic the 24 bytes are discarded and Synchronize starts at
						// the next unread byte, so a magic inside those 24 bytes is skipped over.
						initStateData();
                        state = States.Synchronize;
						return;
					}
					
					initStateData();

					sessionID = Utils.ToUlong(headerBuffer[4], headerBuffer[5], headerBuffer[6], headerBuffer[7],
											headerBuffer[8], headerBuffer[9], headerBuffer[10], headerBuffer[11]);
					frameSize = Utilities.GetInt4(headerBuffer, 16);
                    // video codec is (now) sent in the same byte array even though the size goes separate, don't use it here
					int medium = Utilities.GetInt4(headerBuffer, 12);

					//check for streamingpings: the declared size of the frame is 0
					if (frameSize <= 0 || medium == -1)
					{
						// As in readHeaderPart, a zero or negative size or a medium of -1 marks a
						// body-less ping.
						log.Debug("TcpDemux: Ping received");
						
						LastPingReceived = DateTime.Now;

						//set the state back to get new headers
						state = States.ReadHeader;
						return;
					}

					if (frameSize > MAX_DATA_SIZE)
						frameSize = MAX_DATA_SIZE;

					frameBytes = new Byte[frameSize];
					state = States.ReadFrame;
				}
			}

			void readFrame()
			{				
				// Reads at most the bytes still missing from the frame, so the next header is
				// never consumed into the body.
				int bytesRead = dataStream.Read(frameBytes, frameOffset, frameSize - frameOffset);
                if (exiting)
                {
                    return;
                }

				if (0 == bytesRead)
				{
					throw new EndOfStreamException();
				}

				frameOffset += bytesRead;
				// Once the body is complete it is passed on, and the reader expects the next
				// header right after it.
				if (frameOffset == frameSize)
				{
					sendFrame();

					initStateData();
					state = States.ReadHeader;
				}
			}

			/// <summary>
			/// Looks up the receiver for the frame's session ID and enqueues the frame; frames for
			/// unknown sessions are dropped silently.
			/// </summary>
			void sendFrame()
			{
				if (GetStreamReceiver == null)
				{
                    log.ErrorFormat("[tcpDemuxThreadClass.sendFrame] No GetStreamReceiver delegate");
					return;
				}
				
				IStreamReceiver tcpImageStreamPlayer = GetStreamReceiver(sessionID);
                // image stream may not be there if opencameraasync got timeout while connecting, most of the time its no
                // error but just timing
                if (tcpImageStreamPlayer == null)
                    return;

				// The limit is 65 queued frames, or 98 once the receiver has seen any audio frame.
				int maxQueueDepth = 65; // could be anything but session with audio is bigger...

				if (tcpImageStreamPlayer.AnyAudioFrameReceived == true)
					maxQueueDepth += 33; // in case we need a lot of audio						

				// Flush image stream out of hand
				if (tcpImageStreamPlayer.InputQueue.Count >= maxQueueDepth)
				{
                    tcpImageStreamPlayer.InputQueue.Clear();
                    tcpImageStreamPlayer.InputQueue.TrimToSize();
					// prepare to logoff
					tcpImageStreamPlayer.WaitForNextFullFrame = true;
					log.Error("TcpDemux: too many segments in input queue. Max Queue Length: " + maxQueueDepth + " Session: " + sessionID + " Queue cleared.");
				}
                // Otherwise queue frame
				tcpImageStreamPlayer.InputQueue.Enqueue(frameBytes);
				// Signals DataAvailable after each enqueue so the consumer wakes up.
				tcpImageStreamPlayer.DataAvailable.Set();				
			}

		} // class
    }
}
