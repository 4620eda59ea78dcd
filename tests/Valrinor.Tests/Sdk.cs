using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;
using Platform;
using UnityEngine;
using Valrinor.Base;
using Valrinor.SDK;
using Valrinor.SDK.Internal;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Valrinor.Tests
{
    /// <summary>
    /// The SDK as the game runs it: one main thread running frames, the SDK started there with its
    /// shared settings, and on desktop the route to the platform stand-in (Native) or, when a test
    /// asks, the editor's simulated route with the shipped presets (Dummy).
    /// </summary>
    public static class Sdk
    {
        public const string DeviceId = "valrinor-device";
        public static readonly PlatformServer Server = new PlatformServer("test-app", "test-secret");
        static readonly BlockingCollection<Action> mainThread = StartMainThread();
        static IRequestable desktop;

        static Sdk()
        {
            var dir = Path.Combine(Path.GetTempPath(), "valrinor-tests-" + Environment.ProcessId);
            Directory.CreateDirectory(Path.Combine(dir, "Valrinor"));
            File.WriteAllText(Path.Combine(dir, "Valrinor", "ValrinorSharedData.json"),
                "{\"configuration\":{\"appId\":\"test-app\",\"appSecret\":\"test-secret\",\"appVersion\":\"1.0.0\",\"market\":\"GooglePlay\"," +
                "\"debugLevel\":\"None\",\"serverType\":\"alpha\",\"serverZone\":\"kr\",\"useGameFramework\":true}," +
                "\"editorSDKConfiguration\":{\"useCustomDeviceKey\":true,\"deviceKey\":\"" + DeviceId + "\"}}");
            Environment.SetEnvironmentVariable("ZENTEDEX_RESOURCES_PATH", dir);
            Environment.SetEnvironmentVariable("ZENTEDEX_DATA_PATH", dir);
        }

        static BlockingCollection<Action> StartMainThread()
        {
            var queue = new BlockingCollection<Action>();
            new Thread(() => { foreach (var action in queue.GetConsumingEnumerable()) action(); }) { IsBackground = true }.Start();
            return queue;
        }

        /// <summary>Runs a test body on the main thread, on the desktop route.</summary>
        public static void Run(Action body)
        {
            Exception error = null;
            using (var done = new ManualResetEventSlim())
            {
                mainThread.Add(() =>
                {
                    try
                    {
                        if (desktop == null)
                        {
                            NZApplication.Initialize();
                            GalraLin.SDK.NZApplication.SetConfiguration(Server.Configuration);
                            desktop = InterfaceBroker.impl;
                        }
                        InterfaceBroker.impl = desktop;
                        body();
                    }
                    catch (Exception e) { error = e; }
                    finally { done.Set(); }
                });
                done.Wait();
            }
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        /// <summary>The editor route: the simulated broker answering from the shipped presets.</summary>
        public static void UseDummy()
        {
            InterfaceBroker.impl = new InterfaceBrokerDummy();
            var json = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Assets/Valrinor/Editor/ValrinorPresets.json"));
            foreach (var preset in NZJson.JsonToObject<Dictionary<string, string>[]>(json))
                TestEnv.DefineResponse(preset["uri"], preset["response"]);
        }

        public static void Pump(Func<bool> until)
        {
            var end = DateTime.UtcNow.AddSeconds(15);
            while (!until())
            {
                Assert.True(DateTime.UtcNow < end, "timed out");
                PlayerLoopStandIn.RunFrame();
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

        /// <summary>A blocking call, made off the main thread as the SDK requires, while frames run.</summary>
        public static T Blocking<T>(Func<T> call)
        {
            var task = System.Threading.Tasks.Task.Run(call);
            Pump(() => task.IsCompleted);
            return task.Result;
        }

        /// <summary>Signs out if signed in, then signs in with the device, as the game's login does.</summary>
        public static void Login()
        {
            if (NZAuth.isAuthorized)
                Call<NZResult>(cb => NZAuth.Logout(cb));
            Assert.Equal(200, Call<NZResult>(cb => NZAuth.Login(NZIdpAccount.NZIdpCode.Device, cb)).code);
        }
    }
}
