/*
 * Fills an item info panel from one DBC_ItemData. Slot visuals are handed to RsUIBaseItemSlotInfo,
 * then the name, formatted description and placement size are written. Every UI reference is
 * optional and skipped when null. Null item data leaves the panel unchanged.
 */
using UnityEngine;
using ZenteDex.GameData;

public class RsUIBaseItemInfo : MonoBehaviour {

    public RsUIBaseItemSlotInfo m_ItemSlot;
    public UILabel m_ItemNameLabel;
    public UILabel m_ItemDescLabel;
    public UIWidget m_SizeInfoWidget;
    public UILabel m_SizeLabel;

    /// <summary>
    /// 아이템 기본 정보
    /// </summary>
    /// <param name="dbcItemData"></param>
    /// <param name="Item_Count"></param>
    public void SetBaseItemInfo(DBC_ItemData dbcItemData, int Item_Count = 1)
    {
        if (null == dbcItemData) return;
        //아이템 슬롯 정보.
        SetItemSlot(dbcItemData, Item_Count);

        //아이템 이름.
        if (m_ItemNameLabel != null)
        {
            m_ItemNameLabel.text = dbcItemData.Name;
        }

        //아이템 설명.
        if (m_ItemDescLabel != null)
        {
            m_ItemDescLabel.text = RsString.GetWithFormat(dbcItemData.Desc);
        }

        //아이템 사이즈 정보.
        if (m_SizeInfoWidget != null)
        {
            // Size is shown only when both width and height are positive, as "WxH", e.g. 2 and 3
            // give "2X3"; otherwise the size widget is hidden.
            if (dbcItemData.PlaceWidth > 0 && dbcItemData.PlaceHeight > 0)
            {
                RsUtil.SetActive(m_SizeInfoWidget, true);
                if (m_SizeLabel != null)
                {
                    m_SizeLabel.text = string.Format("{0}X{1}", dbcItemData.PlaceWidth, dbcItemData.PlaceHeight);
                }
            }
            else
            {
                RsUtil.SetActive(m_SizeInfoWidget, false);
            }
        }
    }

    /// <summary>
    /// 아이템 슬롯 정보.
    /// </summary>
    /// <param name="dbcItemData"></param>
    /// <param name="Item_Count"></param>
    public void SetItemSlot(DBC_ItemData dbcItemData, int Item_Count = 1)
    {
        if (m_ItemSlot != null)
        {
            m_ItemSlot.SetItemSlot(dbcItemData, Item_Count);
        }
    }
}
