/*
 * Sends JSON web requests and deserializes the replies into typed objects. GetAsync and PostAsync
 * only build the message, with PostAsync serializing its data object as a UTF-8 JSON body, and
 * hand it to SendAsync. SendAsync adds id and lang headers from stored preferences, marks the
 * request no-cache when isCache is false, and sends it through one HttpClient shared by all
 * instances.
 */
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace CydeLor.Internet
{
    public class RestClient
    {
        private static readonly HttpClient _httpClient = new HttpClient();

        public Task<T> GetAsync<T>(string url, bool isCache = true)
        {
            return SendAsync<T>(new HttpRequestMessage(HttpMethod.Get, url), isCache);
        }

        public Task<T> PostAsync<T>(string url, object data, bool isCache = true)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, url)
            {
                Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json")
            };
            return SendAsync<T>(request, isCache);
        }

        private async Task<T> SendAsync<T>(HttpRequestMessage request, bool isCache)
        {
            request.Headers.Add("id", Preferences.Get("id", ""));
            request.Headers.Add("lang", Preferences.Get("lan", ""));
            if (!isCache)
            {
                request.Headers.CacheControl = new CacheControlHeaderValue { NoCache = true };
            }
            using (var response = await _httpClient.SendAsync(request))
            {
                // A non-2xx status throws HttpRequestException here, so callers get an exception
                // rather than a T.
                response.EnsureSuccessStatusCode();
                return JsonConvert.DeserializeObject<T>(await response.Content.ReadAsStringAsync());
            }
        }
    }
}
