using System.Collections.Generic;


namespace Valrinor.SDK.Kakao
{
	/// @~korean
	/// 친구 리스트 응답
	/// @ingroup kakao
	/// @~english
	/// Response to the list of friends
	/// @ingroup kakao
	/// @~
	public sealed class NZKakaoFriendsResponse : Base.NZObject<string, object>
	{
		/// @~korean
		/// 콘톨 생성자 : Valrinor 내부 사용.<b>외부 사용금지 : 객체생성불가</b>
		/// @version 3.4.0
		/// @~english
		/// The constructor : This is for internal use in Valrinor. <b>External use is prohibited. It can not be instantiated.</b>
		/// @version 3.4.0
		/// @~
		internal NZKakaoFriendsResponse(Dictionary<string, object> dic) : base(dic)
		{
			// The friend list is materialised once here; totalCount is still read lazily from the
			// dictionary.
			BuildSubitems();
		}

		internal static readonly string keyTotalCount = "totalCount";
		
		internal static readonly string keyFriendInfoList = "friendInfoList";
		
		/// @~korean
		/// 전체 친구 수
		/// @~english
		/// Total friend count.
		/// @~
		public int totalCount{
			get{
				// totalCount is reported separately and may differ from friendInfoList.Count, for
				// example when results are paged.
				return GetValueOrDefault(keyTotalCount, -1);
			}
		}

		/// @~korean
		/// 친구 리스트
		/// @~english
		/// Friend list.
		/// @~
		public List<NZKakaoFriendInfo> friendInfoList{get;private set;}
		
		void BuildSubitems()
		{
			friendInfoList = new List<NZKakaoFriendInfo>();
			// Expects a Dictionary array, unlike NZKakaoFriend.friendInfoList, which casts to a
			// List of dictionaries.
			foreach(var one in (Dictionary<string,object>[])this[keyFriendInfoList])
			{
				friendInfoList.Add(new NZKakaoFriendInfo(one));
			}
		}
	}
}
