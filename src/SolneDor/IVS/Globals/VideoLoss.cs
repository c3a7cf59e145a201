/*
 * Video-loss trigger with media ID 10041 and a 5000 dead time.
 */
namespace SolneDor.IVS.Globals
{
	public class VideoLoss : Trigger
	{
		public VideoLoss()
			: this(-1L, "unnamed")
		{ }

		public long DeadTime = 5000;

		public VideoLoss(long id, string name)
            : base(id, name, EntityType.TriggerVideoLoss, 10041L)
        {
        }
	}

}
