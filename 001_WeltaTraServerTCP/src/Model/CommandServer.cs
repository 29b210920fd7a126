/*
 * Looks up a connected smartwatch by the IMEI carried in the second comma-separated field of a
 * command message, stamps it with the server endpoint that sent the command, and stores it back in
 * the connection map under the watch's own IpPort. The map is the instance passed to the
 * constructor, so these updates are seen by every holder of it. Messages containing "IMEI:", a
 * missing IMEI or an IMEI with no connected watch come back as an error ReturnResult instead of an
 * exception.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading.Tasks;

namespace WeltaTra.ServerTCP.Model
{
    public class CommandServer : ICommand
    {
        private readonly ConcurrentDictionary<string, DataSmartWatch> _connections;

        public CommandServer(ConcurrentDictionary<string, DataSmartWatch> connections)
        {
            _connections = connections;
        }

        public async Task<ReturnResult> Execute(string message, string ipPortServer)
        {
            if (message.Contains("IMEI:"))
            {
                return new ReturnResult()
                {
                    CommandResponse = "Erro: Esse servidor não suporta esse comando. Favor Utilizar a nova tela de comandos.",
                    Status = StatusComando.Erro
                };
            }

            // For "CMD,123456,X" the split gives three fields and the IMEI is "123456"; a message
            // without a comma yields an empty IMEI.
            var listAll = message.Split(',');
            var imei = listAll.Length > 1 ? listAll[1] : string.Empty;

            if (string.IsNullOrEmpty(imei))
            {
                return new ReturnResult()
                {
                    CommandResponse = "Erro: IMEI não pode estar vazio",
                    Status = StatusComando.Erro
                };
            }

            // Both sides are trimmed before comparing, and if several watches share the IMEI the
            // first one enumerated wins.
            var smartWatch = _connections.Values.FirstOrDefault(x => x.Pulseira.Imei.Trim() == imei.Trim());
            if (smartWatch == null)
            {
                return new ReturnResult()
                {
                    CommandResponse = "Erro: SmartWatch não conectado",
                    Status = StatusComando.Erro
                };
            }

            smartWatch.IpPortServer = ipPortServer;
            // The watch may sit under another key, so this makes sure an entry exists under its
            // IpPort.
            if (_connections.ContainsKey(smartWatch.IpPort))
            {
                _connections[smartWatch.IpPort] = smartWatch;
            }
            else
            {
                _connections.TryAdd(smartWatch.IpPort, smartWatch);
            }

            // Nothing here is truly asynchronous; the result is only wrapped in a completed task.
            return await Task.FromResult(new ReturnResult()
            {
                Status = StatusComando.Sucesso,
                Imei = imei,
                IpPort = smartWatch.IpPort,
                CommandResponse = message
            });
        }

        public Task TestConnectionAPI()
        {
            return Task.CompletedTask;
        }
    }
}
