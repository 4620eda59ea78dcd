// Part of the platform server stand-in (see PlatformServer.cs): the program. `dotnet run --project
// stubs/PlatformServer [port]` listens on 127.0.0.1 at the port (default 11400) with the app id and
// secret of the game's shared settings (Resources/Valrinor/ValrinorSharedData.json under
// ZENTEDEX_RESOURCES_PATH, default 001_ZenteDex/Resources) and runs until stopped.
using System;
using System.IO;
using System.Text.Json.Nodes;
using System.Threading;

namespace Platform
{
    public static class Program
    {
        public const int DefaultPort = 11400;

        public static void Main(string[] args)
        {
            PlatformServer server = Start(args.Length > 0 ? int.Parse(args[0]) : DefaultPort);
            Console.WriteLine("platform stand-in listening on " + server.Url + " (app " + server.AppId + "); stop it with Ctrl+C");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>The stand-in for the app of the game's shared settings, at that port (0: a free one).</summary>
        public static PlatformServer Start(int port)
        {
            string resources = Environment.GetEnvironmentVariable("ZENTEDEX_RESOURCES_PATH");
            string file = Path.Combine(string.IsNullOrEmpty(resources) ? "001_ZenteDex/Resources" : resources, "Valrinor", "ValrinorSharedData.json");
            JsonNode configuration = JsonNode.Parse(File.ReadAllText(file))["configuration"];
            return new PlatformServer((string)configuration["appId"], (string)configuration["appSecret"], port);
        }
    }
}
