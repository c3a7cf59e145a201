using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;
using SolneDor.IVS.CoreServiceProxies.RPC;
using System.Security.Cryptography;

namespace SolneDor.IVS.CoreServiceProxies.RPC
{
	/// <summary>
	/// Receives the connection info once it is available.
	/// </summary>
	public delegate void GetConnectionInfoCallback(ConnectionInfo info);

	/// <summary>
	/// The connection protocol which shall be used.
	/// </summary>
	public enum ConnectionProtcol : byte
	{
		/// <summary>
		/// Remote procedure call protocol, used by the SRPC send and request delegates.
		/// </summary>
		SRPC,
		/// <summary> Access to raw content data. </summary>
		ContentStream,
		/// <summary>
		/// Stream used for export data.
		/// </summary>
		ExportStream
	}
}
