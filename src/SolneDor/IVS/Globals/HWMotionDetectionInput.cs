/*
 * Trigger configuration for a hardware motion-detection input, holding a one-based input number
 * and a 50000 dead time; the shorter constructors chain to the three-argument one.
 */
namespace SolneDor.IVS.Globals
{
	public class HWMotionDetectionInput : Trigger
	{
		public HWMotionDetectionInput()
			: this(-1L, "unnamed")
		{ }
		public HWMotionDetectionInput(long id, string name)
            : this(id, name, 3004L)
        { }

		public int InputNumber = 1; // starts at 1

		public long DeadTime = 50000;

		public HWMotionDetectionInput(long id, string name, long mediaID)
            : base(id, name, EntityType.HWMotionDetectionInput, mediaID)
        {
        }
	}

}
