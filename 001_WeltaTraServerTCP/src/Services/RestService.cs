/*
 * Sends DTOs as JSON to a REST API whose base address is the RestUrl app setting, joined with the
 * entity name each subclass passes in and an optional route. Post and Put follow the same steps:
 * build the URL, serialize the object, send it, throw on any non-success status, then deserialize
 * the response body back into T. Each call creates and disposes its own HttpClient.
 */
using System;
using System.Configuration;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace WeltaTra.ServerTCP.Services
{
    internal abstract class RestService<T>
    {
        private readonly string RestUrl;
        private string Entity { get; }

        protected RestService(string entity)
        {
            Entity = entity;
            // Read once at construction, so a change to the setting only affects instances created
            // afterwards.
            RestUrl = ConfigurationManager.AppSettings["RestUrl"];
        }

        public async Task<T> Post(T obj, string route = "")
        {
            using (HttpClient client = new HttpClient())
            {
                // The route is appended directly, so it must carry its own leading slash: with
                // entity "Alarmes" and route "/5" the URL is RestUrl + "/Alarmes/5".
                var uri = new Uri(RestUrl + "/" + Entity + route);
                var content = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");
                var response = await client.PostAsync(uri, content);
                if (!response.IsSuccessStatusCode)
                {
                    // Thrown before the body is read, so the message holds only the status code
                    // and URL.
                    throw new Exception(
                        $"Erro {response.StatusCode}: Não foi possivel conectar a API (Url:{uri}). Verifique o caminho da mesma");
                }

                var responseString = await response.Content.ReadAsStringAsync();
                response.Dispose();
                return JsonConvert.DeserializeObject<T>(responseString);
            }
        }

        /// <summary>
        /// Same as Post but sends PUT; the endpoint must answer with a JSON body that maps to T.
        /// </summary>
        public async Task<T> Put(T obj, string route = "")
        {
            using (HttpClient client = new HttpClient())
            {
                var uri = new Uri(RestUrl + "/" + Entity + route);
                var content = new StringContent(JsonConvert.SerializeObject(obj), Encoding.UTF8, "application/json");
                var response = await client.PutAsync(uri, content);
                if (!response.IsSuccessStatusCode)
                {
                    throw new Exception(
                        $"Erro {response.StatusCode}: Não foi possivel conectar a API (Url:{uri}). Verifique o caminho da mesma");
                }

                var responseString = await response.Content.ReadAsStringAsync();
                response.Dispose();
                return JsonConvert.DeserializeObject<T>(responseString);
            }
        }
    }
}
