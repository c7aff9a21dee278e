// Stand-in for Unity's web requests (UnityEngine.Networking: UnityWebRequest, download handlers; WWWForm):
// real HTTP for http URLs on a background task, file:// URLs read from disk, and https URLs served from
// Engine.WebRoot/HOST/PATH (a host without a folder there is unreachable; no network is touched).
// Errors read code first, as the launcher parses them: "404 Not Found", "Cannot resolve destination host", ...
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine.Networking;

namespace UnityEngine
{
    /// <summary>
    /// Requests run on a thread-pool task that first picks the body source by URL scheme:
    /// HttpClient for http, and disk for https and file. It then copies the body in 80 KB chunks
    /// into the download handler's stream, counting received bytes for downloadProgress. isDone is
    /// set in a finally block, only after the handler has been closed and any error recorded.
    /// </summary>
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => m_Fields.Add(new KeyValuePair<string, string>(fieldName, value));
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequest m_Request;
        public override bool isDone => m_Request.isDone;
        public override float progress => isDone ? 1f : m_Request.downloadProgress;
    }

    public class DownloadHandler : IDisposable
    {
        byte[] m_Data;
        public byte[] data => m_Data;
        public string text => m_Data == null ? null : Encoding.UTF8.GetString(m_Data);
        internal virtual Stream Open() => new MemoryStream();
        internal virtual void Close(Stream body, bool ok) => m_Data = ((MemoryStream)body).ToArray();
        public virtual void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>Writes the body straight to the file (folders made as needed).</summary>
    public sealed class DownloadHandlerFile : DownloadHandler
    {
        readonly string m_Path;
        public bool removeFileOnAbort;
        public DownloadHandlerFile(string path) { m_Path = path; }
        internal override Stream Open()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(m_Path)));
            return File.Create(m_Path);
        }
        internal override void Close(Stream body, bool ok)
        {
            body.Dispose();
            if (!ok && removeFileOnAbort) File.Delete(m_Path);
        }
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient();
        readonly CancellationTokenSource m_Abort = new CancellationTokenSource();
        HttpContent m_Content;
        volatile bool m_Done;
        long m_Received, m_Length = -1;

        readonly string url, method;
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandlerBuffer();
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone => m_Done;
        public float downloadProgress => m_Done ? 1f : m_Length > 0 ? (float)Interlocked.Read(ref m_Received) / m_Length : 0f;

        UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET");
        public static UnityWebRequest Post(string uri, WWWForm formData) =>
            new UnityWebRequest(uri, "POST") { m_Content = new FormUrlEncodedContent(formData.m_Fields) };

        /// <summary>
        /// Every call starts another run of the same request; Unity throws
        /// InvalidOperationException when a request is sent twice.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            Task.Run(Run);
            return new UnityWebRequestAsyncOperation { m_Request = this };
        }

        async Task Run()
        {
            Stream body = null;
            bool ok = false;
            try
            {
                var uri = new Uri(url);
                if (uri.Scheme == Uri.UriSchemeHttp)
                {
                    var reply = await s_Client.SendAsync(new HttpRequestMessage(new HttpMethod(method), uri) { Content = m_Content },
                        HttpCompletionOption.ResponseHeadersRead, m_Abort.Token);
                    responseCode = (int)reply.StatusCode;
                    ok = reply.IsSuccessStatusCode;
                    if (!ok) error = $"{responseCode} {reply.ReasonPhrase}";
                    m_Length = reply.Content.Headers.ContentLength ?? -1;
                    body = await reply.Content.ReadAsStreamAsync();
                }
                else
                {
                    string file = uri.IsFile ? uri.LocalPath : null;
                    if (uri.Scheme == Uri.UriSchemeHttps)
                    {
                        var host = Engine.WebRoot == null ? null : Path.Combine(Engine.WebRoot, uri.Host);
                        if (host == null || !Directory.Exists(host)) { error = "Cannot resolve destination host"; return; }
                        file = Path.Combine(host, Uri.UnescapeDataString(uri.AbsolutePath.TrimStart('/')));
                        if (!File.Exists(file)) { responseCode = 404; error = "404 Not Found"; return; }
                    }
                    else if (file == null) { error = "Unsupported Protocol"; return; }
                    if (!File.Exists(file)) { error = "Cannot connect to destination host"; return; }
                    body = File.OpenRead(file);
                    m_Length = body.Length;
                    responseCode = 200;
                    ok = true;
                }
                using (body)
                {
                    var sink = downloadHandler?.Open() ?? Stream.Null;
                    var buffer = new byte[81920];
                    try
                    {
                        for (int n; (n = await body.ReadAsync(buffer, 0, buffer.Length, m_Abort.Token)) > 0;)
                        {
                            sink.Write(buffer, 0, n);
                            Interlocked.Add(ref m_Received, n);
                        }
                    }
                    catch { ok = false; throw; }
                    finally { downloadHandler?.Close(sink, ok); }
                }
            }
            catch (OperationCanceledException) { error = "Request aborted"; }
            catch (HttpRequestException ex) when (ex.InnerException is SocketException s && s.SocketErrorCode == SocketError.HostNotFound)
            { error = "Cannot resolve destination host"; }
            catch (Exception ex) { error ??= ex is HttpRequestException ? "Cannot connect to destination host" : ex.Message; }
            finally { m_Done = true; }
        }

        public void Dispose()
        {
            m_Abort.Cancel();
            downloadHandler?.Dispose();
        }
    }
}
