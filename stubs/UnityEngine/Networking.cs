// Stand-in for UnityEngine.Networking (UnityWebRequest, DownloadHandler), WWWForm and WWW: real HTTP
// requests made with HttpClient.
// Where requests go: with env GAME_SERVER set (e.g. http://127.0.0.1:8765) the URL's scheme, host and
// port are swapped for GAME_SERVER's and its path and query kept; without it every request fails at
// once as with no network (isNetworkError true, error "Cannot resolve destination host").
// When a request is done: it starts at once on the thread pool, and at the end of the frame in which
// it started (EngineLoop.FrameTick) the engine waits for its response (at most 10 s of real time), so
// a coroutine that yields it resumes on the next frame whatever the real latency: runs repeat exactly.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    // One HTTP exchange, shared by UnityWebRequest and WWW.
    internal sealed class WebCall
    {
        private static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        private static readonly List<WebCall> Pending = new List<WebCall>();
        private static bool _hooked;

        private Task<(long code, string reason, byte[] body)> _task;
        public bool done;
        public bool networkError;
        public string error;
        public long responseCode;
        public byte[] body = Array.Empty<byte>();

        public static WebCall Start(string url, HttpContent content)
        {
            var call = new WebCall();
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            Uri target, baseUri;
            if (string.IsNullOrEmpty(server) || !Uri.TryCreate(server, UriKind.Absolute, out baseUri))
            {
                call.Fail("Cannot resolve destination host");
                return call;
            }
            if (!Uri.TryCreate(url, UriKind.Absolute, out target))
            {
                call.Fail("Malformed URL");
                return call;
            }
            string mapped = baseUri.Scheme + "://" + baseUri.Authority + target.PathAndQuery;
            var request = new HttpRequestMessage(content == null ? HttpMethod.Get : HttpMethod.Post, mapped) { Content = content };
            call._task = Task.Run(async () =>
            {
                using (HttpResponseMessage resp = await Client.SendAsync(request).ConfigureAwait(false))
                {
                    byte[] bytes = await resp.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    return ((long)resp.StatusCode, resp.ReasonPhrase, bytes);
                }
            });
            lock (Pending) Pending.Add(call);
            if (!_hooked) { _hooked = true; EngineLoop.FrameTick += FinishPending; }
            return call;
        }

        private void Fail(string message) { networkError = true; error = message; done = true; }

        // Waits for the response if it has not come yet; idempotent.
        public void Finish()
        {
            if (done) return;
            try
            {
                var r = _task.GetAwaiter().GetResult();
                responseCode = r.code;
                body = r.body ?? Array.Empty<byte>();
                if (r.code >= 400) error = "HTTP/1.1 " + r.code + " " + r.reason;
            }
            catch (Exception e)
            {
                networkError = true;
                error = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host";
            }
            done = true;
            lock (Pending) Pending.Remove(this);
        }

        private static void FinishPending()
        {
            WebCall[] calls;
            lock (Pending) calls = Pending.ToArray();
            foreach (var c in calls) c.Finish();
        }

        public string Text() { return Encoding.UTF8.GetString(body); }
    }

    public class WWWForm
    {
        private readonly List<KeyValuePair<string, string>> _fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { _fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        // Sent as application/x-www-form-urlencoded.
        internal HttpContent ToContent() { return new FormUrlEncodedContent(_fields); }
    }

    // Legacy WWW: a GET started by the constructor; a coroutine yielding it waits until isDone.
    public class WWW
    {
        private readonly WebCall _call;
        private Texture2D _texture;

        public WWW(string url)
        {
            this.url = url;
            _call = WebCall.Start(url, null);
        }

        public string url { get; private set; }
        public bool isDone { get { return _call.done; } }
        public string error { get { _call.Finish(); return _call.error; } }
        public byte[] bytes { get { _call.Finish(); return _call.body; } }
        public string text { get { _call.Finish(); return _call.Text(); } }

        // A PNG body gives a texture of the PNG's size (read from its IHDR header); anything else
        // gives Unity's 8 x 8 "?" placeholder.
        public Texture2D texture
        {
            get
            {
                if (_texture != null) return _texture;
                _call.Finish();
                byte[] b = _call.body;
                int w = 8, h = 8;
                if (b.Length >= 24 && b[0] == 0x89 && b[1] == 0x50 && b[2] == 0x4E && b[3] == 0x47)
                {
                    w = (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19];
                    h = (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23];
                }
                _texture = new Texture2D(w, h) { name = url };
                return _texture;
            }
        }

    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal WebCall call;
        public string text { get { return call != null && call.done ? call.Text() : ""; } }
    }

    public class UnityWebRequest : IDisposable
    {
        private readonly string _url;
        private readonly Func<HttpContent> _content;
        private readonly DownloadHandler _handler = new DownloadHandler();
        private WebCall _call;

        private UnityWebRequest(string url, Func<HttpContent> content) { _url = url; _content = content; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, null); }
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri, () => formData != null ? formData.ToContent() : new FormUrlEncodedContent(new KeyValuePair<string, string>[0]));
        }

        // Form-URL-encodes a string (space as '+'), as Unity does.
        public static string EscapeURL(string s) { return s == null ? null : WebUtility.UrlEncode(s); }

        // Starts the request; the operation is done once the response (or the failure) is in.
        public AsyncOperation Send()
        {
            if (_call == null) _handler.call = _call = WebCall.Start(_url, _content != null ? _content() : null);
            WebCall call = _call;
            return new AsyncOperation(() => call.done);
        }

        public bool isDone { get { return _call != null && _call.done; } }
        public bool isNetworkError { get { return _call != null && _call.done && _call.networkError; } }
        public bool isHttpError { get { return _call != null && _call.done && !_call.networkError && _call.responseCode >= 400; } }
        public string error { get { return _call != null && _call.done ? _call.error : null; } }
        public long responseCode { get { return _call != null && _call.done ? _call.responseCode : 0; } }
        public DownloadHandler downloadHandler { get { return _handler; } }

        public void Dispose() { }
    }
}
