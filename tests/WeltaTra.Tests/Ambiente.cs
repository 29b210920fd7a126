using System;
using System.Collections.Concurrent;
using System.Configuration;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using WeltaTra.Api;
using WeltaTra.ServerTCP.Services;
using Xunit;

namespace WeltaTra.Tests
{
    [CollectionDefinition("Servidor")]
    public class ServidorCollection : ICollectionFixture<Ambiente>
    {
    }

    /// <summary>
    /// The API stand-in and one running SmartWatchService, shared by the tests, which run one at
    /// a time.
    /// </summary>
    public class Ambiente
    {
        public const int Porta = 5188;
        public const string Imei = "353456789012345";

        public ApiSubstituta Api { get; } = new ApiSubstituta(ConfigurationManager.AppSettings["RestUrl"]);
        public ConcurrentQueue<string> Log { get; } = new ConcurrentQueue<string>();
        public DataTable Tabela { get; private set; }

        public Ambiente()
        {
            // As on a Brazilian machine, where ',' is the decimal separator and '.' groups digits.
            CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("pt-BR");
            Api.Iniciar();
            Assert.True(NovoServico(Porta, Log).Start().Result);
        }

        public SmartWatchService NovoServico(int porta, ConcurrentQueue<string> log)
        {
            return new SmartWatchService($"127.0.0.1:{porta}") { EventLog = log.Enqueue, ListConnections = tabela => Tabela = tabela };
        }

        public Conexao Logar()
        {
            var relogio = new Conexao(Porta);
            Assert.StartsWith("IWBP00", relogio.Trocar($"IWAP00{Imei}#"));
            return relogio;
        }

        /// <summary>
        /// The single record of the route that the API received after the first desde records.
        /// </summary>
        public JObject Registro(string rota, int desde)
        {
            return Api.Registros.Skip(desde).Single(registro => registro.Item2 == rota).Item3;
        }

        /// <summary>
        /// Up to 30 s, as Mono's first window can take long to show.
        /// </summary>
        public static void Esperar(Func<bool> condicao)
        {
            for (var i = 0; i < 300 && !condicao(); i++)
                Thread.Sleep(100);
            Assert.True(condicao());
        }
    }

    /// <summary>
    /// A watch or console client: plain TCP to the server.
    /// </summary>
    public class Conexao : IDisposable
    {
        private readonly TcpClient _tcp;

        public Conexao(int porta)
        {
            _tcp = new TcpClient("127.0.0.1", porta) { ReceiveTimeout = 5000 };
        }

        public string IpPort => _tcp.Client.LocalEndPoint.ToString();

        public void Enviar(string mensagem)
        {
            var bytes = Encoding.ASCII.GetBytes(mensagem);
            _tcp.GetStream().Write(bytes, 0, bytes.Length);
        }

        public string Receber()
        {
            var buffer = new byte[4096];
            var count = _tcp.GetStream().Read(buffer, 0, buffer.Length);
            return Encoding.ASCII.GetString(buffer, 0, count);
        }

        public string Trocar(string mensagem)
        {
            Enviar(mensagem);
            return Receber();
        }

        public bool TemDados => _tcp.Available > 0;

        public void Dispose()
        {
            _tcp.Close();
        }
    }
}
