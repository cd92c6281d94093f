// Stand-in for the game's server: a plain local HTTP server on 127.0.0.1 that answers what the game's own
// code sends (reg, gateway login/gameInit/syncData/batchRecordEventLog, update). Not a rebuild; state in memory:
// the archives and the tokens it issued (a token from before a restart answers errCode 110, expired). With a
// DataFile, the archives and the next uid are also kept in that file across starts (tokens are not).
// Each request is logged to standard error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    public class GameServer
    {
        private readonly Dictionary<string, JToken> archives = new Dictionary<string, JToken>();
        private readonly Dictionary<string, string> tokens = new Dictionary<string, string>();
        private HttpListener listener;
        private long nextUid = 100001;

        public string Url { get; private set; }

        // Where the archives and the next uid are kept across starts: read at Start, written on each change; null
        // keeps them in memory only.
        public string DataFile { get; set; }

        // The version the server offers; a client sending an older one is told to update (code 4, forced).
        public string Version { get; set; } = UnityEngine.Application.version;

        public string Start()
        {
            if (DataFile != null && File.Exists(DataFile))
            {
                JObject saved = JObject.Parse(File.ReadAllText(DataFile));
                nextUid = (long)saved["nextUid"];
                foreach (JProperty player in ((JObject)saved["archives"]).Properties())
                {
                    archives[player.Name] = player.Value;
                }
            }
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            listener = new HttpListener();
            listener.Prefixes.Add(Url);
            listener.Start();
            HttpListener running = listener;
            new Thread(() => Serve(running)) { IsBackground = true }.Start();
            return Url;
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve(HttpListener running)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = running.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string reply;
                try
                {
                    reply = Answer(context.Request);
                    context.Response.StatusCode = reply == null ? 404 : 200;
                }
                catch (Exception)
                {
                    reply = null;
                    context.Response.StatusCode = 500;
                }
                byte[] bytes = Encoding.UTF8.GetBytes(reply ?? "");
                context.Response.ContentType = "application/json";
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private string Answer(HttpListenerRequest request)
        {
            string path = request.Url.AbsolutePath;
            if (!path.EndsWith("/gateway"))
            {
                Console.Error.WriteLine("GameServer: " + request.HttpMethod + " " + request.RawUrl);
            }
            if (path.EndsWith("/reg"))
            {
                string issued = (nextUid++).ToString();
                Save();
                return new JObject { ["uid"] = issued }.ToString(Formatting.None);
            }
            if (path.EndsWith("/update"))
            {
                if (!Newer(Version, Query(request.RawUrl, "v")))
                {
                    return new JObject { ["code"] = (int)VersionUpdate.UpdateCode.NO_UPDATE }.ToString(Formatting.None);
                }
                return new JObject { ["code"] = (int)VersionUpdate.UpdateCode.FORCE_UPDATE, ["downloadUrl"] = Url + "loveblast/download?v=" + Version }.ToString(Formatting.None);
            }
            if (!path.EndsWith("/gateway"))
            {
                return null;
            }
            string uid = Query(request.RawUrl, "uid");
            JObject envelope = JObject.Parse(new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd());
            JToken body = envelope["body"];
            string method = (string)body["method"];
            Console.Error.WriteLine("GameServer: " + request.HttpMethod + " " + request.RawUrl + " " + method);
            var header = new JObject { ["errCode"] = 0 };
            var answer = new JObject { ["retCode"] = 200 };
            JToken archive;
            archives.TryGetValue(uid, out archive);
            string token = (string)envelope["header"]["uk"] ?? "";
            string owner;
            if (method != "login" && !(tokens.TryGetValue(token, out owner) && owner == uid))
            {
                // Not issued by this server to that uid (or issued before it restarted): expired, log in again.
                header["errCode"] = 110;
                return new JObject { ["header"] = header, ["body"] = new JObject() }.ToString(Formatting.None);
            }
            switch (method)
            {
                case "login":
                    token = Guid.NewGuid().ToString("N");
                    tokens[token] = uid;
                    header["st"] = 1;
                    header["uk"] = token;
                    answer["level"] = archive == null ? 0 : (int)archive["user"]["level"];
                    answer["openid"] = "";
                    answer["interstitialAd"] = false;
                    answer["interstitialAdRate"] = 3;
                    answer["newbieLevel"] = 7;
                    answer["energyFree"] = false;
                    break;
                case "syncData":
                    archives[uid] = body["gameArchive"];
                    Save();
                    break;
                case "gameInit":
                    answer["gameArchive"] = archive;
                    break;
                case "batchRecordEventLog":
                    break;
                default:
                    header["errCode"] = 1;
                    answer = new JObject();
                    break;
            }
            return new JObject { ["header"] = header, ["body"] = answer }.ToString(Formatting.None);
        }

        // Stand-in only, for the tests: the archive last pushed for that uid, or null.
        public JToken Archive(string uid)
        {
            JToken archive;
            archives.TryGetValue(uid, out archive);
            return archive;
        }

        private void Save()
        {
            if (DataFile != null)
            {
                var saved = new JObject { ["nextUid"] = nextUid, ["archives"] = JObject.FromObject(archives) };
                File.WriteAllText(DataFile, saved.ToString());
            }
        }

        // Whether the dotted version is above the other one, number by number (a missing number is 0).
        private static bool Newer(string version, string than)
        {
            int[] a = Array.ConvertAll(version.Split('.'), int.Parse);
            int[] b = Array.ConvertAll(than.Split('.'), int.Parse);
            for (int i = 0; i < Math.Max(a.Length, b.Length); i++)
            {
                int x = i < a.Length ? a[i] : 0;
                int y = i < b.Length ? b[i] : 0;
                if (x != y)
                {
                    return x > y;
                }
            }
            return false;
        }

        // The query is taken raw: the game does not URL-encode it, so '+' stays '+'.
        private static string Query(string rawUrl, string key)
        {
            string query = rawUrl.Substring(rawUrl.IndexOf('?') + 1);
            foreach (string pair in query.Split('&'))
            {
                if (pair.StartsWith(key + "="))
                {
                    return pair.Substring(key.Length + 1);
                }
            }
            return "";
        }
    }
}
