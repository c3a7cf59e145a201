using SolneDor.IVS.Globals;
using SolneDor.IVS.Events;
using System.Threading;
using System.Security.Cryptography;
using SolneDor.IVS.CoreServiceProxies.RPC;

namespace SolneDor.IVS.CoreServiceProxies.RPC
{
	/// <param name="req"> The request message to be sent to target. </param>
	/// <param name="fireAndForget"> Fire and forget, next call to srpc.Receive() returns SOLNEDOR_ERR_TIMEOUT_BEFORE_SEND.  </param>
	/// <param name="timeout">
	/// Timeout in millisecs, -1 to use the default, also 0 for infinite waiting.
	/// It waits for the response messages which is called on every next call to srpc.Receive().
	/// </param>
	public delegate SrpcResult SendDelegate(GObject req, bool fireAndForget, int timeout);

	/// <param name="obj"> GObject, a call, a report, or an error. </param>
	/// <param name="serviceID"> The target serviceID. Use only serviceID on call. Otherwise it is the sender ID. </param>
	/// <returns> Results of a send/receive period. </returns>
	public delegate SrpcResult SrpcRequestHandler(GObject obj, long serviceID);
}
