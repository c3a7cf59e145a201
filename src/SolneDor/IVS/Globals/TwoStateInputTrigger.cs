/*
 * Base for triggers driven by a binary Status, where subclasses choose through IsTriggered which
 * state fires. Status 1 reads as high/on, 0 as low/off, and any other value as neither.
 */
namespace SolneDor.IVS.Globals
{
	public abstract class TwoStateInputTrigger : Trigger
	{
		public TwoStateInputTrigger()
			: this(-1L, "unnamed", EntityType.TriggerIO, 3004L)
		{ }
		public TwoStateInputTrigger(long id, string name, EntityType type, long mediaID)
            : base(id, name, type, mediaID)
        { }

        public abstract bool IsTriggered { get; }
        public bool IsHigh { get { return (Status == 1); } }
        public bool IsOn { get { return (Status == 1); } }
		public bool IsLow { get { return (Status == 0); } }
		public bool IsOff { get { return (Status == 0); } }
	}

}
