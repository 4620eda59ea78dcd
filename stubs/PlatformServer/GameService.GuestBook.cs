// Part of the platform server stand-in (see PlatformServer.cs and GameService.cs): the game server's
// answers about other players and guest books: a friend's info, the visitor history, the guest book's
// entries and notice.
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
                    var profile = server.GameProfile(objectId);
                    return new JsonObject
                    {
                        ["friendInfo"] = new JsonObject
                        {
                            ["briefProfile"] = profile.DeepClone(), ["profile"] = profile,
                            ["socialInfo"] = new JsonObject { ["relationType"] = "NONE", ["contents"] = new JsonObject(), ["counts"] = new JsonObject() },
                        },
                        ["todayVisitCount"] = server.Find(server.Visits, v => (string)v["hostId"] == objectId && (long)v["visitTime"] >= Today(), 0, int.MaxValue).Count,
                        ["equipedDressroomItems"] = new JsonArray(),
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
            }
            return null;
        }
    }
}
