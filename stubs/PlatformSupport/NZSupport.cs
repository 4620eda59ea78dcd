// Stand-in for the platform's support views (its customer-support and notice web pages, which the platform serves and
// which are not here), compiled into LorraVio, where the desktop broker finds it as "Support": the support view opens
// nothing, and the notice view is closed at once with no link chosen.
using System;
using GalraLin.SDK;

namespace LorraVio.SDK
{
	public sealed class NZSupport
	{
		public static void ShowCSView()
		{
		}

		// the result and the deep link the player chose in the notices (none)
		public static void ShowNoticeView(Action<NZResult, string> callback)
		{
			callback(new NZResult(200), null);
		}
	}
}
