// Stand-in for the licence server: an HTTP server on 127.0.0.1 that refuses every request with
// {"result":1103} (SUBSCRIBE_EXPIRE). It reads the url-encoded form the launcher posts, prints one
// line per request (method, path, form) and keeps the requests for tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Web;

public class LicenseServer
{
    public class Request
    {
        public string Method, Path;
        public Dictionary<string, string> Form = new Dictionary<string, string>();
    }

    readonly HttpListener listener = new HttpListener();
    readonly List<Request> requests = new List<Request>();

    public Request[] Requests { get { lock (requests) return requests.ToArray(); } }

    public void Start(int port)
    {
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
    }

    public void Stop() => listener.Close();

    void Serve()
    {
        while (listener.IsListening)
            try { Reply(listener.GetContext()); }
            catch (Exception) { } // closed by Stop, also in the middle of a reply
    }

    void Reply(HttpListenerContext ctx)
    {
        var request = new Request { Method = ctx.Request.HttpMethod, Path = ctx.Request.Url.AbsolutePath };
        using (var reader = new StreamReader(ctx.Request.InputStream, Encoding.UTF8))
        {
            var form = HttpUtility.ParseQueryString(reader.ReadToEnd());
            foreach (string key in form.AllKeys.Where(k => k != null)) request.Form[key] = form[key];
        }
        lock (requests) requests.Add(request);
        Console.WriteLine("{0} {1} {2}", request.Method, request.Path, string.Join("&", request.Form.Select(p => p.Key + "=" + p.Value)));
        byte[] reply = Encoding.UTF8.GetBytes("{\"result\":1103}");
        ctx.Response.ContentType = "application/json";
        ctx.Response.ContentLength64 = reply.Length;
        ctx.Response.OutputStream.Write(reply, 0, reply.Length);
        ctx.Response.Close();
    }
}
