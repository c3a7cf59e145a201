/*
 * Passes outgoing messages from producers to a consumer thread through a locked queue.
 * EnqueueMessage adds an item and wakes one waiting thread, DequeueMessage blocks until an item
 * exists, and DisposeMessages ends every pending message before emptying the queue.
 */
using System.Collections.Generic;
using System.Threading;

namespace Briberio.Clients.Gateway.SDK.Core
{
    public class MessageQueue
    {
        private Queue<Message> _messageQueue;
        
        public MessageQueue()
        {
            _messageQueue = new Queue<Message>();
        }

        public void DisposeMessages()
        {
            lock (_messageQueue)
            {
                foreach (var msg in _messageQueue)
                {
                    msg.EndSend();
                }
                _messageQueue.Clear();
            }
        }

        public Message DequeueMessage()
        {
            Message msg = null;
            lock (_messageQueue)
            {
                // The loop checks Count again after each wake, because another consumer may have
                // taken the item first.
                while (_messageQueue.Count == 0)
                {
                    Monitor.Wait(_messageQueue);
                }
                msg = _messageQueue.Dequeue();
            }
            return msg;
        }

        public void EnqueueMessage(Message aMessage)
        {
            // Null messages are ignored, so DequeueMessage never returns null.
            if (aMessage != null)
            {
                lock (_messageQueue)
                {
                    _messageQueue.Enqueue(aMessage);
                    Monitor.Pulse(_messageQueue);
                }
            }
        }
    }
}
