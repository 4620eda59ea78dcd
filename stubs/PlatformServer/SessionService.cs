// Part of the platform server stand-in (see PlatformServer.cs): one session WebSocket connection.
using WebSocketSharp;
using WebSocketSharp.Server;

namespace Platform
{
    internal sealed class SessionService : WebSocketBehavior
    {
        readonly PlatformServer server;

        /// <summary>The player signed in on this connection; null until a login succeeds.</summary>
        internal string PlayerId;

        internal SessionService(PlatformServer server)
        {
            this.server = server;
        }

        protected override void OnMessage(MessageEventArgs e)
        {
            string reply = server.Receive(this, e.Data);
            if (reply != null)
                Send(reply);
        }
    }
}
