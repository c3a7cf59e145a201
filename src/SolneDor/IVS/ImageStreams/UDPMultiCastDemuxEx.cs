/*
 * Routes multicast image sessions by keeping, in static tables shared by the single instance, each
 * session ID's receiver, port and group address. Open registers a session, takes the shared reader
 * for its port (created on first use), and joins the group only if no other session already holds
 * that address and port. Close reverses this. It drops the group only when it was the last session
 * using that address and port, and it must remove the membership before the port entry. Also
 * defines event data for a broken connection and a holder that pairs a receiver with a server
 * address and a running flag.
 */
using System;
using System.Net;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Diagnostics;
using System.Linq;
using System.Timers;
using System.Windows.Forms;
using log4net;
using Timer = System.Timers.Timer;

namespace SolneDor.IVS.ImageStreams
{
    /// <summary>
    /// All tables are keyed by session ID except the reader table, which is keyed by port.
    /// </summary>
    class UdpMulticastDemuxEx : IUdpDemux
    {
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        /// <summary>
        /// The only instance, created lazily in GetInstance under lockObject.
        /// </summary>
        private static UdpMulticastDemuxEx me = null;
        /// <summary>
        /// Maps a session ID to its group address string; read together with multicastPorts to find
        /// sessions sharing an address and port.
        /// </summary>
        internal static Hashtable multicastMemberships = new Hashtable();
        internal static Hashtable multicastPorts = new Hashtable();
        internal static Hashtable imageStreams = new Hashtable();
        /// <summary>
        /// Maps a port to its MulticastUDPReader, so several sessions on one port share one reader
        /// and its socket.
        /// </summary>
        internal static Hashtable multicastUDPReaders = new Hashtable();
        private static readonly object lockObject = new object();
        /// <summary>
        /// Guards the join and drop bookkeeping; lockObject only guards creating the singleton.
        /// </summary>
        private static readonly object multiCastLockObject = new object();

        private UdpMulticastDemuxEx()
        {

        }

        /// <summary>
        /// The exit handler is registered inside the null check, so it is added once.
        /// </summary>
        public static UdpMulticastDemuxEx GetInstance()
        {
            lock (lockObject)
            {
                if (me == null)
                {
                    me = new UdpMulticastDemuxEx();
                    Application.ApplicationExit += Application_ApplicationExit;
                }
            }
            return me;
        }

        private void Dispose()
        {
        }

        private static void Application_ApplicationExit(object sender, EventArgs e)
        {
            if (me != null)
            {
                me.Dispose();
            }
        }


        public void SetRunning(bool state, ulong sessionId)
        {
        }

        /// <summary>
        /// True only when the ID is not registered yet, meaning it is free for Open.
        /// </summary>
        public bool IsSessionIDValid(ulong sessionId)
        {
            return !imageStreams.ContainsKey(sessionId);
        }

        public bool Open(IStreamReceiver imageStream, ulong sessionID)
        {
            // Reopening an existing ID closes it first, so the Add below does not throw on a
            // duplicate key.
            if (imageStreams.ContainsKey(sessionID))
            {
                Close(sessionID);
            }

            imageStreams.Add(sessionID, imageStream);

            lock (multiCastLockObject)
            {
                if (multicastPorts.ContainsKey(sessionID))
                {
                    // A port left from an earlier open of this ID is replaced; a different port is
                    // only logged.
                    int oldPort = (int)multicastPorts[sessionID];
                    multicastPorts.Remove(sessionID);
                    if (oldPort != imageStream.Multicast.Port)
                    {
                        log.Error("MulticastPort for SessionID " + sessionID.ToString() + " changed unexpected");
                    }
                    multicastPorts.ContainsValue(oldPort);
                }
                multicastPorts.Add(sessionID, imageStream.Multicast.Port);
                MulticastUDPReader udpReader = GetUdpReaderInstance(imageStream.Multicast.Port);
                // A group is joined only once per address and port; later sessions on the same address
                // and port reuse that membership, and a repeated join on the same socket could fail.
                if (!IsGroupJoinedOnPort(imageStream.Multicast.Address, imageStream.Multicast.Port, sessionID))
                {
                    udpReader.udpClient.JoinMulticastGroup(IPAddress.Parse(imageStream.Multicast.Address));
                }
                multicastMemberships.Add(sessionID, imageStream.Multicast.Address);
            }
            return true;
        }

        /// <summary>
        /// Exceptions are logged, not rethrown; if one occurs inside the lock, the stream entry is
        /// not removed.
        /// </summary>
        public void Close(ulong sessionId)
        {
            try
            {
                lock (multiCastLockObject)
                {
                    // Must run before the port entry is removed, because it reads this session's
                    // port from multicastPorts.
                    RemoveMulticastMembership(sessionId);
                    if (multicastPorts.ContainsKey(sessionId))
                    {
                        int port = (int)multicastPorts[sessionId];
                        multicastPorts.Remove(sessionId);
                    }
                }
                imageStreams.Remove(sessionId);
            }
            catch (Exception ex)
            {
                log.Error("Exception closing imageStream: " + ex.Message);
            }
            log.Debug("remaining imageStreams: " + imageStreams.Count);
        }

        /// <summary>
        /// Callers hold multiCastLockObject, so two sessions cannot create two readers for one
        /// port.
        /// </summary>
        private MulticastUDPReader GetUdpReaderInstance(int port)
        {
            if (multicastUDPReaders.ContainsKey(port))
            {
                return (MulticastUDPReader)multicastUDPReaders[port];
            }

            else
            {
                MulticastUDPReader newReader = new MulticastUDPReader(port);
                multicastUDPReaders.Add(port, newReader);
                return newReader;
            }
        }

        /// <summary>
        /// Disposes and forgets a port's reader; does nothing when the port has none.
        /// </summary>
        private void CloseUdpReaderInstance(int port)
        {
            if (multicastUDPReaders.ContainsKey(port))
            {
                MulticastUDPReader udpReader = (MulticastUDPReader)multicastUDPReaders[port];
                udpReader.Dispose();
                multicastUDPReaders.Remove(port);
            }
        }

        /// <summary>
        /// Scans every membership. Addresses are compared as strings, so two spellings of one IP
        /// count as different groups.
        /// </summary>
        private static bool IsGroupJoinedOnPort(string address, int port, ulong excludeSessionID)
        {
            foreach (DictionaryEntry entry in multicastMemberships)
            {
                ulong otherID = (ulong)entry.Key;
                if (otherID != excludeSessionID && address.Equals(entry.Value)
                    && multicastPorts.ContainsKey(otherID) && (int)multicastPorts[otherID] == port)
                {
                    return true;
                }
            }
            return false;
        }

        private void RemoveMulticastMembership(ulong sessionID)
        {
            if (multicastMemberships.ContainsKey(sessionID))
            {
                string membership = (string)multicastMemberships[sessionID];
                multicastMemberships.Remove(sessionID);
                // The group is dropped only when no other session still maps to the same address and port,
                // keeping shared subscriptions alive for the remaining sessions.
                if (!IsGroupJoinedOnPort(membership, (int)multicastPorts[sessionID], sessionID))
                {
                    int port = (int)multicastPorts[sessionID];
                    MulticastUDPReader udpReader = (MulticastUDPReader)multicastUDPReaders[port];
                    // The Hashtable indexer yields null when no reader exists for the port.
                    if (udpReader != null)
                    {
                        udpReader.udpClient.DropMulticastGroup(IPAddress.Parse(membership));
                    }
                }
            }
            else
            {
                log.Error("UDPMultiDemux.RemoveMulticastMembership: No such SessionID in MulticastMemberships");
            }
        }
    }

    /// <summary>
    /// Event data for a broken connection; the message defaults to an empty string.
    /// </summary>
    public class ConnectionBrokenEventArgs : EventArgs
    {
        public string SolneDorMessage = "";
        public bool ReconnectSuccessfull;

        public ConnectionBrokenEventArgs()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ConnectionBrokenEventArgs"/> class.
        /// </summary>
        /// <param name="message">A description for the connection broken event.</param>
        public ConnectionBrokenEventArgs(string message)
        {
            SolneDorMessage = message;
        }
    }

    /// <summary>
    /// Bundles a receiver with its server address and a running flag.
    /// </summary>
    class MulticastSessionEx
    {
        public IStreamReceiver ImageStream;
        /// <summary>
        /// Read from the receiver on each access rather than stored.
        /// </summary>
        public ulong SessionID { get { return ImageStream.SessionID; } }
        public SolneDor.IVS.Globals.ServerAddress ServerAddress;
        public bool Running;

        public MulticastSessionEx(IStreamReceiver imageStream, SolneDor.IVS.Globals.ServerAddress serverAddress, bool running)
        {
            ImageStream = imageStream;
            ServerAddress = serverAddress;
            Running = running;
        }
    }
}
