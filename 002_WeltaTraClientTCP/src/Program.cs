/*
 * Starts the client window, FrmClient, on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace WeltaTra.ClientTCP
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.Run(new FrmClient());
        }
    }
}
