using System;
using System.Collections.Generic;
using Valrinor.Base;
using Valrinor.SDK.Internal;

namespace Valrinor.SDK
{
	using Dict=Dictionary<string, object>;
	/**
	 * @brief Provides the app the Terms of Service required current.
	 * 		NZTerms controller provides the Terms of Service and Privacy Policy service for developers.
	 */
	public sealed class NZTerms
	{
		/* @brief Identify Service Terms */
		public static readonly string TermsCodeService = "E001";
		/* @brief Identify Privacy terms */
		public static readonly string TermsCodePrivacy = "E002";
		/* @brief Identify Player Push terms */
		public static readonly string TermsCodePushPlayer = "N002";
		/* @brief Identify night push terms */
		public static readonly string TermsCodePushNight = "N003";

		/**
		 * @brief Flag of new terms.
		 * 
		 * Checks the user's agreement status by checking the server with a version number when the terms return true. 
		 */
		public static bool hasNewTerms
		{
			get
			{
				// Blocks until the native side answers. A reply without "hasNewTerms" throws
				// KeyNotFoundException, and a non-bool value throws InvalidCastException.
				return InterfaceBroker.Request("Valrinor://Terms.hasNewTerms",
				() => new Dict(),
				(code, description, contents) => (bool)contents["hasNewTerms"]).Acquire().content;
			}
		}

		/**
		 * @brief Terms version number string
		 */
		public static string termsVersion
		{
			get
			{
				// Blocks like hasNewTerms does. The cast to string lets a null value through as
				// null.
				return InterfaceBroker.Request("Valrinor://Terms.getTermsVersion",
				() => new Dict(),
				(code, description, contents) => (string)contents["termsVersion"]).Acquire().content;
			}
		}


		/**
		 * @brief Provides the specified terms.
		 *
		 * 	@param termsCode		:Provides the terms url corresponding to the termsCode.
		 *
		 */
		public static void ShowTermsView(string termsCode)
		{
			using (new Valrinor.Internal.Logger())
			{
				InterfaceBroker.Request("Valrinor://Terms.showTermsView",
				() => new Dict { { "termsCode", termsCode } });
			}
		}

		/**
		 * @brief Save the terms consent status.
		 * 
		 * 	@param termsVersion		:Version to save agreement
		 * 	@param agreements		:Agreement status data (required list is included)
		 * 
		 * 	@return
		 *  @retval NZResultCode		Result code
		 */
		public static NZResult SaveAgreement(string termsVersion, Dictionary<string, bool> agreements)
		{
			using(new Valrinor.Internal.Logger())
			{
				// Acquire() blocks the calling thread until the reply arrives. Use the callback
				// overload to avoid stalling the main thread.
				return InterfaceBroker.Request("Valrinor://Terms.saveAgreement",
				delegate ()
				{
					// The agreements dictionary is passed by reference. Changing it before the
					// request is serialized could alter what gets sent.
					var ret = new Dictionary<string, object>
					{
						{"agreements", agreements }
						, {"termsVersion", termsVersion }
					};
					return ret;
				}).Acquire();
			}
		}

		public static void SaveAgreement(string termsVersion, Dictionary<string, bool>agreements, Action<NZResult> callback)
		{
			// Runs the blocking overload on the async helper and hands its NZResult to the
			// callback.
			Async.RunAsync(() => SaveAgreement(termsVersion, agreements), callback);
		}
	}

}
