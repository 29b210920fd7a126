/*
 * Runs FrmClient with its own message loop on an STA thread and does all control work on that
 * thread through Invoke, pressing the form's own buttons. Enviar stays off until Conectar reaches
 * the shared server, an empty message adds nothing to txtInfo, and a login message shows the
 * client's own line and then the server's IWBP00 answer. The form is closed and its thread joined
 * in finally, so a failed assert leaves neither behind.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using WeltaTra.ClientTCP;
using Xunit;

namespace WeltaTra.Tests
{
    /// <summary>
    /// FrmClient on the display (xvfb-run in .ci/run), driven through its own buttons.
    /// </summary>
    [Collection("Servidor")]
    public class ClienteTests
    {
        private readonly Ambiente _ambiente;

        public ClienteTests(Ambiente ambiente)
        {
            _ambiente = ambiente;
        }

        [Fact]
        public void Cliente_ConectaEnviaELeARespostaDoServidor()
        {
            var form = new FrmClient();
            var janela = new Thread(() => Application.Run(form));
            janela.SetApartmentState(ApartmentState.STA);
            janela.Start();
            // Invoke needs the window handle, so nothing is sent to the form before it exists and
            // shows.
            Ambiente.Esperar(() => form.IsHandleCreated && form.Visible);
            Func<string, Control> controle = nome => form.Controls[nome];
            Func<string> log = () => (string)form.Invoke(new Func<string>(() => controle("txtInfo").Text));
            try
            {
                form.Invoke(new MethodInvoker(() =>
                {
                    Assert.False(controle("btnEnviar").Enabled);
                    controle("txtHost").Text = $"127.0.0.1:{Ambiente.Porta}";
                    ((Button)controle("btnConectar")).PerformClick();
                    Assert.True(controle("btnEnviar").Enabled);
                    ((Button)controle("btnEnviar")).PerformClick();
                    Assert.Equal($"Server connected. {Environment.NewLine}", controle("txtInfo").Text);
                    controle("txtMensagem").Text = $"IWAP00{Ambiente.Imei}#";
                    ((Button)controle("btnEnviar")).PerformClick();
                }));

                // The answer arrives asynchronously, so the log is polled, each read going through
                // Invoke.
                Ambiente.Esperar(() => log().Contains("Server: IWBP00"));
                Assert.Contains($"Me: IWAP00{Ambiente.Imei}# ", log());
            }
            finally
            {
                form.Invoke(new MethodInvoker(form.Close));
                janela.Join();
            }
        }
    }
}
