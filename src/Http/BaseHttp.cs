/*
 * Sends JSON requests to one configurable server and turns the JSON replies into typed objects.
 * Each of the four verb methods builds a fresh HttpClient from the current BaseUrl and ClientId.
 * It then blocks on the asynchronous call with .Result, requires a success status and deserializes
 * the body with Newtonsoft.Json. The fields are read at request time, so set them before calling;
 * the static Timeout and user agent apply to every instance.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace nordeTia.DynamikLight.Http
{
    public class BaseHttp
    {
        /// <summary>
        /// Read each time a client is built. It must be an absolute URI: new Uri throws
        /// UriFormatException on an empty or relative string, and that exception is not caught
        /// here.
        /// </summary>
        public string BaseUrl = "";
        public string ClientId = "";

        /// <summary>
        /// In milliseconds, so 30000 gives a 30-second limit per request; a blocked call that runs
        /// past it fails with a TaskCanceledException inside an AggregateException.
        /// </summary>
        public static int Timeout { get; } = 30000;
        public static string userAgent = "nordeTia.DynamikLight Ver 1.0";

        private HttpClient GenerateHttpClient()
        {
            var httpClient = new HttpClient
            {
                BaseAddress = new Uri(BaseUrl)
            };
            httpClient.DefaultRequestHeaders.Accept.Clear();
            httpClient.DefaultRequestHeaders.Add("user-agent", userAgent);
            httpClient.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            httpClient.DefaultRequestHeaders.Add("ClientID", ClientId);
            httpClient.Timeout = TimeSpan.FromMilliseconds(Timeout);

            return httpClient;
        }

        /// <summary>
        /// With an empty url, HttpClient sends the request to BaseAddress itself, so a full URL
        /// placed in BaseUrl can be fetched this way; GetUpdateInfo passes Controller, which starts
        /// as "".
        /// </summary>
        public T BaseGet<T>(string url)
        {
            try
            {

                var httpClient = GenerateHttpClient();

                var response = httpClient.GetAsync(url).Result;

                // A non-2xx status throws HttpRequestException directly, not inside an
                // AggregateException, so it passes the catch below unchanged.
                response.EnsureSuccessStatusCode();

                return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
            }
            catch (AggregateException e)
            {

                // Rethrows the inner exception so callers see, for example, HttpRequestException
                // or TaskCanceledException instead of the wrapper.
                throw e.InnerException;

            }
        }

        public T BasePut<T>(string url, object obj)
        {
            try
            {

                var httpClient = GenerateHttpClient();

                // The object is sent as UTF-8 JSON with an application/json content type; BasePost
                // builds its body the same way.
                var jsonStr = JsonConvert.SerializeObject(obj);
                var content = new StringContent(jsonStr, Encoding.UTF8, "application/json");

                var response = httpClient.PutAsync(url, content).Result;

                response.EnsureSuccessStatusCode();

                return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
            }
            catch (AggregateException e)
            {

                throw e.InnerException;

            }
        }

        public T BasePost<T>(string url, object obj)
        {
            try
            {

                var httpClient = GenerateHttpClient();

                var jsonStr = JsonConvert.SerializeObject(obj);
                var content = new StringContent(jsonStr, Encoding.UTF8, "application/json");

                var response = httpClient.PostAsync(url, content).Result;

                response.EnsureSuccessStatusCode();

                return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
            }
            catch (AggregateException e)
            {

                throw e.InnerException;

            }
        }

        public T BaseDelete<T>(string url)
        {
            try
            {

                var httpClient = GenerateHttpClient();

                var response = httpClient.DeleteAsync(url).Result;

                response.EnsureSuccessStatusCode();

                return JsonConvert.DeserializeObject<T>(response.Content.ReadAsStringAsync().Result);
            }
            catch (AggregateException e)
            {

                throw e.InnerException;

            }
        }

    }
}
