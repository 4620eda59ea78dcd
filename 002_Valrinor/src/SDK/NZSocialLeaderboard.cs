using System;
using System.Collections.Generic;
using Valrinor.Internal;
using Valrinor.SDK.Internal;

namespace Valrinor.SDK
{
	public class NZSocialLeaderboard
	{
        // NZSocialRankingInfo
        public class NZSocialRankingInfo : NZObject<string, object>
        {
            /// <summary>
            /// Initializes a new instance of the <see cref="Valrinor.SDK.NZSocialLeaderboard+NZSocialRankingInfo"/> class.
            /// </summary>
            /// <param name="dic">Raw Dictionary.</param>
            internal NZSocialRankingInfo(Dictionary<string, object> dic) : base(dic)
            {
            }

            #region Key
            /// <summary>
            /// Keys read by the accessors below; the ranking property reads "rank", not "ranking".
            /// </summary>
            static readonly string keyPlayerId = "playerId";
            static readonly string keyRanking = "rank";
            static readonly string keyScore = "score";
            #endregion Key

            #region Accessor
            /// <summary>
            /// Gets the player identifier.
            /// </summary>
            /// <value>The player identifier.</value>
            public string playerId { 
                get {
                    // A null fallback for the player id, cast so that the string overload of
                    // GetValueOrDefault is chosen.
                    return this.GetValueOrDefault(keyPlayerId, (string)null);
                }
            }

            /// <summary>
            /// Gets the ranking number.
            /// </summary>
            /// <value>The ranking number.</value>
            public int ranking { 
                get {
                    // -1 is the fallback handed to GetValueOrDefault for "rank".
                    return this.GetValueOrDefault(keyRanking, -1);
                }
            }

            /// <summary>
            /// Gets the score.
            /// </summary>
            /// <value>The score.</value>
            public long score { 
                get {
                    // -1L keeps the fallback argument a long, matching the score property type.
                    return this.GetValueOrDefault(keyScore, -1L);
                }
            }
            #endregion
        }

        // NZSocialRankingResponse
        public class NZSocialRankingResponse {
            /// <summary>
            /// Starts with an empty list, so a failed load still returns a non-null list to
            /// iterate.
            /// </summary>
            public NZSocialRankingResponse()
            {
                socialRankingInfos = new List<NZSocialRankingInfo>();
            }

            public List<NZSocialRankingInfo> socialRankingInfos { get; internal set; }
            /// <summary>
            /// Stays 0 unless the load succeeds, because the converter assigns it only on Success.
            /// </summary>
            public int seasonSeq { get; internal set;}
        }
        
        /// <summary>
        /// Current-season load. It calls Acquire(true), whereas the log and review calls use
        /// Acquire(false).
        /// </summary>
        public static NZResult<NZSocialRankingResponse> LoadSocialRankings(string leaderboardId, List<string> playerIds) {
            return InterfaceBroker.Request("Valrinor://SocialLeaderboard.loadSocialRankings",
                                           () => new Dictionary<string, object> {
                                           {"leaderboardId", leaderboardId},
                                           {"playerIds", playerIds}
                                       },
                                           delegate(int code, string description, Dictionary<string, object> content) {
                var response = new NZSocialRankingResponse();
                    if (code == NZResult.NZResultCode.Success) {
                        // The reply array must be an object[] whose elements are dictionaries;
                        // each one is cast and wrapped, so two entries give two
                        // NZSocialRankingInfo objects in reply order, and an empty array leaves
                        // the list empty.
                        if (((Object[])content["socialRankingInfos"]).Length > 0) {
                            foreach (var each in (Object[])content["socialRankingInfos"]) {
                                response.socialRankingInfos.Add(new NZSocialRankingInfo((Dictionary<string, object>)each));
                            }
                       }
                        // An unboxing cast: seasonSeq must be a boxed int, and a boxed long would
                        // throw InvalidCastException.
                        response.seasonSeq = (int)content["seasonSeq"];
                   }

                    return response;
            }).Acquire(true);
        }

        public static void LoadSocialRankings(string leaderboardId, List<string> playerIds, Action<NZResult<NZSocialRankingResponse>> callback)
        {
            // Wraps the synchronous load and passes its NZResult to callback.
            Async.RunAsync(() => LoadSocialRankings(leaderboardId, playerIds), callback);
        }

        public static NZResult<NZSocialRankingResponse> LoadSocialLastSeasonRankings(string leaderboardId, List<string> playerIds)
        {
            // Same request and conversion as LoadSocialRankings, sent to
            // loadSocialLastSeasonRankings.
            return InterfaceBroker.Request("Valrinor://SocialLeaderboard.loadSocialLastSeasonRankings",
                                           () => new Dictionary<string, object> {
                                               {"leaderboardId", leaderboardId},
                                               {"playerIds", playerIds}
                                           },
                                           delegate(int code, string description, Dictionary<string, object> content)
                                           {
                                               var response = new NZSocialRankingResponse();
                                               if (code == NZResult.NZResultCode.Success)
                                               {
                                                   if (((Object[]) content["socialRankingInfos"]).Length > 0)
                                                   {
                                                       foreach (var each in (Object[]) content["socialRankingInfos"])
                                                       {
                                                           response.socialRankingInfos.Add(
                                                               new NZSocialRankingInfo(
                                                                   (Dictionary<string, object>) each));
                                                       }
                                                   }

                                                   // Set only on success; as above, the value must be a
                                                   // boxed int.
                                                   response.seasonSeq = (int) content["seasonSeq"];
                                               }

                                               return response;
                                           }).Acquire(true);
        }

        public static void LoadSocialLastSeasonRankings(string leaderboardId, List<string> playerIds,
            Action<NZResult<NZSocialRankingResponse>> callback)
        {
            // Callback form of the previous-season load, run through Async.RunAsync.
            Async.RunAsync(() => LoadSocialLastSeasonRankings(leaderboardId, playerIds), callback);
        }
    }
}
