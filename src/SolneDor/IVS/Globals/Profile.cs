using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
///
/// 
///                                   -- Profile --
/// 
using System.Reflection;
using log4net;

namespace SolneDor.IVS.Globals
{

	/// <summary>
	/// User profile: layer and patrol membership, stream and render settings per state, and session
	/// timeouts.
	/// </summary>
	public class Profile : Entity
	{
		private const string _class = "Profile";
		private static readonly ILog _log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		protected override string getName()
		{
			return "Profile<" + Name + "/" + ID + ">";
		}

		/// <summary>
		/// group of LayerEntities
		/// </summary>
		public ArrayList LayerIDs = new ArrayList();

		/// <summary>
		/// group of PatrolEntities
		/// </summary>
		public ArrayList PatrolIDs = new ArrayList();

		/// <summary>
		/// is the PtofileEntity private or not
		/// </summary>
		public bool Private = true;

		/// <summary>
		/// the classification of the video stream in normal mode
		/// if the video stream is bigger than the display size the classification will decrease only if the services are configured
		/// to do so
		/// </summary>
		public int VideoClassificationNormal = -1;

		/// <summary>
		/// the classification of the video stream if an user selects a layer entity
		/// </summary>
		public int VideoClassificationSelected = -1;

		/// <summary>
		/// the classification of the video stream if the camera has an alarm state
		/// </summary>
		public int VideoClassificationAlarm = -1;

		/// <summary>
		/// frames per second in normal mode, the best case is when the fps equals the camera fps
		/// </summary>
		public int FpsNormal = 2000;

		/// <summary>
		/// the frames per second to request if an user selected a layer entity
		/// </summary>
		public int FpsSelected = 10000;

		/// <summary>
		/// the frames per second to request if a camera has an alarm state
		/// </summary>
		public int FpsAlarm = 10000;

		/// <summary>
		/// the render mode in normal state, default: render mode high speed
		/// </summary>
		public RenderModeType RmNormal = RenderModeType.HighSpeed;


		/// <summary>
		/// the render mode if a user selected a layer entity
		/// </summary>
		public RenderModeType RmSelected;


		/// <summary>
		/// the render mode if the camera has an alarm state
		/// </summary>
		public RenderModeType RmAlarm;

		/// <summary>
		/// if this value is true it is not allowed to move or change anything 
		/// else true. default: false.
		/// </summary>
		public bool BlockUIChanges;

		/// <summary>
		/// stream mode while browsing in normal state, only valid if video classification larger than max display
		/// </summary>
		public StreamingMode StreamingModeNormal;

		/// <summary>
		/// stream mode while browsing in selection state, only valid if video classification larger than max display
		/// </summary>
		public StreamingMode StreamingModeSelected;

		/// <summary>
		/// stream mode while in alarm state, only valid if video classification larger than max display
		/// </summary>
		public StreamingMode StreamingModeAlarm;

		/// <summary>
		/// define the time between two user inputs before cctv performs a logoff
		/// </summary>
		public long InactivityTimeout = 30L * 60L * 1000L;

		/// <summary>
		/// is there a password required before the user can logoff from cctv management
		/// </summary>
		public bool NeedPasswordForLogoff;

		/// <summary>
		/// ask for confirmation when application close is invoked
		/// </summary>
		public bool AskWhenClose;

		/// <summary>
		/// defines if this user can perform a logoff after specified timeout
		/// </summary>
		public bool InactivityLogoff;

		/// <summary>
		/// time until a selected ptz will be unselected automatically
		/// </summary>
		public long PTZLockTimeout = 2L * 60L * 1000L;

		/// <summary>
		/// the feature set which ivs client will use with this profile
		/// </summary>
		public int ClientFeatureSet = -1;

		/// <summary>
		/// default display mapping used when showing layers with this profile
		/// </summary>
		public DisplayMapping DefaultDisplayMapping = new DisplayMapping(-1, -1);

		/// <summary>
		/// optional display mappings for popup windows
		/// </summary>
		[XmlElement(typeof(DisplayMapping))]
		public List<DisplayMapping> DisplayMappings = null;


		/// <summary>
		/// returns the private attribute
		/// </summary>
		[XmlIgnore]
		public bool UserProfile
		{
			get
			{
				return this.Private;
			}
			set
			{
				this.Private = value;
			}
		}
		protected override IEntity createCopy()
		{
			string dumpText = "[" + getName() + ".createCopy]";       // debug
			return new Profile();
		}
		protected override void doCopy(ref IEntity copy)
		{
			string dumpText = "[" + getName() + ".doCopy]";       // debug
			if (copy is Profile)                          // ... this is >Normal< while root objects are present
			{
				Profile cpy = (Profile)copy;
				cpy.Private = this.Private;
				cpy.VideoClassificationNormal = this.VideoClassificationNormal;
				cpy.VideoClassificationSelected = this.VideoClassificationSelected;
				cpy.VideoClassificationAlarm = this.VideoClassificationAlarm;
				cpy.FpsNormal = this.FpsNormal;
				cpy.FpsSelected = this.FpsSelected;
				cpy.FpsAlarm = this.FpsAlarm;
				cpy.RmNormal = this.RmNormal;
				cpy.RmSelected = this.RmSelected;
				cpy.RmAlarm = this.RmAlarm;
				cpy.BlockUIChanges = this.BlockUIChanges;
				cpy.StreamingModeNormal = this.StreamingModeNormal;
				cpy.StreamingModeSelected = this.StreamingModeSelected;
				cpy.StreamingModeAlarm = this.StreamingModeAlarm;
				cpy.InactivityTimeout = this.InactivityTimeout;
				cpy.NeedPasswordForLogoff = this.NeedPasswordForLogoff;
				cpy.AskWhenClose = this.AskWhenClose;
				cpy.InactivityLogoff = this.InactivityLogoff;
				cpy.PTZLockTimeout = this.PTZLockTimeout;
				cpy.ClientFeatureSet = this.ClientFeatureSet;
				// The copy shares this DisplayMapping instance, so changing its fields affects
				// both profiles.
				cpy.DefaultDisplayMapping = this.DefaultDisplayMapping;
				// A new list, but its DisplayMapping elements are shared. A null list stays null.
				cpy.DisplayMappings = this.DisplayMappings == null ? null : new List<DisplayMapping>(this.DisplayMappings);
				// The IDs are appended to the copy's lists, which are empty when the copy comes
				// from createCopy.
				foreach (long ID in this.LayerIDs)
				{
					cpy.LayerIDs.Add(ID);
				}
				foreach (long ID in this.PatrolIDs)
				{
					cpy.PatrolIDs.Add(ID);
				}
			}
			base.doCopy(ref copy);
		}
		/// <summary>
		/// Also true when the entity is one of this profile's layers or patrols.
		/// </summary>
		public override bool IsAffectedBy(long entityID)
		{
			if (base.IsAffectedBy(entityID))
				return true;

			return LayerIDs.Contains(entityID) || PatrolIDs.Contains(entityID);
		}

		/// <summary>
		/// Shared by every Profile in the process. A name set here overrides the built-in name for
		/// that number.
		/// </summary>
		private static Dictionary<Int32, String> _customFeatureSetNames = new Dictionary<int, string>();

		public static void SetFeatureSetName(int i, String name)
		{
			_customFeatureSetNames[i] = name;
		}

		public static String GetFeatureSetName(int i)
		{
			String retVal = String.Empty;
			// A custom name wins. Otherwise known numbers (0–3, 100–104) map to their resource
			// string and any other number gives the "unknown" text.
			if(!_customFeatureSetNames.TryGetValue(i, out retVal))
			{
				retVal = Constants.GetString("Profile.FeatureSetUnknown");
				switch(i)
				{
					case 0:
						retVal = Constants.GetString("Profile.FeatureSet0");
						break;
					case 1:
						retVal = Constants.GetString("Profile.FeatureSet1");
						break;
					case 2:
						retVal = Constants.GetString("Profile.FeatureSet2");
						break;
					case 3:
						retVal = Constants.GetString("Profile.FeatureSet3");
						break;
					case 100:
						retVal = Constants.GetString("Profile.FeatureSet100");
						break;
					case 101:
						retVal = Constants.GetString("Profile.FeatureSet101");
						break;
					case 102:
						retVal = Constants.GetString("Profile.FeatureSet102");
						break;
					case 103:
						retVal = Constants.GetString("Profile.FeatureSet103");
						break;
					case 104:
						retVal = Constants.GetString("Profile.FeatureSet104");
						break;
				}
			}
			return retVal;
		}
		public String GetFeatureSetName()
		{
			return GetFeatureSetName(this.ClientFeatureSet);
		}
		/// <summary>
		/// The feature-set name is appended so lists show which client features the profile grants.
		/// </summary>
		public override string ToString()
		{
			return base.ToString() + ", " + GetFeatureSetName();
		}

	} // class Profile

}   // namespace
