/*
 * Redeems a coupon code through the SDK session. UseCoupon checks authorization and a non-empty
 * code before building a request, then logs the server result and hands it to the callback.
 */
using System;
using System.Collections.Generic;
using GalraLin.Common;
using GalraLin.Internal;

namespace GalraLin.SDK
{
    public sealed class NZCoupon
    {
        public static void UseCoupon(string couponCode, Action<NZResult> callback)
        {
            // When AssertCallback returns true for a failed check, the method returns before any
            // request is sent. The NZResult built here carries the error code.
            if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult((int)NZError.NotAuthorizedError), callback))
            {
                return;
            }

            if (NZCore.instance.AssertCallback(!string.IsNullOrEmpty(couponCode), new NZResult((int)NZError.InvalidParameterError, "couponCode is invalid"), callback))
            {
                return;
            }

            var request = NZSessionRequest.UseCouponRequest(couponCode);
            NZCore.instance.SendRequest(request, (NZResult result, Dictionary<string, object> content) =>
            {
                try
                {
                    if (result.isSuccess)
                    {
                        NZDebug.Debug("NZCoupon::UseCoupon result : " + result.ToString());
                    }
                    else
                    {
                        NZDebug.Error("NZCoupon::UseCoupon result : " + result.ToString());
                    }
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                    // If logging throws, the server result is replaced with InternalError carrying
                    // the exception text. A null callback is skipped.
                    result = new NZResult((int)NZError.InternalError, e.ToString());
                }

                if (callback != null)
                {
                    callback(result);
                }
            });
        }
    }
}
