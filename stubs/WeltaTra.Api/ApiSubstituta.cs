// Stand-in for the WeltaTra REST API (a web service with its database, not to be had here): only
// the routes that the server's services call, with the records kept in memory. The registered
// IMEIs are read from pulseiras.txt beside it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace WeltaTra.Api
{
    public class ApiSubstituta
    {
        private static readonly string[] RotasDeRegistro = { "ServerLogs", "Localizacoes", "LocalizacoesLbs", "Monitoramentos", "Alarmes" };

        private readonly string _url;
        private readonly Dictionary<string, JObject> _pulseiras;
        private HttpListener _listener;

        /// <summary>
        /// Every request answered, as method, route and JSON body.
        /// </summary>
        public ConcurrentQueue<Tuple<string, string, JObject>> Registros { get; } = new ConcurrentQueue<Tuple<string, string, JObject>>();

        public ApiSubstituta(string url)
        {
            _url = url.TrimEnd('/') + "/";
            _pulseiras = File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "pulseiras.txt"))
                .Select(imei => imei.Trim())
                .Where(imei => imei != "")
                .ToDictionary(imei => imei, imei => new JObject { ["Imei"] = imei });
        }

        public static void Main()
        {
            var api = new ApiSubstituta(ConfigurationManager.AppSettings["RestUrl"]);
            api.Iniciar();
            Console.WriteLine($"API listening at {api._url}");
            Thread.Sleep(Timeout.Infinite);
        }

        public void Iniciar()
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add(_url);
            _listener.Start();
            var listener = _listener;
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext contexto;
                    try
                    {
                        contexto = await listener.GetContextAsync();
                    }
                    catch (Exception)
                    {
                        return;
                    }

                    Responder(contexto);
                }
            });
        }

        public void Parar()
        {
            _listener.Close();
        }

        private void Responder(HttpListenerContext contexto)
        {
            var metodo = contexto.Request.HttpMethod;
            var rota = contexto.Request.Url.Segments.Last().TrimEnd('/');
            JObject corpo;
            using (var leitor = new StreamReader(contexto.Request.InputStream))
                corpo = JsonConvert.DeserializeObject<JObject>(leitor.ReadToEnd());

            JToken resposta = corpo;
            if (metodo == "POST" && rota == "Pulseiras")
                resposta = _pulseiras.TryGetValue((string)corpo?["Imei"] ?? "", out var pulseira) ? (JToken)pulseira : JValue.CreateNull();
            else if (metodo == "PUT" && rota == "Pulseiras")
                _pulseiras[(string)corpo["Imei"]] = corpo;
            else if (metodo != "POST" || !RotasDeRegistro.Contains(rota))
                resposta = null;

            Console.WriteLine($"{metodo} {rota}: {corpo?.ToString(Formatting.None)}");
            if (resposta == null)
            {
                contexto.Response.StatusCode = 404;
            }
            else
            {
                Registros.Enqueue(Tuple.Create(metodo, rota, corpo));
                var bytes = Encoding.UTF8.GetBytes(resposta.ToString(Formatting.None));
                contexto.Response.ContentType = "application/json";
                contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
            }

            contexto.Response.Close();
        }
    }
}
