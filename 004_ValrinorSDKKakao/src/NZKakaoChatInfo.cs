using System;
using System.Collections.Generic;


namespace Valrinor.SDK.Kakao
{
	/// @~korean
	/// 채팅방 정보
	/// @version 3.4.0
	/// @ingroup kakao
	/// @~english
	/// Chat room infomation
	/// @version 3.4.0
	/// @ingroup kakao
	/// @~
	public sealed class NZKakaoChatInfo : Base.NZObject<string, object>
	{
		/// @~korean
		/// 콘톨 생성자 : Valrinor 내부 사용.<b>외부 사용금지 : 객체생성불가</b>
		/// @version 3.4.0
		/// @~english
		/// The constructor : This is for internal use in Valrinor. <b>External use is prohibited. It can not be instantiated.</b>
		/// @version 3.4.0
		/// @~
		internal NZKakaoChatInfo(Dictionary<string, object> dic) : base(dic)
		{
		}
		
		/// <summary>
		/// Key names must match the dictionary fields sent by the native side exactly.
		/// </summary>
		static readonly string keyChatId = "chatId";
		
		static readonly string keyTitle = "title";
		
		static readonly string keyImageUrl = "imageUrl";
		
		static readonly string keyMemberCount = "memberCount";
		
		/// @~korean
		/// 채팅방 ID<br>
		/// -1인 경우 서버 에러
		/// @~english
		/// The ID of chat room<br>
		/// Will be -1 if error occurred.
		/// @~
		public long chatId{
			get{
				// Missing chatId yields -1, the documented server-error marker, so valid IDs are
				// expected to be non-negative.
				return GetValueOrDefault(keyChatId, (long)-1);
			}
		}
		/// @~korean
		/// 채팅방 제목
		/// @~english
		/// The title of chat room.
		/// @~
		public string title{
			get{
				return GetValueOrDefault<string>(keyTitle, null);
			}
		}
		/// @~korean
		/// 채팅방 대표 이미지 URL
		/// @~english
		/// Single image URL of chat room.
		/// @~
		public string imageUrl{
			get{
				return GetValueOrDefault<string>(keyImageUrl, null);
			}
		}
		
		/// @~korean
		/// 채팅방 멤버 수
		/// @~english
		/// The number of members in chat room.
		/// @~
		public int memberCount{
			get{
				// -1 marks an absent memberCount, distinct from a real room with zero members.
				return GetValueOrDefault(keyMemberCount, -1);
			}
		}
	}
}
