using System;
using System.Linq;
using System.Threading;
using GalraLin.Internal;
using GalraLin.SDK;
using Platform;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalraLin.Tests
{
    /// <summary>
    /// The SDK as its host runs it: shared settings, the platform stand-in the settings point at,
    /// and the lifecycle pump that runs the main-thread callbacks.
    /// </summary>
    static class Sdk
    {
        public const string DeviceId = "test-device";
        public static readonly PlatformServer Server = new PlatformServer("test-app", "test-secret");

        static Sdk()
        {
            NZPlatform.SharedData = "{\"configuration\":{\"appId\":\"test-app\",\"appSecret\":\"test-secret\",\"appVersion\":\"1.0.0\"," +
                "\"market\":\"GooglePlay\",\"debugLevel\":\"None\",\"serverType\":\"alpha\",\"serverZone\":\"kr\",\"useGameFramework\":true}," +
                "\"editorSDKConfiguration\":{\"useCustomDeviceKey\":true,\"deviceKey\":\"" + DeviceId + "\"}}";
            NZApplication.SetConfiguration(Server.Configuration);
        }

        /// <summary>Runs the settings above before a test first reaches the SDK.</summary>
        public static void Ready()
        {
        }

        public static void Pump(Func<bool> until)
        {
            var end = DateTime.UtcNow.AddSeconds(15);
            while (!until())
            {
                Assert.True(DateTime.UtcNow < end, "timed out");
                NZLifecycleListener.Notify(NZLifecycleEvent.Update);
                Thread.Sleep(5);
            }
        }

        public static T Call<T>(Action<Action<T>> call)
        {
            bool done = false;
            T value = default(T);
            call(v => { value = v; done = true; });
            Pump(() => done);
            return value;
        }

        public static NZResult Call(Action<Action<NZResult>> call)
        {
            return Call<NZResult>(call);
        }

        /// <summary>Signs out if signed in, then signs in with the device, as the game's login does.</summary>
        public static void Login()
        {
            if (NZAuth.isAuthorized)
                Assert.Equal(200, Call(cb => NZAuth.Logout(cb)).code);
            Assert.Equal(200, Call(cb => NZAuth.Login(NZAccount.NZIdpCode.Device, cb)).code);
        }

        public static int Count(string uri)
        {
            return Server.Received.Count(r => r.Key == uri);
        }
    }
}
