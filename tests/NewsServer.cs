/*
 * Serves fixed byte bodies over HTTP on the loopback address, keyed by request path. The
 * constructor picks a port, starts an HttpListener and waits for the first request. Each handled
 * request re-arms that wait before answering. Dispose closes the listener, which ends the chain of
 * waits.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace Tests
{
    /// <summary>
    /// The news server for the tests: serves Files on a free port of 127.0.0.1.
    /// </summary>
    public sealed class NewsServer : IDisposable
    {
        public static readonly byte[] TextNotice = Encoding.UTF8.GetBytes(
            "{\"id\": \"t1\", \"type\": \"text\", \"data\": {\"title\": \"Hello\", \"text\": \"A new game\", " +
            "\"ok_button\": {\"text\": \"Show\", \"action\": \"market://details?id=com.example.shapes\"}, " +
            "\"cancel_button\": {\"text\": \"Cancel\"}}}");

        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        public readonly string Url;
        private readonly HttpListener _listener = new HttpListener();

        public NewsServer()
        {
            // Binding to port 0 lets the system choose a free port. The probe is then stopped so
            // the listener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            _listener.Prefixes.Add(Url + "/");
            _listener.Start();
            _listener.BeginGetContext(Serve, null);
        }

        private void Serve(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                // EndGetContext throws once the listener is closed; returning then stops the loop.
                context = _listener.EndGetContext(result);
            }
            catch (Exception)
            {
                return;
            }
            // Re-arming before answering lets the next request be accepted while this one is being
            // written.
            _listener.BeginGetContext(Serve, null);
            byte[] body;
            if (Files.TryGetValue(context.Request.Url.AbsolutePath, out body))
                context.Response.OutputStream.Write(body, 0, body.Length);
            else
                context.Response.StatusCode = 404;
            context.Response.Close();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
