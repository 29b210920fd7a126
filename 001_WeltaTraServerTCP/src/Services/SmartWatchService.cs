/*
 * Runs the TCP listener for watches and for BP senders. The constructor wires SimpleTcpServer's
 * connect, disconnect and data events, and Start awaits an API test through SmartWatch before
 * starting the listener. Each received chunk is decoded, passed to SmartWatch.DefinirComando and
 * answered according to the returned ReturnResult. The connection dictionary is static, so every
 * instance shares it with the SmartWatch it builds. EventLog and ListConnections are invoked
 * without null checks, so both must be assigned before Start.
 */
using WeltaTra.Domain.Helpers;
using WeltaTra.ServerTCP.Helpers;
using WeltaTra.ServerTCP.Model;
using SuperSimpleTcp;
using System;
using System.Collections.Concurrent;
using System.Data;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace WeltaTra.ServerTCP.Services
{
    public class SmartWatchService
    {
        SimpleTcpServer server;
        private SmartWatch smartWatch;

        /// <summary>
        /// Keyed by the client's IpPort string from SuperSimpleTcp; filled at login and cleared on
        /// disconnect.
        /// </summary>
        private static readonly ConcurrentDictionary<string, DataSmartWatch> _connections = new ConcurrentDictionary<string, DataSmartWatch>();

        public Action<string> EventLog;
        public Action<DataTable> ListConnections;

        public SmartWatchService(string ipport)
        {
            smartWatch = new SmartWatch(_connections);

            server = new SimpleTcpServer(ipport);
            server.Events.ClientDisconnected += Events_ClientDisconnected;
            server.Events.ClientConnected += Events_ClientConnected;
            server.Events.DataReceived += Events_DataReceived;
        }

        public async Task<bool> Start()
        {
            try
            {
                // If the API test throws, the catch logs it and returns false before server.Start
                // runs, so no client can connect.
                EventLog($"Aguarde, testando a conexão com a API...{Environment.NewLine}");
                await smartWatch.TestConnectionAPI();

                server.Start();
                EventLog($"Started...{Environment.NewLine}");
                return true;
            }
            catch (Exception ex)
            {
                EventLog($"{ex.Message}{Environment.NewLine}");
                return false;
            }
        }

        /// <summary>
        /// The handler is async void, so every exception must be caught inside it; the catch below
        /// logs failures instead of letting them escape the event.
        /// </summary>
        private async void Events_DataReceived(object sender, DataReceivedEventArgs e)
        {
            ReturnResult result = null;
            string message = string.Empty;

            try
            {
                // Each DataReceived chunk is treated as exactly one ASCII message, with no framing
                // across chunks.
                message = Encoding.ASCII.GetString(e.Data.Array, 0, e.Data.Count);
                if (string.IsNullOrEmpty(message)) return;
                message = message.Trim();

                result = await smartWatch.DefinirComando(message, e.IpPort);

                // On error only BP senders get the error text back; a watch sending an invalid or
                // failed message gets no reply.
                if (result.Status == StatusComando.Erro)
                {
                    EventLog($"IpPort: {e.IpPort} =>{result.CommandResponse} {Environment.NewLine} >> {message} {Environment.NewLine}");

                    if (message.Length >= 4 && message.Substring(2, 2) == "BP")
                        await server.SendAsync(e.IpPort, result.CommandResponse.GetBytes());

                    return;
                }

                EventLog($"IpPort: {result.IpPort} (Imei: {result.Imei}) => Received: {message}{Environment.NewLine}");

                // Normal replies go to result.IpPort, which for watch handlers is the sender
                // itself. Forwarded results skip this step and are sent to their target below.
                if (!result.RetornoBP)
                {
                    await server.SendAsync(result.IpPort, result.CommandResponse.GetBytes());
                    EventLog($"IpPort: {result.IpPort} (Imei: {result.Imei}) => Response: {result.CommandResponse}{Environment.NewLine}");
                }

                // Substring cannot throw here, because a success result implies the mediator
                // already accepted a message of at least four characters.
                if (message.Substring(2, 2) == "BP")
                    await server.SendAsync(e.IpPort, $"Comando enviado ao smartwatch com sucesso:{Environment.NewLine + message}".GetBytes());

                if (result.RetornoBP)
                    await server.SendAsync(result.IpPort, $"{result.CommandResponse}:{Environment.NewLine}".GetBytes());

                GetResultsTable();

            }
            catch (Exception ex)
            {
                // The second-level InnerException message is appended, so a failure wrapped twice
                // (for example by the HTTP layer) still shows its root message.
                EventLog($"IpPort: {e.IpPort} (Imei: {result?.Imei}) => " + "\r\n                            " +
                    "Error: (Linha: " + ex.StackTrace + "):" + Environment.NewLine + "\r\n                            " +
                    "Message: " + ex.Message + " - " + ex.InnerException?.InnerException?.Message + Environment.NewLine + "\r\n                            " +
                    "Comando: " + message + Environment.NewLine);
            }

            EventLog(Environment.NewLine);
            EventLog(Environment.NewLine);
        }

        private void Events_ClientConnected(object sender, ConnectionEventArgs e)
        {
            EventLog($"{e.IpPort} connected {Environment.NewLine}");
            GetResultsTable();
        }

        private void Events_ClientDisconnected(object sender, ConnectionEventArgs e)
        {
            EventLog($"{e.IpPort} disconnected {Environment.NewLine}");

            // Dropping the entry on disconnect means the watch must log in again before any other
            // command from its new endpoint can be handled.
            if (_connections.ContainsKey(e.IpPort))
                _connections.TryRemove(e.IpPort, out _);

            GetResultsTable();
        }


        /// <summary>
        /// Builds a fresh two-column table of IpPort and IMEI. Enumerating a ConcurrentDictionary
        /// does not throw if another event changes it meanwhile.
        /// </summary>
        public void GetResultsTable()
        {
            DataTable results = new DataTable();
            results.Columns.Add("IpPort");
            results.Columns.Add("Imei");
            foreach (var connection in _connections)
            {
                var row = results.NewRow();
                row["IpPort"] = connection.Key;
                row["Imei"] = connection.Value.Pulseira.Imei;
                results.Rows.Add(row);
            }

            ListConnections(results);
        }
    }
}
