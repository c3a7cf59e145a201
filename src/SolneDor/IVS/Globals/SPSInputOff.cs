/*
 * Two-state trigger for an SPS input that counts as triggered while its inherited Status equals 0.
 * createCopy and doCopy clone it, with doCopy carrying InputNumber and DeadTime over before the
 * base class copies the rest.
 */
namespace SolneDor.IVS.Globals
{
	public class SPSInputOff : TwoStateInputTrigger
	{
		public SPSInputOff()
			: this(-1L, "unnamed")
		{ }
		public SPSInputOff(long id, string name)
			: this(id, name, 82L)
		{ }

		public int InputNumber = 1; // starts at 1

		public long DeadTime = 1000;

		public SPSInputOff(long id, string name, long mediaID)
			: base(id, name, EntityType.SPSInputOff, mediaID)
		{
		}
		public override bool IsTriggered
		{
			get
			{
				return IsOff;
			}
		}
		#region ICopy Members

		protected override IEntity createCopy()
		{
			string dumpText = "[" + getName() + ".createCopy]";       // debug
			return new SPSInputOff();
		}
		protected override void doCopy(ref IEntity copy)
		{
			string dumpText = "[" + getName() + ".doCopy]";       // debug
			// Both own fields are value types, so assigning them leaves the copy independent of
			// the source.
			if (copy is SPSInputOff)                          // ... this is >Normal< while root objects are present
			{
				SPSInputOff cpy = (SPSInputOff)copy;
				cpy.InputNumber = this.InputNumber;
				cpy.DeadTime = this.DeadTime;
			}
			base.doCopy(ref copy);                                // interface always
		}
		#endregion
	}
}
