using System;
using System.Threading;
using SolneDor.IVS.Globals;
using log4net;

namespace SolneDor.IVS.CoreServiceProxies.RPC
{
    /// <summary>
    /// One request waiting in a proxy's Queue. Reading Result blocks until the request has been
    /// answered, has failed or has timed out; a fire-and-forget entry reports OK at once.
    /// </summary>
    public class QueueEntry
    {
        private readonly ManualResetEvent _done = new ManualResetEvent(false);
        private SrpcResult _result;

        /// <summary> Timeout in ms handed to Send; 0 waits without limit. </summary>
        public int Timeout;
        public GObject Request;
        public bool FireAndForget;
        internal DateTime Queued;

        public SrpcResult Result
        {
            get
            {
                _done.WaitOne();
                return _result;
            }
            set
            {
                _result = value;
                _done.Set();
            }
        }

        internal bool HasResult
        {
            get { return _done.WaitOne(0); }
        }
    }

    /// <summary>
    /// Request queue of a proxy: a worker thread takes the entries in order from a BlockingQueue
    /// and hands each to Send (the SRPC connection), so at most one request is outstanding per
    /// connection. An entry that waited in the queue longer than its timeout is answered with
    /// ErrorTimeout without being sent; Put on a full queue answers ErrorOverflow.
    /// </summary>
    public class Queue : IDisposable
    {
        private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private readonly BlockingQueue _entries;
        private readonly Thread _worker;
        private volatile bool _disposed = false;
        private volatile bool _stopped = false;

        public SendDelegate Send;
        public Error ErrorTimeout = new Error(ErrorCode.ClientUnknown);
        public Error ErrorOverflow = new Error(ErrorCode.ClientUnknown);

        public Queue(int capacity)
        {
            _entries = new BlockingQueue(capacity);
            _worker = new Thread(work);
            _worker.IsBackground = true;
            _worker.Name = "RPC.Queue";
            _worker.Start();
        }

        public int Capacity
        {
            get { return _entries.Size; }
        }

        public int Count
        {
            get { return _entries.Count; }
        }

        public bool Empty
        {
            get { return _entries.Empty; }
        }

        /// <summary> A stopped queue takes no new entries; they fail with ClientDisconnected. </summary>
        public bool Stopped
        {
            get { return _stopped; }
            set { _stopped = value; }
        }

        /// <summary>
        /// Enqueues the entry and returns; its Result then waits for the answer.
        /// </summary>
        public void Put(QueueEntry entry)
        {
            if (_disposed || _stopped)
            {
                entry.Result = new SrpcResult() { err = new Error(ErrorCode.ClientDisconnected) };
                return;
            }
            entry.Queued = DateTime.Now;
            lock (_entries.SyncRoot)
            {
                // Checked again under the lock: Dispose may have ended the worker meanwhile.
                if (_disposed)
                {
                    entry.Result = new SrpcResult() { err = new Error(ErrorCode.ClientDisconnected) };
                    return;
                }
                if (_entries.Full)
                {
                    entry.Result = new SrpcResult() { err = ErrorOverflow };
                    return;
                }
                _entries.Enqueue(entry);
            }
            if (entry.FireAndForget)
            {
                entry.Result = new SrpcResult(Retcode.OK);
            }
        }

        private void work()
        {
            while (!_disposed)
            {
                QueueEntry entry = null;
                try
                {
                    entry = _entries.Dequeue();
                }
                catch (Exception e)
                {
                    _log.Warn("[Queue.work] dequeue", e);
                }
                if (_disposed)
                {
                    if (entry != null && !entry.HasResult)
                        entry.Result = new SrpcResult() { err = new Error(ErrorCode.ClientDisconnected) };
                    break;
                }
                if (entry == null)
                    continue;

                SrpcResult res;
                if (entry.Timeout > 0 && (DateTime.Now - entry.Queued).TotalMilliseconds > entry.Timeout)
                {
                    res = new SrpcResult() { err = ErrorTimeout };
                }
                else if (Send == null)
                {
                    res = new SrpcResult() { err = new Error(ErrorCode.ClientDisconnected) };
                }
                else
                {
                    try
                    {
                        res = Send(entry.Request, entry.FireAndForget, entry.Timeout);
                    }
                    catch (Exception e)
                    {
                        _log.Warn("[Queue.work] send " + entry.Request.Name, e);
                        res = new SrpcResult() { err = new Error(ErrorCode.ClientInternal) };
                    }
                }
                if (!entry.FireAndForget)
                    entry.Result = res ?? new SrpcResult() { err = new Error(ErrorCode.ClientInternal) };
            }
        }

        /// <summary>
        /// Ends the worker; entries still waiting are answered with ClientDisconnected.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
                return;
            _disposed = true;
            lock (_entries.SyncRoot)
            {
                while (_entries.Count > 0)
                {
                    QueueEntry entry = _entries.Dequeue();
                    if (entry != null && !entry.HasResult)
                        entry.Result = new SrpcResult() { err = new Error(ErrorCode.ClientDisconnected) };
                }
                // An empty entry wakes the worker, waiting or not yet waiting, so it ends.
                _entries.Enqueue(null);
            }
        }
    }
}
