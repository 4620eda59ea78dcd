/*
 * Each static property sends an empty argument dictionary through InterfaceBroker and returns the
 * content of the acquired result. A failed request yields 0 or an empty list instead of an error.
 */
using System.Collections.Generic;

namespace Valrinor.SDK.Kakao
{
	using Base;
	using Internal;
	using Valrinor.Internal;

	/// @~korean
	/// 잠시 doc로 넘김
	/// @~english
	/// 잠시 doc로 넘김
	/// @~
	public sealed class NZKakaoFriend
	{
		/// @~korean
		/// 잠시 doc로 넘김
		/// @~english
		/// 잠시 doc로 넘김
		/// @~	
		public static int totalCount
		{
			get{
				using(new Logger())
				{
					return InterfaceBroker.Request<int>("Valrinor://KakaoFriend.getTotalCount",
						()=>
						{
							var args = new Dictionary<string, object>();
							return args;
						}, 
						(code, description, contents) => {
							// Any non-success code gives 0, which looks the same as having no
							// friends.
							return code == NZResult.NZResultCode.Success ? (int)contents["totalCount"] : 0;
						}).Acquire().content;
				}
			}
		}
		
		/// @~korean
		/// 잠시 doc로 넘김
		/// @~english
		/// 잠시 doc로 넘김
		/// @~
		public static List<NZKakaoFriendInfo> friendInfoList
		{
			get{
				using(new Logger())
				{
					return InterfaceBroker.Request<List<NZKakaoFriendInfo>>("Valrinor://KakaoFriend.getFriendInfoList",
						()=>
						{
							var args = new Dictionary<string, object>();
							return args;
						}, 
						(code, description, contents) => {
							// The list is built before the code check, so a failure returns an
							// empty list, not null.
							var ret = new List<NZKakaoFriendInfo>();
							
							if(code == NZResult.NZResultCode.Success) {
								// This cast needs a List of dictionaries; another collection type
								// would throw InvalidCastException.
								foreach(var one in (List<Dictionary<string,object>>)contents["friendInfoList"])
								{
									ret.Add(new NZKakaoFriendInfo(one));
								}
							}
							
							return ret;
						}).Acquire().content;
				}
			}
		}
	}
}
