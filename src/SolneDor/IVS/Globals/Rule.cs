/*
 * Holds the settings for license plate recognition. RuntimeLPR carries module-wide settings: SMTP
 * mail delivery, XML export, an SQL target, the list of engines with the selected one, and
 * recognition parameters kept as strings. LPRLane is an analytics device that ties cameras and
 * layers to plate group lists, trigger IDs for unknown plates, wrong times and wrong lanes, a lane
 * role and event deletion settings. LicensePlateGroupList is a named, switchable list of plate
 * group IDs with its own triggers. LPRLane copies through createCopy, which builds a blank lane,
 * followed by doCopy.
 */
using System;
using System.Drawing;
using System.Text;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace SolneDor.IVS.Globals
{
	public class RuntimeLPR : Entity
	{
		private const string _class = "LPRModul";
        protected override string getName() { return "LPRModul<" + Name + "/" + ID + ">"; }

		public string SMTPServer = "";
		public string User = "";
        public string UserP = "";
		public int SMTPPort = 25;
		public string SenderEmail = "";
		public string SenderName = "LPR";
        public bool XmlExportWithImages = false;
		public string XmlExportPath = @"c:\";
        public bool GapToSpace = true;
        public string SqlUrl = "";
        public string SqlUser = "";
        public string SqlTable = "";
        public string SqlDatabase = "";
        public string SqlPass = "";
        public bool UseExpertMode = false;

        public List<string> Engines = new List<string>();
        public string selectedEngine = "";

        /// <summary>
        /// These recognition parameters are kept as text, all empty by default.
        /// </summary>
        public string Timeout = "";
        public string Contrast_Min = "";
        public string Size = "";
        public string Nchar_Min = "";
        public string Nchar_Max = "";
        public string Size_Min = "";
        public string Size_Max = "";
        public string Slope = "";
        public string Slope_Min = "";
        public string Slope_Max = "";
        public string Slant = "";
        public string Slant_Min = "";
        public string Slant_Max = "";
        public string XtoYres = "";
        public string Colortype = "";
        public string UnicodeInText = "";

        public RuntimeLPR() : base() { }

        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
	}

	public class LPRLane : AnalyticsDevice
	{
		private const string _class = "LicensePlateRecognition";
        protected override string getName() { return "LicensePlateRecognition<" + Name + "/" + ID + ">"; }
        public List<long> Cams = new List<long>();
        public List<long> Layers = new List<long>();
		/// <summary>
		/// A new lane starts in Triggered mode.
		/// </summary>
		public LPRMode Mode = LPRMode.Triggered;
		public long PreTriggerTime;
		public long PostTriggerTime;
        public List<LicensePlateGroupList> Lists = new List<LicensePlateGroupList>();
        /// <summary>
        /// All trigger IDs default to -1.
        /// </summary>
        public long TriggerIDUnknownLicensePlate = -1;
        public long TriggerIDUnknownLicensePlateCalibration = -1;
        public long TriggerIDWrongTime = -1;
        public long TriggerIDWrongTimeCalibration = -1;
        public long TriggerIDWrongLane = -1;
        public long TriggerIDWrongLaneCalibration = -1;
        /// <summary>
        /// A new lane starts with a dead time of 5 and needs one hit.
        /// </summary>
        public long DeadTimeLP = 5;
        public long NumberOfHitsNeeded = 1;
		/// <summary>
		/// Not written to XML; the role is serialized through the int RoleID property.
		/// </summary>
		[XmlIgnoreAttribute]
		public LPRLaneRole Role = LPRLaneRole.Unspecified;
		public SomeClass2 EventDeletion = new SomeClass2();
		#region Deprecated

        /// <summary>
        /// Single-layer view of Layers, also left out of XML. Reading gives the first layer, or -1
        /// when Layers is null or empty; writing replaces the whole list, so Layers {4, 7} becomes
        /// {9} after LayerID = 9.
        /// </summary>
        [XmlIgnoreAttribute]
        public long LayerID
        {
            get
            {
                if (Layers == null || Layers.Count == 0)
                    return -1;

                return Layers[0];
            }
            set
            {
                Layers = new List<long>();
                Layers.Add(value);
            }
        }
		public int RoleID
		{
			get { return (int)this.Role; }
			set
			{
				// Only defined LPRLaneRole values are accepted; any other integer throws
				// ArgumentException instead of storing an undefined role.
				if (Enum.IsDefined(typeof(LPRLaneRole), value))
				{
					this.Role = (LPRLaneRole)value;
				}
				else
				{
					throw new ArgumentException("The given value cannot be converted to LPRLaneRole : " + value);
				}
			}
        }

		#endregion Deprecated

		public bool TestExport = false;

        public LPRLane()
			: base()
		{
			// New lanes start with event deletion switched on and a cycle of 2419200000.
			this.EventDeletion.Active = true;
			this.EventDeletion.Cycle = 2419200000;
        }

        protected override IEntity createCopy()
        {
            return new LPRLane();
        }

        protected override void doCopy(ref IEntity copy)
        {
            LPRLane copyAnalyticsDevice = copy as LPRLane;
            // When the target is not an LPRLane, the method returns at once and the base copy is
            // not run.
            if (copyAnalyticsDevice == null)
                return;

            copyAnalyticsDevice.REID = this.REID;
            copyAnalyticsDevice.CameraID = CameraID;
            copyAnalyticsDevice.Mode = Mode;
            copyAnalyticsDevice.CameraFPS = CameraFPS;
            copyAnalyticsDevice.PreTriggerTime = PreTriggerTime;
            copyAnalyticsDevice.PostTriggerTime = PostTriggerTime;
            // A fresh EventDeletion object is made so the copy and this lane don't share one
            // instance.
            copyAnalyticsDevice.EventDeletion = new SomeClass2();
            copyAnalyticsDevice.EventDeletion.Active = this.EventDeletion.Active;
            copyAnalyticsDevice.EventDeletion.Cycle = this.EventDeletion.Cycle;
            copyAnalyticsDevice.TriggerIDUnknownLicensePlate = this.TriggerIDUnknownLicensePlate;
            // The plate group lists are rebuilt: each gets a new LicensePlateGroupList and a new
            // ID list, so the copy's lists can change without touching this lane's.
            copyAnalyticsDevice.Lists = new List<LicensePlateGroupList>();
			foreach (LicensePlateGroupList LicensePlateGroupList in this.Lists)
            {
                LicensePlateGroupList tmpLPList = new LicensePlateGroupList();
                tmpLPList.Enabled = LicensePlateGroupList.Enabled;
                tmpLPList.LicensePlateGroups.AddRange(LicensePlateGroupList.LicensePlateGroups);
                tmpLPList.Name = LicensePlateGroupList.Name;
                tmpLPList.TriggerID = LicensePlateGroupList.TriggerID;
                copyAnalyticsDevice.Lists.Add(tmpLPList);
            }
            // The base analytics device copy runs last, after the lane fields.
            base.doCopy(ref copy);
        }

        /// <summary>
        /// Entrance and Exit have their own resource keys; every other role value, Unspecified
        /// included, gets the Unspecified text.
        /// </summary>
        public static string LocalizedRoleName(LPRLaneRole role)
        {
            switch (role)
            {
                case LPRLaneRole.Entrance:
                    return Constants.GetString("LPRLaneRole.Entrance");
                case LPRLaneRole.Exit:
                    return Constants.GetString("LPRLaneRole.Exit");
                default:
                    return Constants.GetString("LPRLaneRole.Unspecified");
            }
        }

        private static readonly log4net.ILog _log = log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
	}

    public class LicensePlateGroupList
    {
        public bool Enabled;
        public string Name = "";
        /// <summary>
        /// Static, so the resource text is fetched once, when the type is first initialized.
        /// </summary>
        public static string DefaultName = Constants.GetString("LPR.DefaultListName");
        public List<long> LicensePlateGroups = new List<long>();
        public long TriggerID = -1;
        public long TriggerIDCalibration = -1;
    }
}
