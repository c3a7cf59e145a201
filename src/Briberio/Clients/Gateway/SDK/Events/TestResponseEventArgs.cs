using System;

namespace Briberio.Clients.Gateway.SDK.Events
{
    /// <summary>
    /// Signals that a response for a test event is received.
    /// </summary>
    public class TestResponseEventArgs : EventArgs
    {
        private double _delay;

        /// <summary>
        /// Delay between sending the test message and receiving the response in
        /// milliseconds.
        /// </summary>
        public double Delay
        {
            get { return _delay; }
        }

        /// <summary>
        /// Delay is in milliseconds and may be negative if clocks differ.
        /// </summary>
        public TestResponseEventArgs(double aDelay)
        {
            _delay = aDelay;
        }
    }
}
