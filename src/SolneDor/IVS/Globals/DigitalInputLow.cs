/*
 * Trigger configuration for a digital input that counts as triggered while its inherited Status
 * equals 0; InputNumber is one-based and DeadTime defaults to 1000.
 */
namespace SolneDor.IVS.Globals
{
	public class DigitalInputLow : TwoStateInputTrigger
	{
		public DigitalInputLow()
			: this(-1L, "unnamed")
		{ }
		public DigitalInputLow(long id, string name)
			: this(id, name, 82L)
		{ }

		public int InputNumber = 1; // starts at 1

		public long DeadTime = 1000;

		public DigitalInputLow(long id, string name, long mediaID)
            : base(id, name, EntityType.DigitalInputLow, mediaID)
        {
        }
        public override bool IsTriggered 
		{  
			get  
			{ 
				return IsLow;  
			}
		}
	}

}
