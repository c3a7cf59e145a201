/*
 * Trigger configuration for a digital input that counts as triggered while its inherited Status
 * equals 1; InputNumber is one-based and DeadTime defaults to 1000.
 */
namespace SolneDor.IVS.Globals
{
	public class DigitalInputHigh : TwoStateInputTrigger
	{
		public DigitalInputHigh()
			: this(-1L, "unnamed")
		{ }
		public DigitalInputHigh(long id, string name)
			: this(id, name, 81L)
		{ }

		public int InputNumber = 1; // starts at 1

		public long DeadTime = 1000;

		public DigitalInputHigh(long id, string name, long mediaID)
            : base(id, name, EntityType.DigitalInputHigh, mediaID)
        {
        }
        public override bool IsTriggered 
		{  
			get  
			{ 
				return IsHigh;  
			}
		}

	}

}
