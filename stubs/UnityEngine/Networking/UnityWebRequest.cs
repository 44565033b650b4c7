// Stand-in for the Unity engine's UnityWebRequest family: requests to loopback go through System.Net.Http for real; a request to any other host
// goes to the host's loopback server (Server) keeping its path and query, as the device's name service would send it there, or without one fails at
// once as an unreachable host does.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class CertificateHandler : IDisposable
    {
        protected internal virtual bool ValidateCertificate(byte[] certificateData) { return false; }
        public void Dispose() { }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] m_Data;
        public byte[] data { get { return m_Data; } }
        public string text { get { return m_Data == null ? null : System.Text.Encoding.UTF8.GetString(m_Data); } }
        internal virtual void Received() { }
        public void Dispose() { }
    }

    public class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        public Texture2D texture { get; private set; }
        internal override void Received() { texture = new Texture2D(2, 2); texture.LoadImage(m_Data); }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) { return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerTexture() }; }
    }

    public class UnityWebRequest : IDisposable
    {
        private Dictionary<string, string> m_ResponseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        // The loopback server that the game's other hosts resolve to; null: they are unreachable.
        public static string Server { get; set; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() }; }

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public CertificateHandler certificateHandler { get; set; }
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return responseCode >= 400; } }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public ulong downloadedBytes { get; private set; }

        public string GetResponseHeader(string name) { string v; return m_ResponseHeaders.TryGetValue(name, out v) ? v : null; }

        /// <summary>
        /// The request runs to its end inside this call, so isDone, responseCode and the handler's
        /// data are set before the operation is returned; in Unity the request runs asynchronously
        /// and isDone turns true in a later frame.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && !IsLoopback(uri) && Server != null && Application.internetReachability != NetworkReachability.NotReachable)
            {
                uri = new Uri(new Uri(Server), uri.PathAndQuery);
            }
            if (uri == null || !IsLoopback(uri)) Fail("Cannot resolve destination host");
            else
            {
                try { Send(uri); }
                catch (Exception e) { Fail(e.GetBaseException().Message); }
            }
            isDone = true;
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation { webRequest = this };
            op.Complete();
            return op;
        }

        private static bool IsLoopback(Uri uri)
        {
            IPAddress ip;
            return uri.IsLoopback || (IPAddress.TryParse(uri.Host.Trim('[', ']'), out ip) && IPAddress.IsLoopback(ip));
        }

        private void Send(Uri uri)
        {
            // Redirects are not followed here, so a 3xx response comes back as it is; Unity
            // follows redirects by default.
            HttpClientHandler handler = new HttpClientHandler { AllowAutoRedirect = false, UseProxy = false };
            if (certificateHandler != null) handler.ServerCertificateCustomValidationCallback = (m, cert, chain, errors) => certificateHandler.ValidateCertificate(cert.GetRawCertData());
            using (HttpClient client = new HttpClient(handler))
            {
                // A timeout of zero or less leaves HttpClient's own 100-second limit in place,
                // whereas in Unity a timeout of zero means no timeout.
                if (timeout > 0) client.Timeout = TimeSpan.FromSeconds(timeout);
                using (HttpResponseMessage response = client.Send(new HttpRequestMessage(new HttpMethod(method), uri)))
                {
                    responseCode = (long)response.StatusCode;
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Headers) m_ResponseHeaders[h.Key] = string.Join(", ", h.Value);
                    foreach (KeyValuePair<string, IEnumerable<string>> h in response.Content.Headers) m_ResponseHeaders[h.Key] = string.Join(", ", h.Value);
                    byte[] body = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                    downloadedBytes = (ulong)body.Length;
                    if (isHttpError) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                    if (downloadHandler != null) { downloadHandler.m_Data = body; downloadHandler.Received(); }
                }
            }
        }

        private void Fail(string message)
        {
            isNetworkError = true;
            error = message;
            responseCode = 0;
        }

        public void Dispose() { }
    }
}
