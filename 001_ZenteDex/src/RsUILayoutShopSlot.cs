/*
 * Draws one shop goods slot in a layout list. On a tap it routes to a purchase window or to a
 * tooltip explaining why the item can't be bought. When spawned, it refreshes the tutorial
 * indicator and fills RsUIShopSlotInfo from the item's ItemSlotData. For place items of type NONE
 * or PRODUCETYPE, it also spawns a preview object in the UI through RsObjectHandler. The preview
 * is clipped by the layout's parent rect and the icon sprite. Despawning removes the preview and
 * the indicator. isShowIndicator is set by UpdateIndicator, and during the tutorial it gates
 * whether taps do anything.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameContext;

public class RsUILayoutShopSlot : RsUILayoutDrawItem
{
    /// <summary>
    /// Draw data that pairs an item record with the shop goods record that sells it. It also
    /// carries an indicator option that UpdateIndicator reads and may clear.
    /// </summary>
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        // 아이템의 ID
        DBC_ItemData        m_ItemData;

        // 상점군의 ID
        DBC_ShopGoods       m_ShopGoodsData;

        //인디케이터 파라메타
        eRsIndicatorOption m_IndicatorOption;

        /// <summary>
        /// Set only by the sizing constructor. At spawn it tells the slot to resize its parent
        /// widget from wCount and hCount.
        /// </summary>
        public bool SetParentWidgetSize = false;

        /// <summary>
        /// w, h, wMax and hMax go to SetLengthCount, which supplies the wCount and hCount read at
        /// spawn.
        /// </summary>
        public ItemSlotData(DBC_ItemData dbcItemData, DBC_ShopGoods dbcShopGoods, int w, int h, int wMax, int hMax)  //플로팅 인벤토리
        {
            m_ItemData = dbcItemData;
            m_ShopGoodsData = dbcShopGoods;

            SetLengthCount(w, h, wMax, hMax);
            SetParentWidgetSize = true;
        }

        /// <summary>
        /// This constructor leaves the size counts untouched and turns off parent resizing.
        /// </summary>
        public ItemSlotData(DBC_ItemData dbcItemData, DBC_ShopGoods dbcShopGoods) //장터
        {
            m_ItemData = dbcItemData;
            m_ShopGoodsData = dbcShopGoods;

            SetParentWidgetSize = false;
        }

        /// <summary>
        /// Keys the item by the goods' ShopID, or -1 when no goods record is set.
        /// </summary>
        public override long UniqueKey
        {
            get { return m_ShopGoodsData != null ? m_ShopGoodsData.ShopID : -1; }
        }

        public DBC_ItemData ItemData
        {
            get { return m_ItemData; }
        }

        public DBC_ShopGoods ShopGoodsData
        {
            get { return m_ShopGoodsData; }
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

    public RsUIShopSlotInfo m_ShopSlotInfo;

    public RsObjectHandler m_ObjectHandler;

    /// <summary>
    /// True while UpdateIndicator has an indicator shown. OnDrawItemClick needs it during the
    /// tutorial.
    /// </summary>
    public bool isShowIndicator = false;

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        //슬롯 구조가 달라 어쩔 수 없이.. tutorial code 추가
        UpdateIndicator();

        // UpdateIndicator has already run above, before the draw data is checked. An item without
        // ItemSlotData therefore still gets its indicator hidden.
        if (owner.mDrawData != null)
        {
            if (owner.mDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData ofd = owner.mDrawData as ItemSlotData;

                if (m_ShopSlotInfo != null)
                {
                    if (ofd.SetParentWidgetSize)
                    {
                        m_ShopSlotInfo.SetParentWidgetSize(ofd.wCount, ofd.hCount);
                    }

                    // Parent size is set before SetShopSlot fills the slot, so the slot's widgets
                    // are laid out in the resized parent.
                    m_ShopSlotInfo.SetShopSlot(ofd.ShopGoodsData);

                    if (m_ObjectHandler != null)
                    {
                        // Only place items whose PlaceType is NONE or PRODUCETYPE get a UI preview
                        // object. Any other item despawns a preview this recycled slot may still
                        // hold.
                        if (ofd.ItemData.ItemType == Ref_ItemType.PLACEITEM)
                        {
                            if (ofd.ItemData.PlaceType == Type_ItemPlaceType.NONE || ofd.ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
                            {
                                // A missing background sprite is only logged. The sorting
                                // component below is then given that null widget.
                                if (null == m_ShopSlotInfo.m_ItemBGSprite)
                                {
                                    RsDebug.LogError(eRsDebug.UI, "RsUILayoutShopSlot.OnSpawnedDrawItem() RsUISortingOrderSetting Sprite is Null");
                                }
                                RsUISortingOrderSetting orderComponent = m_ObjectHandler.GetComponent<RsUISortingOrderSetting>();
                                if (null != orderComponent)
                                {
                                    orderComponent.m_Widget = m_ShopSlotInfo.m_ItemBGSprite;
                                }
                                // The preview is clipped twice, by the layout's parent UIRect and
                                // by the icon sprite, and is positioned from the icon. These are
                                // assigned before SpawnFieldObjectInUI creates the object.
                                m_ObjectHandler.ClippingRectFirst = owner.mLayout.transform.parent.GetComponent<UIRect>();
                                m_ObjectHandler.ClippingRectSecond = m_ShopSlotInfo.m_ItemIconSprite;
                                m_ObjectHandler.TransformRect = m_ShopSlotInfo.m_ItemIconSprite;
                                m_ObjectHandler.SpawnFieldObjectInUI(ofd.ItemData.ItemId);
                            }
                            else
                            {
                                m_ObjectHandler.DespawnObject(false);
                            }
                        }
                        else
                        {
                            m_ObjectHandler.DespawnObject(false);
                        }
                    }
                }
            }
        }

        // Runs on every spawn, even when the draw data isn't ItemSlotData.
        EventExecuteUpdateInfo();

        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        if (m_ObjectHandler != null)
        {
            m_ObjectHandler.DespawnObject(false);
        }

        // The indicator is cleared only when the owner item still carries ItemSlotData. Otherwise
        // isShowIndicator keeps its value.
        if (OwnerItem != null)
        {
            var slotData = OwnerItem.GetDrawData<ItemSlotData>();
            if(m_ShopSlotInfo && slotData != null)
            {
                this.isShowIndicator = false;
                m_ShopSlotInfo.DespawnIndicator();
            }
        }
    }

    public override void OnUpdateDrawItem(RsUILayoutItem layoutItem)
    {
    }

    /// <summary>
    /// While the tutorial is running, only a slot that currently shows an indicator reacts to taps.
    /// Outside the tutorial every tap goes through.
    /// </summary>
    public void OnDrawItemClick()
    {
        if(Constants.IsStartTutorial)
        {
            if (this.isShowIndicator)
            {
                DrawItemClick();
            }
        }
        else
        {
            DrawItemClick();
        }
    }

    void DrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            if (OwnerDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData ofd = OwnerDrawData as ItemSlotData;

                if (m_ShopSlotInfo != null)
                {
                    // Three outcomes. An open, buyable slot goes to a purchase path. A closed slot
                    // shows its open-condition tooltip. An open slot that can't be bought shows
                    // its buy-condition tooltip. Open is tested before buyable, so a slot that is
                    // both closed and unbuyable shows only the open condition.
                    if (m_ShopSlotInfo.IsOpen == true && m_ShopSlotInfo.IsPossileBuying == true)
                    {
                        // With BUYSHOP, skin items open the item-info window to buy in one step,
                        // and other items open the edit circle. BUYINVENADD always opens the
                        // item-info window. Any other buy method does nothing.
                        if (ofd.ShopGoodsData.BuyMethodType == Type_BuyMethodType.BUYSHOP)
                        {
                            // If the price check fails, no window opens.
                            if (RsUtil.CheckShopItemPrice(ofd.ShopGoodsData) == false)
                            {
                                return;
                            }

                            if (ofd.ItemData.PlaceSkinType == Type_ItemPlaceSkinType.FLOORSKIN
                                || ofd.ItemData.PlaceSkinType == Type_ItemPlaceSkinType.CEILINGSKIN) // 스킨 교체하는 아이템 종류는 한번에 구입완료
                            {
                                // The buy place is stored on the shared item-info context before
                                // the window opens.
                                CDItemInfo.Get.CurrentBuyPlaceType = Goods_BuyPlaceType.NormalShop_Inven;
                                RsUIMode.WindowItemInfo.ShowItemInfo(ofd.ShopGoodsData.ItemId, eItemState.None, IsFieldObject: false, IsMine: false, ofd.ShopGoodsData.ItemValue, new System.DateTime(), GoodsId: ofd.ShopGoodsData.ShopID);
                            }
                            else
                            {
                                RsUIMode.WindowShopEditCircle.ShowCircleUI(ofd.ShopGoodsData, Goods_BuyPlaceType.NormalShop_Edit);
                            }
                        }
                        else if (ofd.ShopGoodsData.BuyMethodType == Type_BuyMethodType.BUYINVENADD)
                        {
                            CDItemInfo.Get.CurrentBuyPlaceType = Goods_BuyPlaceType.NormalShop_Inven;
                            RsUIMode.WindowItemInfo.ShowItemInfo(ofd.ShopGoodsData.ItemId, eItemState.None, IsFieldObject: false, IsMine: false, ofd.ShopGoodsData.ItemValue, new System.DateTime(), GoodsId: ofd.ShopGoodsData.ShopID);
                        }
                    }
                    else if (m_ShopSlotInfo.IsOpen == false)
                    {
                        // IsCheckOpenCondition fills openConditionData from the slot's open data
                        // and values. The tooltip then shows it at the slot's world position.
                        ZenteDex.GameContext.CDUIOpenConditionRoot openConditionData = new CDUIOpenConditionRoot();

                        ContextUtills.IsCheckOpenCondition(m_ShopSlotInfo.OpenDataIdArray, m_ShopSlotInfo.OpenValueArray, openConditionData);
                        RsUIMode.WindowOpenCondition.SetOpenCondition(transform.position, openConditionData, Ref_OpenTooltipType.OPENCONDITION);
                    }
                    else if(m_ShopSlotInfo.IsPossileBuying == false)
                    {
                        // Gathers the player's current count, the purchase amount, the shop limit
                        // for the player's level data and the deco point. IsCheckBuyCondition
                        // turns these into the buy-condition tooltip contents.
                        int _curCount           = RsGlobalUserMgr.Get.MyData.GetItemCurrentCount(m_ShopSlotInfo.ItemData.ItemId);   //현재 수량
                        int _value              = m_ShopSlotInfo.ItemValue;                                                   //현재 구매 소모 수량
                        int _shopLimitCount     = RsGlobalUserMgr.Get.MyData.GetItemLimitCount(m_ShopSlotInfo.ItemData.LimitCntLevelArray, m_ShopSlotInfo.ItemData.LimitCntArray); //상점 한계 갯수
                        int _decoPoint          = m_ShopSlotInfo.ItemData.DecoPoint;                                          //현재 데코포인트

                        ZenteDex.GameContext.CDUIOpenConditionRoot buyConditionData = new ZenteDex.GameContext.CDUIOpenConditionRoot();

                        ContextUtills.IsCheckBuyCondition(_curCount, _value, _shopLimitCount, _decoPoint, m_ShopSlotInfo.BuyMethodType, buyConditionData);

                        RsUIMode.WindowOpenCondition.SetOpenCondition(transform.position, buyConditionData, Ref_OpenTooltipType.BUYCONDITION);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Shows the indicator when the owner item's ItemSlotData has any option other than None, and
    /// hides it in every other case. IndiOption is passed through to SpawnIndicator. Without a slot
    /// info component nothing changes.
    /// </summary>
    public void UpdateIndicator(TIndicatorOption IndiOption = null)
    {
        if (m_ShopSlotInfo)
        {
            if (OwnerItem != null)
            {
                var slotData = OwnerItem.GetDrawData<ItemSlotData>();

                if (slotData != null && slotData.IndicatorOption != eRsIndicatorOption.None)
                {
                    m_ShopSlotInfo.SpawnIndicator(slotData.IndicatorOption, IndiOption);
                    isShowIndicator = true;

                    //터치 시 인디케이터 삭제 옵션이 포함된 경우, 인디케이터 삭제
                    if ((slotData.IndicatorOption & eRsIndicatorOption.DespawnByTouch) == eRsIndicatorOption.DespawnByTouch)
                    {
                        // A DespawnByTouch option is cleared right after the indicator is shown.
                        // The next UpdateIndicator call then takes the hide branch.
                        slotData.IndicatorOption = eRsIndicatorOption.None;
                    }
                }
                else
                {
                    isShowIndicator = false;
                    m_ShopSlotInfo.DespawnIndicator();
                }
            }
            else
            {
                isShowIndicator = false;
                m_ShopSlotInfo.DespawnIndicator();
            }
        }
    }
}
