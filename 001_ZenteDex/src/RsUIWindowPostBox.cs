/*
 * Shows the player's postbox as a scroll list and handles loading, receiving and deleting mail
 * over one of two back ends, chosen each time from RsNetwork.Get.Kind. On Valrinor, mail lives in
 * the local messages cache, which AddMessage fills and DeleteMessages and ValrinorDeleteMessage
 * prune. Otherwise, mail lives in the shared PostBox.PostDict, which is filled by the _PostBoxInfo
 * request and its Res_PostBoxInfo handler. Both paths end in UpdataPostlistInfo, which rebuilds
 * the slots through one of the UpdateLayoutScrollPost overloads. Receive requests go through
 * IsEnableReceivePost first, and the response handlers update user data before redrawing.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using Valrinor.SDK;
using UnityEngine;
using System.Runtime.CompilerServices;

//--------------------------------------------------------------------------------------------------------
[ContextLink(typeof(CDPostBox))]
public class RsUIWindowPostBox : RsUIWindow
{

    /// <summary>
    /// Scroll view that holds the post slots. Both UpdateLayoutScrollPost overloads skip drawing
    /// when it is null.
    /// </summary>
    public RsUILayoutScrollView PostSlotLayout;

    public UIProgressBar m_PostSlotProgressBar;
    /// <summary>
    /// Cap on shown posts for the non-Valrinor path. OnShowBefore replaces the default 100 with the
    /// server constant, and SortPost queues any post sorted at index &gt;= this value for deletion.
    /// </summary>
    public int PostListMaxCount = 100;

    /// <summary>
    /// Layout items returned by the last AutoSettingLayout call. ValrinorDeleteMessage searches
    /// these to find the drawn slot for a message, so they only reflect the most recent rebuild.
    /// </summary>
    private List<RsUILayoutItem> m_ItemDatas = new List<RsUILayoutItem>();

    /// <summary>
    /// Sorted list of unexpired posts, rebuilt by every SortPost call. OnClickAllReceive reads it,
    /// so it holds whatever the last non-Valrinor redraw produced.
    /// </summary>
    List<CDPost> PostList = new List<CDPost>();
    /// <summary>
    /// Post keys for a receive request. ReceivePost and OnClickAllReceive both clear it before
    /// filling it.
    /// </summary>
    List<long> PostReceiveList = new List<long>();

    /// <summary>
    /// Cache of Valrinor messages. PostLoad clears it, AddMessage appends to it, and DeleteMessages
    /// and ValrinorDeleteMessage remove entries by messageId.
    /// </summary>
    List<NZMessage> messages = new List<NZMessage>();

    //--------------------------------------------------------------------------------------------------------
    // Average Initialize
    //--------------------------------------------------------------------------------------------------------
    protected override void OnAwakeUI()
    {
        // Call Base func
        base.OnAwakeUI();
    }

    /// <summary>
    /// Writes the server slot cap both to this window and to the shared PostBox data before
    /// PostLoad runs, so that SortPost and any reader of PostMaxCount see the server value.
    /// </summary>
    protected override void OnShowBefore()
    {
        base.OnShowBefore();
        PostListMaxCount = RsServerConstants.Get.POSTBOX_SLOT_MAX;
        RsGlobalUserMgr.Get.MyData.PostBox.PostMaxCount = RsServerConstants.Get.POSTBOX_SLOT_MAX;
        PostLoad();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }

    protected override void OnHideBefore()
    {
        // Call Base func
        base.OnHideBefore();

        // Drops the drawn slots on hide. On the next show, OnShowBefore reloads and rebuilds them
        // through PostLoad.
        PostSlotLayout.ClearLayout();
    }

    /// <summary>
    /// Resets the cache and the progress bar, then asks the active back end for mail. The
    /// non-Valrinor branch empties PostDict first, so the response handler fills it from scratch.
    /// </summary>
    void PostLoad()
    {

        messages.Clear();
        m_PostSlotProgressBar.value = 0; 
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            RsNetValrinorMsg_Post.LoadMessages();
        }
        else
        {
            RsGlobalUserMgr.Get.MyData.PostBox.PostDict.Clear();
            // Requests posts starting at index 0 with a fixed count of 100, which does not follow
            // PostListMaxCount. Res_PostBoxInfo handles the reply.
            RsTask.Get.Request(_PostBoxInfo(0, 100),
             100,
             0);
        }
    }

    #region Valrinor PostBOx
    /// <summary>
    /// Removes the first cached message whose id matches, then finds the drawn slot whose data
    /// carries the same messageId and plays its ReceiveAction with the benefit result, the previous
    /// money and prevExp (passed on by reference). It then redraws, which also rebuilds
    /// m_ItemDatas.
    /// </summary>
    public void ValrinorDeleteMessage(string messageId, GetAttachedBenefitRes BenefitRes, UserMoney prevMoney, ref int prevExp)
    {
        foreach (var message in messages)
        {
            if (message.messageId == messageId)
            {
                messages.Remove(message);
                // Leaving the loop right after Remove is required, because changing a List during
                // foreach makes the next MoveNext throw.
                break;
            }
        }

        foreach (RsUILayoutItem itemData in m_ItemDatas)
        {
            RsUILayoutPostSlot.ItemSlotData data = itemData.mDrawData as RsUILayoutPostSlot.ItemSlotData;

            // Skips layout items whose draw data is not post slot data.
            if (data == null) { continue; }

            if (data.NZPost.messageId == messageId)
            {
                RsUILayoutPostSlot slot = itemData.GetDrawItem<RsUILayoutPostSlot>();
                slot.ReceiveAction(data.NZPost, BenefitRes, prevMoney,ref prevExp);
                break;
            }
        }

        UpdataPostlistInfo();
    }

    /// <summary>
    /// Matches by messageId, not by reference, and removes only the first cached match for each
    /// entry. Ids missing from the cache are ignored. The list is redrawn once after all removals.
    /// </summary>
    public void DeleteMessages(List<NZMessage> delMessages)
    {
        foreach (NZMessage delMessage in delMessages)
        {
            foreach (NZMessage message in messages)
            {
                if (message.messageId == delMessage.messageId)
                {
                    messages.Remove(message);
                    break;
                }
            }

        }


        UpdataPostlistInfo();
    }

    /// <summary>
    /// Appends without checking for duplicate ids and draws nothing. The new messages appear on the
    /// next UpdataPostlistInfo, for example from LoadMessageComplate.
    /// </summary>
    public void AddMessage(List<NZMessage> NZmessages)
    {
        foreach (NZMessage message in NZmessages)
        {
            messages.Add(message);
        }
    }
    
    /// <summary>
    /// Marks every unread cached message as read with one ReadMessages call (skipped when none are
    /// unread), then redraws the list.
    /// </summary>
    public void LoadMessageComplate(string msgboxID)
    {
        // This local list shadows the field. The loop reads the cache through this.messages.
        List<NZMessage> messages = new List<NZMessage>();
        foreach (NZMessage m in this.messages)
        {
            // This is a flag test, so a state of Unread combined with other flags still counts as
            // unread.
            if ((m.state & NZMessage.NZMessageState.Unread) == NZMessage.NZMessageState.Unread)
            {
                messages.Add(m);
            }
        }

        if (messages.Count > 0)
        {
            RsNetValrinorMsg_Post.ReadMessages(messages);
        }

        UpdataPostlistInfo();
    }


    /// <summary>
    /// Draws the given list without touching the cache or the postbox closed state.
    /// </summary>
    public void UpdataPostlistInfo(List<NZMessage> messages)
    {
        UpdateLayoutScrollPost(messages);
    }

    /// <summary>
    /// Picks the data source by network kind. On the non-Valrinor path, PostCurCount is taken from
    /// PostDict.Count, which still includes expired or over-cap posts until Res_DeletePost removes
    /// them.
    /// </summary>
    public void UpdataPostlistInfo()
    {
        if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            UpdateLayoutScrollPost(messages);
        }
        else
        {
            UpdateLayoutScrollPost(RsGlobalUserMgr.Get.MyData.PostBox.PostDict);
            RsGlobalUserMgr.Get.MyData.PostBox.PostCurCount = RsGlobalUserMgr.Get.MyData.PostBox.PostDict.Count;
        }
       
        // The postbox state is taken from the list the window shows.
        RsGlobalUserMgr.Get.MyData.PostBox.SetPostBoxStateClose(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor ? messages.Count == 0 : RsGlobalUserMgr.Get.MyData.PostBox.PostDict.Count == 0);
    }


    #endregion

    /// <summary>
    /// Writes each dictionary key into its post's Post_UniqueKey and splits the posts into live and
    /// expired. Live posts are sorted newest first, and expired plus over-cap posts are sent in one
    /// delete request. Over-cap posts stay in the returned list until Res_DeletePost removes them
    /// from PostDict and redraws, which runs SortPost again. That cycle repeats until nothing is
    /// left to delete.
    /// </summary>
    public List<CDPost> SortPost(Dictionary<long, CDPost> DisplayItems)
    {
        PostList.Clear();

        List<long> ExpirePostList = new List<long>();
        IDictionaryEnumerator enumerator = DisplayItems.GetEnumerator();
        while (enumerator.MoveNext())
        {
            // The non-generic enumerator yields object, hence the cast back to CDPost.
            var Item = enumerator.Value as CDPost;
            Item.Post_UniqueKey = (long)enumerator.Key;
            if (IsExpirePost(Item) == false)
            {
                PostList.Add(Item);
            }
            else
            {
                ExpirePostList.Add(Item.Post_UniqueKey);
            }
        }

        // Newest first: a post created at 10:00 sorts before one created at 09:00. When the dates
        // are equal, the lower key goes first, so key 5 precedes key 7.
        PostList.Sort((left, right) =>
        {

            // The date strings are parsed again on every comparison.
            if (RsUtil.stringToDateTime(left.CreateDate).Equals(RsUtil.stringToDateTime(right.CreateDate)))
            {
                return left.Post_UniqueKey.CompareTo(right.Post_UniqueKey);
            }
            else
            {
                if (RsUtil.stringToDateTime(left.CreateDate) < RsUtil.stringToDateTime(right.CreateDate))
                {
                    return 1;
                }
                else
                {
                    return -1;
                }
            }
        });

        // Example: with a cap of 100 and 103 live posts, the posts at indexes 100, 101 and 102
        // (the oldest) are queued for deletion.
        if (PostList.Count > PostListMaxCount)
        {
            for (int i = PostListMaxCount; i < PostList.Count; i++)
            {
                ExpirePostList.Add(PostList[i].Post_UniqueKey);
            }
        }

        // A single request carries every key. No request is sent when nothing is expired or over
        // the cap.
        if (ExpirePostList.Count > 0)
        {
            RsTask.Get.Request(_DeletePost(ExpirePostList),
                100,
                0);
        }


        return PostList;
    }

    /// <summary>
    /// Looks up the table entry for the post's mail box type. Types that do not expire are never
    /// expired. For the others, the age in whole seconds since CreateDate (measured against local
    /// DateTime.Now) is compared with ExpireTime. With ExpireTime 86400, an age of 86399 leaves 1
    /// and the post is live; an age of 86400 leaves 0 and the post is expired.
    /// </summary>
    bool IsExpirePost(CDPost  Post)
    {

        var MailData = ZenteDex.GameData.DBC_MailBox.GetData((int)Post.MailBoxType, true);
        if (MailData.IsExpire == false)
        {
            return false;
        }

        var PostTime = RsUtil.stringToDateTime(Post.CreateDate);
        var ts = DateTime.Now - PostTime;

        return MailData.ExpireTime - (int)ts.TotalSeconds > 0 ? false : true;
    }


    /// <summary>
    /// Refresh runs the full reload, including clearing the cache or PostDict.
    /// </summary>
    public void OnClickRefresh()
    {
        PostLoad();
    }

    /// <summary>
    /// Messages from "admin" are always shown and never counted. Other messages are counted, and
    /// once the count exceeds POSTBOX_SLOT_MAX, the rest are deleted on the server. With a max of
    /// 3, the first four non-admin messages are shown, because the check sees 3 &gt; 3 as false,
    /// and the fifth and later ones are deleted. Which messages are kept depends on their order in
    /// the list.
    /// </summary>
    public void UpdateLayoutScrollPost(List<NZMessage> DisplayItems, bool bShowPosSave = true)
    {
        List<NZMessage> ExpiredList = new List<NZMessage>();

        int iViewCount = 0;
        if (PostSlotLayout != null && DisplayItems != null)
        {
            List<RsUILayoutItem.DrawData> Datas = new List<RsUILayoutItem.DrawData>();
            for (int i = 0; i < DisplayItems.Count; i++)
            {
                // The count is checked before it is incremented, which lets exactly max + 1
                // non-admin messages through.
                if (DisplayItems[i].senderId != "admin" && iViewCount > RsServerConstants.Get.POSTBOX_SLOT_MAX)
                {
                    ExpiredList.Add(DisplayItems[i]);
                }
                else
                {
                    Datas.Add(new RsUILayoutPostSlot.ItemSlotData(DisplayItems[i]));
                    if (DisplayItems[i].senderId != "admin")
                    {
                        ++iViewCount;
                    }
                    RsDebug.Log("RsUIWindowPostBox.UpdateLayoutScrollPost" + DisplayItems[i].title);
                }
            }
        
            // The returned items are kept so that ValrinorDeleteMessage can later find a slot by
            // messageId.
            m_ItemDatas = PostSlotLayout.AutoSettingLayout(bShowPosSave, Datas.Count, Datas);
            PostSlotLayout.RefreshScrollView(true);
        }

        if (ExpiredList.Count > 0)
        {
            // Only the server delete is requested here. The deleted messages stay in the local
            // cache.
            RsNetValrinorMsg_Post.PostDelete(ExpiredList);
        }
        // Set on every call, so it becomes 0 when the layout or the list is null.
        RsGlobalUserMgr.Get.MyData.PostBox.PostCurCount = iViewCount;
    }

    /// <summary>
    /// SortPost runs before the layout check, so expiry and over-cap deletions are requested even
    /// without a scroll view. Unlike the list overload, this one does not call RefreshScrollView.
    /// </summary>
    public void UpdateLayoutScrollPost(Dictionary<long, CDPost> DisplayItems, bool bShowPosSave = true)
    {
        List<CDPost> SortedList = SortPost(DisplayItems);

        if (PostSlotLayout != null && DisplayItems != null)
        {
            List<RsUILayoutItem.DrawData> Datas = new List<RsUILayoutItem.DrawData>();
            for (int i = 0; i < SortedList.Count; i++)
            {
                Datas.Add(new RsUILayoutPostSlot.ItemSlotData(SortedList[i]));
            }

            m_ItemDatas = PostSlotLayout.AutoSettingLayout(bShowPosSave, Datas.Count, Datas);
        }
    }

    public void ShowItemInfo(CDPost Post)
    {
        // Treats Post_Value as the item id.
        ShowItemInfo(Post.Post_Value);
    }

    /// <summary>
    /// Shows no popup for currency, exp and GF "GET" item types. An id with no table entry still
    /// reaches the popup.
    /// </summary>
    public void ShowItemInfo(int ItemID)
    {
        var ItemData = DBC_ItemData.GetData(ItemID, true);
        if (ItemData != null)
        {
            if (ItemData.ItemType == Ref_ItemType.GETGOLDITEM || ItemData.ItemType == Ref_ItemType.GETCASHITEM
                                          || ItemData.ItemType == Ref_ItemType.GETHEARTITEM || ItemData.ItemType == Ref_ItemType.GETEXPITEM || ItemData.ItemType ==  Ref_ItemType.GETGFITEM)
                return;
        }

        RsUIMode.WindowItemInfo.ShowItemInfo(ItemID, Ref_UIString.Btn_Item_Get, null);
    }

    /// <summary>
    /// Always returns false.
    /// </summary>
    public bool Call_Mail_ItemGet(CDPost Post)
    {
        return false;
    }


    /// <summary>
    /// The wait window is shown for the full round trip. It is hidden only after the request yield
    /// finishes, once Res_PostBoxInfo has run.
    /// </summary>
    IEnumerator _PostBoxInfo(int nStart, int nCount)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
        REQ_POSTBOX_INFO req = new REQ_POSTBOX_INFO();
        req.nStart = nStart;
        req.nCount = nCount;
        yield return RsNetwork.Get.Request<RES_POSTBOX_INFO>(req, Res_PostBoxInfo);
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    /// <summary>
    /// Connection failures, timeouts and connect errors return PassThrough, any other non-success
    /// returns NextExecute, and success loads PostDict and redraws. The same pattern repeats in
    /// Res_ReceivePost and Res_DeletePost.
    /// </summary>
    public eCommonResponse Res_PostBoxInfo(Ref_CmdResult cmdResult, RES_POSTBOX_INFO res, EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
            cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        else if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        RsGlobalUserMgr.Get.MyData.PostBox.SetByDB(res.PostDict);

        UpdataPostlistInfo();
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Runs the room check with message boxes enabled and, if it passes, sends a receive request
    /// for this post's key alone.
    /// </summary>
    public void ReceivePost(CDPost Post, bool bMsgBox = true)
    {
        if (IsEnableReceivePost(Post, true))
        {
            // PostReceiveList is cleared here, so only this post is sent.
            PostReceiveList.Clear();
            PostReceiveList.Add(Post.Post_UniqueKey);
            RsTask.Get.Request(_ReceivePost(PostReceiveList),
                             100,
                             0);

        }
    }

    /// <summary>
    /// Item rewards need inventory room. A unique item needs dress room space, and a stacked item
    /// must pass its possession limit and have enough free slots. Non-item rewards pass only when
    /// Post_SubValue is positive and the kind is EXP, GOLD, HEART or CASH. An ITEM post with
    /// neither UniqItem nor StackItem reaches the final false.
    /// </summary>
    bool IsEnableReceivePost(CDPost Post, bool bMsgBox = false)
    {

        if (Post.Post_ValueKind == Ref_RewardType.ITEM)
        {
            if (Post.UniqItem != null)
            {
                // Slot counts are refreshed before IsDressRoomInvenFull is read.
                RsGlobalUserMgr.Get.MyData.Inventory.UpdateUniqueSlotCountInfo();

                if (RsGlobalUserMgr.Get.MyData.Inventory.IsDressRoomInvenFull == false)
                {
                    return true;
                }
                else
                {
                    if (bMsgBox)
                    {
                        // If the dress room can still expand, opens the expand popup for the next
                        // table id (the current id + 1). Otherwise shows the no-space box.
                        if (RsGlobalUserMgr.Get.MyData.Inventory.IsDressRoomInvenExpand)
                        {
                            var NextDressRoomExpandTableID = RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID + 1;

                            if (CDDressRoomInventoryExtend.Get != null)
                            {
                                CDDressRoomInventoryExtend.Get.SetDressRoomExtendContext(NextDressRoomExpandTableID);
                            }


                            RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.DressRoom_invenroty_popup_expand, true);

                        }
                        else
                        {
                            RsString.MsgBox(Ref_MessageBox.MailBox_Failed_No_Space, delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                            {
                            }, null);
                        }
                    }
                    return false;
                }
            }
            else if (Post.StackItem != null)
            {
                CDInventoryStackItem StackItem =
                    RsGlobalUserMgr.Get.MyData.Inventory.GetAddEnableStackItem(Post.StackItem.Item_ID);
                var ItemData = DBC_ItemData.GetData(Post.StackItem.Item_ID, true);

                if (ItemData.IsLimit)
                {
                    // When this post's amount would exceed the item's possession limit, the
                    // receive fails. The box shows the limit count for the player's level.
                    if (!RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount(Post.StackItem.Item_ID, Post.Post_SubValue))
                    {
                        if (bMsgBox)
                        {
                            var LimitCount =
                                RsGlobalUserMgr.Get.MyData.GetItemLimitCount(ItemData.LimitCntLevelArray,
                                                                             ItemData.LimitCntArray);
                            RsString.MsgBox(Ref_MessageBox.MailBox_Failed_Possession_Limit,
                                            delegate(RsUIMessageBox msgBox, Type_MessageBoxResult result)
                                            {
                                                // Answering Yes deletes this post from the server,
                                                // and Res_DeletePost then redraws.
                                                if (result == Type_MessageBoxResult.Yes)
                                                {
                                                    List<long> DeletePostList = new List<long>();
                                                    DeletePostList.Add(Post.Post_UniqueKey);
                                                    RsTask.Get.Request(_DeletePost(DeletePostList),
                                                                       100,
                                                                       0);

                                                }
                                            }, LimitCount);
                        }

                        return false;
                    }
                }

                // 채울 수 있는 묶음템이 있다면, 예외처리
                int PostDeviNum = 0;
                if (StackItem != null)
                {
                    // With an existing stack, only its partial remainder counts. With MaxStack 10
                    // and 25 owned, the remainder is 5. Adding 8 gives 13, so 13 / 10 = 1 new
                    // slot; adding 5 gives exactly 10, so 1 - 1 = 0 new slots.
                    int PostItem_Count = StackItem.Item_Count % ItemData.MaxStack;
                    PostDeviNum = (PostItem_Count + Post.Post_SubValue) / ItemData.MaxStack - ((PostItem_Count + Post.Post_SubValue) % ItemData.MaxStack == 0 ? 1 : 0);
                }
                else
                {
                    // With no stack to fill, this rounds up SubValue / MaxStack. For 25 it is 2 +
                    // 1 - 0 = 3 slots; for 20 it is 2 + 1 - 1 = 2 slots.
                    PostDeviNum = Post.Post_SubValue / ItemData.MaxStack + 1 - (Post.Post_SubValue % ItemData.MaxStack == 0 ? 1 : 0);
                }

                // Needing 0 new slots always passes. Otherwise the total must cover used plus new
                // slots: with 50 total, 48 used and 3 needed, 51 exceeds 50 and the check fails.
                if (PostDeviNum == 0 || RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotCount >= RsGlobalUserMgr.Get.MyData.Inventory.CurrentInventorySlotCount + PostDeviNum)
                {
                    return true;
                }
                else
                {
                    if (bMsgBox)
                    {
                        // Opens the inventory expand popup if a further expansion exists.
                        // Otherwise shows the no-space box.
                        if (RsNetGameData.Get.IsNextInventoryExpandData(RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID))
                        {
                            RsUIGlobalWindowMgr.Get.ShowWindow(eRsWindowType.invenroty_popup_expand, true);
                        }
                        else
                        {
                            RsString.MsgBox(Ref_MessageBox.MailBox_Failed_No_Space, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
                            {
                            }, null);
                        }
                    }
                }
                // Every failed stacked-item check returns false here, whether or not a box was
                // shown.
                return false;
            }
        }
        else
        {
            // A zero or negative amount fails for every non-item reward kind.
            if (Post.Post_SubValue > 0)
            {
                return Post.Post_ValueKind == Ref_RewardType.EXP || 
                    Post.Post_ValueKind == Ref_RewardType.GOLD ||
                    Post.Post_ValueKind == Ref_RewardType.HEART ||
                    Ref_RewardType.CASH == Post.Post_ValueKind;
            }
 

        }

        return false;
    }

    /// <summary>
    /// On Valrinor, each cached message with attachments contributes only its first item's code and
    /// quantity to a single benefits request. That request is sent even when the arrays are empty.
    /// Messages without attachments are deleted on the server and then removed from the cache.
    /// </summary>
    public void OnClickAllReceive()
    {
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            List<NZMessage> m_NZMessage_NoItem = new List<NZMessage>();
            List<string> m_MessageId = new List<string>();
            List<int> m_ItemCode = new List<int>();
            List<int> m_Quantity = new List<int>();
            for (int i = 0; i < messages.Count; i++)
            {
                if (messages[i].items.Count > 0)
                {
                    m_MessageId.Add(messages[i].messageId);
                    // Only items[0] is read. Any further attachments on a message are not included
                    // in the request.
                    m_ItemCode.Add(Convert.ToInt32(messages[i].items[0].itemCode));
                    m_Quantity.Add((int)messages[i].items[0].quantity);
                }
                else
                {
                    m_NZMessage_NoItem.Add(messages[i]);
                }
            }

            RsTask.Get.Request(RsRequest._GetAttachedBenefitsReq(m_MessageId.ToArray(), m_ItemCode.ToArray(), m_Quantity.ToArray()), 100, 0);

            if (m_NZMessage_NoItem.Count > 0)
            {
                RsNetValrinorMsg_Post.PostDelete(m_NZMessage_NoItem);
                DeleteMessages(m_NZMessage_NoItem);
            }

            return;
        }

        // Walks PostList from the end, which is the oldest post first given SortPost's order. It
        // checks each post without message boxes, adds accepted items to
        // CDEditMode.Get.EditInventory, and collects their keys for one receive request.
        PostReceiveList.Clear();
        int _ReceiveNum = PostList.Count;
        for (int i = _ReceiveNum; i > 0; i--)
        {
            var Post = PostList[i - 1];
            if (IsEnableReceivePost(Post))
            {
                if (Post.UniqItem != null)
                {
                    CDEditMode.Get.EditInventory.AddItem(Post.UniqItem);
                }
                else if (Post.StackItem != null)
                {
                    CDEditMode.Get.EditInventory.AddItem(Post.StackItem);
                }
                PostReceiveList.Add(Post.Post_UniqueKey);
            }
        }

        if (PostReceiveList.Count > 0)
        {
            RsTask.Get.Request(_ReceivePost(PostReceiveList),
                                 100,
                                 0);
        }

        // One failure box covers all rejected posts. With 10 posts and 7 accepted, the 7 are still
        // requested and the box is shown.
        if (_ReceiveNum - PostReceiveList.Count != 0)
        {
            RsString.MsgBox(Ref_MessageBox.MailBox_ConfirmAll_Failed, null);
        }
    }


    /// <summary>
    /// Same wait-window pattern as _PostBoxInfo, with Res_ReceivePost as the handler.
    /// </summary>
    IEnumerator _ReceivePost(List<long> ReceivePostList)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
        REQ_POSTBOX_RECEIVE req = new REQ_POSTBOX_RECEIVE();
        req.ReceivePostList = ReceivePostList;
        yield return RsNetwork.Get.Request<RES_POSTBOX_RECEIVE>(req, Res_ReceivePost);
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    /// <summary>
    /// Removes each returned key that is still in PostDict and ignores the rest. It then applies
    /// the profile, level and inventory changes before refreshing the postbox object and redrawing.
    /// </summary>
    public eCommonResponse Res_ReceivePost(Ref_CmdResult cmdResult, RES_POSTBOX_RECEIVE res, EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
            cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        else if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }
        CDPost Post = null;
        for (int i = 0; i < res.ReceivePostList.Count; i++)
        {
            if (RsGlobalUserMgr.Get.MyData.PostBox.PostDict.TryGetValue(res.ReceivePostList[i], out Post))
            {
                RsGlobalUserMgr.Get.MyData.PostBox.RemovePost(res.ReceivePostList[i]);
            }
        }
        RsGlobalUserMgr.Get.MyData.Profile.SetByDB(res.Profile);
        RsGlobalUserMgr.Get.MyData.LevelInfo.SetByDB(res.LevelInfo);
        RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(res.InventoryModifiedInfo, RsGlobalUserMgr.Get.MyData.PostBox);

        RsGlobalUserMgr.Get.MyData.PostBox.RefreshPostBoxObject();
        UpdataPostlistInfo();
        return eCommonResponse.PassThrough;
    }

    /// <summary>
    /// Money and level are applied only when userMoney is present. Each benefit is applied and its
    /// message collected by id, extra items are added, and the collected messages are removed from
    /// the cache with one redraw before LateUpdateInfo.
    /// </summary>
    public void Res_GetAttachedBenefits_Valrinor(GetAttachedBenefitsRes BenefitsRes)
    {
        List<NZMessage> removeMessages = new List<NZMessage>();
        if (BenefitsRes.userMoney != null)
        {
            RsGlobalUserMgr.Get.MyData.Profile.SetByDB(BenefitsRes.userMoney);
            RsGlobalUserMgr.Get.MyData.LevelInfo.SetByDB(BenefitsRes.userLevel, BenefitsRes.userExp);
        }

        foreach (var benefit in BenefitsRes.attachedBenefits)
        {
            SetAttachedBenefit_Valrinor(benefit);

            foreach (var message in messages)
            {
                if (benefit.messageId == message.messageId)
                {
                    removeMessages.Add(message);
                    break;
                }
            }
        }

        SetAdditionalItem(BenefitsRes.additionalUserStackItem, BenefitsRes.additionalUserDressroomItem);

        if (removeMessages.Count > 0)
        {
            DeleteMessages(removeMessages);
        }

        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
    }

    /// <summary>
    /// A GET-type or money item with a resourceResult updates only the matching resource. Any other
    /// case goes to SetAttachedBenefit_Valrinor, which returns without changing the inventory when
    /// a GET or money item arrives without a resourceResult.
    /// </summary>
    public void Res_GetAttachedBenefit_Valrinor(GetAttachedBenefitRes  BenefitRes)
       {
        DBC_ItemData Item = DBC_ItemData.GetData(BenefitRes.attachedBenefit.itemId, true);
        var resourceResult = BenefitRes.attachedBenefit.addingUserItemResult.resourceResult;
        if ((RsGlobalUserMgr.Get.MyData.IsItemTypeGET(Item.ItemType) || Item.ItemType == Ref_ItemType.MONEYITEM) && resourceResult != null)
        {
            // 경험치 획득 아이템
            if (Item.ItemType == Ref_ItemType.GETEXPITEM)
            {
                RsGlobalUserMgr.Get.MyData.LevelInfo.SetByDB(BenefitRes.userLevel, BenefitRes.userExp);
            }
            // 돈, 하트획득 아이템
            else if (Item.ItemType == Ref_ItemType.GETGOLDITEM ||
                     Item.ItemType == Ref_ItemType.GETCASHITEM ||
                     Item.ItemType == Ref_ItemType.GETHEARTITEM)
            {
                RsGlobalUserMgr.Get.MyData.Profile.SetByDB(BenefitRes.userMoney);
            }
            // GF 경험치 획득
            else if (Item.ItemType == Ref_ItemType.GETGFITEM)
            {
                RsGlobalUserMgr.Get.MyData.GFInfo.SetGFExp(resourceResult.npcId, resourceResult.deltaNpcGF);
            }
            //Mail용 돈 아이템
            else if (Item.ItemType == Ref_ItemType.MONEYITEM)
            {
                if (BenefitRes.userMoney != null)
                    RsGlobalUserMgr.Get.MyData.Profile.SetByDB(BenefitRes.userMoney);
            }
        }
        else
        {
            SetAttachedBenefit_Valrinor(BenefitRes.attachedBenefit);
        }

        SetAdditionalItem(BenefitRes.additionalUserStackItem, BenefitRes.additionalUserDressroomItem);

        RsGlobalUserMgr.Get.MyData.LateUpdateInfo();
    }

    /// <summary>
    /// GET and money item types change no inventory; for these, only GF exp from resourceResult is
    /// applied. Non-unique items are added to a stack, and the slot count is recomputed from
    /// StackItemList.Count. Unique items add one dress room entry per returned id, with both skin
    /// colors set to 0.
    /// </summary>
    public void SetAttachedBenefit_Valrinor(AttachedBenefit attachedBenefit)
    {
        int ItemID = attachedBenefit.addingUserItemResult.itemId;
        int itemcnt = attachedBenefit.addingUserItemResult.itemCnt;
        DBC_ItemData Item = DBC_ItemData.GetData(ItemID, true);
        var addingItemResult = attachedBenefit.addingUserItemResult;
        if (RsGlobalUserMgr.Get.MyData.IsItemTypeGET(Item.ItemType) || Item.ItemType == Ref_ItemType.MONEYITEM)
        {
            // GF 경험치는 ResourceResult안에 있다
            if (Item.ItemType == Ref_ItemType.GETGFITEM && addingItemResult.resourceResult != null)
            {
                RsGlobalUserMgr.Get.MyData.GFInfo.SetGFExp(addingItemResult.resourceResult.npcId, addingItemResult.resourceResult.deltaNpcGF);
            }
            return;
        }
        else if (!Item.IsUnique)
        {
            RsGlobalUserMgr.Get.MyData.Inventory.AddStackItem(ItemID, itemcnt);

            RsGlobalUserMgr.Get.MyData.Inventory.SetSlotCountInfo(
                RsGlobalUserMgr.Get.MyData.Inventory.StackItemList.Count,
                RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID);
        }
        else
        {
            // An empty id list adds no dress room items.
            if (attachedBenefit.addingUserItemResult.ids.Count > 0)
            {
                for (int i = 0; i < addingItemResult.ids.Count; i++)
                {
                    UserDressroomItem userDress = new UserDressroomItem();

                    userDress.id = addingItemResult.ids[i];
                    userDress.itemId = addingItemResult.itemId;
                    userDress.skinColorIdA = 0;
                    userDress.skinColorIdB = 0;
                    RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(userDress);
                }
            }
        }
    }

    /// <summary>
    /// Either dictionary may be null and is then skipped. The stack slot count is recomputed once
    /// after all stack items are added.
    /// </summary>
    public void SetAdditionalItem(Dictionary<int, UserStackItem> StackItems, Dictionary<long, UserDressroomItem> DressroomItems)
    {
        if (StackItems != null)
        {
            IDictionaryEnumerator enumerator_StackItem = StackItems.GetEnumerator();
            while (enumerator_StackItem.MoveNext())
            {
                var Item = enumerator_StackItem.Value as UserStackItem;
                RsGlobalUserMgr.Get.MyData.Inventory.AddStackItem(Item.itemId, Item.count);
            }

            RsGlobalUserMgr.Get.MyData.Inventory.SetSlotCountInfo(
                RsGlobalUserMgr.Get.MyData.Inventory.StackItemList.Count,
                RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID);
        }

        if (DressroomItems != null)
        {
            IDictionaryEnumerator enumerator_DressItem = DressroomItems.GetEnumerator();
            while (enumerator_DressItem.MoveNext())
            {
                var Item = enumerator_DressItem.Value as UserDressroomItem;

                RsGlobalUserMgr.Get.MyData.Inventory.SetByModifiedInfo(Item);
            }
        }
    }

    /// <summary>
    /// Public so that SortPost and the possession-limit box callback can both queue deletions
    /// through RsTask.
    /// </summary>
    public IEnumerator _DeletePost(List<long> DeletePostList)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(true);
        REQ_POSTBOX_DELETE req = new REQ_POSTBOX_DELETE();
        req.DeletePostList = DeletePostList;
        yield return RsNetwork.Get.Request<RES_POSTBOX_DELETE>(req, Res_DeletePost);
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow(false);
    }

    /// <summary>
    /// Removes each returned key from PostDict and redraws. The redraw runs SortPost again, which
    /// requests a further delete if any post is still expired or over the cap.
    /// </summary>
    public eCommonResponse Res_DeletePost(Ref_CmdResult cmdResult, RES_POSTBOX_DELETE res, EventArgs args)
    {
        if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT ||
            cmdResult == Ref_CmdResult.CONNECT_ERROR)
        {
            return eCommonResponse.PassThrough;
        }
        else if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            return eCommonResponse.NextExecute;
        }

        for (int i = 0; i < res.DeletePostList.Count; i++)
        {
            RsGlobalUserMgr.Get.MyData.PostBox.RemovePost(res.DeletePostList[i]);
        }

        UpdataPostlistInfo();
        return eCommonResponse.PassThrough;

    }
}
