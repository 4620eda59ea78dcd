using System;
using System.Collections.Generic;
using Valrinor.Internal;
using Valrinor.SDK.Internal;
using Valrinor.SDK.Kakao;

namespace Valrinor.SDK.Kakao
{
  /// <summary>
  /// Every member is static and the class has no fields, so separate callers cannot affect each
  /// other through it.
  /// </summary>
  public sealed class NZKakaoGameAPI
  {
    /// <summary>
    /// Requests "requestMe" with an empty parameter dictionary. On Success the parser casts
    /// contents["userProfile"] to Dictionary&lt;string, object&gt;. If that key is missing or holds
    /// another type, the lookup or cast throws instead of returning null. Any other code yields a
    /// null profile inside the result.
    /// </summary>
    public static NZResult<NZKakaoUserProfile> RequestMe()
    {
      // The Logger lives for the whole request. It is disposed only after Acquire(false) has
      // produced the result, and it is still disposed if a parser throws.
      using (Logger logger = new Logger())
        return InterfaceBroker.Request<NZKakaoUserProfile>("Valrinor://KakaoGameAPI.requestMe", (Func<Dictionary<string, object>>) (() => new Dictionary<string, object>()), (Func<int, string, Dictionary<string, object>, NZKakaoUserProfile>) ((code, description, contents) =>
        {
          if (code == NZResult.NZResultCode.Success)
            return new NZKakaoUserProfile((Dictionary<string, object>) contents["userProfile"]);
          return (NZKakaoUserProfile) null;
        }), (Action<NZResult>) null).Acquire(false);
    }

    /// <summary>
    /// Wraps the synchronous RequestMe in a lambda for Async.RunAsync, so any change to the request
    /// keys or the parsing belongs in RequestMe, not here.
    /// </summary>
    public static void RequestMe(Action<NZResult<NZKakaoUserProfile>> callback)
    {
      Async.RunAsync<NZKakaoUserProfile>((Func<NZResult<NZKakaoUserProfile>>) (() => NZKakaoGameAPI.RequestMe()), callback);
    }

    /// <summary>
    /// Same as the previous overload, except that the callback takes the result and the profile as
    /// two arguments. The callback's type selects which RunAsync overload is used.
    /// </summary>
    public static void RequestMe(Action<NZResult, NZKakaoUserProfile> callback)
    {
      Async.RunAsync<NZKakaoUserProfile>((Func<NZResult<NZKakaoUserProfile>>) (() => NZKakaoGameAPI.RequestMe()), callback);
    }

    /// <summary>
    /// On Success the parser prefers contents["talkProfile"] and falls back to contents["result"]
    /// when that key is absent. For example, contents {"result": {...}} still yields a profile
    /// built from the "result" dictionary. Contents with neither key throw KeyNotFoundException at
    /// the fallback lookup.
    /// </summary>
    public static NZResult<NZKakaoTalkProfile> RequestTalkProfile()
    {
      using (Logger logger = new Logger())
        return InterfaceBroker.Request<NZKakaoTalkProfile>("Valrinor://KakaoGameAPI.requestTalkProfile", (Func<Dictionary<string, object>>) (() => new Dictionary<string, object>()), (Func<int, string, Dictionary<string, object>, NZKakaoTalkProfile>) ((code, description, contents) =>
        {
          if (code != NZResult.NZResultCode.Success)
            return (NZKakaoTalkProfile) null;
          if (!contents.ContainsKey("talkProfile"))
            return new NZKakaoTalkProfile((Dictionary<string, object>) contents["result"]);
          return new NZKakaoTalkProfile((Dictionary<string, object>) contents["talkProfile"]);
        }), (Action<NZResult>) null).Acquire(false);
    }

    public static void RequestTalkProfile(Action<NZResult<NZKakaoTalkProfile>> callback)
    {
      Async.RunAsync<NZKakaoTalkProfile>((Func<NZResult<NZKakaoTalkProfile>>) (() => NZKakaoGameAPI.RequestTalkProfile()), callback);
    }

    public static void RequestTalkProfile(Action<NZResult, NZKakaoTalkProfile> callback)
    {
      Async.RunAsync<NZKakaoTalkProfile>((Func<NZResult<NZKakaoTalkProfile>>) (() => NZKakaoGameAPI.RequestTalkProfile()), callback);
    }

    /// <summary>
    /// Sends offset and limit as boxed ints without any range check. They are captured by the
    /// parameter lambda and go into the dictionary only when that lambda runs.
    /// </summary>
    public static NZResult<NZKakaoFriendsResponse> RequestInvitableFriends(int offset, int limit)
    {
      using (Logger logger = new Logger())
        return InterfaceBroker.Request<NZKakaoFriendsResponse>("Valrinor://KakaoGameAPI.requestInvitableFriends", (Func<Dictionary<string, object>>) (() => new Dictionary<string, object>()
        {
          {
            "offset",
            (object) offset
          },
          {
            "limit",
            (object) limit
          }
        }), (Func<int, string, Dictionary<string, object>, NZKakaoFriendsResponse>) ((code, description, contents) =>
        {
          if (code != NZResult.NZResultCode.Success)
            return (NZKakaoFriendsResponse) null;
          // Starts as a zero-length typed array, so a Success response with no friends still
          // carries an empty friend list rather than null.
          Dictionary<string, object>[] dictionaryArray = new Dictionary<string, object>[0];
          // Reads the value as object[] only to check its length. A non-empty value must really be
          // a Dictionary<string, object>[], which array covariance lets pass as object[], for the
          // next cast to work. An empty value may be a plain object[], which that cast would
          // reject, so the cast is skipped. Example: object[0] leaves the empty array in place,
          // while a Dictionary<string, object>[3] has Length 3 and is used as is.
          if (((object[]) contents["friendInfoList"]).Length > 0)
            dictionaryArray = (Dictionary<string, object>[]) contents["friendInfoList"];
          // Rebuilds the contents under NZKakaoFriendsResponse's own key constants. totalCount is
          // unboxed with (int), which succeeds only if the boxed value is an int, so a boxed long
          // or double throws InvalidCastException. Nothing here ties totalCount to the array
          // length.
          return new NZKakaoFriendsResponse(new Dictionary<string, object>()
          {
            {
              NZKakaoFriendsResponse.keyTotalCount,
              (object) (int) contents["totalCount"]
            },
            {
              NZKakaoFriendsResponse.keyFriendInfoList,
              (object) dictionaryArray
            }
          });
        }), (Action<NZResult>) null).Acquire(false);
    }

    /// <summary>
    /// The callback forms capture offset and limit and defer to the synchronous
    /// RequestInvitableFriends for both the request and the parsing.
    /// </summary>
    public static void RequestInvitableFriends(int offset, int limit, Action<NZResult<NZKakaoFriendsResponse>> callback)
    {
      Async.RunAsync<NZKakaoFriendsResponse>((Func<NZResult<NZKakaoFriendsResponse>>) (() => NZKakaoGameAPI.RequestInvitableFriends(offset, limit)), callback);
    }

    public static void RequestInvitableFriends(int offset, int limit, Action<NZResult, NZKakaoFriendsResponse> callback)
    {
      Async.RunAsync<NZKakaoFriendsResponse>((Func<NZResult<NZKakaoFriendsResponse>>) (() => NZKakaoGameAPI.RequestInvitableFriends(offset, limit)), callback);
    }

    /// <summary>
    /// Follows the same flow as RequestInvitableFriends under a different address: the same
    /// parameter keys, the same "friendInfoList" and "totalCount" handling, an empty array for an
    /// empty list, and a null response on failure. The two parsers are separate copies, so editing
    /// one does not change the other.
    /// </summary>
    public static NZResult<NZKakaoFriendsResponse> RequestRegisteredFriends(int offset, int limit)
    {
      using (Logger logger = new Logger())
        return InterfaceBroker.Request<NZKakaoFriendsResponse>("Valrinor://KakaoGameAPI.requestRegisteredFriends", (Func<Dictionary<string, object>>) (() => new Dictionary<string, object>()
        {
          {
            "offset",
            (object) offset
          },
          {
            "limit",
            (object) limit
          }
        }), (Func<int, string, Dictionary<string, object>, NZKakaoFriendsResponse>) ((code, description, contents) =>
        {
          if (code != NZResult.NZResultCode.Success)
            return (NZKakaoFriendsResponse) null;
          Dictionary<string, object>[] dictionaryArray = new Dictionary<string, object>[0];
          if (((object[]) contents["friendInfoList"]).Length > 0)
            dictionaryArray = (Dictionary<string, object>[]) contents["friendInfoList"];
          return new NZKakaoFriendsResponse(new Dictionary<string, object>()
          {
            {
              NZKakaoFriendsResponse.keyTotalCount,
              (object) (int) contents["totalCount"]
            },
            {
              NZKakaoFriendsResponse.keyFriendInfoList,
              (object) dictionaryArray
            }
          });
        }), (Action<NZResult>) null).Acquire(false);
    }

    public static void RequestRegisteredFriends(int offset, int limit, Action<NZResult<NZKakaoFriendsResponse>> callback)
    {
      Async.RunAsync<NZKakaoFriendsResponse>((Func<NZResult<NZKakaoFriendsResponse>>) (() => NZKakaoGameAPI.RequestRegisteredFriends(offset, limit)), callback);
    }

    public static void RequestRegisteredFriends(int offset, int limit, Action<NZResult, NZKakaoFriendsResponse> callback)
    {
      Async.RunAsync<NZKakaoFriendsResponse>((Func<NZResult<NZKakaoFriendsResponse>>) (() => NZKakaoGameAPI.RequestRegisteredFriends(offset, limit)), callback);
    }

    /// <summary>
    /// Sends an invite message to one friend. The friend is flattened with AsDictionary() inside
    /// the parameter lambda, so a null kakaoFriendInfo throws only when that lambda runs, not on
    /// entry to this method. templateId and args are placed in the dictionary as the same objects
    /// the caller passed.
    /// </summary>
    public static NZResult<bool> RequestSendInviteMessage(NZKakaoFriendInfo kakaoFriendInfo, string templateId, Dictionary<string, string> args)
    {
      using (Logger logger = new Logger())
        return InterfaceBroker.Request<bool>("Valrinor://KakaoGameAPI.requestSendInviteMessage", (Func<Dictionary<string, object>>) (() => new Dictionary<string, object>()
        {
          {
            "kakaoFriendInfo",
            (object) kakaoFriendInfo.AsDictionary()
          },
          {
            "templateId",
            (object) templateId
          },
          {
            "args",
            (object) args
          }
        }), (Func<int, string, Dictionary<string, object>, bool>) ((code, description, contents) =>
        {
          // On Success the outcome is unboxed from contents["result"], which must be a boxed bool.
          // Every other code returns false, so a false value alone does not separate a failed call
          // from a Success whose result was false.
          if (code == NZResult.NZResultCode.Success)
            return (bool) contents["result"];
          return false;
        }), (Action<NZResult>) null).Acquire(false);
    }

    /// <summary>
    /// The callback forms capture all three arguments and defer to the synchronous send. Because
    /// args is the same dictionary object, changes made to it before the parameter lambda runs are
    /// included in the request.
    /// </summary>
    public static void RequestSendInviteMessage(NZKakaoFriendInfo kakaoFriendInfo, string templateId, Dictionary<string, string> args, Action<NZResult<bool>> callback)
    {
      Async.RunAsync<bool>((Func<NZResult<bool>>) (() => NZKakaoGameAPI.RequestSendInviteMessage(kakaoFriendInfo, templateId, args)), callback);
    }

    public static void RequestSendInviteMessage(NZKakaoFriendInfo kakaoFriendInfo, string templateId, Dictionary<string, string> args, Action<NZResult, bool> callback)
    {
      Async.RunAsync<bool>((Func<NZResult<bool>>) (() => NZKakaoGameAPI.RequestSendInviteMessage(kakaoFriendInfo, templateId, args)), callback);
    }

    /// <summary>
    /// Identical to RequestSendInviteMessage in its parameters and parsing; only the broker address
    /// differs.
    /// </summary>
    public static NZResult<bool> RequestSendGameMessage(NZKakaoFriendInfo kakaoFriendInfo, string templateId, Dictionary<string, string> args)
    {
      using (Logger logger = new Logger())
        return InterfaceBroker.Request<bool>("Valrinor://KakaoGameAPI.requestSendGameMessage", (Func<Dictionary<string, object>>) (() => new Dictionary<string, object>()
        {
          {
            "kakaoFriendInfo",
            (object) kakaoFriendInfo.AsDictionary()
          },
          {
            "templateId",
            (object) templateId
          },
          {
            "args",
            (object) args
          }
        }), (Func<int, string, Dictionary<string, object>, bool>) ((code, description, contents) =>
        {
          if (code == NZResult.NZResultCode.Success)
            return (bool) contents["result"];
          return false;
        }), (Action<NZResult>) null).Acquire(false);
    }

    public static void RequestSendGameMessage(NZKakaoFriendInfo kakaoFriendInfo, string templateId, Dictionary<string, string> args, Action<NZResult<bool>> callback)
    {
      Async.RunAsync<bool>((Func<NZResult<bool>>) (() => NZKakaoGameAPI.RequestSendGameMessage(kakaoFriendInfo, templateId, args)), callback);
    }

    public static void RequestSendGameMessage(NZKakaoFriendInfo kakaoFriendInfo, string templateId, Dictionary<string, string> args, Action<NZResult, bool> callback)
    {
      Async.RunAsync<bool>((Func<NZResult<bool>>) (() => NZKakaoGameAPI.RequestSendGameMessage(kakaoFriendInfo, templateId, args)), callback);
    }

    /// <summary>
    /// Requests a page of group chats. The parser mirrors the friend-list parsers, but it reads
    /// "chatInfoList" and builds an NZKakaoChatResponse under that type's own key constants,
    /// including the same (int) unboxing of totalCount.
    /// </summary>
    public static NZResult<NZKakaoChatResponse> RequestMultiChatList(int offset, int limit)
    {
      using (Logger logger = new Logger())
        return InterfaceBroker.Request<NZKakaoChatResponse>("Valrinor://KakaoGameAPI.requestMultiChatList", (Func<Dictionary<string, object>>) (() => new Dictionary<string, object>()
        {
          {
            "offset",
            (object) offset
          },
          {
            "limit",
            (object) limit
          }
        }), (Func<int, string, Dictionary<string, object>, NZKakaoChatResponse>) ((code, description, contents) =>
        {
          if (code != NZResult.NZResultCode.Success)
            return (NZKakaoChatResponse) null;
          Dictionary<string, object>[] dictionaryArray = new Dictionary<string, object>[0];
          // Uses the same length guard as the friend lists: only a non-empty value is cast to
          // Dictionary<string, object>[], and an empty one leaves the zero-length array.
          if (((object[]) contents["chatInfoList"]).Length > 0)
            dictionaryArray = (Dictionary<string, object>[]) contents["chatInfoList"];
          return new NZKakaoChatResponse(new Dictionary<string, object>()
          {
            {
              NZKakaoChatResponse.keyTotalCount,
              (object) (int) contents["totalCount"]
            },
            {
              NZKakaoChatResponse.keyChatInfoList,
              (object) dictionaryArray
            }
          });
        }), (Action<NZResult>) null).Acquire(false);
    }

    public static void RequestMultiChatList(int offset, int limit, Action<NZResult<NZKakaoChatResponse>> callback)
    {
      Async.RunAsync<NZKakaoChatResponse>((Func<NZResult<NZKakaoChatResponse>>) (() => NZKakaoGameAPI.RequestMultiChatList(offset, limit)), callback);
    }

    public static void RequestMultiChatList(int offset, int limit, Action<NZResult, NZKakaoChatResponse> callback)
    {
      Async.RunAsync<NZKakaoChatResponse>((Func<NZResult<NZKakaoChatResponse>>) (() => NZKakaoGameAPI.RequestMultiChatList(offset, limit)), callback);
    }

    /// <summary>
    /// Sends a message to a group chat. The chat is flattened with AsDictionary() when the
    /// parameter lambda runs. The reply is parsed like the friend message calls: the unboxed
    /// contents["result"] on Success, false otherwise.
    /// </summary>
    public static NZResult<bool> RequestSendMultiChatMessage(NZKakaoChatInfo kakaoChatInfo, string templateId, Dictionary<string, string> args)
    {
      using (Logger logger = new Logger())
        return InterfaceBroker.Request<bool>("Valrinor://KakaoGameAPI.requestSendMultiChatMessage", (Func<Dictionary<string, object>>) (() => new Dictionary<string, object>()
        {
          {
            "kakaoChatInfo",
            (object) kakaoChatInfo.AsDictionary()
          },
          {
            "templateId",
            (object) templateId
          },
          {
            "args",
            (object) args
          }
        }), (Func<int, string, Dictionary<string, object>, bool>) ((code, description, contents) =>
        {
          if (code == NZResult.NZResultCode.Success)
            return (bool) contents["result"];
          return false;
        }), (Action<NZResult>) null).Acquire(false);
    }

    public static void RequestSendMultiChatMessage(NZKakaoChatInfo kakaoChatInfo, string templateId, Dictionary<string, string> args, Action<NZResult<bool>> callback)
    {
      Async.RunAsync<bool>((Func<NZResult<bool>>) (() => NZKakaoGameAPI.RequestSendMultiChatMessage(kakaoChatInfo, templateId, args)), callback);
    }

    public static void RequestSendMultiChatMessage(NZKakaoChatInfo kakaoChatInfo, string templateId, Dictionary<string, string> args, Action<NZResult, bool> callback)
    {
      Async.RunAsync<bool>((Func<NZResult<bool>>) (() => NZKakaoGameAPI.RequestSendMultiChatMessage(kakaoChatInfo, templateId, args)), callback);
    }

    /// <summary>
    /// This is the only private synchronous form, so the message-block dialog is reached solely
    /// through the callback overload below. It sends no parameters and returns the unboxed
    /// contents["result"] on Success, false otherwise.
    /// </summary>
    private static NZResult<bool> ShowMessageBlockDialog()
    {
      using (Logger logger = new Logger())
        return InterfaceBroker.Request<bool>("Valrinor://KakaoGameAPI.showMessageBlockDialog", (Func<Dictionary<string, object>>) (() => new Dictionary<string, object>()), (Func<int, string, Dictionary<string, object>, bool>) ((code, description, contents) =>
        {
          if (code == NZResult.NZResultCode.Success)
            return (bool) contents["result"];
          return false;
        }), (Action<NZResult>) null).Acquire(false);
    }

    /// <summary>
    /// Unlike the other calls, this one has a single callback shape, which takes
    /// NZResult&lt;bool&gt;.
    /// </summary>
    public static void ShowMessageBlockDialog(Action<NZResult<bool>> callback)
    {
      Async.RunAsync<bool>((Func<NZResult<bool>>) (() => NZKakaoGameAPI.ShowMessageBlockDialog()), callback);
    }

    /// <summary>
    /// Requests invitation states for one event id. On Success, each dictionary in
    /// contents["invitationStates"] becomes an NZKakaoInvitationState, in array order. On failure
    /// the value is null.
    /// </summary>
    public static NZResult<List<NZKakaoInvitationState>> RequestInvitationStates(int eventId)
    {
      using (Logger logger = new Logger())
        return InterfaceBroker.Request<List<NZKakaoInvitationState>>("Valrinor://KakaoGameAPI.requestInvitationStates", (Func<Dictionary<string, object>>) (() => new Dictionary<string, object>()
        {
          {
            "eventId",
            (object) eventId
          }
        }), (Func<int, string, Dictionary<string, object>, List<NZKakaoInvitationState>>) ((code, description, contents) =>
        {
          if (code != NZResult.NZResultCode.Success)
            return (List<NZKakaoInvitationState>) null;
          // The list is created before the length check, so a Success with no states returns an
          // empty list that is distinct from the null failure value.
          List<NZKakaoInvitationState> kakaoInvitationStateList = new List<NZKakaoInvitationState>();
          if (((object[]) contents["invitationStates"]).Length > 0)
          {
            // As in the other list parsers, the cast to Dictionary<string, object>[] is attempted
            // only for a non-empty value. For example, an array of three dictionaries produces a
            // list of three states.
            foreach (Dictionary<string, object> content in (Dictionary<string, object>[]) contents["invitationStates"])
              kakaoInvitationStateList.Add(new NZKakaoInvitationState(content));
          }
          return kakaoInvitationStateList;
        }), (Action<NZResult>) null).Acquire(false);
    }

    public static void RequestInvitationStates(int eventId, Action<NZResult<List<NZKakaoInvitationState>>> callback)
    {
      Async.RunAsync<List<NZKakaoInvitationState>>((Func<NZResult<List<NZKakaoInvitationState>>>) (() => NZKakaoGameAPI.RequestInvitationStates(eventId)), callback);
    }

    public static void RequestInvitationStates(int eventId, Action<NZResult, List<NZKakaoInvitationState>> callback)
    {
      Async.RunAsync<List<NZKakaoInvitationState>>((Func<NZResult<List<NZKakaoInvitationState>>>) (() => NZKakaoGameAPI.RequestInvitationStates(eventId)), callback);
    }

    /// <summary>
    /// Requests the invitation sender for one event id. A non-Success code and a Success without an
    /// "invitationSender" key both give a null value, so callers must null-check even when the call
    /// succeeded.
    /// </summary>
    public static NZResult<NZKakaoInvitationSender> RequestInvitationSender(int eventId)
    {
      using (Logger logger = new Logger())
        return InterfaceBroker.Request<NZKakaoInvitationSender>("Valrinor://KakaoGameAPI.requestInvitationSender", (Func<Dictionary<string, object>>) (() => new Dictionary<string, object>()
        {
          {
            "eventId",
            (object) eventId
          }
        }), (Func<int, string, Dictionary<string, object>, NZKakaoInvitationSender>) ((code, description, contents) =>
        {
          if (code != NZResult.NZResultCode.Success)
            return (NZKakaoInvitationSender) null;
          if (!contents.ContainsKey("invitationSender"))
            return (NZKakaoInvitationSender) null;
          return new NZKakaoInvitationSender((Dictionary<string, object>) contents["invitationSender"]);
        }), (Action<NZResult>) null).Acquire(false);
    }

    public static void RequestInvitationSender(int eventId, Action<NZResult<NZKakaoInvitationSender>> callback)
    {
      Async.RunAsync<NZKakaoInvitationSender>((Func<NZResult<NZKakaoInvitationSender>>) (() => NZKakaoGameAPI.RequestInvitationSender(eventId)), callback);
    }

    public static void RequestInvitationSender(int eventId, Action<NZResult, NZKakaoInvitationSender> callback)
    {
      Async.RunAsync<NZKakaoInvitationSender>((Func<NZResult<NZKakaoInvitationSender>>) (() => NZKakaoGameAPI.RequestInvitationSender(eventId)), callback);
    }

    /// <summary>
    /// The parameters match the other friend queries, but the list is read from
    /// "recommendedInvitableFriends" and stored under NZKakaoFriendsResponse.keyFriendInfoList.
    /// Callers therefore get the same response shape as from RequestInvitableFriends.
    /// </summary>
    public static NZResult<NZKakaoFriendsResponse> RequestRecommendedInvitableFriends(int offset, int limit)
    {
      using (Logger logger = new Logger())
        return InterfaceBroker.Request<NZKakaoFriendsResponse>("Valrinor://KakaoGameAPI.requestRecommendedInvitableFriends", (Func<Dictionary<string, object>>) (() => new Dictionary<string, object>()
        {
          {
            "offset",
            (object) offset
          },
          {
            "limit",
            (object) limit
          }
        }), (Func<int, string, Dictionary<string, object>, NZKakaoFriendsResponse>) ((code, description, contents) =>
        {
          if (code != NZResult.NZResultCode.Success)
            return (NZKakaoFriendsResponse) null;
          Dictionary<string, object>[] dictionaryArray = new Dictionary<string, object>[0];
          // Applies the same empty-case guard as the other list parsers, and totalCount is unboxed
          // as int just as it is there.
          if (((object[]) contents["recommendedInvitableFriends"]).Length > 0)
            dictionaryArray = (Dictionary<string, object>[]) contents["recommendedInvitableFriends"];
          return new NZKakaoFriendsResponse(new Dictionary<string, object>()
          {
            {
              NZKakaoFriendsResponse.keyTotalCount,
              (object) (int) contents["totalCount"]
            },
            {
              NZKakaoFriendsResponse.keyFriendInfoList,
              (object) dictionaryArray
            }
          });
        }), (Action<NZResult>) null).Acquire(false);
    }

    public static void RequestRecommendedInvitableFriends(int offset, int limit, Action<NZResult<NZKakaoFriendsResponse>> callback)
    {
      Async.RunAsync<NZKakaoFriendsResponse>((Func<NZResult<NZKakaoFriendsResponse>>) (() => NZKakaoGameAPI.RequestRecommendedInvitableFriends(offset, limit)), callback);
    }

    public static void RequestRecommendedInvitableFriends(int offset, int limit, Action<NZResult, NZKakaoFriendsResponse> callback)
    {
      Async.RunAsync<NZKakaoFriendsResponse>((Func<NZResult<NZKakaoFriendsResponse>>) (() => NZKakaoGameAPI.RequestRecommendedInvitableFriends(offset, limit)), callback);
    }

    /// <summary>
    /// Sends an invite to a recommended friend. The parameter named friendInfo is still sent under
    /// the "kakaoFriendInfo" key, as in the other invite calls, and the reply is parsed the same
    /// way.
    /// </summary>
    public static NZResult<bool> RequestSendRecommendedInviteMessage(NZKakaoFriendInfo friendInfo, string templateId, Dictionary<string, string> args)
    {
      using (Logger logger = new Logger())
        return InterfaceBroker.Request<bool>("Valrinor://KakaoGameAPI.requestSendRecommendedInviteMessage", (Func<Dictionary<string, object>>) (() => new Dictionary<string, object>()
        {
          {
            "kakaoFriendInfo",
            (object) friendInfo.AsDictionary()
          },
          {
            "templateId",
            (object) templateId
          },
          {
            "args",
            (object) args
          }
        }), (Func<int, string, Dictionary<string, object>, bool>) ((code, description, contents) =>
        {
          if (code == NZResult.NZResultCode.Success)
            return (bool) contents["result"];
          return false;
        }), (Action<NZResult>) null).Acquire(false);
    }

    /// <summary>
    /// The callback forms pass friendInfo, templateId and args through unchanged to the synchronous
    /// call, which does all the request building and parsing.
    /// </summary>
    public static void RequestSendRecommendedInviteMessage(NZKakaoFriendInfo friendInfo, string templateId, Dictionary<string, string> args, Action<NZResult<bool>> callback)
    {
      Async.RunAsync<bool>((Func<NZResult<bool>>) (() => NZKakaoGameAPI.RequestSendRecommendedInviteMessage(friendInfo, templateId, args)), callback);
    }

    public static void RequestSendRecommendedInviteMessage(NZKakaoFriendInfo friendInfo, string templateId, Dictionary<string, string> args, Action<NZResult, bool> callback)
    {
      Async.RunAsync<bool>((Func<NZResult<bool>>) (() => NZKakaoGameAPI.RequestSendRecommendedInviteMessage(friendInfo, templateId, args)), callback);
    }
  }
}
