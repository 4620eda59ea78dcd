/*
 * Previews one item from game data: a placed object or product as a sprite, a floor or ceiling
 * skin on a floor or wall sprite, or a clothing item on a character built from the player's data.
 * ShowPreviewWindow stores the item, turns off the floor and wall objects, picks the sub-state
 * from the item type and opens the window. SettingPreviewWindow reads that stored item to build
 * the preview, so it returns without doing anything until ShowPreviewWindow has stored one. The
 * rotation handlers turn the shown character by changing its left and front direction flags.
 */
using UnityEngine;

public class RsUIWindowItemPreview : RsUIWindow
{
    public RsUISubState SubStatePreview;
    public RsObjectHandler m_ObjectHandler;

    public RsObjectHandler m_CharacterObjectHandler;

    public UISprite m_ItemIconSprite;

    public UILabel m_ItemNameLabel;

    public GameObject m_FloorObject;

    public GameObject m_WallObject;

    public RsTk2dFieldSprite m_FloorSprite;
    public RsTk2dFieldSprite m_WallSprite;

    RsObjectChar m_Character;

    /// <summary>
    /// Looks up the character under the character handler on first use and caches it. While none is
    /// found it returns null and searches again on the next access.
    /// </summary>
    RsObjectChar Character
    {
        get
        {
            if (m_Character == null
                && m_CharacterObjectHandler != null)
            {
                m_Character = m_CharacterObjectHandler.GetComponentInChildren<RsObjectChar>();
            }
            return m_Character;
        }

        set
        {
            m_Character = value;
        }
    }

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();
    }

    protected override void OnShowActionFinish()
    {
        base.OnShowActionFinish();
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();
    }

    /// <summary>
    /// Builds the preview for the item stored by ShowPreviewWindow. Any object already in the
    /// object handler is despawned before the new item is shown. Item and place types that match no
    /// branch get only the name label.
    /// </summary>
    public void SettingPreviewWindow()
    {
        if (dbcItemData == null) return;

        if (m_ObjectHandler != null)
        {
            m_ObjectHandler.DespawnObject(false);
        }

        RsUtil.SetLabelText(m_ItemNameLabel, dbcItemData.Name);

        if (dbcItemData.ItemType == ZenteDex.GameData.Ref_ItemType.PLACEITEM
            && dbcItemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.ITEMTYPE)
        {
            SetSprite(dbcItemData);
        }
        else if (dbcItemData.ItemType == ZenteDex.GameData.Ref_ItemType.PLACEITEM
            && dbcItemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.SKINTYPE)
        {
            // A skin turns on only its matching object, floor or wall, and picks that sprite by
            // the item's resource id. Any other skin type shows neither, because ShowPreviewWindow
            // turned both off.
            if (dbcItemData.PlaceSkinType == ZenteDex.GameData.Type_ItemPlaceSkinType.FLOORSKIN)
            {
                RsUtil.SetActive(m_FloorObject, true);

                if (m_FloorSprite != null)
                {
                    m_FloorSprite.spriteId = m_FloorSprite.GetSpriteIdByName(dbcItemData.ResId);
                }
            }
            else if (dbcItemData.PlaceSkinType == ZenteDex.GameData.Type_ItemPlaceSkinType.CEILINGSKIN)
            {
                RsUtil.SetActive(m_WallObject, true);

                if (m_WallSprite != null)
                {
                    m_WallSprite.spriteId = m_WallSprite.GetSpriteIdByName(dbcItemData.ResId);
                }
            }
        }
        else if (dbcItemData.ItemType == ZenteDex.GameData.Ref_ItemType.PLACEITEM
            && dbcItemData.PlaceType == ZenteDex.GameData.Type_ItemPlaceType.PRODUCETYPE)
        {
            SetSprite(dbcItemData);
        }
        else if (dbcItemData.ItemType == ZenteDex.GameData.Ref_ItemType.CLOTHITEM)
        {
            // The preview data is built from the player's character and this item id. The
            // character handler then builds the character from it and starts the "stand01"
            // animation.
            ZenteDex.GameContext.CDPreviewChar charaInfo = new ZenteDex.GameContext.CDPreviewChar();
            charaInfo.SetPreveiwItem(RsGlobalUserMgr.Get.MyData.Char, dbcItemData.ItemId);

            if (m_CharacterObjectHandler != null)
            {
                m_CharacterObjectHandler.InitCustomObject(charaInfo);
                m_CharacterObjectHandler.SettingStartAnimInfo("stand01", string.Empty, RsSkelAnimControl.ePlayType.AutoSetting);
            }
        }
    }

    ZenteDex.GameData.DBC_ItemData dbcItemData;
    public void ShowPreviewWindow(ZenteDex.GameData.DBC_ItemData dbcItemData)
    {
        // Both objects are turned off on every show, so at most the one that SettingPreviewWindow
        // turns on for a skin item is visible.
        RsUtil.SetActive(m_FloorObject, false);
        RsUtil.SetActive(m_WallObject, false);

        this.dbcItemData = dbcItemData;

        // Only place and clothing items change the sub-state; any other item type keeps the
        // previous one.
        if (dbcItemData.ItemType == ZenteDex.GameData.Ref_ItemType.PLACEITEM)
        {
            SubStatePreview.SetState(eRsUISubState.Inventory_Object_preview);
        }
        else if (dbcItemData.ItemType == ZenteDex.GameData.Ref_ItemType.CLOTHITEM)
        {
            SubStatePreview.SetState(eRsUISubState.Inventory_Avatar_preview);
        }

        ShowWindow();
    }

    /// <summary>
    /// Shows the item through the object handler, clipped by the window's base panel, after the
    /// icon's anchors are updated. SetTk2dSprite reports through its out flag whether it used the
    /// icon sprite, and the icon is shown only then. If the handler or the icon sprite is missing,
    /// nothing changes.
    /// </summary>
    void SetSprite(ZenteDex.GameData.DBC_ItemData dbcItemData)
    {
        if (m_ObjectHandler != null)
        {
            bool isUsePreveiwSprite = false;
            if (m_ItemIconSprite != null)
            {
                m_ItemIconSprite.UpdateAnchors();

                m_ObjectHandler.ClippingRectFirst = basePanel;
                RsUtil.SetTk2dSprite(m_ObjectHandler, dbcItemData, m_ItemIconSprite, out isUsePreveiwSprite);
                RsUtil.SetActive(m_ItemIconSprite, isUsePreveiwSprite);
            }
        }
    }

    /// <summary>
    /// Direction is the pair IsDirLeft and IsDirFront, and each click changes one flag. The cycle
    /// is left-front, left-back, right-back, right-front, then left-front again, where right means
    /// IsDirLeft is false.
    /// </summary>
    public void OnClickCharRotCW()
    {
        if (Character != null)
        {
            if (Character.SkelAnimControl.IsDirLeft)
            {
                if (Character.SkelAnimControl.IsDirFront)
                {
                    Character.SkelAnimControl.IsDirFront = false;
                }
                else
                {
                    Character.SkelAnimControl.IsDirLeft = false;
                }
            }
            else
            {
                if (!Character.SkelAnimControl.IsDirLeft)
                {
                    if (Character.SkelAnimControl.IsDirFront)
                    {
                        Character.SkelAnimControl.IsDirLeft = true;
                    }
                    else
                    {
                        Character.SkelAnimControl.IsDirFront = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Walks the four states of OnClickCharRotCW in reverse: left-front, right-front, right-back,
    /// left-back, then left-front again.
    /// </summary>
    public void OnClickCharRotCCW()
    {
        if (Character != null)
        {
            if (Character.SkelAnimControl.IsDirLeft)
            {
                if (Character.SkelAnimControl.IsDirFront)
                {
                    Character.SkelAnimControl.IsDirLeft = false;
                }
                else
                {
                    Character.SkelAnimControl.IsDirFront = true;
                }
            }
            else
            {
                if (!Character.SkelAnimControl.IsDirLeft)
                {
                    if (Character.SkelAnimControl.IsDirFront)
                    {
                        Character.SkelAnimControl.IsDirFront = false;
                    }
                    else
                    {
                        Character.SkelAnimControl.IsDirLeft = true;
                    }
                }
            }
        }
    }
}
