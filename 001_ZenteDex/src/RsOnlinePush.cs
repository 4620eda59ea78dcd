/*
 * Handles a server push delivered as a dictionary: the "pushDataId" entry picks the push type and
 * the "pushData" entry carries its payload. RecvBody checks the id against the DBC_PushData table,
 * records the payload for packet debugging, then switches on the type to update context
 * singletons, alarm counters and open windows. GetPushData turns a payload dictionary into one of
 * the small RsOnlinePush_ classes at the end of the file through RsNetFunction.ToObject. Unknown
 * ids, failed conversions and missing payloads are logged instead of thrown.
 */
using UnityEngine;
using System.Collections.Generic;

using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

public static class RsOnlinePush
{
	public static void RecvBody(Dictionary<string, object> body)
	{
		if(body == null)
			return;
			
		object pushDataIdRes = null;
		// A missing "pushDataId" entry only logs an error and nothing else is done.
		if(body.TryGetValue("pushDataId", out pushDataIdRes))
		{
			int pushDataId = -1;
			try
			{
				// If conversion throws, the error is logged and pushDataId stays -1, and
				// processing goes on with that value.
				pushDataId = System.Convert.ToInt32(pushDataIdRes);
			}
			catch(System.Exception ex)
			{
				RsDebug.LogError("RsOnlinePush [ PushID Convert Failed!! val = {0}, ex = {1}]", pushDataIdRes, ex);
			}
			// The same debug key is used both to clear the old packet record and to store the new
			// payload below.
			string key = string.Format("OnlinePush [{0}]", (Ref_PushData)pushDataId);

			RsNetwork.ClearPacketDebug(key);

			// An id with no table row is logged as undefined; one that has a row but no case in
			// the switch is logged as unused.
			DBC_PushData data = DBC_PushData.GetData(pushDataId, true);
			if(data != null)
			{
				object pushDataValue = null;
				// A missing "pushData" entry leaves pushDataValue null, and GetPushData then
				// returns null for it.
				body.TryGetValue("pushData", out pushDataValue);
	
				RsNetwork.AddResPacketDebug(key, pushDataValue);

				switch((Ref_PushData)pushDataId)
				{
					case Ref_PushData.FOOD_PUSH_NOTICE:
						RsOnlinePush_FoodPush foodPush = GetPushData<RsOnlinePush_FoodPush>(pushDataValue);
						if(foodPush != null)
						{
							// The payload's field object id is looked up in the local home data;
							// the eater info and remaining count are written onto that context
							// object.
							CDFieldObject field = RsGlobalUserMgr.Get.MyData.Home.GetFieldObjectByFieldObjectUniqueKey(foodPush.userFieldObjectId);
							if(field != null)
							{
								field.SetFoodInfo(foodPush.eaterId, foodPush.eaterProfileUrl);
								field.RemainCount = foodPush.remainedCount;

								// Only once the remaining count reaches zero or below is the scene
								// object refreshed, the notice shown with the item's name, and the
								// clean-food balloon added over the matching placed object.
								if(field.RemainCount <= 0)
								{
									if(ObjectManager.instance != null)
										ObjectManager.instance.ApplyContextDataByFieldObjectUniqueKey(foodPush.userFieldObjectId, field);

									RsString.Notice(data.PushDesc, field.ItemData.Name);

									if(RsUIPanelFieldBalloon.Get != null && ObjectManager.instance != null)
									{
										RsPlacementObject placement = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(foodPush.userFieldObjectId);
										if(placement != null)
											RsUIPanelFieldBalloon.Get.AddCleanFoodBalloon(placement, true);
									}
								}
							}
							else
							{
								RsDebug.LogError(eRsDebug.Network, "RsOnlinePush.FOOD_PUSH_NOTICE [ CDFieldObject is null ]");
							}
						}
						else
						{
							RsDebug.LogError(eRsDebug.Network, "RsOnlinePush.FOOD_PUSH_NOTICE [ pushData is null ]");
						}
						break;

					case Ref_PushData.GUESTBOOK_REPLY_NOTICE:
					case Ref_PushData.TIMELINE_COMMENT_NOTICE:
						// The guest book unread count is rebuilt as unread articles plus notices,
						// and the social alarm as that unread count plus the timeline alarms; e.g.
						// 2 articles, 1 notice and 3 timeline alarms give 3 and 6.
						CDGuestBook.Get.NoticeCount++;
						CDGuestBook.Get.UnreadCount = CDGuestBook.Get.UnreadArticleCount + CDGuestBook.Get.NoticeCount;
                        CDMainMenu.Get.SocialAlarmCount = CDGuestBook.Get.UnreadCount + CDMainMenu.Get.TimelineAlarmCount;
						break;


					case Ref_PushData.GUESTBOOK_ARTICLE_NOTICE:

						// A new article also turns on the guest book window's refresh button and,
						// when the avatar manager exists, spawns a visitor avatar from the
						// payload's guest book entry.
						CDGuestBook.Get.UnreadArticleCount++;
						RsUIMode.WindowGuestBookMain.SetRefreshButton(true);
						CDGuestBook.Get.UnreadCount = CDGuestBook.Get.UnreadArticleCount + CDGuestBook.Get.NoticeCount;
                        CDMainMenu.Get.SocialAlarmCount = CDGuestBook.Get.UnreadCount + CDMainMenu.Get.TimelineAlarmCount;

						RsOnlinePush_Guestbook guestbook = GetPushData<RsOnlinePush_Guestbook>(pushDataValue);

						if(RsFriendAvatarManager.GET != null)
							RsFriendAvatarManager.GET.SpawnGuestBookAvatar(guestbook.guestBook);

						break;

					case Ref_PushData.POST_NOTICE:
						RsOnlinePush_Post postPush = GetPushData<RsOnlinePush_Post>(pushDataValue);
						// The sending type arrives as a string and is converted to int to compare
						// with GiftSendingType; either failure type shows the mailbox-failure
						// message, and the new-post flag is set in every case.
						int mailboxSendingType = System.Convert.ToInt32(postPush.mailboxSendingType);
						if( mailboxSendingType == (int)GiftSendingType.TARGET_NOT_FOUND || 
                            mailboxSendingType == (int)GiftSendingType.OVER_COUNT_STACK)
						{
							RsString.MsgBox(Ref_MessageBox.Store_Failed_SendTo_Mailbox, null);
						}

						RsGlobalUserMgr.Get.MyData.PostBox.SetNewPostState(true);
						break;

					case Ref_PushData.REQUEST_FINISH_NOTICE:
						RsOnlinePush_Request requestPush = GetPushData<RsOnlinePush_Request>(pushDataValue);

						if(requestPush != null)
						{
							// The request window is told the finished request id from the payload.
							RsUIMode.WindowRequestMain.UpdateByRequestPush(requestPush.requestid);
						}
						else
						{
							RsDebug.LogError(eRsDebug.Network, "RsOnlinePush [ REQUEST_FINISH_NOTICE  pushData is null ]");
						}
						break;

					case Ref_PushData.MARKET_PUSH_NOTICE:
						RsOnlinePush_Market marketPush = GetPushData<RsOnlinePush_Market>(pushDataValue);
						if(marketPush != null)
						{
							RsUIMode.WindowMarketMain.UpdateByMarketPush(marketPush.saleId, marketPush.buyerId, marketPush.buyerNickname, marketPush.buyerProfileUrl);
						}
						else
						{
							RsDebug.LogError(eRsDebug.Network, "RsOnlinePush [ MARKET_PUSH_NOTICE  pushData is null ]");
						}

						break;

					case Ref_PushData.TIMELINE_LIKE_NOTICE:
					case Ref_PushData.TIMELINE_DISLIKE_NOTICE:
					case Ref_PushData.TIMELINE_SHARE_NOTICE:
					case Ref_PushData.TIMELINE_FORWARD_NOTICE:
						// Each of these four timeline events adds one to the timeline notice count
						// and one to the timeline alarm count, then rebuilds the social alarm from
						// the current guest book unread count.
						CDTimeline.Get.NoticeCount++;
						CDMainMenu.Get.TimelineAlarmCount++;
                        CDMainMenu.Get.SocialAlarmCount = CDGuestBook.Get.UnreadCount + CDMainMenu.Get.TimelineAlarmCount;
						break;
	
					case Ref_PushData.BLOCKED_NOTICE:
						RsOnlinePush_Blocked blockedPush = GetPushData<RsOnlinePush_Blocked>(pushDataValue);

						if(blockedPush != null)
						{
							// A request is queued and the blocker recorded locally, and the item
							// info popup, if shown, refreshes its food-eater info for that player.
							RsTask.Get.Request(RsRequest._BlockedFriendByPush(blockedPush.byPlayerId), 100, 0);

							CDFriend.Get.AddBlockerValrinorFriend(blockedPush.byPlayerId);

							if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.invenroty_popup_info) == true)
							{
								RsUIMode.WindowItemInfo.RefreshFoodEaterInfo(blockedPush.byPlayerId);
							}

							if (ObjectManager.instance != null && ObjectManager.instance.isFriendHome == true)
							{
								// When the blocker owns the friend home being visited, a message
								// box is shown and OK returns to the player's own room; in another
								// friend's home the friend room list is only refreshed if its
								// window is showing.
								if (blockedPush.byPlayerId == RsGlobalUserMgr.Get.FriendData.Profile.UserID)
								{
									RsString.MsgBox(Ref_MessageBox.Blocked_User_Visit_Failed, (messageBox, result) =>
									{
										if (result == Type_MessageBoxResult.OK)
											RsUIMode.WindowFriendRoomTop.OnMyRoom();
									});
								}
								else
								{
									if (RsUIMode.WindowFriendRoomTop.IsShowWindow)
										RsUIMode.WindowFriendRoomTop.UpdateList();
								}
							}

						}
						else
						{
							RsDebug.LogError(eRsDebug.Network, "RsOnlinePush [ BLOCKED_NOTICE  pushData is null ]");
						}
						break;


					case Ref_PushData.UNBLOCKED_NOTICE:
						RsOnlinePush_UnBlocked unBlockedPush = GetPushData<RsOnlinePush_UnBlocked>(pushDataValue);
						
						if(unBlockedPush != null)
						{
							// Mirrors the blocked case: a request is queued and the player is
							// removed from the local blocker records.
							RsTask.Get.Request(RsRequest._UnBlockedFriendByPush(unBlockedPush.byPlayerId), 100, 0);
							CDFriend.Get.RemoveBlockerValrinorFriend(unBlockedPush.byPlayerId);
						}
						else
						{
							RsDebug.LogError(eRsDebug.Network, "RsOnlinePush [ BLOCKED_NOTICE  pushData is null ]");
						}
						break;

					default:
						RsDebug.LogError("RsOnlinePush [ unused pushID = {0} ]", pushDataId);
						break;
				}
			}
			else
			{
				RsDebug.LogError("RsOnlinePush [ undefined pushID = {0} ]", pushDataId);
			}
		}
		else
		{
			RsDebug.LogError(eRsDebug.Network, "RsOnlinePush [ pushDataId find failed.]");
		}
	}

	/// <summary>
	/// Returns null for a null payload or one that is not a Dictionary&lt;string, object&gt;,
	/// logging the expected type name in the second case; otherwise the dictionary is converted to
	/// T by RsNetFunction.ToObject.
	/// </summary>
	public static T GetPushData<T>(object pushDataValue) where T : class
	{
		if(pushDataValue == null)
			return null;

		System.Type returnType = typeof(T);

		Dictionary<string, object> dic = pushDataValue as Dictionary<string, object>;
		if(dic != null)
		{
			return ZenteDex.Network.RsNetFunction.ToObject<T>(dic);
		}
		else
		{
			RsDebug.LogError(eRsDebug.Network, "RsOnlinePush.GetPushData [ returnType = {0}, pushData is not Dictionary ] ", returnType.Name);
		}
         return null;
    }
}



//*************************************************************************
// RsOnlinePushData

public class RsOnlinePush_UnBlocked
{
	public string byPlayerId;
}


/// <summary>
/// Payload of BLOCKED_NOTICE; byPlayerId is compared with the visited friend's UserID.
/// </summary>
public class RsOnlinePush_Blocked
{
	public string byPlayerId;
}

public class RsOnlinePush_Request
{
	public string requestid;
}

/// <summary>
/// Payload of MARKET_PUSH_NOTICE, passed field by field to the market window.
/// </summary>
public class RsOnlinePush_Market
{
	public string saleId;
	public string buyerId;
	public string buyerNickname;
	public string buyerProfileUrl;
}


/// <summary>
/// Payload of FOOD_PUSH_NOTICE; userFieldObjectId is the unique key of a field object in the
/// player's home, and remainedCount at zero or below triggers the clean-up path.
/// </summary>
public class RsOnlinePush_FoodPush
{
	public long userFieldObjectId;
	public string eaterId;
	public string eaterNickname;
	public string eaterProfileUrl;
	public int remainedCount;
}

/// <summary>
/// Payload of POST_NOTICE; mailboxSendingType is a string that RecvBody converts to int.
/// </summary>
public class RsOnlinePush_Post
{
	public string mailboxSendingType;
}

/// <summary>
/// Payload of GUESTBOOK_ARTICLE_NOTICE; guestBook is handed to the avatar manager to spawn a
/// visitor.
/// </summary>
public class RsOnlinePush_Guestbook
{
	public string nickname;
    public ZenteDex.Network.GuestBook guestBook;
}
