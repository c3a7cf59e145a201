// Stand-in core server, camera side: joins the camera services to the server. Every camera of the
// installation (a video source) is a service of its own, reached with its entity ID; its
// requests go to one CameraControl per connection, and content-stream connections go to
// CameraStreams.
using System;
using System.Collections.Generic;
using System.Threading;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServer
{
    public partial class CoreServer
    {
        /// <summary> Entity type of a video source; cameras are it and its subtypes. </summary>
        private const long VideoSourceType = 210;

        private static readonly string[] CameraRequests =
        {
            "Login", "OpenContentStream", "CloseContentStream", "SetStreamParameter", "GetContentInfo",
            "StartLiveStreaming", "StartStreaming", "JumpInStream", "ReadNextFrame", "ReadPreviousFrame",
            "ReadNearestFrame", "ReadMultipleFrames", "StopStreaming", "GetJpegSnapshot", "LockControl", "UnlockControl",
            "SetAbsolutePTZ", "SetCenterPT", "SetRelativePTZ", "SetContinuousPTZ", "StopAllControlCommands",
            "SetHomePosition", "SetPresetPosition", "AddPresetPosition", "RemovePresetPosition", "AddHomePosition",
            "SetAutoIris", "SetAutoFocus", "SetZeroLux", "SetAbsoluteIris", "SetRelativeIris", "SetContinuousIris",
            "SetAbsoluteFocus", "SetRelativeFocus", "SetContinuousFocus", "SetAutoZeroLux", "SetBandwidthLimitation"
        };

        private readonly Dictionary<Session, CameraControl> _cameraControls = new Dictionary<Session, CameraControl>();
        private readonly Dictionary<long, CameraState> _cameraStates = new Dictionary<long, CameraState>();
        private readonly CameraStreamRegistry _cameraStreams = new CameraStreamRegistry();

        partial void registerMoreHandlers()
        {
            List<long> cameraTypes = _inst.SubTypes(VideoSourceType);
            foreach (InstEntity ent in _inst.Entities.Values)
            {
                if (!cameraTypes.Contains(ent.Type))
                    continue;
                foreach (string name in CameraRequests)
                    Register(ent.ID, name, onCameraRequest);
            }
            StreamOpened = session =>
            {
                Thread t = new Thread(() => CameraStreams.Serve(_cameraStreams, session.Socket, (ulong)session.SessionID, (ulong)session.ClientID));
                t.IsBackground = true;
                t.Name = "CoreServer.stream";
                t.Start();
            };
        }

        /// <summary> What the stand-in's camera with this entity ID was told. </summary>
        public CameraState CameraState(long cameraID)
        {
            lock (_cameraStates)
            {
                CameraState s;
                if (!_cameraStates.TryGetValue(cameraID, out s))
                {
                    s = new CameraState();
                    _cameraStates[cameraID] = s;
                }
                return s;
            }
        }

        /// <summary> Closes the content-stream connections of all cameras. </summary>
        public void DropCameraStreams()
        {
            CameraStreams.DropAll(_cameraStreams);
        }

        private GObject onCameraRequest(Session session, GObject req)
        {
            CameraControl control;
            lock (_cameraControls)
            {
                foreach (Session gone in new List<Session>(_cameraControls.Keys))
                {
                    if (!gone.Connected)
                    {
                        _cameraControls[gone].Dispose();
                        _cameraControls.Remove(gone);
                    }
                }
                if (!_cameraControls.TryGetValue(session, out control))
                {
                    InstEntity ent;
                    string name = _inst.Entities.TryGetValue(session.ServiceID, out ent) ? ent.Name : "";
                    control = new CameraControl(session.ServiceID, name, CameraState(session.ServiceID), _cameraStreams,
                        session.Push, () => session.Connected);
                    control.ClientAddress = ((System.Net.IPEndPoint)session.Socket.RemoteEndPoint).Address;
                    _cameraControls[session] = control;
                }
            }
            int error;
            GObject rsp = control.Handle(req, out error);
            if (error != 0)
                throw new ServerError((ErrorCode)error);
            return rsp;
        }
    }
}
