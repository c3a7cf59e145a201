// STAND-IN: the SolneDor display agent, the client in display agent mode that shows grid layers
// on a wall PC, as 020's SolneDorDisplayAgentInterface talks to it. It replaces that program,
// which the first commit does not hold: a console program on 127.0.0.1 that keeps the layer each
// screen module shows.
//
// Wire format (chosen here; SolneDorDisplayAgentInterface writes and reads exactly this): one
// UTF-8 text line per command, one line back, "OK [data]" or "ERR text".
//   HELLO                    -> OK
//   LOAD module layer        -> OK objectID  (the module shows the layer under a new object ID)
//   SHOW module layer        -> OK           (the shown layer, same object ID, takes these tiles
//                                             and borders)
//   GET module               -> OK layer, or OK when the module shows nothing
// layer: "objectID layerID originalEntityID installationID name tile tile ..." with the name
// URL-escaped; tile: "entityID,installationID,x,y,width,height,selected,blinking,zone" with the
// geometry in percent of the module, selected and blinking 0 or 1, zone -1 for none.
// Console commands: list, tile <module> <n> <entity> (the wall operator puts entity <entity> in
// tile n of the module's layer), help.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SolneDor.IVS.DisplayAgent
{
    public class DisplayAgent : IDisposable
    {
        private TcpListener _listener;
        private volatile bool _stopped;
        private int _nextObjectID = 1;
        /// <summary> The layer each module shows, by module ID; guarded by itself. </summary>
        public readonly Dictionary<long, string> Shown = new Dictionary<long, string>();

        /// <summary> Starts listening; port 0 picks a free port. Returns the port. </summary>
        public int Start(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Thread accept = new Thread(acceptClients);
            accept.IsBackground = true;
            accept.Start();
            return ((IPEndPoint)_listener.LocalEndpoint).Port;
        }

        public void Dispose()
        {
            _stopped = true;
            if (_listener != null)
                _listener.Stop();
        }

        /// <summary> The tiles of the layer a module shows, as sent ("entityID,installationID,..."). </summary>
        public string[] Tiles(long module)
        {
            lock (Shown)
            {
                string layer;
                return Shown.TryGetValue(module, out layer) ? layer.Split(' ').Skip(5).ToArray() : new string[0];
            }
        }

        public string ExecuteCommand(string line)
        {
            string[] w = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            lock (Shown)
            {
                if (w.Length == 1 && w[0] == "list")
                    return string.Join(Environment.NewLine, Shown.Select(s => s.Key + ": " + s.Value));
                long module, entity;
                int n;
                if (w.Length == 4 && w[0] == "tile" && long.TryParse(w[1], out module) && int.TryParse(w[2], out n) && long.TryParse(w[3], out entity))
                {
                    string layer;
                    if (!Shown.TryGetValue(module, out layer))
                        return "module " + module + " shows nothing";
                    string[] parts = layer.Split(' ');
                    if (n < 1 || 5 + n > parts.Length)
                        return "no tile " + n;
                    string tile = parts[4 + n];
                    parts[4 + n] = entity + tile.Substring(tile.IndexOf(','));
                    Shown[module] = string.Join(" ", parts);
                    return "ok";
                }
            }
            return "commands: list | tile <module> <n> <entity> | quit";
        }

        /// <summary> Runs one protocol command and returns the answer line. </summary>
        public string Execute(string command)
        {
            string[] w = command.Split(new[] { ' ' }, 3);
            long module;
            if (w[0] == "HELLO")
                return "OK";
            if (w.Length < 2 || !long.TryParse(w[1], out module))
                return "ERR unknown command";
            lock (Shown)
            {
                string shown;
                Shown.TryGetValue(module, out shown);
                switch (w[0])
                {
                    case "GET":
                        return shown == null ? "OK" : "OK " + shown;
                    case "LOAD":
                        if (w.Length < 3 || w[2].Split(' ').Length < 5)
                            return "ERR no layer";
                        int objectID = _nextObjectID++;
                        Shown[module] = objectID + w[2].Substring(w[2].IndexOf(' '));
                        return "OK " + objectID;
                    case "SHOW":
                        if (w.Length < 3 || w[2].Split(' ').Length < 5)
                            return "ERR no layer";
                        if (shown == null || shown.Split(' ')[0] != w[2].Split(' ')[0])
                            return "ERR layer " + w[2].Split(' ')[0] + " is not shown on module " + module;
                        Shown[module] = w[2];
                        return "OK";
                }
            }
            return "ERR unknown command";
        }

        private void acceptClients()
        {
            while (!_stopped)
            {
                TcpClient client;
                try
                {
                    client = _listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                Thread t = new Thread(() => serve(client));
                t.IsBackground = true;
                t.Start();
            }
        }

        private void serve(TcpClient client)
        {
            try
            {
                using (client)
                {
                    NetworkStream stream = client.GetStream();
                    StreamReader reader = new StreamReader(stream, Encoding.UTF8);
                    StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false));
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        writer.Write(Execute(line) + "\n");
                        writer.Flush();
                    }
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
