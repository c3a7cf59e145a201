/*
 * Plain settings holder for an alarm manager entity: database connection and retry values plus
 * server address and ports, with no logic of its own.
 */
namespace SolneDor.IVS.Globals
{
	public class AlarmManager : Entity
	{
		public string url;
		public string driver;
		public long databaseretry;
		public long databaseretrydelay;
		public string multithreadlevel;
		
		public long serverport;
		public long sslserverport;
		public long sslclientport;
		public string serveraddress;
		public AlarmManager()
		{

		}
	}
}
