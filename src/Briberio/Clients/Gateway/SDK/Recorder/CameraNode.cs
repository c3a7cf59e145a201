using System;
using System.Collections.Generic;

namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// A camera of the profile tree with the user's permissions on it.
    /// </summary>
    public class CameraNode : DeviceNode
    {
        // Camera permissions.
        private const String RealtimePermission = "Realtime";
        private const String PlaybackPermission = "Playback";

        private HashSet<String> _permissions = new HashSet<String>();

        internal CameraNode()
        {
            NodeType = Recorder.NodeType.Camera;
        }

        /// <summary>
        /// A camera that is disconnected or not configured is not active.
        /// </summary>
        public bool IsActive
        {
            get { return State != DeviceStatus.Disconnected && State != DeviceStatus.NotConfigured; }
        }

        public bool CanCreateRealtimeStream
        {
            get { return IsActive && HasPermission(RealtimePermission); }
        }

        /// <summary>
        /// Recorded video can be played back while the camera itself is down.
        /// </summary>
        public bool CanCreatePlaybackStream
        {
            get { return HasPermission(PlaybackPermission); }
        }

        public bool HasPermission(String aPermission)
        {
            return _permissions.Contains(aPermission);
        }

        internal void SetPermissions(HashSet<String> aPermissions)
        {
            _permissions = aPermissions;
        }
    }
}
