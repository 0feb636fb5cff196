using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Zensator.Network
{
    /// <summary>
    /// HTTP calls on one shared HttpClient. Each returns the response body as text, whatever the
    /// status code. Nothing here resumes on the caller's context, so waiting on a call blocks no
    /// frame loop.
    /// </summary>
    public static class JWebClient
    {
        private static readonly HttpClient _client = new HttpClient();

        public static Task<string> GetStringAsync(string url)
        {
            return readBody(_client.GetAsync(url));
        }

        public static Task<string> DeleteStringAsync(string url)
        {
            return readBody(_client.DeleteAsync(url));
        }

        public static Task<string> PostStringAsync(string url, HttpContent content)
        {
            return readBody(_client.PostAsync(url, content));
        }

        public static Task<string> PutStringAsync(string url, HttpContent content)
        {
            return readBody(_client.PutAsync(url, content));
        }

        public static Task<string> PatchStringAsync(string url, HttpContent content)
        {
            return readBody(_client.PatchAsync(url, content));
        }

        /// <summary>
        /// The data as JSON text, UTF-8, "application/json".
        /// </summary>
        public static StringContent MakeJsonContent(object data)
        {
            return new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
        }

        private static async Task<string> readBody(Task<HttpResponseMessage> request)
        {
            using (var response = await request.ConfigureAwait(false))
            {
                return await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            }
        }
    }
}
