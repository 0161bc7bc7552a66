// Part of the stand-in for the Unity engine: WWW downloads. http(s) requests go, with scheme and
// host replaced by UNITY_WWW_BASE_URL when it is set, to a real HTTP GET; file:// URLs read the disk.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        volatile bool done;
        Task request;
        byte[] data;
        string failure;

        public string url { get; private set; }

        public WWW(string url)
        {
            this.url = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                try { data = File.ReadAllBytes(new Uri(url).LocalPath); }
                catch (Exception e) { failure = "Couldn't open file " + url + ": " + e.Message; }
                done = true;
                return;
            }
            string baseUrl = Environment.GetEnvironmentVariable("UNITY_WWW_BASE_URL");
            if (!string.IsNullOrEmpty(baseUrl) && Uri.TryCreate(url, UriKind.Absolute, out Uri uri))
                url = baseUrl.TrimEnd('/') + uri.PathAndQuery;
            request = Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await client.GetAsync(url))
                    {
                        data = await response.Content.ReadAsByteArrayAsync();
                        if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e) { failure = e.Message; }
                done = true;
            });
        }

        /// <summary>
        /// Whether the download has ended, waiting for it at most the given real time: a frame lasts
        /// as long as in a running game while a coroutine waits on a download.
        /// </summary>
        internal bool WaitDone(float seconds)
        {
            if (!done && request != null) request.Wait(TimeSpan.FromSeconds(seconds));
            return done;
        }
        public string error { get { return done ? failure : null; } }
        public byte[] bytes { get { return done ? data : null; } }
        public string text { get { return done && data != null ? Encoding.UTF8.GetString(data) : ""; } }
        public Texture2D texture { get { return done && data != null && failure == null ? (Texture2D)Engine.Blank(typeof(Texture2D), url) : null; } }

        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }
}
