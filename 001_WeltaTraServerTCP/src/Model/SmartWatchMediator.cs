/*
 * Routes each message by the two characters at positions 2 and 3: "AP" goes to CommandSmartWatch
 * and "BP" to CommandServer, and both are given the same connection dictionary. Any other code, or
 * a null or shorter-than-four message, returns the preset Erro result that quotes the message.
 */
using WeltaTra.ServerTCP.Helpers;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace WeltaTra.ServerTCP.Model
{
    public class SmartWatchMediator
    {
        private readonly ICommand _commandSmartWatch;
        private readonly ICommand _commandServer;

        public SmartWatchMediator(ConcurrentDictionary<string, DataSmartWatch> connections)
        {
            _commandSmartWatch = new CommandSmartWatch(connections);
            _commandServer = new CommandServer(connections);
        }

        public async Task<ReturnResult> DefinirComando(string message, string ipPort)
        {
            var command = new ReturnResult { Status = StatusComando.Erro, IpPort = ipPort, CommandResponse = $"Erro: Comando Invalido: {message}" };

            if (message == null || message.Length < 4)
                return command;

            var codeCommand = message.Substring(2, 2);

            if (codeCommand == "AP")
                command = await _commandSmartWatch.Execute(message, ipPort);
            else if (codeCommand == "BP")
                command = await _commandServer.Execute(message, ipPort);

            return command;
        }

        public async Task TestConnectionAPI()
        {
            await _commandSmartWatch.TestConnectionAPI();
        }
    }
}
