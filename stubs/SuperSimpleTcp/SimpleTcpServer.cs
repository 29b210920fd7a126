// Replacement for the SuperSimpleTcp library (not served here): only the members that the
// WeltaTra server calls, over System.Net.Sockets.
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace SuperSimpleTcp
{
    public class SimpleTcpServer
    {
        private readonly TcpListener _listener;
        private readonly ConcurrentDictionary<string, TcpClient> _clients = new ConcurrentDictionary<string, TcpClient>();

        public SimpleTcpServer(string ipPort)
        {
            SimpleTcpEvents.Split(ipPort, out var host, out var port);
            _listener = new TcpListener(IPAddress.Parse(host), port);
        }

        public SimpleTcpEvents Events { get; } = new SimpleTcpEvents();

        /// <summary>
        /// Listens, then accepts clients in the background until the process ends.
        /// </summary>
        public void Start()
        {
            _listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    var tcp = await _listener.AcceptTcpClientAsync();
                    var ipPort = tcp.Client.RemoteEndPoint.ToString();
                    _clients[ipPort] = tcp;
                    Events.ClientConnected?.Invoke(this, new ConnectionEventArgs(ipPort));
                    _ = Events.Read(this, tcp, ipPort, () =>
                    {
                        _clients.TryRemove(ipPort, out _);
                        Events.ClientDisconnected?.Invoke(this, new ConnectionEventArgs(ipPort));
                    });
                }
            });
        }

        /// <summary>
        /// Throws when no client is connected at ipPort.
        /// </summary>
        public async Task SendAsync(string ipPort, byte[] data)
        {
            if (ipPort == null || !_clients.TryGetValue(ipPort, out var tcp))
                throw new KeyNotFoundException($"Client {ipPort} is not connected.");

            await tcp.GetStream().WriteAsync(data, 0, data.Length);
        }
    }
}
