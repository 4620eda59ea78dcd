using System.Collections.Generic;


namespace Valrinor.SDK.Kakao
{
	/// @~korean
	/// 카카오 채팅방 초대 응답을 표현하는 클래스
	/// @version 3.4.0
	/// @ingroup kakao
	/// @~english
	/// The class for expressing invitation answer of kakao chat room.
	/// @version 3.4.0
	/// @ingroup kakao
	/// @~
	public sealed class NZKakaoChatResponse : Base.NZObject<string, object>
	{
		/// @~korean
		/// 콘톨 생성자 : Valrinor 내부 사용.<b>외부 사용금지 : 객체생성불가</b>
		/// @version 3.4.0
		/// @~english
		/// The constructor : This is for internal use in Valrinor. <b>External use is prohibited. It can not be instantiated.</b>
		/// @version 3.4.0
		/// @~
		internal NZKakaoChatResponse(Dictionary<string, object> dic) : base(dic)
		{
			// Built once in the constructor, so chatInfoList is a snapshot and later changes to
			// the dictionary are not reflected.
			BuildSubitems();
		}

		internal static readonly string keyTotalCount = "totalCount";
		
		internal static readonly string keyChatInfoList = "chatInfoList";

		/// @~korean
		/// 전체 개수
		/// @~english
		/// Total count.
		/// @~
		public int totalCount{
			get{
				// -1 marks an absent totalCount rather than an empty list.
				return GetValueOrDefault(keyTotalCount, -1);
			}
		}

		/// @~korean
		/// 채팅방 목록
		/// @~english
		/// The list of chat rooms.
		/// @~
		public List<NZKakaoChatInfo> chatInfoList{get;private set;}
		
		void BuildSubitems()
		{
			chatInfoList = new List<NZKakaoChatInfo>();
			// Requires the entry to be a Dictionary array; a missing key or a List value throws
			// here and the response cannot be built.
			foreach(var one in (Dictionary<string,object>[])this[keyChatInfoList])
			{
				chatInfoList.Add(new NZKakaoChatInfo(one));
			}
		}
	}
}
