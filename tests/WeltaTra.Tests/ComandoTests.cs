/*
 * Each test logs a watch in through Ambiente and opens a second, console connection to the same
 * server. A command naming the watch's IMEI gets a confirmation on the console and reaches the
 * watch unchanged, and the watch's IWAP reply comes back to the console behind
 * MSG_RETORNO_SMARTWATCH and a colon. A missing IMEI, an IMEI with no watch connected, or an IMEI
 * field in another form each get an error reply, and the watch gets nothing.
 */
using WeltaTra.Domain.Comandos;
using Xunit;

namespace WeltaTra.Tests
{
    /// <summary>
    /// IWBP commands from a console client relayed to a logged-in watch, and its answer back.
    /// </summary>
    [Collection("Servidor")]
    public class ComandoTests
    {
        private readonly Ambiente _ambiente;

        public ComandoTests(Ambiente ambiente)
        {
            _ambiente = ambiente;
        }

        [Fact]
        public void Comando_ChegaAoRelogioERespostaVoltaAoConsole()
        {
            using (var relogio = _ambiente.Logar())
            using (var console = new Conexao(Ambiente.Porta))
            {
                var comando = $"IWBP16,{Ambiente.Imei},080835#";

                Assert.StartsWith("Comando enviado ao smartwatch com sucesso:", console.Trocar(comando));
                Assert.Equal(comando, relogio.Receber());

                relogio.Enviar("IWAP16,080835#");
                Assert.StartsWith($"{ComandoEnvioMensagem.MSG_RETORNO_SMARTWATCH}: IWAP16,080835#", console.Receber());
            }
        }

        [Fact]
        public void Comando_Recusado_VoltaOErroAoConsole()
        {
            using (var relogio = _ambiente.Logar())
            using (var console = new Conexao(Ambiente.Porta))
            {
                Assert.StartsWith("Erro: IMEI n", console.Trocar("IWBP16#"));
                Assert.StartsWith("Erro: SmartWatch n", console.Trocar("IWBP16,999999999999999,080835#"));
                Assert.StartsWith("Erro: Esse servidor n", console.Trocar($"IWBP16,IMEI:{Ambiente.Imei}#"));
                Assert.False(relogio.TemDados);
            }
        }
    }
}
