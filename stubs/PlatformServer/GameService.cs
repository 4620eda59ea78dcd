// Part of the platform server stand-in (see PlatformServer.cs): one game-server WebSocket
// connection. The game's own server is not rebuilt and keeps no game rules: after the login
// carried in "?prereq=", the login answers with a new player's data in its plainest form (level 1,
// nothing owned, the first field with its first zone) and the time to the next daily reset (UTC
// midnight); the daily reset answers that time again; the login's extra request is followed by the
// game-server messages the game waits for, each empty. It keeps what players write (profile
// photos, guest books, timeline articles with their shares and comments, loves of articles and
// comments) and their visits, removes the timeline articles and comments a remove, delete or
// discard names, and answers the reads of them (an article's counts and the reader's loves from
// what it keeps); where the game reads a list a new player has none of, it answers an empty one;
// every other request (a report, too) is answered with the server time and empty data.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Text;
using System.Threading;
using System.Text.Json.Nodes;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace Platform
{
    internal sealed partial class GameService : WebSocketBehavior
    {
        readonly PlatformServer server;
        bool authorized;
        string playerId;

        internal GameService(PlatformServer server)
        {
            this.server = server;
        }

        protected override void OnOpen()
        {
            string query = Context.RequestUri.Query;
            int at = query.IndexOf("prereq=", StringComparison.Ordinal);
            string login = at < 0 ? "[]" : Encoding.UTF8.GetString(Convert.FromBase64String(Uri.UnescapeDataString(query.Substring(at + 7))));
            var frame = JsonNode.Parse(login).AsArray();
            var body = frame.Count > 2 ? frame[2].AsObject() : new JsonObject();
            authorized = server.IsGameLoginValid(body);
            playerId = (string)body["playerId"];
            server.Record("game:" + (frame.Count > 0 ? (string)frame[0] : ""), body);
            // Answered a moment later: the websocket-sharp client stops reading if a frame arrives
            // while it is still opening.
            Thread.Sleep(100);
            Send(PlatformServer.Frame(frame.Count > 0 ? (string)frame[0] : "session://v2/app/login", frame.Count > 1 ? frame[1] : null,
                authorized ? 200 : 401, authorized ? "OK" : "Unauthorized", null));
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            var frame = JsonNode.Parse(e.Data).AsArray();
            string uri = (string)frame[0];
            var body = frame[2] as JsonObject;
            server.Record("game:" + uri, body);
            var content = authorized ? new JsonObject
            {
                ["utcNow"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(),
                ["data"] = Answer(uri, body ?? new JsonObject()),
            } : null;
            Send(PlatformServer.Frame(uri, frame[1], authorized ? 200 : 401, authorized ? "OK" : "Unauthorized", content));
            if (authorized && uri == "myhome_game://v1/session/loginExtra")
            {
                // pushed with a transaction number no request has (the SDK's are never 0)
                foreach (var message in Messages)
                    Send(new JsonArray("myhome_game://v1/gsm/" + message.Key, new JsonObject { ["txNo"] = 0 }, message.Value.DeepClone()).ToJsonString());
            }
        }

        JsonObject Answer(string uri, JsonObject body)
        {
            switch (uri)
            {
                case "myhome_game://v1/session/login2":
                    return new JsonObject
                    {
                        ["intervalNextDailyReset"] = ToNextDailyReset(),
                        ["dailyReset"] = false,
                        ["gmPopUpInducingPurchaseList"] = new JsonArray(),
                        ["periodicQuests"] = new JsonArray(),
                        ["periodicAchievements"] = new JsonArray(),
                        ["userInfo"] = new JsonObject
                        {
                            ["profile"] = server.GameProfile(playerId),
                            // the tutorials are the game's (its local kind plays them); this player has them behind
                            ["gameData"] = new JsonObject { ["playerId"] = playerId, ["level"] = 1, ["completedAllTutorial"] = 2 },
                            ["stackItemInventory"] = new JsonObject(),
                            ["dressroomItems"] = new JsonObject(),
                            ["equipedDressroomItems"] = new JsonObject(),
                            ["npcGoodFeelExps"] = new JsonObject(),
                            ["quests"] = new JsonObject(),
                        },
                        ["userFieldData"] = NewPlayerFieldData(playerId),
                    };
                case "myhome_game://v1/session/resetDailyUserGameData":
                    return new JsonObject { ["intervalNextDailyReset"] = ToNextDailyReset() };
                case "myhome_game://v1/game/getS3Config":
                    // the S3 stand-in (stubs/Plugins/AWS) keeps the uploads in a folder named as the bucket; it asks no keys
                    return new JsonObject { ["clientS3Bucket"] = server.AppId, ["clientS3AccessKey"] = "", ["clientS3SecretKey"] = "", ["clientSessionToken"] = "" };
                case "myhome_game://v1/profile/image/set":
                    // the picture stays where the player uploaded it, named relative to the image server
                    string image = (string)body["filename"];
                    server.SetProfile(playerId, "profile" + (int)body["profileIndex"] + "Url", image);
                    if ((bool)body["main"])
                        server.SetProfile(playerId, "profileUrl", image);
                    return new JsonObject { ["profileImageUri"] = image };
                case "myhome_social://v1/timeline/writeUserArticle":
                    string content = (string)body["content"] ?? "";
                    // a user article is a game feed of no feed type (0) that carries the hashtags of its text
                    return new JsonObject { ["article"] = AsRead(server.KeepArticle(playerId, (string)body["nickname"], (int?)body["level"], (int?)body["openLevel"], content,
                        new JsonObject { ["type"] = 0, ["tags"] = string.Join(",", HashTags(content)) })) };
                case "myhome_social://v1/timeline/writeGameFeedArticle":
                    return new JsonObject
                    {
                        ["article"] = AsRead(server.KeepArticle(playerId, (string)body["nickname"], (int?)body["level"], (int?)body["openLevel"], (string)body["content"] ?? "",
                            new JsonObject
                            {
                                ["type"] = (int)body["gameFeedType"], ["tags"] = (string)body["gameFeedTags"] ?? "",
                                ["value1"] = (string)body["gameFeedValue1"], ["value2"] = (string)body["gameFeedValue2"],
                            }, (string)body["imageUrl"])),
                        ["sharePriceType"] = 0, ["sharePriceValue"] = 0,
                    };
                case "myhome_social://v1/timeline/getArticleIds":
                    return new JsonObject { ["articleIds"] = ArticleIds(a => true, body), ["noticeIds"] = new JsonArray() };
                case "myhome_social://v1/timeline/getArticleIdsOfAuthor":
                    return new JsonObject { ["articleIds"] = ArticleIds(a => (string)a["authorId"] == (string)body["authorId"], body) };
                case "myhome_social://v1/timeline/getArticleIdsByHashTag":
                    return new JsonObject { ["articleIds"] = ArticleIds(a => ((string)a["gameFeed"]["tags"]).Split(',').Contains((string)body["hashTag"]), body) };
                case "myhome_social://v1/timeline/getArticles":
                    var ids = body["articleIds"].AsArray().Select(i => (string)i).ToList();
                    return new JsonObject { ["articles"] = AsRead(server.Find(server.Articles, a => ids.Contains((string)a["articleId"]), 0, int.MaxValue)) };
                case "myhome_social://v1/timeline/getArticle":
                    var article = server.Find(server.Articles, a => (string)a["articleId"] == (string)body["articleId"], 0, 1).FirstOrDefault();
                    return new JsonObject { ["article"] = article == null ? null : AsRead(article.DeepClone().AsObject()) };
                case "myhome_social://v1/timeline/removeArticle":
                case "myhome_social://v1/timeline/discardArticle":
                    server.Remove(server.Articles, a => (string)a["articleId"] == (string)body["articleId"]);
                    return new JsonObject { ["removedArticleId"] = (string)body["articleId"] };
                case "myhome_social://v1/timeline/preferArticle":
                    Love((string)body["articleId"], null, (bool)body["addOrSubtract"]);
                    return new JsonObject();
                case "myhome_social://v1/timeline/getLoveReaders":
                    // (these reads name the article "articeId", as the game's requests spell it)
                    return new JsonObject
                    {
                        ["players"] = Players(server.Loves, l => IsLoveOf(l, (string)body["articeId"], null), "playerId", body),
                        ["loveCount"] = Count(server.Loves, l => IsLoveOf(l, (string)body["articeId"], null)),
                    };
                case "myhome_social://v1/timeline/getLoveReaderIds":
                    return new JsonObject { ["readerIds"] = new JsonArray(server.Find(server.Loves, l => IsLoveOf(l, (string)body["articeId"], null), 0, int.MaxValue)
                        .Select(l => (JsonNode)(string)l["playerId"]).ToArray()) };
                case "myhome_social://v1/timeline/getSharingReaders":
                    return new JsonObject
                    {
                        ["players"] = Players(server.Articles, a => IsShareOf(a, (string)body["articeId"]), "authorId", body),
                        ["sharingCount"] = Count(server.Articles, a => IsShareOf(a, (string)body["articeId"])),
                    };
                case "myhome_social://v1/timeline/writeComment":
                    return new JsonObject { ["comment"] = AsReadComment(server.Keep(server.Comments, "commentNo", new JsonObject
                    {
                        ["articleId"] = (string)body["articleId"], ["commenterId"] = playerId, ["playerId"] = playerId, ["nickname"] = (string)body["commenterNickname"],
                        ["level"] = (int?)body["commenterLevel"], ["profileUrl"] = (string)server.GameProfile(playerId)["profileUrl"], ["content"] = (string)body["content"],
                    })) };
                case "myhome_social://v1/timeline/getComments":
                    return new JsonObject
                    {
                        ["comments"] = AsReadComments(server.Find(server.Comments, c => (string)c["articleId"] == (string)body["articleId"], (int)body["offset"], (int)body["limit"])),
                        ["commentCount"] = Count(server.Comments, c => (string)c["articleId"] == (string)body["articleId"]),
                    };
                case "myhome_social://v1/timeline/deleteComment":
                case "myhome_social://v1/timeline/discardComment":
                    server.Remove(server.Comments, c => (string)c["articleId"] == (string)body["articleId"] && (string)c["commentNo"] == CommentNo(body));
                    return new JsonObject();
                case "myhome_social://v1/timeline/loveComment":
                    Love((string)body["articleId"], CommentNo(body), (bool)body["loveOrNot"]);
                    return new JsonObject();
                case "myhome_social://v1/timeline/getLoveCommentReaders":
                    return new JsonObject
                    {
                        ["players"] = Players(server.Loves, l => IsLoveOf(l, (string)body["articeId"], CommentNo(body)), "playerId", body),
                        ["loveCount"] = Count(server.Loves, l => IsLoveOf(l, (string)body["articeId"], CommentNo(body))),
                    };
                case "myhome_social://v1/timeline/getRecommendHashTags":
                    // the hashtags written lately
                    var tags = server.Find(server.Articles, a => true, 0, int.MaxValue).SelectMany(a => ((string)a["gameFeed"]["tags"]).Split(','));
                    return new JsonObject { ["hashTags"] = new JsonArray(tags.Where(t => t.Length > 0).Distinct().Select(t => (JsonNode)t).ToArray()) };
            }
            JsonObject social = AnswerSocial(uri, body);
            if (social != null)
                return social;
            string empty;
            return (JsonObject)JsonNode.Parse(Empty.TryGetValue(uri, out empty) ? empty : "{}");
        }

        // What a new player has where the game reads a list: nothing.
        static readonly Dictionary<string, string> Empty = new Dictionary<string, string>
        {
            { "myhome_game://v1/promotion/checkInGamePromotion", "{\"rewards\": [], \"dailyRewardHistory\": [], \"dailyRewardMaster\": []}" },
            { "myhome_game://v1/shop/get/npcshopgoods", "{\"money\": {}, \"npcShopItems\": []}" },
            { "myhome_social://v1/timeline/getPlayerNotices", "{\"playerNotices\": []}" },
            { "myhome_game://v1/social/getRelations", "{\"npcs\": [], \"followInfos\": []}" },
            { "myhome_social://v1/guestbook/getGuestBookPlayerNotices", "{\"playerNotices\": []}" },
        };

        // a new player's room: the first field with its first zone, nothing placed
        JsonObject NewPlayerFieldData(string id)
        {
            return new JsonObject
            {
                ["playerId"] = id,
                ["fields"] = new JsonArray(new JsonObject { ["fieldId"] = server.StartFieldId }),
                ["zones"] = new JsonArray(new JsonObject { ["fieldId"] = server.StartFieldId, ["zoneId"] = server.StartZoneId }),
                ["fieldObjects"] = new JsonArray(),
            };
        }

        // An article as this player reads it: its comments, loves and shares counted from what is kept, and this player's love.
        JsonObject AsRead(JsonObject article)
        {
            string id = (string)article["articleId"];
            article["commentCount"] = Count(server.Comments, c => (string)c["articleId"] == id);
            article["shareCount"] = Count(server.Articles, a => IsShareOf(a, id));
            return Loved(article, id, null);
        }

        JsonArray AsRead(JsonArray articles)
        {
            foreach (JsonNode a in articles)
                AsRead(a.AsObject());
            return articles;
        }

        // A comment as this player reads it (its number kept as an id, read as a number).
        JsonObject AsReadComment(JsonObject comment)
        {
            Loved(comment, (string)comment["articleId"], (string)comment["commentNo"]);
            comment["commentNo"] = int.Parse((string)comment["commentNo"]);
            return comment;
        }

        JsonArray AsReadComments(JsonArray comments)
        {
            foreach (JsonNode c in comments)
                AsReadComment(c.AsObject());
            return comments;
        }

        JsonObject Loved(JsonObject entry, string articleId, string commentNo)
        {
            entry["loveCount"] = Count(server.Loves, l => IsLoveOf(l, articleId, commentNo));
            entry["preferenceType"] = Count(server.Loves, l => IsLoveOf(l, articleId, commentNo) && (string)l["playerId"] == playerId) > 0 ? "LOVE" : "NONE";
            return entry;
        }

        // This player's love of an article (commentNo null) or of one of its comments, given or taken back.
        void Love(string articleId, string commentNo, bool love)
        {
            server.Remove(server.Loves, l => IsLoveOf(l, articleId, commentNo) && (string)l["playerId"] == playerId);
            if (love)
                server.Keep(server.Loves, "loveId", new JsonObject { ["articleId"] = articleId, ["commentNo"] = commentNo, ["playerId"] = playerId });
        }

        static bool IsLoveOf(JsonObject love, string articleId, string commentNo)
        {
            return (string)love["articleId"] == articleId && (string)love["commentNo"] == commentNo;
        }

        // a share of the article: a game feed of the share type (12) that names it
        static bool IsShareOf(JsonObject article, string articleId)
        {
            return (int)article["gameFeed"]["type"] == 12 && (string)article["gameFeed"]["value1"] == articleId;
        }

        static string CommentNo(JsonObject body)
        {
            return ((int)body["commentNo"]).ToString();
        }

        int Count(List<JsonObject> entries, Func<JsonObject, bool> match)
        {
            return server.Find(entries, match, 0, int.MaxValue).Count;
        }

        // the brief profiles of the players the matching entries name (idKey), the page the request asks
        JsonArray Players(List<JsonObject> entries, Func<JsonObject, bool> match, string idKey, JsonObject body)
        {
            return new JsonArray(server.Find(entries, match, (int)body["offset"], (int)body["limit"]).Select(e => (JsonNode)server.GameProfile((string)e[idKey])).ToArray());
        }

        JsonArray ArticleIds(Func<JsonObject, bool> match, JsonObject body)
        {
            return new JsonArray(server.Find(server.Articles, match, (int)body["offset"], (int)body["limit"]).Select(a => (JsonNode)(string)a["articleId"]).ToArray());
        }

        internal static IEnumerable<string> HashTags(string text)
        {
            return Regex.Matches(text, @"#(\w+)").Select(m => m.Groups[1].Value).Distinct();
        }

        static long Today()
        {
            return new DateTimeOffset(DateTime.UtcNow.Date, TimeSpan.Zero).ToUnixTimeMilliseconds();
        }

        static long ToNextDailyReset()
        {
            var now = DateTimeOffset.UtcNow;
            return (long)(new DateTimeOffset(now.UtcDateTime.Date.AddDays(1), TimeSpan.Zero) - now).TotalMilliseconds;
        }

        // The messages a new player's login brings: nothing held, no friends, no counts.
        static readonly JsonObject Messages = new JsonObject
        {
            ["GoodsDiscountRateInfoGsm"] = new JsonObject { ["goodsDiscountRateInfo"] = new JsonObject() },
            ["FriendInfosGsm"] = new JsonObject { ["npcs"] = new JsonArray(), ["friendInfos"] = new JsonArray() },
            ["BlockingIdsGsm"] = new JsonObject { ["blockingIds"] = new JsonArray() },
            ["BlockerIdsGsm"] = new JsonObject { ["blockerIds"] = new JsonArray() },
            ["UserRequestResultGsm"] = new JsonObject
            {
                ["userRequestResult"] = new JsonObject { ["myRequests"] = new JsonArray(), ["friendRequests"] = new JsonArray(), ["npcRequests"] = new JsonArray() },
            },
            ["UserMarketSalesGsm"] = new JsonObject { ["sales"] = new JsonArray() },
            ["FoodInfosGsm"] = new JsonObject { ["foodInfos"] = new JsonArray() },
            ["UserAchievementInfoGsm"] = new JsonObject
            {
                ["userAchievementInfo"] = new JsonObject
                {
                    ["processingUserAchievementMap"] = new JsonObject(), ["completedUserAchievementMap"] = new JsonObject(),
                    ["rewardedUserAchievementMap"] = new JsonObject(), ["endedUserAchievementMap"] = new JsonObject(),
                },
            },
            ["UserTutorialsGsm"] = new JsonObject { ["userTutorials"] = new JsonArray() },
            ["TimelineInfoGsm"] = new JsonObject { ["loginInfo"] = new JsonObject { ["playerNoticeCount"] = 0, ["guestBookNoticeCount"] = 0, ["guestBookUnreadCount"] = 0 } },
            ["GuestBookInfoGsm"] = new JsonObject { ["recentGuestBooks"] = new JsonArray() },
        };
    }
}
