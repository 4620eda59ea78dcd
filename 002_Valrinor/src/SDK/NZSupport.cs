/*
 * Opens the customer-support, notice and event screens by sending a request URI to InterfaceBroker
 * with a delegate that builds its parameter dictionary. Each request is made inside a
 * Valrinor.Internal.Logger using-block. The callback form of the notice view goes through
 * RequestAsync and passes the caller the deep link found in the response, if any.
 */
using System;
using System.Collections.Generic;
using Valrinor.Base;
using Valrinor.SDK.Internal;

namespace Valrinor.SDK
{
	/**
	 * @brief Central Support Controller
	 * Controller provides Smartsupport and Notices.
	 */
	public sealed class NZSupport
	{
		/**
		 * @brief Show CS view
		 */	
		public static void ShowCSView()
		{
			using (new Valrinor.Internal.Logger())
			{
				InterfaceBroker.Request("Valrinor://Support.showCSView", delegate ()
				{
					// This screen takes no parameters, so the request carries an empty dictionary.
					return new Dictionary<string, object> { };
				});
			}
		}

		/**
		 * @brief Show notice view
		 */
		[Obsolete]
		public static void ShowNoticeView()
		{
			using (new Valrinor.Internal.Logger())
			{
				InterfaceBroker.Request("Valrinor://Support.showNoticeView", delegate ()
				{
					return new Dictionary<string, object> { };
				});
			}
		}
		
		public static void ShowNoticeView(string noticeKey)
		{
			using (new Valrinor.Internal.Logger())
			{
				InterfaceBroker.Request("Valrinor://Support.showNoticeView", delegate ()
				{
					// The notice key is passed through unchanged, with no null or empty check
					// here.
					var ret = new Dictionary<string, object> { { "noticeKey", noticeKey } };
					return ret;
				});
			}
		}

		private static void _ShowNoticeView(Action<NZResult<String>> callback)
        {
			using(new Valrinor.Internal.Logger())
            {
				InterfaceBroker.RequestAsync("Valrinor://Support.showNoticeView", delegate ()
                {
					return new Dictionary<string, object>();
				},
				delegate (int code, string description, Dictionary<string, object> content)
				{
					if(code == NZResult.NZResultCode.Success)
                    {
						// A successful response without a deepLinkUrl key gives null, as a failed
						// one does, so null alone does not tell the caller which case happened.
						if (content.ContainsKey("deepLinkUrl")) {
							return (string)content["deepLinkUrl"];
						}
                    }
					return null;
				}, 
				null, callback);
			}

		}
		public static void ShowNoticeView(Action<NZResult<String>> callback)
		{
			_ShowNoticeView(callback);
		}

		/**
		 * @brief Show event view with param
		 * 
		 * @param eventKey : eventKey
		 */
		public static void ShowEventView(string eventKey)
		{
			using (new Valrinor.Internal.Logger())
			{
				InterfaceBroker.Request("Valrinor://Support.showEventView", delegate ()
				{
					var ret = new Dictionary<string, object> { { "eventKey", eventKey } };

					return ret;
				});
			}
		}
	}
}
