// The start's platform setting: ZENTEDEX_PLATFORM_URL (the platform stand-in, e.g. http://127.0.0.1:11400) points the SDK's
// session, infodesk and open-API addresses there. Without it the SDK keeps what its shared settings give.
using System;
using System.Collections.Generic;

namespace ZenteDex.Start
{
	public static class Platform
	{
		public static void Configure()
		{
			string url = Environment.GetEnvironmentVariable("ZENTEDEX_PLATFORM_URL");
			if (string.IsNullOrEmpty(url))
				return;
			url = url.TrimEnd('/');
			// the settings the SDK reads from its shared data (as its broker hands them on when the game starts the platform),
			// with these addresses over theirs
			GalraLin.Internal.NZPlatform.SharedData = UnityEngine.Resources.Load<UnityEngine.TextAsset>("Valrinor/ValrinorSharedData").text;
			GalraLin.SDK.NZApplication.SetConfiguration(new Dictionary<string, object>
			{
				{ "sessionUrl", "ws" + url.Substring(4) + "/session" },	// http: ws, https: wss
				{ "infodeskUrl", url + "/v2/app" },
				{ "openApiUrl", url + "/service" },
			});
		}
	}
}
