// STAND-IN: console entry of the controller-A stand-in (see CmsServer.cs).
using System;
using System.Threading;

namespace BarcoCMS
{
    public static class Program
    {
        /// <summary>
        /// BarcoCMS.exe PORT; the service is http://127.0.0.1:PORT/cms/PerspectiveMgtAPIImpl, so a
        /// screen module's HostIP is "127.0.0.1:PORT". Console lines are commands ("help").
        /// </summary>
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: BarcoCMS.exe PORT");
                return 2;
            }
            CmsServer server = new CmsServer();
            port = server.Start(port);
            Console.WriteLine("Controller A stand-in on http://127.0.0.1:" + port + "/cms/PerspectiveMgtAPIImpl (type help)");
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
