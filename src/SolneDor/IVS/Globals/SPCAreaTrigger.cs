/*
 * Defines a trigger bound to an SPC area number, with active and inactive variants. The variants
 * differ only in the entity type and media ID they pass to the base constructor and in the class
 * that createCopy returns. Both rely on SPCAreaTrigger.doCopy to copy AreaNumber before the base
 * copy runs.
 */
namespace SolneDor.IVS.Globals
{
    public class SPCAreaTrigger : Trigger
    {
        /// <summary>
        /// Starts at -1 until an area is chosen.
        /// </summary>
        public int AreaNumber = -1;

        public SPCAreaTrigger()
        {
        }

        public SPCAreaTrigger(long id, string name, EntityType type, long mediaID) : base(id, name, type, mediaID) { }

        protected override void doCopy(ref IEntity copy)
        {
            ((SPCAreaTrigger)copy).AreaNumber = AreaNumber;
            base.doCopy(ref copy);
        }
    }
    public class SPCAreaActiveTrigger : SPCAreaTrigger
    {
        public SPCAreaActiveTrigger() : this(-1, "SPC Active Trigger") { }
        public SPCAreaActiveTrigger(long id, string name) : base(id, name, EntityType.TriggerIntrusionDetectionSPCActive, (long)EntityMediaID.SPC_Active_Trigger) {}
        protected override IEntity createCopy()
        {
            return new SPCAreaActiveTrigger();
        }
    }
    public class SPCAreaInactiveTrigger : SPCAreaTrigger
    {
        public SPCAreaInactiveTrigger() : this(-1, "SPC Inactive Trigger") { }
        public SPCAreaInactiveTrigger(long id, string name) : base(id, name, EntityType.TriggerIntrusionDetectionSPCInactive, (long)EntityMediaID.SPC_Inactive_Trigger) { }
        protected override IEntity createCopy()
        {
            return new SPCAreaInactiveTrigger();
        }
    }
}
