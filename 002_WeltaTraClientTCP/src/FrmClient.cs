/*
 * Windows Forms chat client that connects over TCP to a host:port typed by the user and logs sent
 * text, received data and connection changes in a multi-line box. On load, the host box is filled
 * with this machine's first IPv4 address and port 5088. Clicking Connect builds a fresh
 * SimpleTcpClient, wires its events and connects. Those events run off the UI thread, so each
 * handler routes its update through Invoke. Sending stays disabled until a connect call returns.
 */
using WeltaTra.Domain.Helpers;
using SuperSimpleTcp;
using System;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

namespace WeltaTra.ClientTCP
{
    public class FrmClient : Form
    {
        /// <summary>
        /// Null until the first Connect click, and replaced on every later click; the send handler
        /// checks for null.
        /// </summary>
        private SimpleTcpClient client;
        private IContainer components;
        private Button btnConectar;
        private Button btnEnviar;
        private TextBox txtMensagem;
        private Label label2;
        private TextBox txtInfo;
        private TextBox txtHost;
        private Label label1;

        public FrmClient()
        {
            InitializeComponent();
        }

        private void btnConectar_Click(object sender, EventArgs e)
        {
            try
            {
                // Drops any earlier connection so two clients never feed the same log.
                client?.Dispose();
                client = new SimpleTcpClient(txtHost.Text);
                // Handlers are attached before Connect so this attempt's Connected event is
                // logged.
                client.Events.Connected += Events_Connected;
                client.Events.DataReceived += Events_DataReceived;
                client.Events.Disconnected += Events_Disconnected;
                client.Connect();
                // Reached only when Connect did not throw.
                this.btnEnviar.Enabled = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Message", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void FrmClient_Load(object sender, EventArgs e)
        {
            const int porta = 5088;
            // Overrides the designer default; if no IPv4 address is found, the box reads ":5088".
            this.txtHost.Text = $"{GetLocalIpAddress()}:{porta}";
        }

        private void Events_DataReceived(object sender, DataReceivedEventArgs e)
        {
            // Invoke blocks the library thread until the UI thread has appended the text.
            base.Invoke(new MethodInvoker(() =>
            {
                txtInfo.Text = $"{txtInfo.Text}{"Server: " + Encoding.ASCII.GetString(e.Data.Array, 0, e.Data.Count)} {Environment.NewLine}";
            }));
        }

        private void Events_Disconnected(object sender, ConnectionEventArgs e)
        {
            base.Invoke(new MethodInvoker(() =>
            {
                txtInfo.Text = $"{txtInfo.Text}Server disconnected. {Environment.NewLine}";
            }));
        }

        private void Events_Connected(object sender, ConnectionEventArgs e)
        {
            base.Invoke(new MethodInvoker(() =>
            {
                txtInfo.Text = $"{txtInfo.Text}Server connected. {Environment.NewLine}";
            }));
        }

        private void btnEnviar_Click(object sender, EventArgs e)
        {
            // Empty messages and sends with no live connection are silently ignored.
            if (client != null && client.IsConnected && !string.IsNullOrEmpty(txtMensagem.Text))
            {
                client.Send(txtMensagem.Text.GetBytes());
                txtInfo.Text = $"{txtInfo.Text}Me: " + txtMensagem.Text + " " + Environment.NewLine;
                txtMensagem.Text = string.Empty;
            }
        }

        private static string GetLocalIpAddress()
        {
            IPAddress[] addressList = Dns.GetHostEntry(Dns.GetHostName()).AddressList;
            foreach (IPAddress ipAddress in addressList)
            {
                // IPv6 entries are skipped, and the first IPv4 address in resolver order wins.
                if (ipAddress.AddressFamily == AddressFamily.InterNetwork)
                {
                    return ipAddress.ToString();
                }
            }
            return "";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            btnConectar = new Button();
            btnEnviar = new Button();
            txtMensagem = new TextBox();
            label2 = new Label();
            txtInfo = new TextBox();
            txtHost = new TextBox();
            label1 = new Label();
            SuspendLayout();
            btnConectar.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnConectar.Location = new System.Drawing.Point(693, 40);
            btnConectar.Name = "btnConectar";
            btnConectar.Size = new System.Drawing.Size(75, 26);
            btnConectar.TabIndex = 8;
            btnConectar.Text = "Conectar";
            btnConectar.UseVisualStyleBackColor = true;
            btnConectar.Click += new EventHandler(btnConectar_Click);
            btnEnviar.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnEnviar.Enabled = false;
            btnEnviar.Location = new System.Drawing.Point(693, 388);
            btnEnviar.Name = "btnEnviar";
            btnEnviar.Size = new System.Drawing.Size(75, 23);
            btnEnviar.TabIndex = 9;
            btnEnviar.Text = "Enviar";
            btnEnviar.UseVisualStyleBackColor = true;
            btnEnviar.Click += new EventHandler(btnEnviar_Click);
            txtMensagem.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtMensagem.Location = new System.Drawing.Point(131, 389);
            txtMensagem.Name = "txtMensagem";
            txtMensagem.Size = new System.Drawing.Size(546, 22);
            txtMensagem.TabIndex = 5;
            label2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(32, 392);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(75, 16);
            label2.TabIndex = 3;
            label2.Text = "Mensagem";
            txtInfo.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtInfo.Location = new System.Drawing.Point(131, 69);
            txtInfo.Multiline = true;
            txtInfo.Name = "txtInfo";
            txtInfo.ScrollBars = ScrollBars.Vertical;
            txtInfo.Size = new System.Drawing.Size(637, 313);
            txtInfo.TabIndex = 6;
            txtHost.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtHost.Location = new System.Drawing.Point(131, 41);
            txtHost.Name = "txtHost";
            txtHost.Size = new System.Drawing.Size(556, 22);
            txtHost.TabIndex = 7;
            txtHost.Text = "127.0.0.1:5088";
            label1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(32, 41);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(38, 16);
            label1.TabIndex = 4;
            label1.Text = "Host:";
            AutoScaleDimensions = new System.Drawing.SizeF(8f, 16f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(800, 450);
            Controls.Add(btnConectar);
            Controls.Add(btnEnviar);
            Controls.Add(txtMensagem);
            Controls.Add(label2);
            Controls.Add(txtInfo);
            Controls.Add(txtHost);
            Controls.Add(label1);
            Name = "FrmClient";
            Text = "Client Simples TCP";
            Load += new EventHandler(FrmClient_Load);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
