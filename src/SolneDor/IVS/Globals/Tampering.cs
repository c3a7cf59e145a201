/*
 * Tampering trigger with media ID 10040 and a 5000 dead time.
 */
namespace SolneDor.IVS.Globals
{
	public class Tampering : Trigger
	{
		public Tampering()
			: this(-1L, "unnamed")
		{ }

		public long DeadTime = 5000;

		public Tampering(long id, string name)
            : base(id, name, EntityType.TriggerTampering, 10040L)
        {
        }
	}

}
