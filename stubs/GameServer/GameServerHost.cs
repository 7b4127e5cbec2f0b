// Stand-in for the game's web API server: login and the daily-challenge activity endpoints, served in-process on 127.0.0.1 with HttpListener, state in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;

namespace GameServer
{
    /// <summary>
    /// GET {base}login?[uid=N&amp;]deviceId=..&amp;gameid=..&amp;channelid=.. answers {"state":"ok","uid":N,"version":V}
    /// (a new uid when none is sent); activity/query, activity/saveLevel (uid, levelId) and
    /// activity/sendGift (uid, boxIndex, pieceNum) answer {"state":"ok",...}.
    /// </summary>
    public static class GameServerHost
    {
        private static HttpListener listener;
        private static int lastUid;

        /// <summary>The version login reports; by default the one a new save holds, so no update alert shows.</summary>
        public static string Version = "1.1.0";
        /// <summary>Level ids saved per uid through activity/saveLevel.</summary>
        public static readonly Dictionary<string, List<string>> SavedLevels = new Dictionary<string, List<string>>();
        /// <summary>"boxIndex,pieceNum" per uid, sent through activity/sendGift.</summary>
        public static readonly Dictionary<string, List<string>> Gifts = new Dictionary<string, List<string>>();

        /// <summary>Starts a fresh server (empty state) on the port, or on a free one for 0, and returns its base URL ending in "/".</summary>
        public static string Start(int port = 0)
        {
            Stop();
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            lock (SavedLevels)
            {
                SavedLevels.Clear();
                Gifts.Clear();
                lastUid = new Random().Next(100000, 900000);
            }
            string url = "http://127.0.0.1:" + port + "/";
            listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            HttpListener current = listener;
            current.BeginGetContext(ar => Serve(current, ar), null);
            return url;
        }

        public static void Stop()
        {
            if (listener == null) return;
            listener.Close();
            listener = null;
        }

        private static void Serve(HttpListener l, IAsyncResult ar)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = l.EndGetContext(ar);
                l.BeginGetContext(next => Serve(l, next), null);
            }
            catch (Exception)
            {
                return; // stopped
            }
            try
            {
                Dictionary<string, object> answer = Answer(ctx.Request.Url.AbsolutePath.Trim('/'), ctx.Request.QueryString);
                byte[] body = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer ?? new Dictionary<string, object> { { "state", "error" } }));
                ctx.Response.StatusCode = answer == null ? 404 : 200;
                ctx.Response.ContentType = "application/json";
                ctx.Response.ContentLength64 = body.Length;
                ctx.Response.OutputStream.Write(body, 0, body.Length);
                ctx.Response.Close();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: " + e.Message);
                ctx.Response.Abort();
            }
        }

        private static Dictionary<string, object> Answer(string path, NameValueCollection q)
        {
            string uid = q["uid"];
            Dictionary<string, object> answer = new Dictionary<string, object> { { "state", "ok" } };
            lock (SavedLevels)
            {
                switch (path)
                {
                    case "login":
                        int n;
                        answer["uid"] = string.IsNullOrEmpty(uid) ? ++lastUid : int.TryParse(uid, out n) ? n : (object)uid;
                        answer["version"] = Version;
                        break;
                    case "activity/query":
                        answer["levels"] = uid != null && SavedLevels.ContainsKey(uid) ? new List<string>(SavedLevels[uid]) : new List<string>();
                        break;
                    case "activity/saveLevel":
                        Add(SavedLevels, uid, q["levelId"]);
                        break;
                    case "activity/sendGift":
                        Add(Gifts, uid, q["boxIndex"] + "," + q["pieceNum"]);
                        break;
                    default:
                        return null;
                }
                return answer;
            }
        }

        private static void Add(Dictionary<string, List<string>> map, string uid, string value)
        {
            string key = uid ?? "";
            if (!map.ContainsKey(key)) map[key] = new List<string>();
            map[key].Add(value);
        }
    }
}
