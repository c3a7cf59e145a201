/*
 * Describes an alarm scenario as serializable configuration. Small value classes carry an external
 * program call, service and client actions, and a complex trigger made of preconditions and
 * trigger groups. Alarm holds these together with start and end trigger lists, priority, colors,
 * and email, FTP and profile settings. Setting Priority also rewrites MediaID, so the priority
 * decides the alarm's icon id. Static helpers sort a priority number into high (up to 30), middle
 * (31 to 99) or low bands, IsRetrigger and IsEndTrigger match incoming events against the trigger
 * lists, and copying fills a fresh Alarm from createCopy in doCopy before handing on to Entity's
 * doCopy.
 */
using System;
using System.Reflection;
using System.Drawing;
using SolneDor.IVS.Events;
using log4net;

namespace SolneDor.IVS.Globals
{
	/// <summary>
	/// DoExecute says whether the command is run. The parameterless constructor gives a disabled
	/// entry with empty strings, while the one- and two-argument constructors set DoExecute to
	/// true.
	/// </summary>
	[Serializable()]
	public class ExternalProgram
	{
		public bool DoExecute;
		public string Cmd = "";
		public string Args = "";

		public ExternalProgram() : this(false, "", "") { }
		public ExternalProgram(string cmd) : this(true, cmd, "") { }
		public ExternalProgram(string cmd, string args) : this(true, cmd, args) { }
		public ExternalProgram(bool doExecute, string cmd, string args)
		{
			this.DoExecute = doExecute;
			this.Cmd = cmd;
			this.Args = args;
		}

		/// <summary>
		/// Two instances are equal only when DoExecute, Cmd and Args all match; string.Equals
		/// compares ordinally, so a difference in letter case counts as a difference.
		/// </summary>
		public override bool Equals(object obj)
		{
			// obj is null is always false (1)
			if (obj == null) return false;
			ExternalProgram ep = obj as ExternalProgram;
			// obj is not type ExternalProgram is always false (2)
			if (ep == null) return false;
			// DoExecute differ -> false
			if (DoExecute ^ ep.DoExecute) return false;
			// Cmd should differ -> false 
			if (!Cmd.Equals(ep.Cmd)) return false;
			// Args should differ -> false
			if (!Args.Equals(ep.Args)) return false;
			return true;
		}

		public override int GetHashCode()
		{
			// Hashes the concatenation of Cmd and Args and ignores DoExecute; equal instances
			// still get equal hashes, since Equals requires both strings to match. ("a", "bc") and
			// ("ab", "c") share a hash, which a hash code allows.
			return (Cmd + Args).GetHashCode();
		}

		public override string ToString()
		{
			return "ExternalProgram [ " + DoExecute + " / " + Cmd + " / " + Args + " ]";
		}
	}

	/// <summary>
	/// Pairs a service id with an action id; both are -1 when built without arguments, and
	/// Alarm.IsAffectedBy matches an entity against either one.
	/// </summary>
	[Serializable()]
	public class ServiceAction
	{
		public long ServiceID, ActionID;

		public ServiceAction() : this(-1L, -1L) { }
		public ServiceAction(long sID, long aID)
		{
			this.ServiceID = sID;
			this.ActionID = aID;
		}
	}

	[Serializable()]
	public class ClientAction
	{
		public long Cam;
		public bool Popup, Mark;

		public ClientAction() : this(-1L, false, false) { }
		/// <summary>
		/// The arguments come in the order camera, marked, popup, so the second argument lands in
		/// Mark and the third in Popup.
		/// </summary>
		public ClientAction(long cameraID, bool marked, bool popup)
		{
			this.Cam = cameraID;
			this.Popup = popup;
			this.Mark = marked;
		}
	}

	[Serializable()]
	public class ClientLayerAction
	{
		/// <summary>
		/// LayerID is the only field of this class that Alarm.IsAffectedBy compares with an entity
		/// id.
		/// </summary>
		public long LayerID;
		public long CameraID;
		public int PopupDisplay;
		public bool Fullscreen;

		public ClientLayerAction() : this(-1L, -1L, 0, false) { }
		public ClientLayerAction(long lid, long cid, int display, bool fs)
		{
			this.LayerID = lid;
			this.CameraID = cid;
			this.PopupDisplay = display;
			this.Fullscreen = fs;
		}
	}
	#region complex trigger definitions
	/// <summary>
	/// Pairs an entity id with a status value; the parameterless constructor leaves EntityID at 1
	/// and Status at -1.
	/// </summary>
	[Serializable()]
	public class StatusPreCondition
	{
		public long EntityID = 1;
		public int Status = -1;

		public StatusPreCondition()
		{
		}
		public StatusPreCondition(long eID, int status)
		{
			EntityID = eID;
			Status = status;
		}
	}

	/// <summary>
	/// The list is created in the constructor, so a new group starts with an empty list, never
	/// null.
	/// </summary>
	public class TriggerGroup
	{
		[System.Xml.Serialization.XmlElement(typeof(long))]
		public System.Collections.Generic.List<long> Triggers;
		public TriggerGroup()
		{
			Triggers = new System.Collections.Generic.List<long>();
		}
	}

	/// <summary>
	/// Groups are reached only by index, so AddTriggerGroup must create a group before
	/// SetTriggerGroupTriggers can fill it; Delta starts at 10000.
	/// </summary>
	[Serializable()]
	public class ComplexTrigger
	{
		public long Delta = 10000;
		[System.Xml.Serialization.XmlElement(typeof(StatusPreCondition))]
		public System.Collections.Generic.List<StatusPreCondition> PreConditions;
		[System.Xml.Serialization.XmlElement(typeof(TriggerGroup))]
		public System.Collections.Generic.List<TriggerGroup> TriggerGroups;
		public ComplexTrigger()
		{
			PreConditions = new System.Collections.Generic.List<StatusPreCondition>();
			TriggerGroups = new System.Collections.Generic.List<TriggerGroup>();
		}
		public void AddTriggerGroup()
		{
			TriggerGroups.Add(new TriggerGroup());
		}
		public System.Collections.Generic.List<long> GetTriggerGroup(int i)
		{
			// Returns a new list holding the group's ids, so changing the result leaves the stored
			// group as it was; an index outside TriggerGroups throws ArgumentOutOfRangeException
			// from the list indexer.
			return new System.Collections.Generic.List<long>(TriggerGroups[i].Triggers);
		}
		public void SetTriggerGroupTriggers(int i, System.Collections.Generic.List<long> triggers)
		{
			TriggerGroup triggerGroup = TriggerGroups[i];
			// Clear then AddRange replaces the contents of the existing list object, so holders of
			// that Triggers list see the new ids. Passing the group's own Triggers list leaves it
			// empty, because Clear runs first; a list from GetTriggerGroup is a separate copy and
			// is not affected.
			triggerGroup.Triggers.Clear();
			triggerGroup.Triggers.AddRange(triggers);
		}
	}
	#endregion
	[Serializable()]
	public class Alarm : Entity
	{
		#region attributes
		private const string _class = "Alarm";
		#region static definitions
		/// <summary>
		/// A smaller number means a higher priority: HIGHEST 10 &lt; HIGH 30 &lt; MIDDLE 99 &lt;
		/// DEFAULT 150 &lt; LOWEST 190 &lt; MANUAL 191. HIGH and MIDDLE are the upper bounds of the
		/// high and middle bands.
		/// </summary>
		public const int PRIORITY_HIGH = 30;
		public const int PRIORITY_MIDDLE = 99;
		public const int PRIORITY_DEFAULT = 150;
		public const int PRIORITY_HIGHEST = 10;
		public const int PRIORITY_LOWEST = 190;
		public const int PRIORITY_MANUAL = 191;

		private static readonly ILog _log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
		#endregion
		#region id
		/// <summary>
		/// Holds a boxed time id, or null for none; TimeID reads and writes it and maps null to -1.
		/// </summary>
		public object TPID;
		#endregion
		#region general Alarm options
		public bool DoNotRestoreUI;
		#region start defintition
		public bool StartIfEqual;
		// alarm retrigger with same trigger id
		public bool EndWithServer;
		// alarm end with server
		public bool StartOnTrigger;
		// alarm start with trigger id
		public bool OnlyRemoveWhenEndedAndConfirmed;
		// alarm only remove when ended and confirmed
		#endregion
		#region priority
		private int _prio = Alarm.PRIORITY_DEFAULT;
		#endregion
		#region change UI present color
		/// <summary>
		/// XmlSerializer skips both colors; ForegroundColorHtml and BackgroundColorHtml carry them
		/// as strings instead.
		/// </summary>
		[System.Xml.Serialization.XmlIgnore()]
		public System.Drawing.Color ForegroundColor;
		[System.Xml.Serialization.XmlIgnore()]
		public System.Drawing.Color BackgroundColor;
		#endregion
		public long PreAlarm;
		#endregion
		#region startoptions
		public bool UseComplexTriggers;
		#region start trigger options
		/// <summary>
		/// XmlElement on a list writes each id as its own element directly under the alarm, with no
		/// wrapping element; the other lists marked this way are written the same way.
		/// </summary>
		[System.Xml.Serialization.XmlElement(typeof(long))]
		public System.Collections.Generic.List<long> StartTriggerIDs = new System.Collections.Generic.List<long>();
		#endregion
		#region start service action options
		[System.Xml.Serialization.XmlElement(typeof(ServiceAction))]
		public System.Collections.Generic.List<ServiceAction> StartServiceActions;
		#endregion
		#region Email options
		public string EmailSubject = "";
		public string EmailBody = "";
		public System.Collections.Generic.List<long> EmailReceivers = new System.Collections.Generic.List<long>();
		public System.Collections.Generic.List<long> EmailVideoSources = new System.Collections.Generic.List<long>();
		public int EmailFormat;
		#endregion
		#region ftp options
		public int FtpFormat;
		#endregion
		#region profile options
		public long AlarmFPS = -1L;
		[System.Xml.Serialization.XmlElement(typeof(long))]
		public System.Collections.Generic.List<long> ProfileIDs;
		#endregion
		#region client actions
		[System.Xml.Serialization.XmlElement(typeof(ClientAction))]
		public System.Collections.Generic.List<ClientAction> ClientActions;
		[System.Xml.Serialization.XmlElement(typeof(ClientLayerAction))]
		public System.Collections.Generic.List<ClientLayerAction> ClientLayerActions;
		#endregion
		#endregion
		#region endoptions
		public long Duration = 60000L;
		#region end trigger options
		[System.Xml.Serialization.XmlElement(typeof(long))]
		public System.Collections.Generic.List<long> EndTriggerIDs;
		#endregion
		#region end service action options
		[System.Xml.Serialization.XmlElement(typeof(ServiceAction))]
		public System.Collections.Generic.List<ServiceAction> EndServiceActions;
		#endregion
		#endregion
		#region complex trigger
		public ComplexTrigger ComplexTriggerInfo = new ComplexTrigger();
		#endregion
		#region miscellaneous
		public string Description = "";
		public string PopupMessage = "";
		#region external program
		public ExternalProgram ExternalProgram = new ExternalProgram();
		#endregion
		#region sound options
		/// <summary>
		/// SoundOnActivate is written to and read from XML under the element name Beep.
		/// </summary>
		[System.Xml.Serialization.XmlElement("Beep")]
		public bool SoundOnActivate;
		public bool SoundOnTrigger;
		#endregion
		#endregion
		#endregion
		#region constructors
		protected override string getName() { return "Alarm<" + Name + "/" + ID + ">"; }
		public Alarm() : this(-1L, "unnamed", -1L) { }

		/// <summary> Creates Alarm with id = id </summary>
		/// <param name="id">the id</param>
		/// <param name="name">the name</param>
		/// <param name="mediaID">the iconid</param>
		public Alarm(long id, string name, long mediaID) : base(id, name, EntityType.Alarm, mediaID)
		{
			this.DoNotRestoreUI = false;
			this.StartIfEqual = true;
			this.EndWithServer = true;
			this.StartOnTrigger = true;
			this.OnlyRemoveWhenEndedAndConfirmed = false;
			// Going through the Priority setter replaces the MediaID stored by the base
			// constructor with 12000 + 150 = 12150, so the mediaID argument does not survive
			// construction.
			this.Priority = Alarm.PRIORITY_DEFAULT;
			this.ForegroundColor = System.Drawing.Color.Black;
			this.BackgroundColor = System.Drawing.Color.White;
			// Every list is created here, so each Alarm starts with empty, non-null lists; doCopy
			// depends on this when it appends into a fresh copy.
			this.StartTriggerIDs = new System.Collections.Generic.List<long>();
			this.EndTriggerIDs = new System.Collections.Generic.List<long>();
			this.StartServiceActions = new System.Collections.Generic.List<ServiceAction>();
			this.EndServiceActions = new System.Collections.Generic.List<ServiceAction>();
			this.ProfileIDs = new System.Collections.Generic.List<long>();
			this.ClientActions = new System.Collections.Generic.List<ClientAction>();
			this.ClientLayerActions = new System.Collections.Generic.List<ClientLayerAction>();
		}

		/// <summary>
		/// Creates the alarm of the manual priority for manual recordings. It has a name and MediaID set.
		/// </summary>
		/// <param name="id">id of the alarm</param>
		/// <returns>an Alarm object.</returns>
		public static Alarm CreateManualRecordingAlarm(long id)
		{
			// Sets _prio directly and skips the Priority setter, so MediaID keeps 11996 instead of
			// becoming 12000 + 191. The id argument becomes the alarm's id.
			return new Alarm(id, "unnamed", -1L) { Name = SolneDor.IVS.Globals.Constants.GetString("Alarm.NameManualRecording"), MediaID = 11996L, _prio = Alarm.PRIORITY_MANUAL };
		}
		#endregion
		#region property getter/setter
		public int Priority
		{
			get
			{
				return _prio;
			}
			set
			{
				_prio = value;
				// MediaID follows the priority as 12000 + priority; for example, PRIORITY_HIGH
				// gives 12030. Code that assigns _prio directly, as CreateManualRecordingAlarm
				// does, leaves MediaID unchanged.
				this.MediaID = 12000 + this.Priority;
			}
		}
		[System.Xml.Serialization.XmlIgnore()]
		public bool IsLowPriorityAlarm
		{
			get { return Alarm.IsLowPriority(this.Priority); }
		}
		[System.Xml.Serialization.XmlIgnore()]
		public bool IsMiddlePriorityAlarm
		{
			get { return Alarm.IsMiddlePriority(this.Priority); }
		}
		[System.Xml.Serialization.XmlIgnore()]
		public bool IsHighPriorityAlarm
		{
			get { return Alarm.IsHighPriority(this.Priority); }
		}
		[System.Xml.Serialization.XmlIgnore()]
		public int NumberOfBeeps
		{
			get
			{
				// Priority up to 30 gives three beeps and 31 to 99 gives two. Anything higher,
				// including the default 150 and manual 191, gives one.
				if (this.Priority <= Alarm.PRIORITY_HIGH)
					return 3;
				else if (this.Priority <= Alarm.PRIORITY_MIDDLE)
					return 2;
				else return 1;
			}
		}
		public int ComparePriority(Alarm a)
		{
			// Returns the other alarm's priority number minus this one's. With this at 10 and a at
			// 150 the result is 140, positive because this alarm is more urgent; equal priorities
			// give 0.
			return a.Priority - this.Priority;
		}

		[System.Xml.Serialization.XmlIgnore()]
		public long TimeID
		{
			get
			{
				// The cast unboxes, so it works only when TPID holds a boxed long; negative values
				// written through the setter are stored as null and read back as -1.
				if (this.TPID != null)
					return (long)this.TPID;
				else
					return -1L;
			}
			set
			{
				if (value < 0L)
					this.TPID = null;
				else
					this.TPID = value;
			}
		}
		public string ForegroundColorHtml
		{
			// ColorTranslator.ToHtml gives a name for named colors, such as Black for the default
			// foreground, and a #RRGGBB string otherwise; FromHtml parses either form back.
			get { return System.Drawing.ColorTranslator.ToHtml(this.ForegroundColor); }
			set { this.ForegroundColor = System.Drawing.ColorTranslator.FromHtml(value); }
		}
		public string BackgroundColorHtml
		{
			get { return System.Drawing.ColorTranslator.ToHtml(this.BackgroundColor); }
			set { this.BackgroundColor = System.Drawing.ColorTranslator.FromHtml(value); }
		}

		#endregion
		#region helpfunctions
		public static string GetLocalizedPriorityString(int prio)
		{
			// Integer division rounds prio / 20 to the nearest whole number: (30 + 10) / 20 = 2,
			// (99 + 10) / 20 = 5, (150 + 10) / 20 = 8, (191 + 10) / 20 = 10. The result is shown
			// in parentheses after the label.
			int nrKeys = ((prio + PRIORITY_HIGHEST) / 20);
			string prioString;
			// The manual priority is tested first, so 191 gets its own label instead of the
			// low-band Alarm.3.
			if (prio == PRIORITY_MANUAL)
				prioString = SolneDor.IVS.Globals.Constants.GetString("Alarm.Manual");
			else if (prio <= Alarm.PRIORITY_HIGH)
				prioString = SolneDor.IVS.Globals.Constants.GetString("Alarm.1");
			else if (prio <= Alarm.PRIORITY_MIDDLE)
				prioString = SolneDor.IVS.Globals.Constants.GetString("Alarm.2");
			else
				prioString = SolneDor.IVS.Globals.Constants.GetString("Alarm.3");
			return prioString + " (" + nrKeys + ")";
		}

		/// <summary>
		/// The three band tests split all integers with no gap or overlap: up to 30 is high, 31 to
		/// 99 is middle, and above 99 is low, which includes PRIORITY_DEFAULT and PRIORITY_MANUAL.
		/// </summary>
		public static bool IsLowPriority(int priority)
		{
			return priority > Alarm.PRIORITY_MIDDLE;
		}
		public static bool IsMiddlePriority(int priority)
		{
			return (priority > Alarm.PRIORITY_HIGH && !(priority > Alarm.PRIORITY_MIDDLE));
		}
		public static bool IsHighPriority(int priority)
		{
			return priority <= Alarm.PRIORITY_HIGH;
		}
		#endregion
		#region trigger functions
		public bool IsRetrigger(IVSEventArgs args)
		{
			// A ThirdParty event retriggers the alarm when its SourceID is in StartTriggerIDs;
			// other event types give false.
			if (args.Type == EventType.ThirdParty)
				return (this.StartTriggerIDs != null && this.StartTriggerIDs.Contains(args.SourceID));
			if (args.Type == EventType.ThirdParty)
				return ((SolneDor.IVS.Events.ThirdPartyEventArgs)args).AlarmScenarioID == this.ID;
			return false;
		}
		public bool IsEndTrigger(IVSEventArgs args)
		{
			// A ThirdParty event ends the alarm when its SourceID is in EndTriggerIDs, and so does
			// a ThirdPartyStop event whose AlarmScenarioID equals this ID. The cast assumes
			// ThirdPartyStop events arrive as ThirdPartyStopEventArgs.
			if (args.Type == EventType.ThirdParty)
				return (this.EndTriggerIDs != null && this.EndTriggerIDs.Contains(args.SourceID));
			if (args.Type == EventType.ThirdPartyStop)
				return ((SolneDor.IVS.Events.ThirdPartyStopEventArgs)args).AlarmScenarioID == this.ID;
			return false;
		}
		#endregion
		#region copy functions
		protected override IEntity createCopy()
		{
			Alarm copy = new Alarm();
			return copy;
		}
		protected override void doCopy(ref IEntity copy)
		{
			// A copy of any other type skips these fields, but base.doCopy still runs for it.
			if (copy is Alarm)
			{
				Alarm a = (Alarm)copy;
				a.SoundOnActivate = this.SoundOnActivate;
				a.SoundOnTrigger = this.SoundOnTrigger;
				// A new ExternalProgram and new email lists are built, so editing the copy's
				// values leaves this alarm's unchanged.
				a.ExternalProgram = new ExternalProgram(this.ExternalProgram.DoExecute, this.ExternalProgram.Cmd, this.ExternalProgram.Args);
				a.Description = Description;
				a.BackgroundColor = this.BackgroundColor;
				a.ForegroundColor = this.ForegroundColor;
				a.Duration = Duration;
				a.PopupMessage = PopupMessage;
				a.PreAlarm = PreAlarm;
				a.AlarmFPS = AlarmFPS;
				// The Priority setter also sets the copy's MediaID to 12000 + priority. Copying
				// through TimeID turns a null TPID into -1 and back into null.
				a.Priority = Priority;
				a.TimeID = TimeID;
				a.StartIfEqual = this.StartIfEqual;
				a.EndWithServer = this.EndWithServer;
				a.StartOnTrigger = this.StartOnTrigger;
				a.OnlyRemoveWhenEndedAndConfirmed = this.OnlyRemoveWhenEndedAndConfirmed;
				a.EmailBody = EmailBody;
				a.EmailSubject = EmailSubject;
				a.EmailFormat = EmailFormat;
				a.EmailReceivers = new System.Collections.Generic.List<long>(EmailReceivers);
				a.EmailVideoSources = new System.Collections.Generic.List<long>(EmailVideoSources);
				a.FtpFormat = FtpFormat;
				// These loops append into the copy's empty lists in source order. ServiceAction,
				// ClientAction and ClientLayerAction are classes added by reference, so both
				// alarms share those action objects.
				foreach (long triggerID in this.StartTriggerIDs)
					a.StartTriggerIDs.Add(triggerID);
				foreach (ServiceAction sA in this.StartServiceActions)
					a.StartServiceActions.Add(sA);
				foreach (long triggerID in this.EndTriggerIDs)
					a.EndTriggerIDs.Add(triggerID);
				foreach (ServiceAction sA in this.EndServiceActions)
					a.EndServiceActions.Add(sA);
				foreach (long profileID in this.ProfileIDs)
					a.ProfileIDs.Add(profileID);
				foreach (ClientAction client in this.ClientActions)
					a.ClientActions.Add(client);
				foreach (ClientLayerAction cl in this.ClientLayerActions)
					a.ClientLayerActions.Add(cl);
				// Complex trigger data is copied only when UseComplexTriggers is set; otherwise
				// the copy keeps its empty ComplexTrigger and the flag stays false.
				if (UseComplexTriggers)
				{
					a.UseComplexTriggers = true;
					a.ComplexTriggerInfo.Delta = ComplexTriggerInfo.Delta;
					foreach (StatusPreCondition spc in ComplexTriggerInfo.PreConditions)
						a.ComplexTriggerInfo.PreConditions.Add(new StatusPreCondition(spc.EntityID, spc.Status));
					// Empty groups are added until the copy has as many as the source, because
					// SetTriggerGroupTriggers needs an existing group at each index.
					while (a.ComplexTriggerInfo.TriggerGroups.Count < ComplexTriggerInfo.TriggerGroups.Count)
						a.ComplexTriggerInfo.AddTriggerGroup();
					// Each guarded step copies one group's ids through a separate list from
					// GetTriggerGroup, for indices 0, 1 and 2 in turn; the guard skips any index
					// the source does not have.
					int i = 0;
					if (ComplexTriggerInfo.TriggerGroups.Count > i)
						a.ComplexTriggerInfo.SetTriggerGroupTriggers(i, ComplexTriggerInfo.GetTriggerGroup(i));
					i++;
					if (ComplexTriggerInfo.TriggerGroups.Count > i)
						a.ComplexTriggerInfo.SetTriggerGroupTriggers(i, ComplexTriggerInfo.GetTriggerGroup(i));
					i++;
					if (ComplexTriggerInfo.TriggerGroups.Count > i)
						a.ComplexTriggerInfo.SetTriggerGroupTriggers(i, ComplexTriggerInfo.GetTriggerGroup(i));
				}
			}
			base.doCopy(ref copy);
		}
		#endregion
		public override bool IsAffectedBy(long entityID)
		{
			string contextMessage = "[" + getName() + ".IsAffectedBy]";
			_log.Debug(contextMessage + " " + entityID);
			// Returns true on the first match, checking in this order: Entity's own test, profile
			// ids, start and end trigger ids, the service and action ids of both service action
			// lists, then the layer ids of client layer actions.
			if (base.IsAffectedBy(entityID))
				return true;
			if (this.ProfileIDs.Contains(entityID))
				return true;
			if (this.StartTriggerIDs.Contains(entityID))
				return true;
			if (this.EndTriggerIDs.Contains(entityID))
				return true;
			foreach (ServiceAction startAction in this.StartServiceActions)
			{
				if (startAction.ActionID == entityID)
					return true;
				if (startAction.ServiceID == entityID)
					return true;
			}
			foreach (ServiceAction startACtion in this.EndServiceActions)
			{
				if (startACtion.ActionID == entityID)
					return true;
				if (startACtion.ServiceID == entityID)
					return true;
			}
			foreach (ClientLayerAction startCLAction in this.ClientLayerActions)
			{
				if (startCLAction.LayerID == entityID)
					return true;
			}
			_log.Debug(contextMessage + " return true");
			return false;
		}
	}
}
