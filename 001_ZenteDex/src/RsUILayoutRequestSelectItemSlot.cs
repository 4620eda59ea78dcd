/*
 * Shows one item the user can pick for a request. On spawn it fills the owned-count label, draws
 * the item icon clipped to the layout's parent rect, and sets the skin color background. A click
 * first checks the item's possession limit. Within the limit it opens the request-ready window;
 * otherwise it shows a limit message carrying the limit count.
 */
using ZenteDex.GameData;
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.Network;

/// <summary>
/// 의뢰 선택 슬롯
/// </summary>
public class RsUILayoutRequestSelectItemSlot : RsUILayoutDrawItem
{
    /// <summary>
    /// Wraps the DBC_ItemData row shown by this slot.
    /// </summary>
    public class RequestSelectSlotData : RsUILayoutItem.DrawData
    {
        private DBC_ItemData m_ItemData;

        public DBC_ItemData ItemData { get { return m_ItemData; } }

        public RequestSelectSlotData(DBC_ItemData dbcItemData)
        {
            this.m_ItemData = dbcItemData;
        }
    }

    public RsObjectHandler m_ObjectHandler;

    public UISprite m_ItemIconSprite;

    public UISprite m_SkinColorBGLayerA;

    public UISprite m_SkinColorBGLayerB;

    public UILabel m_RequestItemCountLabel;

    /// <summary>
    /// Returns None whether or not the draw data was usable.
    /// </summary>
    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        if (owner.mDrawData != null)
        {
            var data = owner.mDrawData as RequestSelectSlotData;
            if (data != null)
            {
                SetRequestSelectCountInfo(data);

                if (m_ObjectHandler != null)
                {
                    bool bitem;

                    if (m_ItemIconSprite != null)
                    {
                        // Anchors are refreshed before the icon is drawn against this sprite.
                        m_ItemIconSprite.UpdateAnchors();
                        // The clip rect comes from the UIRect on the layout's parent transform. It
                        // is null if that parent has no UIRect.
                        m_ObjectHandler.ClippingRectFirst = owner.mLayout.transform.parent.GetComponent<UIRect>();
                        RsUtil.SetTk2dSprite(m_ObjectHandler, data.ItemData, m_ItemIconSprite, out bitem);
                    }
                }

                if (m_SkinColorBGLayerA != null && m_SkinColorBGLayerB != null)
                {
                    RsUtil.SetIconSkinColorBGLayer(data.ItemData, m_SkinColorBGLayerA, m_SkinColorBGLayerB);
                }
            }
        }

        return eRsLayoutSpawnResult.None;
    }

    public void SetRequestSelectCountInfo(RequestSelectSlotData Data)
    {
        // The count text is produced by the user's data for this item.
        RsUtil.SetLabelText(m_RequestItemCountLabel, RsGlobalUserMgr.Get.MyData.GetItemCountText(Data.ItemData));
        UpdateCountLabelAnchor();
    }

    void UpdateCountLabelAnchor()
    {
        if (m_RequestItemCountLabel != null)
        {
            // GetComponentsInChildren includes the label itself as well as its active child
            // widgets, so all of them are re-anchored after the text changes.
            foreach (var widget in m_RequestItemCountLabel.GetComponentsInChildren<UIWidget>())
            {
                widget.UpdateAnchors();
            }
        }
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        if (m_ObjectHandler != null)
        {
            // Releases the icon object so a reused slot starts without it.
            m_ObjectHandler.DespawnObject();
        }
    }

    /// <summary>
    /// 드로우 아이템 클릭 마우스다운일때 (이미 NGUI에서 TrueUpDrawTrigger버튼과 연동됨)
    /// </summary>
    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null)
        {
            var data = (OwnerDrawData as RequestSelectSlotData);
            if (data != null)
            {
                // The limit check uses the item id from the draw data.
                if (RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount(data.ItemData.ItemId))
                {
                    RsUIMode.WindowRequestReady.ShowRequestReadyWindow(data.ItemData);
                }
                else
                {
                    // Reloads the table row by id to read the limit arrays for the message.
                    var dbcItemData = DBC_ItemData.GetData(data.ItemData.ItemId);
                    if (dbcItemData == null)
                        return;
                    
                    // The limit shown in the message is derived from the level array and the count
                    // array.
                    var itemLimitCount = RsGlobalUserMgr.Get.MyData.GetItemLimitCount(dbcItemData.LimitCntLevelArray, dbcItemData.LimitCntArray);

                    RsString.MsgBox(Ref_MessageBox.Request_Failed_Possession_Limit, null, itemLimitCount);
                }
            }
        }
    }
}
