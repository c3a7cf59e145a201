/*
 * Measures a video channel's throughput by counting frames and summing their raw lengths from the
 * channel's VideoFrame event. A one-second repeating timer reports both totals through
 * NetworkActivityEvent and then resets them. Dispose stops the timer and detaches from the
 * channel.
 */
using System;
using Briberio.Clients.Gateway.SDK.Recorder;
using System.Timers;
using Briberio.Clients.Gateway.SDK.Events;

namespace Briberio.Clients.Gateway.SDK.Utils
{
    public class NetworkActivity : IDisposable
    {
        /// <summary>
        /// The timer interval is in milliseconds, so at 1000 the counts are per second.
        /// </summary>
        private const int TIME_DELAY = 1000;
        private VideoStreamingChannel _stream;
        private Timer _timer = null;
        private int _fpsCount;
        private int _bpsCount;
        /// <summary>
        /// Timer ticks run on a thread-pool thread, separate from whatever thread raises frames, so
        /// both handlers lock this object.
        /// </summary>
        private object _lockObj = new object();
        public event EventHandler<NetworkActivityEventArgs> NetworkActivityEvent;

        public NetworkActivity(VideoStreamingChannel aVideoStream)
        {
            _stream = aVideoStream;
            _stream.VideoFrame += OnVideoStream_VideoFrame;
            _timer = new Timer();
            _timer.Elapsed += OnSyncTimer;
            _timer.AutoReset = true;
            _timer.Interval = TIME_DELAY;
            _timer.Start();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool aIsDisposing)
        {
            if (aIsDisposing)
            {
                if (_timer != null)
                {
                    _timer.Dispose();
                    _timer = null;
                }
                if (_stream != null)
                {
                    _stream.VideoFrame -= OnVideoStream_VideoFrame;
                    _stream = null;
                }
            }
        }

        private void OnSyncTimer(Object sender, ElapsedEventArgs e)
        {
            lock (_lockObj)
            {
                if (NetworkActivityEvent != null)
                {
                    // The handler runs while the lock is held, so frame counting waits until it
                    // returns.
                    NetworkActivityEvent.Invoke(this, new NetworkActivityEventArgs(_fpsCount, _bpsCount));
                }
                _fpsCount = 0;
                _bpsCount = 0;
            }
        }

        private void OnVideoStream_VideoFrame(object sender, VideoFrameEventArgs e)
        {
            lock (_lockObj)
            {
                // Empty frames are not counted; for example, 25 frames of length 4000 in one
                // second report 25 and 100000.
                if (e.RawFrameLength > 0)
                {
                    _fpsCount++;
                    _bpsCount += e.RawFrameLength;
                }
            }
        }
    }
}
