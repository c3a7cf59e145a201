/*
 * Declares serializable entity classes for server settings, videowall screens and their modules, a
 * screen-scraping source, a GIS entry, intercom devices and triggers, licence plate groups,
 * runtime endpoints, tours with their schedules, and a transcoding channel with its RTSP event.
 * The Entity subclasses share one pattern: getName builds a "Type<Name/ID>" label, createCopy
 * returns a blank instance of the same class, and doCopy writes this instance's own fields onto
 * the given target before passing it to base.doCopy for the inherited fields. IsAffectedBy
 * overrides widen the base check with IDs the entity refers to. Tours form a tree of untyped
 * ArrayLists: groups hold wait and action entries, and times hold day-and-time settings, so both
 * the XML attributes and the copy loops depend on element types.
 */
using System;
using System.Collections;
using SolneDor.IVS;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using log4net;

namespace SolneDor.IVS.Globals
{
	/// <summary>
	/// Holds a TCP host and port plus a second host, port, user, password, profile and description;
	/// with no constructor of its own it is built through Entity's parameterless constructor.
	/// </summary>
	public class EbuesServerInfo : Entity
	{
		private const string _class = "EbuesServerInfo";
		/// <summary>
		/// One logger per class, named after the declaring type found by reflection when the type
		/// initialises, so each entity class can be filtered separately in log output.
		/// </summary>
		private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		public string EbuesTcpHost;
		public int EbuesTcpPort;
		public string SolneDorHost;
		public int SolneDorPort;
		public string SolneDorUser;
		public string SolneDorPass;
		public string SolneDorProfile;
		public string SolneDorDescription;

		/// <summary>
		/// Builds the label used in log prefixes; Name "Main" and ID 3 give
		/// EbuesServerInfo&lt;Main/3&gt;.
		/// </summary>
		protected override string getName()
		{
			return "EbuesServerInfo<" + this.Name + "/" + this.ID + ">";
		}

		/// <summary>
		/// Only supplies an empty instance of the right class; field values are carried over by
		/// doCopy, not here.
		/// </summary>
		protected override IEntity createCopy()
		{
			string text = "[" + this.getName() + ".createCopy]";
			return new EbuesServerInfo();
		}

		/// <summary>
		/// Copies this class's own fields only when the target is an EbuesServerInfo, then always
		/// hands the target to base.doCopy; a target of another type gets only the inherited part.
		/// </summary>
		protected override void doCopy(ref IEntity copy)
		{
			string text = "[" + this.getName() + ".doCopy]";
			if (copy is EbuesServerInfo)
			{
				EbuesServerInfo ebuesServerInfo = (EbuesServerInfo)copy;
				ebuesServerInfo.EbuesTcpHost = this.EbuesTcpHost;
				ebuesServerInfo.EbuesTcpPort = this.EbuesTcpPort;
				ebuesServerInfo.SolneDorHost = this.SolneDorHost;
				ebuesServerInfo.SolneDorPort = this.SolneDorPort;
				ebuesServerInfo.SolneDorUser = this.SolneDorUser;
				ebuesServerInfo.SolneDorPass = this.SolneDorPass;
				ebuesServerInfo.SolneDorProfile = this.SolneDorProfile;
				ebuesServerInfo.SolneDorDescription = this.SolneDorDescription;
			}
			base.doCopy(ref copy);
		}
	}

	/// <summary>
	/// Describes one videowall screen by module counts and module resolution along X and Y, plus
	/// host, display name, port and videowall type.
	/// </summary>
	[Serializable]
	public class VideowallScreenEntity : DeviceEntity
	{
		// Fields
		private const string _class = "VideowallScreenEntity";
		private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		// Properties
		public VideowallType MyVideowallType;
        public int Port;

        protected override string getName()
		{
            return "VideowallScreenEntity<" + this.Name + "/" + this.ID + ">";
		}

        /// <summary>
        /// These initialisers run before any constructor body, which assigns most of the same
        /// values again, so a fresh screen has 1 by 1 modules at 1280 by 1024 either way.
        /// </summary>
        public bool IsLocalScreen = true;
        public string HostIP = "";
        public string DisplayHostName = "";
        public long ModuleNumberX = 1L;
        public long ModuleNumberY = 1L;
        public long ModuleResolutionX = 1280L;
        public long ModuleResolutionY = 1024L;
        /// <summary>
        /// SAGID and VideoClassification default to -1; neither constructor sets them.
        /// </summary>
        public long SAGID = -1L;
		public int VideoClassification = -1;

        // Methods
        public VideowallScreenEntity()
            : base(-1L, "VideowallScreen", EntityType.VideowallScreen, 0x23L)
        {
            this.HostIP = "";
            this.IsLocalScreen = true;
            this.DisplayHostName = "";
            this.ModuleNumberX = 1L;
            this.ModuleNumberY = 1L;
            // 0x500 and 0x400 equal the 1280 and 1024 of the initialisers, so the default
            // constructor leaves the resolution at the same values.
            this.ModuleResolutionX = 0x500;
            this.ModuleResolutionY = 0x400L;
        }

        /// <summary>
        /// The CMSHostname argument is stored in HostIP. Port and MyVideowallType are not
        /// parameters and stay at their type defaults until assigned.
        /// </summary>
        public VideowallScreenEntity(string ScreenName, long ID, string CMSHostname, bool IsLocalScreen, string DisplayHostName,
            long ModuleNumberX, long ModuleNumberY, long ModuleResolutionX, long ModuleResolutionY)
            : base(ID, ScreenName, EntityType.VideowallScreen, 0x23L)
        {
            this.HostIP = CMSHostname;
            this.IsLocalScreen = IsLocalScreen;
            this.DisplayHostName = DisplayHostName;
            this.ModuleNumberX = ModuleNumberX;
            this.ModuleNumberY = ModuleNumberY;
            this.ModuleResolutionX = ModuleResolutionX;
            this.ModuleResolutionY = ModuleResolutionY;
        }

		protected override IEntity createCopy()
		{
            string text = "[" + this.getName() + ".createCopy]";
            return new VideowallScreenEntity();
		}

		protected override void doCopy(ref IEntity copy)
		{
            string text = "[" + this.getName() + ".doCopy]";
            // Carries host, locality, module counts, resolution, port, videowall type and display
            // name onto a target of the same class; SAGID and VideoClassification are not assigned
            // here, so the target keeps its own values for them.
            if (copy is VideowallScreenEntity)
            {
                VideowallScreenEntity entity = (VideowallScreenEntity)copy;
                entity.HostIP = this.HostIP;
                entity.IsLocalScreen = this.IsLocalScreen;
                entity.ModuleNumberX = this.ModuleNumberX;
                entity.ModuleNumberY = this.ModuleNumberY;
                entity.ModuleResolutionX = this.ModuleResolutionX;
                entity.ModuleResolutionY = this.ModuleResolutionY;
                entity.Port = this.Port;
                entity.MyVideowallType = this.MyVideowallType;
                entity.DisplayHostName = this.DisplayHostName;
            }
            base.doCopy(ref copy);
		}


    }

    /// <summary>
    /// One module of a videowall screen, tied to its screen by ParentScreenID and placed by
    /// ModuleIndexX and ModuleIndexY. Besides the grid layer object itself it keeps flat copies of
    /// that layer's values, and MyCurrentGridLayerEntity keeps the two in step.
    /// </summary>
    [Serializable]
	public class VideowallScreenModuleEntity : DeviceEntity
    {
        // Fields
        private const string _class = "VideowallScreenModuleEntity";
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public long ParentScreenID;
        public int Port;
        public VideowallType MyVideowallType;
		/// <summary>
		/// The object and the _myGridLayerEntity fields below are filled together by the property
		/// setter; _myGridLayerEntityId, _VideowallObjectID and _OriginalEntityID, declared further
		/// down, belong to the same set.
		/// </summary>
		public GridLayerEntity _myCurrentGridLayerEntity;
        public string _myGridLayerEntityName;
        public EntityType _myGridLayerEntityType;
        public long _myGridLayerEntityMediaID;
        public bool _myGridLayerEntityEnabled;
        public int _myGridLayerEntityStatus;
        public Guid _myGridLayerEntityInstallationID;

		protected override string getName()
		{
            return "VideowallScreenModuleEntity<" + this.Name + "/" + this.ID + ">";
		}

		/// <summary>
		/// The getter is not a plain read: before returning the stored object it overwrites that
		/// object's fields with the flat copies and stamps it with this module's ID and
		/// InstallationID. If the setter received a layer with ID 7 and _myGridLayerEntityId was
		/// later set to 9, the next get returns the same object, now carrying ID 9.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
        public GridLayerEntity MyCurrentGridLayerEntity
        {
			get 
			{
				GridLayerEntity myCurrentGridLayerEntity = this._myCurrentGridLayerEntity;
				// With no stored object the getter returns null, even when the flat fields still
				// hold values from an earlier layer.
				if (myCurrentGridLayerEntity != null)
				{
					myCurrentGridLayerEntity.Enabled = this._myGridLayerEntityEnabled;
					myCurrentGridLayerEntity.ID = this._myGridLayerEntityId;
					myCurrentGridLayerEntity.InstallationID = this._myGridLayerEntityInstallationID;
					myCurrentGridLayerEntity.MediaID = this._myGridLayerEntityMediaID;
					myCurrentGridLayerEntity.Name = this._myGridLayerEntityName;
					myCurrentGridLayerEntity.Status = this._myGridLayerEntityStatus;
					myCurrentGridLayerEntity.Type = this._myGridLayerEntityType;
                    myCurrentGridLayerEntity.VideowallScreenModuleInstallationID = this.InstallationID;
                    myCurrentGridLayerEntity.VideowallScreenModuleID = this.ID;
					myCurrentGridLayerEntity.VideowallObjectID = this._VideowallObjectID;
					myCurrentGridLayerEntity.OriginalEntityID = this._OriginalEntityID;
				}
				return myCurrentGridLayerEntity;
			}
            set 
			{
				this._myCurrentGridLayerEntity = value;
				// Setting null clears only the stored object; the flat fields keep the previous
				// layer's values. The module ID and installation ID of the layer are not read
				// back, as only the getter writes them.
				if (value != null)
				{
					this._myGridLayerEntityEnabled = value.Enabled;
					this._myGridLayerEntityId = value.ID;
					this._myGridLayerEntityInstallationID = value.InstallationID;
					this._myGridLayerEntityMediaID = value.MediaID;
					this._myGridLayerEntityName = value.Name;
					this._myGridLayerEntityStatus = value.Status;
					this._myGridLayerEntityType = value.Type;
					this._VideowallObjectID = value.VideowallObjectID;
					this._OriginalEntityID = value.OriginalEntityID;
				}
			}

        }


		/// <summary>
		/// Compares field by field and returns false at the first difference, and also for null or
		/// an argument that is not a module. Strings are compared with !=, which compares text, so
		/// equal host names in separate string objects match. The grid layer object, its flat
		/// copies and SAGID are not compared.
		/// </summary>
		public  bool EqualsExceptForMyCurrentGridLayerEntity(object obj)
		{
			if (obj == null)
			{
				return false;
			}
			VideowallScreenModuleEntity videowallScreenModuleEntity = obj as VideowallScreenModuleEntity;
			if (videowallScreenModuleEntity == null)
			{
				return false;
			}
            if (this.ID != videowallScreenModuleEntity.ID)
			{
				return false;
			}
            if (this.InstallationID != videowallScreenModuleEntity.InstallationID)
			{
				return false;
			}
            if (this.Name != videowallScreenModuleEntity.Name)
			{
				return false;
			}
            if (this.Port != videowallScreenModuleEntity.Port)
			{
				return false;
			}
            if (this.ParentScreenID != videowallScreenModuleEntity.ParentScreenID)
			{
				return false;
			}
            if (this.MyVideowallType != videowallScreenModuleEntity.MyVideowallType)
			{
				return false;
			}
            // Y is checked before X for resolution, module count and index; the order only decides
            // which difference ends the comparison, not the result.
            if (this.ModuleResolutionY != videowallScreenModuleEntity.ModuleResolutionY)
			{
				return false;
			}
            if (this.ModuleResolutionX != videowallScreenModuleEntity.ModuleResolutionX)
			{
				return false;
			}
            if (this.ModuleNumberY != videowallScreenModuleEntity.ModuleNumberY)
			{
				return false;
			}
            if (this.ModuleNumberX != videowallScreenModuleEntity.ModuleNumberX)
			{
				return false;
			}
            if (this.ModuleIndexY != videowallScreenModuleEntity.ModuleIndexY)
			{
				return false;
			}
            if (this.ModuleIndexX != videowallScreenModuleEntity.ModuleIndexX)
			{
				return false;
			}
            if (this.IsLocalScreen != videowallScreenModuleEntity.IsLocalScreen)
			{
				return false;
			}
            if (this.HostIP != videowallScreenModuleEntity.HostIP)
			{
			    return false;
			}
            if (this.DisplayHostName != videowallScreenModuleEntity.DisplayHostName)
			{
			    return false;
			}
            if (this.Enabled != videowallScreenModuleEntity.Enabled)
			{
			    return false;
			}
			return true;
		}

		
        #region ScreenModule Variables and Properties

        /// <summary>
        /// Defaults mirror the screen entity, and a fresh module has index 1,1 within a 1 by 1
        /// layout at 1280 by 1024.
        /// </summary>
        public bool IsLocalScreen = true;
        public string HostIP = "";
        public string DisplayHostName = "";
        public long ModuleNumberX = 1L;
        public long ModuleNumberY = 1L;
        public long ModuleIndexX = 1L;
        public long ModuleIndexY = 1L;
        public long ModuleResolutionX = 1280L;
        public long ModuleResolutionY = 1024L;
        public long SAGID = -1L;
        /// <summary>
        /// -1 means no layer ID, videowall object ID or original entity ID has been taken over yet;
        /// the property setter overwrites them from the assigned layer.
        /// </summary>
        public long _myGridLayerEntityId = -1;
        public int _VideowallObjectID = -1;
        public long _OriginalEntityID = -1;
        #endregion	
		#region Constructors

        /// <summary>
        /// The default name is VideowallScreen, the same text the screen entity uses, while the
        /// entity type is the module type.
        /// </summary>
        public VideowallScreenModuleEntity()
            : base(-1L, "VideowallScreen", EntityType.VideowallScreenModule, 37L)
        {
            this.HostIP = "";
            this.IsLocalScreen = true;
            this.DisplayHostName = "";
            this.ModuleNumberX = 1L;
            this.ModuleNumberY = 1L;
            this.ModuleIndexX = 1L;
            this.ModuleIndexY = 1L;
            this.ModuleResolutionX = 0x500;
            this.ModuleResolutionY = 0x400L;
        }

        /// <summary>
        /// ParentScreenID links the module to its screen and CMSHostname ends up in HostIP; Port,
        /// MyVideowallType and the grid layer fields stay at their defaults.
        /// </summary>
        public VideowallScreenModuleEntity(string ScreenName, long ID, string CMSHostname, bool IsLocalScreen, string DisplayHostName,
            long ModuleNumberX, long ModuleNumberY, long ModuleIndexX, long ModuleIndexY, long ModuleResolutionX, long ModuleResolutionY, long ParentScreenID)
            : base(ID, ScreenName, EntityType.VideowallScreenModule, 0x23L)
        {
            this.HostIP = CMSHostname;
            this.IsLocalScreen = IsLocalScreen;
            this.DisplayHostName = DisplayHostName;
            this.ModuleNumberX = ModuleNumberX;
            this.ModuleNumberY = ModuleNumberY;
            this.ModuleIndexX = ModuleIndexX;
            this.ModuleIndexY = ModuleIndexY;
            this.ModuleResolutionX = ModuleResolutionX;
            this.ModuleResolutionY = ModuleResolutionY;
            this.ParentScreenID = ParentScreenID;
        }

    	#region Copy methods
    	protected override IEntity createCopy()
        {
            string text = "[" + this.getName() + ".createCopy]";
            return new VideowallScreenModuleEntity();
        }

        /// <summary>
        /// Carries layout, parent, port, type and host settings onto a target of the same class;
        /// the grid layer object, its flat copies and SAGID are not assigned, so the target keeps
        /// whatever layer it already had.
        /// </summary>
        protected override void doCopy(ref IEntity copy)
        {
            string text = "[" + this.getName() + ".doCopy]";
            if (copy is VideowallScreenModuleEntity)
            {
                VideowallScreenModuleEntity entity = (VideowallScreenModuleEntity)copy;
                entity.HostIP = this.HostIP;
                entity.IsLocalScreen = this.IsLocalScreen;
                entity.ModuleNumberX = this.ModuleNumberX;
                entity.ModuleNumberY = this.ModuleNumberY;
                entity.ModuleIndexX = this.ModuleIndexX;
                entity.ModuleIndexY = this.ModuleIndexY;
                entity.ModuleResolutionX = this.ModuleResolutionX;
                entity.ModuleResolutionY = this.ModuleResolutionY;
                entity.ParentScreenID = this.ParentScreenID;
                entity.Port = this.Port;
                entity.MyVideowallType = this.MyVideowallType;
                entity.DisplayHostName = this.DisplayHostName;
            }
            base.doCopy(ref copy);
       }

	 
	    #endregion 

     	#endregion
	 

    }

    /// <summary>
    /// A screen-scraping source addressed by Hostname, Port and Password. The Use flags pair with
    /// their values (UseDesktopNumber with DesktopNumber, UseArea with Left, Top, Width and Height,
    /// UseWindow with WindowName), and PeriodicRefresh pairs with RefreshPeriod.
    /// </summary>
    [Serializable]
    public class BarcoScreenScrapingEntity : DeviceEntity
    {

        private const string _class = "BarcoScreenScrapingEntity";
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);


        public string Hostname = "";
        public string Password = "";
        /// <summary>
        /// Port is a long here, unlike the int Port of the videowall entities, and defaults to 1.
        /// </summary>
        public long Port = 1;
        public BarcoScreenScrapingType ScrapingTyp = BarcoScreenScrapingType.PRO;
        public bool UseCompleteDesktop;
        public bool UseDesktopNumber = true;
        public int DesktopNumber = 1;
        public bool UseArea;
        public int Left;
        public int Top;
        public int Width = 100;
        public int Height = 100;
        public bool UseWindow;
        public string WindowName = "";
        public bool RealtimeRefresh = true;
        public bool PeriodicRefresh;
        public int RefreshPeriod = 60000;


        #region Constructors

        public BarcoScreenScrapingEntity() : base(-1, "BarcoScreenScrapingSource", EntityType.Device_BARCO_ScreenScraping, 54)
        {
        }

        /// <summary>
        /// The CompleteDesktop parameter maps to UseCompleteDesktop; every other parameter maps to
        /// the field of the same name, so one call sets every field.
        /// </summary>
        public BarcoScreenScrapingEntity(string ScreenName, long ID, string Hostname, string Password, long Port, BarcoScreenScrapingType ScrapingTyp, bool CompleteDesktop,
            bool UseDesktopNumber, int DesktopNumber, bool UseArea, int Left, int Top, int Width, int Height, bool UseWindow, string WindowName, bool RealtimeRefresh,
            bool PeriodicRefresh, int RefreshPeriod) : base (ID, ScreenName, EntityType.Device_BARCO_ScreenScraping, 54)
        {
            this.Hostname = Hostname;
            this.Password = Password;
            this.Port = Port;
            this.ScrapingTyp = ScrapingTyp;
            this.UseCompleteDesktop = CompleteDesktop;
            this.UseDesktopNumber = UseDesktopNumber;
            this.DesktopNumber = DesktopNumber;
            this.UseArea = UseArea;
            this.Left = Left;
            this.Top = Top;
            this.Width = Width;
            this.Height = Height;
            this.UseWindow = UseWindow;
            this.WindowName = WindowName;
            this.RealtimeRefresh = RealtimeRefresh;
            this.PeriodicRefresh = PeriodicRefresh;
            this.RefreshPeriod = RefreshPeriod;
        }
        #endregion	
        #region Copy methods
        protected override IEntity createCopy()
        {
            string text = "[" + this.getName() + ".createCopy]";
            return new BarcoScreenScrapingEntity();
        }

        /// <summary>
        /// Assigns all seventeen public fields of this class, Password included, to a target of the
        /// same class before the base copies the inherited fields.
        /// </summary>
        protected override void doCopy(ref IEntity copy)
        {
            string text = "[" + this.getName() + ".doCopy]";
            if (copy is BarcoScreenScrapingEntity)
            {
                BarcoScreenScrapingEntity entity = (BarcoScreenScrapingEntity)copy;
                entity.Hostname = this.Hostname;
                entity.Password = this.Password;
                entity.Port = this.Port;
                entity.ScrapingTyp = this.ScrapingTyp;
                entity.UseCompleteDesktop = this.UseCompleteDesktop;
                entity.UseDesktopNumber = this.UseDesktopNumber;
                entity.DesktopNumber = this.DesktopNumber;
                entity.UseArea = this.UseArea;
                entity.Left = this.Left;
                entity.Top = this.Top;
                entity.Width = this.Width;
                entity.Height = this.Height;
                entity.UseWindow = this.UseWindow;
                entity.WindowName = this.WindowName;
                entity.RealtimeRefresh = this.RealtimeRefresh;
                entity.PeriodicRefresh = this.PeriodicRefresh;
                entity.RefreshPeriod = this.RefreshPeriod;
            }
            base.doCopy(ref copy);
        }


        #endregion

        /// <summary>
        /// Builds the log label, e.g. BarcoScreenScrapingEntity&lt;Lobby/5&gt; for Name "Lobby" and
        /// ID 5.
        /// </summary>
        protected override string getName()
        {
            return "BarcoScreenScrapingEntity<" + this.Name + "/" + this.ID + ">";
        }

    }

    /// <summary>
    /// Internal entity that adds only a URL, empty by default; it overrides neither createCopy nor
    /// doCopy, so no copy code here carries URL.
    /// </summary>
    [Serializable]
    internal class GISEntity : Entity
    {
        private const string _class = "GISEntity";
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public string URL = "";
        public GISEntity(long  id, string name)
          : base(id, name, EntityType.BARCO_GIS, 0x70L)
        {
        }
        /// <summary>
        /// The default constructor chains to ID -1 and the name GISEntity.
        /// </summary>
        public GISEntity()
            : this(-1L, "GISEntity")
        {
        }

        protected override string getName()
        {
            return "GISEntity<" + this.Name + "/" + this.ID + ">";
        }
    }

    /// <summary>
    /// A closed set of intercom event kinds: the constructor is private, so instances come only
    /// from GetAllValues, and Value cannot change once set.
    /// </summary>
    public class IntercomEventType
    {
        private const int None = 0;
        private const int CallRequestStart = 1;
        private const int CallRequestEnd = 2;
        private const int CallStart = 3;
        private const int CallEnd = 4;

        public readonly int Value;

        private IntercomEventType(int value)
        {
            this.Value = value;
        }
        /// <summary>
        /// Yields five new instances with Value 0 to 4 on every enumeration; Equals is not
        /// overridden, so instances from two enumerations match only when their Value fields are
        /// compared.
        /// </summary>
        public static IEnumerable<IntercomEventType> GetAllValues()
        {
            yield return new IntercomEventType(0);
            yield return new IntercomEventType(1);
            yield return new IntercomEventType(2);
            yield return new IntercomEventType(3);
            yield return new IntercomEventType(4);
        }
        /// <summary>
        /// Looks up the display text under a key built from Value; Value 3 gives the key
        /// IntercomEventType.3.
        /// </summary>
        public override string ToString()
        {
            return Constants.GetString("IntercomEventType." + this.Value);
        }
    }

    /// <summary>
    /// Trigger carrying an event type code with caller and callee; both strings start empty rather
    /// than null.
    /// </summary>
    public class SchneiderIntercomTrigger : Trigger
    {
        public long EventType;
        public string Caller = string.Empty;
        public string Callee = string.Empty;

        public SchneiderIntercomTrigger()
            : base(-1L, "Schneider Trigger", EntityType.TriggerIntercomSchneider, 10026L)
        {
        }

        protected override IEntity createCopy()
        {
            return new SchneiderIntercomTrigger();
        }

        /// <summary>
        /// The target must be of this same class: the as cast yields null for any other type, and
        /// the first assignment would then throw.
        /// </summary>
        protected override void doCopy(ref IEntity copy)
        {
            SchneiderIntercomTrigger trigger = copy as SchneiderIntercomTrigger;
            trigger.EventType = this.EventType;
            trigger.Caller = this.Caller;
            trigger.Callee = this.Callee;
            base.doCopy(ref copy);
        }


    }

    /// <summary>
    /// Intercom device reached through RemoteHost and RemotePort, with a Password and a
    /// UseAuthentication switch, and tied to another entity through REID.
    /// </summary>
    public class SchneiderDevice : DeviceEntity
    {
        private const string _class = "SchneiderDevice";
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public string RemoteHost = "";
        public int RemotePort = 0x4269;
        public string Password = "";
        public long REID;
        public bool UseAuthentication;

        public SchneiderDevice()
            : base(-1L, "Schneider Intercom", EntityType.SchneiderIntercomDevice, 0x38L)
        {
        }

        protected override string getName()
        {
            return "SchneiderDevice<" + this.Name + "/" + this.ID + ">";
        }

        protected override IEntity createCopy()
        {
            string text = "[" + this.getName() + ".createCopy]";
            return new SchneiderDevice();
        }

        /// <summary>
        /// Only REID is assigned here; RemoteHost, RemotePort, Password and UseAuthentication are
        /// left as the target holds them.
        /// </summary>
        protected override void doCopy(ref IEntity copy)
        {
            string text = "[" + this.getName() + ".doCopy]";
            if (copy is SchneiderDevice)
            {
                SchneiderDevice device = (SchneiderDevice)copy;
                device.REID = this.REID;
            }

            base.doCopy(ref copy);
        }

        /// <summary>
        /// Returns true when the base check matches or REID equals the given ID; with REID 15, a
        /// call with 15 returns true even if the base check fails. Each call logs the ID at debug
        /// level, and a false result is logged as well.
        /// </summary>
        public override bool IsAffectedBy(long entityID)
        {
            string str = "[" + this.getName() + ".IsAffectedBy]";
            _log.Debug(str + " " + entityID);
            if (base.IsAffectedBy(entityID))
            {
                return true;
            }
            if (this.REID == entityID)
            {
                return true;
            }
            _log.Debug(str + " return false");
            return false;
        }
    }

    /// <summary>
    /// Entity with display colours and an XmlExportEnabled switch; every constructor ends in the
    /// three-argument one, and the two shorter ones pass media ID 10005.
    /// </summary>
    public class LicensePlateGroup : Entity
    {
        public LicensePlateGroup()
            : this(-1L, "",10005L)
        {
        }

        public LicensePlateGroup(long id, string name)
            : this(id, name, 10005L)
        {
        }

        /// <summary>
        /// Colours are kept as ColorTranslator HTML strings so they serialise as text; the Color
        /// properties below are XmlIgnore views over these strings, and EditorBrowsable hides the
        /// raw strings from code completion.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string DisplayBackColorAsHtml = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.White);
        [EditorBrowsable(EditorBrowsableState.Never)]
        public string DisplayTextColorAsHtml = System.Drawing.ColorTranslator.ToHtml(System.Drawing.Color.Black);
        public bool XmlExportEnabled = false;

        public LicensePlateGroup(long id, string name, long mediaID)
            : base(id, name, EntityType.LicensePlateGroup, mediaID)
        {
        }

       
        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color DisplayBackColor
        {
            // Each get parses the stored string again, so a string written straight to the field
            // shows up on the next read.
            get { return System.Drawing.ColorTranslator.FromHtml(this.DisplayBackColorAsHtml); }
            set { this.DisplayBackColorAsHtml = System.Drawing.ColorTranslator.ToHtml(value); }
        }

        [System.Xml.Serialization.XmlIgnore]
        public System.Drawing.Color DisplayTextColor
        {
            get { return System.Drawing.ColorTranslator.FromHtml(this.DisplayTextColorAsHtml); }
            set { this.DisplayTextColorAsHtml = System.Drawing.ColorTranslator.ToHtml(value); }
        }

    }
    
    /// <summary>
    /// Runtime endpoint data: an address, empty by default, with SoapPort 62000 and RtspPort 9100;
    /// it has no copy overrides, and its constructor relies on Entity's parameterless one.
    /// </summary>
    public class RuntimeSSA : Entity
    {
        private const string _class = "RuntimeSSA";
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public string SoapIP = "";
        public int SoapPort = 62000;
        public int RtspPort = 9100;

        public RuntimeSSA()
        {
        }

        protected override string getName()
        {
            return "RuntimeSSA<" + this.Name + "/" + this.ID + ">";
        }

    }

    /// <summary>
    /// A tour: TourGroups holds TourGroup objects, each a sequence of wait and action entries, and
    /// TourTimes holds the schedules. The lists are untyped, so the XmlElement attributes tell the
    /// serializer the element type, and the loops below cast each element to it.
    /// </summary>
    [Serializable]
    public class TourEntity : Entity
    {
        private const string _class = "TourEntity";
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        [System.Xml.Serialization.XmlElement(typeof(TourGroup))]
        public ArrayList TourGroups;
        [System.Xml.Serialization.XmlElement(typeof(TourTime))]
        public ArrayList TourTimes;
        public long DeadTime;

        protected override string getName()
        {
            return "TourEntity<" + this.Name + "/" + this.ID + ">";
        }


        /// <summary>
        /// The default constructor goes through the four-argument one, so both lists exist and
        /// DeadTime is 10000 on every new tour.
        /// </summary>
        public TourEntity() : this(-1, "Tour", EntityType.Tour, 10042L)
        {
        }
        public TourEntity(long id, string name, EntityType type, long mediaID)
            : base(id, name, type, mediaID)
        {
            this.TourGroups = new ArrayList();
            this.TourTimes = new ArrayList();
            this.DeadTime = 10000L;
        }

        protected override IEntity createCopy()
        {
            string text = "[" + this.getName() + ".createCopy]";
            return new TourEntity();
        }

        /// <summary>
        /// Builds new group, entry, schedule and TimeSetting objects instead of sharing references,
        /// so editing the copy's tour leaves the original alone. Items are appended to the target's
        /// lists, which are empty on a fresh instance from createCopy.
        /// </summary>
        protected override void doCopy(ref IEntity copy)
        {
            string text = "[" + this.getName() + ".doCopy]";
            if (copy is TourEntity)
            {
                TourEntity tourEntity = (TourEntity)copy;
                tourEntity.DeadTime = this.DeadTime;
                foreach (TourGroup tourGroup in this.TourGroups)
                {
                    TourGroup tourGroup2 = new TourGroup(tourGroup.Name);
                    tourEntity.TourGroups.Add(tourGroup2);
                    foreach (TourEntry tourEntry in tourGroup.TourEntries)
                    {
                        // Only wait and action entries are recreated; an entry of any other
                        // TourEntry type inside a group is not carried into the copy.
                        if(tourEntry is TourWaitEntry)
                        {
                            TourWaitEntry tourWaitEntry = new TourWaitEntry(((TourWaitEntry)tourEntry).Time);
                            tourGroup2.TourEntries.Add(tourWaitEntry);
                        }
                        else if(tourEntry is TourActionEntry)
                        {
                            TourActionEntry tourActionEntry = new TourActionEntry(((TourActionEntry)tourEntry).ActionID, ((TourActionEntry)tourEntry).ServiceID);
                            tourGroup2.TourEntries.Add(tourActionEntry);
                        }
                    }
                }

                // Every element of a TourTime's TourDaysAndTime list must be a TourDaysAndTime,
                // since foreach casts each one.
                foreach (TourTime tourTime in this.TourTimes)
                {
                    TourTime tourTime2 = new TourTime();
                    foreach (TourDaysAndTime tourDaysAndTime in tourTime.TourDaysAndTime)
                    {
                        TourDaysAndTime tourDaysAndTime2 = new TourDaysAndTime();
                        // Days always has seven slots from its initialiser, so indexes 0 to 6 copy
                        // every flag value one by one instead of sharing the array.
                        tourDaysAndTime2.Days[0] = tourDaysAndTime.Days[0];
                        tourDaysAndTime2.Days[1] = tourDaysAndTime.Days[1];
                        tourDaysAndTime2.Days[2] = tourDaysAndTime.Days[2];
                        tourDaysAndTime2.Days[3] = tourDaysAndTime.Days[3];
                        tourDaysAndTime2.Days[4] = tourDaysAndTime.Days[4];
                        tourDaysAndTime2.Days[5] = tourDaysAndTime.Days[5];
                        tourDaysAndTime2.Days[6] = tourDaysAndTime.Days[6];
                        tourDaysAndTime2.Times.Interval = tourDaysAndTime.Times.Interval;
                        tourDaysAndTime2.Times.IsTimeRange = tourDaysAndTime.Times.IsTimeRange;
                        tourDaysAndTime2.Times.Repeat = tourDaysAndTime.Times.Repeat;
                        tourDaysAndTime2.Times.TimeEnd = tourDaysAndTime.Times.TimeEnd;
                        tourDaysAndTime2.Times.TimeStart = tourDaysAndTime.Times.TimeStart;
                        tourTime2.TourDaysAndTime.Add(tourDaysAndTime2);
                    }
                    tourEntity.TourTimes.Add(tourTime2);
                }
            }

            base.doCopy(ref copy);
        }

        /// <summary>
        /// True when the base check matches or any action entry in any group has that ActionID;
        /// ServiceID and wait entries are not looked at. A tour whose only group holds a wait of
        /// 10000 and an action with ActionID 42 returns true for 42 and false for 10000.
        /// </summary>
        public override bool IsAffectedBy(long entityID)
        {
            string str = "[" + this.getName() + ".IsAffectedBy]";
            _log.Debug(str + " " + entityID);
            if (base.IsAffectedBy(entityID))
            {
                return true;
            }
            foreach (TourGroup tourGroup in this.TourGroups)
            {
                foreach(TourEntry tourEntry in tourGroup.TourEntries)
                {
                    if(tourEntry is TourActionEntry)
                    {
                        if(((TourActionEntry)tourEntry).ActionID == entityID)
                        {
                            return true;
                        }
                    }
                }
            }
            _log.Debug(str + " return false");
            return false;
        }
    
    }

    /// <summary>
    /// Named list of tour entries; the three XmlElement attributes let the serializer write and
    /// read action, wait and plain entries mixed in one list.
    /// </summary>
    [Serializable]
    public class TourGroup
    {
        public string Name;
        [System.Xml.Serialization.XmlElement(typeof(TourActionEntry))]
        [System.Xml.Serialization.XmlElement(typeof(TourWaitEntry))]
        [System.Xml.Serialization.XmlElement(typeof(TourEntry))]
        public ArrayList TourEntries;

        /// <summary>
        /// The default name comes from Constants.GetString with the key Patrol.Group.
        /// </summary>
        public TourGroup()
            : this(Constants.GetString("Patrol.Group"))
        {
        }

        public TourGroup(string name)
        {
            this.Name = name;
            this.TourEntries = new ArrayList();
        }
    }

    /// <summary>
    /// Holds a tour's day-and-time settings; TourEntity.doCopy treats every element as
    /// TourDaysAndTime.
    /// </summary>
    [Serializable]
    public class TourTime
    {
        [System.Xml.Serialization.XmlElement(typeof(TourEntry))]
        [System.Xml.Serialization.XmlElement(typeof(TourDaysAndTime))]
	    public ArrayList TourDaysAndTime;

        public TourTime()
        {
            this.TourDaysAndTime = new ArrayList();
        }
    }

    /// <summary>
    /// Empty base type shared by tour entries and schedule parts, so they can sit in the same
    /// untyped lists and be serialised under a common element type.
    /// </summary>
    [Serializable]
    public class TourEntry
    {
    }

    [Serializable]
    public class TourWaitEntry : TourEntry
    {
        /// <summary>
        /// Defaults to 10000 through the parameterless constructor.
        /// </summary>
        public long Time;
        
        public TourWaitEntry()
            : this(10000L)
        {
        }

        public TourWaitEntry(long time)
        {
            this.Time = time;
        }
    }

    [Serializable]
    public class TourActionEntry : TourEntry
    {
        public long ServiceID;
        public long ActionID;
        
        public TourActionEntry()
            : this(-1L, -1L)
        {
        }

        /// <summary>
        /// The first argument is ActionID and the second ServiceID, the reverse of the field order;
        /// TourEntity.doCopy passes them in that order.
        /// </summary>
        public TourActionEntry(long id, long serviceid)
        {
            this.ServiceID = serviceid;
            this.ActionID = id;
        }
    }

    /// <summary>
    /// Seven separate day flags, all false by default.
    /// </summary>
    [Serializable]
    public class TourDays : TourEntry
    {
        public bool Monday;
        public bool Tuesday;
        public bool Wednesday;
        public bool Thursday;
        public bool Friday;
        public bool Saturday;
        public bool Sunday;

        public TourDays() : this(false,false, false, false, false, false, false)
        {
        }

        public TourDays(bool Monday, bool Tuesday, bool Wednesday, bool Thursday, bool Friday, bool Saturday, bool Sunday)
        {
            this.Monday = Monday;
            this.Tuesday = Tuesday;
            this.Wednesday = Wednesday;
            this.Thursday = Thursday;
            this.Friday = Friday;
            this.Saturday = Saturday;
            this.Sunday = Sunday;
        }
    }

    /// <summary>
    /// Defaults are -1 for Interval, TimeStart and TimeEnd, with IsTimeRange and Repeat false.
    /// </summary>
    [Serializable]
    public class TimeSetting : TourEntry
    {
        public long Interval;
        public bool IsTimeRange;
        public long TimeStart;
        public long TimeEnd;
        public bool Repeat;

        public TimeSetting() : this(-1L, false, -1L, -1L, false)
        {
        }
        public TimeSetting(long Interval, bool IsTimeRange, long TimeStart, long TimeEnd, bool Repeat)
        {
            this.Interval = Interval;
            this.IsTimeRange = IsTimeRange;
            this.TimeStart = TimeStart;
            this.TimeEnd = TimeEnd;
            this.Repeat = Repeat;
        }
    }

    /// <summary>
    /// Pairs a seven-element day array with one TimeSetting; both exist right after construction,
    /// so the tour copy code can write into them without null checks.
    /// </summary>
    [Serializable]
    public class TourDaysAndTime : TourEntry
    {
        public TimeSetting Times;
        public bool[] Days = new bool[7];

        public TourDaysAndTime()
        {
            this.Times = new TimeSetting();
        }
    }

    /// <summary>
    /// Runtime data: IDs of CMs to use, a channel limit of 5 with the current count, and an RTSP
    /// port range of 555 to 560 by default; CMsToUse starts as an empty list, not null.
    /// </summary>
    public class RuntimeTranscondingGateway : Entity
    {
        private const string _class = "RuntimeTranscondingGateway";
        private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        public List<long> CMsToUse = new List<long>();
        public long MaxChannelCount = 5L;
        public long CurrentChannelCount;
        public long RTSPMinimumPort = 555L;
        public long RTSPMaximumPort = 560L;
        public string RTSP_RTPSourceIP = "-1";

        protected override string getName()
        {
            return "RuntimeTranscondingGateway<" + this.Name + "/" + this.ID + ">";
        }

    }

    /// <summary>
    /// Channel entity with streaming, archive and network settings, a live TcpListener and an RTSP
    /// event. tcplistener is XmlIgnore and the handler field dz is private, so XmlSerializer writes
    /// neither.
    /// </summary>
    public class TransCodingGatewayChannelSolneDorEntity : AnalyticsDevice
    {
        protected const string _class = "TransCodingGatewayChannelSolneDorEntity";
        [XmlIgnore()]
        public TcpListener tcplistener;
        public bool StreamingOnlyNoTranscoding;
        private OnRTSPEventHandler dz;
        public long StreamingMode = 0x1L;
        public long ArchiveTimestamp = -1L;
        public long ArchiveEndTimestamp = -1L;
        public long TranscodingState;
        public long AlarmID = -1L;
        public string StreamingCodec = "unknown";
        public int maxWidth = -1;
        public int maxHeight = -1;
        public bool ChannelEnabled;
        public long RTSPSourcePort = -1L;
        public string RTSP_RTPSourceIP = "-1";
        public long ProxyUDPPort = -1L;
        public string ProxyIPAdress = "-1";
        public long RTPTransmissionProtocol;
        public bool FastAsPossible;
        public string ExternalIP = "-1";
        public long ExternalPort = -1L;
        public long UserID = -1;


        /// <summary>
        /// Sets Type after the base constructor has run, so the entity type is this channel type
        /// whatever the base assigned.
        /// </summary>
        public TransCodingGatewayChannelSolneDorEntity()
        {
            Type = EntityType.TransCodingGatewayChannelSolneDor;
        }
        protected override string getName()
        {
            return "TransCodingGatewayChannelSolneDorEntity<" + Name + "/" + ID + ">";
        }

        public delegate void OnRTSPEventHandler(OnRTSPEventArgs args);

        /// <summary>
        /// Add and remove are Synchronized, so each locks on the instance and two threads
        /// subscribing at once cannot lose a handler.
        /// </summary>
        public virtual event OnRTSPEventHandler OnRTSPEvent
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                dz += value;
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                dz -= value;
            }
        }

        /// <summary>
        /// Calls every subscribed handler in subscription order on the calling thread; with none
        /// subscribed nothing happens. A handler that throws stops the remaining ones and the
        /// exception reaches the caller.
        /// </summary>
        public  void FireRTSPEvent(OnRTSPEventArgs args)
        {
            if (dz != null)
            {
                dz(args);
            }
        }

    }

    /// <summary>
    /// Read-only after construction; the constructor sets every field, so the -1 initialiser of
    /// userID is always replaced.
    /// </summary>
    public class OnRTSPEventArgs : EventArgs
    {
        private long userID = -1;
        private Error error;
        private bool pause;
        private bool goTo;
        private long archiveStartTime;

        public OnRTSPEventArgs(Error error, bool Pause, bool GoTo, long ArchiveTime, long UserID)
        {
            this.error = error;
            this.pause = Pause;
            this.goTo = GoTo;
            this.archiveStartTime = ArchiveTime;
            this.userID = UserID;
        }
        public Error Result
        {
            get
            {
                return this.error;
            }
        }
        public bool Pause
        {
            get
            {
                return this.pause;
            }
        }
        public bool GoTo
        {
            get
            {
                return this.goTo;
            }
        }
        /// <summary>
        /// Returns the value stored as archiveStartTime, which is the ArchiveTime constructor
        /// argument.
        /// </summary>
        public long ArchiveTime
        {
            get
            {
                return this.archiveStartTime;
            }
        }
        public long UserID
        {
            get
            {
                return this.userID;
            }
        }
    }
}
