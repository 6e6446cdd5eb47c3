// Stand-in of Unity's WWW and WWWForm: a real HTTP request through HttpClient, finished when the WWW is
// made. The GAME_SERVER setting (e.g. http://127.0.0.1:8080) replaces the scheme and host of every URL;
// unset, a request fails the way a phone offline does (empty text, error set).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value ?? "")); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public static string Server = Environment.GetEnvironmentVariable("GAME_SERVER");
        public static readonly List<string> Requests = new List<string>();

        public string url { get; private set; }
        public string text { get; private set; } = "";
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        /// <summary>
        /// isDone is always true in this stub because the constructor blocks until the request
        /// ends, unlike Unity's WWW, which downloads asynchronously and reports false until then.
        /// </summary>
        public bool isDone { get { return true; } }
        public override bool keepWaiting { get { return false; } }

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            Requests.Add(url);
            string target = Redirect(url);
            if (target == null)
            {
                error = "Cannot resolve destination host";
                return;
            }
            try
            {
                HttpResponseMessage response = form == null
                    ? client.GetAsync(target).Result
                    : client.PostAsync(target, new FormUrlEncodedContent(form.fields)).Result;
                bytes = response.Content.ReadAsByteArrayAsync().Result;
                text = Encoding.UTF8.GetString(bytes);
                if (!response.IsSuccessStatusCode) error = (int)response.StatusCode + " " + response.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
                text = "";
            }
        }

        private static string Redirect(string url)
        {
            if (string.IsNullOrEmpty(Server)) return null;
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri)) return Server.TrimEnd('/') + "/" + url.TrimStart('/');
            return Server.TrimEnd('/') + uri.PathAndQuery;
        }

        /// <summary>
        /// Dispose does nothing in this stub, unlike Unity's WWW, which aborts a running download
        /// and frees its resources.
        /// </summary>
        public void Dispose() { }
    }
}
