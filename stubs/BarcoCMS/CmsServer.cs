// STAND-IN: the video-wall controller (A) that 020's BarcoInterface drives through the SOAP
// proxy BarcoCMSManagement.PerspectiveMgtAPI. It replaces the controller's management service,
// which is not part of this repository: a console program on 127.0.0.1 that serves the SOAP
// operations BarcoInterface calls and keeps displays, windows, perspectives, displets, sources
// and decorators in memory as those calls create and change them (CmsModel.cs).
//
// Wire format (SOAP 1.1 over HTTP, as the proxy's attributes make the client write it):
// - POST /cms/PerspectiveMgtAPIImpl, body <Envelope><Body><op xmlns="http://openapi.cms.barco.com/">
//   <arg0>..</arg0>..</op></Body></Envelope>; parts and their members are unqualified. An
//   objectId or sessionId is <argN><id>7</id></argN>, an array <argN><item>..</item>..</argN>.
// - The answer is <opResponse xmlns=NS><return>..</return></opResponse> in the same forms
//   (nothing inside for a void operation); an eventInfo has eventName and one values element
//   per value.
// - A refused call is a SOAP fault without detail (HTTP 500) whose faultstring says why, e.g.
//   "Source already exist" when a source of that name exists.
// - set* operations take the keys of the members to apply; keys match members regardless of
//   case, "dimension" stands for width and height, "scrapingArea" for x, y, width and height,
//   "source" for a displet's sourceId.
// - Events (getEvents) reach a session after startPublishingEvent for the names it subscribed:
//   DisplayWindowShared (values: window ID) when a perspective is shared on a display, and
//   DispletPropertyChanged (values: the changed keys, then the ID of a window that shows the
//   displet's perspective) when a displet changes, once per such window.
// Console commands: list, source <displet> <source> (the wall operator puts another source on
// a displet), help.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace BarcoCMS
{
    /// <summary>
    /// The HTTP and SOAP side of the stand-in: accepts connections on 127.0.0.1, reads the
    /// requests (keep-alive, "Expect: 100-continue") and hands each operation to the model.
    /// </summary>
    public class CmsServer : IDisposable
    {
        public const string Namespace = "http://openapi.cms.barco.com/";
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";

        public readonly CmsModel Model = new CmsModel();
        private TcpListener _listener;
        private volatile bool _stopped;
        private readonly List<TcpClient> _clients = new List<TcpClient>();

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
            lock (_clients)
            {
                foreach (TcpClient client in _clients)
                    client.Close();
                _clients.Clear();
            }
        }

        public string ExecuteCommand(string line)
        {
            string[] w = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            try
            {
                if (w.Length == 1 && w[0] == "list")
                    return Model.List();
                if (w.Length == 3 && w[0] == "source")
                {
                    Model.SetDispletSourceAtWall(int.Parse(w[1]), int.Parse(w[2]));
                    return "ok";
                }
            }
            catch (Exception e)
            {
                return "error: " + e.Message;
            }
            return "commands: list | source <displet> <source> | quit";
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
                lock (_clients)
                    _clients.Add(client);
                Thread t = new Thread(() => serve(client));
                t.IsBackground = true;
                t.Start();
            }
        }

        private void serve(TcpClient client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                while (!_stopped)
                {
                    Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    string requestLine = readLine(stream);
                    if (string.IsNullOrEmpty(requestLine))
                        return;
                    string header;
                    while (!string.IsNullOrEmpty(header = readLine(stream)))
                    {
                        int colon = header.IndexOf(':');
                        if (colon > 0)
                            headers[header.Substring(0, colon).Trim()] = header.Substring(colon + 1).Trim();
                    }
                    string value;
                    if (headers.TryGetValue("Expect", out value) && value.ToLowerInvariant().Contains("100-continue"))
                        write(stream, Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n"));
                    int length = headers.TryGetValue("Content-Length", out value) ? int.Parse(value) : 0;
                    byte[] body = new byte[length];
                    for (int read = 0; read < length; )
                    {
                        int n = stream.Read(body, read, length - read);
                        if (n <= 0)
                            return;
                        read += n;
                    }
                    bool fault;
                    byte[] answer = Encoding.UTF8.GetBytes(handle(Encoding.UTF8.GetString(body), out fault));
                    write(stream, Encoding.ASCII.GetBytes((fault ? "HTTP/1.1 500 Internal Server Error" : "HTTP/1.1 200 OK")
                        + "\r\nContent-Type: text/xml; charset=utf-8\r\nContent-Length: " + answer.Length + "\r\n\r\n"));
                    write(stream, answer);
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

        /// <summary> Runs one SOAP request; a refused call becomes a fault. </summary>
        private string handle(string body, out bool fault)
        {
            fault = false;
            XElement answer;
            try
            {
                XElement call = XDocument.Parse(body).Root.Element(Soap + "Body").Elements().First();
                string op = call.Name.LocalName;
                XElement[] args = call.Elements().ToArray();
                XElement ret = Model.Invoke(op, args);
                answer = new XElement(XName.Get(op + "Response", Namespace), ret);
            }
            catch (CmsFault e)
            {
                fault = true;
                answer = new XElement(Soap + "Fault",
                    new XElement("faultcode", "soap:Server"),
                    new XElement("faultstring", e.Message));
            }
            catch (Exception e)
            {
                fault = true;
                answer = new XElement(Soap + "Fault",
                    new XElement("faultcode", "soap:Client"),
                    new XElement("faultstring", "Invalid request: " + e.Message));
            }
            XElement envelope = new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap),
                new XElement(Soap + "Body", answer));
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>" + envelope.ToString(SaveOptions.DisableFormatting);
        }

        private static string readLine(Stream stream)
        {
            StringBuilder line = new StringBuilder();
            int b;
            while ((b = stream.ReadByte()) >= 0)
            {
                if (b == '\n')
                    return line.ToString().TrimEnd('\r');
                line.Append((char)b);
            }
            return line.Length > 0 ? line.ToString() : null;
        }

        private static void write(Stream stream, byte[] data)
        {
            stream.Write(data, 0, data.Length);
            stream.Flush();
        }
    }

    /// <summary> A call the controller refuses; it goes back as a SOAP fault. </summary>
    public class CmsFault : Exception
    {
        public CmsFault(string message) : base(message)
        {
        }
    }
}
