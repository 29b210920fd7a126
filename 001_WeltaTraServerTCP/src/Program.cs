/*
 * Runs the watch server as a console process: a SmartWatchService on the IpPort app setting, with
 * its log written to the console and any connection table it reports printed as IpPort | Imei
 * rows.
 */
using System;
using System.Configuration;
using System.Data;
using System.Threading;
using System.Threading.Tasks;
using WeltaTra.ServerTCP.Services;

namespace WeltaTra.ServerTCP
{
    internal static class Program
    {
        /// <summary>
        /// Runs until the process is stopped; exits with 1 when the server does not start.
        /// </summary>
        private static async Task<int> Main()
        {
            var service = new SmartWatchService(ConfigurationManager.AppSettings["IpPort"])
            {
                EventLog = Console.Write,
                ListConnections = tabela =>
                {
                    Console.WriteLine("IpPort | Imei");
                    foreach (DataRow linha in tabela.Rows)
                        Console.WriteLine($"{linha["IpPort"]} | {linha["Imei"]}");
                }
            };

            if (!await service.Start())
                return 1;

            // The server works in the background, so Main waits forever to keep the process up;
            // the return of 0 is never reached.
            await Task.Delay(Timeout.Infinite);
            return 0;
        }
    }
}
