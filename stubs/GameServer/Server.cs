// Stands in for the game's server: the POST routes under /api that NetworkManager and StarDataManager call.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace GameServer
{
    public class Server
    {
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
        private static readonly string[] Routes = { "game/login", "game/stage/clear", "game/quit", "game/prog/detail/save", "game/get/prog/detail" };

        private readonly ConcurrentDictionary<(string, string), string> _records = new ConcurrentDictionary<(string, string), string>();
        private readonly ConcurrentQueue<string> _received = new ConcurrentQueue<string>();
        private HttpListener _listener;

        // "route uuid" for every request that arrived, in order.
        public IReadOnlyList<string> Received => _received.ToArray();

        public void Start(int port)
        {
            _listener = new HttpListener();
            _listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            _listener.Start();
            HttpListener listener = _listener;
            new Thread(() => Loop(listener)) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener?.Close();
            _listener = null;
        }

        private void Loop(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(_ => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            NameValueCollection form = HttpUtility.ParseQueryString(body);
            string path = context.Request.Url.AbsolutePath.Trim('/');
            string route = path.StartsWith("api/") ? path.Substring(4) : path;
            string uuid = form["uuid"];
            _received.Enqueue(route + " " + uuid);

            object reply;
            int status = 200;
            if (context.Request.HttpMethod != "POST" || !path.StartsWith("api/") || Array.IndexOf(Routes, route) < 0)
            {
                status = 404;
                reply = new { code = 0, error = "unknown route" };
            }
            else if (string.IsNullOrEmpty(uuid))
            {
                reply = new { code = 0, error = "missing uuid" };
            }
            else
            {
                reply = Answer(route, uuid, form);
            }

            byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(reply, JsonOptions));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private object Answer(string route, string uuid, NameValueCollection form)
        {
            var key = (uuid, form["gameId"] ?? "");
            switch (route)
            {
                case "game/login":
                    return new { code = 1, data = new { uuid } };
                case "game/prog/detail/save":
                    _records[key] = form["starData"] ?? "";
                    return new { code = 1 };
                case "game/get/prog/detail":
                    if (_records.TryGetValue(key, out string starData))
                    {
                        return new { code = 1, data = new { progDetailContent = starData } };
                    }
                    return new { code = 0, error = "no record" };
                default:
                    return new { code = 1 };
            }
        }
    }
}
