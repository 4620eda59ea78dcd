/*
 * Shows one bonus reward slot that holds either an item or a price amount, switching a
 * RsUISubState between the empty, item and price layouts. SettingSlot chooses the layout from the
 * slot data and records a tooltip text. OnPress shows that tooltip on press and closes the tooltip
 * window on release.
 */
using UnityEngine;

public class RsUIFoodEmptyBonusSlot : MonoBehaviour
{
    public RsUISubState SlotSubState;
    public UISprite m_ItemIconSprite;
    public UISprite m_ItemIconSpriteLayerA;
    public UISprite m_ItemIconSpriteLayerB;
    public UILabel m_ItemCountText;
    public RsObjectHandler m_ObjectHandler;

    // Price Slot
    public UISprite m_PriceTypeIconSprite;
    public UILabel m_PriceValueText;

    /// <summary>
    /// Name that OnPress shows; when it is empty, pressing shows no tooltip.
    /// </summary>
    protected string ToolTipText = string.Empty;

    /// <summary>
    /// Also despawns any spawned item object, so it does not stay visible under the empty layout.
    /// </summary>
    public void ClearSlot()
    {
        SlotSubState.SetState( eRsUISubState.Slot_Empty );

        if (m_ObjectHandler != null)
        {
            m_ObjectHandler.DespawnObject();
        }

        ToolTipText = string.Empty;
    }

    /// <summary>
    /// An ItemID above 0 selects the item layout; 0 or below selects the price layout, keyed by
    /// PriceType. If the item or price record is not found, the slot is cleared.
    /// </summary>
    public void SettingSlot( CDFoodEmptyBonusSlot slotInfo )
    {
        if (slotInfo.ItemID > 0)
        {
            ZenteDex.GameData.DBC_ItemData dbcItemInfo = ZenteDex.GameData.DBC_ItemData.GetData( slotInfo.ItemID );
            if (dbcItemInfo != null)
            {
                bool isExsitTk2dAni;

                RsUtil.SetTk2dSprite( m_ObjectHandler, dbcItemInfo, m_ItemIconSprite, out isExsitTk2dAni );
                RsUtil.SetIconSkinColorBGLayer( dbcItemInfo, m_ItemIconSpriteLayerA, m_ItemIconSpriteLayerB, dbcItemInfo.SkinColorAId, dbcItemInfo.SkinColorBId );
                RsUtil.SetLabelText( m_ItemCountText, slotInfo.ItemCount.ToString() );
                SlotSubState.SetState( eRsUISubState.Slot_Item );

                ToolTipText = dbcItemInfo.Name;
            }
            else
            {
                ClearSlot();
            }
        }
        else
        {
            // The price layout reuses the item icon sprite for the large price icon, so any
            // spawned item object is removed and the skin-color layers are hidden.
            if (m_ObjectHandler != null)
            {
                m_ObjectHandler.DespawnObject();
            }

            ZenteDex.GameData.DBC_PriceType dbcPriceInfo = ZenteDex.GameData.DBC_PriceType.GetData( (int)slotInfo.PriceType );
            if (dbcPriceInfo != null)
            {
                RsUtil.SetActive( m_ItemIconSprite, true );
                RsUIAtlasManager.Get.SetSpriteInfo( m_ItemIconSprite, dbcPriceInfo.AtlasType, dbcPriceInfo.LargeIcon );
                RsUtil.SetActive( m_ItemIconSpriteLayerA, false );
                RsUtil.SetActive( m_ItemIconSpriteLayerB, false );

                RsUIAtlasManager.Get.SetSpriteInfo( m_PriceTypeIconSprite, dbcPriceInfo.AtlasType, dbcPriceInfo.SmallIcon );
                RsUtil.SetLabelText( m_PriceValueText, slotInfo.PriceValue.ToString() );
                SlotSubState.SetState( eRsUISubState.Slot_Price );

                ToolTipText = dbcPriceInfo.Name;
            }
            else
            {
                ClearSlot();
            }
        }
    }
    /// <summary>
    /// Release always closes an open string tooltip, even when this slot has no text, so it also
    /// closes a tooltip that another object opened.
    /// </summary>
    public void OnPress(bool isPressed)
    {
        if (string.IsNullOrEmpty(ToolTipText) == false)
        {
            if (isPressed == true)
            {
                RsUIMode.WindowTooltipString.ShowTooltip(ToolTipText, transform.position, transform, UIWidget.Pivot.Top);
            }
        }

        if (isPressed == false)
        {
            if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.ToolTip_String) == true)
            {
                RsUIWindow.CloseWindow(RsUIMode.WindowTooltipString);
            }
        }
    }
}
