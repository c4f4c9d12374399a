// Stand-in for the online translation service that SoltaRix's BaiduTranslateSvc.Translate calls
// (its address is the Key_TranslateUrl setting; the real service is never called here). A small
// HTTP server on 127.0.0.1 that checks a request the way the program signs it (MD5 of app id,
// query, salt and key) and answers in the service's JSON shape, translating the query word by word
// from the small word table below; an unknown word stays as it is.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;

namespace Stubs.TranslateService
{
    public class TranslateServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string appId;
        private readonly string secretKey;

        /// <summary>
        /// Starts the server for requests signed with appId and secretKey.
        /// </summary>
        public TranslateServer(string appId, string secretKey)
        {
            this.appId = appId;
            this.secretKey = secretKey;
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/api/trans/vip/translate?";
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// The address to give the program as the service's (it ends in "?").
        /// </summary>
        public string Url { get; private set; }

        public void Dispose()
        {
            listener.Close();
        }

        /// <summary>
        /// The word table: "from|to|word" and its translation.
        /// </summary>
        private static readonly Dictionary<string, string> Words = new Dictionary<string, string>
        {
            { "en|zh|hello", "你好" }, { "en|zh|world", "世界" }, { "en|zh|apple", "苹果" }, { "en|zh|book", "书" },
            { "en|zh|good", "好" }, { "en|zh|morning", "早上" }, { "zh|en|你好", "hello" }, { "zh|en|世界", "world" },
            { "en|fra|hello", "bonjour" }, { "en|fra|book", "livre" }
        };

        private void Serve()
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
                byte[] body = Encoding.UTF8.GetBytes(Answer(context.Request.RawUrl));
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        private string Answer(string rawUrl)
        {
            Dictionary<string, string> query = new Dictionary<string, string>();
            int mark = rawUrl.IndexOf('?');
            foreach (string pair in (mark < 0 ? string.Empty : rawUrl.Substring(mark + 1)).Split('&'))
            {
                int equals = pair.IndexOf('=');
                if (equals > 0)
                    query[pair.Substring(0, equals)] = WebUtility.UrlDecode(pair.Substring(equals + 1));
            }
            string q = Value(query, "q"), from = Value(query, "from"), to = Value(query, "to");
            if (Value(query, "appid") != appId || Value(query, "sign") != Md5(appId + q + Value(query, "salt") + secretKey))
                return "{\"error_code\":\"54001\",\"error_msg\":\"Invalid Sign\"}";
            string dst = string.Join(" ", q.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(w =>
            {
                string translation;
                return Words.TryGetValue(from + "|" + to + "|" + w.ToLowerInvariant(), out translation) ? translation : w;
            }));
            return "{\"from\":" + Json(from) + ",\"to\":" + Json(to) + ",\"trans_result\":[{\"src\":" + Json(q) + ",\"dst\":" + Json(dst) + "}]}";
        }

        private static string Value(Dictionary<string, string> query, string key)
        {
            string value;
            return query.TryGetValue(key, out value) ? value : string.Empty;
        }

        private static string Md5(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(Encoding.UTF8.GetBytes(text)).Select(b => b.ToString("x2")));
            }
        }

        /// <summary>
        /// A JSON string, non-ASCII characters escaped as the service sends them.
        /// </summary>
        private static string Json(string text)
        {
            StringBuilder sb = new StringBuilder("\"");
            foreach (char c in text)
            {
                if (c == '"' || c == '\\')
                    sb.Append('\\').Append(c);
                else if (c < 0x20 || c > 0x7e)
                    sb.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    sb.Append(c);
            }
            return sb.Append('"').ToString();
        }
    }
}
