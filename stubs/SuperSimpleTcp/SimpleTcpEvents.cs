// Replacement for the SuperSimpleTcp library (not served here): only the members that the
// WeltaTra server and client call, over System.Net.Sockets.
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace SuperSimpleTcp
{
    public class ConnectionEventArgs : EventArgs
    {
        public ConnectionEventArgs(string ipPort)
        {
            IpPort = ipPort;
        }

        /// <summary>
        /// The peer's "ip:port".
        /// </summary>
        public string IpPort { get; }
    }

    public class DataReceivedEventArgs : EventArgs
    {
        public DataReceivedEventArgs(string ipPort, ArraySegment<byte> data)
        {
            IpPort = ipPort;
            Data = data;
        }

        public string IpPort { get; }
        public ArraySegment<byte> Data { get; }
    }

    /// <summary>
    /// The server raises ClientConnected and ClientDisconnected, the client Connected and
    /// Disconnected; both raise DataReceived once for each read from the socket.
    /// </summary>
    public class SimpleTcpEvents
    {
        public EventHandler<ConnectionEventArgs> ClientConnected;
        public EventHandler<ConnectionEventArgs> ClientDisconnected;
        public EventHandler<ConnectionEventArgs> Connected;
        public EventHandler<ConnectionEventArgs> Disconnected;
        public EventHandler<DataReceivedEventArgs> DataReceived;

        /// <summary>
        /// Reads until the peer closes the connection or it fails, then closes it and calls
        /// closed.
        /// </summary>
        internal async Task Read(object sender, TcpClient tcp, string ipPort, Action closed)
        {
            try
            {
                var stream = tcp.GetStream();
                while (true)
                {
                    var buffer = new byte[65536];
                    var count = await stream.ReadAsync(buffer, 0, buffer.Length);
                    if (count == 0)
                        break;
                    DataReceived?.Invoke(sender, new DataReceivedEventArgs(ipPort, new ArraySegment<byte>(buffer, 0, count)));
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }

            tcp.Close();
            closed();
        }

        /// <summary>
        /// Splits "host:port" at its last colon.
        /// </summary>
        internal static void Split(string ipPort, out string host, out int port)
        {
            var separator = ipPort.LastIndexOf(':');
            host = ipPort.Substring(0, separator);
            port = int.Parse(ipPort.Substring(separator + 1));
        }
    }
}
