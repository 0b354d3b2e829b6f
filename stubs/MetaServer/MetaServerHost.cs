// Stand-in meta server: listens on 127.0.0.1 (websocket-sharp's server side), serves the meta
// protocol at /api/v1 and the funnel list (JSON {"f": ["host:port"]}) at /funnels.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using WebSocketSharp.Server;

namespace MetaServer
{
    public sealed class MetaServerHost : IDisposable
    {
        public const string ServicePath = "/api/v1";

        private readonly HttpServer _server;

        public MetaServerHost(int port, int gamePort, BalanceData balance)
            : this(port, new MetaState(balance, gamePort))
        {
        }

        /// <summary>A server over a state kept from an earlier one (a restart that keeps its accounts).</summary>
        public MetaServerHost(int port, MetaState state)
        {
            Port = port == 0 ? FreePort() : port;
            State = state;
            _server = new HttpServer(IPAddress.Loopback, Port);
            _server.AddWebSocketService<MetaSession>(ServicePath, session => session.State = State);
            _server.OnGet += OnGet;
        }

        public int Port { get; private set; }
        public MetaState State { get; private set; }
        public string Endpoint { get { return "ws://127.0.0.1:" + Port + ServicePath; } }
        public string FunnelsUrl { get { return "http://127.0.0.1:" + Port + "/funnels"; } }

        public void Start()
        {
            _server.Start();
        }

        private void OnGet(object sender, HttpRequestEventArgs e)
        {
            if (e.Request.RawUrl != "/funnels")
            {
                e.Response.StatusCode = 404;
                e.Response.Close();
                return;
            }
            byte[] body = Encoding.UTF8.GetBytes("{\"f\":[\"127.0.0.1:" + Port + "\"]}");
            e.Response.ContentType = "application/json";
            e.Response.ContentLength64 = body.Length;
            e.Response.OutputStream.Write(body, 0, body.Length);
            e.Response.Close();
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint) listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            if (_server.IsListening)
            {
                _server.Stop();
            }
        }
    }
}
