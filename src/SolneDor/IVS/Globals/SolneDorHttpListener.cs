/*
 * A minimal HTTP server over a TcpListener that handles one connection at a time. Start binds and
 * begins an asynchronous accept. onSocket reads one buffer, parses it into a SolneDorHttpRequest,
 * asks RequestHandler for a SolneDorHttpResponse, optionally appends a log line, sends header and
 * body, closes the socket and only then starts the next accept. Disconnected is raised when
 * accepting fails, which also ends the accept loop. SolneDorHttpRequest splits the request line
 * and the query string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Web;
using System.IO;

namespace SolneDor.IVS.Globals
{
  public class SolneDorHttpListener : IDisposable
  {
    public HttpRequestDelegate RequestHandler;

    private TcpListener _listener;

    public event EventHandler Disconnected;

    public string LogFileName
    {
      get;
      set;
    }

    public bool Start(string host, int port)
    {
      disposeListener();
      try
      {
        _listener = new TcpListener(IPAddress.Parse(host), port);
        _listener.Start();
      }
      catch (Exception)
      {
        return false;
      }

      _listener.BeginAcceptSocket(new AsyncCallback(onSocket), null);
      return true;
    }

    private void onSocket(IAsyncResult ar)
    {
      Socket s = null;
      try
      {
        // Stopping the listener makes this throw, so Dispose or a new Start ends the loop here and
        // raises Disconnected.
        s = _listener.EndAcceptSocket(ar);
      }
      catch (Exception)
      {
        fireDisconnected();
        return;
      }

      const int _buffersize = 1024;

      byte[] buffer = new byte[_buffersize];
      SolneDorHttpRequest req;
      try
      {
        // Only a single Receive of up to 1024 bytes is parsed. GetString decodes the whole buffer,
        // so unused bytes become trailing NUL characters in text.
        s.Receive(buffer);
        string text = Encoding.UTF8.GetString(buffer);
        req = new SolneDorHttpRequest(text);
      }
      catch (Exception)
      {
        // A request that fails to parse is dropped without a reply, but accepting continues.
        s.Close();
        beginAccept();
        return;
      }

      SolneDorHttpResponse resp = new SolneDorHttpResponse();
      // Without a handler, every request gets a 404 page.
      if (RequestHandler != null)
      {
        try
        {
          resp = RequestHandler(req);
        }
        catch (Exception)
        {
          s.Close();
          beginAccept();
          return;
        }
      }
      else
      {
        resp.ReturnCode = "404 FileNotFound";
        resp.Response = "<html><body>File Not Found</body></html>";
      }

      // Logging failures are swallowed so they never stop the reply.
      if (!string.IsNullOrEmpty(LogFileName))
      {
        try
        {
          using (StreamWriter w = new StreamWriter(LogFileName, true))
          {
            w.WriteLine("{0} [{1}] {2} : {3}", DateTime.Now, s.RemoteEndPoint, req.Request, resp.ReturnCode);
          }
        }
        catch (Exception)
        {
        }
      }

      // The body is encoded as ASCII, so non-ASCII characters become '?'; Content-Length counts
      // these bytes.
      byte[] m = Encoding.ASCII.GetBytes(resp.Response);

      StringBuilder sb = new StringBuilder();
      sb.AppendFormat("HTTP/1.1 {0}\r\n", resp.ReturnCode);
      sb.Append("Server: SolneDor-Client\r\n");
      sb.AppendFormat("Content-Type: {0}\r\n", resp.ContentType);
      sb.Append("Accept-Ranges: bytes\r\n");
      sb.AppendFormat("Content-Length: {0}\r\n\r\n", m.Length);

      byte[] bHeader = System.Text.Encoding.ASCII.GetBytes(sb.ToString());

      try
      {
        s.Send(bHeader);
        s.Send(m);
      }
      catch (SocketException)
      {
      }
      // Send errors are ignored; the socket is closed and the loop resumes either way.
      s.Close();

      beginAccept();
    }

    private void beginAccept()
    {
      try
      {
        _listener.BeginAcceptSocket(new AsyncCallback(onSocket), null);
      }
      catch (Exception)
      {
        fireDisconnected();
      }
    }

    private void fireDisconnected()
    {
      if(Disconnected != null)
        Disconnected(this, EventArgs.Empty);
    }

    /// <summary>
    /// Stop errors are ignored, and the field is cleared so Start can create a fresh listener.
    /// </summary>
    private void disposeListener()
    {
      if (_listener != null)
      {
        try
        {
          _listener.Stop();
        }
        catch (Exception)
        {
        }
      }
      _listener = null;
    }

    public static string UrlDecode(string str)
    {
      return HttpUtility.UrlDecode(str);
    }

    public static string UrlEncode(string str)
    {
      return HttpUtility.UrlEncode(str);
    }

    #region IDisposable Members

    public void Dispose()
    {
      disposeListener();
    }

    #endregion
  }

  public class SolneDorHttpResponse
  {
    public string ReturnCode = "200 OK";
    public string ContentType = "text/html";
    public string Response = "<html><body>Hello World</body></html>";


  }

  /// <summary>
  /// http://de.wikipedia.org/wiki/Hypertext_Transfer_Protocol
  /// </summary>
  public class SolneDorHttpRequest
  {
    private string _full;
    private List<string> _lines;
    private string _reqType;
    private string _req;

    /// <summary>
    /// The first CRLF-separated line is taken as the request line and split on spaces into method
    /// and target. Empty text, or a line without a space, throws, which onSocket treats as a bad
    /// request.
    /// </summary>
    public SolneDorHttpRequest(string fullText)
    {
      _full = fullText;
      _lines = new List<string>(FullText.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries));

      string s = _lines[0]; // "GET /Bilderschau/Pictureviewer.html HTTP/1.1" 
      string[] tokens = s.Split(new char[] { ' ' });
      _reqType = tokens[0];
      _req = tokens[1];
    }

    public string FullText
    {
      get
      {
        return _full;
      }
    }

    public IEnumerable<string> Lines
    {
      get
      {
        return _lines.AsReadOnly();
      }
    }

    public string RequestType
    {
      get
      {
        return _reqType;
      }
    }

    public string Request
    {
      get
      {
        return _req;
      }
    }
    public override string ToString()
    {
      return string.Format("SolneDorWebRequest {0} {1}", _reqType, _req);
    }

    /// <summary>
    /// Target up to the first '?': "/p?x=1" gives "/p".
    /// </summary>
    public string File
    {
      get
      {
        int idxTmp = Request.IndexOf("?");
        if (idxTmp < 0)
          return Request;
        return Request.Substring(0, idxTmp);
      }
    }

    /// <summary>
    /// HTTP-Request-Parameters
    /// </summary>
    public IEnumerable<KeyValuePair<string, string>> Parameters
    {
      // Computed lazily on each enumeration. Pairs are split on '&' and then '=', and each part is
      // URL-decoded: "/p?x=a%20b&y" yields (x, "a b") and (y, ""). Text after a second '=' is
      // dropped. A '?' at index 0 yields nothing, since the check is greater than zero.
      get
      {
        int idxTmp = Request.IndexOf("?");
        if (idxTmp > 0)
        {
          string str = Request.Substring(idxTmp + 1);
          string[] tmp = str.Split(new char[] { '&' });
          foreach (string t in tmp)
          {
            string[] st = t.Split(new char[] { '=' });
            string name = HttpUtility.UrlDecode(st[0]);
            string value = st.Length > 1 ? HttpUtility.UrlDecode(st[1]) : "";

            yield return new KeyValuePair<string, string>(name, value);
          }
        }
      }
    }
  }
}
