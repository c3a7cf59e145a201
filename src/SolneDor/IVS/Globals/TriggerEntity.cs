/*
 * Defines the base Trigger entity and three concrete triggers for SiPass, TDSI and ATS events.
 * Each concrete trigger fixes its entity type and media ID in its constructor and returns a new
 * instance of its own class from createCopy. In doCopy, each casts the copy to its own class, sets
 * its fields, and then calls the base copy.
 */
namespace SolneDor.IVS.Globals
{
	public class Trigger:Entity {
		/// <summary>
		/// Without arguments, a trigger gets ID -1, the name unnamed, and the generic Trigger type
		/// and media ID.
		/// </summary>
		public Trigger():this(-1, "unnamed", EntityType.Trigger, (long) EntityMediaID.Trigger) {}
		public Trigger(long id, string name, EntityType type, long mediaID):base(id, name, type, mediaID) {}
	}

	public class SiPassTrigger:Trigger
	{
		public long EventGroupID = -1;
		public int ObjectType = -1;
		public int AlarmObjectID = -1;
		public int State = -1;

		/// <summary>
		/// Pairs the TDSI trigger media ID with the SiPass entity type.
		/// </summary>
		public SiPassTrigger(): base(-1, "SiPass Trigger", EntityType.TriggerAccessControlSiPass, (long) EntityMediaID.TDSI_Trigger)
		{}

		protected override IEntity createCopy()
		{
			return new SiPassTrigger();
		}

		protected override void doCopy(ref IEntity copy)
		{
			((SiPassTrigger) copy).EventGroupID = EventGroupID;
			((SiPassTrigger) copy).ObjectType = ObjectType;
			((SiPassTrigger) copy).AlarmObjectID = AlarmObjectID;
			((SiPassTrigger) copy).State = State;
			
			base.doCopy(ref copy);
		}
	}

	public class TDSITrigger:Trigger
	{
		public long EventGroupID = -1;
		/// <summary>
		/// Four free text values, empty by default, carried over by doCopy.
		/// </summary>
		public string Text_1 = string.Empty;
		public string Text_2 = string.Empty;
		public string Text_3 = string.Empty;
		public string Text_4 = string.Empty;

		#region construction
		public TDSITrigger():base(-1, "TDSI Trigger", EntityType.TriggerAccessControlTDSI, (long) EntityMediaID.TDSI_Trigger) {}
		#endregion construction

		#region copyable
		protected override IEntity createCopy()
		{
			return new TDSITrigger();
		}

		protected override void doCopy(ref IEntity copy)
		{
			((TDSITrigger) copy).EventGroupID = EventGroupID;
			((TDSITrigger) copy).Text_1 = Text_1;
			((TDSITrigger) copy).Text_2 = Text_2;
			((TDSITrigger) copy).Text_3 = Text_3;
			((TDSITrigger) copy).Text_4 = Text_4;
			
			base.doCopy(ref copy);
		}
		#endregion copyable
	}

	#region ATS EventTrigger
	public class ATSEventTrigger : Trigger
	{
		public string ZoneID = string.Empty;
		public string AreaID = string.Empty;
		/// <summary>
		/// Each Events flag starts false and is copied unchanged by doCopy.
		/// </summary>
		public bool EventsAlarm = false;
		public bool EventsTampered = false;
		public bool EventsArmed = false;
		public bool EventsDisarmed = false;
		public bool EventsMask = false;
		public bool EventsExcluded = false;
		public bool EventsArmForced = false;

		public ATSEventTrigger() : this(-1, "ATS Event Trigger")
		{
		}
		/// <summary>
		/// Pairs the SPC trigger media ID with the ATS event entity type.
		/// </summary>
		public ATSEventTrigger(long id, string name) : base(id, name, EntityType.TriggerIntrusionDetectionATSEvent, (long)EntityMediaID.SPC_Trigger)
		{
		}

		#region copyable
		protected override IEntity createCopy()
		{
			return new ATSEventTrigger();
		}

		protected override void doCopy(ref IEntity copy)
		{
			ATSEventTrigger triggerCopy = copy as ATSEventTrigger;
			triggerCopy.ZoneID = this.ZoneID;
			triggerCopy.AreaID = this.AreaID;
			triggerCopy.EventsAlarm = this.EventsAlarm;
			triggerCopy.EventsTampered = this.EventsTampered;
			triggerCopy.EventsArmed = this.EventsArmed;
			triggerCopy.EventsDisarmed = this.EventsDisarmed;
			triggerCopy.EventsMask = this.EventsMask;
			triggerCopy.EventsExcluded = this.EventsExcluded;
			triggerCopy.EventsArmForced = this.EventsArmForced;
			base.doCopy(ref copy);
		}
		#endregion copyable
	}
	#endregion
}
