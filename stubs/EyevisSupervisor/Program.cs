// STAND-IN: console entry of the controller-B stand-in (see Supervisor.cs).
using System;
using System.Threading;

namespace EyevisSupervisor
{
    public static class Program
    {
        /// <summary>
        /// EyevisSupervisor.exe PORT [EVENT-PORT [VERSION]]: commands on 127.0.0.1:PORT (a screen
        /// module's HostIP 127.0.0.1 and Port), the client's event poll on EVENT-PORT (default
        /// 7001, where the client looks), getversion answers VERSION (default 140). Console lines
        /// are commands ("help").
        /// </summary>
        public static int Main(string[] args)
        {
            int port, eventPort = 7001, version = 140;
            if (args.Length < 1 || !int.TryParse(args[0], out port)
                || args.Length > 1 && !int.TryParse(args[1], out eventPort)
                || args.Length > 2 && !int.TryParse(args[2], out version))
            {
                Console.Error.WriteLine("usage: EyevisSupervisor.exe PORT [EVENT-PORT [VERSION]]");
                return 2;
            }
            Supervisor server = new Supervisor(version);
            port = server.Start(port, eventPort);
            Console.WriteLine("Controller B stand-in on 127.0.0.1:" + port + ", event poll on 127.0.0.1:" + server.EventPort + " (type help)");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit")
                {
                    server.Dispose();
                    return 0;
                }
                Console.WriteLine(server.ExecuteCommand(line));
            }
            // Without a console (input closed) the server runs until it is killed.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
