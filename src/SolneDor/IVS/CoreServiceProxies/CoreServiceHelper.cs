/*
 * Opens, tracks and tears down connections to a server's entity, auth, event and alarm managers
 * for one or more installations, and spreads queries across every connected installation. The
 * login paths (InitClient, AddSolneDorInstallation, InitService, InitEntityMgrProxyAsService)
 * follow a fixed order: entity proxy Init, an encryption key when the installation demands one,
 * Init2, then the auth and event proxies. The Register methods keep at most one proxy per
 * installation ID in static lists, and registering an event proxy also adds its ID to
 * _installationIDs. That ID list drives the default getters, which return the first installation's
 * proxy, as well as the multi-installation flag, display names and the per-installation loops in
 * GetEvents, GetAlarms and GetEntitiesByType. Proxy events are passed on through this class's
 * static events, and StartReconnect retries a lost client login on a background thread until it
 * succeeds or RemoveInstallation cancels it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Threading;

using log4net;

using SolneDor.IVS.CoreServiceProxies.RPC;
using SolneDor.IVS.Events;
using SolneDor.IVS.Globals;

namespace SolneDor.IVS.CoreServiceProxies
{
  /// <summary>
  /// Static-only helper; every connection, registry and event member lives on the type, so all
  /// callers share the same proxies and installation list.
  /// </summary>
  public class CoreServiceHelper
  {
    #region Members

    private const string _class = "CoreServiceHelper";
    /// <summary>
    /// Logger named after the declaring type; the Debug calls below are guarded by IsDebugEnabled
    /// so the message strings are only built when debug output is on.
    /// </summary>
    protected static readonly ILog _log =
      LogManager.GetLogger (MethodBase.GetCurrentMethod ().DeclaringType);

    /// <summary>
    /// Returns the fixed class name held in _class; subclasses could return another name through
    /// this virtual hook.
    /// </summary>
    protected virtual string getName ()
    {
      return _class;
    }

    #endregion //Members

    /// <summary>
    /// Per-installation "keep retrying" flags read by reconnectThread. StartReconnect sets an entry
    /// to true and RemoveInstallation sets it to false; the indexer assignment creates the key if
    /// it is missing, so either call works for a new ID.
    /// </summary>
    static Dictionary<Guid, bool> _reconnectThreads =
      new Dictionary<Guid, bool> ();

    /// <summary>
    /// Static constructor: starts with the single-installation flag and gives
    /// JoystickManagerFactory a delegate rather than a value, so the factory always reads the
    /// current flag, even after FireInstallationAdded or RemoveInstallation change it.
    /// </summary>
    static CoreServiceHelper ()
    {
      IsMultiInstallationLogin = false;
      SolneDor.IVS.Globals.JoystickManagerFactory.IsMultiInstallationLogin = new SolneDor.IVS.Globals.Func<bool>
      (
        getMultiInstallationLogin
      );
    }

    #region public static functions

    /// <summary>
    /// Private constructor so the class is never instantiated; everything is reached through static
    /// members.
    /// </summary>
    private CoreServiceHelper ()
    {

    }

    /// <summary>
    /// Init a connection to an Entity manager for a service
    /// </summary>
    public static Error InitEntityMgrProxyAsService
      (string entityMgrHost, int entityMgrPort, ref long serviceID)
    {
      // Service-side entity manager login without credentials: disposes the default proxies,
      // connects, rejects encrypted installations, runs Init2 and hands out a service ID when the
      // caller has none. It returns the first failing step's Error, or Error.OK.
      string nameOfFunction = "[CoreServiceHelper.InitEntityMgrProxyAsService]";
      if (_log.IsDebugEnabled)
      {
        _log.Debug (nameOfFunction);
      }

      // Only the default proxies are disposed here, meaning those of the first installation, or
      // any registered proxy when none is listed. The alarm proxy is a single shared instance and
      // is disposed as well.
      TryDisposeIEntityMgrProxy ();
      TryDisposeIAuthMgrProxy ();
      TryDisposeIEventMgrProxy ();
      IAlarmMgrProxy.DisposeInstance ();

      EntityMgrProxy entProxy = new EntityMgrProxy ();

      // A null connection info means no connection could be set up for this host and port; it is
      // reported as ClientConnectionRefused before any proxy call is made.
      SrpcConnectionInfo serverCon = SrpcConnectionInfo.GetConnectionInfo
        (2L, entityMgrHost, entityMgrPort);
      if (serverCon == null)
      {
        _log.Info (nameOfFunction +
          " No connection to " + entityMgrHost + " : " + entityMgrPort);
        return new Error (ErrorCode.ClientConnectionRefused);
      }


      // Init must succeed first because it supplies entProxy.InstallationID, which the settings
      // lookup on the next step needs.
      Error er = entProxy.Init (serverCon);
      if (er != Error.OK)
      {
        _log.Info (nameOfFunction +
          " Error init EntMgrProxy : " + er.ToString ());
        return er;
      }

      // Uses a copy of the installation settings, so nothing is changed. Because this path has no
      // key handling, an installation that requires encryption is refused with
      // ClientInsufficientRights before Init2 runs.
      if (Configuration.Conf.GetInstallationSettingsCopy (entProxy.InstallationID).EncryptTraffic)
      {
        _log.Error (nameOfFunction + " We do not support encrypted traffic");
        return new Error (ErrorCode.ClientInsufficientRights);
      }

      er = entProxy.Init2 ();
      if (er != Error.OK)
      {
        _log.Info (nameOfFunction +
          " Error init2 EntMgrProxy : " + er.ToString ());
        return er;
      }

      // A negative serviceID means the caller has none yet, so the entity manager's next ID is
      // written back through the ref parameter. Zero or a positive value is kept as is.
      if (serviceID < 0)
      {
        serviceID = entProxy.NextID;
        _log.Info (nameOfFunction
          + " New serviceID is: " + serviceID);
      }

      return Error.OK;
    }

    /// <summary>
    /// Must run after InitEntityMgrProxyAsService, because the installation ID is read from the
    /// default entity proxy that call leaves behind; without it GetIEntityMgrProxy returns null and
    /// the dereference throws.
    /// </summary>
    public static Error InitEventMgrProxyAsService
      (SrpcDispatcher dispatcher, long serviceID)
    {
      string nameOfFunction = "[CoreServiceHelper.InitEventMgrProxyAsService]";
      if (_log.IsDebugEnabled)
      {
        _log.Debug (nameOfFunction);
      }

      EventMgrProxy eventProxy = new EventMgrProxy (GetIEntityMgrProxy ().InstallationID);
      _log.Info (nameOfFunction
        + " Try to init EvtMgrProxy");
      Error er = eventProxy.InitService (dispatcher, serviceID);
      if (er != Error.OK)
      {
        _log.Info (nameOfFunction +
          " Error init EvtMgrProxy : " + er.ToString ());
        return er;
      }

      return Error.OK;
    }

    /// <summary>
    /// Single-installation client login: resets the default proxies, runs the full connection
    /// sequence, and only then starts the shared alarm proxy.
    /// </summary>
    private static Error initClient (LoginInfo loginInfo, IEnumerable<EventType> eventTypes)
    {
      // Previous default proxies are disposed before a fresh single-installation login;
      // AddSolneDorInstallation skips this so existing installations stay connected.
      TryDisposeIEntityMgrProxy ();
      TryDisposeIAuthMgrProxy ();
      TryDisposeIEventMgrProxy ();
      IAlarmMgrProxy.DisposeInstance ();

      Guid installationID;
      // The installation ID produced by the connection is not needed here; callers of InitClient
      // only receive the Error.
      Error er = addClientConnection (loginInfo, eventTypes, out installationID);

      if (er == Error.OK)
      {
        // The alarm proxy is initialised only after the entity, auth and event proxies are up,
        // because the shared instance is built on top of an established login.
        er = IAlarmMgrProxy.GetInstance ().InitClient ();
      }

      return er;
    }

    /// <summary>
    /// Full client login for one installation, in order: connect, record the server address in
    /// settings, fetch an encryption key if needed, Init2, authenticate, choose and reload a
    /// profile, start the event proxy, then trigger a camera-state check. The first failing step's
    /// Error is returned.
    /// </summary>
    private static Error addClientConnection (LoginInfo loginInfo, IEnumerable<EventType> eventTypes, out Guid installationID)
    {
      string nameOfFunction = "[CoreServiceHelper.initClient]";
      if (_log.IsDebugEnabled)
      {
        _log.Debug (nameOfFunction);
      }

      // Empty until Init succeeds, so a failure before that point reports Guid.Empty; after Init
      // the real ID is returned even if a later step fails.
      installationID = Guid.Empty;
      Error er;
      EntityMgrProxy entProxy = new EntityMgrProxy ();

      SrpcConnectionInfo serverCon = SrpcConnectionInfo.GetConnectionInfo
        (2L,
        loginInfo.Host, loginInfo.Port);
      if (serverCon == null)
      {
        _log.Info (nameOfFunction +
          " No connection to " + loginInfo.Host + " : " + loginInfo.Port);
        return new Error (ErrorCode.ClientConnectionRefused);
      }


      er = entProxy.Init (serverCon);
      if (er != Error.OK)
      {
        _log.Info (nameOfFunction +
          " Error init EntMgrProxy : " + er.ToString ());
        return er;
      }

      installationID = entProxy.InstallationID;

      // Unlike the service path, this takes the live settings object, not a copy, so the host,
      // port and NAT choice written here persist; reconnectThread later rebuilds its LoginInfo
      // from settings.EntityMgr.
      InstallationSettings instSettings = Configuration.Conf.GetInstallationSettings (entProxy.InstallationID);
      instSettings.EntityMgr = new ServerAddress (loginInfo.Host, loginInfo.Port);

      // UseNat is nullable: a null value leaves the stored NAT mapping untouched, so a reconnect,
      // which never sets it, keeps whatever the first login chose.
      if (loginInfo.UseNat.HasValue)
      {
        instSettings.UseNatMapping = loginInfo.UseNat.Value;
      }

      // Encrypted installations need a key fetched over the client SSL port with the user's
      // credentials, and this must happen before Init2, which carries the rest of the traffic.
      if (instSettings.EncryptTraffic)
      {
        er = CryptoManager.GetEncryptionKey (instSettings.InstallationID, loginInfo.Host, instSettings.SSLPortForClient, loginInfo.User, loginInfo.Pass, loginInfo.Pass2);
        if (er != Error.OK)
        {
          _log.Info (nameOfFunction + " Error get encryption key : " + er);
          return er;
        }
      }

      if (er != Error.OK)
      {
        _log.Info (nameOfFunction + " Error init EntMgrProxy : " + er);
        return er;
      }

      er = entProxy.Init2 ();
      if (er != Error.OK)
      {
        _log.Info (nameOfFunction +
          " Error init2 EntMgrProxy : " + er.ToString ());
        return er;
      }

      // The auth proxy is created for the installation ID learned from the entity proxy, so both
      // proxies are keyed to the same installation.
      AuthMgrProxy authProxy = new AuthMgrProxy (entProxy.InstallationID);
      er = authProxy.InitClient ();
      if (er != Error.OK)
      {
        _log.Info (nameOfFunction +
          " Error init AuthMgrProxy : " + er.ToString ());
        return er;
      }

      // Active Directory login uses the current Windows identity through the proxy, so User, Pass
      // and Pass2 are ignored in that case.
      if (loginInfo.UseAdLogin)
      {
        er = authProxy.SetActiveDirectoryUser ();
      }
      else
      {
        er = authProxy.SetUser (loginInfo.User, loginInfo.Pass, loginInfo.Pass2);
      }

      if (er != Error.OK)
      {
        _log.Info (nameOfFunction + " Error AuthMgrProxy.SetUser [ "
          + loginInfo.User + " ] : " + er.ToString ());
        return er;
      }
      IEntity profileEntity = null;

      // The IDs of the groups returned for the logged-in user, kept in the order the auth proxy
      // gave them; each one is looked up as a candidate profile in the Admin tree.
      List<long> groupBlackList = new List<long> ();

      foreach (GroupEntity group in authProxy.Groups)
      {
        groupBlackList.Add (group.GroupID);
      }

      // Profile choice: with no profile name, the first enabled candidate wins; with a name, the
      // first candidate of that name wins whether or not it is enabled. For example, with no name
      // and candidates A (disabled), B and C (enabled), B is chosen; with name "C", C is chosen
      // even if disabled.
      foreach (long l in groupBlackList)
      {
        IEntity tmpEntity = entProxy.GetLocalEntityCopy (TreeType.Admin, l);
        // If the user does not want a dedicated profile,
        // take the first in the list
        if (loginInfo.Profile == null
            || loginInfo.Profile.Equals (string.Empty))
        {
          if (!tmpEntity.Enabled) // take only the first enabled profile
          {
            continue;
          }
          profileEntity = tmpEntity;

          break;
        }
        //Otherwise look over the list to find an
        //entity with that specific name
        else if (tmpEntity.Name.Equals (loginInfo.Profile))
        {
          profileEntity = tmpEntity;
          break;
        }
      }

      // No candidate matched, either because no group had that name or because every candidate was
      // disabled when no name was given.
      if (profileEntity == null)
      {
        _log.Info (nameOfFunction + " Did not find Profile [ "
          + loginInfo.Profile + " ]");

        return new Error (ErrorCode.CSIProfileNotFound);
      }

      // Force a reload of the Profile Entity
      // in order to have all additional information available
      er = entProxy.GetEntityByID (profileEntity.ID, out profileEntity);
      // The reload can fail on the server even though the local copy existed; that Error is passed
      // on unchanged.
      if (er != Error.OK)
      {
        _log.Info (nameOfFunction + " Could not load Profile [ "
          + loginInfo.Profile + " ] : " + er.ToString ());
        return er;
      }

      // Enabled is tested again on the reloaded entity. This is what rejects a profile that was
      // picked by name while disabled, and it also catches one disabled since the local copy was
      // taken.
      if (profileEntity == null
          || !profileEntity.Enabled)
      {
        _log.Info (nameOfFunction + " Profile [ "
          + loginInfo.Profile + " ] is not enabled");

        return new Error (ErrorCode.CSIProfileNotEnabled);
      }


      // The reloaded entity must really be a Profile; a failed cast is reported as
      // ClientDisconnected.
      Profile p = profileEntity as Profile;

      if (p == null)
      {
        _log.Info (nameOfFunction + " Profile [ "
          + loginInfo.Profile + " ] is null on reload and type cast");

        return new Error (ErrorCode.ClientDisconnected);
      }
      // The event proxy is started with the chosen profile, so event delivery follows that
      // profile's settings.
      IEventMgrProxy eventProxy = new EventMgrProxy (entProxy.InstallationID);
      _log.Info (nameOfFunction
        + " Try to init EvtMgrProxy [ " + p + " ]");
      er = eventProxy.InitClient (new LoginProfileComment (p, null));
      if (er != Error.OK)
      {
        _log.Info (nameOfFunction +
          " Error init EvtMgrProxy : " + er.ToString ());
        return er;
      }


      // Because the license consumtion is only updated, when the
      // camera state changes, we need to enforce the consumption
      // update once after profile was loaded
      er = entProxy.CheckCameraStati ();

      if (er != Error.OK)
      {
        _log.Info (nameOfFunction +
          " Error checking camera status : " + er.ToString ());
        return er;
      }

      return Error.OK;
    }

    /// <summary>
    /// Lazy iterator: every enumeration rebuilds the exclusion list and then yields each EventType
    /// value that is not in it, in Enum.GetValues order, which is ascending by underlying value.
    /// Used by reconnectThread.
    /// </summary>
    public static IEnumerable<EventType> GetReducedClientEventTypes ()
    {
      List<EventType> notSubscribed = new List<EventType> ();
      notSubscribed.Add (EventType.Unknown);
      notSubscribed.Add (EventType.SceneElementRemoved);
      notSubscribed.Add (EventType.SceneElementAdded);
      notSubscribed.Add (EventType.GroupRemoved);
      notSubscribed.Add (EventType.GroupAdded);
      notSubscribed.Add (EventType.EntityDeleted);
      notSubscribed.Add (EventType.EntityRenamed);
      notSubscribed.Add (EventType.EntityIPChanged);
      notSubscribed.Add (EventType.EntityInitError);
      notSubscribed.Add (EventType.EntityConfigChanged);
      notSubscribed.Add (EventType.EntityChildRemoved);
      notSubscribed.Add (EventType.EntityChildAdded);
      notSubscribed.Add (EventType.EntityChanged);
      notSubscribed.Add (EventType.GraphicAdded);
      notSubscribed.Add (EventType.MovieExported);
      notSubscribed.Add (EventType.ProfileAdded);
      notSubscribed.Add (EventType.ProfileRemoved);
      notSubscribed.Add (EventType.ActiveGraphicChanged);
      notSubscribed.Add (EventType.ViewProfileRemoved);
      notSubscribed.Add (EventType.ViewProfileAdded);
      notSubscribed.Add (EventType.EntityAdded);
      // Remove client job events
      notSubscribed.Add (EventType.QueueCommandEntityLocked);
      notSubscribed.Add (EventType.QueueCommandEntityUnlocked);
      notSubscribed.Add (EventType.QueueCommandAdded);
      notSubscribed.Add (EventType.QueueCommandRemoved);
      notSubscribed.Add (EventType.QueueCommandChanged);
      notSubscribed.Add (EventType.UserEntityLoginFailure);
      notSubscribed.Add (EventType.UserEntityLoginSuccess);

      // A value listed twice in the enum, or a new enum member, is yielded unless it is named in
      // notSubscribed, so new event types are subscribed by default.
      foreach (EventType e in Enum.GetValues (typeof (EventType)))
      {
        if (notSubscribed.Contains (e))
          continue;
        else
          yield return e;
      }
    }

    /// <summary>
    /// Init a SolneDor client and connect to truck
    /// </summary>
    public static Error InitClient (LoginInfo loginInfo, IEnumerable<EventType> eventTypes)
    {
      return initClient (loginInfo, eventTypes);
    }

    /// <summary>
    /// Same login with no event type list passed on.
    /// </summary>
    public static Error InitClient (LoginInfo loginInfo)
    {
      return initClient (loginInfo, null);
    }

    /// <summary>
    /// Adds an installation beside the existing ones: there is no disposal and no alarm proxy
    /// start, and the new installation's ID is returned through the out parameter.
    /// </summary>
    public static Error AddSolneDorInstallation (LoginInfo loginInfo, out Guid installationID)
    {
      return addClientConnection (loginInfo, null, out installationID);
    }

    /// <summary>
    /// Init a new service
    /// </summary>
    public static Error InitService
      (LoginInfo loginInfo, SrpcDispatcher dispatcher, ref long serviceID)
    {
      // Short form with no entity, host or port, so only the "negative serviceID gets NextID" rule
      // below applies.
      return InitService (loginInfo, dispatcher, null, null, -1, ref serviceID);
    }

    /// <summary>
    /// Init a new service
    /// </summary>
    public static Error InitService
      (
      LoginInfo loginInfo,
      SrpcDispatcher dispatcher,
      IEntity entity,
      string host,
      int port,
      ref long serviceID
      )
    {
      // Service login: like the client path, but with a certificate-based key, optional
      // registration of the service's own entity, and service-mode auth, event and alarm proxies.
      string nameOfFunction = "[CoreServiceHelper.Init]";
      if (_log.IsDebugEnabled)
      {
        _log.Debug (nameOfFunction);
      }

      TryDisposeIEntityMgrProxy ();
      TryDisposeIAuthMgrProxy ();
      TryDisposeIEventMgrProxy ();
      IAlarmMgrProxy.DisposeInstance ();

      EntityMgrProxy entProxy = new EntityMgrProxy ();

      SrpcConnectionInfo serverCon = SrpcConnectionInfo.GetConnectionInfo
        (2L,
        loginInfo.Host, loginInfo.Port);
      if (serverCon == null)
      {
        _log.Info (nameOfFunction +
          " No connection to " + loginInfo.Host + " : " + loginInfo.Port);
        return new Error (ErrorCode.ClientConnectionRefused);
      }


      Error er = entProxy.Init (serverCon);
      if (er != Error.OK)
      {
        _log.Info (nameOfFunction +
          " Error init EntMgrProxy : " + er.ToString ());
        return er;
      }


      Guid instID = entProxy.InstallationID;

      InstallationSettings instSettings = Configuration.Conf.GetInstallationSettings (entProxy.InstallationID);
      instSettings.EntityMgr = new ServerAddress (loginInfo.Host, loginInfo.Port);

      // Encrypted installations need the server keystore. The 64-bit installation directory is
      // preferred and the plain one is the fallback; if conf\keystore.p12 is missing, the login
      // stops with ClientInsufficientRights.
      if (instSettings.EncryptTraffic)
      {
        string dir = Utilities.GetInstallationDirectoryX64 ();
        if (string.IsNullOrEmpty (dir))
        {
          dir = Utilities.GetInstallationDirectory ();
        }

        string path = System.IO.Path.Combine (dir, @"conf\keystore.p12");
        if (!System.IO.File.Exists (path))
        {
          _log.ErrorFormat ("{0} Encrypted communication enabled, but no certificate file found. Expected location: {1}", nameOfFunction, path);
          return new Error (ErrorCode.ClientInsufficientRights);
        }

        // The server key uses the server SSL port and the keystore file instead of user
        // credentials.
        er = CryptoManager.GetServerEncryptionKey (instSettings.InstallationID, loginInfo.Host, instSettings.SSLPortForServer, path);
        if (er != Error.OK)
        {
          _log.Info (nameOfFunction + " Error get encryption key : " + er);
          return er;
        }
      }

      er = entProxy.Init2 ();
      if (er != Error.OK)
      {
        _log.Info (nameOfFunction +
          " Error init2 EntMgrProxy : " + er.ToString ());
        return er;
      }

      // Registration cases: serviceID below zero with an entity gives a new entity, which is
      // stored and registered. Above zero, the server is asked whether that ID exists:
      // EntIDNotFound leads to a new entity with a new ID, OK re-registers entity.ID, and any
      // other error is only logged. For example, serviceID 42 that the server no longer knows is
      // replaced by NextID. serviceID 0 with an entity matches neither case and stays 0.
      if (serviceID < 0 && entity != null)
      {
        entity.ID = entProxy.NextID;
        // The entity is stored through the default config entity proxy before RegisterService, so
        // the server knows it by the time it is registered with host and port.
        er = GetIConfigEntityMgrProxy ().SetEntity (entity);
        if (er != Error.OK)
        {
          _log.Info (nameOfFunction +
            " Error setting entity for service : " + er.ToString ());
          return er;
        }
        er = entProxy.RegisterService (entity.ID, entity.Type, host, port);
        if (er != Error.OK)
        {
          _log.Info (nameOfFunction +
            " Error regsitering service : " + er.ToString ());
          return er;
        }
        serviceID = entity.ID;
      }
      else if (serviceID > 0 && entity != null)
      {
        IEntity dummy;
        Error getEntityResult = GetIEntityMgrProxy ().GetEntityByID (serviceID, out dummy);
        if (getEntityResult == new Error (ErrorCode.EntIDNotFound))
        {
          entity.ID = entProxy.NextID;
          er = GetIConfigEntityMgrProxy ().SetEntity (entity);
          if (er != Error.OK)
          {
            _log.Info (nameOfFunction +
              " Error setting entity for service : " + er.ToString ());
            return er;
          }
          er = entProxy.RegisterService (entity.ID, entity.Type, host, port);
          if (er != Error.OK)
          {
            _log.Info (nameOfFunction +
              " Error regsitering service : " + er.ToString ());
            return er;
          }
          serviceID = entity.ID;
        }
        else if (getEntityResult == Error.OK)
        {
          // The existing entity is registered under entity.ID, and serviceID then takes that
          // value, so the caller's entity should already carry the ID it is registered under.
          er = entProxy.RegisterService (entity.ID, entity.Type, host, port);
          if (er != Error.OK)
          {
            _log.Info (nameOfFunction +
              " Error regsitering service : " + er.ToString ());
            return er;
          }
          serviceID = entity.ID;
        }
        else
        {
          // Any other lookup failure is only logged; the login carries on with serviceID
          // unchanged.
          _log.Error ("[InitService] Error while trying to Get Entity for ServiceID " + serviceID.ToString () + " " + getEntityResult.ToString ());
        }
      }

      // Reached with a negative ID only when no entity was passed in, because every entity case
      // either assigns an ID or returns.
      if (serviceID < 0)
      {
        serviceID = entProxy.NextID;
        _log.Info (nameOfFunction
          + " New serviceID is: " + serviceID);
      }

      // Auth, event and alarm proxies are started in service mode; the event proxy uses the
      // dispatcher and the final serviceID.
      AuthMgrProxy authProxy = new AuthMgrProxy (entProxy.InstallationID);
      er = authProxy.InitService ();
      if (er != Error.OK)
      {
        _log.Info (nameOfFunction +
          " Error init AuthMgrProxy : " + er.ToString ());
        return er;
      }

      EventMgrProxy eventProxy = new EventMgrProxy (entProxy.InstallationID);
      _log.Info (nameOfFunction
        + " Try to init EvtMgrProxy");
      er = eventProxy.InitService (dispatcher, serviceID);
      if (er != Error.OK)
      {
        _log.Info (nameOfFunction +
          " Error init EvtMgrProxy : " + er.ToString ());
        return er;
      }

      // The alarm proxy is the shared single instance, not one per installation.
      IAlarmMgrProxy alarmMgr = IAlarmMgrProxy.GetInstance ();
      er = alarmMgr.InitService ();
      if (er != Error.OK)
      {
        _log.Info (nameOfFunction +
          " Error init AlarmMgrProxy : " + er.ToString ());
        return er;
      }

      return Error.OK;
    }
    #endregion  // public static functions


    #region Multi Login Stuff

    /// <summary>
    /// True as soon as any connected installation's current profile asks to block UI changes;
    /// installations without an event proxy are skipped.
    /// </summary>
    public static bool BlockUIChanges
    {
      get
      {
        foreach (Guid id in GetInstallationIDs ())
        {
          IEventMgrProxy evt = TryGetIEventMgrProxy (id);
          if (evt != null && evt.Profile.BlockUIChanges)
            return true;
        }
        return false;
      }
    }

    /// <summary>
    /// True if any connected installation's profile asks for confirmation before the client closes.
    /// </summary>
    public static bool ConfirmClosingClient
    {
      get
      {
        foreach (Guid id in GetInstallationIDs ())
        {
          IEventMgrProxy evt = TryGetIEventMgrProxy (id);
          if (evt != null && evt.Profile.AskWhenClose)
            return true;
        }
        return false;
      }
    }

    /// <summary>
    /// Looks up a profile among the children of the fixed Admin-tree entity 103 in the given
    /// installation, using the same rules as the login: an empty name gives the first enabled
    /// child, otherwise the first child with that name. Returns null on any failure, and also when
    /// the reloaded entity is not a Profile.
    /// </summary>
    public static Profile GetUserProfile (Guid installationID, string ProfileName)
    {
      string nameOfFunction = "[CoreServiceHelper.GetUserProfile]";

      IEntityMgrProxy entProxy = GetIEntityMgrProxy (installationID);

      IEntity profileEntity = null;
      IEntity p = entProxy.GetLocalEntity (TreeType.Admin, 103);
      // The fixed id: 103 has been proved by the following investigation:
      // - 101 is the id of the entitytree root of the BrightViewClient called 'ProfileTree',
      // - 102 is the id of the worldprofile root,
      // - 103 is the id of the worldproifle itself
      // If these numbers change again in a future release (due to system updates)
      // the id which is initialized by appdata.system should be taken.

      foreach (IEntity child in p.Children)
      {
        // If the user does not want a dedicated profile,
        // take the first in the list
        if (ProfileName.Length == 0
            || ProfileName.Equals (string.Empty))
        {
          if (!child.Enabled) // take only the first enabled profile
          {
            continue;
          }
          profileEntity = child;

          break;
        }
        //Otherwise look over the list to find an
        //entity with that specific name
        else if (child.Name.Equals (ProfileName))
        {
          profileEntity = child;
          break;
        }
      }

      if (profileEntity == null)
      {
        _log.Error (nameOfFunction + " Did not find Profile [ " + ProfileName + " ]");
        return null;
      }

      // Force a reload of the Profile Entity
      // in order to have all additional information available
      Error er = entProxy.GetEntityByID (profileEntity.ID, out profileEntity);
      if (er != Error.OK)
      {
        _log.Error (nameOfFunction + " Could not load Profile [ "
          + ProfileName + " ] : " + er.ToString ());
        return null;
      }

      if (profileEntity == null
          || !profileEntity.Enabled)
      {
        _log.Error (nameOfFunction + " Profile [ "
          + ProfileName + " ] is not enabled");
        return null;
      }


      Profile prof = profileEntity as Profile;

      return prof;
    }

    #endregion

    #region DisposeProxies

    /// <summary>
    /// Disposes all proxies.
    /// </summary>
    public static void DisposeProxies ()
    {
      TryDisposeIEntityMgrProxy ();
      TryDisposeIAuthMgrProxy ();
      TryDisposeIEventMgrProxy ();
      IAlarmMgrProxy.DisposeInstance ();
    }

    #endregion

    #region General Functions

    /// <summary>
    /// Returns null when the alarm's event is not AlarmTriggeredArgs; the overload below handles
    /// the null.
    /// </summary>
    public static TriggerArgs GetTriggerForAlarm (ITriggeredAlarm tAlarm)
    {
      AlarmTriggeredArgs args = tAlarm.Event as AlarmTriggeredArgs;

      return GetTriggerForAlarm (args);
    }

    public static TriggerArgs GetTriggerForAlarm (AlarmTriggeredArgs args)
    {
      if (args != null)
      {
        return args.Trigger;
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Returns the ID of the source entity's parent in the local tree, or -1 when the source or its
    /// parent is not found locally.
    /// </summary>
    public static long GetEntityIDForTrigger (Guid installationID, long sourceID)
    {
      long entID = -1;
      IEntity src = GetIEntityMgrProxy (installationID).GetLocalEntity (sourceID);

      if (src != null && src.Parent != null)
      {
        entID = src.Parent.ID;
      }
      return entID;
    }

    /// <summary>
    /// Returns a copy from the Admin tree, or null when GetEntityIDForTrigger gave -1.
    /// </summary>
    public static IEntity GetEntityForTrigger (Guid installationID, long sourceID)
    {
      IEntity src = null;
      long entID = GetEntityIDForTrigger (installationID, sourceID);

      if (entID >= 0)
      {
        src = GetIEntityMgrProxy (installationID).GetLocalEntityCopy (TreeType.Admin, entID);
      }

      return src;
    }

    /// <summary>
    /// Picks one entity of type t from the default installation, among those whose ancestors are
    /// all enabled and whose proxy error check returns 0. Returns null when none qualify.
    /// Next(count) gives an index from 0 to count - 1.
    /// </summary>
    public static IEntity GetRandomEntity (EntityType t)
    {
      List<IEntity> entities = new List<IEntity> ();
      IEntityMgrProxy ent = GetIEntityMgrProxy ();

      foreach (IEntity e in ent.GetLocalEntityCopiesByType (t))
      {
        if (ent.AreAllParentsEnabled (e.ID, true)
            && ent.AreAllParentsWithoutError (e.ID, true) == 0)
        {
          entities.Add (e);
        }
      }
      if (entities.Count > 0)
      {
        int rnd = Utilities.Rnd.Next (entities.Count);
        return entities[rnd];
      }
      return null;
    }

    /// <summary>
    /// Returns a list of connected installation information.
    /// </summary>
    public static IEnumerable<string> LogInstallationInformation ()
    {
      System.Collections.Generic.List<string> loginformations = new System.Collections.Generic.List<string> ();
      // The empty or "No " prefix turns the line into either "Multi Installation Login" or "No
      // Multi Installation Login".
      loginformations.Add (string.Format ("Client {0}, {1}Multi Installation Login", Utilities.VersionAsString,
        (IsMultiInstallationLogin ? "" : "No ")));

      if (_installationIDs.Count == 0)
      {
        loginformations.Add ("Not connected to any server");
      }

      foreach (Guid installationID in _installationIDs)
      {
        IEntityMgrProxy iEntityMgr = GetIEntityMgrProxy (installationID);
        ILicenseManager iLicenseMan = GetILicenseManager (installationID);

        string licenseInfo = string.Empty;

        // The licence text has three cases: no licence manager, a null licence (trial), or the
        // installation number with the product name.
        if (iLicenseMan == null)
        {
          licenseInfo = "Unknown INR";
        }
        else if (iLicenseMan.License.IsNullLicense)
        {
          licenseInfo = "Trial period without license";
        }
        else
        {
          licenseInfo = string.Format ("INR {0} with {1}", iLicenseMan.InstallationNumber, iLicenseMan.ProductName);
        }

        loginformations.Add (string.Format ("Server {0}, Version {1}, {2}, InstallationID {3}", GetLongInstallationName (installationID), 
          iEntityMgr != null ? iEntityMgr.VersionAsString : "Unknown",
          licenseInfo, installationID));
      }

      return loginformations;
    }

    #endregion

    /// <summary>
    /// Indicates over multiple installation.
    /// </summary>
    public static bool IsMultiInstallationLogin
    {
      get;
      private set;
    }

    /// <summary>
    /// Delegate target handed to JoystickManagerFactory in the static constructor.
    /// </summary>
    private static bool getMultiInstallationLogin ()
    {      
      return IsMultiInstallationLogin;
    }

    #region OnInstallationAdded/OnInstallationRemoved
    //-----------------------------------------------
    // OnInstallationAdded/OnInstallationRemoved
    //-----------------------------------------------

    /// <summary>
    /// Informs that a new installation has been added. It is allowed to execute a blocking function in the callback.
    /// </summary>
    /// <param name="Guid">The added Guid.</param>
    public static event Action<Guid> OnInstallationAdded;

    /// <summary>
    /// Informs the connected installation has been removed. It is allowed to execute a blocking function in the callback.
    /// </summary>
    /// <param name="Guid">The removed Guid.</param>
    public static event Action<Guid> OnInstallationRemoved;


    /// <summary>
    /// Sends <see cref="OnInstallationAdded"/> to all connected clients.
    /// </summary>
    public static void FireInstallationAdded (Guid installationID)
    {
      // Adding is idempotent, so calling this after RegisterEventMgrProxy has already listed the
      // ID adds no duplicate; the multi flag still gets re-evaluated.
      if (!_installationIDs.Contains (installationID))
        _installationIDs.Add(installationID);

      if (_installationIDs.Count > 1)
        IsMultiInstallationLogin = true;

      if (OnInstallationAdded != null)
      {
        // If one subscriber throws, the remaining handlers in the multicast chain do not run; the
        // exception is only logged as a warning.
        try { OnInstallationAdded (installationID); }
        catch (Exception e) { _log.Warn ("[CoreServiceHelper.FireInstallationAdded]", e); }
      }
    }

    /// <summary>
    /// Disconnect from installation by, removing
    /// the selected id from the list of connected installations
    /// </summary>
    /// <param name="installationID"></param>
    public static void RemoveInstallation (Guid installationID)
    {
      // Order matters: the reconnect loop is cancelled first, then the ID is removed and the flag
      // updated, then subscribers are told while the proxies are still registered, and only then
      // is each proxy disposed before being deregistered, since disposal looks it up through the
      // registry.
      _reconnectThreads[installationID] = false;
      _installationIDs.Remove (installationID);
      if (_installationIDs.Count < 2)
        IsMultiInstallationLogin = false;

      if (OnInstallationRemoved != null)
      {
        try { OnInstallationRemoved (installationID); }
        catch (Exception e) { _log.Warn ("[CoreServiceHelper.DisconnectInstallation] Exception calling OnInstallationDisconnected", e); }
      }

      TryDisposeIEntityMgrProxy (installationID);
      DeregisterEntityMgrProxy (installationID);
      TryDisposeIAuthMgrProxy (installationID);
      DeregisterAuthMgrProxy (installationID);
      TryDisposeIEventMgrProxy (installationID);
      DeregisterEventMgrProxy (installationID);
    }

    #endregion  // OnInstallationAdded/OnInstallationRemoved

    #region OnInstallationReconnected / OnInstallationDisconnected

    /// <summary>
    /// Indicates the connection has been reconnected.
    /// </summary>
    public static event Action<Guid> OnInstallationReconnected;

    /// <summary>
    /// Indicates the connection has been disconnected.
    /// </summary>
    public static event Action<Guid> OnInstallationDisconnected;

    /// <summary>
    /// Proxy request disconnect of connection.
    /// </summary>
    /// <param name="installationID"></param>
    private static void onProxyDisconnected (Guid installationID)
    {
      // Both entity and event proxies subscribe here, so one lost connection may raise
      // OnInstallationDisconnected more than once. Handler exceptions are not caught and go back
      // to the proxy that raised the event.
      if (OnInstallationDisconnected != null)
      {
        OnInstallationDisconnected (installationID);
      }
    }

    /// <summary>
    /// Try to reconnect the installation for the given ID.
    /// </summary>
    /// <param name="installationID"></param>
    public static void StartReconnect (Guid installationID)
    {
      // Each call starts a new background thread, which does not keep the process alive. Threads
      // for the same ID share one flag, so a single RemoveInstallation stops them all.
      _reconnectThreads[installationID] = true;
      System.Threading.Thread thread = new Thread (reconnectThread);
      thread.IsBackground = true;
      thread.Start (installationID);
    }

    /// <summary>
    /// Try to reconnect.
    /// </summary>
    /// <param name="state"></param>
    private static void reconnectThread (object state)
    {
      // Runs on the reconnect thread. Credentials, profile and address come from a settings copy
      // taken once at start, so later settings changes are not seen by this attempt.
      Guid ID = (Guid)state;
      InstallationSettings settings = Configuration.Conf.GetInstallationSettingsCopy (ID);

      Guid installationID;
      LoginInfo loginInfo = new LoginInfo ();
      loginInfo.Host = settings.EntityMgr.Host;
      loginInfo.Port = settings.EntityMgr.Port;
      loginInfo.User = settings.Authentication.TransientUsername;
      loginInfo.Pass = settings.Authentication.TransientPass;
      loginInfo.Pass2 = settings.Authentication.TransientPass2;
      loginInfo.Profile = settings.Authentication.TransientProfile;
      loginInfo.UseAdLogin = settings.Authentication.UseADLogin;

      // Each attempt first disposes this installation's proxies and then runs a full client login
      // with the reduced event types. Success ends the thread, after OnInstallationReconnected
      // fires if there are subscribers.
      while (_reconnectThreads[ID])
      {
        TryDisposeIEntityMgrProxy (ID);
        TryDisposeIAuthMgrProxy (ID);
        TryDisposeIEventMgrProxy (ID);

        Error er = addClientConnection (loginInfo, GetReducedClientEventTypes (), out installationID);

        if (er == Error.OK)
        {
          // Checked again because RemoveInstallation may have cleared the flag during the login;
          // if it did, the loop condition ends the thread without raising the event.
          if (_reconnectThreads[ID] == true)
          {
            if (OnInstallationReconnected != null)
            {
              OnInstallationReconnected (ID);
              return;
            }
            break;
          }
        }
        else
        {
          // Waits 60000 ms (one minute) after a failed attempt, so a cancellation can take up to a
          // minute to be noticed.
          Thread.Sleep (60000);
        }
      }
    }
    #endregion

    #region Event Handling

    public static event IVSEventHandler OnEntityChanged;

    /// <summary>
    /// Relays entity-manager change events from every registered entity proxy to the subscribers of
    /// OnEntityChanged.
    /// </summary>
    private static void onEntityChangedOccured (IVSEventArgs args)
    {
      if (OnEntityChanged != null)
      {
        Utilities.CallDelegate ("CoreServiceHelper.onEntityChangedOccured",
                                     OnEntityChanged, args);
      }
    }

    #endregion //Event Handling

    #region onAuthDataChanged Event

    public static event Action<AuthDataChangedEventArgs> OnAuthDataChanged;

    #region onAuthDataChangedCompleteOccured

    /// <summary>
    /// Relays the auth proxy's "stored" notification; hooked up in RegisterAuthMgrProxy.
    /// </summary>
    private static void onAuthDataChangedCompleteOccured (
      object sender, AuthDataChangedEventArgs args)
    {
      if (OnAuthDataChangedComplete != null)
      {
        Utilities.CallDelegate ("CoreServiceHelper.onAuthDataChangedCompleteOccured",
                                     OnAuthDataChangedComplete, args);
      }
    }

    /// <summary>
    /// Informs that something within the authentication changed.
    /// Unlike onAuthDataChanged, this event should be raised
    /// when the data is stored within the truck.
    /// </summary>
    public static event Action<AuthDataChangedEventArgs> OnAuthDataChangedComplete;

    #endregion //onAuthDataChangedCompleteOccured

    #region onAuthDataChangedOccured

    /// <summary>
    /// Relays the auth proxy's early change notification, as opposed to the Complete event above.
    /// </summary>
    private static void onAuthDataChangedOccured (
      object sender, AuthDataChangedEventArgs args)
    {
      if (OnAuthDataChanged != null)
      {
        Utilities.CallDelegate ("CoreServiceHelper.onOnAuthDataChangedOccured",
                                     OnAuthDataChanged, args);
      }
    }

    #endregion onAuthDataChangedOccured

    #endregion //onAuthDataChanged Event

    #region onIVSEventOccured Event

    public static event Action<IVSEventArgs> OnIVSEvent;

    /// <summary>
    /// Relays every IVS event from every registered event proxy to OnIVSEvent, so subscribers get
    /// events from all installations.
    /// </summary>
    private static void onIVSEventOccured (IVSEventArgs args)
    {
      if (OnIVSEvent != null)
      {
        Utilities.CallDelegate ("CoreServiceHelper.onIVSEventOccured",
                                     OnIVSEvent, args);
      }
    }

    #endregion //onIVSEventOccured Event

    #region onProfileChangedOccured Event
    public static event Action<Guid> OnProfileChanged;

    /// <summary>
    /// The sender is always an EventMgrProxy, because this handler is only attached in
    /// RegisterEventMgrProxy; its installation ID is what subscribers receive.
    /// </summary>
    private static void onProfileChangedOccured (object sender, EventArgs args)
    {
      if (OnProfileChanged != null)
      {
        Guid installationID = ((EventMgrProxy) sender).InstallationID;

        Utilities.CallDelegate ("CoreServiceHelper.onProfileChangedOccured",
                                     OnProfileChanged, installationID);
      }
    }

    #endregion

    /// <summary>
    /// Prefixes the short installation name only while several installations are connected. For
    /// example, "Camera 1" becomes "[North] Camera 1"; with one installation it stays "Camera 1".
    /// </summary>
    public static string FormatName (Guid installationID, string name)
    {
      if (IsMultiInstallationLogin)
      {
        return string.Format ("[{0}] {1}", GetShortInstallationName (installationID), name);
      }

      return name;
    }

    /// <summary>
    /// Name priority: the user-specified name, then the root name of the installation's user tree
    /// if an entity proxy exists, then the default name from settings.
    /// </summary>
    public static string GetShortInstallationName (Guid installationID)
    {
      string name = string.Empty;

      InstallationSettings installationSettings = Configuration.Conf.GetInstallationSettings (installationID);
      IEntityMgrProxy mgr = TryGetIEntityMgrProxy (installationID);

      if (!string.IsNullOrEmpty (installationSettings.UserSpecifiedName))
      {
        name = installationSettings.UserSpecifiedName;
      }
      else if (mgr != null)
      {
        name = mgr.UserTreeRoot.Name;
      }
      else
      {
        name = installationSettings.DefaultName;
      }
      return name;
    }

    /// <summary>
    /// Same name priority as the short form, followed by the entity manager host in brackets when
    /// one is recorded, such as "North (hostA)".
    /// </summary>
    public static string GetLongInstallationName (Guid installationID)
    {
      string name = string.Empty;
      string host = string.Empty;

      InstallationSettings installationSettings = Configuration.Conf.GetInstallationSettings (installationID);
      IEntityMgrProxy mgr = TryGetIEntityMgrProxy (installationID);

      if (!string.IsNullOrEmpty (installationSettings.UserSpecifiedName))
      {
        name = installationSettings.UserSpecifiedName;
      }
      else if (mgr != null)
      {
        name = mgr.UserTreeRoot.Name;
      }
      else
      {
        name = installationSettings.DefaultName;
      }

      host = installationSettings.EntityMgr.Host;


      if (string.IsNullOrEmpty (host))
      {
        return name;
      }
      else
      {
        return string.Format ("{0} ({1})", name, host);
      }
    }

    /// <summary>
    /// Returns a copy so callers can iterate while installations are added or removed elsewhere.
    /// </summary>
    public static List<Guid> GetInstallationIDs ()
    {
      return new List<Guid> (_installationIDs);
    }

    #region Installation IDs registration
    // private fields
    static List<Guid> _installationIDs = new List<Guid>();
    public static Guid ConfigInstallationID { get; set; }
    public static Guid ReportInstallationID { get; set; }
    #endregion

    #region Entity Handling

    #region EntityProxys
    #region EntityProxy Registration

    /// <summary>
    /// At most one proxy per installation ID, because RegisterEntityMgrProxy deregisters the old
    /// entry before adding the new one.
    /// </summary>
    static List<EntityMgrProxy> _entProxies = new List<EntityMgrProxy>();

    /// <summary>
    /// Replaces any earlier proxy for the same installation, then hooks entity changes and
    /// disconnects into this class's relays.
    /// </summary>
    internal static void RegisterEntityMgrProxy (EntityMgrProxy proxy)
    {
      DeregisterEntityMgrProxy (proxy.InstallationID);
      proxy.OnEntityChanged += new IVSEventHandler (onEntityChangedOccured);
      proxy.OnDisconnected += new Action<Guid> (onProxyDisconnected);

      _entProxies.Add (proxy);
    }

    /// <summary>
    /// Unhooks the change relay from whatever proxy is registered for the ID, then removes every
    /// list entry with that ID.
    /// </summary>
    internal static void DeregisterEntityMgrProxy (Guid installationID)
    {
      IEntityMgrProxy proxy = TryGetIEntityMgrProxy (installationID);
      if (proxy != null)
      {
        proxy.OnEntityChanged -= new IVSEventHandler (onEntityChangedOccured);
      }
      _entProxies.RemoveAll (p => p.InstallationID.Equals (installationID));
    }

    #endregion

    /// <summary>
    /// Disposes the default entity proxy and logs, but does not rethrow, any exception, so the
    /// login paths can always carry on with a fresh connection.
    /// </summary>
    public static void TryDisposeIEntityMgrProxy ()
    {
      IEntityMgrProxy entProxy = GetIEntityMgrProxy ();
      if (entProxy != null)
      {
        try
        {
          entProxy.Dispose ();
        }
        catch (Exception e)
        {
          _log.Warn ("[CoreServiceHelper.TryDisposeIEntityMgrProxy] Exception in entProxy.Dispose", e);
        }
      }
    }

    public static void TryDisposeIEntityMgrProxy (Guid installationID)
    {
      IEntityMgrProxy entProxy = TryGetIEntityMgrProxy (installationID);
      if (entProxy != null)
      {
        try
        {
          entProxy.Dispose ();
        }
        catch (Exception e)
        {
          _log.Warn ("[CoreServiceHelper.TryDisposeIEntityMgrProxy] Exception in entProxy.Dispose for " + installationID, e);
        }
      }
    }

    /// <summary>
    /// The entity and config-entity getters return the same registered object; the plain interface
    /// is the narrower view of it.
    /// </summary>
    public static IEntityMgrProxy GetIEntityMgrProxy ()
    {
      return GetIConfigEntityMgrProxy ();
    }

    public static IEntityMgrProxy GetIEntityMgrProxy (Guid installationID)
    {
      return GetIConfigEntityMgrProxy (installationID);
    }

    public static IEntityMgrProxy TryGetIEntityMgrProxy (Guid installationID)
    {
      return TryGetIConfigEntityMgrProxy (installationID);
    }

    /// <summary>
    /// When installations are listed, the proxy of the first one is returned, or null if it has
    /// none; there is no fallback to another proxy in that case.
    /// </summary>
    public static ICEntityMgrProxy GetIConfigEntityMgrProxy ()
    {
      ICEntityMgrProxy proxy = null;
      if (_installationIDs.Count > 0)
      {
        proxy = GetIConfigEntityMgrProxy (_installationIDs[0]);
      }
      // When not logged in, this list will be empty, and proxys won't be registered
      // But Defaults() might be called before an ENT connection exists
      // so we need to get us any proxy in this case, to avoid NullReference Exceptions
      else if (_entProxies.Count > 0)
      {
        proxy = _entProxies[0];
      }
      return proxy;
    }

    /// <summary>
    /// Linear search by installation ID; returns null when nothing is registered for it.
    /// </summary>
    public static ICEntityMgrProxy TryGetIConfigEntityMgrProxy (Guid installationID)
    {
      return _entProxies.Find (p => p.InstallationID.Equals (installationID));
    }

    /// <summary>
    /// Same lookup as the Try form, so it also returns null rather than throwing when the proxy is
    /// missing.
    /// </summary>
    public static ICEntityMgrProxy GetIConfigEntityMgrProxy (Guid installationID)
    {
      ICEntityMgrProxy proxy = TryGetIConfigEntityMgrProxy (installationID);
      return proxy;
    }


    /// <summary>
    /// Licence manager of the default entity proxy, or null when no proxy exists.
    /// </summary>
    public static ILicenseManager GetILicenseManager ()
    {
      IEntityMgrProxy proxy = null;
      ILicenseManager licMgr = null;

      proxy = GetIEntityMgrProxy ();
      if (proxy != null)
      {
        licMgr = proxy.LicenseManager;
      }

      return licMgr;
    }

    public static ILicenseManager GetILicenseManager (Guid installationID)
    {
      ILicenseManager licMgr = null;

      IEntityMgrProxy proxy = GetIEntityMgrProxy (installationID);
      if (proxy != null)
      {
        licMgr = proxy.LicenseManager;
      }
      return licMgr;
    }

    public static ILicenseManager TryGetILicenseManager (Guid installationID)
    {
      ILicenseManager licMgr = null;

      IEntityMgrProxy proxy = TryGetIEntityMgrProxy (installationID);
      if (proxy != null)
      {
        licMgr = proxy.LicenseManager;
      }
      return licMgr;
    }

    #endregion  // EntityProxys

    #region Additional Functions for all EntityMgrs

    /// <summary>
    /// Collects entities of one type from every installation whose entity proxy is Ready;
    /// installations that are not ready are skipped silently. For example, if the second of three
    /// installations fails with error X, the result holds the first and third installations'
    /// entities and returns X, because rMin keeps the last failure.
    /// </summary>
    public static Error GetEntitiesByType(EntityType type, out System.Collections.Generic.List<IEntity> entities)
    {
      entities = new System.Collections.Generic.List<IEntity> ();
      Error rMin = Error.OK;

      foreach (Guid instID in CoreServiceHelper.GetInstallationIDs())
      {
        IEntityMgrProxy entityMgrProxy = CoreServiceHelper.GetIEntityMgrProxy (instID);

        if (entityMgrProxy != null && entityMgrProxy.State == ProxyState.Ready)
        {
          System.Collections.Generic.IList<IEntity> tmpEnumerable;
          Error tempError = entityMgrProxy.GetEntitiesByType (type, out tmpEnumerable);

          if (tempError == Error.OK)
          {
            entities.AddRange (tmpEnumerable);
          }
          else
          {
            rMin = tempError;
          }
        }
      }

      return rMin;
    }

    /// <summary>
    /// Splits the identifiers by installation and asks each Ready proxy only for its own entity
    /// IDs. An installation with no matching identifiers is still asked, with an empty list; errors
    /// follow the same last-failure rule as GetEntitiesByType.
    /// </summary>
    public static Error GetEntitiesByIDs(System.Collections.Generic.List<SolneDor.IVS.Globals.EntityIdentifier> identifiers, out System.Collections.Generic.List<IEntity> entities)
    {
      entities = new System.Collections.Generic.List<IEntity>();
      Error rMin = Error.OK;

      foreach (Guid instID in GetInstallationIDs ())
      {
        IEntityMgrProxy entityMgrProxy = GetIEntityMgrProxy (instID);

        if (entityMgrProxy != null && entityMgrProxy.State == ProxyState.Ready)
        {
          System.Collections.Generic.List<IEntity> tmpEnumerable;
          Error tempError = entityMgrProxy.GetEntitiesByIDs (identifiers.FindAll (id => id.InstallationID == instID).ConvertAll (id => id.EntityID), out tmpEnumerable);

          if (tempError == Error.OK)
          {
            entities.AddRange (tmpEnumerable);
          }
          else
          {
            rMin = tempError;
          }
        }
      }

      return rMin;
    }

    /// <summary>
    /// False when the entity's installation has no licence manager.
    /// </summary>
    public static bool IsLicensed (IEntity entity)
    {
      bool allowed = false;
      ILicenseManager licManager = GetILicenseManager (entity.InstallationID);
      if (licManager != null)
      {
        allowed = licManager.IsLicensed (entity);
      }
      return allowed;
    }

    // This function returns the status of the entity
    // or of the first parent with an error cleared flag
    // -1 = No Error cleared (or like) flag found
    public static int AreAllParentsWithoutError (IEntity entity)
    {
      // Falls back to the entity's own status when its installation has no proxy or the entity is
      // not in that proxy's local tree.
      IEntityMgrProxy entMgrProxy = CoreServiceHelper.TryGetIEntityMgrProxy (entity.InstallationID);
      if (entMgrProxy == null)
        return entity.Status;

      if (entMgrProxy.GetLocalEntity (entity.ID) == null)
      {
        return entity.Status;
      }
      return AreAllParentsWithoutError (entity.InstallationID, entity.ID);
    }

    // This function returns the status of the entity
    // or of the first parent with an error cleared flag
    // -1 = No Error cleared (or like) flag found
    public static int AreAllParentsWithoutError (Guid installationID, long entityID)
    {
      // Walks from the entity toward the root, keeping the last status seen and stopping at the
      // first one IsStatusError reports. So a parent in error gives the parent's status, no errors
      // gives the root's status, and an entity that is not found gives -1.
      int status = -1;
      IEntityMgrProxy entMgrProxy = CoreServiceHelper.TryGetIEntityMgrProxy (installationID);
      if (entMgrProxy != null)
      {
        IEntity p = entMgrProxy.GetLocalEntity (entityID);

        while (p != null)
        {
          status = p.Status;
          if (p.IsStatusError ())
            break;

          p = p.Parent;
        }
      }
      return status;
    }

    public static bool AreAllParentsEnabled (Guid installationID, long entityID)
    {
      // True only when the entity exists locally and it and every ancestor are enabled; a missing
      // proxy or entity gives false.
      bool allParentsAreEnabled = false;
      IEntityMgrProxy entMgrProxy = TryGetIEntityMgrProxy (installationID);
      if (entMgrProxy != null)
      {
        IEntity p = entMgrProxy.GetLocalEntity (entityID);

        if (p != null)
        {
          allParentsAreEnabled = true;
          while (p != null)
          {
            if (!p.Enabled)
            {
              allParentsAreEnabled = false;
              break;
            }
            p = p.Parent;
          }
        }
      }
      return allParentsAreEnabled;
    }

    public static bool AreAllParentsEnabled (IEntity entity)
    {
      // Uses the entity's own Enabled value when its tree cannot be walked, so an entity not known
      // locally is judged by itself alone.
      IEntityMgrProxy entMgrProxy = TryGetIEntityMgrProxy (entity.InstallationID);
      if (entMgrProxy == null)
        return entity.Enabled;

      if (entMgrProxy.GetLocalEntity (entity.ID) == null)
      {
        return entity.Enabled;
      }
      return AreAllParentsEnabled (entity.InstallationID, entity.ID);
    }

    public static bool IsSubType (EntityType type, IEntity entity)
    {
      bool isSubtype = false;
      IEntityMgrProxy entMgrProxy = TryGetIEntityMgrProxy (entity.InstallationID);
      // Without a proxy for the entity's installation, the first connected installation's type
      // hierarchy is used; with no installation connected, the [0] indexer throws.
      if (entMgrProxy == null)
        entMgrProxy = GetIEntityMgrProxy (GetInstallationIDs ()[0]);

      if (entMgrProxy != null)
      {
        isSubtype = entMgrProxy.IsSubType (type, entity.Type);
      }
      return isSubtype;
    }

    /// <summary>
    /// Both ID helpers go straight to the installation's entity proxy and throw when none is
    /// registered.
    /// </summary>
    public static long NextID (Guid installationID)
    {
      return GetIEntityMgrProxy (installationID).NextID;
    }

    public static long NextEventID (Guid installationID)
    {
      return GetIEntityMgrProxy (installationID).NextEventID;
    }

    #endregion
    #endregion

    #region AuthMgrProxies
    #region AuthMgrProxy Registration

    /// <summary>
    /// At most one auth proxy per installation, kept the same way as _entProxies.
    /// </summary>
    static List<AuthMgrProxy> _authProxies = new List<AuthMgrProxy>();

    /// <summary>
    /// Replaces any earlier auth proxy for the installation, then hooks both auth-data events into
    /// the relays.
    /// </summary>
    internal static void RegisterAuthMgrProxy (AuthMgrProxy proxy)
    {
      DeregisterAuthMgrProxy (proxy.InstallationID);
      proxy.OnAuthDataChanged += new AuthDataChangedHandler (onAuthDataChangedOccured);
      proxy.OnAuthDataChangedComplete += new AuthDataChangedHandler (onAuthDataChangedCompleteOccured);

      _authProxies.Add (proxy);
    }

    internal static void DeregisterAuthMgrProxy (Guid installationID)
    {
      IAuthMgrProxy proxy = TryGetIAuthMgrProxy (installationID);
      if (proxy != null)
      {
        proxy.OnAuthDataChanged -= new AuthDataChangedHandler (onAuthDataChangedOccured);
        proxy.OnAuthDataChangedComplete -= new AuthDataChangedHandler (onAuthDataChangedCompleteOccured);
      }
      _authProxies.RemoveAll (p => p.InstallationID.Equals (installationID));
    }

    #endregion

    /// <summary>
    /// Disposes the default auth proxy, which GetIAuthMgrProxy picks by registration order rather
    /// than installation order; exceptions are logged, not rethrown.
    /// </summary>
    public static void TryDisposeIAuthMgrProxy ()
    {
      IAuthMgrProxy entProxy = GetIAuthMgrProxy ();
      if (entProxy != null)
      {
        try
        {
          entProxy.Dispose ();
        }
        catch (Exception e)
        {
          _log.Warn ("[CoreServiceHelper.TryDisposeIAuthMgrProxy] Exception in entProxy.Dispose", e);
        }
      }
    }

    public static void TryDisposeIAuthMgrProxy (Guid installationID)
    {
      IAuthMgrProxy entProxy = TryGetIAuthMgrProxy (installationID);
      if (entProxy != null)
      {
        try
        {
          entProxy.Dispose ();
        }
        catch (Exception e)
        {
          _log.Warn ("[CoreServiceHelper.TryDisposeIEntityMgrProxy] Exception in entProxy.Dispose for " + installationID, e);
        }
      }
    }

    /// <summary>
    /// Unlike the entity and event getters, this ignores _installationIDs and returns the first
    /// registered auth proxy, or null when there is none.
    /// </summary>
    public static IAuthMgrProxy GetIAuthMgrProxy ()
    {
      AuthMgrProxy proxy = null;
      if (_authProxies.Count > 0)
      {
        proxy = _authProxies[0];
      }
      return proxy;
    }

    public static IAuthMgrProxy GetIAuthMgrProxy (Guid installationID)
    {
      return GetIConfigAuthMgrProxy (installationID);
    }

    /// <summary>
    /// Prefers the first listed installation; the fallback to any registered proxy applies only
    /// while no installation is listed, as the comment below explains.
    /// </summary>
    public static ICAuthMgrProxy GetIConfigAuthMgrProxy ()
    {
      ICAuthMgrProxy proxy = null;
      if (_installationIDs.Count > 0)
      {
        proxy = GetIConfigAuthMgrProxy (_installationIDs[0]);
      }
      // When not logged in, this list will be empty, and proxys won't be registered
      // But Defaults() might be called before an ENT connection exists
      // so we need to get us any proxy in this case, to avoid NullReference Exceptions
      else if (_authProxies.Count > 0)
      {
        proxy = _authProxies[0];
      }
      return proxy;
    }

    public static IAuthMgrProxy TryGetIAuthMgrProxy (Guid installationID)
    {
      return TryGetIConfigAuthMgrProxy (installationID);
    }

    public static ICAuthMgrProxy TryGetIConfigAuthMgrProxy (Guid installationID)
    {
      return _authProxies.Find (p => p.InstallationID.Equals (installationID));
    }

    public static ICAuthMgrProxy GetIConfigAuthMgrProxy (Guid installationID)
    {
      ICAuthMgrProxy proxy = TryGetIConfigAuthMgrProxy (installationID);
      return proxy;
    }

    #endregion

    #region Right Functions
    /// <summary>
    /// Asks the auth proxy of the entity's installation whether the current user holds the right on
    /// this entity ID.
    /// </summary>
    public static bool HasRight (IEntity entity, RightType right)
    {
      return GetIAuthMgrProxy (entity.InstallationID).HasRight (entity.ID, right);
    }
    #endregion

    #region EventMgrProxies
    #region EventMgrProxy Registration

    /// <summary>
    /// At most one event proxy per installation, kept like the other registries.
    /// </summary>
    static List<EventMgrProxy> _evtProxies = new List<EventMgrProxy>();

    /// <summary>
    /// Besides hooking events and disconnects, this adds the installation to _installationIDs,
    /// which is what makes the installation show up in GetInstallationIDs and in the
    /// multi-installation loops. The multi flag and OnInstallationAdded are left to
    /// FireInstallationAdded.
    /// </summary>
    internal static void RegisterEventMgrProxy (EventMgrProxy proxy)
    {
      DeregisterEventMgrProxy (proxy.InstallationID);
      proxy.OnIVSEvent += new IVSEventHandler (onIVSEventOccured);
      proxy.OnProfileChanged += new EventHandler (onProfileChangedOccured);
      proxy.OnDisconnected += new Action<Guid> (onProxyDisconnected);

      _evtProxies.Add (proxy);

      if (!_installationIDs.Contains (proxy.InstallationID))
      {
        _installationIDs.Add (proxy.InstallationID);
      }
    }

    /// <summary>
    /// Unhooks all three relays and removes the proxy. The installation ID stays listed;
    /// RemoveInstallation removes it separately.
    /// </summary>
    internal static void DeregisterEventMgrProxy (Guid installationID)
    {
      IEventMgrProxy proxy = TryGetIEventMgrProxy (installationID);
      if (proxy != null)
      {
        proxy.OnIVSEvent -= new IVSEventHandler (onIVSEventOccured);
        proxy.OnProfileChanged -= new EventHandler (onProfileChangedOccured);
        proxy.OnDisconnected -= new Action<Guid> (onProxyDisconnected);
      }
      _evtProxies.RemoveAll (p => p.InstallationID.Equals (installationID));
    }

    #endregion

    /// <summary>
    /// Disposes the first installation's event proxy and logs any exception without rethrowing it.
    /// </summary>
    public static void TryDisposeIEventMgrProxy ()
    {
      IEventMgrProxy entProxy = GetIEventMgrProxy ();
      if (entProxy != null)
      {
        try
        {
          entProxy.Dispose ();
        }
        catch (Exception e)
        {
          _log.Warn ("[CoreServiceHelper.TryDisposeIEventMgrProxy] Exception in entProxy.Dispose", e);
        }
      }
    }

    public static void TryDisposeIEventMgrProxy (Guid installationID)
    {
      IEventMgrProxy entProxy = TryGetIEventMgrProxy (installationID);
      if (entProxy != null)
      {
        try
        {
          entProxy.Dispose ();
        }
        catch (Exception e)
        {
          _log.Warn ("[CoreServiceHelper.TryDisposeIEventMgrProxy] Exception in entProxy.Dispose for " + installationID, e);
        }
      }
    }

    /// <summary>
    /// The installation-first choice with an any-proxy fallback matches GetIConfigEntityMgrProxy.
    /// </summary>
    public static IEventMgrProxy GetIEventMgrProxy ()
    {
      IEventMgrProxy proxy = null;
      if (_installationIDs.Count > 0)
      {
        proxy = GetIEventMgrProxy (_installationIDs[0]);
      }
      // When not logged in, this list will be empty, and proxys won't be registered
      // But Defaults() might be called before an ENT connection exists
      // so we need to get us any proxy in this case, to avoid NullReference Exceptions
      else if (_evtProxies.Count > 0)
      {
        proxy = _evtProxies[0];
      }
      return proxy;
    }

    public static IEventMgrProxy TryGetIEventMgrProxy (Guid installationID)
    {
      return _evtProxies.Find (p => p.InstallationID.Equals (installationID));
    }

    public static IEventMgrProxy GetIEventMgrProxy (Guid installationID)
    {
      IEventMgrProxy proxy = TryGetIEventMgrProxy (installationID);
      return proxy;
    }

    /// <summary>
    /// Queries events from all installations in parallel with delegate BeginInvoke, then blocks
    /// until each finishes. It returns one (installation, Error) pair per installation it asked,
    /// and the events of the successful ones.
    /// </summary>
    public static List<KeyValuePair<Guid, Error>> GetEvents (long start, long stop, List<EventType> eventTypes, List<EntityIdentifier> sourceIDs, string searchString, int maxEventCount, out List<IVSEventArgs> events)
    {
      List<KeyValuePair<Guid, Error>> results = new List<KeyValuePair<Guid, Error>>();

      events = new List<IVSEventArgs> ();

      System.Collections.Generic.Dictionary<System.IAsyncResult, GetEventsDelegate> OpenRequests = new System.Collections.Generic.Dictionary<System.IAsyncResult, GetEventsDelegate> ();

      foreach (Guid installationID in GetInstallationIDs ())
      {
        // The source filter is split by installation. With a non-empty filter, installations with
        // no matching source are skipped entirely; with an empty filter every installation is
        // asked with no source restriction.
        List<long> sourceIDsFromGuid = sourceIDs.FindAll (e => installationID.Equals (e.InstallationID)).ConvertAll (e => e.EntityID);

        if (sourceIDs.Count > 0 && sourceIDsFromGuid.Count == 0)
          continue;

        IEventMgrProxy proxy = GetIEventMgrProxy (installationID);
        GetEventsDelegate job = proxy.GetEvents;

        List<IVSEventArgs> pendingEvents;
        // The installation ID travels as AsyncState to label each result; event IDs and cause IDs
        // are passed as null, and the out value from BeginInvoke is ignored because EndInvoke
        // returns the real list.
        OpenRequests.Add (job.BeginInvoke (null, eventTypes.ToArray (), sourceIDsFromGuid.ToArray (), null, searchString, start, stop, maxEventCount, out pendingEvents, (ar) => { return; }, installationID), job);
      }

      foreach (IAsyncResult ar in OpenRequests.Keys)
      {
        // Results are waited for one after another, so the call takes as long as the slowest
        // installation. The merged list is concatenated per installation, not sorted, and
        // maxEventCount applies per installation, so it can hold more than that many events.
        ar.AsyncWaitHandle.WaitOne ();

        GetEventsDelegate job = OpenRequests[ar];

        List<IVSEventArgs> e;
        Error r = job.EndInvoke (out e, ar);
        if (r == Error.OK)
        {
          events.AddRange (e);
        }
        results.Add (new KeyValuePair<Guid, Error> ((Guid)ar.AsyncState, r));
      }

      return results;
    }

    #region Backgroundwork
    /// <summary>
    /// Holds the GetEvents arguments and the callback for the background thread.
    /// </summary>
    private class GetEventsState
    {
      internal readonly long Start;
      internal readonly long Stop;
      internal readonly List<EventType> EventTypes;
      internal readonly List<EntityIdentifier> SourceIDs;
      internal readonly string SearchString;
      internal readonly int MaxEventCount;
      internal readonly SolneDor.IVS.Globals.Action<List<KeyValuePair<Guid, Error>>, List<IVSEventArgs>> Callback;

      internal GetEventsState (SolneDor.IVS.Globals.Action<List<KeyValuePair<Guid, Error>>, List<IVSEventArgs>> callback, long start, long stop, List<EventType> eventTypes, List<EntityIdentifier> sourceIDs, string searchString, int maxEventCount)
      {
        this.Callback = callback;
        this.Start = start;
        this.Stop = stop;
        this.EventTypes = eventTypes;
        this.SourceIDs = sourceIDs;
        this.SearchString = searchString;
        this.MaxEventCount = maxEventCount;
      }
    }

    /// <summary>
    /// Runs the blocking GetEvents and then calls the callback on this background thread, not on
    /// the caller's thread.
    /// </summary>
    private static void getEventsThread (object obj)
    {
      GetEventsState state = (GetEventsState)obj;
      List<IVSEventArgs> events;
      List<KeyValuePair<Guid, Error>> errors = CoreServiceHelper.GetEvents (state.Start, state.Stop, state.EventTypes, state.SourceIDs, state.SearchString, state.MaxEventCount, out events);
      state.Callback (errors, events);
    }

    /// <summary>
    /// Fire-and-forget form of GetEvents: returns at once, and the callback later receives the
    /// per-installation errors and the events.
    /// </summary>
    public static void BeginGetEvents (SolneDor.IVS.Globals.Action<List<KeyValuePair<Guid,Error>>, List<IVSEventArgs>> callback, long start, long stop, List<EventType> eventTypes, List<EntityIdentifier> sourceIDs, string searchString, int maxEventCount)
    {
      var t = new Thread (getEventsThread);
      t.IsBackground = true;
      t.Start (new GetEventsState (callback, start, stop, eventTypes, sourceIDs, searchString, maxEventCount));
    }
    #endregion

    /// <summary>
    /// Same parallel fan-out and result rules as GetEvents, filtered by alarm scenario IDs instead
    /// of event sources.
    /// </summary>
    public static List<KeyValuePair<Guid, Error>> GetAlarms (long start, long stop, List<EntityIdentifier> alarmscenarioIDs, string comment, int maxAlarmCount, out List<IVSEventArgs> alarms)
    {
      List<KeyValuePair<Guid, Error>> results = new List<KeyValuePair<Guid, Error>> ();

      alarms = new List<IVSEventArgs> ();

      System.Collections.Generic.Dictionary<System.IAsyncResult, GetAlarmsDelegate> OpenRequests = new System.Collections.Generic.Dictionary<System.IAsyncResult, GetAlarmsDelegate> ();

      foreach (Guid installationID in GetInstallationIDs ())
      {
        List<long> scenarioIDs = alarmscenarioIDs.FindAll (e => installationID.Equals (e.InstallationID)).ConvertAll (e => e.EntityID);

        // An empty scenario filter asks every installation; a non-empty one skips installations
        // that have none of the listed scenarios.
        if (scenarioIDs.Count <= 0 && alarmscenarioIDs.Count != 0)
          continue;

        IEventMgrProxy proxy = GetIEventMgrProxy (installationID);
        GetAlarmsDelegate job = proxy.GetAlarms;

        List<IVSEventArgs> pendingAlarms;
        OpenRequests.Add (job.BeginInvoke (start, stop, scenarioIDs, comment, maxAlarmCount, out pendingAlarms, (ar) => { return; }, installationID), job);
      }

      foreach (IAsyncResult ar in OpenRequests.Keys)
      {
        ar.AsyncWaitHandle.WaitOne ();

        GetAlarmsDelegate job = OpenRequests[ar];

        List<IVSEventArgs> a;
        Error r = job.EndInvoke (out a, ar);
        if (r == Error.OK)
        {
          alarms.AddRange (a);
        }
        results.Add (new KeyValuePair<Guid, Error>((Guid)ar.AsyncState, r));
      }

      return results;
    }

    #region Backgroundwork
    /// <summary>
    /// Holds the GetAlarms arguments and the callback for the background thread.
    /// </summary>
    private class GetAlarmsState
    {
      internal readonly long Start;
      internal readonly long Stop;
      internal readonly List<EntityIdentifier> AlarmscenarioIDs;
      internal readonly string Comment;
      internal readonly int MaxAlarmCount;
      internal readonly SolneDor.IVS.Globals.Action<List<KeyValuePair<Guid, Error>>, List<IVSEventArgs>> Callback;

      internal GetAlarmsState (SolneDor.IVS.Globals.Action<List<KeyValuePair<Guid, Error>>, List<IVSEventArgs>> callback, long start, long stop, List<EntityIdentifier> alarmscenarioIDs, string comment, int maxAlarmCount)
      {
        this.Callback = callback;
        this.Start = start;
        this.Stop = stop;
        this.AlarmscenarioIDs = alarmscenarioIDs;
        this.Comment = comment;
        this.MaxAlarmCount = maxAlarmCount;
      }
    }

    /// <summary>
    /// Runs the blocking GetAlarms and calls the callback on the background thread.
    /// </summary>
    private static void getAlarmsThread (object obj)
    {
      GetAlarmsState state = (GetAlarmsState)obj;
      List<IVSEventArgs> alarms;
      List<KeyValuePair<Guid, Error>> errors = CoreServiceHelper.GetAlarms (state.Start, state.Stop, state.AlarmscenarioIDs, state.Comment, state.MaxAlarmCount, out alarms);
      state.Callback (errors, alarms);
    }

    /// <summary>
    /// Fire-and-forget form of GetAlarms on a new background thread.
    /// </summary>
    public static void BeginGetAlarms (SolneDor.IVS.Globals.Action<List<KeyValuePair<Guid, Error>>, List<IVSEventArgs>> callback, long start, long stop, List<EntityIdentifier> alarmscenarioIDs, string comment, int maxAlarmCount)
    {
      var t = new Thread (getAlarmsThread);
      t.IsBackground = true;
      t.Start (new GetAlarmsState (callback, start, stop, alarmscenarioIDs, comment, maxAlarmCount));
    }
    #endregion

    /// <summary>
    /// Sends the event through the event proxy of the installation named in the event itself;
    /// Announce is the blocking form that returns the Error.
    /// </summary>
    public static void BeginAnnounce (IVSEventArgs args)
    {
      GetIEventMgrProxy (args.InstallationID).BeginAnnounce (args);
    }

    public static Error Announce (IVSEventArgs args)
    {
      return GetIEventMgrProxy (args.InstallationID).Announce (args);
    }

    #region Additional Functions

    /// <summary>
    /// Writes a diagnostic line to the helper's log.
    /// </summary>
    internal static void Trace (string message)
    {
      // The message is only concatenated and written when debug logging is on.
      if (_log.IsDebugEnabled)
      {
        _log.Debug ("[CoreServiceHelper.Trace] " + message);
      }
    }

    /// <summary>
    /// Profile of the default installation's event proxy, or null when none is registered.
    /// </summary>
    public static Profile GetProfile ()
    {
      Profile p = null;
      IEventMgrProxy evtProxy = GetIEventMgrProxy ();
      if (evtProxy != null)
      {
        p = evtProxy.Profile;
      }
      return p;
    }

    /// <summary>
    /// Profile for one installation, or null when it has no event proxy.
    /// </summary>
    public static Profile GetProfile (Guid installationID)
    {
      Profile p = null;
      IEventMgrProxy evtProxy = GetIEventMgrProxy (installationID);
      if (evtProxy != null)
      {
        p = evtProxy.Profile;
      }
      return p;
    }
    #endregion

    /// <summary>
    /// The signatures match the proxies' GetEvents and GetAlarms methods, so those methods can be
    /// run through delegate BeginInvoke and EndInvoke, with EndInvoke returning the out list.
    /// </summary>
    private delegate Error GetEventsDelegate (long[] eventIDs, EventType[] eventTypes, long[] entityIDs, long[] causeIDs, string searchString, long start, long stop, int maxEventCount, out List<IVSEventArgs> events);
    private delegate Error GetAlarmsDelegate (long start, long stop, List<long> scenarioIDs, string comment, int maxAlarmCount, out List<IVSEventArgs> events);
    #endregion
  }
}
