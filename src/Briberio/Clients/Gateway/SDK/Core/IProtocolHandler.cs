using System.Collections.Specialized;
using System.Collections.Generic;

namespace Briberio.Clients.Gateway.SDK.Core
{
    /// <summary>
    /// Converts messages to outgoing packets and parses received header bytes.
    /// </summary>
    public interface IProtocolHandler
    {
        // Serialize a message to packets that can be send.
        Queue<Packet> BuildMessage(Message aMessage);

        // The method is used by the package parser to parse 
        // headers from received stream of bytes.
        StringDictionary ParseHeaders(byte[] aHeaders, int aIndex, int aCount);
    }
}
