/*
 * Frames outgoing messages and parses incoming header blocks. BuildMessage serializes a message
 * into an ASCII command string with URL-style query parameters. It then queues a 4-byte length
 * packet ahead of that string, so the receiver learns the size first. ParseHeaders decodes a UTF-8
 * byte range line by line into a name/value dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Text;
using Briberio.Clients.Gateway.SDK.Utils;

namespace Briberio.Clients.Gateway.SDK.Core
{
    /// <summary>
    /// Default implementation of <see cref="IProtocolHandler"/>.
    /// </summary>
    public class ProtocolHandler : IProtocolHandler
    {
        /// <summary>
        /// Builds a <see cref="Queue"/> of <see cref="Packet"/> s that contains 2 subsequent packets for sending a message.
        /// The message is successfully sent if both packets are sent.
        /// </summary>
        /// <param name="aMessage">The message to be sent.</param>
        /// <returns>A Queue of packets for sending the message.</returns>
        /// <seealso cref="BuildMessagePacket"/>
        /// <seealso cref="BuildMessageLengthPacket"/>
        public Queue<Packet> BuildMessage(Message aMessage)
        {
            Queue<Packet> lPackets = new Queue<Packet>();

            Packet lMessagePacket = BuildMessagePacket(aMessage);
            Packet lLengthPacket = BuildMessageLengthPacket(lMessagePacket.Length);

            // Queue order is send order, so the length packet must be enqueued before the body for
            // the receiver to read the size first.
            lPackets.Enqueue(lLengthPacket);
            lPackets.Enqueue(lMessagePacket);

            return lPackets;
        }

        private static Packet BuildMessagePacket(Message aMessage)
        {
            StringBuilder lMessage = new StringBuilder(aMessage.Command);

            if (aMessage.HasParameters)
            {
                // Parameters are joined in enumeration order, e.g. command "video/playback/play"
                // with gid=3 and starttime=100 becomes "video/playback/play?gid=3&starttime=100".
                lMessage.Append('?');
                var lIsFirstParameter = true;

                var lEntries = aMessage.ParameterEntries;

                foreach (DictionaryEntry lParameter in lEntries)
                {
                    if (lIsFirstParameter)
                    {
                        lIsFirstParameter = false;
                    }
                    else
                    {
                        lMessage.Append('&');
                    }

                    try
                    {
                        lMessage.Append(lParameter.Key);
                        lMessage.Append('=');
                        // Values are percent-escaped so that '&', '=' or spaces inside them cannot
                        // split the pairs; keys are appended as they are.
                        lMessage.Append(Uri.EscapeDataString(lParameter.Value.ToString()));
                    }
                    catch
                    {
                    }
                }
            }

            byte[] lBytes = Encoding.ASCII.GetBytes(lMessage.ToString());
            return new Packet(lBytes, 0, lBytes.Length);
        }

        private static Packet BuildMessageLengthPacket(int aLength)
        {
            // BitConverter uses the machine's byte order, which is little-endian on common
            // platforms; a length of 300 gives bytes 2C 01 00 00.
            return new Packet(BitConverter.GetBytes(aLength), 0, 4);
        }

        public StringDictionary ParseHeaders(byte[] aHeaders, int aIndex, int aCount)
        {
            var lHeaderMessage = Encoding.UTF8.GetString(aHeaders, aIndex, aCount);

            var lHeaders = new StringDictionary();
            var lStringReader = new StringReader(lHeaderMessage);

            var lMessage = lStringReader.ReadLine();

            while (lMessage != null)
            {
                
                // Splitting into at most 2 parts keeps later colons in the value, so "Time: 12:30"
                // gives name "Time" and value "12:30". Lines without a colon are skipped.
                var lHeaderParams = lMessage.Split(new char[]{':'}, 2);

                if (lHeaderParams.Length == 2)
                {
                    // A repeated name overwrites the earlier value, and StringDictionary treats
                    // names case-insensitively.
                    lHeaders[lHeaderParams[0].Trim()] = lHeaderParams[1].Trim();
                }

                lMessage = lStringReader.ReadLine();
            }

            return lHeaders;
        }
    }
}
