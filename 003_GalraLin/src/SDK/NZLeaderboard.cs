/*
 * Wraps leaderboard calls over the SDK session: reporting a score, saving per-player ranking
 * properties, and loading one's own ranking or a range of rankings. Every call first checks
 * authorization through NZCore.AssertCallback, builds a NZSessionRequest, and sends it through
 * NZCore.SendRequest. The response lambda logs the result, turns any exception into an
 * InternalError result, and invokes the callback if one was given. Ranking data is exposed through
 * NZRankingInfo, a dictionary-backed view whose getters return -1 or empty values for missing
 * keys, and through two response classes holding the season number, player count and entries.
 */
using System;
using System.Collections.Generic;
using GalraLin.Common;
using GalraLin.Internal;

namespace GalraLin.SDK
{
    public sealed class NZLeaderboard
    {
        /// <summary>
        /// Result of LoadMyRanking. Its properties keep their defaults, 0 and null, when the
        /// request fails, because the object is handed to the callback either way.
        /// </summary>
        public class NZMyRankingResponse
        {
            public NZMyRankingResponse()
            {
            }

            /// <summary>
            /// 총 플레이어 수
            /// </summary>
            public int totalPlayerCount { get; internal set; }

            /// <summary>
            /// 현재 리더보드 시즌 번호
            /// </summary>
            public int seasonSeq { get; internal set; }

            /// <summary>
            /// 내 랭킹 정보
            /// </summary>
            public NZRankingInfo rankingInfo { get; internal set; }
        }

        public class NZRankingResponse
        {
            public NZRankingResponse()
            {
                // The list starts empty rather than null, so callers can iterate it even after a
                // failed LoadRankings.
                rankingInfos = new List<NZRankingInfo>();
            }

            /// <summary>
            /// 총 플레이어 수
            /// </summary>
            public int totalPlayerCount { get; internal set; }

            /// <summary>
            /// 현재 리더보드 시즌 번호
            /// </summary>
            public int seasonSeq { get; internal set; }

            /// <summary>
            /// 랭킹 정보
            /// </summary>
            public List<NZRankingInfo> rankingInfos { get; internal set; }
        }

        /// <summary>
        /// Read-only view over one ranking entry dictionary. Score and rank fields sit at the top
        /// level, while playerId and the custom properties sit inside the nested "player" object.
        /// </summary>
        public class NZRankingInfo : NZObject<string, object>
        {
            private static readonly string keyPlayer = "player";
            private static readonly string keyPlayerId = "playerId";
            private static readonly string keyRanking = "rank";
            private static readonly string keyScore = "score";
            private static readonly string keyLastSeasonRanking = "lastSeasonRank";
            private static readonly string keyLastSeasonScore = "lastSeasonScore";
            private static readonly string keyRankingProperties = "customProperty";

            /// <summary>
            /// Builds a new wrapper on every read, or returns null when the entry has no "player"
            /// dictionary. A caller reading it twice, as playerId does, gets two separate wrapper
            /// objects.
            /// </summary>
            NZObject<string, object> player
            {
                get
                {
                    var playerDic = this.GetValueOrDefault<string, Dictionary<string, object>>(keyPlayer, null);
                    if (playerDic == null)
                    {
                        return null;
                    }

                    return new NZObject<string, object>(playerDic);
                }
            }

            public string playerId
            {
                get
                {
                    if (player != null)
                    {
                        return player.GetValueOrDefault<string, string>(keyPlayerId, null);
                    }
                    return null;
                }
            }

            /// <summary>
            /// Never returns null. A missing player, a missing "customProperty" key, or a null
            /// stored value each give a new empty dictionary.
            /// </summary>
            public Dictionary<string, object> rankingProperties
            {
                get
                {
                    if (player != null)
                    {
                        var props = player.GetValueOrDefault<string, Dictionary<string, object>>(keyRankingProperties, new Dictionary<string, object>());
                        if (props == null)
                        {
                            return new Dictionary<string, object>();
                        }
                        return props;
                    }
                    return new Dictionary<string, object>();
                }
            }

            /// <summary>
            /// -1 marks a missing value here and in the three getters below, so a real rank or
            /// score of -1 cannot be told apart from an absent one.
            /// </summary>
            public int ranking
            {
                get
                {
                    return this.GetValueOrDefault(keyRanking, -1);
                }
            }

            public long score
            {
                get
                {
                    return this.GetValueOrDefault(keyScore, -1L);
                }
            }

            public int lastSeasonRanking
            {
                get
                {
                    return this.GetValueOrDefault(keyLastSeasonRanking, -1);
                }
            }

            public long lastSeasonScore
            {
                get
                {
                    return this.GetValueOrDefault(keyLastSeasonScore, -1L);
                }
            }

            /// <summary>
            /// Internal, so only code in the SDK assembly, such as the load methods below, builds
            /// entries from response dictionaries.
            /// </summary>
            internal NZRankingInfo(Dictionary<string, object> dic)
                : base(dic)
            {
            }
        }

        public NZLeaderboard()
        {

        }

        /// <summary>
        /// 리더보드에 정수만 보고할 수 있습니다.
        /// </summary>
        /// <param name="leaderboardId">보고하려는 리더보드 ID</param>
        /// <param name="score">보고하려는 score</param>
        /// <param name="callback">비동기 결과를 처리하는 콜백</param>
        public static void ReportScore(string leaderboardId, long score, Action<NZResult> callback)
        {
            // Authorization is checked before the id, so an unauthorized caller gets
            // NotAuthorizedError even when the id is empty.
            if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult((int)NZError.NotAuthorizedError), callback))
            {
                return;
            }

            if (NZCore.instance.AssertCallback(!string.IsNullOrEmpty(leaderboardId), new NZResult((int)NZError.InvalidParameterError, "leaderboardId is invalid"), callback))
            {
                return;
            }

            // The score is sent as given. No range check is made here, so zero and negative values
            // go into the request too.
            var request = NZSessionRequest.ReportScoreRequest(NZCore.instance.authData, leaderboardId, score);
            NZCore.instance.SendRequest(request, (NZResult result, Dictionary<string, object> content) =>
            {
                try
                {
                    if (result.isSuccess)
                    {
                        NZDebug.Debug("NZLeaderBoard::ReportScore result : " + result.ToString());
                    }
                    else
                    {
                        NZDebug.Error("NZLeaderBoard::ReportScore result : " + result.ToString());
                    }
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                    // The exception text replaces the server result, so the callback sees
                    // InternalError instead of the original outcome.
                    result = new NZResult((int)NZError.InternalError, e.ToString());
                }

                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        /// <summary>
        /// 해당 Key에 대한 랭킹 커스텀 정보를 저장합니다
        /// </summary>
        /// <param name="key">키</param>
        /// <param name="value">값</param>
        /// <param name="callback">저장이 끝났을 때 불리는 콜백</param>
        public static void SaveRankingProperty(string key, string value, Action<NZResult> callback)
        {
            if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult((int)NZError.NotAuthorizedError), callback))
            {
                return;
            }

            // Sends a single key-value pair through the same request builder as
            // SaveRankingProperties. Neither the key nor the value is validated here.
            var request = NZSessionRequest.SetPlayerRequest(NZCore.instance.authData, new Dictionary<string, string>() { { key, value } });
            NZCore.instance.SendRequest(request, (NZResult result, Dictionary<string, object> content) =>
            {
                try
                {
                    if (result.isSuccess)
                    {
                        NZDebug.Debug("NZLeaderBoard::SaveRankingProperty result : " + result.ToString());
                    }
                    else
                    {
                        NZDebug.Error("NZLeaderBoard::SaveRankingProperty result : " + result.ToString());
                    }
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                    result = new NZResult((int)NZError.InternalError, e.ToString());
                }

                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        /// <summary>
        /// 여러 Key에 대한 랭킹 커스텀 정보를 저장합니다
        /// </summary>
        /// <param name="properties">키-값 리스트</param>
        /// <param name="callback">저장이 끝났을 때 불리는 콜백</param>
        public static void SaveRankingProperties(Dictionary<string, string> properties, Action<NZResult> callback)
        {
            if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult((int)NZError.NotAuthorizedError), callback))
            {
                return;
            }

            // The caller's dictionary is passed on directly, so the whole set goes out in one
            // request. Apart from authorization, there is no parameter check.
            var request = NZSessionRequest.SetPlayerRequest(NZCore.instance.authData, properties);
            NZCore.instance.SendRequest(request, (NZResult result, Dictionary<string, object> content) =>
            {
                try
                {
                    if (result.isSuccess)
                    {
                        NZDebug.Debug("NZLeaderBoard::SaveRankingProperties result : " + result.ToString());
                    }
                    else
                    {
                        NZDebug.Error("NZLeaderBoard::SaveRankingProperties result : " + result.ToString());
                    }
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                    result = new NZResult((int)NZError.InternalError, e.ToString());
                }

                if (callback != null)
                {
                    callback(result);
                }
            });
        }

        /// <summary>
        /// Extended entry whose three properties read their own keys, such as "lastSeasonRanking"
        /// and "lastSeasonNo", through GetEnumValueOrDefault. They hide the base members of the
        /// same name, so the key read depends on the reference's static type. Through an
        /// NZRankingInfo reference, lastSeasonRanking reads "lastSeasonRank" instead.
        /// </summary>
        public class NZExtendedRankingInfo : NZRankingInfo
        {
            private static readonly string keyLastSeasonRanking = "lastSeasonRanking";
            private static readonly string keyLastSeasonScore = "lastSeasonScore";
            private static readonly string keyLastSeasonNo = "lastSeasonNo";

            public int lastSeasonRanking
            {
                get
                {
                    return this.GetEnumValueOrDefault(keyLastSeasonRanking, -1);
                }
            }

            public long lastSeasonScore
            {
                get
                {
                    return this.GetEnumValueOrDefault(keyLastSeasonScore, -1L);
                }
            }

            public int lastSeasonNo
            {
                get
                {
                    return this.GetEnumValueOrDefault(keyLastSeasonNo, -1);
                }
            }

            internal NZExtendedRankingInfo(Dictionary<string, object> dic)
                : base(dic)
            {
            }
        }

        [ResponseId("")]
        public static void LoadMyRanking(string leaderboardId, Action<NZResult, NZMyRankingResponse> callback)
        {
            // This overload also takes a response argument, passed as null. The id check below
            // casts its null to NZMyRankingResponse so the overload's response type matches the
            // callback.
            if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult((int)NZError.NotAuthorizedError), null, callback))
            {
                return;
            }

            // leaderboardId
            if (NZCore.instance.AssertCallback(!string.IsNullOrEmpty(leaderboardId), new NZResult((int)NZError.InvalidParameterError, "leaderboardId is invalid"), (NZMyRankingResponse)null, callback))
            {
                return;
            }

            // Only the player id from authData is sent, unlike ReportScore, which passes the whole
            // authData.
            var request = NZSessionRequest.GetRankRequest(NZCore.instance.authData.playerId, leaderboardId);
            NZCore.instance.SendRequest(request, (NZResult result, Dictionary<string, object> content) =>
            {
                NZMyRankingResponse response = null;

                // Created before the request outcome is known, so a failed or throwing response
                // still hands the callback an empty object rather than null.
                response = new NZMyRankingResponse();

                try
                {
                    if (result.isSuccess)
                    {
                        NZDebug.Debug("NZLeaderBoard::LoadMyRanking result : " + result.ToString());

                        // The response must carry a "seasonInfo" dictionary with "seq", plus a
                        // top-level "leaderboardSize". A missing key or wrong type throws and
                        // becomes InternalError. Convert.ToInt32 accepts boxed numeric types, for
                        // example a boxed long 120 gives 120.
                        var seasonInfo = (Dictionary<string, object>)content["seasonInfo"];

                        response.seasonSeq = Convert.ToInt32(seasonInfo["seq"]);
                        response.totalPlayerCount = Convert.ToInt32(content["leaderboardSize"]);
                        // The whole response dictionary becomes the ranking entry, so rank, score
                        // and player are read from its top level.
                        response.rankingInfo = new NZRankingInfo(content);
                    }
                    else
                    {
                        NZDebug.Error("NZLeaderBoard::LoadMyRanking result : " + result.ToString());
                    }
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                    result = new NZResult((int)NZError.InternalError, e.ToString());
                }

                if (callback != null)
                {
                    callback(result, response);
                }
            });
        }

        [ResponseId("")]
        public static void LoadRankings(string leaderboardId, int beginRanking, int endRanking, Action<NZResult, NZRankingResponse> callback)
        {
            if (NZCore.instance.AssertCallback(NZCore.instance.isAuthorized, new NZResult((int)NZError.NotAuthorizedError), null, callback))
            {
                return;
            }

            // leaderboardId
            if (NZCore.instance.AssertCallback(!string.IsNullOrEmpty(leaderboardId), new NZResult((int)NZError.InvalidParameterError, "leaderboardId is invalid"), (NZRankingResponse)null, callback))
            {
                return;
            }

            // The begin and end ranks are passed through without any check here.
            var request = NZSessionRequest.GetRankedScoresRequest(leaderboardId, beginRanking, endRanking);
            NZCore.instance.SendRequest(request, (NZResult result, Dictionary<string, object> content) =>
            {
                NZRankingResponse response = null;

                response = new NZRankingResponse();

                try
                {
                    if (result.isSuccess)
                    {
                        NZDebug.Debug("NZLeaderBoard::LoadRankings result : " + result.ToString());

                        var seasonInfo = (Dictionary<string, object>)content["seasonInfo"];
                        // Each element of "scores" must itself be a dictionary. One bad element
                        // throws, and the entries added before it stay in the list the callback
                        // receives along with InternalError.
                        var scores = (List<object>)content["scores"];

                        response.seasonSeq = Convert.ToInt32(seasonInfo["seq"]);
                        response.totalPlayerCount = Convert.ToInt32(content["leaderboardSize"]);

                        foreach (var score in scores)
                        {
                            response.rankingInfos.Add(new NZRankingInfo((Dictionary<string, object>)score));
                        }
                    }
                    else
                    {
                        NZDebug.Error("NZLeaderBoard::LoadRankings result : " + result.ToString());
                    }
                }
                catch (Exception e)
                {
                    NZDebug.Exception(e);
                    result = new NZResult((int)NZError.InternalError, e.ToString());
                }

                if (callback != null)
                {
                    callback(result, response);
                }
            });
        }
    }
}
