/*
 * Builds and refreshes the request board window, which lists the player's own requests and empty
 * own slots, NPC requests and friend requests as slots in a scroll layout, and sets the matching
 * board furniture's animations to reflect those requests. The list-building step fills ItemDatas,
 * UpdateLayoutScroll turns that list into layout items, and ChangeAnimObject re-reads the same
 * request sources to animate the board, so SetByUpdateList, UpdateByRequestPush and
 * UpdateByRequestAccept run all three in that order. Two data shapes are handled: Valrinor
 * networks keep string- and long-keyed dictionaries in CDRequest, and other networks keep one
 * dictionary keyed by eRequestType. When visiting a friend's home, requests come from
 * RsGlobalUserMgr.Get.FriendData instead of CDRequest. Flags such as IsFocusIndicator and
 * IsOpenRequestInfoWindow are one-shot: other code sets them and this window consumes and clears
 * them.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink(typeof(CDRequest))]
public class RsUIWindowRequest : RsUIWindow
{
    /// <summary>
    /// Fixed length of BoardAnimObject; SetAnimStateBoardObject also treats reaching this count as
    /// "board full" and stops assigning states.
    /// </summary>
    private const int MaxBoardCount = 6;

    public RsUILayoutScrollView RequestLayout;
    /// <summary>
    /// Backing field for RequestBoardObject; set through the property so the cached board
    /// animations are invalidated together.
    /// </summary>
    private RsPlacementObject _RequestBoardObject;
    /// <summary>
    /// One-shot request to open the request info window once this window has finished showing;
    /// OnShowAfter clears it.
    /// </summary>
    [HideInInspector] public bool IsOpenRequestInfoWindow;
    /// <summary>
    /// While true, OnShowAfter skips the tutorial check for opening this window.
    /// </summary>
    [HideInInspector] public bool IsOpenGetItem;
    public DBC_ItemData GetItemData;
    /// <summary>
    /// Set by SetFocusIndicator and consumed by the next CheckFocusIndicator, which always clears
    /// it whether or not any slot was focused.
    /// </summary>
    [HideInInspector] public bool IsFocusIndicator;
    /// <summary>
    /// Indicator option applied to own-request slots on the next CheckFocusIndicator; reset to 0
    /// after use.
    /// </summary>
    private eRsIndicatorOption FocusIndicatorOption;

    /// <summary>
    /// Cached child skeleton animations of the board furniture, up to MaxBoardCount entries; null
    /// means they must be collected again from RequestBoardObject.
    /// </summary>
    private SkeletonAnimation[] BoardAnimObject;
    /// <summary>
    /// Draw data for every slot in display order; rebuilt by SetRequestList, trimmed by
    /// RemoveRequestByBlock, and read by UpdateLayoutScroll and ChangeShareTime.
    /// </summary>
    private List<RsUILayoutItem.DrawData> ItemDatas = new List<RsUILayoutItem.DrawData>();

    /// <summary>
    /// Board furniture whose animations mirror the request states; ChangeAnimObject finds it lazily
    /// among the placed furniture when it is null.
    /// </summary>
    public RsPlacementObject RequestBoardObject
    {
        get
        {
            return _RequestBoardObject;
        }
        set
        {
            _RequestBoardObject = value;
            // Clearing the cache here forces ChangeAnimObject to collect the animations from the
            // new board instead of driving the old board's objects.
            BoardAnimObject = null;
        }
    }

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }

    /// <summary>
    /// Maps a slot's draw data to the slot prefab type by testing it against the user, friend and
    /// NPC slot data types in that order; null input or any other type yields null, which
    /// UpdateLayoutScroll logs and stops on.
    /// </summary>
    System.Type GetPrefabType(RsUILayoutItem.DrawData drawData)
    {
        if (drawData != null)
        {
            if (drawData as RsUILayoutRequestUserSlot.RequestUserSlotData != null)
            {
                return typeof(RsUILayoutRequestUserSlot);
            }
            else if (drawData as RsUILayoutRequestFriendSlot.RequestFriendSlotData != null)
            {
                return typeof(RsUILayoutRequestFriendSlot);
            }
            else if (drawData as RsUILayoutRequestNpcSlot.RequestNpcSlotData != null)
            {
                return typeof(RsUILayoutRequestNpcSlot);
            }
        }
        return null;
    }

    /// <summary>
    /// In a friend's home the list is built at once from data already held; otherwise a fresh
    /// request list is fetched from the server instead of drawing now.
    /// </summary>
    protected override void OnShowBefore()
    {
        base.OnShowBefore();

        if (ObjectManager.instance.isFriendHome)
        {
            SetByUpdateList();
        }
        else
        {
            _Get_Request_List();
        }
    }
    /// <summary>
    /// Closes a showing request info window before asking the server for the request list, with an
    /// icon progress indicator.
    /// </summary>
    public void _Get_Request_List()
    {
        if (RsUIMode.WindowRequestInfo.IsShowState == true)
        {
            RsUIMode.WindowRequestInfo.CloseWindowForce();
        }
        RsTask.Get.Request(RsRequest._Get_Request_List(),RsProgressBarType.Icon, 0);
    }

    /// <summary>
    /// The tutorial hook runs only while not all tutorials are completed and the window was not
    /// opened for a received item.
    /// </summary>
    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        if (IsOpenGetItem == false)
        {
            if (RsTutorialManager.GET != null && RsGlobalUserMgr.Get.MyData.Tutorial.isCompletedAllTutorial == false)
            {
                RsTutorialManager.GET.CheckTutorial_OpenUI(eRsWindowType.Request_main.ToString());
            }
        }

        // The info window is forced open only if it is not already showing, and the flag is
        // cleared so the next show does not reopen it.
        if (IsOpenRequestInfoWindow == true)
        {
            if (RsUIMode.WindowRequestInfo.IsShowState == false)
            {
                RsUIMode.WindowRequestInfo.ShowWindowForce();
            }
            IsOpenRequestInfoWindow = false;
        }
    }

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();
    }

    /// <summary>
    /// Full refresh: rebuild the data, redraw the scroll layout, update the board animations, then
    /// apply any pending focus indicator to the freshly created slots.
    /// </summary>
    public void SetByUpdateList()
    {
        SetRequestList();
        UpdateLayoutScroll();
        ChangeAnimObject();

        CheckFocusIndicator();
    }

    /// <summary>
    /// Only records the request; nothing visible changes until CheckFocusIndicator runs, normally
    /// from SetByUpdateList.
    /// </summary>
    public void SetFocusIndicator(eRsIndicatorOption option)
    {
        IsFocusIndicator = true;
        FocusIndicatorOption = option;
    }

    /// <summary>
    /// Marks every own-request slot with the pending option and clears it on all other request
    /// slots, redraws each slot's indicator, and scrolls to the first marked slot.
    /// </summary>
    public void CheckFocusIndicator()
    {
        if (IsFocusIndicator == true)
        {
            List<RsUILayoutItem> focusIndicatorBootSlot = new List<RsUILayoutItem>();

            foreach (RsUILayoutItem item in RequestLayout.GetLayoutItems())
            {
                // Entries whose draw data is not request slot data are skipped and keep their
                // current indicator.
                RsUILayoutRequestBaseSlot.RequestSlotData slotData = item.mDrawData as RsUILayoutRequestBaseSlot.RequestSlotData;
                if (slotData != null)
                {
                    if (slotData.cdRequestItem != null && slotData.cdRequestItem.RequestType == eRequestType.Me)
                    {
                        slotData.IndicatorOption = FocusIndicatorOption;
                        focusIndicatorBootSlot.Add(item);
                    }
                    else
                    {
                        // Casting 0 clears the indicator on slots that are not the player's own
                        // requests, so a focus from an earlier call does not linger.
                        slotData.IndicatorOption = (eRsIndicatorOption)0;
                    }
                }
            }

            // A second pass is needed because the first only changes the draw data; each drawn
            // slot must re-read its data to show the change.
            foreach (RsUILayoutItem item in RequestLayout.GetLayoutItems())
            {
                RsUILayoutRequestBaseSlot tem = item.GetDrawItem<RsUILayoutRequestBaseSlot>();
                if (tem != null)
                {
                    tem.UpdateIndicator(null);
                }
            }

            if (focusIndicatorBootSlot.Count > 0)
            {
                // One marked slot is centered; with several, the first is aligned left so the
                // following ones stay in view.
                RequestLayout.FocusLayoutRect(focusIndicatorBootSlot[0], focusIndicatorBootSlot.Count == 1 ? eRsLayoutAlign.MiddleCenter : eRsLayoutAlign.MiddleLeft);
            }

            FocusIndicatorOption = 0;
        }
        IsFocusIndicator = false;
    }

    /// <summary>
    /// Handles a push for a friend request: an unknown id is ignored; a known one is marked
    /// AlreadyDone, then the list, layout and board are rebuilt and the info window is closed.
    /// </summary>
    public void UpdateByRequestPush(string FriendRequestId)
    {
        if (CDRequest.Get.ValrinorFriendRequests.ContainsKey(FriendRequestId) == true)
        {
            CDRequest.Get.ValrinorFriendRequests[FriendRequestId].RequestState = eOtherRequestState.AlreadyDone;
            SetRequestList();
            UpdateLayoutScroll();
            ChangeAnimObject();
            RsUIMode.WindowRequestInfo.CloseWindowForce();
        }
    }

    /// <summary>
    /// Rebuilds list, layout and board after a request is accepted and force-closes the info window
    /// that showed it.
    /// </summary>
    public void UpdateByRequestAccept()
    {
        SetRequestList();
        UpdateLayoutScroll();
        ChangeAnimObject();
        RsUIMode.WindowRequestInfo.CloseWindowForce();
#pragma warning disable 0472 // 값이 'null' 형식이 아니므로 'null' 값에 대한 비교는 항상 'false'입니다.
        // The nested check in a friend's home has an empty body, so this part has no visible
        // effect.
        if (ObjectManager.instance.isFriendHome && RsGlobalUserMgr.Get.FriendData != null)
#pragma warning restore 0472 // 값이 'null' 형식이 아니므로 'null' 값에 대한 비교는 항상 'false'입니다.
        {
            if (RsGlobalUserMgr.Get.FriendData.IsRemainRequestItem() == false)
            {
            }
        }
    }

    /// <summary>
    /// Removes the blocked player's friend requests from CDRequest and drops their slots from the
    /// current list without rebuilding it, so the order of the remaining slots is kept.
    /// </summary>
    public void RemoveRequestByBlock(string BlockedPlayerId)
    {
        // The returned ids are compared with each slot's requester below, so they identify
        // players, not request entries.
        List<string> Ids = CDRequest.Get.RemoveValrinorFriendRequestByPlayerId(BlockedPlayerId);

        List<RsUILayoutItem.DrawData> RemoveList = new List<RsUILayoutItem.DrawData>();
        // Matches are collected first and removed in a second loop, because removing from
        // ItemDatas while iterating it with foreach would throw.
        foreach (RsUILayoutItem.DrawData drawdata in ItemDatas)
        {
            RsUILayoutRequestFriendSlot.RequestFriendSlotData data = drawdata as RsUILayoutRequestFriendSlot.RequestFriendSlotData;
            if (data != null && data.cdRequestItem != null && data.cdRequestItem.UserRequest != null)
            {
                if (Ids.Contains(data.cdRequestItem.UserRequest.requester) == true)
                {
                    RemoveList.Add(drawdata);
                }
            }
        }
        foreach (RsUILayoutItem.DrawData item in RemoveList)
        {
            if (ItemDatas.Contains(item) == true)
            {
                ItemDatas.Remove(item);
            }
        }
        UpdateLayoutScroll();
    }

    /// <summary>
    /// Fills ItemDatas for the Valrinor network in display order: own requests, empty own slots, NPC
    /// requests the player can fill, friend requests the player can fill, NPC requests short of
    /// items, friend requests short of items, then waiting requests. Any missing NPC data aborts
    /// and leaves the list partly built.
    /// </summary>
    public void SetValrinorRequestList()
    {
        // Clearing first means an early return below leaves only the slots added before it, never
        // stale slots from the last build.
        ItemDatas.Clear();
        Dictionary<string, CDRequestItem> myRequests = null;
        Dictionary<string, CDRequestItem> friendRequests = null;
        Dictionary<long, CDRequestItem> npcRequests = null;

        List<CDRequestItem> normalItems = new List<CDRequestItem>();
        List<CDRequestItem> shortageItems = new List<CDRequestItem>();
        List<CDRequestItem> lastItems = new List<CDRequestItem>();

        if (ObjectManager.instance.isFriendHome == false)
        {
            myRequests = CDRequest.Get.ValrinorMyRequests;
            friendRequests = CDRequest.Get.ValrinorFriendRequests;
            npcRequests = CDRequest.Get.ValrinorNpcRequests;
        }
        else
        {
            // A friend's home shows only that friend's friend requests: no own slots, no empty
            // slots and no NPC slots.
            myRequests = null;
            npcRequests = null;

#pragma warning disable 0472 // 값이 'null' 형식이 아니므로 'null' 값에 대한 비교는 항상 'false'입니다.
            friendRequests = (RsGlobalUserMgr.Get.FriendData != null) ? RsGlobalUserMgr.Get.FriendData.ValrinorFriendRequests : null;
#pragma warning restore 0472 // 값이 'null' 형식이 아니므로 'null' 값에 대한 비교는 항상 'false'입니다.
        }

        // My Slot
        if (myRequests != null)
        {
            if (myRequests.Count > 0)
            {
                foreach (KeyValuePair<string, CDRequestItem> item in myRequests)
                {
                    ItemDatas.Add(new RsUILayoutRequestUserSlot.RequestUserSlotData(item.Value));
                }
            }

            // My Empty Slot
            if (ObjectManager.instance.isFriendHome == false)
            {
                // Empty own slots fill the remainder up to the server limit; for example a limit
                // of 3 with 1 own request adds 2 parameterless user slot entries, and 3 or more
                // own requests add none.
                int Max = RsServerConstants.Get.REQUEST_MY_LIMIT_COUNT - myRequests.Count;
                if (Max > 0)
                {
                    for (int i = 0; i < Max; i++)
                    {
                        ItemDatas.Add(new RsUILayoutRequestUserSlot.RequestUserSlotData());
                    }
                }
            }
        }

        // NPC Slot
        if (npcRequests != null)
        {
            if (npcRequests.Count > 0)
            {
                foreach (KeyValuePair<long, CDRequestItem> item in npcRequests)
                {
                    // An NPC entry without its server request data stops the whole build at this
                    // point.
                    if (item.Value.NpcRequest == null)
                    {
                        RsDebug.LogError("RsUIWindowRequest.SetValrinorRequestList() UserNpcRequest is Null!");
                        return;
                    }

                    // The table row is looked up once and cached on the item, so later builds and
                    // ChangeAnimObject reuse it.
                    if (item.Value.NpcRequestData == null)
                    {
                        DBC_RequestData requestData = DBC_RequestData.GetData(item.Value.RequestDataId);
                        if (requestData == null)
                        {
                            RsDebug.LogError("RsUIWindowRequest.SetRequestList() DBC_RequestData.GetData({0}) is Null!", item.Value.RequestDataId);
                            return;
                        }

                        item.Value.NpcRequestData = requestData;
                    }

                    // Waiting requests are held back to the end of the list; NPC requests the
                    // player can fill are shown at once, the rest wait in the shortage list.
                    if (item.Value.RequestState == eOtherRequestState.Wait)
                    {
                        normalItems.Add(item.Value);
                    }
                    else if (RsGlobalUserMgr.Get.MyData.IsEnoughItem(item.Value.ItemId, item.Value.ItemCount,true))
                    {
                        ItemDatas.Add(new RsUILayoutRequestNpcSlot.RequestNpcSlotData(item.Value, item.Value.NpcRequestData));
                    }
                    else
                    {
                        shortageItems.Add(item.Value);
                    }
                }
            }
        }

        // Friend Slot
        if (friendRequests != null)
        {
            // Friend requests use the same three-way split, with the short-of-items ones going to
            // lastItems so they follow the short NPC requests.
            if (friendRequests.Count > 0)
            {
                foreach (KeyValuePair<string, CDRequestItem> item in friendRequests)
                {
                    if (item.Value.RequestState == eOtherRequestState.Wait)
                    {
                        normalItems.Add(item.Value);
                    }
                    else if (RsGlobalUserMgr.Get.MyData.IsEnoughItem(item.Value.ItemId, item.Value.ItemCount,true))
                    {
                        ItemDatas.Add(new RsUILayoutRequestFriendSlot.RequestFriendSlotData(item.Value));
                    }
                    else
                    {
                        lastItems.Add(item.Value);
                    }
                }
            }
        }

        // 재료 부족 Npc
        foreach (CDRequestItem item in shortageItems)
        {
            // The cache check repeats here because table data could be missing for an item placed
            // in the shortage list.
            if (item.NpcRequestData == null)
            {
                DBC_RequestData requestData = DBC_RequestData.GetData(item.RequestDataId);
                if (requestData == null)
                {
                    RsDebug.LogError("RsUIWindowRequest.SetRequestList() DBC_RequestData.GetData({0}) is Null!", item.RequestDataId);
                    return;
                }

                item.NpcRequestData = requestData;
            }

            ItemDatas.Add(new RsUILayoutRequestNpcSlot.RequestNpcSlotData(item, item.NpcRequestData));
        }

        // 재료 부족 Friend
        foreach (CDRequestItem item in lastItems)
        {
            ItemDatas.Add(new RsUILayoutRequestFriendSlot.RequestFriendSlotData(item));
        }

        // Normal Slot
        foreach (CDRequestItem item in normalItems)
        {
            // Waiting entries keep their type, so each is turned back into a friend or NPC slot;
            // entries of any other type are dropped.
            if (item.RequestType == eRequestType.Friend)
            {
                ItemDatas.Add(new RsUILayoutRequestFriendSlot.RequestFriendSlotData(item));
            }
            else if (item.RequestType == eRequestType.Npc)
            {
                if (item.NpcRequestData == null)
                {
                    DBC_RequestData requestData = DBC_RequestData.GetData(item.RequestDataId);
                    if (requestData == null)
                    {
                        RsDebug.LogError("RsUIWindowRequest.SetRequestList() DBC_RequestData.GetData({0}) is Null!", item.RequestDataId);
                        return;
                    }

                    item.NpcRequestData = requestData;
                }

                ItemDatas.Add(new RsUILayoutRequestNpcSlot.RequestNpcSlotData(item, item.NpcRequestData));
            }
        }
    }

    /// <summary>
    /// Rebuilds ItemDatas from scratch in the same order as the Valrinor version; callers must call
    /// UpdateLayoutScroll afterwards to show it.
    /// </summary>
    public void SetRequestList()
    {
        // Valrinor networks use separate dictionaries per request kind, so they are handled wholly
        // by SetValrinorRequestList.
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            SetValrinorRequestList();
            return;
        }

        ItemDatas.Clear();
        Dictionary<eRequestType, Dictionary<long, CDRequestItem>> requestItems = null;

        if (ObjectManager.instance.isFriendHome == true)
        {
#pragma warning disable 0472 // 값이 'null' 형식이 아니므로 'null' 값에 대한 비교는 항상 'false'입니다.
            // In a friend's home the friend's whole request map is used, so that friend's own
            // requests are listed but no empty slots are added.
            requestItems = (RsGlobalUserMgr.Get.FriendData != null) ? RsGlobalUserMgr.Get.FriendData.FriendRequests : null;
#pragma warning restore 0472 // 값이 'null' 형식이 아니므로 'null' 값에 대한 비교는 항상 'false'입니다.
        }
        else
        {
            requestItems = CDRequest.Get.GetRequestItems();
        }

        List<CDRequestItem> lastItems = new List<CDRequestItem>();
        List<CDRequestItem> normalItems = new List<CDRequestItem>();
        List<CDRequestItem> shortageItems = new List<CDRequestItem>();

        // Without a request map nothing is added, leaving the list empty after the Clear above.
        if (requestItems == null)
        {
            RsDebug.LogError("CDRequest.Get.GetRequestItems() Is Null!");
            return;
        }

        // 내꺼
        if (requestItems.ContainsKey(eRequestType.Me) && requestItems[eRequestType.Me].Count > 0)
        {
            foreach (KeyValuePair<long, CDRequestItem> item in requestItems[eRequestType.Me])
            {
                ItemDatas.Add(new RsUILayoutRequestUserSlot.RequestUserSlotData(item.Value));
            }
        }

        // 빈 슬롯
        if (ObjectManager.instance.isFriendHome == false)
        {
            // Counts own requests only when that key exists, so a missing Me entry yields the full
            // limit of empty slots.
            int Curr = 0;
            if (requestItems.ContainsKey(eRequestType.Me) && requestItems[eRequestType.Me].Count > 0)
            {
                Curr = requestItems[eRequestType.Me].Count;
            }
            int Max = RsServerConstants.Get.REQUEST_MY_LIMIT_COUNT - Curr;
            if (Max > 0)
            {
                for (int i = 0; i < Max; i++)
                {
                    ItemDatas.Add(new RsUILayoutRequestUserSlot.RequestUserSlotData());
                }
            }
        }

        // For NPC requests the table row is read on every build and its item id and count are
        // written onto the request before the enough-items test uses them.
        if (requestItems.ContainsKey(eRequestType.Npc) && requestItems[eRequestType.Npc].Count > 0)
        {
            foreach (KeyValuePair<long, CDRequestItem> item in requestItems[eRequestType.Npc])
            {
                DBC_RequestData requestData = DBC_RequestData.GetData(item.Value.RequestDataId);
                if (requestData == null)
                {
                    RsDebug.LogError("RsUIWindowRequest.SetRequestList() DBC_RequestData.GetData({0}) is Null!", item.Value.RequestDataId);
                    return;
                }

                // These copied values are also what ChangeAnimObject's non-Valrinor branch uses
                // for the same request.
                item.Value.ItemId = requestData.RequestItemId;
                item.Value.ItemCount = requestData.RequestItemValue;

                // Same ordering rule as the Valrinor build: fillable NPC requests now, short ones
                // and waiting ones later.
                if (item.Value.RequestState == eOtherRequestState.Wait)
                {
                    normalItems.Add(item.Value);
                }
                else if (RsGlobalUserMgr.Get.MyData.IsEnoughItem(item.Value.ItemId, item.Value.ItemCount))
                {
                    ItemDatas.Add(new RsUILayoutRequestNpcSlot.RequestNpcSlotData(item.Value, requestData));
                }
                else
                {
                    shortageItems.Add(item.Value);
                }
            }
        }

        if (requestItems.ContainsKey(eRequestType.Friend) && requestItems[eRequestType.Friend].Count > 0)
        {
            foreach (KeyValuePair<long, CDRequestItem> item in requestItems[eRequestType.Friend])
            {
                if (item.Value.RequestState == eOtherRequestState.Wait)
                {
                    normalItems.Add(item.Value);
                }
                else if (RsGlobalUserMgr.Get.MyData.IsEnoughItem(item.Value.ItemId, item.Value.ItemCount))
                {
                    ItemDatas.Add(new RsUILayoutRequestFriendSlot.RequestFriendSlotData(item.Value));
                }
                else
                {
                    lastItems.Add(item.Value);
                }
            }
        }

        // 재료부족 NPC :재료부족시 마지막으로 표시
        foreach (CDRequestItem item in shortageItems)
        {
            // Rows are looked up again instead of kept from the loop above, so a missing row stops
            // the build here as well.
            DBC_RequestData requestData = DBC_RequestData.GetData(item.RequestDataId);
            if (requestData == null)
            {
                RsDebug.LogError("RsUIWindowRequest.SetRequestList() DBC_RequestData.GetData({0}) is Null!", item.RequestDataId);
                return;
            }

            ItemDatas.Add(new RsUILayoutRequestNpcSlot.RequestNpcSlotData(item, requestData));
        }

        // 재료부족 FRIEND :재료부족시 마지막으로 표시
        foreach (CDRequestItem item in lastItems)
        {
            ItemDatas.Add(new RsUILayoutRequestFriendSlot.RequestFriendSlotData(item));
        }

        // 정상건 의뢰.
        foreach (CDRequestItem item in normalItems)
        {
            if (item.RequestType == eRequestType.Friend)
            {
                ItemDatas.Add(new RsUILayoutRequestFriendSlot.RequestFriendSlotData(item));
            }
            else if (item.RequestType == eRequestType.Npc)
            {
                DBC_RequestData requestData = DBC_RequestData.GetData(item.RequestDataId);
                if (requestData == null)
                {
                    RsDebug.LogError("RsUIWindowRequest.SetRequestList() DBC_RequestData.GetData({0}) is Null!", item.RequestDataId);
                    return;
                }

                ItemDatas.Add(new RsUILayoutRequestNpcSlot.RequestNpcSlotData(item, requestData));
            }
        }
    }

    /// <summary>
    /// Rebuilds the scroll layout from ItemDatas as a vertical group of horizontal rows, each
    /// holding up to AutoLayoutItemCountForLine slots, then refreshes the scroll view.
    /// </summary>
    public void UpdateLayoutScroll()
    {
        if (RequestLayout != null)
        {
            RequestLayout.BeginLayoutScroll(eRsLayoutDir.Vertical);

            RsUILayoutGroup validGroupId = RequestLayout.BeginVertical("Request_BeginVertical", eRsLayoutAlign.Center);

            int rowIndex = 0;
            int dataIndex = 0;
            // Row count is the ceiling of items per line; for example 7 items at 3 per line gives
            // 7 / 3 = 2 plus 1 for the remainder, so 3 rows with one slot in the last.
            // AutoLayoutItemCountForLine must be positive for this division.
            int rowCount = ItemDatas.Count / RequestLayout.AutoLayoutItemCountForLine;
            if (ItemDatas.Count % RequestLayout.AutoLayoutItemCountForLine != 0)
            {
                rowCount += 1;
            }

            for (int i = 0; i < rowCount; i++)
            {
                RequestLayout.BeginHorizontal(string.Format("Request_BeginHorizontal. Row : {0}", rowIndex.ToString()));

                // dataIndex runs across rows, so each entry is placed exactly once; the last row
                // breaks early when the data runs out.
                for (int j = 0; j < RequestLayout.AutoLayoutItemCountForLine; j++)
                {
                    if (ItemDatas.Count > dataIndex)
                    {
                        RsUILayoutItem.DrawData drawData = ItemDatas[dataIndex];
                        System.Type prefabType = this.GetPrefabType(drawData);
                        if (prefabType == null)
                        {
                            // An unmapped draw data type stops the layout build here, before the
                            // End calls below.
                            RsDebug.LogError(eRsDebug.UILayout, this.gameObject, "RsUIWindowRequest.UpdateLayoutScroll GetPrefabType() is Null");
                            return;
                        }

                        RequestLayout.AddItem(prefabType, drawData);
                        dataIndex++;
                    }
                    else
                    {
                        break;
                    }
                }

                // Begin and End calls must pair up: each row's BeginHorizontal closes here, and
                // the outer vertical group and scroll close after all rows.
                RequestLayout.EndHorizontal();

                rowIndex++;
            }

            RequestLayout.EndVertical();

            RequestLayout.EndLayoutScroll();

            RequestLayout.RefreshScrollView(true);
        }
    }

    /// <summary>
    /// Refreshes the board animations only when the given placement object has a field action
    /// control whose UI mode is the request window, so changes to other furniture are ignored.
    /// </summary>
    public void CheckChangeAnimObject(RsPlacementObject PlacementObject)
    {
        if (null == PlacementObject)
        {
            UnityEngine.Debug.Log("RsPlacementObject is null");
            return;
        }

        RsFieldActionCtrl FieldActionCtrl = PlacementObject.GetComponentInChildren<RsFieldActionCtrl>();
        if (FieldActionCtrl != null)
        {
            if (FieldActionCtrl.UIMode == eRsUIMode.Request.ToString())
            {
                ChangeAnimObject();
            }
        }
    }

    /// <summary>
    /// Finds the board furniture if needed, caches its child animations, resets each of them to the
    /// idle state, then assigns a state per request: fillable first, then short of items, then
    /// waiting, at most MaxBoardCount in total.
    /// </summary>
    public void ChangeAnimObject()
    {
        // The first furniture whose action control opens the request UI becomes the board; setting
        // it through the property also clears the animation cache.
        if (null == RequestBoardObject)
        {
            foreach (RsPlacementObject Object in ObjectManager.instance.furnitures)
            {
                RsFieldActionCtrl FieldActionCtrl = Object.GetComponentInChildren<RsFieldActionCtrl>();
                if (FieldActionCtrl != null)
                {
                    if (FieldActionCtrl.ActionType == RsFieldActionCtrl.eActionType.UI_BeginMode &&
                        FieldActionCtrl.UIMode == eRsUIMode.Request.ToString())
                    {
                        RequestBoardObject = Object;
                        break;
                    }
                }
            }
        }

        // No board in the scene means there is nothing to animate.
        if (null == RequestBoardObject)
        {
            return;
        }

        // Animations are collected only when the cache is empty, which happens on first use or
        // after the board changes.
        if (BoardAnimObject == null)
        {
            SkeletonAnimation Component = RequestBoardObject.GetComponentInChildren<SkeletonAnimation>();
            if (Component != null)
            {
                // Unity's GetComponentsInChildren includes the component on the same object, so
                // the root animation is skipped below and only its children fill the board slots.
                SkeletonAnimation[] Anims = Component.GetComponentsInChildren<SkeletonAnimation>();

                BoardAnimObject = new SkeletonAnimation[MaxBoardCount];
                int Count = 0;
                foreach (SkeletonAnimation Anim in Anims)
                {
                    if (Component != Anim)
                    {
                        // Extra child animations past MaxBoardCount are ignored; with fewer, the
                        // remaining entries stay null and are skipped when animating.
                        if (BoardAnimObject.Length > Count)
                        {
                            BoardAnimObject[Count] = Anim;
                            Count += 1;
                        }
                    }
                }
            }
        }
        // Still null here means the board has no skeleton animation at all.
        if (BoardAnimObject == null)
        {
            RsDebug.LogError("RsUIWindowRequest.ChangeAnimObject() BoardAnimObject is Null!");
            return;
        }
        if (RequestBoardObject != null)
        {
            // Each slot is reset to the idle state first, so slots beyond the requests counted
            // below stay idle.
            foreach (SkeletonAnimation Anim in BoardAnimObject)
            {
                if (Anim != null)
                {
                    Anim.SetAnimationName(Ref_AnimationLists.so_state01_stand01.ToString(), 1.0f);
                }
            }

            if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
            {
                Dictionary<string, CDRequestItem> friendRequests = null;
                Dictionary<long, CDRequestItem> npcRequests = null;
                // In a friend's home only the friend's requests drive the board; NPC requests are
                // not read there.
                if (ObjectManager.instance.isFriendHome)
                {
#pragma warning disable 0472 // 값이 'null' 형식이 아니므로 'null' 값에 대한 비교는 항상 'false'입니다.
                    friendRequests = (RsGlobalUserMgr.Get.FriendData != null) ? RsGlobalUserMgr.Get.FriendData.ValrinorFriendRequests : null;
#pragma warning restore 0472 // 값이 'null' 형식이 아니므로 'null' 값에 대한 비교는 항상 'false'입니다.
                }
                else
                {
                    friendRequests = CDRequest.Get.ValrinorFriendRequests;
                    npcRequests = CDRequest.Get.ValrinorNpcRequests;
                }

                List<CDRequestItem> happyItem = new List<CDRequestItem>();
                List<CDRequestItem> sadItem = new List<CDRequestItem>();
                List<CDRequestItem> waitItem = new List<CDRequestItem>();

                if (friendRequests != null)
                {
                    if (friendRequests.Count > 0)
                    {
                        foreach (KeyValuePair<string, CDRequestItem> item in friendRequests)
                        {
                            // A friend request counts as fillable only in the Normal state with
                            // enough items; any other non-waiting state counts as short.
                            if (item.Value.RequestState == eOtherRequestState.Wait)
                            {
                                waitItem.Add(item.Value);
                            }
                            else if (item.Value.RequestState == eOtherRequestState.Normal &&
                                RsGlobalUserMgr.Get.MyData.IsEnoughItem(item.Value.ItemId, item.Value.ItemCount,true))
                            {
                                happyItem.Add(item.Value);
                            }
                            else
                            {
                                sadItem.Add(item.Value);
                            }
                        }
                    }
                }
                if (npcRequests != null)
                {
                    if (npcRequests.Count > 0)
                    {
                        foreach (KeyValuePair<long, CDRequestItem> item in npcRequests)
                        {
                            // NPC table data is cached on the request here as in the list build,
                            // so either method may fill it first.
                            if (item.Value.NpcRequestData == null)
                            {
                                DBC_RequestData requestData = DBC_RequestData.GetData(item.Value.RequestDataId);
                                if (requestData == null)
                                {
                                    RsDebug.LogError("RsUIWindowRequest.ChangeAnimObject() DBC_RequestData.GetData({0}) is Null!", item.Value.RequestDataId);
                                    return;
                                }
                                item.Value.NpcRequestData = requestData;
                            }
                            if (item.Value.RequestState == eOtherRequestState.Wait)
                            {
                                waitItem.Add(item.Value);
                            }
                            else if (RsGlobalUserMgr.Get.MyData.IsEnoughItem(item.Value.NpcRequestData.RequestItemId, item.Value.NpcRequestData.RequestItemValue,true))
                            {
                                // The enough-items test for NPC requests uses the table's item id
                                // and amount rather than the request's own fields.
                                happyItem.Add(item.Value);
                            }
                            else
                            {
                                sadItem.Add(item.Value);
                            }
                        }
                    }
                }

                int BoardCount = 0;
                // When the board is flipped, the n-th request goes to slot BaordIndex[n],
                // reversing each half of six: counts 0, 1, 2 go to slots 2, 1, 0 and counts 3, 4,
                // 5 go to slots 5, 4, 3; unflipped passes -1 so slot n is used.
                int[] BaordIndex = { 2, 1, 0, 5, 4, 3 };
                foreach (CDRequestItem item in happyItem)
                {
                    // A true result means six slots are filled; returning then skips the remaining
                    // requests of every later group.
                    if (SetAnimStateBoardObject(Ref_AnimationLists.so_state03_stand01.ToString(), ref BoardCount, RequestBoardObject.IsFlip ? BaordIndex[BoardCount] : -1))
                    {
                        return;
                    }
                }
                foreach (CDRequestItem item in sadItem)
                {
                    if (SetAnimStateBoardObject(Ref_AnimationLists.so_state02_stand01.ToString(), ref BoardCount, RequestBoardObject.IsFlip ? BaordIndex[BoardCount] : -1))
                    {
                        return;
                    }
                }
                foreach (CDRequestItem item in waitItem)
                {
                    if (SetAnimStateBoardObject(Ref_AnimationLists.so_state04_stand01.ToString(), ref BoardCount, RequestBoardObject.IsFlip ? BaordIndex[BoardCount] : -1))
                    {
                        return;
                    }
                }
            }
            else
            {
                // Despite its name this map holds every request type for the player or the visited
                // friend; only the Friend and Npc entries are read here.
                Dictionary<eRequestType, Dictionary<long, CDRequestItem>> friendRequests = null;
                if (ObjectManager.instance.isFriendHome)
                {
#pragma warning disable 0472 // 값이 'null' 형식이 아니므로 'null' 값에 대한 비교는 항상 'false'입니다.
                    friendRequests = (RsGlobalUserMgr.Get.FriendData != null) ? RsGlobalUserMgr.Get.FriendData.FriendRequests : null;
#pragma warning restore 0472 // 값이 'null' 형식이 아니므로 'null' 값에 대한 비교는 항상 'false'입니다.
                }
                else
                {
                    friendRequests = CDRequest.Get.GetRequestItems();
                }

                if (friendRequests != null)
                {
                    List<CDRequestItem> happyItem = new List<CDRequestItem>();
                    List<CDRequestItem> sadItem = new List<CDRequestItem>();
                    List<CDRequestItem> waitItem = new List<CDRequestItem>();

                    if (friendRequests.ContainsKey(eRequestType.Friend) && friendRequests[eRequestType.Friend].Count > 0)
                    {
                        foreach (KeyValuePair<long, CDRequestItem> item in friendRequests[eRequestType.Friend])
                        {
                            if (item.Value.RequestState == eOtherRequestState.Wait)
                            {
                                waitItem.Add(item.Value);
                            }
                            else if (item.Value.RequestState == eOtherRequestState.Normal &&
                                RsGlobalUserMgr.Get.MyData.IsEnoughItem(item.Value.ItemId, item.Value.ItemCount))
                            {
                                happyItem.Add(item.Value);
                            }
                            else
                            {
                                sadItem.Add(item.Value);
                            }
                        }
                    }

                    if (friendRequests.ContainsKey(eRequestType.Npc) && friendRequests[eRequestType.Npc].Count > 0)
                    {
                        foreach (KeyValuePair<long, CDRequestItem> item in friendRequests[eRequestType.Npc])
                        {
                            DBC_RequestData requestData = DBC_RequestData.GetData(item.Value.RequestDataId);
                            if (requestData == null)
                            {
                                RsDebug.LogError("RsUIWindowRequest.ChangeAnimObject() DBC_RequestData.GetData({0}) is Null!", item.Value.RequestDataId);
                                return;
                            }

                            // Copies the table's item and amount onto the request, matching what
                            // SetRequestList writes, before the enough-items test.
                            item.Value.ItemId = requestData.RequestItemId;
                            item.Value.ItemCount = requestData.RequestItemValue;

                            if (item.Value.RequestState == eOtherRequestState.Wait)
                            {
                                waitItem.Add(item.Value);
                            }
                            else if (RsGlobalUserMgr.Get.MyData.IsEnoughItem(item.Value.ItemId, item.Value.ItemCount))
                            {
                                happyItem.Add(item.Value);
                            }
                            else
                            {
                                sadItem.Add(item.Value);
                            }
                        }
                    }

                    // BoardCount is shared by all three loops, so waiting requests only get slots
                    // left over after fillable and short ones.
                    int BoardCount = 0;
                    // Same mirror map as the Valrinor branch: count 0 goes to slot 2, count 4 goes to
                    // slot 4's mirror at 1 in the second row, i.e. slot 4.
                    int[] BaordIndex = { 2, 1, 0, 5, 4, 3 };
                    foreach (CDRequestItem item in happyItem)
                    {
                        if (SetAnimStateBoardObject(Ref_AnimationLists.so_state03_stand01.ToString(), ref BoardCount, RequestBoardObject.IsFlip ? BaordIndex[BoardCount] : -1))
                        {
                            return;
                        }
                    }
                    foreach (CDRequestItem item in sadItem)
                    {
                        if (SetAnimStateBoardObject(Ref_AnimationLists.so_state02_stand01.ToString(), ref BoardCount, RequestBoardObject.IsFlip ? BaordIndex[BoardCount] : -1))
                        {
                            return;
                        }
                    }
                    foreach (CDRequestItem item in waitItem)
                    {
                        if (SetAnimStateBoardObject(Ref_AnimationLists.so_state04_stand01.ToString(), ref BoardCount, RequestBoardObject.IsFlip ? BaordIndex[BoardCount] : -1))
                        {
                            return;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets one board slot's animation and advances Count; returns true once Count reaches
    /// MaxBoardCount so callers stop. Idx picks the slot when it is not -1 and inside the array,
    /// otherwise slot Count is used; for example Count 0 with Idx 2 animates slot 2 and leaves
    /// Count at 1.
    /// </summary>
    bool SetAnimStateBoardObject(string eAnimationList, ref int Count, int Idx = -1)
    {
        bool bIsChanged = false;
        // Count가 BoardAnimObject보다 작고 Idx도 BoardAnimObject보다 작음
        if (BoardAnimObject != null && BoardAnimObject.Length > Count)
        {
            // With a null cache or Count already at the array length nothing is changed and false
            // is returned.
            int SelectIdx = (Idx != -1 && BoardAnimObject.Length > Idx) ? Idx : Count;
            if (BoardAnimObject[SelectIdx] != null)
            {
                BoardAnimObject[SelectIdx].SetAnimationName(eAnimationList, 1.0f);
            }
            // Count advances even when the chosen slot holds no animation, so an empty slot still
            // uses up one of the six places.
            Count += 1;
            if (Count >= MaxBoardCount)
            {
                bIsChanged = true;
            }
        }
        return bIsChanged;
    }

    /// <summary>
    /// Copies a new share time onto the matching user request in ItemDatas, found by request id;
    /// only the first match is updated, and data without a user request is ignored.
    /// </summary>
    public void ChangeShareTime(RsUILayoutRequestBaseSlot.RequestSlotData Data)
    {
        if (Data != null && Data.cdRequestItem != null && Data.cdRequestItem.UserRequest != null )
        {
            if (ItemDatas != null)
            {
                // The foreach casts each entry to RequestSlotData, so every entry in ItemDatas
                // must be of that type or the cast throws.
                foreach (RsUILayoutRequestBaseSlot.RequestSlotData ItemData in ItemDatas)
                {
                    if( ItemData.cdRequestItem != null && ItemData.cdRequestItem.UserRequest != null )
                    {
                        if (ItemData.cdRequestItem.UserRequest.id == Data.cdRequestItem.UserRequest.id )
                        {
                            ItemData.cdRequestItem.UserRequest.shareTime = Data.cdRequestItem.UserRequest.shareTime;
                            break;
                        }
                    }
                }
            }
        }
    }
}
