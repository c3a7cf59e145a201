/*
 * Defines the alarm-manager client contract together with one process-wide instance of it. That
 * instance is created lazily as AlarmMgrProxy under a lock and released by DisposeInstance.
 * Subclasses implement the operations themselves, while the base class adds convenience overloads.
 * Overloads without a timeout use Configuration.Conf.Timeout, overloads taking an installation and
 * event ID first resolve the triggered alarm and return Error.Unknown when none is found, and
 * overloads without a comment pass an empty string. Subclasses keep the proxy state and active
 * alarm in protected fields and raise OnAlarmEvent through fireAlarmEvent.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

using log4net;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServiceProxies
{
  public abstract class IAlarmMgrProxy
  {
    private const string _class = "IAlarmMgrProxy";

    /// <summary>
    /// Null until the first GetInstance or GetConfigurationInstance call, and again after
    /// DisposeInstance.
    /// </summary>
    private static IAlarmMgrProxy _instance;
    /* Logger instance for this class */
    private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

    /// <summary>
    /// Guards the check-and-create in GetConfigurationInstance so that concurrent first calls still
    /// produce a single instance.
    /// </summary>
    private static object _instanceLock = new object();

    public abstract Error InitClient(int timeout);

    public abstract Error InitService(int timeout);

    public abstract Error LoadAndStartAlarm(Guid installationID, long alarmID, int timeout);

    public abstract void Dispose();

    protected abstract int getTimeout();

    protected abstract string hostInfo();

    /// <summary>
    /// Set by subclasses; the base class only exposes it read-only through State.
    /// </summary>
    protected ProxyState _state;

    public ProxyState State
    {
      get { return _state; }
    }

    /// <summary>
    /// Same as GetConfigurationInstance; both return the one shared instance.
    /// </summary>
    public static IAlarmMgrProxy GetInstance()
    {
      return GetConfigurationInstance();
    }

    public static IAlarmMgrProxy GetConfigurationInstance()
    {
      lock (_instanceLock)
      {
        if (_instance == null)
        {
          _instance = new AlarmMgrProxy();
        }

        return _instance;
      }
    }

    /// <summary>
    /// Disposes the instance.
    /// </summary>
    public static void DisposeInstance()
    {
      // The field is cleared after disposing, so a later GetInstance builds a new AlarmMgrProxy
      // instead of returning the disposed one.
      if (_instance != null)
      {
        _instance.Dispose();
        _instance = null;
      }
    }

    [Obsolete("Obsolete in 5.3.7. Use InitClient instead.")]
    public Error Init()
    {
      return Init(Configuration.Conf.Timeout);
    }

    [Obsolete("Obsolete in 5.3.7. Use InitClient instead.")]
    public Error Init(int timeout)
    {
      return InitClient(timeout);
    }

    public Error InitClient()
    {
      return InitClient(Configuration.Conf.Timeout);
    }

    public Error InitService()
    {
      return InitService(Configuration.Conf.Timeout);
    }

    public Error LoadAndStartAlarm(Guid installationID, long alarmID)
    {
      return LoadAndStartAlarm(installationID, alarmID, Configuration.Conf.Timeout);
    }

    public int Timeout
    {
      get { return getTimeout(); }
    }

    public string HostInfo
    {
      get { return hostInfo(); }
    }

    private IVSEventHandler _onAlarmEvent;

    /// <summary>
    /// Add and remove are synchronized on the instance, so concurrent subscriptions do not lose
    /// handlers.
    /// </summary>
    public event IVSEventHandler OnAlarmEvent
    {
      [MethodImpl(MethodImplOptions.Synchronized)]
      add
      {
        _onAlarmEvent += value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)]
      remove
      {
        _onAlarmEvent -= value;
      }
    }

    protected void fireAlarmEvent(IVSEventArgs args)
    {
      // Hands the subscribed handlers and args to Utilities.BeginCallDelegate under this method's
      // name. With no subscribers, the delegate field is null.
      Utilities.BeginCallDelegate("IAlarmMgrProxy.fireAlarmEvent", _onAlarmEvent, args);
    }

    public abstract System.IAsyncResult BeginAllAlarmsConfirmed(Action<Error> cb);

    public abstract Error AllAlarmsConfirmed();

    /// <summary>
    /// An unknown installation and event pair yields Error.Unknown without ever reaching the
    /// subclass's AlarmActivated.
    /// </summary>
    public Error AlarmActivated(Guid installationID, long eventID)
    {
      ITriggeredAlarm tAlarm = this.GetTriggeredAlarm(installationID, eventID);
      if (tAlarm == null)
      {
        return Error.Unknown;
      }

      return this.AlarmActivated(tAlarm);
    }
    public abstract Error AlarmActivated(ITriggeredAlarm tAlarm);

    public Error AlarmConfirmed(Guid installationID, long eventID)
    {
      return this.AlarmConfirmed(installationID, eventID, "");
    }
    public Error AlarmConfirmed(ITriggeredAlarm tAlarm)
    {
      return this.AlarmConfirmed(tAlarm, "");
    }
    public Error AlarmConfirmed(Guid installationID, long eventID, string comment)
    {
      ITriggeredAlarm tAlarm = this.GetTriggeredAlarm(installationID, eventID);
      if (tAlarm == null)
      {
        return Error.Unknown;
      }

      return this.AlarmConfirmed(tAlarm, comment);
    }
    public abstract Error AlarmConfirmed(ITriggeredAlarm tAlarm, string comment);

    public Error AlarmRejected(Guid installationID, long eventID)
    {
      return this.AlarmRejected(installationID, eventID, "");
    }
    public Error AlarmRejected(ITriggeredAlarm tAlarm)
    {
      return this.AlarmRejected(tAlarm, "");
    }
    public Error AlarmRejected(Guid installationID, long eventID, string comment)
    {
      ITriggeredAlarm tAlarm = this.GetTriggeredAlarm(installationID, eventID);
      if (tAlarm == null)
      {
        return Error.Unknown;
      }

      return this.AlarmRejected(tAlarm, comment);
    }
    public abstract Error AlarmRejected(ITriggeredAlarm tAlarm, String comment);

    public Error AlarmDeferred(Guid installationID, long eventID)
    {
      return this.AlarmDeferred(installationID, eventID, "");
    }
    public Error AlarmDeferred(ITriggeredAlarm tAlarm)
    {
      return AlarmDeferred(tAlarm, "");
    }
    public Error AlarmDeferred(Guid installationID, long eventID, string comment)
    {
      ITriggeredAlarm tAlarm = this.GetTriggeredAlarm(installationID, eventID);
      if (tAlarm == null)
      {
        return Error.Unknown;
      }

      return AlarmDeferred(tAlarm, comment);
    }
    public abstract Error AlarmDeferred(ITriggeredAlarm tAlarm, string comment);

    public abstract void StartAlarmHandling();
    public abstract void StopAlarmHandling();

    public abstract Error StartLive();
    public abstract Error StartArchive();
    public abstract Error StartReport();
    public abstract Error StartConfiguration();

    /// <summary>
    /// Set by subclasses; exposed read-only as ActiveAlarm.
    /// </summary>
    protected ITriggeredAlarm _activeAlarm;
    public ITriggeredAlarm ActiveAlarm
    {
      get { return _activeAlarm; }
    }

    public Error GetTriggeredAlarmsForInstallation(Guid installationID, out List<ITriggeredAlarm> list)
    {
      // The profile ID comes from the event-manager proxy for the same installation, so that proxy
      // must exist and carry a profile.
      return GetTriggeredAlarmsForInstallation(installationID, CoreServiceHelper.GetIEventMgrProxy(installationID).Profile.ID, Configuration.Conf.Timeout, out list);
    }

    public abstract Error GetTriggeredAlarms(out List<ITriggeredAlarm> list);
    public abstract Error GetTriggeredAlarmsForInstallation(Guid installationID, long profileID, int timeout, out List<ITriggeredAlarm> list);

    public Error TestAlarm(Guid installationID, long alarmID)
    {
      // Unlike the other overloads, this one takes its timeout from the subclass's getTimeout
      // through the Timeout property, not from Configuration.Conf.Timeout.
      return TestAlarm(installationID, alarmID, Timeout);
    }

    public abstract Error TestAlarm(Guid installationID, long alarmID, int timout);

    public abstract void Notify(IVSEventArgs args);

    public abstract List<Alarm> GetAlarms();
    public abstract List<Alarm> GetAlarms(Guid installationID);
    public abstract Alarm GetAlarm(Guid installationID, long entityID);

    public abstract ITriggeredAlarm GetTriggeredAlarm(Guid installationID, long eventID);

    /// <summary>
    /// Virtual so subclasses can report their own name; the base returns "IAlarmMgrProxy".
    /// </summary>
    protected virtual string getName()
    {
      return _class;
    }
  }

}
