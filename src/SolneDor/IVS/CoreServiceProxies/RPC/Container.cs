/*
 * A one-slot handoff of a SrpcResult between threads, guarded by this object's monitor. The setter
 * stores a value, marks the slot full and pulses a waiting reader. The getter blocks until the
 * slot is full, then empties it, pulses a waiting writer and returns the value. Each stored result
 * is meant to be read once.
 */
using System;
using System.Reflection;
using SolneDor.IVS.Globals;
using log4net;

namespace SolneDor.IVS.CoreServiceProxies.RPC
{
  public class Container
  {
    private const String _class = "Container";
    private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

    private SrpcResult _content;
    private bool _hasResult = false;

    public bool ResultValid
    {
      get { return _hasResult; }
    }

    public SrpcResult Result
    {
      get
      {
        lock (this)
        {
          // Uses a loop, not a single if, so a spurious or early wakeup waits again until a result
          // has been set.
          while (!_hasResult)
          {
            try
            {
              System.Threading.Monitor.Wait(this);
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            catch (Exception e)
            {
              _log.Warn("[Container.Result.get] Thread Sync Problem", e);
            }
          }
          // Marking the slot empty makes the next read block until a new value arrives, and lets a
          // setter waiting on a full slot continue.
          _hasResult = false;
          System.Threading.Monitor.Pulse(this);
          return _content;
        }
      }
      set
      {
        lock (this)
        {
          // If the previous value is still unread, the setter waits for one pulse before storing.
          // After waking it overwrites the slot without checking the flag again.
          if (_hasResult)
          {
            try
            {
              System.Threading.Monitor.Wait(this);
            }
            catch (System.Threading.ThreadAbortException)
            {
              _log.Info("[Container.Result.set] Thread aborted");
            }
            catch (Exception e)
            {
              _log.Warn("[Container.Result.set] Thread Sync Problem", e);
            }
          }
          _content = value;
          _hasResult = true;
          System.Threading.Monitor.Pulse(this);
        }
      }
    }
  }
}
