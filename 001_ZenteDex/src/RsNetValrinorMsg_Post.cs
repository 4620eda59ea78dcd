/*
 * Checks and loads messages from two mailboxes, admin and system, through the NZMessage callback
 * API. Each request runs in a coroutine on RsGlobalTimeMgr. The coroutine polls a flag that the
 * callback sets, and stops when the reply arrives or WaitTime passes. The unread check resets the
 * post-box state and probes both boxes. It fetches a first page only when nothing unread was found
 * and the box reports IsEmpyt. The full load fetches admin first, then system, under the
 * packet-wait window. Deletion uses the same wait-and-poll pattern.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Valrinor.SDK;
using ZenteDex.Network;

public class RsNetValrinorMsg_Post
{
	/// <summary>
	/// Mailbox ids passed to NZMessage; SystemMessageBoxId is also compared in LoadMessages to
	/// decide when loading counts as complete.
	/// </summary>
	public static string AdminMessageBoxId = "adminMailBox";
	public static string SystemMessageBoxId = "systemMailBox";

	/// <summary>
	/// Seconds; IsTimeOut uses it both to end the polling loops and to discard late callbacks.
	/// </summary>
	public static float WaitTime = 10.0f;

	public static void LoadUnreadMessage()
	{
		//로딩 전에 읽을 메시지 없음으로 둠.
		RsGlobalUserMgr.Get.MyData.PostBox.SetNewPostState(false);
		// The reset must happen before the coroutines start, because each coroutine reads
		// IsNewPost to decide whether to keep going.
		RsGlobalUserMgr.Get.MyData.PostBox.SetPostBoxStateClose(true);

		// Both boxes are probed without waiting on each other, so whichever finds unread mail
		// first makes the other stop at the IsNewPost check.
		RsGlobalTimeMgr.Get.StartCoroutine( PostUnreadMessage(AdminMessageBoxId));
		RsGlobalTimeMgr.Get.StartCoroutine( PostUnreadMessage(SystemMessageBoxId));
	}

	static IEnumerator PostUnreadMessage(string MessageBoxId)
	{
		if( false == RsGlobalUserMgr.Get.MyData.PostBox.IsNewPost)//새 메시지를 아직 모를 때만 확인함.
		{
			yield return RsGlobalTimeMgr.Get.StartCoroutine( UnreadMessageCount(MessageBoxId));
		}

		if( RsGlobalUserMgr.Get.MyData.PostBox.IsNewPost )//이미 있음을 알아냈다면 더이상 진행하지 않음.
			yield break;

		if( false == RsGlobalUserMgr.Get.MyData.PostBox.IsEmpyt )//비어있는게 아니면 할일이 없음.
			yield break;

		// With OnlyMessageCheck true, the page is not shown; it only reopens the box state if at
		// least one message exists.
		yield return RsGlobalTimeMgr.Get.StartCoroutine( LoadMessages(NZMessage.PageKeyInit, MessageBoxId, true));
	}

	public static void LoadMessages()
	{
		RsGlobalTimeMgr.Get.StartCoroutine(PostLoadMessages());
	}

	static IEnumerator PostLoadMessages() 
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		// Admin must load before system, because only the system load calls LoadMessageComplate;
		// reversing the order would signal completion before the admin messages were added.
		yield return RsGlobalTimeMgr.Get.StartCoroutine( LoadMessages(NZMessage.PageKeyInit, AdminMessageBoxId) );

		yield return RsGlobalTimeMgr.Get.StartCoroutine( LoadMessages(NZMessage.PageKeyInit, SystemMessageBoxId) );

		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
	}

	static IEnumerator UnreadMessageCount(string messageBoxId) 
	{
		// Captured by the callback lambda and read by the polling loop below; it is the only link
		// between the two.
		bool IsReturn = false;
		DateTime LoadTime = RsTimeSystem.UtcNow;

		RsDebug.Log(eRsDebug.Valrinor, string.Format("[RsNetValrinor] {0} UnreadMessage ", messageBoxId) );

		NZMessage.LoadUnreadMessageCount(messageBoxId, (result) => {
			// A reply that arrives after WaitTime is logged and its result ignored, so it cannot
			// change post-box state.
			if (IsTimeOut(LoadTime) )
			{
				RsDebug.LogError(eRsDebug.Valrinor, string.Format("[RsNetValrinor] {0} UnreadMessageCount TimeOut", messageBoxId));
				IsReturn = true;
			}
			else
			{
		        if (result.isSuccess)
		        {
		            // Only a positive count sets the new-post flag; a zero count or a failure
		            // leaves the flag as it was.
		            if (result.content > 0) 
		            {
		                RsGlobalUserMgr.Get.MyData.PostBox.SetNewPostState(true);
		            }
		            RsDebug.Log(eRsDebug.Valrinor, string.Format("[RsNetValrinor] {0} UnreadMessage item count : {1}", messageBoxId, result.content.ToString()) );
		        }
		        else 
		        {
		            RsDebug.Log(eRsDebug.Valrinor, string.Format("[RsNetValrinor] {0} UnreadMessage Fail..", messageBoxId)  );
		        }

	    		IsReturn = true;
		    }
		});
		
	    // Polls every 0.1 s, so a caller yielding on this coroutine waits at most about WaitTime
	    // plus one tick.
	    while (false == IsReturn && false == IsTimeOut(LoadTime ) )
		{
	    	yield return new WaitForSeconds(0.1f);
		}


	    yield return null;
	}

	static IEnumerator LoadMessages(long nextPageKey, string messageBoxId, bool OnlyMessageCheck = false)
	{
		bool IsReturn = false;
		DateTime LoadTime = RsTimeSystem.UtcNow;
		// Requested page size; a single page is fetched, and the returned nextPageKey is only
		// logged.
		int loadCount = 100;

		RsDebug.Log(eRsDebug.Valrinor, string.Format("[RsNetValrinor] {0} LoadMessages ", messageBoxId) );

		NZMessage.LoadMessages(messageBoxId, NZMessage.NZMessageState.All, nextPageKey, loadCount, (result) => {
			if (IsTimeOut(LoadTime) )
			{
				RsDebug.LogError(eRsDebug.Valrinor, string.Format("[RsNetValrinor] {0} LoadMessages TimeOut", messageBoxId) );
				IsReturn = true;
			}
			else
			{
		        if (result.isSuccess)
		        {
		            RsDebug.Log(eRsDebug.Valrinor, string.Format("[RsNetValrinor] {0} LoadMessages nextPageKey : {1}", messageBoxId, result.content.nextPageKey.ToString()) );
		            RsDebug.Log(eRsDebug.Valrinor, string.Format("[RsNetValrinor] {0} LoadMessages maxCount : {1}", messageBoxId, result.content.maxCount.ToString()) );
		            RsDebug.Log(eRsDebug.Valrinor, string.Format("[RsNetValrinor] {0} LoadMessages totalCount : {1}", messageBoxId, result.content.totalCount.ToString()) );
		            foreach (NZMessage message in result.content.messages)
		            {
		                RsDebug.Log(eRsDebug.Valrinor, "[RsNetValrinor] LoadMessages   Message : " + message.title );
		            }

		            if( OnlyMessageCheck)
		            {
		            	if( result.content.messages.Count > 0 )
		            	{
		            		RsGlobalUserMgr.Get.MyData.PostBox.SetPostBoxStateClose(false);
		            	}
		            }
		            else
		            {
		            	// The normal load path hands the page to the post-box window; the
		            	// check-only path above never does.
		            	RsUIMode.WindowPostBox.AddMessage(result.content.messages);

			            if( messageBoxId == RsNetValrinorMsg_Post.SystemMessageBoxId)//완료 처리는 시스템 포스트를 받았을 때만. 
			            {
			            	RsUIMode.WindowPostBox.LoadMessageComplate(messageBoxId);
			            }
			        }
		        }
		        else
		        {
		            // Only NotFound failures are logged; other codes pass silently, but the wait
		            // still ends below.
		            if (result.code == NZResult.NZResultCode.NotFound) 
		            {
		                RsDebug.Log(eRsDebug.Valrinor, string.Format("[RsNetValrinor] {0} LoadMessages fail code : {1}, description : {2}", messageBoxId, result.code, result.description)  );
		            }
		        }

		        IsReturn = true;
		    }
		});


	    while (false == IsReturn && false == IsTimeOut(LoadTime) )
		{
	    	yield return new WaitForSeconds(0.1f);
		}


	    yield return null;
	}

	static bool IsTimeOut(DateTime LoadTime)
	{
		// For example, 10.05 s elapsed gives true, while exactly 10.0 s gives false because the
		// test is strictly greater.
		float TimeCount = (float)(RsTimeSystem.UtcNow - LoadTime).TotalSeconds;

		if (TimeCount > WaitTime)
		{
			return true;
		}

		return false; 
	}

	/// <summary>
	/// Fire-and-forget variant with no timeout or waiting; it can only set the new-post flag, never
	/// clear it.
	/// </summary>
	public static void LoadUnreadMessageCount(string messageBoxId) 
	{
		NZMessage.LoadUnreadMessageCount( messageBoxId, (result) => {
        RsDebug.Log(eRsDebug.Valrinor, string.Format("[RsNetValrinor] {0} UnreadMessage {1}", messageBoxId, result) );

	        if (result.isSuccess)
	        {
	            if (result.content > 0) 
	            {
	                RsGlobalUserMgr.Get.MyData.PostBox.SetNewPostState(true);
	            }
	            RsDebug.Log(eRsDebug.Valrinor, string.Format("[RsNetValrinor] {0} UnreadMessage item count : {1}", messageBoxId, result.content.ToString()) );
	        }
    	});
	}

	public static void ReadMessages(List<NZMessage> messages) 
	{

	    NZMessage.MarkAsReadMessages(messages, (result) => {
	        RsDebug.Log("[RsNetValrinor] ReadMessages " + result );
	        if (result.isSuccess) 
	        {
	            // A success clears the flag for the whole post box, whichever messages were
	            // marked.
	            RsGlobalUserMgr.Get.MyData.PostBox.SetNewPostState(false);
	        }
	    });
	}

	public static void PostDelete(NZMessage message) 
	{
		List<NZMessage> messages = new List<NZMessage>();
		// The single message is wrapped in a list so both overloads run through the same
		// coroutine.
		messages.Add(message);
		PostDelete(messages);
	}

	public static void PostDelete(List<NZMessage> messages) 
	{
		RsGlobalTimeMgr.Get.StartCoroutine(Delete(messages));
	}

	static IEnumerator Delete(List<NZMessage> messages) 
	{
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);

		yield return RsGlobalTimeMgr.Get.StartCoroutine(DeleteMessages(messages));
		// Hidden once DeleteMessages ends, whether by a reply or by timeout.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
	}

	static IEnumerator DeleteMessages(List<NZMessage> messages) 
	{
		bool IsReturn = false;
		DateTime LoadTime = RsTimeSystem.UtcNow;

		NZMessage.DeleteMessages(messages, (result) => {

			if (IsTimeOut(LoadTime) )
			{
				RsDebug.LogError(eRsDebug.Valrinor, string.Format("[RsNetValrinor] DeleteMessages TimeOut"));
				IsReturn = true;
			}
			else
			{
	        	// The result is not checked for success; any reply ends the wait.
	        	IsReturn = true;
		        RsDebug.Log("[RsNetValrinor] DeleteMessages " + result );
	    	}
		});

		while (false == IsReturn && false == IsTimeOut(LoadTime) )
		{
	    	yield return new WaitForSeconds(0.1f);
		}

	    yield return null;
	}
}
