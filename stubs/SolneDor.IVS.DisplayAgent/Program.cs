// STAND-IN: console entry of the display-agent stand-in (see DisplayAgent.cs).
using System;
using System.Threading;

namespace SolneDor.IVS.DisplayAgent
{
    public static class Program
    {
        /// <summary>
        /// SolneDor.IVS.DisplayAgent.exe PORT: the agent of the screen modules whose HostIP is
        /// 127.0.0.1 and Port is PORT. Console lines are commands ("help").
        /// </summary>
        public static int Main(string[] args)
        {
            int port;
            if (args.Length < 1 || !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: SolneDor.IVS.DisplayAgent.exe PORT");
                return 2;
            }
            DisplayAgent agent = new DisplayAgent();
            port = agent.Start(port);
            Console.WriteLine("Display agent stand-in on 127.0.0.1:" + port + " (type help)");
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit")
                {
                    agent.Dispose();
                    return 0;
                }
                Console.WriteLine(agent.ExecuteCommand(line));
            }
            // Without a console (input closed) the agent runs until it is killed.
            Thread.Sleep(Timeout.Infinite);
            return 0;
        }
    }
}
