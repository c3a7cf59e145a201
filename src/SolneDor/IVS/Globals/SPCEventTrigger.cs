/*
 * Trigger for SPC events that stores an event group ID and a detector group. doCopy casts the copy
 * from createCopy to SPCEventTrigger and copies both fields before the base copy.
 */
namespace SolneDor.IVS.Globals
{
    public class SPCEventTrigger : Trigger
    {
        public long EventGroupID = -1;
        public string DetectorGroup = string.Empty;

        public SPCEventTrigger() : this(-1,"SPC Event Trigger") {}
        public SPCEventTrigger(long id, string name) : base(id, name, EntityType.TriggerIntrusionDetectionSPCEvent, (long)EntityMediaID.SPC_Trigger) {}

        protected override IEntity createCopy()
        {
            return new SPCEventTrigger();
        }

        protected override void doCopy(ref IEntity copy)
        {
            ((SPCEventTrigger)copy).EventGroupID = EventGroupID;
            ((SPCEventTrigger)copy).DetectorGroup = DetectorGroup;
            base.doCopy(ref copy);
        }
    }
}
