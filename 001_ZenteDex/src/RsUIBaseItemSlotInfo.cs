/*
 * Renders one item slot: background, icon, count, skin-color layers, body-type alarm, name,
 * description, and food or deco info. The overloads that take an item id or a unique inventory
 * item resolve to DBC_ItemData and call the main SetItemSlot. EmptySlot and OnlyIconShow switch
 * visual states. SetSpriteSize scales the background by grid cells from its first measured size.
 * The indicator methods pass the background sprite to RsUIPanelIndicatorMgr.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUIBaseItemSlotInfo : MonoBehaviour
{
    public UISprite     m_ItemBGSprite = null;
    public UISprite     m_ItemIconSprite = null;
    public UILabel      m_ItemCountLabel = null;
    public UILabel		m_ItemGradeLabel = null;
    public UISprite     m_ItemCountBGSprite = null;
    public UISprite		m_ItemGradeBGSprite = null;
    public UISprite 	m_ItemOutlineBGSprite = null;
    public UISprite 	m_SkinColorBGLayerA = null;
    public UISprite 	m_SkinColorBGLayerB = null;
    public GameObject 	m_Itemalarm = null;
    public GameObject   m_ItemEmptyBG = null;
    public GameObject   m_BadgeEquip = null;
    public UILabel      m_ItemNameLabel = null;
    public UILabel      m_ItemDescLabel = null;
    public UIWidget     m_FoodInfoWidget = null;
    public RsUIChildWidgetAlign m_DecoAlignWidget = null;
    public UILabel      m_FoodCountLabel = null;
    public UILabel      m_DecoLabel = null;

    /// <summary>
    /// Background size captured on the first SetSpriteSize call; zero means it has not been
    /// captured yet.
    /// </summary>
    Vector2 m_OrignSize = Vector2.zero;

    public void SetSpriteSize(int wCount, int hCount)
    {
        if (null == m_ItemBGSprite)
        {
            return;
        }

        // Captured once so later calls scale from the original size, not from the previous result:
        // a 100x100 original gives 200x300 for 2x3, and a later 1x1 call gives 100x100 again.
        if (m_OrignSize == Vector2.zero)
        {
            m_OrignSize = new Vector2(m_ItemBGSprite.width, m_ItemBGSprite.height);
        }

        m_ItemBGSprite.width = (int)m_OrignSize.x * wCount;
        m_ItemBGSprite.height = (int)m_OrignSize.y * hCount;
    }

    public void SetItemSlot(int Item_ID, int Item_Count = 1)
    {
        DBC_ItemData dbcItemData = DBC_ItemData.GetData(Item_ID, true);

        if (null == dbcItemData)
        {
            RsDebug.LogError("RsUIBaseItemSlotInfo.SetItemSlot() Item_ID : {0}, DBC_itemData is Null!", Item_ID);
            return;
        }

        SetItemSlot(dbcItemData, Item_Count);
    }

    public void SetItemSlot(CDInventoryUniqItem UniqItem, int Item_Count = 1)
    {
        // Passes the unique item's own skin color ids, which the other overloads leave at 0.
        SetItemSlot(UniqItem.ItemData, Item_Count, UniqItem.SkinColorIdA, UniqItem.SkinColorIdB);
    }

    public void SetItemSlot(DBC_ItemData dbcItemData, int Item_Count = 1, int SkinColorIdA = 0, int SkinColorIdB = 0)
    {
        if (null == dbcItemData)
        {
            RsDebug.LogError("RsUIBaseItemSlotInfo.SetItemSlot() DBC_itemData is Null!");
            return;
        }

        // Item Slot BG 표시.
        RsUtil.SetActive(m_ItemBGSprite, true);
        RsUtil.SetActive(m_ItemGradeBGSprite, true);

        //Plate Type 아이템일 경우 Icon ID가 보드용 Icon으로 기록되어 있음
        if ( dbcItemData.ItemType == Ref_ItemType.PLACEITEM )
        {
            // Place items of type NONE or PRODUCETYPE show no icon. Other place types and all
            // non-place items load the icon named by IconId from the item's atlas type, falling
            // back to the dummy icon.
            if (dbcItemData.PlaceType == Type_ItemPlaceType.NONE || dbcItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
            {
                if(null != m_ItemIconSprite)
                {
                    RsUtil.SetActive(m_ItemIconSprite, false);
                }
            }
            else
            {
                RsUtil.SetActive(m_ItemIconSprite, true);
                //atlasType
                RsUIAtlasManager.Get.SetSpriteInfo(m_ItemIconSprite, dbcItemData.AtlasType, dbcItemData.IconId.ToString());
            }
        }
        else
        {
            RsUtil.SetActive(m_ItemIconSprite, true);
            RsUIAtlasManager.Get.SetSpriteInfo(m_ItemIconSprite, dbcItemData.AtlasType, dbcItemData.IconId.ToString());
        }

        if (m_ItemCountLabel != null)
        {
            // The count label is visible only above 1, but its text is always updated, e.g. 1
            // hides it and 5 shows "5".
            RsUtil.SetActive(m_ItemCountLabel, (Item_Count > 1));
            m_ItemCountLabel.text = Item_Count.ToString();
        }

        if (m_ItemCountBGSprite != null)
        {   // 개수 스프라이트에 대한 포지션 갱신
            // Re-anchors the count background after the count label changes.
            m_ItemCountBGSprite.UpdateAnchors();
        }

        RsUtil.SetIconSkinColorBGLayer(dbcItemData, m_SkinColorBGLayerA, m_SkinColorBGLayerB, SkinColorIdA, SkinColorIdB);

        if (null != m_Itemalarm )
        {
            bool find = false;
            // The alarm shows when none of the required body types equals the current character's
            // Char_ID, including when the array is empty; a match hides it.
            foreach (var bodytype in dbcItemData.ReqBodyTypeArray)
            {
                if((int)bodytype == RsGlobalUserMgr.Get.MyData.Char.Char_ID)
                {
                    find = true;
                    break;
                }
            }
            m_Itemalarm.SetActive(!find);
        }

        RsUtil.SetLabelText(m_ItemNameLabel, dbcItemData.Name);
        RsUtil.SetLabelText(m_ItemDescLabel, RsString.GetWithFormat(dbcItemData.Desc));

        SetGetItemInfo(dbcItemData);

        // The empty-slot background is hidden once item data is applied.
        RsUtil.SetActive(m_ItemEmptyBG, false);
    }

    // 식량획득 / 가구 포텐셜 정보
    public void SetGetItemInfo(DBC_ItemData dbcItemData)
    {
        // Both widgets are hidden first so that at most one of them ends up visible.
        RsUtil.SetActive(m_FoodInfoWidget, false);
        RsUtil.SetActive(m_DecoAlignWidget, false);

        if (dbcItemData == null)
            return;

        // Food takes precedence: a positive EatableCnt shows food info, and deco info appears only
        // when EatableCnt is not positive and DecoPoint is nonzero.
        if (dbcItemData.EatableCnt > 0)
        {   // 식량획득
            RsUtil.SetActive(m_FoodInfoWidget, true);
            RsUtil.SetLabelText(m_FoodCountLabel, string.Format("{0}", dbcItemData.EatableCnt));
        }
        else if (dbcItemData.DecoPoint != 0)
        {   // 가구 포텐셜
            RsUtil.SetActive(m_DecoAlignWidget, true);

            bool result = false;
            Color color;
            var temp = dbcItemData.DecoPoint;
            string colorhtml = string.Empty;
            // DecoPoint is nonzero here, so this branch means positive. For a negative point, the
            // color depends on whether GetCalculateDecoPoint for this item is non-negative.
            if (temp >= 0)
            {
                colorhtml = RsNetConstants.SHOP_DECO_COLOR_BUY_POSSIBLE_PLUS;
            }
            else
            {	// 가구 설정 포텐셜
                if (RsGlobalUserMgr.Get.MyData.GetCalculateDecoPoint(dbcItemData.ItemId) >= 0)				// 설정한 포텐셜이 음수냐?
                {	// 아니면 파란색
                    colorhtml = RsNetConstants.SHOP_DECO_COLOR_BUY_POSSIBLE_MINUS;
                }
                else
                {	// 설정한 포텐셜이 있지만 음수면 회색
                    colorhtml = RsNetConstants.SHOP_COLOR_BUY_IMPOSSIBLE;
                }
            }

            // If the color string fails to parse, the label keeps its current color.
            result = ColorUtility.TryParseHtmlString(colorhtml, out color);

            // Positive points get a plus sign, e.g. 5 shows "+5", while -3 shows "-3".
            RsUtil.SetLabelText(m_DecoLabel, temp > 0 ? string.Format("+{0}", temp) : temp.ToString());

            if (result)
            {
                RsUtil.SetWidgetColor(m_DecoLabel, color);
            }

            if (m_DecoAlignWidget != null)
            {
                // Realigns after the label text changes its width.
                m_DecoAlignWidget.ReAlign();
            }
        }
    }
    	
    public void UpdateAnchors()
    {
        if (m_ItemCountBGSprite != null)
        {
            m_ItemCountBGSprite.UpdateAnchors();
        }
    }

    public void EmptySlot()
    {
        RsUtil.SetActive(m_ItemBGSprite, false);
        RsUtil.SetActive(m_ItemGradeLabel, false);
        RsUtil.SetActive(m_ItemCountLabel, false);
        RsUtil.SetActive(m_ItemIconSprite, false);
        RsUtil.SetActive(m_ItemGradeBGSprite, false);
		RsUtil.SetActive(m_SkinColorBGLayerA, false);
		RsUtil.SetActive(m_SkinColorBGLayerB, false);
        RsUtil.SetActive(m_ItemEmptyBG, true);
    }

    /// <summary>
    /// 활성 Weight에 대한 처리. (currItemBtn이 Enable false인 경우에 처리.)
    /// </summary>
    public void OnlyIconShow()
    {
        // Hides the background by disabling the sprite component, not its GameObject.
        m_ItemBGSprite.enabled = false;
        RsUtil.SetActive(m_ItemGradeLabel, false);
        RsUtil.SetActive(m_ItemCountLabel, false);
        RsUtil.SetActive(m_ItemIconSprite, true);
        RsUtil.SetActive(m_ItemGradeBGSprite, false);
        m_ItemEmptyBG.SetActive(false);
    }

    public void SpawnIndicator(eRsIndicatorOption option)
    {
        if (RsUIPanelIndicatorMgr.Get != null)
        {
            // The indicator is attached to the background sprite.
            RsUIPanelIndicatorMgr.Get.SpawnIndicator(m_ItemBGSprite, option);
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
