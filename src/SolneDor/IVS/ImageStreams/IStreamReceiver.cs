using System.Threading;
using SolneDor.IVS.Globals;
using System.Collections;

namespace SolneDor.IVS.ImageStreams
{
	/// <summary>
	/// The view of a stream the demultiplexer fills: it enqueues segments into InputQueue and then
	/// signals DataAvailable.
	/// </summary>
	public interface IStreamReceiver
	{
		/// <summary>
		/// Non-generic Queue holding byte arrays of payload without the transport header.
		/// </summary>
		Queue InputQueue { get; }
        AutoResetEvent DataAvailable { get; }

        /// <summary>
        /// Flag is set once any audio frame was received
        /// </summary>
        bool AnyAudioFrameReceived { get; }

		bool WaitForNextFullFrame { get; set;}

		int MaximumSegmentsPerContentFrame { get; }
		ulong SessionID { get; }
		long EntityID { get; }
		VsMulticast Multicast { get; }
		bool Running { get; }
	}
}
