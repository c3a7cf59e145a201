// Stand-in core server, camera side: the content-stream sockets. It replaces the streaming part
// of a camera service: a client opens one socket per server, sends a 64-byte dispatcher header
// (protocol 1, session id at 13..20, client id at 21..28) for each stream it registers on it, and
// receives frames with a 24-byte header (DA BA DA BA, u64 session id, i32 medium, i32 size) plus
// pings. The client sends only its latest header (again after a reconnect), so a socket serves
// every session of the client that registered it, not only the sessions named in its headers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Threading;

namespace SolneDor.IVS.CoreServer
{
    /// <summary> The stream sockets of one server, by the session and client ids registered on them. </summary>
    internal class CameraStreamRegistry
    {
        internal readonly object Lock = new object();
        internal readonly Dictionary<ulong, CameraStreams> BySession = new Dictionary<ulong, CameraStreams>();
        internal readonly Dictionary<ulong, CameraStreams> ByClient = new Dictionary<ulong, CameraStreams>();
        internal readonly List<CameraStreams> All = new List<CameraStreams>();
        internal Timer PingTimer;
    }

    internal class CameraStreams
    {
        public const int DispatcherHeaderSize = 64;
        public const int FrameHeaderSize = 24;
        public const int FramePrefixSize = 20;
        /// <summary> Pings go out more often than the client's 15 s read timeout. </summary>
        public const int PingInterval = 5000;

        private readonly CameraStreamRegistry registry;
        private readonly Socket socket;
        private readonly NetworkStream stream;
        private readonly object writeLock = new object();
        private readonly List<ulong> sessions = new List<ulong>();
        private volatile bool closed = false;

        private CameraStreams(CameraStreamRegistry registry, Socket socket)
        {
            this.registry = registry;
            this.socket = socket;
            this.stream = new NetworkStream(socket, true);
        }

        /// <summary>
        /// Serves one stream socket whose first dispatcher header (for firstSessionID) has been
        /// read already; returns when the client closes it. Every further 64-byte header on it
        /// registers one more session.
        /// </summary>
        public static void Serve(CameraStreamRegistry registry, Socket socket, ulong firstSessionID, ulong clientID)
        {
            CameraStreams s = new CameraStreams(registry, socket);
            lock (registry.Lock)
            {
                registry.All.Add(s);
                if (registry.PingTimer == null)
                    registry.PingTimer = new Timer(ping, registry, PingInterval, PingInterval);
            }
            try
            {
                s.register(firstSessionID, clientID);
                byte[] header = new byte[DispatcherHeaderSize];
                while (readFull(s.stream, header))
                {
                    s.register(header);
                }
            }
            catch (Exception)
            {
                // A lost or misbehaving client ends only its own socket.
            }
            finally
            {
                s.close();
            }
        }

        private static bool readFull(Stream stream, byte[] buffer)
        {
            int pos = 0;
            while (pos < buffer.Length)
            {
                int n = stream.Read(buffer, pos, buffer.Length - pos);
                if (n <= 0) return false;
                pos += n;
            }
            return true;
        }

        private void register(byte[] header)
        {
            if (header[0] != 0xDA || header[1] != 0xDA || header[2] != 0xBA || header[3] != 0xBA)
                throw new IOException("bad dispatcher header on a stream socket");
            register((ulong)ReadInt(header, 13, 8), (ulong)ReadInt(header, 21, 8));
        }

        private void register(ulong sessionID, ulong clientID)
        {
            lock (registry.Lock)
            {
                registry.BySession[sessionID] = this;
                registry.ByClient[clientID] = this;
                if (!sessions.Contains(sessionID)) sessions.Add(sessionID);
                Monitor.PulseAll(registry.Lock);
            }
        }

        /// <summary>
        /// The socket a session registered on, else its client's, waiting up to timeoutMs for the
        /// client's header, which may come after the control request that needs it; null when
        /// none came.
        /// </summary>
        public static CameraStreams Find(CameraStreamRegistry registry, ulong sessionID, ulong clientID, int timeoutMs)
        {
            DateTime until = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            lock (registry.Lock)
            {
                CameraStreams s;
                while (!registry.BySession.TryGetValue(sessionID, out s) && !registry.ByClient.TryGetValue(clientID, out s))
                {
                    int left = (int)(until - DateTime.UtcNow).TotalMilliseconds;
                    if (left <= 0) return null;
                    Monitor.Wait(registry.Lock, left);
                }
                return s;
            }
        }

        /// <summary> Forgets a session (CloseContentStream); the socket stays for the others. </summary>
        public static void Forget(CameraStreamRegistry registry, ulong sessionID)
        {
            lock (registry.Lock)
            {
                CameraStreams s;
                if (registry.BySession.TryGetValue(sessionID, out s))
                {
                    registry.BySession.Remove(sessionID);
                    s.sessions.Remove(sessionID);
                }
            }
        }

        /// <summary>
        /// Sends one frame of the session: header, then the 20-byte prefix (time at 4, frame type
        /// at 12) and the image. False when the socket is gone.
        /// </summary>
        public bool SendFrame(ulong sessionID, int frameType, long timeMs, byte[] image)
        {
            byte[] frame = new byte[FrameHeaderSize + FramePrefixSize + image.Length];
            WriteHeader(frame, sessionID, frameType, FramePrefixSize + image.Length);
            WriteInt(frame, FrameHeaderSize + 4, timeMs, 8);
            WriteInt(frame, FrameHeaderSize + 12, frameType, 4);
            Array.Copy(image, 0, frame, FrameHeaderSize + FramePrefixSize, image.Length);
            return write(frame);
        }

        /// <summary> A frame header; medium -1 with size 0 is a ping. </summary>
        public static void WriteHeader(byte[] buffer, ulong sessionID, int medium, int size)
        {
            buffer[0] = 0xDA; buffer[1] = 0xBA; buffer[2] = 0xDA; buffer[3] = 0xBA;
            WriteInt(buffer, 4, (long)sessionID, 8);
            WriteInt(buffer, 12, medium, 4);
            WriteInt(buffer, 16, size, 4);
        }

        private bool write(byte[] data)
        {
            if (closed) return false;
            try
            {
                lock (writeLock)
                {
                    stream.Write(data, 0, data.Length);
                    stream.Flush();
                }
                return true;
            }
            catch (Exception)
            {
                close();
                return false;
            }
        }

        private static void ping(object state)
        {
            CameraStreamRegistry registry = (CameraStreamRegistry)state;
            List<CameraStreams> copy;
            lock (registry.Lock)
            {
                copy = new List<CameraStreams>(registry.All);
            }
            byte[] header = new byte[FrameHeaderSize];
            WriteHeader(header, 0, -1, 0);
            foreach (CameraStreams s in copy)
            {
                s.write(header);
            }
        }

        /// <summary> Closes every stream socket, as a lost network would. </summary>
        public static void DropAll(CameraStreamRegistry registry)
        {
            List<CameraStreams> copy;
            lock (registry.Lock)
            {
                copy = new List<CameraStreams>(registry.All);
            }
            foreach (CameraStreams s in copy)
            {
                try { s.socket.Shutdown(SocketShutdown.Both); } catch (Exception) { }
                s.close();
            }
        }

        private void close()
        {
            lock (registry.Lock)
            {
                if (closed) return;
                closed = true;
                foreach (ulong id in sessions)
                {
                    CameraStreams s;
                    if (registry.BySession.TryGetValue(id, out s) && s == this) registry.BySession.Remove(id);
                }
                foreach (ulong id in new List<ulong>(registry.ByClient.Keys))
                    if (registry.ByClient[id] == this) registry.ByClient.Remove(id);
                sessions.Clear();
                registry.All.Remove(this);
            }
            try { stream.Close(); } catch (Exception) { }
        }

        public static void WriteInt(byte[] buffer, int offset, long value, int count)
        {
            for (int i = count - 1; i >= 0; i--)
            {
                buffer[offset + i] = (byte)value;
                value >>= 8;
            }
        }

        public static long ReadInt(byte[] buffer, int offset, int count)
        {
            long value = 0;
            for (int i = 0; i < count; i++)
                value = (value << 8) | buffer[offset + i];
            return value;
        }
    }
}
