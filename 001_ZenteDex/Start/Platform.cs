// The start's platform settings: ZENTEDEX_PLATFORM_URL (the platform stand-in, e.g. http://127.0.0.1:11400) points the SDK's
// session, infodesk and open-API addresses there; ZENTEDEX_DEVICE_KEY makes this start another device (the shared settings'
// editorSDKConfiguration: useCustomDeviceKey and deviceKey), and so another player. Without them the SDK keeps what its
// shared settings give.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace ZenteDex.Start
{
	public static class Platform
	{
		public static void Configure()
		{
			string url = Environment.GetEnvironmentVariable("ZENTEDEX_PLATFORM_URL");
			string deviceKey = Environment.GetEnvironmentVariable("ZENTEDEX_DEVICE_KEY");
			if (string.IsNullOrEmpty(url) && string.IsNullOrEmpty(deviceKey))
				return;
			// the settings the SDK reads from its shared data (as its broker hands them on when the game starts the platform),
			// with these over theirs
			string shared = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Valrinor/ValrinorSharedData").text;
			if (!string.IsNullOrEmpty(deviceKey))
			{
				JsonNode data = JsonNode.Parse(shared);
				data["editorSDKConfiguration"] = new JsonObject { ["useCustomDeviceKey"] = true, ["deviceKey"] = deviceKey };
				shared = data.ToJsonString();
			}
			GalraLin.Internal.NZPlatform.SharedData = shared;
			// the SDK reads the device's details once, the device key with them: read now, before the broker hands on the
			// shared data as it is shipped
			if (!string.IsNullOrEmpty(deviceKey))
				GalraLin.Internal.NZSystemInternal.CreateInstance();
			if (string.IsNullOrEmpty(url))
				return;
			url = url.TrimEnd('/');
			GalraLin.SDK.NZApplication.SetConfiguration(new Dictionary<string, object>
			{
				{ "sessionUrl", "ws" + url.Substring(4) + "/session" },	// http: ws, https: wss
				{ "infodeskUrl", url + "/v2/app" },
				{ "openApiUrl", url + "/service" },
			});
		}
	}
}
