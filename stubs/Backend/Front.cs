// Stand-in for the network between the phone and the Syrovia servers: the app's process uses this port as its
// http_proxy and https_proxy. A plain request (absolute-form, e.g. "GET http://api.example:42143/items/... HTTP/1.1")
// is passed byte for byte to the inner HTTP endpoint; "CONNECT login.easywaysms.com:443" is answered
// "200 Connection established" and its tunnel is passed to the inner HTTPS endpoint (the SMS gateway's certificate).
// While Offline is set (the tests' phone without a network), every request is answered 502 Bad Gateway; setting it
// closes the connections already open.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Syrovia.Backend
{
    internal sealed class Front : IAsyncDisposable
    {
        private const string GatewayHost = "login.easywaysms.com";

        private readonly TcpListener listener;
        private readonly HashSet<Socket> open = new HashSet<Socket>();
        private Task acceptLoop = Task.CompletedTask;
        private int httpPort;
        private int httpsPort;

        private bool offline;

        // Setting it also closes the connections already open, so that no kept-alive one goes on passing requests.
        public bool Offline
        {
            get => offline;
            set
            {
                offline = value;
                if (value)
                {
                    CloseOpen();
                }
            }
        }

        private Front(TcpListener listener)
        {
            this.listener = listener;
        }

        public static Front Bind(int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            try
            {
                listener.Start();
            }
            catch (SocketException e) when (e.SocketErrorCode == SocketError.AddressAlreadyInUse)
            {
                throw new InvalidOperationException("Port 127.0.0.1:" + port + " is already taken; the backend replacement cannot start.", e);
            }
            return new Front(listener);
        }

        public void Run(int httpPort, int httpsPort)
        {
            this.httpPort = httpPort;
            this.httpsPort = httpsPort;
            acceptLoop = AcceptAsync();
        }

        private async Task AcceptAsync()
        {
            while (true)
            {
                Socket client;
                try
                {
                    client = await listener.AcceptSocketAsync();
                }
                catch (Exception)
                {
                    return; // the listener was stopped
                }
                _ = ServeAsync(client);
            }
        }

        private async Task ServeAsync(Socket client)
        {
            Socket inner = null;
            Track(client, true);
            try
            {
                var head = await ReadHeadAsync(client);
                if (head.Count == 0)
                {
                    return;
                }
                var firstLine = Encoding.ASCII.GetString(head.ToArray()).Split("\r\n")[0];
                var parts = firstLine.Split(' ');
                int port;
                if (Offline || parts[0] == "CONNECT")
                {
                    // A CONNECT to any host but the gateway is refused with 502, where a real
                    // proxy would tunnel to that host. A CONNECT to the gateway on any port is
                    // tunnelled to the inner HTTPS endpoint.
                    if (Offline || !parts[1].StartsWith(GatewayHost + ":", StringComparison.OrdinalIgnoreCase))
                    {
                        await client.SendAsync(Encoding.ASCII.GetBytes("HTTP/1.1 502 Bad Gateway\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
                        return;
                    }
                    await client.SendAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 Connection established\r\n\r\n"));
                    var end = IndexOfHeadEnd(head) + 4;
                    head = new List<byte>(head.GetRange(end, head.Count - end));
                    port = httpsPort;
                }
                else
                {
                    // Whatever host and port the request line names, the request goes to the inner
                    // HTTP endpoint, where a real forward proxy would connect to that host. Only
                    // the first head is read, so later requests on a kept-alive connection pass
                    // through the same pump to the same endpoint without being looked at.
                    port = httpPort;
                }

                inner = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                Track(inner, true);
                await inner.ConnectAsync(IPAddress.Loopback, port);
                if (head.Count > 0)
                {
                    await inner.SendAsync(head.ToArray());
                }
                await Task.WhenAll(PumpAsync(client, inner), PumpAsync(inner, client));
            }
            catch (Exception)
            {
                // a peer went away; both sides are closed below
            }
            finally
            {
                Close(client);
                if (inner != null)
                {
                    Close(inner);
                }
            }
        }

        // Reads until the end of the request head (or the connection closes); returns every byte read.
        private static async Task<List<byte>> ReadHeadAsync(Socket client)
        {
            var head = new List<byte>();
            var buffer = new byte[8192];
            while (IndexOfHeadEnd(head) < 0 && head.Count < 65536)
            {
                var n = await client.ReceiveAsync(buffer);
                if (n == 0)
                {
                    break;
                }
                head.AddRange(new ArraySegment<byte>(buffer, 0, n));
            }
            return head;
        }

        private static int IndexOfHeadEnd(List<byte> bytes)
        {
            for (var i = 0; i + 3 < bytes.Count; i++)
            {
                if (bytes[i] == '\r' && bytes[i + 1] == '\n' && bytes[i + 2] == '\r' && bytes[i + 3] == '\n')
                {
                    return i;
                }
            }
            return -1;
        }

        private static async Task PumpAsync(Socket from, Socket to)
        {
            var buffer = new byte[16384];
            try
            {
                while (true)
                {
                    var n = await from.ReceiveAsync(buffer);
                    if (n == 0)
                    {
                        break;
                    }
                    await to.SendAsync(new ArraySegment<byte>(buffer, 0, n));
                }
                to.Shutdown(SocketShutdown.Send);
            }
            catch (Exception)
            {
                from.Close();
                to.Close();
            }
        }

        private void Track(Socket socket, bool add)
        {
            lock (open)
            {
                if (add)
                {
                    open.Add(socket);
                }
                else
                {
                    open.Remove(socket);
                }
            }
        }

        private void Close(Socket socket)
        {
            Track(socket, false);
            socket.Close();
        }

        public async ValueTask DisposeAsync()
        {
            listener.Stop();
            await acceptLoop;
            CloseOpen();
        }

        private void CloseOpen()
        {
            lock (open)
            {
                foreach (var socket in open)
                {
                    socket.Close();
                }
                open.Clear();
            }
        }
    }
}
