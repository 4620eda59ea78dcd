/*
 * Sends coupon requests through InterfaceBroker, one to open a coupon popup and one to redeem a
 * code, each through a private worker that returns a Future. It also defines the result codes a
 * redemption can report.
 */
using System;
using System.Collections.Generic;

using Valrinor.Base;
using Valrinor.SDK.Internal;
using Valrinor.Internal;

namespace Valrinor.SDK
{
    public sealed class NZCoupon
    {
        #region API
        static Future<NZResult> _ShowCouponPopup(Action<NZResult> callback)
        {
            using (new Logger())
            {
                // The popup request has no parameters and only a callback overload; there is no
                // synchronous form.
                return InterfaceBroker.RequestAsync("Valrinor://Coupon.showCouponPopup",
                    () => new Dictionary<string, object>(),
                    null,
                    callback);
            }
        }

        public static void ShowCouponPopup(Action<NZResult> callback)
        {
            _ShowCouponPopup(callback);
        }

        static Future<NZResult> _UseCoupon(String couponCode, Action<NZResult> callback)
        {
            using (new Logger())
            {
                // The coupon code is the only parameter and is passed on exactly as given,
                // including null.
                return InterfaceBroker.RequestAsync("Valrinor://Coupon.useCoupon",
                    () => new Dictionary<string, object>()
                    {
                        { "couponCode", couponCode }
                    },
                    null,
                    callback);
            }
        }

        public static NZResult UseCoupon(String couponCode)
        {
            var future = _UseCoupon(couponCode, null);

            // Passes false to Acquire, unlike the synchronous auth calls, which pass true.
            return future.Acquire(false);
        }

        public static void UseCoupon(string couponCode, Action<NZResult> callback)
        {
            _UseCoupon(couponCode, callback);
        }
        #endregion
        public enum _NZCouponResultCode
        {
            CouponInvalid = 403,
            CouponUsed = 460,
            CouponSoldout = 461,
            CouponExpired = 462,
            CouponExceed = 463,
            CouponNotOwner = 464,
            CouponServerError = 503
        }
        /// <summary>
        /// Holds the same values as the enum above as int fields and adds CouponInProgressing, 465,
        /// which the enum lacks. 403 and 503 lie outside the 460–465 block.
        /// </summary>
        public class NZCouponResultCode
        {
            public static readonly int CouponInvalid = 403;
            public static readonly int CouponUsed = 460;
            public static readonly int CouponSoldout = 461;
            public static readonly int CouponExpired = 462;
            public static readonly int CouponExceed = 463;
            public static readonly int CouponNotOwner = 464;
            public static readonly int CouponInProgressing = 465;

            public static readonly int CouponServerError = 503;
        }
    }
}
