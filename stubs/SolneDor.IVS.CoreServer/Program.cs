// Stand-in core server: console program. Serves the installation of a data file (default
// installation.xml beside the program) on 127.0.0.1 until "quit" or end of input.
//   SolneDor.IVS.CoreServer.exe [port] [data file]      (port default 60000)
// Commands on standard input:
//   event <type> <source> [cause]   push an event to the subscribed clients
//   alarm <scenario>                trigger an alarm scenario (event AlarmTriggered, 401)
//   quit
using System;
using System.Globalization;
using System.IO;

namespace SolneDor.IVS.CoreServer
{
    public static class Program
    {
        public const long AlarmTriggeredEventType = 401;

        public static int Main(string[] args)
        {
            int port = CoreServer.DefaultPort;
            string data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "installation.xml");
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: SolneDor.IVS.CoreServer [port] [data file]");
                return 2;
            }
            if (args.Length > 1)
                data = args[1];

            log4net.Config.BasicConfigurator.Configure();
            log4net.LogManager.GetRepository().Threshold = log4net.Core.Level.Warn;

            CoreServer server = new CoreServer(Installation.Load(data));
            server.Start(port);
            Console.WriteLine("Core server stand-in for '{0}' ({1}) on {2}:{3}", server.Installation.Name, server.Installation.ID, server.Host, server.Port);

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                string[] w = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 0)
                    continue;
                try
                {
                    if (w[0] == "quit")
                        break;
                    else if (w[0] == "event" && w.Length >= 3)
                        Console.WriteLine("event {0}", server.PushEvent(parse(w[1]), parse(w[2]), w.Length > 3 ? parse(w[3]) : -1, null).ID);
                    else if (w[0] == "alarm" && w.Length >= 2)
                        Console.WriteLine("alarm event {0}", server.PushEvent(AlarmTriggeredEventType, parse(w[1]), -1, null).ID);
                    else
                        Console.WriteLine("commands: event <type> <source> [cause] | alarm <scenario> | quit");
                }
                catch (FormatException)
                {
                    Console.WriteLine("numbers expected");
                }
            }
            server.Dispose();
            return 0;
        }

        private static long parse(string s)
        {
            return long.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
