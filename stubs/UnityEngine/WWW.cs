// Stand-in for the Unity engine's WWW and WWWForm (UnityEngine namespace): real HTTP over
// System.Net.Http on a background task (the proxy setting http_proxy is honoured), polled by the
// scripts on the main loop; file:// URLs are read from disk.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<string> fields = new List<string>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(Uri.EscapeDataString(fieldName) + "=" + Uri.EscapeDataString(value));
        }

        public byte[] data { get { return Encoding.ASCII.GetBytes(string.Join("&", fields)); } }

        public Hashtable headers
        {
            get
            {
                Hashtable table = new Hashtable();
                table["Content-Type"] = "application/x-www-form-urlencoded";
                return table;
            }
        }
    }

    public class WWW
    {
        static readonly Dictionary<string, HttpClient> clients = new Dictionary<string, HttpClient>();
        readonly Task task;
        byte[] body;
        string failure;

        public WWW(string url) : this(url, null, null) { }

        /// <summary>With data, a POST carrying the data and headers; else a GET.</summary>
        public WWW(string url, byte[] postData, Hashtable headers)
        {
            this.url = url;
            task = Task.Run(() => Fetch(url, postData, headers));
        }

        public string url { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }
        public string error { get { return isDone ? failure : null; } }
        public byte[] bytes { get { return isDone && body != null ? body : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        /// <summary>
        /// The texture wraps the downloaded bytes undecoded and has no pixels, unlike Unity, which
        /// decodes PNG or JPEG data into the texture's pixels.
        /// </summary>
        public Texture2D texture { get { return new Texture2D { name = System.IO.Path.GetFileName(url), data = bytes }; } }

        static HttpClient Client()
        {
            string proxy = Environment.GetEnvironmentVariable("http_proxy") ?? string.Empty;
            lock (clients)
            {
                HttpClient client;
                if (!clients.TryGetValue(proxy, out client))
                {
                    HttpClientHandler handler = new HttpClientHandler { UseProxy = proxy != string.Empty };
                    if (proxy != string.Empty)
                        handler.Proxy = new WebProxy(proxy);
                    client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(30) };
                    clients[proxy] = client;
                }
                return client;
            }
        }

        async Task Fetch(string address, byte[] postData, Hashtable headers)
        {
            try
            {
                if (address.StartsWith("file://"))
                {
                    body = File.ReadAllBytes(address.Substring("file://".Length));
                    return;
                }
                HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, address);
                if (postData != null)
                {
                    request.Content = new ByteArrayContent(postData);
                    foreach (DictionaryEntry header in headers ?? new Hashtable())
                        if (!request.Headers.TryAddWithoutValidation((string)header.Key, (string)header.Value))
                            request.Content.Headers.TryAddWithoutValidation((string)header.Key, (string)header.Value);
                }
                using (HttpResponseMessage response = await Client().SendAsync(request))
                {
                    body = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                failure = e.GetBaseException().Message;
            }
        }
    }
}
