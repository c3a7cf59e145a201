/*
 * A thread-safe first-in, first-out queue whose readers can block. Enqueue adds an item under a
 * lock and sets a manual-reset event. Dequeue waits on that event, then takes an item under the
 * same lock and resets the event once the queue is empty.
 */
using System.Collections.Generic;

namespace SolneDor.IVS.Globals
{
  public sealed class BlockingQueue<T>
  {
    private System.Threading.ManualResetEvent _syncEvent;
    private Queue<T> _queue;
    private object _syncRoot;

    public BlockingQueue()
    {
      this._syncRoot = new object();
      this._syncEvent = new System.Threading.ManualResetEvent(false);
      this._queue = new Queue<T>();
    }

    public int Count
    {
      get
      {
        return _queue.Count;
      }
    }

    public void Clear()
    {
      lock (_syncRoot)
      {
        _queue.Clear();
        _syncEvent.Reset();
      }
    }

    public void Enqueue(T t)
    {
      lock (_syncRoot)
      {
        _queue.Enqueue(t);
        _syncEvent.Set();
      }
    }

    public T Dequeue()
    {
      T t;
      Dequeue(-1, out t);
      return t;
    }

    public bool Dequeue(int millisecondsTimeout, out T t)
    {
      // A timeout of -1 waits without limit. If the wait returns false, t is left at its default
      // value.
      if (_syncEvent.WaitOne(millisecondsTimeout, false))
      {
        lock (_syncRoot)
        {
          t = _queue.Dequeue();
          if (_queue.Count == 0)
            _syncEvent.Reset();
        }
        return true;
      }
      t = default(T);
      return false;
    }
  }
}
