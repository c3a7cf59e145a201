/*
 * Defines configuration entities that are copied and stored as XML: a counting machine with a
 * camera list, two e-mail address lists, and settings blocks for event, CIT, POS and ATM managers.
 * The copyable entities copy in two steps. createCopy builds a blank instance of the same type,
 * then doCopy fills that subclass's fields and hands on to the base doCopy for the common entity
 * fields. Each manager keeps its connector choice in one int field. XmlIgnore boolean properties
 * present that int as separate switches, so only the int is serialized. Colors are persisted
 * through HTML string properties, because the Color fields themselves are XmlIgnore.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml;
using System.Xml.Serialization;

using log4net;

using SolneDor.IVS;
using SolneDor.IVS.Utils;

namespace SolneDor.IVS.Globals
{
  public class CountingMachine : DeviceEntity
  {
    public const int MAX_CAMS = 3;
    private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    private const string _class = "CountingMachine";

    /// <summary>
    /// Builds the prefix used in log lines, e.g. Name "Front" and ID 7 give
    /// "CountingMachine&lt;Front/7&gt;".
    /// </summary>
    protected override string getName()
    {
      return _class + "<" + Name + "/" + ID + ">";
    }

    /// <summary>
    /// Each new instance draws an id from 1000 to 9998, because the upper bound of Random.Next is
    /// exclusive. doCopy then overwrites it, so a copy keeps the source's id.
    /// </summary>
    public string MachineIdentification = "Random_ID_" + new Random().Next(1000, 9999);
    public long PreAlarmDuration;
    public long AlarmFPS = 5000;
    public bool EnableAutomaticExport;

    /// <summary>
    /// IDs of the camera entities this machine uses; IsAffectedBy treats each of them as a
    /// dependency.
    /// </summary>
    public  List<long> Cams = new List<long>();

    public CountingMachine()
    {
      Type = EntityType.CountingMachine;
      MediaID = -1;
    }

    /// <summary>
    /// Returns only an empty instance; the callers of doCopy rely on it to supply the field values.
    /// </summary>
    protected override IEntity createCopy()
    {
      string str = "[" + getName() + ".createCopy]";
      IEntity _copy = new CountingMachine();
      return _copy;
    }

    /// <summary>
    /// The type check lets a copy of another entity type still get the common fields from the base
    /// call. Cams is cleared and refilled so the copy gets its own list rather than sharing the
    /// source's list.
    /// </summary>
    protected override void doCopy(ref IEntity copy)
    {
      string str = "[" + getName() + ".doCopy]";
      if (copy is CountingMachine)
      {
        CountingMachine _copy = (CountingMachine)copy;
        _copy.EnableAutomaticExport = EnableAutomaticExport;
        _copy.PreAlarmDuration = PreAlarmDuration;
        _copy.AlarmFPS = AlarmFPS;
        _copy.MachineIdentification = MachineIdentification;
        _copy.Cams.Clear();
        _copy.Cams.AddRange(Cams);
      }
      base.doCopy(ref copy);
    }
    /// <summary>
    /// The base check runs first; only if it fails are the camera IDs scanned one by one. For
    /// example, Cams {4, 9} with entityID 9 returns true, and with entityID 5 returns false.
    /// </summary>
    public override bool IsAffectedBy(long entityID)
    {
      string str = "[" + getName() + ".IsAffectedBy]";
      _log.Debug(str + " " + entityID);
      if (base.IsAffectedBy(entityID))
        return true;
      else
      {
        foreach (long camID in Cams)
        {
          if (camID == entityID)
            return true;
        }
      }
      _log.Debug(str + " return true");
      return false;
    }
  }

  public class EMailList : Entity
  {
    private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    private const string _class = "EMailList";

    private ArrayList _system;
    private ArrayList _alert;

    protected override string getName()
    {
      return _class + "<" + Name + "/" + ID + ">";
    }

    /// <summary>
    /// The default constructor uses id 1053. The three-argument constructor logs any other id as an
    /// error but still accepts it.
    /// </summary>
    public EMailList()
      : this(1053, "unnamed")
    { }

    public EMailList(long id, string name)
      : this(id, name, -1)
    { }

    public EMailList(long id, string name, long mediaID)
      : base(id, name, EntityType.EmailList, mediaID)
    {
      string method = "[" + getName() + ".doCopy]";
      if (id != 1053)
      {
        _log.Error(method + " Bad ID, is: " + id +
          ", should be: " + 1053);
      }
      _system = new ArrayList();
      _alert = new ArrayList();
    }

    /// <summary>
    /// XmlElement(typeof(string)) tells the serializer to write the untyped ArrayList items as
    /// repeated string elements; the same applies to AlertAddresses.
    /// </summary>
    [XmlElement(typeof(string))]
    public ArrayList SystemAddresses
    {
      get { return _system;  }
      set { _system = value; }
    }

    [XmlElement(typeof(string))]
    public ArrayList AlertAddresses
    {
      get { return _alert;  }
      set { _alert = value; }
    }

    protected override IEntity createCopy()
    {
      string method = "[" + getName() + ".createCopy]";
      IEntity _copy = new EMailList();
      return _copy;
    }

    protected override void doCopy(ref IEntity copy)
    {
      string method = "[" + getName() + ".doCopy]";
      if (copy is EMailList)
      {
        EMailList alcprop_copy = (EMailList)copy;
        // Each list is wrapped in a new ArrayList, so adding or removing addresses in the copy
        // leaves the source lists unchanged.
        alcprop_copy.AlertAddresses  = new ArrayList(AlertAddresses);
        alcprop_copy.SystemAddresses = new ArrayList(SystemAddresses);
      }
      base.doCopy(ref copy);
    }
  }

  public class UserEMailList : Entity
  {
    private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
    private const string _class = "UserEMailList";

    private ArrayList _adresses;

    protected override string getName()
    {
      return _class + "<" + Name + "/" + ID + ">";
    }

    /// <summary>
    /// Unlike EMailList, the default id here is -1 and no id is checked.
    /// </summary>
    public UserEMailList()
      : this(-1, "unnamed")
    { }

    public UserEMailList(long id, string name)
      : this(id, name, -1)
    { }

    public UserEMailList(long id, string name, long mediaID)
      : base(id, name, EntityType.UserEmailList, mediaID)
    {
      string method = "[" + getName() + ".doCopy]";
      _adresses = new ArrayList();
    }

    [XmlElement(typeof(string))]
    public ArrayList Addresses
    {
      get { return _adresses; }
      set { _adresses = value; }
    }

    protected override IEntity createCopy()
    {
      string method = "[" + getName() + ".createCopy]";
      IEntity _copy = new UserEMailList();
      return _copy;
    }

    protected override void doCopy(ref IEntity copy)
    {
      string method = "[" + getName() + ".doCopy]";
      if (copy is UserEMailList)
      {
        UserEMailList alcprop_copy = (UserEMailList)copy;
        alcprop_copy.Addresses = new ArrayList(Addresses);
      }
      base.doCopy(ref copy);
    }
  }

  /// <summary>
  /// Settings block with an on/off flag, a cycle value and a list of event type IDs serialized as
  /// repeated long elements.
  /// </summary>
  public class SomeClass
  {
    public bool Active;
    public long Cycle;
    [XmlElement(typeof(long))]
    public ArrayList EventTypeIDs = new ArrayList();
  }

  public class EventManager : Entity
  {
    public string url;
    public string driver;
    public long databaseretry;
    public long databaseretrydelay;
    public string multithreadlevel;
    public long serverport;
    public bool cachestatus;
    
    public SomeClass EventDeletion = new SomeClass();
    public EventNotification EventNotification = new EventNotification();
  }

  public class CITManager : Entity
  {
    /// <summary>
    /// Connector codes stored in CITConnector, and the default port values for each connector.
    /// </summary>
    private const int CONNECTOR_REIS = 0;
    private const int PORT_REIS = 123;
    private const int CONNECTOR_PECUNIA = 1;
    private const int PORT_PECUNIA = 8090;

    public SomeClass2 EventDeletion = new SomeClass2();

    public bool ExportEnabled;
    public string ExportPath;
    public string ExportPass;
    public int ExportPassEncryptionMethod = 1;
    public int ExportPassLength;
    public long ExportTime;
    public string url;
    public string driver;
    public long databaseretry;
    public long databaseretrydelay;
    public string multithreadlevel;
    public long serverport;
    public int CITPort;
    public int CITConnector;
    public int CITPortReis;
    public int CITPortPecunia;
    public SomeClass3 ClientUI = new SomeClass3();

    /// <summary>
    /// Defaults: the Reis connector on port 123, a stored Pecunia port of 8090, and white
    /// background with red foreground for difference display.
    /// </summary>
    public CITManager()
    {
      this.CITPortReis = CITManager.PORT_REIS;
      this.CITPortPecunia = CITManager.PORT_PECUNIA;
      this.CITConnector = CITManager.CONNECTOR_REIS;
      this.CITPort = this.CITPortReis;
      this.DifferenceBackColor = Color.White;
      this.DifferenceForeColor = Color.Red;
    }

    /// <summary>
    /// Hashes the text to MD5 bytes, encrypts those bytes with DES using the fixed arrays below,
    /// and returns the result as hex. The output depends only on the input text, so equal passwords
    /// give equal strings.
    /// </summary>
    private string encryptPass(string pass)
    {
      byte[] md5 = Utilities.CreateMD5AsByteArray(pass);
      byte[] salt = new byte[]{0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00}; // placeholder key
      byte[] iv = new byte[]{239, 25, 103, 17, 99, 56, 24, 2};
      byte[] encryptedMD5;
      Utilities.EncryptDES(salt, iv, md5, out encryptedMD5);
      return Utilities.ByteArrayToStringHex(encryptedMD5);
    }
    
    /// <summary>
    /// Only the encrypted hash and the length of the plain text are kept.
    /// ExportPassEncryptionMethod is set to 1 to record which scheme produced ExportPass.
    /// </summary>
    public void SetExportPass(string pass)
    {
      this.ExportPassEncryptionMethod = 1;
      this.ExportPass = this.encryptPass(pass);
      this.ExportPassLength = pass.Length;
    }

    /// <summary>
    /// Switch view over CITConnector. Setting false does nothing, so the choice changes only when
    /// the other switch is set to true.
    /// </summary>
    [XmlIgnore]
    public bool CITConnectorReis
    {
      get
      {
        return this.CITConnector == CITManager.CONNECTOR_REIS;
      }
      set
      {
        if (value)
          this.CITConnector = CITManager.CONNECTOR_REIS;
      }
    }

    [XmlIgnore]
    public bool CITConnectorPecunia
    {
      get
      {
        return this.CITConnector == CITManager.CONNECTOR_PECUNIA;
      }
      set
      {
        if (value)
          this.CITConnector = CITManager.CONNECTOR_PECUNIA;
      }
    }

    [XmlIgnore]
    public Color DifferenceForeColor;

    /// <summary>
    /// Carries DifferenceForeColor through XML. ColorTranslator writes known colors by name, e.g.
    /// Color.Red gives "Red", and other colors as "#RRGGBB".
    /// </summary>
    public string DifferenceForeColorHtml
    {
      get   { return ColorTranslator.ToHtml(DifferenceForeColor); }
      set { DifferenceForeColor = ColorTranslator.FromHtml(value); }
    }

    [XmlIgnore]
    public Color DifferenceBackColor;

    public string DifferenceBackColorHtml
    {
      get { return ColorTranslator.ToHtml(DifferenceBackColor); }
      set { DifferenceBackColor = ColorTranslator.FromHtml(value); }
    }
  }

  public class POSManager : Entity
  {
    /// <summary>
    /// Codes stored in POSConnector; each POSConnector… property below compares against one of
    /// these codes, and its setter acts only on true.
    /// </summary>
    private const int CONNECTOR_HIBIS = 0;
    private const int CONNECTOR_DFPRONET = 1;
    private const int CONNECTOR_GENERIC = 2;

    public SomeClass2 EventDeletion = new SomeClass2();
    
    public string url;
    public string driver;
    public long databaseretry;
    public long databaseretrydelay;
    public string multithreadlevel;
    public long serverport;
    public int CITPort;
    public int POSConnector;

    public POSManager()
    {
      POSConnector = POSManager.CONNECTOR_HIBIS;
    }

    [XmlIgnore]
    public bool POSConnectorHibis
    {
      get
      {
        return this.POSConnector == CONNECTOR_HIBIS;
      }
      set
      {
        if (value)
          this.POSConnector = CONNECTOR_HIBIS;
      }
    }

    [XmlIgnore]
    public bool POSConnectorDFProNet
    {
      get
      {
        return this.POSConnector == CONNECTOR_DFPRONET;
      }
      set
      {
        if (value)
          this.POSConnector = CONNECTOR_DFPRONET;
      }
    }

    [XmlIgnore]
    public bool POSConnectorGeneric
    {
      get
      {
        return this.POSConnector == CONNECTOR_GENERIC;
      }
      set
      {
        if (value)
          this.POSConnector = CONNECTOR_GENERIC;
      }
    }
  }

  public class ATMManager : Entity
  {
      /// <summary>
      /// ATM connector codes are 0 and 2; there is no code 1 in this class.
      /// </summary>
      private const int CONNECTOR_WERNER = 0;
      private const int CONNECTOR_GENERIC = 2;
      public SomeClass2 EventDeletion = new SomeClass2();
      public string url;
      public string driver;
      public long databaseretry;
      public long databaseretrydelay;
      public string multithreadlevel;
      public long serverport;
      public int ATMConnector;

      public ATMManager()
      {
          ATMConnector = ATMManager.CONNECTOR_WERNER;
      }

      [XmlIgnore]
      public bool ATMConnectorWerner
      {
          get
          {
              return this.ATMConnector == CONNECTOR_WERNER;
          }
          set
          {
              if (value)
                  this.ATMConnector = CONNECTOR_WERNER;
          }
      }

      [XmlIgnore]
      public bool ATMConnectorGeneric
      {
          get
          {
              return this.ATMConnector == CONNECTOR_GENERIC;
          }
          set
          {
              if (value)
                  this.ATMConnector = CONNECTOR_GENERIC;
          }
      }
  }

  /// <summary>
  /// The same flag and cycle pair as SomeClass, without the event type list.
  /// </summary>
  public class SomeClass2
  {
    public bool Active;
    public long Cycle;
  }

  public class SomeClass3
  {
    public bool UseCustomName1;
    public string CustomName1;
    public bool UseCustomName2;
    public string CustomName2;

    public SomeClass3()
    {
      UseCustomName1 = false;
      UseCustomName2 = false;
    }
  }
}
