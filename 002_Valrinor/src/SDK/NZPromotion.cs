/*
 * Wraps one promotion record and loads or applies promotions on the server. Each property reads
 * one key of the wrapped dictionary and falls back to -1, null or None when the key is absent. The
 * private underscore methods start a request with InterfaceBroker.RequestAsync and return its
 * Future, forwarding any callback. The public blocking overloads call Acquire(true), which throws
 * on the main thread, while the callback overloads run the private method inside Async.RunAsync.
 */
using System.Collections.Generic;
using Valrinor.SDK.Internal;

namespace Valrinor.SDK
{
    [System.Serializable]
    public sealed class NZPromotion : NZObject<string, object>
    {
        public enum NZPromotionType {
            Starting = 0,
            Ending = 1,
            Hidden = 2,
        }

        public enum NZPromotionApplyType {
            None = 0,
            Click = 1,
            Show = 2,
        }

        private static readonly string keySequence = "seq";
        private static readonly string keyName = "name";
        private static readonly string keyBeginTime = "beginTime";
        private static readonly string keyEndTime = "endTime";
        private static readonly string keyLinkUrl = "linkUrl";
        /// <summary>
        /// The server keys the portrait and landscape images as "verticalImageUrl" and
        /// "horizontalImageUrl".
        /// </summary>
        private static readonly string keyPortraitImageUrl = "verticalImageUrl";
        private static readonly string keyLandscapeImageUrl = "horizontalImageUrl";
        private static readonly string keyApplyType = "applyType";

        public int sequence {
            get {
                // -1 marks a missing sequence, and beginTime and endTime use the same marker.
                return this.GetValueOrDefault<string, int> (keySequence, -1);
            }
        }

        public string name {
            get {
                return this.GetValueOrDefault<string, string> (keyName, null);
            }
        }

        public long beginTime {
            get {
                return this.GetValueOrDefault<string, long> (keyBeginTime, -1);
            }
        }

        public long endTime {
            get {
                return this.GetValueOrDefault<string, long> (keyEndTime, -1);
            }
        }

        public string linkUrl {
            get {
                return this.GetValueOrDefault<string, string> (keyLinkUrl, null);
            }
        }


        public string portraitImageUrl {
            get {
                return this.GetValueOrDefault<string, string> (keyPortraitImageUrl, null);
            }
        }

        public string landscapeImageUrl {
            get {
                return this.GetValueOrDefault<string, string> (keyLandscapeImageUrl, null);
            }
        }

        public NZPromotionApplyType applyType {
            get {
                return this.GetValueOrDefault<string, NZPromotionApplyType> (keyApplyType, NZPromotionApplyType.None);
            }
        }

        /// <summary>
        /// Instances are built only from reply dictionaries by the loaders below.
        /// </summary>
        internal NZPromotion (Dictionary<string, object> dic) : base(dic)
        {}

        /* public methods */
        private static Future<NZResult<List<NZPromotion>>> _LoadPromotions (NZPromotionType type, System.Action<NZResult<List<NZPromotion>>> callback = null)
        {
            using (new Valrinor.Internal.Logger()) {
                return Internal.InterfaceBroker.RequestAsync(
                    "Valrinor://Promotion.loadPromotions",
                    () => new Dictionary<string, object> {
                        {"promotionType", type.ToString ()}
                    },
                    (code, description, contents) => {
                        List<NZPromotion> list = new List<NZPromotion>();
						// Logs the runtime type of the promotions value for debugging.
						if (code == NZResult.NZResultCode.Success) Base.NZDebug.Verbose (contents["promotions"].GetType().Name);
						// Promotions arrive as object[] here, unlike player lists, and the array
						// is read only after the code check.
						if (code == NZResult.NZResultCode.Success && ((object[])contents ["promotions"]).Length > 0) {
                            // Every element must be a Dictionary<string, object>. An empty array
                            // or a failed reply yields an empty list, not null.
                            foreach (Dictionary<string, object> dic in (object[])contents ["promotions"]) {
                                list.Add(new NZPromotion(dic));
                            }
                        }
						return list;
                    },
					null,
					callback
                );
            }
        }

        public static NZResult<List<NZPromotion>> LoadPromotions (NZPromotionType type)
        {
            // Acquire(true) throws InvalidOperationException when called on the main thread, so
            // use the callback overloads there.
            return _LoadPromotions (type).Acquire(true);
        }
			
        public static void LoadPromotions (NZPromotionType type, System.Action<NZResult<List<NZPromotion>>> callback)
        {
			Async.RunAsync (() => _LoadPromotions (type, callback));
		}

        public static void LoadPromotions (NZPromotionType type, System.Action<NZResult, List<NZPromotion>> callback)
        {
			// Adapts the one-argument callback that _LoadPromotions forwards into the two-argument
			// form, passing the list as the second argument.
			Async.RunAsync (() => _LoadPromotions (type, (result) => {
				callback (result, result.content);
			}));
		}
			
		private static Future<NZResult<NZPromotion>> _LoadEndingPromotion (System.Action<NZResult<NZPromotion>> callback = null)
		{
			using (new Valrinor.Internal.Logger()) {
				return Internal.InterfaceBroker.RequestAsync(
					"Valrinor://Promotion.loadEndingPromotion",
					() => new Dictionary<string, object> {
					},
					(code, description, contents) => {
						if (code == NZResult.NZResultCode.Success) {
							// On failure the content is null, so callers must check the code
							// before using it.
							return new NZPromotion ((Dictionary<string, object>)contents ["promotion"]);
						}
						return null;
					},
					null,
					callback
				);
			}
		}
			
		public static NZResult<NZPromotion> LoadEndingPromotion ()
		{
			return _LoadEndingPromotion ().Acquire (true);
		}
			
		public static void LoadEndingPromotion (System.Action<NZResult<NZPromotion>> callback)
		{
			Async.RunAsync (() => _LoadEndingPromotion (callback));
		}

		public static void LoadEndingPromotion (System.Action<NZResult, NZPromotion> callback)
		{
			// Unlike the overload above, this one runs the blocking LoadEndingPromotion inside
			// RunAsync and hands the callback to RunAsync itself.
			Async.RunAsync (() => LoadEndingPromotion (), callback);
		}

        private Future<NZResult> _Apply (System.Action<NZResult> callback = null)
        {
            using (new Valrinor.Internal.Logger()) {
                return Internal.InterfaceBroker.RequestAsync(
                    "Valrinor://Promotion.apply",
                    () => new Dictionary<string, object> {
                        {"promotion", this.AsDictionary()}
                    },
					null,
					callback
                );
            }
        }

        public NZResult Apply ()
        {
            // Blocks until the server replies, and throws when called on the main thread.
            return _Apply ().Acquire (true);
        }

        public void Apply (System.Action<NZResult> callback)
        {
			Async.RunAsync (() => _Apply (callback));
        }
    }
}
