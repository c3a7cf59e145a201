using System.Collections;
using System.Collections.Specialized;

namespace Briberio.Clients.Gateway.SDK.Core
{
    /// <summary>
    /// One request to the gateway: a command and its parameters in the order they were added.
    /// ProtocolHandler turns it into "command?key=value&amp;...".
    /// </summary>
    public class Message
    {
        private string _command;
        private OrderedDictionary _parameters = new OrderedDictionary();
        private MessageStatus _messageStatus = MessageStatus.Continue;

        public Message(string aCommand)
        {
            _command = aCommand;
        }

        public string Command
        {
            get { return _command; }
        }

        public bool HasParameters
        {
            get { return _parameters.Count > 0; }
        }

        /// <summary>
        /// The parameters as DictionaryEntry items, in the order they were added.
        /// </summary>
        public IDictionary ParameterEntries
        {
            get { return _parameters; }
        }

        /// <summary>
        /// Disconnect tells the writer to close the connection once this message is sent.
        /// </summary>
        public MessageStatus MessageStatus
        {
            get { return _messageStatus; }
            set { _messageStatus = value; }
        }

        /// <summary>
        /// Adding a key again replaces its value.
        /// </summary>
        public void AddParameter(string aKey, object aValue)
        {
            _parameters[aKey] = aValue;
        }

        /// <summary>
        /// Called once the message is sent or dropped; the parameters are released.
        /// </summary>
        public void EndSend()
        {
            _parameters.Clear();
        }
    }
}
