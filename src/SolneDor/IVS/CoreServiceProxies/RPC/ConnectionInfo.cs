using System;
using System.Net.Sockets;

namespace SolneDor.IVS.CoreServiceProxies.RPC
{
    /// <summary>
    /// An open connection to a dispatcher: the socket and the service it was opened for.
    /// </summary>
    public interface ConnectionInfo
    {
        byte[] getDispatcherHeaderBytes(long serviceID);
        byte[] getDispatcherHeaderBytes(long serviceID, ConnectionProtcol MyConnectionProtcol, long sessionID, long clientID);
        long ServiceID { get; }
        string Host { get; }
        int Port { get; }
        Socket Socket { get; }
    }
}
