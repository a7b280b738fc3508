// Stand-in for the Unity engine: WWW and WWWForm, plain HTTP requests that a coroutine can wait for.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, System.IDisposable
    {
        static readonly HttpClient s_client = new HttpClient { Timeout = System.TimeSpan.FromSeconds(10) };
        readonly Task<byte[]> _request;
        string _error;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            _request = Send(url, postData, headers);
        }

        async Task<byte[]> Send(string address, byte[] postData, Dictionary<string, string> headers)
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, address);
                if (postData != null) request.Content = new ByteArrayContent(postData);
                if (headers != null)
                    foreach (KeyValuePair<string, string> h in headers)
                        if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
                            request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                HttpResponseMessage response = await s_client.SendAsync(request).ConfigureAwait(false);
                byte[] body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                return body;
            }
            catch (System.Exception e)
            {
                _error = e.Message;
                return new byte[0];
            }
        }

        public string url { get; private set; }
        public bool isDone { get { return _request.IsCompleted; } }
        public override bool keepWaiting { get { return !isDone; } }
        public string error { get { _request.Wait(); return _error; } }
        public byte[] bytes { get { return _request.Result; } }
        public Texture2D texture
        {
            get
            {
                if (error != null) return null;
                Texture2D texture = new Texture2D();
                texture.LoadImage(bytes);
                return texture;
            }
        }
        /// <summary>
        /// Dispose does nothing in this stub, while Unity's WWW releases the request and its
        /// downloaded data.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>
    /// WWWForm has no members in this stub; Unity's builds form fields with AddField and exposes
    /// data and headers.
    /// </summary>
    public class WWWForm
    {
    }
}
