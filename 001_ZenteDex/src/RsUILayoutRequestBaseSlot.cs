/*
 * Base for slots in a request list. Each slot shows an item to deliver, the count the player
 * holds, a gold reward and, while the request waits, a progress bar and a remaining-time label.
 * OnSpawnedDrawItem fills the labels through the virtual SetRequestSlot chain. It then returns
 * early for a missing request, for a waiting one after registering FuncEndWaitTime as its end
 * callback, or for the player's own signed-up request; only the other cases get the item icon and
 * skin-colour background. Update polls the wait progress each frame, a tap goes to the subclass's
 * OnClickRequestSlot, and paying to skip a wait asks for confirmation before sending a reset
 * request.
 */
using UnityEngine;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.Network;
using ZenteDex.GameData;

public abstract class RsUILayoutRequestBaseSlot : RsUILayoutDrawItem
{
    public class RequestSlotData : RsUILayoutItem.DrawData
    {
        public CDRequestItem cdRequestItem = null;

        // Cache Data...
        private DBC_ItemData m_ItemData = null;
        private eRsIndicatorOption m_IndicatorOption;

        public RequestSlotData()
        {
        }


        /// <summary>
        /// The item id is resolved lazily on first read: the user request's item id first, then the
        /// NPC request's, and otherwise the request's own ItemId. The row is cached for later
        /// reads. A missing row is logged and null is returned; the cache stays null, so the lookup
        /// is retried on the next read. This requires cdRequestItem to be set.
        /// </summary>
        public DBC_ItemData ItemData
        {
            get
            {
                if (m_ItemData == null)
                {
                    int ItemID = 0;
                    if (cdRequestItem.UserRequest != null)
                    {
                        ItemID = cdRequestItem.UserRequest.itemId;
                    }
                    else if (cdRequestItem.NpcRequestData != null)
                    {
                        ItemID = cdRequestItem.NpcRequestData.RequestItemId;
                    }
                    else
                    {
                        ItemID = cdRequestItem.ItemId;
                    }

                    m_ItemData = DBC_ItemData.GetData(ItemID);

                    if (m_ItemData == null)
                    {
                        RsDebug.LogError("DBC_ItemData.GetData({0}) is Null!", ItemID);
                    }
                }
                return m_ItemData;
            }
        }

        public eRsIndicatorOption IndicatorOption
        {
            get
            {
                return m_IndicatorOption;
            }
            set
            {
                m_IndicatorOption = value;
            }
        }
    }

    public RsObjectHandler m_ObjectHandler;
    public UISprite m_ItemIconSprite;
    public UISprite m_SkinColorBGLayerA;
    public UISprite m_SkinColorBGLayerB;
    public UISprite m_ItemBGSprite;
    public UILabel m_RequestItemCountLabel;
    public UILabel m_Gold_RewardLabel;
    public UISprite m_IsDoneSprite;
    /// <summary>
    /// Set on each spawn from the layout's parent and used as the icon handler's first clipping
    /// rect.
    /// </summary>
    protected UIRect ParentRect = null;

    public abstract void OnClickRequestSlot(RequestSlotData Data);

    public UIProgressBar m_WaitProgressBar;
    public UILabel m_WaitRemainLabel;
    public UILabel m_WaitPassPriceLabel;
    
    /// <summary>
    /// True while this slot has an indicator spawned by UpdateIndicator. It is cleared on despawn.
    /// </summary>
    public bool isShowIndicator = false;

    protected RsUILayoutRequestBaseSlot()
    {
    }

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        // This is read before any draw data check, so every spawn needs the layout object to have
        // a parent transform.
        ParentRect = owner.mLayout.transform.parent.GetComponent<UIRect>();

        if (null != owner.mDrawData)
        {
            RequestSlotData RequestData = owner.mDrawData as RequestSlotData;
            if (RequestData != null)
            {
                // The labels are filled before the early returns below, so the subclass overrides
                // run for every request state.
                SetRequestSlot(RequestData);

                if (RequestData.cdRequestItem == null)
                {
                    return eRsLayoutSpawnResult.None;
                }

                // PassTime
                if (RequestData.cdRequestItem.RequestState == eOtherRequestState.Wait)
                {
                    // A waiting request shows the cash price to skip the wait and registers
                    // FuncEndWaitTime to run when the wait ends. It gets no item icon.
                    RsUtil.SetLabelText(m_WaitPassPriceLabel, RsServerConstants.Get.REQUEST_PASS_WAIT_TIME_CASH_PRICE.ToString());
                    RequestData.cdRequestItem.SetFuncWaitEndTime(FuncEndWaitTime);
                    return eRsLayoutSpawnResult.None;
                }

                // Can not donate myrequest when we already post/cancel donation. 
                if (RequestData.cdRequestItem.RequestType == eRequestType.Me)
                {
                    // The cast gives null for any other draw data subclass, and such data is then
                    // drawn normally.
                    RsUILayoutRequestUserSlot.RequestUserSlotData userdata = owner.mDrawData as RsUILayoutRequestUserSlot.RequestUserSlotData;
                    if (userdata != null && userdata.userState == eUserRequestState.SignUp)
                    {
                        return eRsLayoutSpawnResult.None;
                    }
                }

                // Item Icon  
                if (m_ObjectHandler != null)
                {
                    bool ApplySkinColor = false;

                    if (m_ItemIconSprite != null)
                    {
                        m_ItemIconSprite.UpdateAnchors();
                        m_ObjectHandler.ClippingRectFirst = ParentRect;

                        RsUtil.SetTk2dSprite(m_ObjectHandler, RequestData.ItemData, m_ItemIconSprite, out ApplySkinColor);
                    }
                }
                // SkinColor BG
                if (m_SkinColorBGLayerA != null && m_SkinColorBGLayerB != null)
                {
                    RsUtil.SetIconSkinColorBGLayer(RequestData.ItemData, m_SkinColorBGLayerA, m_SkinColorBGLayerB);
                }
             

            }
        }
        return eRsLayoutSpawnResult.None;
    }


    /// <summary>
    /// Refreshes the anchors of the count label and all widgets below it; GetComponentsInChildren
    /// includes the label itself. SetRequestCountInfo calls this after changing the text, so
    /// attached widgets follow the new size.
    /// </summary>
    public void UpdateCountLabelAnchor()
    {
        if (m_RequestItemCountLabel != null)
        {
            UIWidget[] Widgets = m_RequestItemCountLabel.GetComponentsInChildren<UIWidget>();
            foreach (UIWidget widget in Widgets)
            {
                widget.UpdateAnchors();
            }
        }
    }

    /// <summary>
    /// Each frame, while the request waits, pushes the request item's progress value and
    /// remaining-time text into the wait widgets.
    /// </summary>
    void Update()
    {
        if (OwnerDrawData != null)
        {
            RequestSlotData Data = OwnerDrawData as RequestSlotData;
            if (Data.cdRequestItem != null && Data.cdRequestItem.RequestState == eOtherRequestState.Wait)
            {
                if (m_WaitProgressBar != null)
                {
                    m_WaitProgressBar.value = Data.cdRequestItem.WaitEndTimeProgressValue;
                }
                RsUtil.SetLabelText(m_WaitRemainLabel, Data.cdRequestItem.RemainTimeText);
            }
        }
    }

    /// <summary>
    /// On Valrinor the whole request list is fetched again from the server. Other kinds only flip the
    /// state locally and rebuild the window list.
    /// </summary>
    void FuncEndWaitTime()
    {
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            RsTask.Get.Request(RsRequest._Get_Request_List(), RsTaskRequestInfo.eLoadingIcon_Widget);
        }
        else if (OwnerDrawData != null)
        {
            RequestSlotData Data = OwnerDrawData as RequestSlotData;
            if (Data != null && Data.cdRequestItem != null)
            {
                // The request is set back to Normal before the list is rebuilt, so the rebuilt
                // list draws it as a normal request.
                Data.cdRequestItem.RequestState = eOtherRequestState.Normal;
            }
            UpdateByEndWaitTime(Data.cdRequestItem);
        }
    }

    /// <summary>
    /// Rebuilds the whole request window list and updates its scroll layout, rather than redrawing
    /// only this slot.
    /// </summary>
    void UpdateByEndWaitTime(CDRequestItem cdRequestItem)
    {
        RsUIMode.WindowRequestMain.SetRequestList();
        RsUIMode.WindowRequestMain.UpdateLayoutScroll();
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        if (m_ObjectHandler != null)
        {
            // The icon model and any indicator are removed, so a recycled slot starts without
            // them.
            m_ObjectHandler.DespawnObject(false);
        }

        // indicator...
        isShowIndicator = false;
        DespawnIndicator();
        
    }

    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            RequestSlotData Data = OwnerDrawData as RequestSlotData;

            if (Data != null)
            {
                OnClickRequestSlot(Data);
            }
        }
    }

    public virtual void SetRequestSlot(RequestSlotData Data)
    {
        SetRequestCountInfo(Data);
        SetRewardValue(Data);
    }

    public virtual void SetRequestCountInfo(RequestSlotData Data)
    {
        if (Data.cdRequestItem != null)
        {
            // The count text comes from the player's data, coloured against the required count.
            // SetIsDoneSprite then shows the done mark when the player holds enough.
            string CountMessage = RsGlobalUserMgr.Get.MyData.GetItemCountTextApplyColor(Data.cdRequestItem.ItemId, Data.cdRequestItem.ItemCount);

            RsUtil.SetLabelText(m_RequestItemCountLabel, CountMessage);
            UpdateCountLabelAnchor();

            SetIsDoneSprite(Data);
        }
    }

    public virtual void SetIsDoneSprite(RequestSlotData Data)
    {
        if (m_IsDoneSprite != null)
        {
            bool IsCanDone = RsGlobalUserMgr.Get.MyData.IsEnoughItem(Data.cdRequestItem.ItemId, Data.cdRequestItem.ItemCount);
            RsUtil.SetActive(m_IsDoneSprite, IsCanDone);
        }
    }

    public virtual void SetRewardValue(RequestSlotData Data)
    {
        if (Data.cdRequestItem != null)
        {
            // The format groups thousands. For example, 12345 shows as 12,345 in an en-US culture.
            RsUtil.SetLabelText(m_Gold_RewardLabel, string.Format("{0:#,0}", Data.cdRequestItem.RewardValue));
        }
    }

    /// <summary>
    /// Needs the CASH price-type row for the currency name. Without it the method logs and shows no
    /// box. Res_ForceUpdateGoods acts only on an OK answer.
    /// </summary>
    public void _Pass_WaitTime_Request()
    {
        DBC_PriceType PriceTypeData = DBC_PriceType.GetData((int)Ref_PriceType.CASH);
        if (PriceTypeData == null)
        {
            RsDebug.LogError("OnClickRequestSlot() DBC_PriceType.GetData({0}) is Null!", Ref_PriceType.CASH);
            return;
        }

        RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, Res_ForceUpdateGoods, RsServerConstants.Get.REQUEST_PASS_WAIT_TIME_CASH_PRICE, PriceTypeData.Name);
    }

    void Res_ForceUpdateGoods(RsUIMessageBox msgBox, Type_MessageBoxResult result)
    {
        switch (result)
        {
            case Type_MessageBoxResult.OK:

                // The draw data is read when the answer arrives, so the reset applies to the
                // request the slot shows at that moment.
                if (OwnerDrawData != null)
                {
                    RequestSlotData Data = OwnerDrawData as RequestSlotData;
                    if (Data != null && Data.cdRequestItem != null)
                    {
                        RsTask.Get.Request(RsRequest._Reset_Request(Data.cdRequestItem, true), RsTaskRequestInfo.eLoadingIcon_Widget);
                    }
                }

                break;
        }

    }

    /// <summary>
    /// Shows the indicator when the draw data has any option other than None, otherwise hides it,
    /// and also hides it when there is no owner. A DespawnByTouch flag makes the indicator
    /// one-shot: the option is cleared after spawning, so the next call takes the hide branch.
    /// </summary>
    public void UpdateIndicator(TIndicatorOption IndiOption = null)
    {
        if (OwnerItem != null)
        {
            RequestSlotData Data = OwnerItem.GetDrawData<RequestSlotData>();
            if (Data != null && Data.IndicatorOption != eRsIndicatorOption.None)
            {
                SpawnIndicator(Data.IndicatorOption, IndiOption);
                isShowIndicator = true;

                // Only the DespawnByTouch bit is masked, so an option that combines it with other
                // flags still matches.
                if ((Data.IndicatorOption & eRsIndicatorOption.DespawnByTouch) == eRsIndicatorOption.DespawnByTouch)
                {
                    Data.IndicatorOption = eRsIndicatorOption.None;
                }
            }
            else
            {
                isShowIndicator = false;
                DespawnIndicator();
            }
        }
        else
        {
            isShowIndicator = false;
            DespawnIndicator();
        }
        
    }

    public void SpawnIndicator(eRsIndicatorOption option, TIndicatorOption IndiOption = null)
    {
        if (RsUIPanelIndicatorMgr.Get != null)
        {
            // Without extra options the manager's shorter overload is used.
            if (IndiOption == null)
            {
                RsUIPanelIndicatorMgr.Get.SpawnIndicator(m_ItemBGSprite, option);
            }
            else
            {
                RsUIPanelIndicatorMgr.Get.SpawnIndicator(m_ItemBGSprite, option, IndiOption);
            }
        }
    }

    public void DespawnIndicator()
    {
        if (RsUIPanelIndicatorMgr.Get != null)
        {
            RsUIPanelIndicatorMgr.Get.DeSpawnIndicator(m_ItemBGSprite);
        }
    }
}
