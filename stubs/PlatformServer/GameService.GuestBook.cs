// Part of the platform server stand-in (see PlatformServer.cs and GameService.cs): the game server's
// answers about other players and guest books: a friend's info, a visit to another player's home (its
// room as a new player's, the visit kept for the host's visitor history), the visitor history, the
// guest book's entries and notice, an entry's reply, and the removal of an entry or its reply (a
// report is answered empty, as other requests are).
using System;
using System.Linq;
using System.Text.Json.Nodes;

namespace Platform
{
    internal sealed partial class GameService
    {
        // null where the request is not one of these
        JsonObject AnswerSocial(string uri, JsonObject body)
        {
            switch (uri)
            {
                case "myhome_game://v1/social/getFriendInfo":
                    string objectId = (string)body["objectPlayerId"];
                    return new JsonObject
                    {
                        ["friendInfo"] = FriendInfo(objectId), ["todayVisitCount"] = TodayVisitCount(objectId),
                        ["equipedDressroomItems"] = new JsonArray(),
                    };
                case "myhome_game://v1/social/visit":
                    string hostId = (string)body["targetUserId"];
                    server.Visit(playerId, hostId);
                    return new JsonObject
                    {
                        ["info"] = FriendInfo(hostId), ["todayVisitCount"] = TodayVisitCount(hostId), ["equipments"] = new JsonArray(),
                        ["userFieldData"] = NewPlayerFieldData(hostId), ["foodTable"] = new JsonArray(), ["harvestedFriendHeart"] = new JsonArray(),
                        ["sales"] = new JsonArray(), ["playerRequests"] = new JsonArray(),
                    };
                case "myhome_game://v1/social/visit/historys/get":
                    return new JsonObject
                    {
                        ["offset"] = (int)body["offset"], ["limit"] = (int)body["limit"],
                        ["historys"] = server.Find(server.Visits, v => (string)v["hostId"] == (string)body["playerId"], (int)body["offset"], (int)body["limit"]),
                    };
                case "myhome_game://v1/timeline/writeGuestBook":
                    return new JsonObject { ["guestBook"] = server.Keep(server.GuestBooks, "guestBookId", new JsonObject
                    {
                        ["hostId"] = (string)body["hostId"], ["guestId"] = (string)body["guestId"], ["playerId"] = (string)body["guestId"],
                        ["nickname"] = (string)body["nickname"], ["level"] = (int?)body["level"], ["type"] = (string)body["type"],
                        ["content"] = (string)body["content"],
                    }) };
                case "myhome_social://v1/guestbook/getGuestBooks":
                    return new JsonObject { ["guestBooks"] = server.Find(server.GuestBooks, b => (string)b["hostId"] == (string)body["hostId"] && (string)b["type"] != "NOTICE",
                        (int)body["offset"], (int)body["limit"]) };
                case "myhome_social://v1/guestbook/getGuestNotice":
                    return new JsonObject { ["guestBook"] = server.Find(server.GuestBooks, b => (string)b["hostId"] == (string)body["hostId"] && (string)b["type"] == "NOTICE", 0, 1)
                        .FirstOrDefault()?.DeepClone() };
                case "myhome_social://v1/guestbook/getGuestBook":
                    return new JsonObject { ["guestBook"] = server.Find(server.GuestBooks, IsNamed(body), 0, 1).FirstOrDefault()?.DeepClone() };
                case "myhome_social://v1/guestbook/writeGuestBookComment":
                    return new JsonObject { ["guestBook"] = server.Update(server.GuestBooks, IsNamed(body), b =>
                    {
                        b["comment"] = (string)body["comment"];
                        b["commentTime"] = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
                    }).FirstOrDefault()?.DeepClone() };
                case "myhome_social://v1/guestbook/removeGuestBookComment":
                    server.Update(server.GuestBooks, IsNamed(body), b => { b.Remove("comment"); b.Remove("commentTime"); });
                    return new JsonObject();
                case "myhome_social://v1/guestbook/removeGuestBook":
                case "myhome_social://v1/guestbook/discardGuestBook":
                    server.Remove(server.GuestBooks, IsNamed(body));
                    return new JsonObject();
            }
            return null;
        }

        // the guest book entry a request names
        static Func<JsonObject, bool> IsNamed(JsonObject body)
        {
            return b => (string)b["guestBookId"] == (string)body["guestBookId"];
        }

        // a player as another player's friend list or profile shows them: no relation yet
        JsonObject FriendInfo(string id)
        {
            var profile = server.GameProfile(id);
            return new JsonObject
            {
                ["briefProfile"] = profile.DeepClone(), ["profile"] = profile,
                ["socialInfo"] = new JsonObject { ["relationType"] = "NONE", ["contents"] = new JsonObject(), ["counts"] = new JsonObject() },
            };
        }

        // the visits to the host's home since UTC midnight
        int TodayVisitCount(string hostId)
        {
            return server.Find(server.Visits, v => (string)v["hostId"] == hostId && (long)v["visitTime"] >= Today(), 0, int.MaxValue).Count;
        }
    }
}
