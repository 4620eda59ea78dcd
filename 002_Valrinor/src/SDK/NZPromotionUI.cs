/*
 * Both entry points share Show, which sends an asynchronous broker request whose argument builder
 * returns null, then maps the reply. On success the callback's value is contents["deepLinkUrl"]
 * cast to string; any other code gives null.
 */
using System;
using System.Collections.Generic;

namespace Valrinor.SDK
{
    /// <summary>
    /// Shows the promotion popups; the callback gets the deep link the player chose, if any.
    /// </summary>
    public sealed class NZPromotionUI
    {
        public static void ShowStartingPromotionPopups(Action<NZResult<string>> callback)
        {
            Show("Valrinor://PromotionUI.showStartingPromotionPopups", callback);
        }

        public static void ShowEndingPromotionPopups(Action<NZResult<string>> callback)
        {
            // The uri's last segment is singular, showEndingPromotionPopup, unlike the starting
            // call's plural form.
            Show("Valrinor://PromotionUI.showEndingPromotionPopup", callback);
        }

        private static void Show(string uri, Action<NZResult<string>> callback)
        {
            Internal.InterfaceBroker.RequestAsync(uri,
                () => null,
                (code, description, contents) => code == NZResult.NZResultCode.Success ? (string)contents["deepLinkUrl"] : null,
                null,
                callback);
        }
    }
}
