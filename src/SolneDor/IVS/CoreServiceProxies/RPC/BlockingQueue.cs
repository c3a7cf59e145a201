/*
 * Fixed-capacity circular FIFO of QueueEntry objects, guarded by one monitor, syncRoot. Enqueue
 * throws rather than waits when the queue is full, while Dequeue blocks until an entry arrives.
 * head is the slot of the oldest entry, tail the next free slot and count the number held, so
 * entry i sits at (head + i) % size. GetElementAt and RemoveElementAt give indexed access relative
 * to head, and debugState logs the raw slots when an entry turns out null.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Reflection;
using log4net.Config;
using log4net;

namespace SolneDor.IVS.CoreServiceProxies.RPC
{
    public sealed class BlockingQueue
    {
        #region Vars
        
        private const string _class = "BlockingQueue";

        /// <summary>
        /// log4net logger keyed by the declaring type and shared by all instances.
        /// </summary>
        private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// Static counter that gives each new queue an id, starting at 100; getName puts that id
        /// into a display name.
        /// </summary>
        private static int nextID = 100;
        private int id;
        /// <summary>
        /// Ring storage; Dequeue and Clear set freed slots to null, so debugState shows them blank.
        /// </summary>
        private QueueEntry[] buffer;
        private int count;
        private int size;
        private int head;
        private int tail;
        /// <summary>
        /// Lock for every state change and every read of count. It is also exposed through
        /// SyncRoot, so callers can hold it across several calls.
        /// </summary>
        public readonly object syncRoot;
        
        #endregion
 
        private string getName()
        {
            return "BlockingQueue<" + id + ">";
        }

        public BlockingQueue(int size)
        {

            // A size of zero would make every modulo on size divide by zero, so sizes below one
            // are rejected.
            if (size < 1)
            {
               _log.Error("[BlockingQueue.ctor] Bad size : "+size);
               throw new ArgumentOutOfRangeException("size must be greater then zero.");
            }
            syncRoot = new Object();
            this.size = size;
            buffer = new QueueEntry[size];
            count = 0;
            head = 0;
            tail = 0;
            id = nextID++;
        }
        public void Enqueue(QueueEntry entry)
        {
            lock (syncRoot)
            {
                // A full queue is an error here; producers are not made to wait.
                if (count == size)
                {
                    throw new ArgumentOutOfRangeException("Queue is full");
                }
                buffer[tail] = entry;
                tail = (tail + 1) % size;
                count++;
                // Dequeue only waits while count is zero, so a pulse is needed only on the step
                // from empty to one entry.
                if (count == 1)
                {
                    Monitor.PulseAll(syncRoot);
                }
            }
        }

        public QueueEntry Dequeue()
        {
            QueueEntry entry = null;
            lock (syncRoot)
            {
                while (count == 0)
                {
                    // Wait in a loop, so a waiter woken after another consumer has emptied the
                    // queue waits again instead of reading an empty slot.
                    Monitor.Wait(syncRoot);
                }
                entry = buffer[head];
                // Clearing the slot drops the queue's reference to the returned entry.
                buffer[head] = null;
                head = (head + 1) % size;
                count--;
            }
            return entry;
        }

        public QueueEntry GetElementAt(int index)
        {
            QueueEntry entry = null;
            lock (syncRoot)
            {
                // index counts from the oldest entry: 0 is the entry that Dequeue would return
                // next.
                if (index < 0 || index >= count)
                {
                    _log.Error("[BlockingQueue.GetElementAt] Bad index : " + index + ", currently " + count + " entries");
                    throw new ArgumentOutOfRangeException("Bad index : " + index + ", currently " + count + " entries");
                }

                entry = buffer[(head + index) % size];
            }
            // A null inside the occupied range means the indices and slots disagree, so the whole
            // state is logged.
            if (entry == null)
            {
                debugState("[BlockingQueue.GetElementAt]");
            }
            return entry;
        }

        public QueueEntry RemoveElementAt(int index)
        {
            QueueEntry entry = null;
            lock (syncRoot)
            {
                if (index < 0 || index >= count)
                {
                    _log.Error("[BlockingQueue.RemoveElementAt] Bad index : " + index + ", currently " + count + " entries");
                    throw new ArgumentOutOfRangeException("Bad index : " + index + ", currently " + count + " entries");
                }

                // Later entries shift one slot toward head, so order is kept and tail moves back
                // one. Example with size 4, head 1, count 3 (tail 0) and index 1: realIndex is 2
                // and copyCount 2, slot 3 moves to 2 and slot 0, the empty tail slot, moves to 3;
                // count drops to 2 and tail becomes 3.
                int realIndex = (head + index) % size;
                int copyCount = count - index;
                if (_log.IsDebugEnabled) {
                    _log.Debug("[BlockingQueue.RemoveElementAt] realIndex = " + realIndex + ", copyCount = " + copyCount);
                }
                entry = buffer[realIndex];

                for (int i = 0; i < copyCount; i++)
                {
                    if (_log.IsDebugEnabled) {
                        _log.Debug("[BlockingQueue.RemoveElementAt] copy index " + ((head + index + i + 1) % size) + " to " + ((head + index + i) % size));
                    }
                    buffer[(head + index + i) % size] = buffer[(head + index + i + 1) % size];
                }

                count--;
                // Steps tail back one with wrap-around, because (tail - 1) % size would go
                // negative at zero.
                tail = tail == 0 ? size - 1 : tail - 1;
            }
            return entry;
        }

        public void Clear()
        {
            lock (syncRoot)
            {
                // Restores the empty layout the constructor produced. No pulse is sent, so threads
                // blocked in Dequeue keep waiting.
                count = 0;
                head = 0;
                tail = 0;
                for (int i = 0; i < buffer.Length; i++)
                {
                    buffer[i] = null;
                }
            }
        }

        /// <summary>
        /// Capacity is assigned only in the constructor, so it is read without the lock.
        /// </summary>
        public int Size
        {
            get
            {
                return size;
            }
        }
        public int Count
        {
            get
            {
                int result;
                lock (syncRoot)
                {
                    result = count;
                }
                return result;
            }
        }
        public bool Empty
        {
            get
            {
                bool result;
                lock (syncRoot)
                {
                    result = count == 0;
                }
                return result;
            }
        }
        public bool Full
        {
            get
            {
                bool result;
                lock (syncRoot)
                {
                    result = count == size;
                }
                return result;
            }
        }

        public object SyncRoot
        {
            get
            {
                return syncRoot;
            }
        }

        /// <summary>
        /// Logs the counters and one bracketed cell per slot holding the entry's request name, or
        /// blank for null. All of it runs under the lock, so the snapshot is consistent.
        /// </summary>
        public void debugState(string fctName)
        {
            lock (syncRoot)
            {
                _log.Warn(fctName + " count=" + count + ", head=" + head + ", tail=" + tail);
                StringBuilder slots = new StringBuilder();
                slots.Append(fctName);
                for (int i = 0; i < buffer.Length; i++)
                {
                    slots.Append(" [");
                    slots.Append(buffer[i] == null ? " " : buffer[i].Request.Name);
                    slots.Append("]");
                }
                _log.Warn(slots.ToString());
            }
        }
    }


}
