/*
 * Contract for a UDP demultiplexer that opens, runs and closes receivers keyed by 64-bit session
 * id.
 */
using System;
namespace SolneDor.IVS.ImageStreams
{
	public interface IUdpDemux
	{
		void SetRunning(bool state, UInt64 sessionID);
		bool Open(IStreamReceiver imageStream, UInt64 sessionId);
		void Close(UInt64 sessionId);
        bool IsSessionIDValid(ulong sessionId);
	}
}
