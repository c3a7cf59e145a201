/*
 * An output action with connection settings and a value given as ASCII text or bytes; copying
 * fills a fresh GNDOutput field by field before base.doCopy.
 */
namespace SolneDor.IVS.Globals
{
	public class GNDOutput : Action
	{
		public int OutputNumber = 1;
		public string NetworkProtocol = "TCP";
		public string ConnectTo;
		public int ListenerPort;
		public string User;
		public string Password;

		public string ValueType = "ASCII";
		public string ValueASCII;
		public byte[] ValueHEX = new byte[0];

		public GNDOutput() : this(-1L, "unnamed") { }
		public GNDOutput(long id, string name) : this(id, name, 3003L) { }
		public GNDOutput(long id, string name, long mediaID)
			: base(id, name, EntityType.GNDOutput, mediaID) { }

		protected override IEntity createCopy()
		{
			return new GNDOutput();
		}
		protected override void doCopy(ref IEntity copy)
		{
			GNDOutput output = copy as GNDOutput;
			output.OutputNumber = OutputNumber;
			output.NetworkProtocol = NetworkProtocol;
			output.ConnectTo = ConnectTo;
			output.ListenerPort = ListenerPort;
			output.ValueType = ValueType;
			output.User = User;
			output.Password = Password;
			output.ValueASCII = ValueASCII;
			// ValueHEX gets its own array, so changing one output's bytes leaves the other's
			// untouched; an empty array copies as empty.
			output.ValueHEX = new byte[ValueHEX.Length];
			System.Array.Copy(ValueHEX, output.ValueHEX, ValueHEX.Length);
			base.doCopy(ref copy);
		}
	}
}
