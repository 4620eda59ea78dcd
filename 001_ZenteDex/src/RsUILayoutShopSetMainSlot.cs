/*
 * Fills one main slot of the shop-set list and opens that set's buy window when the slot is
 * tapped. When the layout spawns the slot, OnSpawnedDrawItem takes the item's ItemSlotData and
 * passes its UserShopSetInfo to SetShopSetMainSlot. SetShopSetMainSlot writes the name, tag,
 * discount, price and banner into the serialized widgets. OnDrawItemClick later reads the same
 * draw data through OwnerDrawData to get the set id, so tap handling depends on the data bound at
 * spawn.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameContext;

public class RsUILayoutShopSetMainSlot : RsUILayoutDrawItem
{
    //메인 슬롯
    public UILabel m_ItemName; //아이템 명

    public UISprite m_SaleIconSprite;   //할인율 스프라이트
    public UILabel m_SaleValueLabel;    //할인율

    public UISprite m_TagIconSprite;    //태그이미지
    public UILabel m_TagIconNameLabel;  //태그레이블

    public UISprite m_PriceTypeIconSprite; //재화 종류 이미지
    public UILabel m_PriceValueLabel;      //판매 가격
    
    public UISprite m_SaleLineSprite;       //선 스프라이트
    public UILabel m_SalePriceValueLabel;   //할인 가격

    public RsUIChildWidgetAlign m_PriceAlign;

    public RsUIUrlImageLoader m_UrlLoader;

    /// <summary>
    /// Draw-data wrapper that carries one UserShopSetInfo. It is set once in the constructor and
    /// exposed read-only, so the slot and its click handler see the same object.
    /// </summary>
    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        private UserShopSetInfo m_ShopSetInfo;

        public ItemSlotData(UserShopSetInfo shopSetInfoVO)
        {
            m_ShopSetInfo = shopSetInfoVO;
        }

        public UserShopSetInfo ShopSetInfo { get { return m_ShopSetInfo; } }
    }

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        if (owner.mDrawData != null)
        {
            // The exact type comparison skips a subclass of ItemSlotData, and such a slot keeps
            // whatever its widgets last showed.
            if (owner.mDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData itemSlotData = owner.mDrawData as ItemSlotData;

                SetShopSetMainSlot(itemSlotData.ShopSetInfo);
            }
        }

        return eRsLayoutSpawnResult.None;
    }

    public void SetShopSetMainSlot(UserShopSetInfo ShopSetInfo)
    {
        // 1. 아이템 이름
        RsUtil.SetLabelText(m_ItemName, RsRequest.GetName(ShopSetInfo));

        // 2. 구매 타입 및 가격
        Ref_PriceType tPriceType = (Ref_PriceType)ShopSetInfo.buyPriceType;  //구매 타입
        int value = ShopSetInfo.buyPriceValue;                               //가격
        // The tag and discount widgets are filled before the price widgets. Both calls get the
        // same iconTag cast and saleRate, so the tag and the struck-through sale price stay
        // consistent.
        RsUtil.SetShopTagInfo((Ref_IconTagType)(ShopSetInfo.iconTag), m_TagIconSprite, m_TagIconNameLabel, ShopSetInfo.saleRate, m_SaleIconSprite, m_SaleValueLabel);
        RsUtil.SetShopPriceInfo((Ref_IconTagType)(ShopSetInfo.iconTag), (Ref_PriceType)tPriceType, value, ShopSetInfo.saleRate, m_PriceValueLabel, m_PriceTypeIconSprite, m_PriceAlign, m_SalePriceValueLabel, m_SaleLineSprite);

        if (m_ItemName != null)
        {
            // The name text has just changed, so the name widget and its children refresh their
            // anchors. This lets widgets anchored to the name follow its new size.
            UIWidget[] widgets = m_ItemName.GetComponentsInChildren<UIWidget>();
            foreach (UIWidget w in widgets)
                w.UpdateAnchors();
        }

        // ##############################
        // 패치 이미지
        // ##############################

        string patchImage = ShopSetInfo.bannerResName;

        // With IsWaitIsNull false, the loader keeps its current picture while the banner loads.
        if(m_UrlLoader != null)
        {
            RsUtil.SetProfileImage(patchImage, m_UrlLoader, null, IsWaitIsNull: false);
        }
    }

    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            if (OwnerDrawData.GetType() == typeof(ItemSlotData))
            {
                ItemSlotData ofd = OwnerDrawData as ItemSlotData;

                // A slot whose set info is null ignores taps.
                if(ofd.ShopSetInfo != null)
                {
                    RsUIMode.WindowShopSetBuyInfo.OpenSetBuyInfo(ofd.ShopSetInfo.shopSetId);
                }
            }
        }
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();
    }

    public override void OnUpdateDrawItem(RsUILayoutItem layoutItem)
    {

    }
}
