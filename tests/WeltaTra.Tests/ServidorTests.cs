using System;
using System.Collections.Concurrent;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace WeltaTra.Tests
{
    /// <summary>
    /// The watch messages, sent over TCP to SmartWatchService, with what reached the API stand-in.
    /// </summary>
    [Collection("Servidor")]
    public class ServidorTests
    {
        /// <summary>
        /// Read by the asserts as date 080524 (2008-05-24), A for a valid fix, latitude 2232.9806N,
        /// longitude 11404.9355E, speed 000.1, time 061830, angle 323.87, the status block that the
        /// heart-rate test also sends, then MCC 460, MNC 0, LAC 9520 and cell 3671.
        /// </summary>
        private const string Localizacao = "IWAP01080524A2232.9806N11404.9355E000.1061830323.8706000908000102,460,0,9520,3671,Home|74-DE-2B-44-88-8C|97#";
        /// <summary>
        /// The same fix and cells as Localizacao; the ",01," is the alarm code, which the alarm
        /// test also sends as ",00,".
        /// </summary>
        private const string Alarme = "IWAP10080524A2232.9806N11404.9355E000.1061830323.8706000908000102,460,0,9520,3671,01,zh-cn,00#";

        private readonly Ambiente _ambiente;

        public ServidorTests(Ambiente ambiente)
        {
            _ambiente = ambiente;
        }

        [Fact]
        public async Task Inicio_ComApi_PostaTesteDeConexaoEEscuta()
        {
            var log = new ConcurrentQueue<string>();
            var antes = _ambiente.Api.Registros.Count;

            Assert.True(await _ambiente.NovoServico(5189, log).Start());

            Assert.Contains(log, linha => linha.StartsWith("Started..."));
            Assert.Equal("Teste Conexão API", (string)_ambiente.Registro("ServerLogs", antes)["TextoLog"]);
            new Conexao(5189).Dispose();
        }

        [Fact]
        public async Task Inicio_SemApi_ImprimeErroENaoEscuta()
        {
            var log = new ConcurrentQueue<string>();
            // The shared API is stopped for this test only; finally restarts it so the tests after
            // it still find it.
            _ambiente.Api.Parar();
            try
            {
                Assert.False(await _ambiente.NovoServico(5190, log).Start());
            }
            finally
            {
                _ambiente.Api.Iniciar();
            }

            Assert.DoesNotContain(log, linha => linha.StartsWith("Started..."));
            // The wait notice, then the error.
            Assert.Equal(2, log.Count);
            // Nothing listens on 5190, so the TcpClient constructor throws.
            Assert.Throws<SocketException>(() => new Conexao(5190));
        }

        [Fact]
        public void Login_Cadastrado_RespondeHorarioUtcEEntraNaTabela()
        {
            using (var relogio = new Conexao(Ambiente.Porta))
            {
                var resposta = relogio.Trocar($"IWAP00{Ambiente.Imei}#");

                Assert.Matches(@"^IWBP00\d{14},-3#$", resposta);
                // The 14 digits after "IWBP00" are the server's time, yyyyMMddHHmmss, which must
                // be UTC now: at most a second ahead, a minute behind.
                var horario = DateTime.ParseExact(resposta.Substring(6, 14), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                Assert.InRange((DateTime.UtcNow - horario).TotalSeconds, -1, 60);
                // The table reaches Ambiente through ListConnections asynchronously; the server
                // knows the watch by this connection's local endpoint.
                Ambiente.Esperar(() => _ambiente.Tabela.Rows.Cast<DataRow>().Any(linha => (string)linha["IpPort"] == relogio.IpPort && (string)linha["Imei"] == Ambiente.Imei));
            }
        }

        [Fact]
        public void Login_NaoCadastrado_ImprimeErroSemResposta()
        {
            using (var relogio = new Conexao(Ambiente.Porta))
            {
                relogio.Enviar("IWAP00111111111111111#");

                Ambiente.Esperar(() => _ambiente.Log.Any(linha => linha.Contains($"IpPort: {relogio.IpPort} =>Pulseria não cadastra no Sistema")));
                // Gives a reply that must not come time to arrive before TemDados is checked.
                Thread.Sleep(200);
                Assert.False(relogio.TemDados);
            }
        }

        [Fact]
        public void Desconexao_TiraORelogioDaTabela()
        {
            string ipPort;
            using (var relogio = _ambiente.Logar())
                ipPort = relogio.IpPort;

            Ambiente.Esperar(() => _ambiente.Tabela.Rows.Cast<DataRow>().All(linha => (string)linha["IpPort"] != ipPort));
        }

        [Fact]
        public void MensagemInvalida_ImprimeComandoInvalido()
        {
            using (var conexao = new Conexao(Ambiente.Porta))
            {
                conexao.Enviar("hello");
                Ambiente.Esperar(() => _ambiente.Log.Any(linha => linha.Contains("=>Erro: Comando Invalido: hello")));
                // That the second message is logged too shows the server keeps reading the
                // connection after an invalid one.
                conexao.Enviar("ab");
                Ambiente.Esperar(() => _ambiente.Log.Any(linha => linha.Contains("=>Erro: Comando Invalido: ab")));
            }
        }

        [Fact]
        public void Localizacao_ComGps_PostaLocalizacao()
        {
            using (var relogio = _ambiente.Logar())
            {
                var antes = _ambiente.Api.Registros.Count;

                Assert.Equal("IWBP01#", relogio.Trocar(Localizacao));

                var localizacao = _ambiente.Registro("Localizacoes", antes);
                Assert.Equal("2232.9806N", (string)localizacao["Latitude"]);
                Assert.Equal("11404.9355E", (string)localizacao["Longitude"]);
                // Ambiente makes pt-BR the default culture, where '.' groups digits, so "000.1"
                // and "323.87" come out as 0.1 and 323.87 only when the server parses them
                // culture-free.
                Assert.Equal(0.1m, (decimal)localizacao["Velocidade"]);
                Assert.Equal(323.87m, (decimal)localizacao["Angulo"]);
                Assert.Equal(new DateTime(2008, 5, 24, 6, 18, 30), (DateTime)localizacao["DataAparelho"]);
                Assert.Equal(Ambiente.Imei, (string)localizacao["Pulseira"]["Imei"]);
            }
        }

        [Fact]
        public void Localizacao_SemGps_PostaLocalizacaoLbs()
        {
            using (var relogio = _ambiente.Logar())
            {
                var antes = _ambiente.Api.Registros.Count;

                // V in place of A marks the fix invalid: only the cell fields are posted, as
                // LocalizacoesLbs.
                Assert.Equal("IWBP01#", relogio.Trocar(Localizacao.Replace("080524A", "080524V")));

                var lbs = _ambiente.Registro("LocalizacoesLbs", antes);
                Assert.Equal(new[] { "460", "0", "9520", "3671" }, new[] { "Mcc", "Mnc", "Lac", "Cid" }.Select(campo => (string)lbs[campo]));
                Assert.DoesNotContain(_ambiente.Api.Registros.Skip(antes), registro => registro.Item2 == "Localizacoes");
            }
        }

        [Fact]
        public void MultiplasBases_PostaAMaisForte()
        {
            using (var relogio = _ambiente.Logar())
            {
                var antes = _ambiente.Api.Registros.Count;

                // Three bases given as LAC|cell|signal; 9520|3672|25 has the highest signal, so
                // its LAC and cell are the ones posted.
                Assert.Equal("IWBP02#", relogio.Trocar("IWAP02,zh_cn,0,3,460,0,9520|3671|13,9520|3672|25,9521|3673|7,1,home|74-DE-2B-44-88-8C|-70#"));

                var lbs = _ambiente.Registro("LocalizacoesLbs", antes);
                Assert.Equal(new[] { "460", "0", "9520", "3672" }, new[] { "Mcc", "Mnc", "Lac", "Cid" }.Select(campo => (string)lbs[campo]));
            }
        }

        [Fact]
        public void BatimentoCardiaco_AtualizaAPulseira()
        {
            using (var relogio = _ambiente.Logar())
            {
                var antes = _ambiente.Api.Registros.Count;

                Assert.Equal("IWBP03#", relogio.Trocar("IWAP03,06000908000102,5555,30#"));

                var pulseira = _ambiente.Api.Registros.Skip(antes).Single(registro => registro.Item1 == "PUT").Item3;
                // The status block 06000908000102 splits as 060, 009, 080, 001 and 02: GSM 60, 9
                // satellites, battery 80, mode 2, whose interval is 60 minutes.
                Assert.Equal(new[] { 60, 9, 80, 2, 60 }, new[] { "SinalGsm", "QuantidadeDeSatelite", "Bateria", "ModoDeTrabalho", "IntervaloDeMonitoramento" }.Select(campo => (int)pulseira[campo]));
            }
        }

        [Theory]
        [InlineData("IWAP07,20140818064408,6,1,1,ABCD#", "IWBP07#")]
        [InlineData("IWAP50,36.5,25.1#", "IWBP50#")]
        public void AudioETemperatura_SoRespondem(string mensagem, string resposta)
        {
            using (var relogio = _ambiente.Logar())
            {
                var antes = _ambiente.Api.Registros.Count;

                Assert.Equal(resposta, relogio.Trocar(mensagem));

                // Login came before the count, so the message's own ServerLogs entry must be the
                // only record.
                Assert.Equal("ServerLogs", _ambiente.Api.Registros.Skip(antes).Single().Item2);
            }
        }

        [Fact]
        public void Alarme_PostaLocalizacaoEAlarmeSoDosTiposConhecidos()
        {
            using (var relogio = _ambiente.Logar())
            {
                var antes = _ambiente.Api.Registros.Count;

                Assert.Equal("IWBP10#", relogio.Trocar(Alarme));

                var alarme = _ambiente.Registro("Alarmes", antes);
                Assert.Equal(1, (int)alarme["TipoDeAlarme"]);
                Assert.Equal(_ambiente.Registro("Localizacoes", antes)["Latitude"], alarme["Localizacao"]["Latitude"]);
                Assert.Equal(323.87m, (decimal)alarme["Localizacao"]["Angulo"]);

                antes = _ambiente.Api.Registros.Count;
                Assert.Equal("IWBP10#", relogio.Trocar(Alarme.Replace(",01,", ",00,")));
                // Called for its Single check: with alarm code 00 the location is still posted,
                // once.
                _ambiente.Registro("Localizacoes", antes);
                Assert.DoesNotContain(_ambiente.Api.Registros.Skip(antes), registro => registro.Item2 == "Alarmes");
            }
        }

        [Theory]
        [InlineData("IWAP49,68#", "IWBP49#", 68, 0, 0, 0, "0")]
        [InlineData("IWAPHT,60,130,85#", "IWBPHT#", 60, 130, 85, 0, "0")]
        [InlineData("IWAPHP,72,120,80,98,5.6#", "IWBPHP#", 72, 120, 80, 98, "5.6")]
        public void Monitoramento_PostaALeitura(string mensagem, string resposta, int frequencia, int sistolica, int diastolica, int saturacao, string acucar)
        {
            using (var relogio = _ambiente.Logar())
            {
                var antes = _ambiente.Api.Registros.Count;

                Assert.Equal(resposta, relogio.Trocar(mensagem));

                var leitura = _ambiente.Registro("Monitoramentos", antes);
                Assert.Equal(new[] { frequencia, sistolica, diastolica, saturacao }, new[] { "FrequenciaCardiaca", "Sistolica", "Diastolica", "Saturacao" }.Select(campo => (int)leitura[campo]));
                // Passed as a string, as attributes cannot hold a decimal, and parsed culture-free
                // so "5.6" stays 5.6 under pt-BR.
                Assert.Equal(decimal.Parse(acucar, CultureInfo.InvariantCulture), (decimal)leitura["AcucarNoSangue"]);
            }
        }

        [Fact]
        public void LogDeMensagens_PostaLoginEMensagensDoRelogio()
        {
            var antes = _ambiente.Api.Registros.Count;
            using (var relogio = _ambiente.Logar())
                relogio.Trocar("IWAP49,68#");

            var logs = _ambiente.Api.Registros.Skip(antes).Where(registro => registro.Item2 == "ServerLogs").Select(registro => (string)registro.Item3["TextoLog"]);
            // The count was taken before Logar, so both the login and the IWAP49 message appear,
            // in order, as "imei :IMEI - mensagem : message".
            Assert.Equal(new[] { $"imei :{Ambiente.Imei} - mensagem : IWAP00{Ambiente.Imei}#", $"imei :{Ambiente.Imei} - mensagem : IWAP49,68#" }, logs);
        }
    }
}
