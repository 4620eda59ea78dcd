// Part of the platform server stand-in (see PlatformServer.cs): one game-server WebSocket
// connection. The game's own server is not rebuilt: after the login carried in "?prereq=", each
// request is answered with the server time and the request body as its data.
using System;
using System.Text;
using System.Threading;
using System.Text.Json.Nodes;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace Platform
{
    internal sealed class GameService : WebSocketBehavior
    {
        readonly PlatformServer server;
        bool authorized;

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
                ["utcNow"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds(),
                ["data"] = body == null ? null : body.DeepClone(),
            } : null;
            Send(PlatformServer.Frame(uri, frame[1], authorized ? 200 : 401, authorized ? "OK" : "Unauthorized", content));
        }
    }
}
