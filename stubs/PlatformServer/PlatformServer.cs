// Stand-in for the platform's servers that GalraLin talks to, a sign-in service and a game's
// server that are not rebuilt: the session WebSocket ([uri, {txNo}, body] frames answered with
// {status, desc, content}), the infodesk and open-API HTTP endpoints and the game-server WebSocket,
// all on one free port of 127.0.0.1. It keeps its players, tokens, coupons, scores, promotions and
// mail in memory and answers each request from them. Point the SDK at it with
// GalraLin.SDK.NZApplication.SetConfiguration(server.Configuration). Program.cs runs it as a program.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using WebSocketSharp.Server;

namespace Platform
{
    public sealed class PlatformServer : IDisposable
    {
        class Player
        {
            public string Id, IdpId, Zat;
            public long ZatExpiry;
            public JsonObject Profile = new JsonObject { ["customProperty"] = new JsonObject() };
            public JsonObject RankingProperty = new JsonObject();
        }

        class Refusal : Exception
        {
            public readonly int Status;
            public Refusal(int status, string desc) : base(desc) { Status = status; }
        }

        readonly HttpServer http;
        readonly string host;
        readonly object sync = new object();
        readonly Dictionary<string, Player> players = new Dictionary<string, Player>();
        readonly Dictionary<string, string> deviceTokens = new Dictionary<string, string>();
        readonly Dictionary<string, string> usedCoupons = new Dictionary<string, string>();
        readonly Dictionary<string, Dictionary<string, long>> scores = new Dictionary<string, Dictionary<string, long>>();
        readonly List<JsonObject> messages = new List<JsonObject>();
        long lastId;

        public readonly string AppId, AppSecret;
        public string LatestVersion = "1.0.0";
        public long ZatLifetimeMs = 60 * 60 * 1000;
        public long HeartbeatIntervalMs = 120 * 1000;
        public long SessionTimeoutMs = 10 * 1000;
        public int SeasonSeq = 1;
        /// <summary>A new player's home and look on the game server: the game data's first field and its first zone, its
        /// first character with that character's default parts.</summary>
        public int StartFieldId = 1, StartZoneId = 101;
        public JsonObject StartLook = new JsonObject
        {
            ["characterId"] = 100, ["hairSkinId"] = 10011, ["hairColorId"] = 10021, ["bodyColorId"] = 10041,
            ["faceSkinId"] = 10051, ["eyeColorId"] = 10001, ["clothSkinId"] = 10031,
        };
        public int MailboxSize = 100;
        public JsonArray Notices = new JsonArray();
        public JsonObject AppOption = new JsonObject();
        /// <summary>Promotion objects as the SDK reads them, each with "kind": starting, hidden or ending.</summary>
        public JsonArray Promotions = new JsonArray();
        public HashSet<string> Coupons = new HashSet<string>();
        /// <summary>Every request received: uri (game-server ones prefixed "game:") and body.</summary>
        public readonly ConcurrentQueue<KeyValuePair<string, JsonObject>> Received = new ConcurrentQueue<KeyValuePair<string, JsonObject>>();

        /// <summary>Listens on 127.0.0.1 at the port given; 0 takes a free one.</summary>
        public PlatformServer(string appId, string appSecret, int port = 0)
        {
            AppId = appId;
            AppSecret = appSecret;
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            host = "127.0.0.1:" + port;
            http = new HttpServer(IPAddress.Loopback, port);
            http.Log.Output = (data, file) => { };
            http.OnGet += OnGet;
            http.OnPost += OnPost;
            http.AddWebSocketService("/session", () => new SessionService(this));
            http.AddWebSocketService("/game", () => new GameService(this));
            http.Start();
        }

        /// <summary>Where it listens (what the start's ZENTEDEX_PLATFORM_URL names).</summary>
        public string Url
        {
            get { return "http://" + host; }
        }

        /// <summary>The SDK settings that point it here.</summary>
        public Dictionary<string, object> Configuration
        {
            get
            {
                return new Dictionary<string, object>
                {
                    { "sessionUrl", "ws://" + host + "/session" },
                    { "infodeskUrl", "http://" + host + "/v2/app" },
                    { "openApiUrl", "http://" + host + "/service" },
                };
            }
        }

        public void Dispose()
        {
            http.Stop();
        }

        /// <summary>Closes every session connection, as a server restart or a lost network would.</summary>
        public void DropSessions()
        {
            var sessions = http.WebSocketServices["/session"].Sessions;
            foreach (var id in sessions.IDs.ToList())
                sessions.CloseSession(id);
        }

        /// <summary>Puts a message into a player's mailbox and returns its id.</summary>
        public string Deliver(string receiverId, string title, string body)
        {
            lock (sync)
            {
                var id = (++lastId).ToString();
                messages.Add(new JsonObject
                {
                    ["messageId"] = id, ["receiverId"] = receiverId, ["senderId"] = "admin", ["title"] = title,
                    ["body"] = body, ["state"] = "unread", ["expiredTime"] = Now() + 7L * 24 * 3600 * 1000,
                });
                return id;
            }
        }

        public string PlayerIdOf(string deviceId)
        {
            lock (sync) return players.Values.Where(p => p.IdpId == deviceId).Select(p => p.Id).FirstOrDefault();
        }

        /// <summary>What players wrote through the game server (guest books, timeline articles and comments, loves of
        /// articles and comments) and their visits, newest last.</summary>
        internal readonly List<JsonObject> GuestBooks = new List<JsonObject>(), Articles = new List<JsonObject>(), Visits = new List<JsonObject>(),
            Comments = new List<JsonObject>(), Loves = new List<JsonObject>();
        readonly Dictionary<string, JsonObject> gameProfiles = new Dictionary<string, JsonObject>();

        /// <summary>A copy of the player's profile on the game server; a new player's is made first.</summary>
        internal JsonObject GameProfile(string playerId)
        {
            lock (sync)
            {
                JsonObject profile;
                if (!gameProfiles.TryGetValue(playerId, out profile))
                {
                    gameProfiles[playerId] = profile = (JsonObject)StartLook.DeepClone();
                    profile["playerId"] = playerId;
                    profile["nickname"] = playerId;
                    profile["level"] = 1;
                }
                return (JsonObject)profile.DeepClone();
            }
        }

        internal void SetProfile(string playerId, string key, string value)
        {
            GameProfile(playerId);
            lock (sync) gameProfiles[playerId][key] = value;
        }

        /// <summary>A player's visit to another's home, as the host's visitor history lists it.</summary>
        public void Visit(string visitorId, string hostId)
        {
            var visitor = GameProfile(visitorId);
            lock (sync)
                Visits.Add(new JsonObject
                {
                    ["hostId"] = hostId, ["playerId"] = visitorId, ["nickname"] = (string)visitor["nickname"], ["level"] = (int)visitor["level"],
                    ["profileUrl"] = (string)visitor["profileUrl"], ["visitTime"] = Now(),
                });
        }

        /// <summary>A timeline article a player writes (a user article of its text's hashtags, as the game server keeps
        /// one); returns its id.</summary>
        public string Article(string authorId, string content)
        {
            var author = GameProfile(authorId);
            return (string)KeepArticle(authorId, (string)author["nickname"], (int)author["level"], 0, content,
                new JsonObject { ["type"] = 0, ["tags"] = string.Join(",", GameService.HashTags(content)) })["articleId"];
        }

        /// <summary>Keeps a timeline article of a game feed (a user article is one of no feed type) under a new id; returns a copy.</summary>
        internal JsonObject KeepArticle(string authorId, string nickname, int? level, int? openLevel, string content, JsonObject gameFeed, string imageUrl = null)
        {
            return Keep(Articles, "articleId", new JsonObject
            {
                ["authorId"] = authorId, ["nickname"] = nickname, ["level"] = level, ["profileUrl"] = (string)GameProfile(authorId)["profileUrl"],
                ["type"] = "GAME_FEED", ["openLevel"] = openLevel, ["content"] = content, ["canLove"] = true, ["canComment"] = true, ["gameFeed"] = gameFeed,
                ["imageUrl"] = imageUrl,
            });
        }

        /// <summary>Keeps an entry written through the game server under a new id (idKey) with its time; returns a copy.</summary>
        internal JsonObject Keep(List<JsonObject> entries, string idKey, JsonObject entry)
        {
            lock (sync)
            {
                entry[idKey] = (++lastId).ToString();
                entry["regTime"] = Now();
                entries.Add(entry);
                return (JsonObject)entry.DeepClone();
            }
        }

        /// <summary>Copies of the entries that match, newest first, from offset, at most limit.</summary>
        internal JsonArray Find(List<JsonObject> entries, Func<JsonObject, bool> match, int offset, int limit)
        {
            lock (sync)
                return new JsonArray(entries.Where(match).Reverse().Skip(offset).Take(limit).Select(e => e.DeepClone()).ToArray());
        }

        /// <summary>Removes the entries that match.</summary>
        internal void Remove(List<JsonObject> entries, Func<JsonObject, bool> match)
        {
            lock (sync)
                entries.RemoveAll(e => match(e));
        }

        /// <summary>Changes the entries that match in place; returns copies of them as they are now.</summary>
        internal JsonArray Update(List<JsonObject> entries, Func<JsonObject, bool> match, Action<JsonObject> change)
        {
            lock (sync)
            {
                foreach (JsonObject e in entries.Where(match))
                    change(e);
                return new JsonArray(entries.Where(match).Select(e => e.DeepClone()).ToArray());
            }
        }

        internal void Record(string uri, JsonObject body)
        {
            Received.Enqueue(new KeyValuePair<string, JsonObject>(uri, body));
        }

        internal static string Frame(string uri, JsonNode header, int status, string desc, JsonObject content)
        {
            var reply = new JsonObject { ["status"] = status, ["desc"] = desc };
            if (content != null)
                reply["content"] = content;
            return new JsonArray(uri, header == null ? new JsonObject() : header.DeepClone(), reply).ToJsonString();
        }

        /// <summary>Answers one session frame; null for the heartbeat, which gets no reply.</summary>
        internal string Receive(SessionService session, string text)
        {
            var frame = JsonNode.Parse(text).AsArray();
            string uri = (string)frame[0];
            var body = frame[2] as JsonObject ?? new JsonObject();
            Record(uri, body);
            int status = 200;
            string desc = "OK";
            JsonObject content;
            try
            {
                lock (sync) content = Dispatch(session, uri, body);
            }
            catch (Refusal r)
            {
                status = r.Status;
                desc = r.Message;
                content = null;
            }
            return uri.StartsWith("presence://") ? null : Frame(uri, frame[1], status, desc, content);
        }

        internal bool IsGameLoginValid(JsonObject body)
        {
            lock (sync)
            {
                Player p;
                return (string)body["appId"] == AppId && (string)body["appSecret"] == AppSecret &&
                    players.TryGetValue((string)body["playerId"] ?? "", out p) && p.Zat != null &&
                    p.Zat == (string)body["zat"] && p.ZatExpiry > Now();
            }
        }

        static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        JsonObject Dispatch(SessionService session, string uri, JsonObject body)
        {
            switch (uri)
            {
                case "infodesk://v2/getAppClient": return Infodesk(body);
                case "auth://v2/auth/loginValrinorDevice3": return DeviceLogin(session, body);
                case "auth://v2/zat/login": return ZatLogin(session, body);
            }

            Player player;
            if (session.PlayerId == null || !players.TryGetValue(session.PlayerId, out player))
                throw new Refusal(401, "Unauthorized");

            switch (uri)
            {
                case "auth://v2/zat/refreshToken":
                    CheckZat(player, body);
                    return IssueZat(player);
                case "auth://v2/zat/connect":
                    return Connect(player, body);
                case "auth://v2/zat/logout":
                    CheckZat(player, body);
                    player.Zat = null;
                    session.PlayerId = null;
                    return new JsonObject();
                case "profile://v2/player/getLocal":
                    return new JsonObject { ["player"] = PlayerJson(player, body["fields"]) };
                case "profile://v2/player/getList":
                    return PlayerList(body, "playerIds", p => p.Id);
                case "profile://v2/player/getListWithIdpId":
                    return PlayerList(body, "idpIds", p => p.IdpId);
                case "profile://v2/player/update":
                    foreach (var pair in body["customProperty"] as JsonObject ?? new JsonObject())
                        player.Profile["customProperty"][pair.Key] = pair.Value == null ? null : pair.Value.DeepClone();
                    if (body["lang"] != null)
                        player.Profile["lang"] = (string)body["lang"];
                    return new JsonObject();
                case "profile://v2/player/setAgreement":
                    player.Profile["agreement"] = body["agreement"].DeepClone();
                    return new JsonObject();
                case "presence://v2/player/heartbeat":
                case "infodesk://v2/registerWhitelist":
                    return new JsonObject();
                case "coupon://v2/coupon/useForApp":
                    return UseCoupon(player, (string)body["couponCode"]);
                case "leaderboard://v3/leaderboard/reportScore":
                    var board = Board((string)body["leaderboardId"]);
                    long score;
                    board[player.Id] = board.TryGetValue(player.Id, out score) ? Math.Max(score, (long)body["score"]) : (long)body["score"];
                    return new JsonObject();
                case "leaderboard://v3/leaderboard/setPlayer":
                    player.RankingProperty = (JsonObject)body["customProperty"].DeepClone();
                    return new JsonObject();
                case "leaderboard://v3/leaderboard/getRank":
                    return MyRank((string)body["leaderboardId"], (string)body["playerId"]);
                case "leaderboard://v3/leaderboard/getRankedScores":
                    return RankedScores((string)body["leaderboardId"], (int)body["fromRank"], (int)body["toRank"]);
                case "promotion://v2/getStartingPopupPromotions":
                    return new JsonObject { ["promotions"] = new JsonArray(ActivePromotions("starting").ToArray()) };
                case "promotion://v2/getHiddenPromotions":
                    return new JsonObject { ["promotions"] = new JsonArray(ActivePromotions("hidden").ToArray()) };
                case "promotion://v2/getEndingPopupPromotion":
                    var ending = ActivePromotions("ending").FirstOrDefault();
                    return ending == null ? new JsonObject() : new JsonObject { ["promotion"] = ending };
                case "promotion://v2/applyPromotion":
                    if (!Promotions.Any(p => (int)p["seq"] == (int)body["seq"]))
                        throw new Refusal(406, "Promotion does not exist");
                    return new JsonObject();
                case "delivery://v2/message/getMessages":
                    return Messages(player, body);
                case "delivery://v2/message/getUnreadMessageCount":
                    return new JsonObject { ["count"] = Mailbox(player, body).Count(m => (string)m["state"] == "unread") };
                case "delivery://v2/message/markAsRead":
                    return SetState(player, body, "unread", "read");
                case "delivery://v2/message/deleteMessages":
                    return SetState(player, body, null, "deleted");
            }

            if (uri.StartsWith("log://"))
                return new JsonObject();
            throw new Refusal(404, "Unknown uri " + uri);
        }

        void CheckApp(JsonObject body)
        {
            if ((string)body["appId"] != AppId || (body.ContainsKey("appSecret") && (string)body["appSecret"] != AppSecret))
                throw new Refusal(401, "Unknown app");
        }

        void CheckZat(Player player, JsonObject body)
        {
            if (player.Zat == null || player.Zat != (string)body["zat"] || player.ZatExpiry <= Now())
                throw new Refusal(401, "Invalid zat");
        }

        JsonObject Infodesk(JsonObject request)
        {
            if ((string)request["appId"] != AppId)
                throw new Refusal(404, "Unknown app");
            var option = (JsonObject)AppOption.DeepClone();
            option["gameServerAddr"] = "ws://" + host + "/game";
            return new JsonObject
            {
                ["appVerStatus"] = (string)request["appVer"] == LatestVersion ? "noNeedToUpdate" : "updateRecommended",
                ["verRecent"] = LatestVersion,
                ["svcStatus"] = "open",
                ["notices"] = Notices.DeepClone(),
                ["appOption"] = option,
                ["sdk"] = new JsonObject { ["sessionTimeout"] = SessionTimeoutMs, ["heartbeatInterval"] = HeartbeatIntervalMs },
            };
        }

        JsonObject DeviceLogin(SessionService session, JsonObject body)
        {
            CheckApp(body);
            string deviceId = (string)body["deviceId"], token;
            if (deviceId == null || !deviceTokens.TryGetValue(deviceId, out token) || token != (string)body["accessToken"])
                throw new Refusal(401, "Invalid device token");
            var player = players.Values.FirstOrDefault(p => p.IdpId == deviceId);
            if (player == null)
            {
                player = new Player { Id = "P" + (++lastId), IdpId = deviceId };
                players[player.Id] = player;
            }
            return SignIn(session, player);
        }

        JsonObject ZatLogin(SessionService session, JsonObject body)
        {
            CheckApp(body);
            Player player;
            if (!players.TryGetValue((string)body["playerId"] ?? "", out player))
                throw new Refusal(401, "Unknown player");
            CheckZat(player, body);
            return SignIn(session, player);
        }

        JsonObject SignIn(SessionService session, Player player)
        {
            session.PlayerId = player.Id;
            var content = IssueZat(player);
            content["player"] = new JsonObject { ["playerId"] = player.Id, ["idpId"] = player.IdpId };
            return content;
        }

        JsonObject Connect(Player player, JsonObject body)
        {
            CheckZat(player, body);
            string userId = (string)body["userId"], token;
            // the IdP's sign-in on this desktop is the device's (see DeviceLogin)
            if (userId == null || !deviceTokens.TryGetValue(userId, out token) || token != (string)body["accessToken"])
                throw new Refusal(401, "Invalid IdP token");
            return new JsonObject();
        }

        JsonObject IssueZat(Player player)
        {
            player.Zat = Guid.NewGuid().ToString("N");
            player.ZatExpiry = Now() + ZatLifetimeMs;
            return new JsonObject { ["zat"] = player.Zat, ["zatExpiryTime"] = player.ZatExpiry };
        }

        JsonObject PlayerJson(Player player, JsonNode fields)
        {
            var json = (JsonObject)player.Profile.DeepClone();
            json["playerId"] = player.Id;
            json["idpId"] = player.IdpId;
            if (fields is JsonArray)
            {
                var wanted = fields.AsArray().Select(f => (string)f).ToList();
                foreach (var key in json.Select(pair => pair.Key).Where(k => k != "playerId" && !wanted.Contains(k)).ToList())
                    json.Remove(key);
            }
            return json;
        }

        JsonObject PlayerList(JsonObject body, string idsKey, Func<Player, string> idOf)
        {
            var ids = body[idsKey].AsArray().Select(i => (string)i).ToList();
            var list = players.Values.Where(p => ids.Contains(idOf(p))).Select(p => (JsonNode)PlayerJson(p, body["fields"]));
            return new JsonObject { ["players"] = new JsonArray(list.ToArray()) };
        }

        JsonObject UseCoupon(Player player, string code)
        {
            if (code == null || !Coupons.Contains(code))
                throw new Refusal(403, "Invalid coupon");
            if (usedCoupons.ContainsKey(code))
                throw new Refusal(460, "Coupon already used");
            usedCoupons[code] = player.Id;
            return new JsonObject();
        }

        Dictionary<string, long> Board(string leaderboardId)
        {
            Dictionary<string, long> board;
            if (!scores.TryGetValue(leaderboardId, out board))
                scores[leaderboardId] = board = new Dictionary<string, long>();
            return board;
        }

        List<KeyValuePair<string, long>> Ranked(string leaderboardId)
        {
            return Board(leaderboardId).OrderByDescending(s => s.Value).ToList();
        }

        JsonObject RankEntry(List<KeyValuePair<string, long>> ranked, int index)
        {
            var id = ranked[index].Key;
            return new JsonObject
            {
                ["rank"] = index + 1,
                ["score"] = ranked[index].Value,
                ["player"] = new JsonObject { ["playerId"] = id, ["customProperty"] = players[id].RankingProperty.DeepClone() },
            };
        }

        JsonObject MyRank(string leaderboardId, string playerId)
        {
            var ranked = Ranked(leaderboardId);
            int index = ranked.FindIndex(s => s.Key == playerId);
            if (index < 0)
                throw new Refusal(404, "No score reported");
            var content = RankEntry(ranked, index);
            content["seasonInfo"] = new JsonObject { ["seq"] = SeasonSeq };
            content["leaderboardSize"] = ranked.Count;
            return content;
        }

        JsonObject RankedScores(string leaderboardId, int fromRank, int toRank)
        {
            var ranked = Ranked(leaderboardId);
            var entries = new JsonArray();
            for (int rank = Math.Max(fromRank, 1); rank <= Math.Min(toRank, ranked.Count); rank++)
                entries.Add(RankEntry(ranked, rank - 1));
            return new JsonObject
            {
                ["seasonInfo"] = new JsonObject { ["seq"] = SeasonSeq },
                ["leaderboardSize"] = ranked.Count,
                ["scores"] = entries,
            };
        }

        IEnumerable<JsonNode> ActivePromotions(string kind)
        {
            long now = Now();
            return Promotions.Where(p => (string)p["kind"] == kind &&
                (p["beginTime"] == null || (long)p["beginTime"] <= now) && (p["endTime"] == null || now <= (long)p["endTime"]))
                .Select(p => p.DeepClone()).ToList();
        }

        IEnumerable<JsonObject> Mailbox(Player player, JsonObject body)
        {
            if ((string)body["receiverId"] != player.Id)
                throw new Refusal(403, "Not the receiver");
            string box = (string)body["messageBoxId"];
            return messages.Where(m => (string)m["receiverId"] == player.Id && (box == null || (string)m["messageBoxId"] == box));
        }

        JsonObject Messages(Player player, JsonObject body)
        {
            var states = body["states"].AsArray().Select(s => (string)s).ToList();
            long pageKey = (long)body["nextPageKey"];
            int count = (int)body["count"];
            var matching = Mailbox(player, body).Where(m => states.Contains((string)m["state"]))
                .OrderByDescending(m => long.Parse((string)m["messageId"])).ToList();
            var page = matching.Where(m => long.Parse((string)m["messageId"]) < pageKey).ToList();
            var taken = page.Take(count).ToList();
            return new JsonObject
            {
                ["messages"] = new JsonArray(taken.Select(m => m.DeepClone()).ToArray()),
                ["nextPageKey"] = page.Count > count ? long.Parse((string)taken.Last()["messageId"]) : -1L,
                ["maxCount"] = MailboxSize,
                ["totalCount"] = matching.Count,
            };
        }

        JsonObject SetState(Player player, JsonObject body, string from, string to)
        {
            var ids = body["messageIds"].AsArray().Select(i => (string)i).ToList();
            foreach (var m in Mailbox(player, body).Where(m => ids.Contains((string)m["messageId"])))
            {
                if (from == null || (string)m["state"] == from)
                    m["state"] = to;
            }
            return new JsonObject();
        }

        void OnGet(object sender, HttpRequestEventArgs e)
        {
            if (e.Request.Url.AbsolutePath != "/v2/app")
            {
                Respond(e, 404, new JsonObject { ["status"] = 404, ["desc"] = "Not found" });
                return;
            }
            var request = new JsonObject();
            foreach (var key in e.Request.QueryString.AllKeys)
                request[key] = e.Request.QueryString[key];
            Record("http:/v2/app", request);
            try
            {
                JsonObject content;
                lock (sync) content = Infodesk(request);
                Respond(e, 200, new JsonObject { ["status"] = 200, ["desc"] = "OK", ["content"] = content });
            }
            catch (Refusal r)
            {
                Respond(e, 200, new JsonObject { ["status"] = r.Status, ["desc"] = r.Message, ["content"] = null });
            }
        }

        void OnPost(object sender, HttpRequestEventArgs e)
        {
            string text;
            using (var reader = new StreamReader(e.Request.InputStream, Encoding.UTF8))
                text = reader.ReadToEnd();
            var body = JsonNode.Parse(text) as JsonObject ?? new JsonObject();
            Record("http:" + e.Request.Url.AbsolutePath, body);
            if (e.Request.Url.AbsolutePath != "/service/createValrinorDevice3Token")
            {
                Respond(e, 404, new JsonObject { ["status"] = 404, ["desc"] = "Not found" });
                return;
            }
            if (e.Request.Headers["appId"] != AppId || e.Request.Headers["appSecret"] != AppSecret || body["deviceId"] == null)
            {
                Respond(e, 401, new JsonObject { ["status"] = 401, ["desc"] = "Unauthorized" });
                return;
            }
            string token = Guid.NewGuid().ToString("N");
            lock (sync) deviceTokens[(string)body["deviceId"]] = token;
            Respond(e, 200, new JsonObject { ["accessToken"] = token });
        }

        static void Respond(HttpRequestEventArgs e, int status, JsonObject json)
        {
            var bytes = Encoding.UTF8.GetBytes(json.ToJsonString());
            e.Response.StatusCode = status;
            e.Response.ContentType = "application/json";
            e.Response.ContentLength64 = bytes.Length;
            e.Response.OutputStream.Write(bytes, 0, bytes.Length);
            e.Response.Close();
        }
    }
}
