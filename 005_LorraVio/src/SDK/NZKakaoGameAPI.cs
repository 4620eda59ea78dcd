/*
 * Stands in for the Kakao game API using JSON stored in PlayerPrefs under "NZ_KakaoMockup_*" keys.
 * The data types wrap a string-to-object dictionary and expose typed getters, each passing its own
 * fallback value to GetValueOrDefault. The profile and list requests queue work on the main
 * thread, parse the stored JSON with NZJson, wrap the result and pass it to the callback with
 * result 200. The list requests page through the stored array with offset and limit, while
 * totalCount stays the full length. The send and dialog methods call back at once with 200 and
 * true.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GalraLin.Internal;
using GalraLin.Common;
using GalraLin.SDK;

namespace LorraVio.SDK
{
	/// <summary>
	/// A read-only chat entry: the fallback is -1 for chatId and memberCount and null for title and
	/// imageUrl.
	/// </summary>
	public sealed class NZKakaoChatInfo : NZObject<string, object>
	{
		private static readonly string keyChatId = "chatId";
		private static readonly string keyTitle = "title";
		private static readonly string keyImageUrl = "imageUrl";
		private static readonly string keyMemberCount = "memberCount";

		public long chatId { get { return this.GetValueOrDefault<string, long>(keyChatId, -1); } }
		public string title { get { return this.GetValueOrDefault<string, string>(keyTitle, null); } }
		public string imageUrl { get { return this.GetValueOrDefault<string, string>(keyImageUrl, null); } }
		public int memberCount { get { return this.GetValueOrDefault<string, int>(keyMemberCount, -1); } }

		public NZKakaoChatInfo(Dictionary<string, object> dic) : base(dic)
		{

		}
	}

	/// <summary>
	/// A page of chats. The empty constructor is filled through the setters by
	/// RequestMultiChatList, and the dictionary constructor converts a raw array into typed
	/// entries.
	/// </summary>
	public sealed class NZKakaoChatResponse : NZObject<string, object>
	{
		internal static readonly string keyTotalCount = "totalCount";
		internal static readonly string keyChatInfoList = "chatInfoList";

		/// <summary>
		/// The fallback here is -1, whereas NZKakaoFriendsResponse.totalCount falls back to 0.
		/// </summary>
		public int totalCount { get { return this.GetValueOrDefault<string, int>(keyTotalCount, -1); } set { this[keyTotalCount] = value; } }
		/// <summary>
		/// The fallback list is a new instance built on each read. To make additions persist, store
		/// a list through the setter first.
		/// </summary>
		public List<NZKakaoChatInfo> chatInfoList { get { return this.GetValueOrDefault<string, List<NZKakaoChatInfo>>(keyChatInfoList, new List<NZKakaoChatInfo>()); } set { this[keyChatInfoList] = value; } }

		internal NZKakaoChatResponse() : base()
		{

		}

		internal NZKakaoChatResponse(Dictionary<string, object> dic) : base(dic)
		{
			BuildSubitems();
		}

		/// <summary>
		/// After this runs, the chatInfoList key holds a List&lt;NZKakaoChatInfo&gt; in place of
		/// the raw array.
		/// </summary>
		void BuildSubitems()
		{
			// The raw value must be a Dictionary<string, object>[]. Any other type makes the cast
			// throw InvalidCastException.
			var rawItems = (Dictionary<string, object>[])this[keyChatInfoList];
			// The setter overwrites the key, but rawItems still holds the original array, so the
			// loop reads the raw data. Each Add goes through the getter, which returns the list
			// stored here.
			this.chatInfoList = new List<NZKakaoChatInfo>();

			foreach (Dictionary<string, object> item in rawItems)
			{
				this.chatInfoList.Add(new NZKakaoChatInfo(item));
			}
		}
	}

	/// <summary>
	/// A friend entry: the fallback is -1 for the ids, null for the strings and false for both
	/// flags. The nickname and thumbnail read the keys "profileNickname" and
	/// "profileThumbnailImage".
	/// </summary>
	public sealed class NZKakaoFriendInfo : NZObject<string, object>
	{
		private static readonly string keyId = "id";
		private static readonly string keyUuid = "uuid";
		private static readonly string keyServiceUserId = "serviceUserId";
		private static readonly string keyNickname = "profileNickname";
		private static readonly string keyThumbnailImagePath = "profileThumbnailImage";
		private static readonly string keyAppRegistered = "appRegistered";
		private static readonly string keyAllowMsg = "allowMsg";
		private static readonly string keyTalkOs = "talkOs";
		private static readonly string keyPlayerId = "playerId";

		public long id { get { return this.GetValueOrDefault<string, long>(keyId, -1); } }
		public string uuid { get { return this.GetValueOrDefault<string, string>(keyUuid, null); } }
		public long serviceUserId { get { return this.GetValueOrDefault<string, long>(keyServiceUserId, -1); } }
		public string profileNickname { get { return this.GetValueOrDefault<string, string>(keyNickname, null); } }
		public string profileThumbnailImage { get { return this.GetValueOrDefault<string, string>(keyThumbnailImagePath, null); } }
		public bool isAppRegistered { get { return this.GetValueOrDefault<string, bool>(keyAppRegistered, false); } }
		public bool isAllowMsg { get { return this.GetValueOrDefault<string, bool>(keyAllowMsg, false); } }
		public string talkOs { get { return this.GetValueOrDefault<string, string>(keyTalkOs, null); } }
		public string playerId { get { return this.GetValueOrDefault<string, string>(keyPlayerId, null); } }

		public NZKakaoFriendInfo(Dictionary<string, object> dic) : base(dic)
		{

		}
	}

	/// <summary>
	/// A page of friends, built the same way as NZKakaoChatResponse, except that totalCount falls
	/// back to 0.
	/// </summary>
	public sealed class NZKakaoFriendsResponse : NZObject<string, object>
	{
		internal static readonly string keyTotalCount = "totalCount";
		internal static readonly string keyFriendInfoList = "friendInfoList";

		public int totalCount { get { return this.GetValueOrDefault<string, int>(keyTotalCount, 0); } set { this[keyTotalCount] = value; } }
		public List<NZKakaoFriendInfo> friendInfoList { get { return this.GetValueOrDefault<string, List<NZKakaoFriendInfo>>(keyFriendInfoList, new List<NZKakaoFriendInfo>()); } set { this[keyFriendInfoList] = value; } }

		internal NZKakaoFriendsResponse() : base()
		{

		}

		internal NZKakaoFriendsResponse(Dictionary<string, object> dic) : base(dic)
		{
			BuildSubitems();
		}

		void BuildSubitems()
		{
			// As with the chat response, this needs an array of dictionaries, and the typed list
			// replaces it under the same key.
			var rawItems = (Dictionary<string, object>[])this[keyFriendInfoList];
			this.friendInfoList = new List<NZKakaoFriendInfo>();

			foreach (Dictionary<string, object> item in rawItems)
			{
				this.friendInfoList.Add(new NZKakaoFriendInfo(item));
			}
		}
	}

	/// <summary>
	/// Each request here reads local data instead of contacting a service, and every callback
	/// receives result 200.
	/// </summary>
	public class NZKakaoGameAPI
	{
		[ResponseId("userProfile")]
		public static void RequestMe(Action<NZResult, NZKakaoUserProfile> callback)
		{
			NZCore.instance.asyncManager.QueueOnMainThread(() =>
			{
				// The stored JSON is read on every call. If the key is absent, the text "_" is
				// what reaches the parser.
				string json = UnityEngine.PlayerPrefs.GetString("NZ_KakaoMockup_me", "_");
				var dic = NZJson.JsonToObject<Dictionary<string, object>>(json);
				callback(new NZResult(200), new NZKakaoUserProfile(dic));
			});
		}

		[ResponseId("talkProfile")]
		public static void RequestTalkProfile(Action<NZResult, NZKakaoTalkProfile> callback)
		{
			NZCore.instance.asyncManager.QueueOnMainThread(() =>
			{
				string json = UnityEngine.PlayerPrefs.GetString("NZ_KakaoMockup_talkProfile", "_");
				var dic = NZJson.JsonToObject<Dictionary<string, object>>(json);
				callback(new NZResult(200), new NZKakaoTalkProfile(dic));
			});
		}

		/// <summary>
		/// Example: a stored list of 5 friends with offset 2 and limit 2 gives totalCount 5 and the
		/// entries at indices 2 and 3. An offset of 5 or more gives an empty page, but totalCount
		/// is still 5.
		/// </summary>
		public static void RequestInvitableFriends(int offset, int limit, Action<NZResult, NZKakaoFriendsResponse> callback)
		{
			NZCore.instance.asyncManager.QueueOnMainThread(() =>
			{
				string json = UnityEngine.PlayerPrefs.GetString("NZ_KakaoMockup_invitableFriends", "_");
				var list = NZJson.JsonToObject<List<object>>(json);

				var response = new NZKakaoFriendsResponse();
				response.totalCount = list.Count;
				response.friendInfoList = new List<NZKakaoFriendInfo>();

				// Every element of the stored array must be a Dictionary<string, object>;
				// otherwise the foreach cast throws InvalidCastException.
				foreach (Dictionary<string, object> item in list.Skip(offset).Take(limit))
				{
					response.friendInfoList.Add(new NZKakaoFriendInfo(item));
				}

				// The whole page is logged as JSON before the callback.
				NZDebug.Verbose(NZJson.ObjectToJson(response));

				callback(new NZResult(200), response);
			});
		}

		/// <summary>
		/// Works the same as RequestInvitableFriends, but reads the registered-friends key.
		/// </summary>
		public static void RequestRegisteredFriends(int offset, int limit, Action<NZResult, NZKakaoFriendsResponse> callback)
		{
			NZCore.instance.asyncManager.QueueOnMainThread(() =>
			{
				string json = UnityEngine.PlayerPrefs.GetString("NZ_KakaoMockup_registeredFriends", "_");
				var list = NZJson.JsonToObject<List<object>>(json);

				var response = new NZKakaoFriendsResponse();
				response.totalCount = list.Count;
				response.friendInfoList = new List<NZKakaoFriendInfo>();

				foreach (Dictionary<string, object> item in list.Skip(offset).Take(limit))
				{
					response.friendInfoList.Add(new NZKakaoFriendInfo(item));
				}

				NZDebug.Verbose(NZJson.ObjectToJson(response));

				callback(new NZResult(200), response);
			});
		}

		/// <summary>
		/// Uses the same paging as the friend requests, but wraps each element in NZKakaoChatInfo.
		/// </summary>
		public static void RequestMultiChatList(int offset, int limit, Action<NZResult, NZKakaoChatResponse> callback)
		{
			NZCore.instance.asyncManager.QueueOnMainThread(() =>
			{
				string json = UnityEngine.PlayerPrefs.GetString("NZ_KakaoMockup_multichatList", "_");
				var list = NZJson.JsonToObject<List<object>>(json);

				var response = new NZKakaoChatResponse();
				response.totalCount = list.Count;
				response.chatInfoList = new List<NZKakaoChatInfo>();

				foreach (Dictionary<string, object> item in list.Skip(offset).Take(limit))
				{
					response.chatInfoList.Add(new NZKakaoChatInfo(item));
				}

				NZDebug.Verbose(NZJson.ObjectToJson(response));

				callback(new NZResult(200), response);
			});
		}

		/// <summary>
		/// None of the arguments are used. The callback runs synchronously on the calling thread,
		/// not through the main-thread queue, so it has finished before this method returns.
		/// </summary>
		[ResponseId("result")]
		public static void RequestSendInviteMessage(NZKakaoFriendInfo kakaoFriendInfo, string templateId, Dictionary<string, string> args, Action<NZResult, bool> callback)
		{
			callback(new NZResult(200), true);
		}

		[ResponseId("result")]
		public static void RequestSendGameMessage(NZKakaoFriendInfo kakaoFriendInfo, string templateId, Dictionary<string, string> args, Action<NZResult, bool> callback)
		{
			callback(new NZResult(200), true);
		}

		[ResponseId("result")]
		public static void RequestSendRecommendedInviteMessage(NZKakaoFriendInfo kakaoFriendInfo, string templateId, Dictionary<string, string> args, Action<NZResult, bool> callback)
		{
			callback(new NZResult(200), true);
		}

		[ResponseId("result")]
		public static void RequestSendMultiChatMessage(NZKakaoChatInfo kakaoChatInfo, string templateId, Dictionary<string, string> args, Action<NZResult, bool> callback)
		{
			callback(new NZResult(200), true);
		}

		/// <summary>
		/// No dialog is shown. The callback receives 200 and true at once.
		/// </summary>
		[ResponseId("result")]
		public static void ShowMessageBlockDialog(Action<NZResult, bool> callback)
		{
			callback(new NZResult(200), true);
		}
	}

	/// <summary>
	/// Wraps talk profile data; each of the four strings falls back to null.
	/// </summary>
	public sealed class NZKakaoTalkProfile : NZObject<string, object>
	{
		private static readonly string keyNickname = "nickname";
		private static readonly string keyProfileImageUrl = "profileImageUrl";
		private static readonly string keyThumbnailUrl = "thumbnailUrl";
		private static readonly string keyCountryISO = "countryISO";

		public string nickname { get { return this.GetValueOrDefault<string, string>(keyNickname, null); } }
		public string profileImageUrl { get { return this.GetValueOrDefault<string, string>(keyProfileImageUrl, null); } }
		public string thumbnailUrl { get { return this.GetValueOrDefault<string, string>(keyThumbnailUrl, null); } }
		public string countryISO { get { return this.GetValueOrDefault<string, string>(keyCountryISO, null); } }


		public NZKakaoTalkProfile(Dictionary<string, object> dic) : base(dic)
		{
		}
	}

	/// <summary>
	/// Wraps user profile data: ids fall back to -1, remaining counts to 0, properties to null and
	/// isMsgBlocked to false.
	/// </summary>
	public sealed class NZKakaoUserProfile : NZObject<string, object>
	{
		private static readonly string keyId = "id";
		private static readonly string keyUuid = "uuid";
		private static readonly string keyServiceUserId = "serviceUserId";
		private static readonly string keyNickname = "nickname";
		private static readonly string keyProfileImagePath = "profileImagePath";
		private static readonly string keyThumbnailImagePath = "thumbnailImagePath";
		private static readonly string keyRemainingInviteCount = "remainingInviteCount";
		private static readonly string keyRemainingGroupMsgCount = "remainingGroupMsgCount";
		private static readonly string keyProperties = "properties";
		private static readonly string keyMsgBlocked = "msgBlocked";

		public long id { get { return this.GetValueOrDefault<string, long>(keyId, -1); } }
		public string uuid { get { return this.GetValueOrDefault<string, string>(keyUuid, null); } }
		public long serviceUserId { get { return this.GetValueOrDefault<string, long>(keyServiceUserId, -1); } }
		public string nickname { get { return this.GetValueOrDefault<string, string>(keyNickname, null); } }
		public string profileImagePath { get { return this.GetValueOrDefault<string, string>(keyProfileImagePath, null); } }
		public string thumbnailImagePath { get { return this.GetValueOrDefault<string, string>(keyThumbnailImagePath, null); } }
		public int remainingInviteCount { get { return this.GetValueOrDefault<string, int>(keyRemainingInviteCount, 0); } }
		public int remainingGroupMsgCount { get { return this.GetValueOrDefault<string, int>(keyRemainingGroupMsgCount, 0); } }
		public Dictionary<string, string> properties { get { return this.GetValueOrDefault<string, Dictionary<string, string>>(keyProperties, null); } }
		public bool isMsgBlocked { get { return this.GetValueOrDefault<string, bool>(keyMsgBlocked, false); } }

		/// <summary>
		/// Reads through GalraLin.Common.PlayerPrefs, not UnityEngine.PlayerPrefs as RequestMe
		/// does, so both must see the same store for the results to match.
		/// </summary>
		public static NZKakaoUserProfile userProfile
		{
			get
			{
				// Each read parses the JSON again and returns a new instance; nothing is cached.
				string json = GalraLin.Common.PlayerPrefs.GetString("NZ_KakaoMockup_me", "_");
				var dic = NZJson.JsonToObject<Dictionary<string, object>>(json);
				return new NZKakaoUserProfile(dic);
			}
		}

		/// <summary>
		/// The constructor is internal, so code outside the assembly obtains profiles only from
		/// RequestMe or userProfile.
		/// </summary>
		internal NZKakaoUserProfile(Dictionary<string, object> dic) : base(dic)
		{
		}
	}
}
