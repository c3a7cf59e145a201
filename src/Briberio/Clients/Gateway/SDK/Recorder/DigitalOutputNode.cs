namespace Briberio.Clients.Gateway.SDK.Recorder
{
    /// <summary>
    /// A digital output of the profile tree.
    /// </summary>
    public class DigitalOutputNode : DeviceNode
    {
        private int _pulseDuration;

        internal DigitalOutputNode()
        {
            NodeType = Recorder.NodeType.DigitalOutput;
        }

        /// <summary>
        /// Length of a pulse in milliseconds.
        /// </summary>
        public int PulseDuration
        {
            get { return _pulseDuration; }
            set { _pulseDuration = value; }
        }
    }
}
