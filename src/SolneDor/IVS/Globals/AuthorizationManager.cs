/*
 * Plain settings holder for an authorization manager entity: database connection and retry values,
 * a cache status flag, and server address and ports.
 */
namespace SolneDor.IVS.Globals
{
	public class AuthorizationManager : Entity
	{
		public string url;
		public string driver;
		public long databaseretry;
		public long databaseretrydelay;
		public string multithreadlevel;		
		public long serverport;
		public bool cachestatus;
		public long sslserverport;
		public long sslclientport;
		public string serveraddress;

		public AuthorizationManager()
		{
			
		}
	}
}
