// Stand-in plumbing shared by GameServer and LogServer: a loopback HTTP server that takes Unity WWW form posts to "<any path>?action=NAME" and answers JSON.
namespace Servers
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Net;
    using System.Net.Sockets;
    using System.Text;
    using System.Text.Json;
    using System.Threading.Tasks;

    public abstract class FormServer : IDisposable
    {
        HttpListener listener;
        /// <summary>Held while Handle runs; requests are served one at a time.</summary>
        protected readonly object Sync = new object();
        /// <summary>"http://127.0.0.1:PORT/" once started. Any path is accepted (the clients keep their own).</summary>
        public string BaseUrl { get; private set; }
        public int Port { get; private set; }

        /// <summary>A client's address moved onto this server (started if need be): its path kept.</summary>
        public string AddressFor(string clientUrl) => Start() + new Uri(clientUrl).AbsolutePath.Substring(1);

        /// <summary>Starts on the given port, or on a free one when port is 0; returns BaseUrl.</summary>
        public string Start(int port = 0)
        {
            if (listener != null) return BaseUrl;
            for (int tries = 0; ; tries++)
            {
                int p = port;
                if (p == 0) { var probe = new TcpListener(IPAddress.Loopback, 0); probe.Start(); p = ((IPEndPoint)probe.LocalEndpoint).Port; probe.Stop(); }
                var l = new HttpListener();
                l.Prefixes.Add("http://127.0.0.1:" + p + "/");
                try { l.Start(); listener = l; Port = p; break; }
                catch (HttpListenerException) when (port == 0 && tries < 5) { l.Close(); }
            }
            BaseUrl = "http://127.0.0.1:" + Port + "/";
            Task.Run(Loop);
            return BaseUrl;
        }

        public void Stop()
        {
            var l = listener;
            listener = null;
            if (l == null) return;
            try { l.Stop(); l.Close(); } catch (ObjectDisposedException) { }
        }

        public void Dispose() => Stop();

        /// <summary>Returns the reply object (serialized as JSON), or null for an unknown action (HTTP 404).</summary>
        protected abstract object Handle(string action, Dictionary<string, string> fields);

        async Task Loop()
        {
            var l = listener;
            while (l != null && l.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = await l.GetContextAsync(); } catch (Exception) { return; }
                try { Serve(ctx); }
                catch (Exception e) { try { Write(ctx.Response, 500, new { status = 0, error = e.Message }); } catch (Exception) { } }
            }
        }

        void Serve(HttpListenerContext ctx)
        {
            string body;
            using (var r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) body = r.ReadToEnd();
            var fields = ParseForm(ctx.Request.Url.Query.TrimStart('?'));
            fields.TryGetValue("action", out string action);
            fields.Remove("action");
            foreach (var kv in ParseForm(body)) fields[kv.Key] = kv.Value;
            object reply;
            lock (Sync) reply = Handle(action ?? "", fields);
            Write(ctx.Response, reply == null ? 404 : 200, reply ?? new { status = 0, error = "unknown action '" + action + "'" });
        }

        static void Write(HttpListenerResponse res, int code, object reply)
        {
            byte[] bytes = JsonSerializer.SerializeToUtf8Bytes(reply);
            res.StatusCode = code;
            res.ContentType = "application/json; charset=utf-8";
            res.ContentLength64 = bytes.Length;
            res.OutputStream.Write(bytes, 0, bytes.Length);
            res.Close();
        }

        /// <summary>Decodes "a=1&amp;b=x+y" (application/x-www-form-urlencoded); later duplicates win.</summary>
        public static Dictionary<string, string> ParseForm(string text)
        {
            var d = new Dictionary<string, string>();
            foreach (string pair in (text ?? "").Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                int eq = pair.IndexOf('=');
                string k = eq < 0 ? pair : pair.Substring(0, eq), v = eq < 0 ? "" : pair.Substring(eq + 1);
                d[WebUtility.UrlDecode(k)] = WebUtility.UrlDecode(v);
            }
            return d;
        }
    }
}
