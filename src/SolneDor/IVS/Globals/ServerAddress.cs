using System;

namespace SolneDor.IVS.Globals
{
    [Serializable]
    public class ServerAddress
    {
        /// <summary>
        /// The hostname of the server
        /// </summary>
        public string Host;
        
        /// <summary>
        /// Keeps the last valid value; the default constructor always starts it at 60000.
        /// </summary>
        private int _port;
        
        /// <summary>
        /// Default constructor 
        /// </summary>
        public ServerAddress() {
            Host = "localhost";
            Port = 60000;
        }

        /// <summary>
        /// Parameterized constructor
        /// </summary>
        /// <param name="host">The hostname</param>
        /// <param name="port">The port number of the host</param>
        public ServerAddress(string host, int port) {
            Host = host;
            Port = port;
        }

        /// <summary>
        /// The port as int value of the host
        /// </summary>
        public int Port {
            get {
                return _port;
            }
            // Out-of-range values, including 0, are silently dropped, so the port keeps its
            // earlier value; after new ServerAddress("h", 70000), Port stays 0.
            set {
                //only valid ports are tcp ports (0 ... 65535), all other ports will be ignored
                if (0 < value && value < 65536)
                    _port = value;
            }
        }

        /// <summary>
        /// test who when object is equal to this class
        /// </summary>
        /// <param name="obj">The object to test</param>
        /// <returns>true if the object is this class and its fields are equal</returns>
        public override bool Equals(object obj)
        {
            if (null == obj)
                return false;

            ServerAddress other = obj as ServerAddress;
            if (null == other)
                return false;

            // Hosts compare regardless of case, matching the upper-casing in GetHashCode. A null
            // Host throws here.
            return Host.Equals(other.Host, StringComparison.OrdinalIgnoreCase)
                && Port == other.Port;
        }

        /// <summary>
        /// Create hashcode for faster comparison
        /// </summary>
        /// <returns>The hashcode</returns>
        public override int GetHashCode()
        {
        	// The hash ignores the port, so addresses that differ only by port share a bucket but
        	// stay unequal.
        	return Host.ToUpper().GetHashCode();
        }

        /// <summary>
        /// Host and port in the form "host:port".
        /// </summary>
        /// <returns>The host URL string</returns>
        public override string ToString() {
            return String.Format("{0}:{1}", Host, Port);
        }
    }
}
