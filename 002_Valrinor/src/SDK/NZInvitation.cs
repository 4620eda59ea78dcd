/*
 * Wraps two invitation calls to InterfaceBroker. Each has a synchronous form that returns the
 * Acquire(false) result and a callback form that runs the synchronous one through
 * Internal.Async.RunAsync.
 */
using System;
using System.Collections.Generic;

namespace Valrinor.SDK
{
    public class NZInvitation
    {
        /// <summary>
        /// Reachable only through the callback overload below. It sends an empty payload with no
        /// response parser, so the NZResult carries only the outcome and no data.
        /// </summary>
        private static NZResult ShowShareCouponPopup()
        {
            //상용화 가능한 로그
            using (new Valrinor.Internal.Logger())
            {
                return Internal.InterfaceBroker.Request(
                "Valrinor://Invitation.showShareCouponPopup",
                () =>
                {
                    return new Dictionary<string, object> { };
                }
                , null).Acquire(false);
            }
        }

        public static void ShowShareCouponPopup(Action<NZResult> callback)
        {
            // RunAsync is given the synchronous call as the work and the caller's callback to
            // receive its NZResult.
            Internal.Async.RunAsync(() =>
            {
                return ShowShareCouponPopup();
            }, callback);
        }

        /// <summary>
        /// Moves to invite webview
        /// </summary>
        public static NZResult<string> ShowInvitationWebView()
        {
            //상용화 가능한 로그
            using (new Valrinor.Internal.Logger())
            {
                return Internal.InterfaceBroker.Request<string>(
                  "Valrinor://Invitation.showInvitationWebView",
                  () =>
                  {
                      return new Dictionary<string, object> { };
                  }
                  , (code, description, content) =>
                  {
                      // Only a success code reads deepLinkUrl from the content, and any other code
                      // gives a null value. On success, a missing key throws KeyNotFoundException.
                      if (code == NZResult.NZResultCode.Success)
                      {
                          return (string)content["deepLinkUrl"];
                      }
                      return null;
                  }, null).Acquire(false);
            }
        }

        public static void ShowInvitationWebView(Action<NZResult<string /*새로운 url*/>> callback)
        {
            Internal.Async.RunAsync(() =>
            {
                return ShowInvitationWebView();
            }, callback);
        }
    }
}
