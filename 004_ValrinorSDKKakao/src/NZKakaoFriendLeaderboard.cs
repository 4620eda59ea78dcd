using System;
using System.Collections.Generic;

namespace Valrinor.SDK.Kakao
{
	using Base;
	using Internal;
	using Valrinor.Internal;

	/// @~korean
	/// 카카오 친구 리더보드
	/// @version 3.7.300
	/// @ingroup kakao
	/// @~english
	/// Kakao friend leaderboard
	/// @version 3.7.300
	/// @ingroup kakao
	/// @~
	public sealed class NZKakaoFriendLeaderboard
	{
		/// @~korean
		/// 카카오 친구 랭킹 리더보드
		/// @version 3.7.300
		/// @ingroup kakao
		/// @~english
		/// Kakao friend ranking leaderboard
		/// @version 3.7.300
		/// @ingroup kakao
		/// @~
		public class NZKakaoFriendRankingInfo : Base.NZObject<string, object>
		{
			/// <summary>
			/// Built once in the constructor; the getter returns this same instance each time.
			/// </summary>
			private NZKakaoFriendInfo _friendInfo;
			static readonly string keyFriendInfo = "friendInfo";

			static readonly string keyRanking = "rank";

			static readonly string keyScore = "score";

			static readonly string keyIsLocalPlayer = "isLocalPlayer";
			
			internal NZKakaoFriendRankingInfo(Dictionary<string, object> dic) : base(dic)
			{
				// Needs a "friendInfo" dictionary; a missing key throws from the constructor.
				BuildSubitems(dic);
			}

			public NZKakaoFriendInfo friendInfo{
				get{
					return _friendInfo;
				}
			}			
			
			public int ranking{
				get{
					// -1 means no rank was supplied; real ranks come from the server.
					return GetValueOrDefault(keyRanking, -1);
				}
			}			
			
			public long score{
				get{
					// A score of -1 marks a missing value and could clash with a genuine negative
					// score.
					return GetValueOrDefault(keyScore, (long)-1);
				}
			}		
			
			public bool isLocalPlayer{
				get{
					return GetValueOrDefault(keyIsLocalPlayer, false);
				}
			}

			void BuildSubitems(Dictionary<string, object> dic)
			{
				_friendInfo = new NZKakaoFriendInfo((Dictionary<string, object>)dic[keyFriendInfo]);
			}
		}

		/// @~korean
		/// 친구 랭킹 리스트
		/// @version 3.7.300
		/// @ingroup kakao
		/// @~english
		/// List of friend rankings
		/// @version 3.7.300
		/// @ingroup kakao
		/// @~
		public class NZKakaoFriendRankingResponse
		{
			public NZKakaoFriendRankingResponse()
			{
				// Initialised up front so a failed request still returns an empty list rather than
				// null.
				friendRankingInfos = new List<NZKakaoFriendRankingInfo>();
			}

			public List<NZKakaoFriendRankingInfo> friendRankingInfos { get; internal set; }

			/** 
			 * @~korean
			 * 리더보드의 시즌
			 * @~english
			 * Season of leaderboard
			 * @~
			 */
			public int seasonSeq { get; internal set; }
		}

		/// @~korean
		/// 친구들 랭킹 정보를 가져 옵니다.
		/// @version 3.7.300
		/// @ingroup kakao
		/// @~english
		/// Get informations of friends ranking.
		/// @version 3.7.300
		/// @ingroup kakao
		/// @~
		public static NZResult<NZKakaoFriendRankingResponse> LoadFriendRankings(string leaderboardId)
		{
			// Unlike the age auth calls, this is not wrapped in a Logger scope, and it uses
			// Acquire(true) instead of Acquire().
			return InterfaceBroker.Request("Valrinor://KakaoFriendLeaderboard.loadFriendRankings",
				()=>
				{
					var args = new Dictionary<string, object>();
					args.Add("leaderboardId", leaderboardId);

					return args;
				},
				(code, description, content)=>{
					var ret = new NZKakaoFriendRankingResponse();
					if (code == NZResult.NZResultCode.Success) {
						// The Length check only skips an empty loop; either way
						// "friendRankingInfos" must be an object array or the cast throws.
						if (((object[])content["friendRankingInfos"]).Length > 0) {
							foreach(var one in (object[])content["friendRankingInfos"])
							{
								ret.friendRankingInfos.Add (new NZKakaoFriendRankingInfo((Dictionary<string, object>)one));
							}
						}
						// seasonSeq stays 0 on failure because it is only set on success.
						ret.seasonSeq = (int)content ["seasonSeq"];
					}
					return ret;
				}
			).Acquire(true);
		}

		/// @~korean
		/// 친구들 랭킹 정보를 가져 옵니다.
		/// @version 3.7.300
		/// @ingroup kakao
		/// @~english
		/// Get informations of friends ranking.
		/// @version 3.7.300
		/// @ingroup kakao
		/// @~
		public static void LoadFriendRankings(string leaderboardId, Action<NZResult<NZKakaoFriendRankingResponse>> callback)
		{
			// Captures leaderboardId and runs the synchronous overload via Async.RunAsync, passing
			// its result to callback.
			Async.RunAsync (()=>
				LoadFriendRankings(leaderboardId), 
				callback
			);
		}

		/// @~korean
		/// 친구들 랭킹 정보를 가져 옵니다.
		/// @version 3.7.300
		/// @ingroup kakao
		/// @~english
		/// Get informations of friends ranking.
		/// @version 3.7.300
		/// @ingroup kakao
		/// @~
		public static NZResult<NZKakaoFriendRankingResponse> LoadFriendLastSeasonRankings(string leaderboardId)
		{
			// Same parsing as LoadFriendRankings; only the broker endpoint differs, so keep the
			// two parsers in step.
			return InterfaceBroker.Request("Valrinor://KakaoFriendLeaderboard.loadFriendLastSeasonRankings",
				()=>
				{
					var args = new Dictionary<string, object>();
					args.Add("leaderboardId", leaderboardId);

					return args;
				},
				(code, description, content)=>{
					var ret = new NZKakaoFriendRankingResponse();
					if (code == NZResult.NZResultCode.Success) {
						if (((object[])content["friendRankingInfos"]).Length > 0) {
							foreach(var one in (object[])content["friendRankingInfos"])
							{
								ret.friendRankingInfos.Add (new NZKakaoFriendRankingInfo((Dictionary<string, object>)one));
							}
						}
						// The season comes from the response, so it identifies the season actually
						// returned rather than one the caller computed.
						ret.seasonSeq = (int)content ["seasonSeq"];
					}
					return ret;
				}
			).Acquire(true);
		}

		/// @~korean
		/// 친구들 랭킹 정보를 가져 옵니다.
		/// @version 3.7.300
		/// @ingroup kakao
		/// @~english
		/// Get informations of friends ranking.
		/// @version 3.7.300
		/// @ingroup kakao
		/// @~
		public static void LoadFriendLastSeasonRankings(string leaderboardId, Action<NZResult<NZKakaoFriendRankingResponse>> callback)
		{
			Async.RunAsync (()=>
				LoadFriendLastSeasonRankings(leaderboardId), 
				callback
			);
		}
	}
}
