// Shared part of the stand-in servers (game server, high scores): a plain HTTP listener on 127.0.0.1 only.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Servers
{
    /// <summary>
    /// Answers HTTP requests on the loopback address one at a time on a background thread. Each
    /// request's body is read, its raw path without the query string goes to the subclass's Handle,
    /// and the returned text is sent as UTF-8 with Handle's status, or with 500 and the exception
    /// message when Handle throws.
    /// </summary>
    public abstract class LocalHttpServer
    {
        HttpListener _listener;
        Thread _thread;

        public int Port { get; private set; }
        public string BaseUrl { get { return "http://127.0.0.1:" + Port + "/"; } }

        // port 0 picks a free port; Port/BaseUrl tell which.
        public void Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Port = port;
            _listener = new HttpListener();
            _listener.Prefixes.Add(BaseUrl);
            _listener.Start();
            _thread = new Thread(Serve);
            _thread.IsBackground = true;
            _thread.Start(_listener);
        }

        public void Stop()
        {
            if (_listener == null)
                return;
            _listener.Close();
            _thread.Join();
            _listener = null;
        }

        void Serve(object state)
        {
            HttpListener listener = (HttpListener)state;
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // closed by Stop
                }

                int status = 200;
                string answer;
                try
                {
                    string body;
                    using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                        body = reader.ReadToEnd();
                    string path = context.Request.RawUrl;
                    int query = path.IndexOf('?');
                    if (query >= 0)
                        path = path.Substring(0, query);
                    answer = Handle(path, body, ref status);
                }
                catch (Exception e)
                {
                    status = 500;
                    answer = e.Message;
                }

                try
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(answer);
                    context.Response.StatusCode = status;
                    context.Response.ContentType = ContentType;
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
                catch (Exception)
                {
                }
            }
        }

        protected abstract string ContentType { get; }

        // path: the raw (still escaped) URL path; returns the answer body, may set status.
        protected abstract string Handle(string path, string body, ref int status);
    }
}
