using System;

namespace Briberio.Clients.Gateway.SDK.Events
{
    /// <summary>
    /// EventArgs for the network activity event, signals performance statistics.
    /// </summary>
    public class NetworkActivityEventArgs : EventArgs
    {
        /// <summary>
        /// Both values are counts per second, so fps counts video frames only while bps also covers
        /// metadata.
        /// </summary>
        private Int32 _fps;
        private Int32 _bps;

        /// <summary>
        /// Network throughput in frames per second, for streaming.
        /// </summary>
        public Int32 Fps
        {
            get { return _fps; }
        }

        /// <summary>
        /// Network throughput in bytes per second, for streaming and metadata.
        /// </summary>
        public Int32 Bps
        {
            get { return _bps; }
        }

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="aFps">FPS</param>
        /// <param name="aBps">BPS</param>
        public NetworkActivityEventArgs(Int32 aFps, Int32 aBps)
        {
            _fps = aFps;
            _bps = aBps;
        }
    }
}
