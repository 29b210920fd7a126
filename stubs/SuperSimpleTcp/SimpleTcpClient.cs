// Replacement for the SuperSimpleTcp library (not served here): only the members that the
// WeltaTra client calls, over System.Net.Sockets.
using System;
using System.Net.Sockets;

namespace SuperSimpleTcp
{
    public class SimpleTcpClient : IDisposable
    {
        private readonly string _ipPort;
        private readonly string _host;
        private readonly int _port;
        private TcpClient _tcp;

        public SimpleTcpClient(string ipPort)
        {
            _ipPort = ipPort;
            SimpleTcpEvents.Split(ipPort, out _host, out _port);
        }

        public SimpleTcpEvents Events { get; } = new SimpleTcpEvents();

        public bool IsConnected { get; private set; }

        /// <summary>
        /// Throws when the server cannot be reached; otherwise raises Connected and reads in the
        /// background.
        /// </summary>
        public void Connect()
        {
            _tcp = new TcpClient();
            _tcp.Connect(_host, _port);
            IsConnected = true;
            Events.Connected?.Invoke(this, new ConnectionEventArgs(_ipPort));
            _ = Events.Read(this, _tcp, _ipPort, () =>
            {
                IsConnected = false;
                Events.Disconnected?.Invoke(this, new ConnectionEventArgs(_ipPort));
            });
        }

        public void Send(byte[] data)
        {
            _tcp.GetStream().Write(data, 0, data.Length);
        }

        /// <summary>
        /// Closes the connection; a connected client then raises Disconnected.
        /// </summary>
        public void Dispose()
        {
            _tcp?.Close();
        }
    }
}
