/*
 * Gives VCS messages a common base type. One subclass carries the hosts, ports and streaming mode
 * needed to open a content stream. Two empty subclasses mark start and stop streaming by their
 * type alone, so receivers tell the messages apart by their runtime type.
 */
namespace SolneDor.IVS.Globals
{
    public class VCSData
    {

    }

    public class VCSOpenContentStream : VCSData
    {
        private string host;
        private string multicastHost;
        private int videoPort;
        private string streamingMode;
        private string multicastHostIFrame;
        private int videoPortIFrame;


        public string Host
        {
            get { return host; }
        }
       
        public string MulticastHost
        {
            get { return multicastHost; }
        }

        public int VideoPort
        {
            get { return videoPort; }
        }

        public string StreamingMode
        {
            get { return streamingMode; }
        }

        public string MulticastHostIFrame
        {
            get { return multicastHostIFrame; }
        }

        public int VideoPortIFrame
        {
            get { return videoPortIFrame; }
        }

        /// <summary>
        /// Stores all six values as given, without any checks. The I-frame multicast host and port
        /// are kept apart from the main multicast host and port.
        /// </summary>
        public VCSOpenContentStream(string host, string multicastHost, int videoPort, string streamingMode, string multicastHostIFrame, int videoPortIFrame)
        {
            this.host = host;
            this.multicastHost = multicastHost;
            this.videoPort = videoPort;
            this.streamingMode = streamingMode;
            this.multicastHostIFrame = multicastHostIFrame;
            this.videoPortIFrame = videoPortIFrame;
        }
    }

    public class VCSStartStreaming: VCSData
    {

    }

    public class VCSStopStreaming : VCSData
    {

    }
}
