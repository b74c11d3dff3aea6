// Stand-in for the engine's UnityWebRequest: a real HTTP GET through HttpClient, done at once.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        public string url;
        public Result result = Result.InProgress;
        public string error;
        public DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Get(string url) => new UnityWebRequest { url = url };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                using HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult();
                downloadHandler.text = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                error = response.IsSuccessStatusCode ? null : $"HTTP/1.1 {(int)response.StatusCode} {response.ReasonPhrase}";
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is InvalidOperationException)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
            return new UnityWebRequestAsyncOperation();
        }

        public void Dispose() { }
    }

    public class DownloadHandler
    {
        public string text;
    }

    public class UnityWebRequestAsyncOperation
    {
    }
}
