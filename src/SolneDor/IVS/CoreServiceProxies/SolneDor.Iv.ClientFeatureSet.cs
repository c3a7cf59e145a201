/*
 * Maps a feature-set number to a fixed 13-bit table of client features and answers whether a given
 * feature is on. The constructor picks a builder by number: 0 to 3 get their own tables, with 3
 * reusing the allow-all table, and 100 and 101 get allow-all. Every other number logs a warning
 * and gets allow-none, in which only Exit stays enabled. The table is readonly after construction,
 * and client validity is a separate check on the number alone.
 */
namespace SolneDor.IVS.CoreServiceProxies
{
  using System.Reflection;
  using System.Collections;
  using log4net;

  public class ClientFeatureSet
  {
  #region Fields (6) 

    // Clients: (0,1,2,3(just watch,door,standart,master)
    public const int JUST_WATCH = 0;
    public const int DOOR = 1;
    public const int STANDARD = 2;
    public const int MASTER = 3;
    /// <summary>
    /// Numbers from 100 up are not client sets; of these, only MONITORWALL and SDK get a table in
    /// the constructor, while WEB, MOBILE and ALARM_CENTER take the default branch.
    /// </summary>
    public const int MONITORWALL = 100;
    public const int SDK = 101;
    public const int WEB = 102;
    public const int MOBILE = 103;
    public const int ALARM_CENTER = 104;
    public const int MAX_CLIENT_FEATURESET_NUMBER = 3;

    private static readonly ILog _log = LogManager.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType);

    private const string _class = "ClientFeatureSet";
    /// <summary>
    /// Indexed by the ClientFeature value cast to int; the builders size it 13, so BitArray throws
    /// for any value outside 0 to 12.
    /// </summary>
    private readonly BitArray _features;
    private readonly int _number;

  #endregion Fields 

  #region Constructors (1) 

    public ClientFeatureSet(int number)
    {
      // _method only prefixes the warning below; getName is virtual, so a subclass changes that
      // prefix.
      string _method = "[" + getName() + ".ctor]";
      _number = number;
      switch (_number)
      {
        case JUST_WATCH:
          _features = createJustWatchFeatureSet(); break;
        case DOOR:
          _features = createDoorFeatureSet(); break;
        case STANDARD:
          _features = createStandardFeatureSet(); break;
        case MASTER:
          _features = createMasterFeatureSet(); break;

        case MONITORWALL:
        case SDK:
          _features = createAllowAllFeatureSet(); break;
        default:
          _log.WarnFormat("{0} Unknown featureset number: {1}", _method, number);
          _features = createAllowNoneFeatureSet(); break;
      }
    }

  #endregion Constructors 

  #region Properties (2) 


    public int Number
    {
      get { return _number; }
    }

    public string Name
    {
      // The name is looked up from Globals.Profile by number each time the property is read.
      get { return Globals.Profile.GetFeatureSetName(_number); }
    }

  #endregion Properties 

  #region Methods (6)

  // Public Methods (4) 

    public bool IsFeatureEnabled(ClientFeature feature)
    {
      // There is no range check here; a feature value past the table size throws
      // ArgumentOutOfRangeException from BitArray.Get.
      return _features.Get((int)feature);
    }

    public bool IsValidForClient()
    {
      // Only numbers 0 to 3 count as client sets; for example, 100 (MONITORWALL) gets the
      // allow-all features but is still not valid here.
      return _number >= 0 && _number <= MASTER;
    }

    public static bool IsValidForClient(int feaureSet)
    {
      // A negative number is accepted without building a set; otherwise a set is built and
      // range-checked, which logs a warning for unknown numbers. For example, -1 gives true, 2
      // gives true, and 104 gives false after a warning.
      if (feaureSet < 0)
      {
        return true;
      }
      else
      {
        ClientFeatureSet fs = new ClientFeatureSet(feaureSet);
        return fs.IsValidForClient();
      }
    }

    protected virtual string getName()
    {
      return _class;
    }

  // Private Methods (5) 

    private BitArray createJustWatchFeatureSet()
    {
      // Every bit is set explicitly, so each of the five builders lists all 13 features, and a new
      // feature must be added to all of them along with a larger array size.
      BitArray ret = new BitArray(13);


      ret.Set((int)ClientFeature.MonitorTab, true);
      ret.Set((int)ClientFeature.ViewTab, true);
      ret.Set((int)ClientFeature.PlaybackTab, false);
      ret.Set((int)ClientFeature.DeviceTab, false);
      ret.Set((int)ClientFeature.PortTab, true);
      ret.Set((int)ClientFeature.ServerTab, false);
      ret.Set((int)ClientFeature.ProfileTab, true);
      ret.Set((int)ClientFeature.Exit, true);
      ret.Set((int)ClientFeature.AllowSetup, false);
      ret.Set((int)ClientFeature.AllowMultiTrack, false);
      ret.Set((int)ClientFeature.AllowConfigServer, false);
      ret.Set((int)ClientFeature.AllowMade4, false);
      ret.Set((int)ClientFeature.AllowAlarmCenter, false);

      return ret;
    }
    private BitArray createDoorFeatureSet()
    {
      BitArray ret = new BitArray(13);

      ret.Set((int)ClientFeature.MonitorTab, true);
      ret.Set((int)ClientFeature.ViewTab, false);
      ret.Set((int)ClientFeature.PlaybackTab, true);
      ret.Set((int)ClientFeature.DeviceTab, true);
      ret.Set((int)ClientFeature.PortTab, true);
      ret.Set((int)ClientFeature.ServerTab, false);
      ret.Set((int)ClientFeature.ProfileTab, false);
      ret.Set((int)ClientFeature.Exit, true);
      ret.Set((int)ClientFeature.AllowSetup, true);
      ret.Set((int)ClientFeature.AllowMultiTrack, false);
      ret.Set((int)ClientFeature.AllowConfigServer, false);
      ret.Set((int)ClientFeature.AllowMade4, false);
      ret.Set((int)ClientFeature.AllowAlarmCenter, false);

      return ret;
    }
    private BitArray createStandardFeatureSet()
    {
      BitArray ret = new BitArray(13);

      ret.Set((int)ClientFeature.MonitorTab, true);
      ret.Set((int)ClientFeature.ViewTab, true);
      ret.Set((int)ClientFeature.PlaybackTab, true);
      ret.Set((int)ClientFeature.DeviceTab, true);
      ret.Set((int)ClientFeature.PortTab, true);
      ret.Set((int)ClientFeature.ServerTab, true);
      ret.Set((int)ClientFeature.ProfileTab, true);
      ret.Set((int)ClientFeature.Exit, true);
      ret.Set((int)ClientFeature.AllowSetup, true);
      ret.Set((int)ClientFeature.AllowMultiTrack, false);
      ret.Set((int)ClientFeature.AllowConfigServer, false);
      ret.Set((int)ClientFeature.AllowMade4, false);
      ret.Set((int)ClientFeature.AllowAlarmCenter, true);

      return ret;
    }
    private BitArray createMasterFeatureSet()
    {
      // Master is the allow-all table, so any change to allow-all changes master too.
      return createAllowAllFeatureSet();
    }
    private BitArray createAllowAllFeatureSet()
    {
      BitArray ret = new BitArray(13);

      ret.Set((int)ClientFeature.MonitorTab, true);
      ret.Set((int)ClientFeature.ViewTab, true);
      ret.Set((int)ClientFeature.PlaybackTab, true);
      ret.Set((int)ClientFeature.DeviceTab, true);
      ret.Set((int)ClientFeature.PortTab, true);
      ret.Set((int)ClientFeature.ServerTab, true);
      ret.Set((int)ClientFeature.ProfileTab, true);
      ret.Set((int)ClientFeature.Exit, true);
      ret.Set((int)ClientFeature.AllowSetup, true);
      ret.Set((int)ClientFeature.AllowMultiTrack, true);
      ret.Set((int)ClientFeature.AllowConfigServer, true);
      ret.Set((int)ClientFeature.AllowMade4, true);
      ret.Set((int)ClientFeature.AllowAlarmCenter, true);

      return ret;
    }
    private BitArray createAllowNoneFeatureSet()
    {
      BitArray ret = new BitArray(13);

      ret.Set((int)ClientFeature.MonitorTab, false);
      ret.Set((int)ClientFeature.ViewTab, false);
      ret.Set((int)ClientFeature.PlaybackTab, false);
      ret.Set((int)ClientFeature.DeviceTab, false);
      ret.Set((int)ClientFeature.PortTab, false);
      ret.Set((int)ClientFeature.ServerTab, false);
      ret.Set((int)ClientFeature.ProfileTab, false);
      ret.Set((int)ClientFeature.Exit, true); // never forbid exit.
      ret.Set((int)ClientFeature.AllowSetup, false);
      ret.Set((int)ClientFeature.AllowMultiTrack, false);
      ret.Set((int)ClientFeature.AllowConfigServer, false);
      ret.Set((int)ClientFeature.AllowMade4, false);
      ret.Set((int)ClientFeature.AllowAlarmCenter, false);

      return ret;
    }

  #endregion Methods
  }
}
