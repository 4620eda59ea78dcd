using System;

namespace ZenteDex.Network
{
    // Where requests go: the Http kind posts to Url (setting ZENTEDEX_HTTP_URL, by default this
    // machine); Valrinor requests carry their full game-server URI in Req_Valrinor.Url.
    public static class RsNetworkDefine
    {
        public static string ServerName = "Local";

        public static string Url = Environment.GetEnvironmentVariable("ZENTEDEX_HTTP_URL") ?? "http://localhost:10005/myroom";

        // The profile image server the local server hands out (setting ZENTEDEX_IMAGE_URL, by default this machine).
        public static string ImageUrl = Environment.GetEnvironmentVariable("ZENTEDEX_IMAGE_URL") ?? "http://localhost:8802";

        public static string GetURI(string subUrl)
        {
            return subUrl;
        }
    }
}
