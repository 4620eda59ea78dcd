// Part of the Unity stand-in: WWW and UnityWebRequest over HttpClient (file:// read from disk); a coroutine that yields one waits until it is done.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    static class Http
    {
        internal static readonly HttpClient Client = new HttpClient();

        // Runs the request; the result is (body, error, HTTP status) with error null on success.
        internal static async Task<(byte[], string, long)> Send(HttpMethod method, string url, byte[] body, Dictionary<string, string> headers = null)
        {
            try
            {
                if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = new Uri(url).LocalPath;
                    return File.Exists(path) ? (File.ReadAllBytes(path), null, 0L) : (new byte[0], "Couldn't open file " + path, 0L);
                }
                using (var req = new HttpRequestMessage(method, url))
                {
                    if (body != null) req.Content = new ByteArrayContent(body);
                    if (headers != null)
                        foreach (KeyValuePair<string, string> h in headers)
                            if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    using (HttpResponseMessage res = await Client.SendAsync(req).ConfigureAwait(false))
                    {
                        byte[] data = await res.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        string error = res.IsSuccessStatusCode ? null : (int)res.StatusCode + " " + res.ReasonPhrase;
                        return (data, error, (long)res.StatusCode);
                    }
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is IOException || e is UriFormatException || e is InvalidOperationException)
            {
                return (new byte[0], e.Message, 0L);
            }
        }
    }

    public struct NetworkPlayer
    {
        public string ipAddress
        {
            get
            {
                foreach (System.Net.NetworkInformation.NetworkInterface n in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
                    if (n.OperationalStatus == System.Net.NetworkInformation.OperationalStatus.Up && n.NetworkInterfaceType != System.Net.NetworkInformation.NetworkInterfaceType.Loopback)
                        foreach (System.Net.NetworkInformation.UnicastIPAddressInformation a in n.GetIPProperties().UnicastAddresses)
                            if (a.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork) return a.Address.ToString();
                return "127.0.0.1";
            }
        }
    }

    public static class Network
    {
        public static NetworkPlayer player { get { return new NetworkPlayer(); } }
    }

    public sealed class WWW : YieldInstruction, IDisposable
    {
        readonly Task<(byte[], string, long)> m_Task;
        public WWW(string url) : this(url, null) { }
        public WWW(string url, byte[] postData) : this(url, postData, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            m_Task = Http.Send(postData == null ? HttpMethod.Get : HttpMethod.Post, url, postData, headers);
        }
        public string url { get; private set; }
        public bool isDone { get { return m_Task.IsCompleted; } }
        /// <summary>
        /// Progress jumps from 0 to 1 when the request finishes, with no values in between, unlike
        /// Unity, which reports the share downloaded so far.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public string error { get { return isDone ? m_Task.Result.Item2 : null; } }
        public byte[] bytes { get { return isDone ? m_Task.Result.Item1 : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Texture2D texture { get { var t = new Texture2D(2, 2); t.LoadImage(bytes); return t; } }
        internal override bool KeepWaiting { get { return !isDone; } }
        /// <summary>
        /// Dispose does nothing in this stub, so the request runs to its end; in Unity disposing a
        /// WWW aborts it and frees its resources.
        /// </summary>
        public void Dispose() { }
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        Task<(byte[], string, long)> m_Task;
        readonly HttpMethod m_Method;
        readonly byte[] m_Body;

        internal UnityWebRequest(string url, HttpMethod method, byte[] body) { this.url = url; m_Method = method; m_Body = body; }
        public static UnityWebRequest Put(string uri, byte[] bodyData) { return new UnityWebRequest(uri, HttpMethod.Put, bodyData); }

        public string url { get; set; }
        public bool isDone { get { return m_Task != null && m_Task.IsCompleted; } }
        public string error { get { return isDone ? m_Task.Result.Item2 : null; } }
        public bool isError { get { return error != null; } }
        public long responseCode { get { return isDone ? m_Task.Result.Item3 : 0; } }

        public AsyncOperation Send()
        {
            if (m_Task == null) m_Task = Http.Send(m_Method, url, m_Body);
            return new AsyncOperation { m_Poll = () => isDone };
        }
        /// <summary>
        /// Dispose is empty here, so a sent request is not aborted, unlike Unity, where disposing a
        /// UnityWebRequest aborts it and releases its native resources.
        /// </summary>
        public void Dispose() { }
    }
}

namespace UnityEngine.Experimental.Networking
{
    public class UnityWebRequest : UnityEngine.Networking.UnityWebRequest
    {
        UnityWebRequest() : base(null, null, null) { }
    }
}
