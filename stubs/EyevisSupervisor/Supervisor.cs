// STAND-IN: the video-wall controller (B) that 020's EyeVisInterface drives. It replaces the
// wall's supervisor, which is not part of this repository: a console program on 127.0.0.1 that
// answers the text commands EyeVisInterface sends and keeps the windows of each display host
// (alias, title or URL, geometry, on-screen text and window parameters) in memory.
//
// Wire format, as EyeVisInterface writes and reads it:
// - ASCII commands "name(args);" (args split at commas). A client may send several on one
//   connection; "answermode(answer);" is taken without an answer, every other command gets
//   one answer written at once, ended by ';':
//   getversion;                              -> the version number, e.g. "140;"
//   getwindowlist(host,,alias);              -> "alias,Window;" per window of that host (";" if none)
//   createwindow(host,title,x,y,w,h,alias);  -> "ok;"  (x..h in 0..1 of the whole wall)
//   createwindowex(host,url=URL,,x,y,w,h,alias); -> "ok;"
//   WindowOSD(alias,text,size,font,R.G.B);   -> "ok;"
//   setwindowparam(alias,key=value,...);     -> "ok;" (keys border_type, border_c1, border_c2, ...)
//   getwindowparam(alias)(alias)...;         -> one "contrast=50,...,border_type=N,border_c1=R.G.B,..."
//                                               entry per window, each ended by ';'
//   cleanwindow(alias)(alias)...;            -> "ok;" (the windows are closed)
//   anything else, or an unknown window      -> "error: ...;"
// - The same commands are served on a second port, where the client polls for changes
//   (127.0.0.1:7001 unless VideoWallInterface.eyevisSupervisorPortLocal says otherwise).
// Console commands: list, tile <host> <n> <entity> (the wall operator puts entity <entity> in the
// n-th window of <host>; the entity ID is the third field of the window alias), help.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace EyevisSupervisor
{
    /// <summary> One window on a display host. </summary>
    public class Window
    {
        public string Host;
        public string Alias;
        /// <summary> The title (createwindow) or "url=..." (createwindowex). </summary>
        public string Source;
        public string X, Y, Width, Height;
        public string Osd;
        public Dictionary<string, string> Parameters = new Dictionary<string, string>
        {
            { "contrast", "50" }, { "brightness", "50" }, { "border_type", "0" }
        };
    }

    public class Supervisor : IDisposable
    {
        private readonly int _version;
        private readonly List<TcpListener> _listeners = new List<TcpListener>();
        private readonly List<TcpClient> _clients = new List<TcpClient>();
        private volatile bool _stopped;
        /// <summary> All windows in creation order; guarded by itself. </summary>
        public readonly List<Window> Windows = new List<Window>();
        public int EventPort;

        public Supervisor(int version)
        {
            _version = version;
        }

        /// <summary> Listens on both ports (0 picks a free one); returns the command port. </summary>
        public int Start(int port, int eventPort)
        {
            int commandPort = listen(port);
            EventPort = listen(eventPort);
            return commandPort;
        }

        public void Dispose()
        {
            _stopped = true;
            foreach (TcpListener listener in _listeners)
                listener.Stop();
            lock (_clients)
            {
                foreach (TcpClient client in _clients)
                    client.Close();
                _clients.Clear();
            }
        }

        /// <summary> The windows of one display host, in creation order. </summary>
        public List<Window> WindowsOf(string host)
        {
            lock (Windows)
                return Windows.Where(w => w.Host == host).ToList();
        }

        public string ExecuteCommand(string line)
        {
            string[] w = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (w.Length == 1 && w[0] == "list")
            {
                lock (Windows)
                    return string.Join(Environment.NewLine, Windows.Select(x => x.Host + " " + x.Alias + " " + x.Source + " "
                        + x.X + " " + x.Y + " " + x.Width + " " + x.Height + " osd=" + x.Osd + " "
                        + string.Join(",", x.Parameters.Select(p => p.Key + "=" + p.Value))));
            }
            int n;
            long entity;
            if (w.Length == 4 && w[0] == "tile" && int.TryParse(w[2], out n) && long.TryParse(w[3], out entity))
            {
                lock (Windows)
                {
                    List<Window> windows = WindowsOf(w[1]);
                    if (n < 1 || n > windows.Count)
                        return "no window " + n + " on " + w[1];
                    string[] fields = windows[n - 1].Alias.Split('-');
                    if (fields.Length != 9)
                        return "window " + n + " does not show a tile";
                    fields[2] = entity.ToString();
                    windows[n - 1].Alias = string.Join("-", fields);
                    return "ok";
                }
            }
            return "commands: list | tile <host> <n> <entity> | quit";
        }

        private int listen(int port)
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            _listeners.Add(listener);
            Thread accept = new Thread(() => acceptClients(listener));
            accept.IsBackground = true;
            accept.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        private void acceptClients(TcpListener listener)
        {
            while (!_stopped)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                lock (_clients)
                    _clients.Add(client);
                Thread t = new Thread(() => serve(client));
                t.IsBackground = true;
                t.Start();
            }
        }

        /// <summary> Answers each complete command (';' outside parentheses) as it arrives. </summary>
        private void serve(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                StringBuilder pending = new StringBuilder();
                byte[] buffer = new byte[4096];
                int n;
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    pending.Append(Encoding.ASCII.GetString(buffer, 0, n));
                    int depth = 0;
                    for (int i = 0; i < pending.Length; i++)
                    {
                        char c = pending[i];
                        if (c == '(')
                            depth++;
                        else if (c == ')')
                            depth--;
                        else if (c == ';' && depth == 0)
                        {
                            string command = pending.ToString(0, i).Trim();
                            pending.Remove(0, i + 1);
                            i = -1;
                            if (command.Length == 0 || command.StartsWith("answermode("))
                                continue;
                            string reply;
                            try
                            {
                                reply = Execute(command);
                            }
                            catch (Exception e)
                            {
                                reply = "error: " + e.Message.Replace(';', ',') + ";";
                            }
                            byte[] answer = Encoding.ASCII.GetBytes(reply);
                            stream.Write(answer, 0, answer.Length);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            finally
            {
                lock (_clients)
                    _clients.Remove(client);
                client.Close();
            }
        }

        /// <summary> Runs one command (without its ';') and returns the answer. </summary>
        public string Execute(string command)
        {
            int open = command.IndexOf('(');
            string name = open < 0 ? command : command.Substring(0, open);
            // "(a,b)(c)" -> ["a,b", "c"]
            string[] groups = open < 0 ? new string[0]
                : command.Substring(open + 1, command.Length - open - 2).Split(new[] { ")(" }, StringSplitOptions.None);
            string[] args = groups.Length > 0 ? groups[0].Split(',') : new string[0];
            lock (Windows)
            {
                switch (name)
                {
                    case "getversion":
                        return _version + ";";
                    case "getwindowlist":
                        List<Window> list = WindowsOf(args[0]);
                        return list.Count == 0 ? ";" : string.Concat(list.Select(w => w.Alias + ",Window;"));
                    case "createwindow":
                    case "createwindowex":
                        // host, source (title, or "url=..." and an empty field), x, y, w, h, alias
                        if (args.Length < 7)
                            return "error: " + name + " needs 7 arguments;";
                        int last = args.Length - 1;
                        Windows.RemoveAll(w => w.Alias == args[last]);
                        Windows.Add(new Window
                        {
                            Host = args[0],
                            Source = string.Join(",", args, 1, last - 5).TrimEnd(','),
                            X = args[last - 4], Y = args[last - 3], Width = args[last - 2], Height = args[last - 1],
                            Alias = args[last],
                        });
                        return "ok;";
                    case "WindowOSD":
                        Window osd = find(args[0]);
                        if (osd == null)
                            return "error: no window " + args[0] + ";";
                        osd.Osd = args.Length > 1 ? args[1] : "";
                        return "ok;";
                    case "setwindowparam":
                        Window target = find(args[0]);
                        if (target == null)
                            return "error: no window " + args[0] + ";";
                        if (args.Skip(1).Any(a => a.StartsWith("border_type=")))
                        {
                            target.Parameters.Remove("border_c1");
                            target.Parameters.Remove("border_c2");
                        }
                        foreach (string pair in args.Skip(1).Where(a => a.Contains("=")))
                            target.Parameters[pair.Substring(0, pair.IndexOf('='))] = pair.Substring(pair.IndexOf('=') + 1);
                        return "ok;";
                    case "getwindowparam":
                        return string.Concat(groups.Select(alias =>
                        {
                            Window w = find(alias);
                            return w == null ? "error: no window " + alias + ";"
                                : string.Join(",", w.Parameters.Select(p => p.Key + "=" + p.Value)) + ";";
                        }));
                    case "cleanwindow":
                        foreach (string alias in groups)
                            Windows.RemoveAll(w => w.Alias == alias);
                        return "ok;";
                }
            }
            return "error: unknown command " + name + ";";
        }

        private Window find(string alias)
        {
            return Windows.FirstOrDefault(w => w.Alias == alias);
        }
    }
}
