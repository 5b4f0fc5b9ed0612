// Stand-in for Unity's WWW: a real HTTP GET with HttpClient (file:// URLs read from disk); a yield instruction that waits until the answer is in.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient Client = new HttpClient();

        private readonly Task request;
        private byte[] answer = new byte[0];
        private string failure;

        public string url { get; }

        public WWW(string url)
        {
            this.url = url;
            request = Fetch();
        }

        public bool isDone => request.IsCompleted;

        public override bool keepWaiting => !isDone;

        /// <summary>Null on success; the HTTP status or the failure otherwise.</summary>
        public string error => isDone ? failure : null;

        public byte[] bytes => isDone ? answer : new byte[0];

        public string text => Encoding.UTF8.GetString(bytes);

        public static string EscapeURL(string s)
        {
            return WebUtility.UrlEncode(s);
        }

        /// <summary>No cache here: always downloads.</summary>
        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            return new WWW(url);
        }

        public void Dispose()
        {
        }

        private async Task Fetch()
        {
            try
            {
                Uri uri = new Uri(url);
                if (uri.IsFile)
                {
                    answer = await File.ReadAllBytesAsync(uri.LocalPath).ConfigureAwait(false);
                    return;
                }
                using (HttpResponseMessage response = await Client.GetAsync(uri).ConfigureAwait(false))
                {
                    answer = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception ex)
            {
                answer = new byte[0];
                failure = ex.Message;
            }
        }
    }
}
