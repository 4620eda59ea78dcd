using System;
using System.Collections.Generic;

namespace Valrinor.SDK
{
    /// <summary>
    /// Score reporting, ranking properties and ranking queries. Every call has a blocking form, and
    /// a callback form that wraps it in Internal.Async.RunAsync.
    /// </summary>
    public class NZLeaderboard
    {
        /// <summary>
        /// 나의 랭킹 정보를 보고합니다.<br/>
        /// 리더보드 아이디가 다른 값으로 호출 되더라도 동일한 랭킹에 적용됩니다.
        /// </summary>
        /// <param name="leaderboardId">리더보드 아이디</param>
        /// <param name="score">나의 점수</param>
        /// <returns>나의 랭킹 정보 조회 결과</returns>
        public static NZResult ReportScore(string leaderboardId, long score)
        {
            // score is sent as a long in the payload under the "score" key.
            return Internal.InterfaceBroker.Request(
                  "Valrinor://Leaderboard.reportScore"
                , () => { return new Dictionary<string, object> { { "leaderboardId", leaderboardId }, { "score", score } }; }
                , null).Acquire(true);
        }

        /// <summary>
        /// 나의 랭킹 정보를 보고합니다.<br/>
        /// 리더보드 아이디가 다른 값으로 호출 되더라도 동일한 랭킹에 적용됩니다.
        /// </summary>
        /// <param name="leaderboardId">리더보드 아이디</param>
        /// <param name="score">나의 점수</param>
        /// <param name="callback">나의 랭킹 정보 조회 결과</param>
        public static void ReportScore(string leaderboardId, long score, Action<NZResult> callback)
        {
            Internal.Async.RunAsync(() =>
            {
                return ReportScore(leaderboardId, score);
            }, callback);
        }

        /// <summary>
        /// 랭킹 Property 에 String 단일 값을 저장합니다.
        /// </summary>
        /// <param name="key">Property key</param>
        /// <param name="value">Property value</param>
        /// <returns>랭킹 Property 에 String 단일 값 저장 결과</returns>
        public static NZResult SaveRankingProperty(string key, string value)
        {
            return Internal.InterfaceBroker.Request(
                   "Valrinor://Leaderboard.saveRankingProperty",
                   () => { return new Dictionary<string, object> { { "key", key }, { "value", value } }; },
                   null).Acquire(true);
        }

        /// <summary>
        /// 랭킹 Property 에 String 단일 값을 저장합니다.
        /// </summary>
        /// <param name="key">Property key</param>
        /// <param name="value">Property value</param>
        /// <param name="callback">랭킹 Property 에 String 단일 값 저장 결과</param>
        public static void SaveRankingProperty(string key, string value, Action<NZResult> callback)
        {
            Internal.Async.RunAsync(() =>
            {
                return SaveRankingProperty(key, value);
            }, callback);
        }

        /// <summary>
        /// 랭킹 Property 에 Dictionary<br/>
        /// key 값이 <br/>
        /// 기존에 저장된 key 값과 같을 경우 덮어 씌고, <br/>
        /// 같지 않을 경우 추가합니다.
        /// </summary>
        /// <param name="properties">Property 들 Dictionary</param>
        /// <returns>랭킹 Property 에 Dictionary 저장 결과</returns>
        public static NZResult SaveRankingProperties(Dictionary<string, string> properties)
        {
            // The whole dictionary goes in a single request under one "properties" key.
            return Internal.InterfaceBroker.Request(
                    "Valrinor://Leaderboard.saveRankingProperties",
                    () => { return new Dictionary<string, object> { { "properties", properties } }; },
                    null).Acquire(true);
        }

        /// <summary>
        /// 랭킹 Property 에 Dictionary<br/>
        /// key 값이 <br/>
        /// 기존에 저장된 key 값과 같을 경우 덮어 씌고, <br/>
        /// 같지 않을 경우 추가합니다.
        /// </summary>
        /// <param name="properties">Property 들 Dictionary</param>
        /// <param name="callback">랭킹 Property 에 Dictionary 저장 결과</param>
        public static void SaveRankingProperties(Dictionary<string, string> properties, Action<NZResult> callback)
        {
            Internal.Async.RunAsync(() =>
            {
                return SaveRankingProperties(properties);
            }, callback);
        }

        /// <summary>
        /// 나의 랭킹을 조회합니다
        /// 리더보드 아이디가 다른 값으로 호출 되더라도 동일한 랭킹에 적용됩니다.
        /// </summary>
        /// <param name="scoreCode">리더보드 아이디</param>
        /// <returns>나의 랭킹 정보 조회 결과</returns>
        public class NZMyRankingResponse
        {
            /// <summary>
            /// 총 유저 수<br/>
            /// </summary>
            public int totalPlayerCount { get; internal set; }

            /// <summary>
            /// 랭킹 보드의 시즌 번호<br/>
            /// </summary>
            public int seasonSeq { get; internal set; }

            /// <summary>
            /// 플레이어의 랭킹 정보입니다.
            /// </summary>
            public NZRankingInfo rankingInfo { get; internal set; }
        }

        /// <summary>
        /// Wraps one ranking entry dictionary. Getters read keys on each access, and a missing key
        /// gives -1, null or an empty dictionary instead of throwing.
        /// </summary>
        public class NZRankingInfo : NZObject<string, object>
        {
            internal NZRankingInfo(Dictionary<string, object> dic) : base(dic)
            {
            }

            /// <summary>
            /// 랭킹 정보에 들어 있는 상세 key 값들 상수
            /// </summary>
            static readonly string keyPlayer = "player";
            static readonly string keyPlayerId = "playerId";
            static readonly string keyRanking = "rank";
            static readonly string keyScore = "score";
            static readonly string keyLastSeasonRanking = "lastSeasonRank";
            static readonly string keyLastSeasonScore = "lastSeasonScore";
            static readonly string keyRankingProperties = "customProperty";

            /// <summary>
            /// player is a nested dictionary. When it is absent this returns null, and playerId is
            /// then null too.
            /// </summary>
            NZObject<string, object> player { get { var p = this.GetValueOrDefault(keyPlayer, (Dictionary<string, object>)null); return p != null ? new NZObject<string, object>(p) : null; } }
            public string playerId { get { return player?.GetValueOrDefault<string, string>(keyPlayerId, null); } }
            /// <summary>
            /// This never returns null. A missing player or customProperty yields a new empty
            /// dictionary each time, so writes to it are not kept.
            /// </summary>
            public Dictionary<string, object> rankingProperties { get { return player?.GetValueOrDefault(keyRankingProperties, new Dictionary<string, object>()) ?? new Dictionary<string, object>(); } }
            /// <summary>
            /// 플레이어의 랭킹입니다.
            /// Default Value = -1;
            /// </summary>

            public int ranking { get { return this.GetValueOrDefault(keyRanking, -1); } }

            /// <summary>
            /// 랭킹의 점수 입니다.
            /// Default Value = -1;
            /// </summary>
            public long score { get { return this.GetValueOrDefault(keyScore, (long)-1); } }

            /// <summary>
            /// 지난 시즌의 랭킹 입니다.
            /// Default Value = -1;
            /// </summary>
            public int lastSeasonRanking { get { return this.GetValueOrDefault(keyLastSeasonRanking, -1); } }
            /// <summary>
            /// Like score, this is -1 when the key is missing.
            /// </summary>
            public long lastSeasonScore { get { return this.GetValueOrDefault(keyLastSeasonScore, (long)-1); } }
        }

        /// <summary>
        /// 랭킹을 조회합니다.
        /// 리더보드 아이디가 다른 값으로 호출 되더라도 동일한 랭킹에 적용됩니다.
        /// 같은 시간에 요청한 순위가 동일한 결과가 발생할 수 있습니다.
        /// </summary>
        /// <param name="leaderboardId">리더보드 아이디</param>
        /// <param name="beginRanking">랭킹의 시작 번위.</param>
        /// <param name="endRanking">랭킹의 끝 번위.</param>
        /// <returns>랭킹 정보 조회 결과</returns>
        public class NZRankingResponse
        {
            /// <summary>
            /// The list is created here so the loader can Add without a null check. A failed or
            /// empty load leaves an empty list.
            /// </summary>
            public NZRankingResponse()
            {
                rankingInfos = new List<NZRankingInfo>();
            }

            /// <summary>
            /// 총 유저 수<br/>
            /// </summary>
            public int totalPlayerCount { get; internal set; }

            /// <summary>
            /// 랭킹 보드의 시즌 번호<br/>
            /// </summary>
            public int seasonSeq { get; internal set; }

            /// <summary>
            /// 랭킹 정보
            /// </summary>
            public List<NZRankingInfo> rankingInfos { get; internal set; }
        }

        /// <summary>
        /// On a non-success code the response stays empty: seasonSeq and totalPlayerCount are 0 and
        /// rankingInfo is null.
        /// </summary>
        public static NZResult<NZMyRankingResponse> LoadMyRanking(string leaderboardId)
        {
            return Internal.InterfaceBroker.Request<NZMyRankingResponse>(
                  "Valrinor://Leaderboard.loadMyRanking",
                   () => { return new Dictionary<string, object> { { "leaderboardId", leaderboardId } }; },
                   (code, description, content) =>
                   {
                       var responseObject = new NZMyRankingResponse();
                       if (code == NZResult.NZResultCode.Success)
                       {
                           // Unboxing needs a boxed int exactly. A boxed long in the reply throws
                           // InvalidCastException.
                           responseObject.seasonSeq = (int)content["seasonSeq"];
                           responseObject.totalPlayerCount = (int)content["totalPlayerCount"];
                           responseObject.rankingInfo = new NZRankingInfo((Dictionary<string, object>)content["rankingInfo"]);
                       }
                       return responseObject;
                   },
                   null).Acquire(true);
        }

        /// <summary>
        /// scoreCode is passed on as the leaderboardId.
        /// </summary>
        public static void LoadMyRanking(string scoreCode, Action<NZResult<NZMyRankingResponse>> callback)
        {
            Internal.Async.RunAsync(() =>
            {
                return LoadMyRanking(scoreCode);
            }, callback);
        }

        public static NZResult<NZRankingResponse> LoadRankings(string leaderboardId, int beginRanking, int endRanking)
        {
            return Internal.InterfaceBroker.Request<NZRankingResponse>(
                  "Valrinor://Leaderboard.loadRankings",
                   () => { return new Dictionary<string, object> { { "leaderboardId", leaderboardId }, { "beginRanking", beginRanking }, { "endRanking", endRanking } }; },
                   (code, description, content) =>
                   {
                       // On a non-success code the response keeps zero counts and an empty
                       // rankingInfos list.
                       var responseObject = new NZRankingResponse();
                       if (code == NZResult.NZResultCode.Success)
                       {
                           responseObject.seasonSeq = (int)content["seasonSeq"];
                           responseObject.totalPlayerCount = (int)content["totalPlayerCount"];

                           // rankingInfos must be an object[] whose elements are dictionaries. An
                           // empty array leaves the list empty.
                           if (((object[])content["rankingInfos"]).Length > 0)
                           {
                               foreach (var object_ in (object[])content["rankingInfos"])
                               {
                                   responseObject.rankingInfos.Add(new NZRankingInfo((Dictionary<string, object>)object_));
                               }
                           }
                       }
                       return responseObject;
                   },
                   null).Acquire(true);
        }


        /// <summary>
        /// Wraps the blocking LoadRankings in Internal.Async.RunAsync and hands its result to
        /// callback.
        /// </summary>
        public static void LoadRankings(string leaderboardId, int beginRanking, int endRanking, Action<NZResult<NZRankingResponse>> callback)
        {
            Internal.Async.RunAsync(() =>
            {
                return LoadRankings(leaderboardId, beginRanking, endRanking);
            }, callback);
        }
    }
}
