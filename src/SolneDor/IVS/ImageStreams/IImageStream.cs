/*
 * Defines the contract for an image stream. A caller sets it up with Init, giving entity, stream
 * type, session, host, port and multicast settings, then switches it on and off through Running.
 * Frames arrive through OnNewImageStream, and OnConnectionBroken reports a lost connection. Queue
 * and segment counters come back through out parameters, and the stream is disposable.
 */
using System;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.ImageStreams
{
	public delegate void OnNewImageStreamHandler(object sender, NewImageEventArgs newImageEventArgs);

	public delegate void OnConnectionBrokenHandler(object sender, ConnectionBrokenEventArgs connectionBrokenEventArgs);

	public interface IImageStream : IDisposable
	{
		event OnNewImageStreamHandler OnNewImageStream;
		event OnConnectionBrokenHandler OnConnectionBroken;

		bool WaitForNextFullFrame { set; }
		bool Running { set; }

		bool Init(EntityType parentEntityType, EntityType entityType, StreamType streamType, ulong sessionID, byte[] DispatcherHeader, Guid installationID, long entID, string host, int port, VsMulticast multicast, bool DirtyFlagOverride);

		void GetStatistics(out int queueLength, out long completeFrames, out long incompleteFrames, out long processedSegments, out long unprocessedSegments, out long invalidSegments);
		void ResetStatistics();

		void ClearQueue();

		ulong SessionID { get; }
	}
}
