/*
 * Trigger configuration for a TCP input: a port, left at 0 until set, and a 1000 dead time.
 */
namespace SolneDor.IVS.Globals
{
	public class TCPInput : Trigger
	{
		public TCPInput() : this(-1L, "unnamed")
        { }
        public TCPInput(long id, string name) : this(id, name, 3004L)
        { }

		public int TCPPort;
		public long DeadTime = 1000;

		public TCPInput(long id, string name, long mediaID)
            : base(id, name, EntityType.TriggerTCP, mediaID)
        {
        }

	}
}
