/*
 * Two-state trigger for an SPS input that counts as triggered while its inherited Status equals 1.
 * createCopy and doCopy clone it, with doCopy carrying InputNumber and DeadTime over before the
 * base class copies the rest.
 */
namespace SolneDor.IVS.Globals
{
	public class SPSInputOn : TwoStateInputTrigger
	{
		public SPSInputOn() : this(-1L, "unnamed")
		{ }
		public SPSInputOn(long id, string name) : this(id, name, 81L)
		{ }

		public int InputNumber = 1; // starts at 1

		public long DeadTime = 1000;

		public SPSInputOn(long id, string name, long mediaID)
			: base(id, name, EntityType.SPSInputOn, mediaID)
		{
		}
		public override bool IsTriggered
		{
			get
			{
				return IsOn;
			}
		}
		#region ICopy Members

		protected override IEntity createCopy()
		{
			string dumpText = "[" + getName() + ".createCopy]";       // debug
			return new SPSInputOn();
		}
		protected override void doCopy(ref IEntity copy)
		{
			string dumpText = "[" + getName() + ".doCopy]";       // debug
			// Both own fields are value types, so assigning them leaves the copy independent of
			// the source.
			if (copy is SPSInputOn)                          // ... this is >Normal< while root objects are present
			{
				SPSInputOn cpy = (SPSInputOn)copy;
				cpy.InputNumber = this.InputNumber;
				cpy.DeadTime = this.DeadTime;
			}
			base.doCopy(ref copy);                                // interface always
		}
		#endregion
	}
}
