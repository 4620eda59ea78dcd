using System.Collections.Generic;


namespace Valrinor.SDK.Kakao
{
	/// @~korean
	/// 카카오 계정에 연결된 친구정보.  NZKakaoManager 에 의해서만 생성됩니다
	/// @ingroup kakao
	/// @~english
	/// Friend info connected with a kakao account. It is only created by NZKakaoManager.
	/// @ingroup kakao
	/// @~
	public sealed class NZKakaoFriendInfo : Base.NZObject<string, object>
	{
	
		/// @~korean
		/// 콘톨 생성자 : Valrinor 내부 사용.<b>외부 사용금지 : 객체생성불가</b>
		/// @version 3.4.0
		/// @~english
		/// The constructor : This is for internal use in Valrinor. <b>External use is prohibited. It can not be instantiated.</b>
		/// @version 3.4.0
		/// @~
		internal NZKakaoFriendInfo(Dictionary<string, object> dic) : base(dic)
		{
		}
		
		/// <summary>
		/// Key names mirror the fields of the native friend dictionary; profile keys differ from
		/// the property names.
		/// </summary>
		static readonly string keyId = "id";
		
		static readonly string keyUuid = "uuid";
		
		static readonly string keyServiceUserId = "serviceUserId";
		
		static readonly string keyNickname = "profileNickname";
		
		static readonly string keyThumbnailImagePath = "profileThumbnailImage";
		
		static readonly string keyAppRegistered = "appRegistered";
		
		static readonly string keyAllowMsg = "allowMsg";
		
		static readonly string keyTalkOs = "talkOs";
		
		static readonly string keyPlayerId = "playerId";
		
		/// @~korean
		/// 잠시 doc로 넘김
		/// @~english
		/// 잠시 doc로 넘김
		/// @~
		public long id{
			get{
				// Numeric IDs default to -1 when absent, so -1 means "not provided" rather than a
				// real ID.
				return GetValueOrDefault(keyId, (long)-1);
			}
		}		

		/// @~korean
		/// 잠시 doc로 넘김
		/// @~english
		/// 잠시 doc로 넘김
		/// @~
		public string uuid{
			get{
				// String fields default to null when the key is missing.
				return GetValueOrDefault<string>(keyUuid, null);
			}
		}
		
		/// @~korean
		/// 잠시 doc로 넘김
		/// @~english
		/// 잠시 doc로 넘김
		/// @~
		public long serviceUserId{
			get{
				return GetValueOrDefault(keyServiceUserId, (long)-1);
			}
		}		
		
		/// @~korean
		/// 잠시 doc로 넘김
		/// @~english
		/// 잠시 doc로 넘김
		/// @~
		public string profileNickname{
			get{
				return GetValueOrDefault<string>(keyNickname, null);
			}
		}
		
		/// @~korean
		/// 잠시 doc로 넘김
		/// @~english
		/// 잠시 doc로 넘김
		/// @~
		public string profileThumbnailImage{
			get{
				return GetValueOrDefault<string>(keyThumbnailImagePath, null);
			}
		}
		
		/// @~korean
		/// 잠시 doc로 넘김
		/// @~english
		/// 잠시 doc로 넘김
		/// @~
		public bool isAppRegistered{
			get{
				// Absent flags read as false, so false may mean either "not registered" or "not
				// reported".
				return GetValueOrDefault(keyAppRegistered, false);
			}
		}
		
		/// @~korean
		/// 잠시 doc로 넘김
		/// @~english
		/// 잠시 doc로 넘김
		/// @~
		public bool isAllowMsg{
			get{
				return GetValueOrDefault(keyAllowMsg, false);
			}
		}
		
		/// @~korean
		/// 잠시 doc로 넘김
		/// @~english
		/// 잠시 doc로 넘김
		/// @~
		public string talkOs{
			get{
				return GetValueOrDefault<string>(keyTalkOs, null);
			}
		}
		
		/// @~korean
		/// 잠시 doc로 넘김
		/// @~english
		/// 잠시 doc로 넘김
		/// @~
		public string playerId{
			get{
				return GetValueOrDefault<string>(keyPlayerId, null);
			}
		}
	}
}
