// STAND-IN: console entry of the gateway stand-in (see GatewayServer.cs).
using System;
using System.IO;
using System.Threading;

namespace Briberio.Clients.Gateway.Server
{
    public static class Program
    {
        /// <summary>
        /// Briberio.Clients.Gateway.Server.exe PORT [DATA-FILE]; the data file defaults to
        /// gateway-data.xml beside the program. Console lines are commands ("help").
        /// </summary>
        public static int Main(string[] aArgs)
        {
            int lPort;
            if (aArgs.Length < 1 || !int.TryParse(aArgs[0], out lPort))
            {
                Console.Error.WriteLine("usage: Briberio.Clients.Gateway.Server.exe PORT [DATA-FILE]");
                return 2;
            }
            string lDataFile = aArgs.Length > 1 ? aArgs[1]
                : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "gateway-data.xml");

            GatewayServer lServer = new GatewayServer(lDataFile);
            lPort = lServer.Start(lPort);
            Console.WriteLine("Gateway stand-in listening on 127.0.0.1:" + lPort + " (type help)");

            string lLine;
            while ((lLine = Console.ReadLine()) != null)
            {
                if (lLine.Trim() == "quit")
                {
                    lServer.Dispose();
                    return 0;
                }
                Console.WriteLine(lServer.ExecuteCommand(lLine));
            }
            // Without a console (input closed) the server runs until it is killed.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
