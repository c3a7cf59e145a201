// Stand-in core server, camera side: the control connection of one camera (SRPC, service id =
// the camera's entity id). It replaces a camera service: it answers the stream requests, plays
// live pictures at a steady rate or the recorded span on the session's stream socket, takes the
// PTZ commands and pushes the camera's PTZ status back as server requests.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using SolneDor.IVS;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServer
{
    /// <summary>
    /// What a camera of the stand-in was told, shared by all its control connections.
    /// </summary>
    public class CameraState
    {
        public readonly object Sync = new object();
        /// <summary> Position in thousandths, as on the wire. </summary>
        public int Pan, Tilt, Zoom;
        public int PanSpeed, TiltSpeed, ZoomSpeed;
        public int HomePan, HomeTilt, HomeZoom;
        public readonly Dictionary<string, int[]> Presets = new Dictionary<string, int[]>();
        /// <summary> Names of the requests received, in order. </summary>
        public readonly List<string> Requests = new List<string>();
        public string User = "";
        public int FramesSent;
    }

    public class CameraControl : IDisposable
    {
        /// <summary> Time a stream request waits for the client's header on the stream socket. </summary>
        private const int StreamWait = 5000;
        private const int MoveTick = 100;

        private readonly long cameraID;
        private readonly string name;
        private readonly System.Action<GObject> push;
        private readonly System.Func<bool> connected;
        private readonly CameraState state;
        private readonly CameraStreamRegistry streams;
        private readonly object playLock = new object();

        private ulong sessionID;
        /// <summary> The client the session belongs to (0 in the short form of OpenContentStream). </summary>
        private ulong clientID;
        private bool sessionOpen = false;
        private int jpegSpeed = 0;
        private Timer player;
        private bool live;
        private long cursor;
        private Timer mover;
        /// <summary> Where the session's frames go as datagrams when the client asked for UDP, else null. </summary>
        private IPEndPoint udpTarget;
        private uint udpFrameNr;

        /// <summary> The client's address, the target of a UDP content stream. </summary>
        public IPAddress ClientAddress = IPAddress.Loopback;

        /// <param name="state">the camera's state on this server</param>
        /// <param name="streams">the server's stream sockets</param>
        /// <param name="push">sends a server request (a status notice) on this connection</param>
        /// <param name="connected">tells whether the connection is still there</param>
        internal CameraControl(long cameraID, string name, CameraState state, CameraStreamRegistry streams,
            System.Action<GObject> push, System.Func<bool> connected)
        {
            this.cameraID = cameraID;
            this.name = name;
            this.state = state;
            this.streams = streams;
            this.push = push;
            this.connected = connected;
        }

        /// <summary>
        /// Handles one request. Returns the reply, or null for the commands the client fires
        /// without waiting (those must get no reply); error is non-zero for an error frame.
        /// </summary>
        public GObject Handle(GObject req, out int error)
        {
            error = 0;
            lock (state.Sync)
            {
                state.Requests.Add(req.Name);
            }
            switch (req.Name)
            {
                case "Login":
                    lock (state.Sync) { state.User = req.GetChildAt(0).AsString; }
                    return status(req, 0);
                case "OpenContentStream":
                    stopPlaying();
                    sessionID = (ulong)req.GetChildAt(2).AsInt8;
                    clientID = req.ChildCount > 4 ? (ulong)req.GetChildAt(4).AsInt8 : 0;
                    sessionOpen = true;
                    udpTarget = req.ChildCount > 3 && req.GetChildAt(3).AsString.ToUpper() == "UDP"
                        ? new IPEndPoint(ClientAddress, req.GetChildAt(1).AsInt4) : null;
                    udpFrameNr = 0;
                    return status(req, 0);
                case "CloseContentStream":
                    stopPlaying();
                    if (sessionOpen) CameraStreams.Forget(streams, sessionID);
                    sessionOpen = false;
                    return status(req, 0);
                case "SetStreamParameter":
                    jpegSpeed = req.GetChildAt(0).AsInt4;
                    return status(req, 0);
                case "GetContentInfo":
                    {
                        GObject rsp = reply(req);
                        rsp.AddChild(new GObject("mimeType", "image/jpeg"));
                        rsp.AddChild(new GObject("streamType", 0));
                        return rsp;
                    }
                case "StartLiveStreaming":
                    return status(req, startPlaying(true, 0));
                case "StartStreaming":
                    return status(req, startPlaying(false, CameraRecording.AtOrAfter(req.GetChildAt(0).AsInt8)));
                case "JumpInStream":
                    lock (playLock) { cursor = CameraRecording.AtOrAfter(req.GetChildAt(0).AsInt8); }
                    return status(req, 0);
                case "ReadNextFrame":
                    return status(req, readFrame(CameraRecording.Next(req.GetChildAt(0).AsInt8), (int)ErrorCode.MDSVideoEOF));
                case "ReadPreviousFrame":
                    return status(req, readFrame(CameraRecording.Previous(req.GetChildAt(0).AsInt8), (int)ErrorCode.MDSVideoBOF));
                case "ReadNearestFrame":
                    return status(req, readFrame(CameraRecording.Nearest(req.GetChildAt(0).AsInt8), (int)ErrorCode.MDSVideoEOF));
                case "StopStreaming":
                    stopPlaying();
                    lock (playLock) { udpFrameNr = 0; }
                    return status(req, 0);
                case "ReadMultipleFrames":
                    return readMultipleFrames(req);
                case "GetJpegSnapshot":
                    {
                        long now = CameraRecording.Now();
                        GObject rsp = reply(req);
                        rsp.AddChild(new GObject("status", 0));
                        rsp.AddChild(new GObject("videoClassification", 0));
                        rsp.AddChild(new GObject("ts", now));
                        rsp.AddChild(new GObject("jpeg", CameraPictures.Draw(name, now, req.GetChildAt(0).AsInt4, req.GetChildAt(1).AsInt4)));
                        return rsp;
                    }
                case "LockControl":
                    pushLock(state.User, (long)cameraID, req.GetChildAt(0).AsInt8);
                    return status(req, 0);
                case "UnlockControl":
                    pushLock("", 0, 0);
                    return status(req, 0);

                // PTZ: fired by the client, so no reply; the new position is pushed instead.
                case "SetAbsolutePTZ":
                case "SetCenterPT":
                    lock (state.Sync)
                    {
                        state.Pan = axis(req, 0, state.Pan);
                        state.Tilt = axis(req, 1, state.Tilt);
                        if (req.ChildCount > 2) state.Zoom = axis(req, 2, state.Zoom);
                    }
                    pushPTZ();
                    return null;
                case "SetRelativePTZ":
                    lock (state.Sync)
                    {
                        state.Pan += axis(req, 0, 0);
                        state.Tilt += axis(req, 1, 0);
                        state.Zoom += axis(req, 2, 0);
                    }
                    pushPTZ();
                    return null;
                case "SetContinuousPTZ":
                    lock (state.Sync)
                    {
                        state.PanSpeed = req.GetChildAt(0).AsInt4;
                        state.TiltSpeed = req.GetChildAt(1).AsInt4;
                        state.ZoomSpeed = req.GetChildAt(2).AsInt4;
                    }
                    startStopMoving();
                    return null;
                case "StopAllControlCommands":
                    lock (state.Sync) { state.PanSpeed = state.TiltSpeed = state.ZoomSpeed = 0; }
                    startStopMoving();
                    return null;
                case "SetHomePosition":
                    lock (state.Sync) { state.Pan = state.HomePan; state.Tilt = state.HomeTilt; state.Zoom = state.HomeZoom; }
                    pushPTZ();
                    return null;
                case "SetPresetPosition":
                    {
                        int[] p = null;
                        lock (state.Sync)
                        {
                            if (state.Presets.TryGetValue(req.GetChildAt(0).AsString, out p))
                            {
                                state.Pan = p[0]; state.Tilt = p[1]; state.Zoom = p[2];
                            }
                        }
                        if (p != null) pushPTZ();
                        return null;
                    }
                case "AddPresetPosition":
                    {
                        int[] p;
                        lock (state.Sync)
                        {
                            p = new int[] { state.Pan, state.Tilt, state.Zoom };
                            state.Presets[req.GetChildAt(1).AsString] = p;
                        }
                        return positionReply(req, p);
                    }
                case "RemovePresetPosition":
                    {
                        bool removed;
                        lock (state.Sync) { removed = state.Presets.Remove(req.GetChildAt(0).AsString); }
                        return status(req, removed ? 0 : (int)ErrorCode.CmPresetPosition);
                    }
                case "AddHomePosition":
                    {
                        int[] p;
                        lock (state.Sync)
                        {
                            state.HomePan = state.Pan; state.HomeTilt = state.Tilt; state.HomeZoom = state.Zoom;
                            p = new int[] { state.Pan, state.Tilt, state.Zoom };
                        }
                        return positionReply(req, p);
                    }
                case "SetAutoIris":
                    pushFlag("StatusAutoIris", req.GetChildAt(0).AsBoolean);
                    return null;
                case "SetAutoFocus":
                    pushFlag("StatusAutoFocus", req.GetChildAt(0).AsBoolean);
                    return null;
                case "SetZeroLux":
                    pushFlag("StatusZeroLux", req.GetChildAt(0).AsBoolean);
                    return null;
                case "SetAbsoluteIris":
                case "SetRelativeIris":
                case "SetContinuousIris":
                case "SetAbsoluteFocus":
                case "SetRelativeFocus":
                case "SetContinuousFocus":
                case "SetAutoZeroLux":
                case "SetBandwidthLimitation":
                    return null;
                default:
                    error = (int)ErrorCode.SRPCRequestUnknown;
                    return null;
            }
        }

        private static GObject reply(GObject req)
        {
            return new GObject(GObject.TYPE.LIST, req.Name, false);
        }

        private static GObject status(GObject req, int code)
        {
            GObject rsp = reply(req);
            rsp.AddChild(new GObject("status", code));
            return rsp;
        }

        private static GObject positionReply(GObject req, int[] p)
        {
            byte[] data = new byte[12];
            for (int i = 0; i < 3; i++) CameraStreams.WriteInt(data, 4 * i, p[i], 4);
            GObject rsp = status(req, 0);
            rsp.AddChild(new GObject("ptzData", data));
            return rsp;
        }

        /// <summary> An axis value, or the old one when the client sent the placeholder. </summary>
        private static int axis(GObject req, int index, int old)
        {
            GObject o = req.GetChildAt(index);
            return (o.IsNull || o.Type != GObject.TYPE.INT4) ? old : o.AsInt4;
        }

        #region streaming

        /// <summary> Frame distance for the speed the client set (thousandths of a frame per second). </summary>
        private int interval()
        {
            if (jpegSpeed >= 1000 && jpegSpeed <= 25000)
                return (int)(1000L * 1000 / jpegSpeed);
            return (int)CameraRecording.Step;
        }

        private int startPlaying(bool live, long from)
        {
            if (!sessionOpen) return (int)ErrorCode.SRPCNoConnectionInfo;
            lock (playLock)
            {
                stopPlaying();
                this.live = live;
                cursor = from;
                int ms = live ? interval() : (int)CameraRecording.Step;
                player = new Timer(play, null, 0, ms);
            }
            return 0;
        }

        private void stopPlaying()
        {
            lock (playLock)
            {
                if (player != null)
                {
                    player.Dispose();
                    player = null;
                }
            }
        }

        private void play(object timerState)
        {
            if (!connected())
            {
                Dispose();
                return;
            }
            // A stream whose socket is not (or no longer) registered skips the tick; the client
            // registers it again after a reconnect.
            CameraStreams s = udpTarget != null ? null : CameraStreams.Find(streams, sessionID, clientID, 0);
            if (s == null && udpTarget == null) return;
            long ts;
            lock (playLock)
            {
                if (player == null) return;
                if (live)
                {
                    ts = CameraRecording.Now();
                }
                else
                {
                    ts = cursor;
                    if (ts < 0 || ts > CameraRecording.End)
                    {
                        stopPlaying();
                        return;
                    }
                    cursor = ts + CameraRecording.Step;
                }
            }
            try
            {
                sendFrame(s, ts);
            }
            catch (Exception)
            {
                // A frame that cannot be drawn is skipped; the timer thread must not die.
            }
        }

        /// <summary> Sends the one frame at ts (stopping a running playback), or returns the end code. </summary>
        private int readFrame(long ts, int endCode)
        {
            if (!sessionOpen) return (int)ErrorCode.SRPCNoConnectionInfo;
            stopPlaying();
            if (ts < 0) return endCode;
            lock (playLock) { cursor = ts; }
            CameraStreams s = udpTarget != null ? null : CameraStreams.Find(streams, sessionID, clientID, StreamWait);
            return (s != null || udpTarget != null) && sendFrame(s, ts) ? 0 : (int)ErrorCode.SRPCNotConnected;
        }

        /// <summary>
        /// The recorded frames from "from" to "to" (media types, track, from, to, max. volume in
        /// bytes) in one reply: status, first and last time, and the frames [type, track, time,
        /// length, JPEG] up to the volume (at least one). A volume of 0 asks for the bounds only:
        /// the first and last recorded time in the span, no frames. Only the JPEG media type is
        /// recorded; a list without it gets no frames. Past the recording the list is empty.
        /// </summary>
        private GObject readMultipleFrames(GObject req)
        {
            GObject types = req.GetChildAt(0);
            bool jpeg = types.IsNull || types.ChildCount == 0;
            for (int i = 0; !jpeg && i < types.ChildCount; i++)
                jpeg = types.GetChildAt(i).AsInt4 == FRAME_TYPE.JPEG;
            long from = req.GetChildAt(2).AsInt8, to = Math.Min(req.GetChildAt(3).AsInt8, CameraRecording.End);
            long maxVolume = req.GetChildAt(4).AsInt8;
            long first = CameraRecording.AtOrAfter(from);
            bool any = from <= CameraRecording.End && first <= to;
            GObject frames = new GObject(GObject.TYPE.LIST, "frames", false);
            long last = first, volume = 0;
            if (any && maxVolume <= 0)
                last = CameraRecording.Previous(to + 1);
            for (long t = first; any && jpeg && maxVolume > 0 && t <= to; t += CameraRecording.Step)
            {
                byte[] data = CameraPictures.Draw(name, t, 0, 0);
                if (frames.ChildCount > 0 && volume + data.Length > maxVolume) break;
                volume += data.Length;
                GObject f = new GObject(GObject.TYPE.LIST, "frame", false);
                f.AddChild(new GObject("type", FRAME_TYPE.JPEG));
                f.AddChild(new GObject("track", 0));
                f.AddChild(new GObject("ts", t));
                f.AddChild(new GObject("len", (long)data.Length));
                f.AddChild(new GObject("data", data));
                frames.AddChild(f);
                last = t;
            }
            GObject rsp = status(req, 0);
            rsp.AddChild(new GObject("actualFrom", any && (maxVolume <= 0 || frames.ChildCount > 0) ? first : 0L));
            rsp.AddChild(new GObject("actualTo", any && (maxVolume <= 0 || frames.ChildCount > 0) ? last : 0L));
            rsp.AddChild(frames);
            return rsp;
        }

        private bool sendFrame(CameraStreams s, long ts)
        {
            byte[] jpeg = CameraPictures.Draw(name, ts, 0, 0);
            if (udpTarget != null ? !sendDatagrams(ts, jpeg) : !s.SendFrame(sessionID, FRAME_TYPE.JPEG, ts, jpeg)) return false;
            lock (state.Sync) { state.FramesSent++; }
            return true;
        }

        /// <summary>
        /// A frame as UDP segments: each datagram has a 24-byte header (DA BE EF BA, session ID,
        /// frame number, frame size, offset) and a part of the frame, which is laid out as on the
        /// TCP stream (time at 4, frame type at 12, the JPEG from 20). A session's frames are
        /// numbered from 0, the number the client waits for first and again after StopStreaming.
        /// </summary>
        private bool sendDatagrams(long ts, byte[] jpeg)
        {
            const int header = 24, segment = 8192;
            byte[] frame = new byte[20 + jpeg.Length];
            CameraStreams.WriteInt(frame, 4, ts, 8);
            CameraStreams.WriteInt(frame, 12, FRAME_TYPE.JPEG, 4);
            Array.Copy(jpeg, 0, frame, 20, jpeg.Length);
            uint nr;
            lock (playLock) { nr = udpFrameNr++; }
            try
            {
                using (UdpClient udp = new UdpClient(udpTarget.AddressFamily))
                {
                    for (int offset = 0; offset < frame.Length; offset += segment)
                    {
                        int size = Math.Min(segment, frame.Length - offset);
                        byte[] d = new byte[header + size];
                        d[0] = 0xDA; d[1] = 0xBE; d[2] = 0xEF; d[3] = 0xBA;
                        CameraStreams.WriteInt(d, 4, (long)sessionID, 8);
                        CameraStreams.WriteInt(d, 12, nr, 4);
                        CameraStreams.WriteInt(d, 16, frame.Length, 4);
                        CameraStreams.WriteInt(d, 20, offset, 4);
                        Array.Copy(frame, offset, d, header, size);
                        udp.Send(d, d.Length, udpTarget);
                    }
                }
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }

        #endregion

        #region PTZ status

        private void startStopMoving()
        {
            bool moving;
            lock (state.Sync) { moving = state.PanSpeed != 0 || state.TiltSpeed != 0 || state.ZoomSpeed != 0; }
            lock (playLock)
            {
                if (moving && mover == null)
                    mover = new Timer(move, null, 0, MoveTick);
                else if (!moving && mover != null)
                {
                    mover.Dispose();
                    mover = null;
                }
            }
            if (!moving) pushPTZ();
        }

        /// <summary> Continuous moves advance the position by a tenth of the speed per tick. </summary>
        private void move(object timerState)
        {
            if (!connected())
            {
                Dispose();
                return;
            }
            lock (state.Sync)
            {
                state.Pan += state.PanSpeed / 10;
                state.Tilt += state.TiltSpeed / 10;
                state.Zoom += state.ZoomSpeed / 10;
            }
            pushPTZ();
        }

        private void pushPTZ()
        {
            GObject req = new GObject(GObject.TYPE.LIST, "StatusAbsolutePTZ", false);
            lock (state.Sync)
            {
                req.AddChild(new GObject("pan", state.Pan));
                req.AddChild(new GObject("tilt", state.Tilt));
                req.AddChild(new GObject("zoom", state.Zoom));
            }
            send(req);
        }

        private void pushFlag(string name, bool on)
        {
            GObject req = new GObject(GObject.TYPE.LIST, name, false);
            req.AddChild(new GObject("state", on ? 1 : 0));
            send(req);
        }

        private void pushLock(string user, long id, long timeout)
        {
            GObject req = new GObject(GObject.TYPE.LIST, "StatusControlLock", false);
            req.AddChild(new GObject("user", user));
            req.AddChild(new GObject("id", id));
            req.AddChild(new GObject("timeout", timeout));
            send(req);
        }

        private void send(GObject req)
        {
            try
            {
                if (push != null) push(req);
            }
            catch (Exception)
            {
            }
        }

        #endregion

        public void Dispose()
        {
            stopPlaying();
            lock (playLock)
            {
                if (mover != null)
                {
                    mover.Dispose();
                    mover = null;
                }
            }
            if (sessionOpen) CameraStreams.Forget(streams, sessionID);
            sessionOpen = false;
        }
    }
}
