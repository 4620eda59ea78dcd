/*
 * Wraps one promotion record as typed properties over a string-keyed dictionary. Static calls
 * fetch promotions from the server, and an instance call applies one. Each call builds a request
 * through NZSessionRequest and sends it with NZCore.instance.SendRequest. Its response handler
 * logs the result, turns any thrown exception into a ClientException result and then invokes the
 * callback with that result, failure included. Apply sends the record's sequence, so it relies on
 * a record that came from a server response.
 */
using System;
using System.Collections.Generic;
using GalraLin.Common;
using GalraLin.Internal;

namespace GalraLin.SDK
{
    public sealed class NZPromotion : NZObject<string, object>
    {
        public enum NZPromotionType
        {
            Starting,
            Ending,
            Hidden,
        }

        public enum NZPromotionApplyType
        {
            None = 0, // 바로 적용 가능
            Click = 1, // 클릭해야 적용 가능
            Show = 2, // 노출 되어야 적용 가능
        }

        private static readonly string keySequence = "seq";
        private static readonly string keyName = "name";
        private static readonly string keyBeginTime = "beginTime";
        private static readonly string keyEndTime = "endTime";
        private static readonly string keyLinkUrl = "linkUrl";
        private static readonly string keyPortraitImageUrl = "verticalImageUrl";
        private static readonly string keyLandscapeImageUrl = "horizontalImageUrl";
        private static readonly string keyApplyType = "applyType";

        private static readonly string keyApplyTypeShow = "SHOW";
        private static readonly string keyApplyTypeClick = "CLICK";
        private static readonly string keyApplyTypeNone = "NONE";

        /// <summary>
        /// The -1 defaults for sequence, beginTime and endTime differ from the null used for
        /// strings; a record without "seq" makes Apply send -1.
        /// </summary>
        public int sequence { get { return this.GetValueOrDefault(keySequence, -1); } }

        public string name { get { return this.GetValueOrDefault<string, string>(keyName, null); } }

        public long beginTime { get { return this.GetValueOrDefault(keyBeginTime, -1L); } }

        public long endTime { get { return this.GetValueOrDefault(keyEndTime, -1L); } }

        public string linkUrl { get { return this.GetValueOrDefault<string, string>(keyLinkUrl, null); } }

        public string portraitImageUrl { get { return this.GetValueOrDefault<string, string>(keyPortraitImageUrl, null); } }

        public string landscapeImageUrl { get { return this.GetValueOrDefault<string, string>(keyLandscapeImageUrl, null); } }

        public NZPromotionApplyType applyType { get { return this.GetValueOrDefault(keyApplyType, NZPromotionApplyType.None); } }

        public NZPromotion(Dictionary<string, object> dic) : base(dic){}

        /// <summary>
        /// Fetches the Starting or Hidden promotion list; Ending is rejected with InvalidParameter,
        /// and LoadEndingPromotion covers that type.
        /// </summary>
        [ResponseId("promotions")]
        public static void LoadPromotions(NZPromotionType promotionType, Action<NZResult, List<NZPromotion>> callback)
        {
            // Authorization is checked before the type, so an unauthorized caller gets
            // NotAuthorized even with an invalid type. When AssertCallback returns true nothing is
            // sent, and the cast gives null a static type matching the callback's list parameter.
            if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(NZResult.NZResultCode.NotAuthorized), (List<NZPromotion>)null, callback))
            {
                return;
            }

            if (NZCore.instance.AssertCallback(promotionType == NZPromotionType.Starting || promotionType == NZPromotionType.Hidden, 
                new NZResult(NZResult.NZResultCode.InvalidParameter, "type should be Starting or Hidden."), (List<NZPromotion>)null, callback))
            {
                return;
            }

            // Only two values can reach here, so the request carries a flag: Hidden gives true and
            // Starting gives false.
            var hiddenType = promotionType == NZPromotionType.Hidden;
            var request = NZSessionRequest.LoadPromotionsRequest(hiddenType);
            NZCore.instance.SendRequest(request, (result, content) =>
            {
                List<NZPromotion> promotions = null;

                try
                {
                    if (result.isSuccess)
                    {
                        // On success the callback gets a list, which is empty when the key is
                        // missing or the array has no entries; on a server failure it gets null.
                        promotions = new List<NZPromotion>();
                        // The key check guards the indexer against KeyNotFoundException; a value
                        // that is not a List<object> throws InvalidCastException, which is caught
                        // below.
                        if (content.ContainsKey("promotions") && ((List<object>)content["promotions"]).Count > 0)
                        {
                            var datas = (List<object>)content["promotions"];
                            if (datas != null)
                            {
                                foreach (var data in datas)
                                {
                                    // Each element must be a Dictionary<string, object>. If one is
                                    // not, the cast throws and the callback receives the entries
                                    // added so far together with a ClientException result.
                                    promotions.Add(new NZPromotion((Dictionary<string, object>)data));
                                }
                            }
                        }
                        
                        NZDebug.Debug("NZPromotion::LoadPromotions result : " + result);
                    }
                    else
                    {
                        NZDebug.Error("NZPromotion::LoadPromotions result : " + result);
                    }
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                    // Replacing result means the caller sees ClientException with the exception
                    // text as the description, instead of the exception escaping the handler.
                    result = new NZResult(NZResult.NZResultCode.ClientException, e.ToString());
                }

                callback?.Invoke(result, promotions);
            });
        }

        /// <summary>
        /// Fetches the single Ending promotion; the callback gets null when the response has no
        /// "promotion" key or its value is null.
        /// </summary>
        [ResponseId("promotion")]
        public static void LoadEndingPromotion(Action<NZResult, NZPromotion> callback)
        {
            var request = NZSessionRequest.LoadEndingPromotionRequest();
            NZCore.instance.SendRequest(request, (result, content) =>
            {
                NZPromotion promotion = null;

                try
                {
                    if (result.isSuccess)
                    {
                        if (content.ContainsKey("promotion"))
                        {
                            // A value that is not a dictionary throws InvalidCastException here
                            // and ends as a ClientException result with a null promotion.
                            var data = (Dictionary<string, object>)content["promotion"];
                            if (data != null) promotion = new NZPromotion(data);
                        }

                        NZDebug.Debug("NZPromotion::LoadEndingPromotion result : " + result);
                    }
                    else
                    {
                        NZDebug.Error("NZPromotion::LoadEndingPromotion result : " + result);
                    }
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                    result = new NZResult(NZResult.NZResultCode.ClientException, e.ToString());
                }
                callback?.Invoke(result, promotion);
            });
        }

        /// <summary>
        /// Applies this promotion by sending its sequence; the callback receives only the result,
        /// and no response content is read.
        /// </summary>
        public void Apply(Action<NZResult> callback)
        {
            if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult(NZResult.NZResultCode.NotAuthorized), callback))
            {
                return;
            }

            var request = NZSessionRequest.ApplyRequest(sequence);
            NZCore.instance.SendRequest(request, (result, content) =>
            {
                try
                {
                    if (result.isSuccess)
                    {
                        NZDebug.Debug("NZPromotion::Apply result : " + result);
                    }
                    else
                    {
                        NZDebug.Error("NZPromotion::Apply result : " + result);
                    }
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                    result = new NZResult(NZResult.NZResultCode.ClientException, e.ToString());
                }

                callback?.Invoke(result);
            });
        }
    }
}
