/*
 * Plain holder for entity manager identification and license values.
 */
namespace SolneDor.IVS.Globals
{
	public class EntityManager : Entity
	{
		public string MID;
		public long   TPS;
		public string License;
		public string UUID;

		public EntityManager() : base()
		{
		}
	}
}
