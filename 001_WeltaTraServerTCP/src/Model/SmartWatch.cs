/*
 * Routes an incoming text message to one of two command handlers, chosen by the two characters at
 * positions 2 and 3. Both handlers share the same connections dictionary. Null, too-short or
 * unrecognised messages return an error result.
 */
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace WeltaTra.ServerTCP.Model
{
    public class SmartWatch
    {
        private readonly ICommand _commandSmartWatch;
        private readonly ICommand _commandServer;

        public SmartWatch(ConcurrentDictionary<string, DataSmartWatch> connections)
        {
            _commandSmartWatch = new CommandSmartWatch(connections);
            _commandServer = new CommandServer(connections);
        }

        public async Task<ReturnResult> DefinirComando(string message, string ipPort)
        {
            // Preset error result, returned unchanged when no case below replaces it.
            var retorno = new ReturnResult
            {
                Status = StatusComando.Erro,
                IpPort = ipPort,
                CommandResponse = "Erro: Comando Invalido: " + message
            };

            // Substring(2, 2) needs at least four characters, so this guard prevents an exception.
            if (message == null || message.Length < 4)
                return retorno;

            // For example, "xxAPabc" yields "AP".
            switch (message.Substring(2, 2))
            {
                case "AP":
                    {
                        retorno = await _commandSmartWatch.Execute(message, ipPort);
                        break;
                    }
                case "BP":
                    {
                        retorno = await _commandServer.Execute(message, ipPort);
                        break;
                    }
            }

            return retorno;
        }

        /// <summary>
        /// Only the watch handler is tested.
        /// </summary>
        public async Task TestConnectionAPI()
        {
            await _commandSmartWatch.TestConnectionAPI();
        }
    }
}
