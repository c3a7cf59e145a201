/*
 * Trigger configuration whose only own state is a MotionDetectionParameter created with that
 * class's defaults; the shorter constructors chain to the three-argument one.
 */
namespace SolneDor.IVS.Globals
{
	public class MotionDetectionInput : Trigger
	{
		public MotionDetectionInput()
			: this(-1L, "unnamed")
		{ }
		public MotionDetectionInput(long id, string name)
            : this(id, name, 3004L)
        { }

		public MotionDetectionParameter MotionDetectionParameters = new MotionDetectionParameter();

		public MotionDetectionInput(long id, string name, long mediaID)
            : base(id, name, EntityType.MotionDetectionInput, mediaID)
        {
        }
	}

}
