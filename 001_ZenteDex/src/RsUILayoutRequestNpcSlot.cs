/*
 * Fills one NPC request slot. SetRequestSlot reads the request state, switches between the wait
 * widget and the info widget, and in any state other than Wait fills the count info, the reward
 * row and an animated NPC character. Rewards come from the three reward columns of the
 * DBC_RequestData row, and SetRewardValue passes each one to the static SetRewardByType.
 * SetRewardByType uses no instance state and places each reward at a fixed widget index given by
 * eNpcRewardValueKind. An item reward takes the first Item widget that is not yet active, so the
 * reward widgets must be hidden before the three calls. A click opens the request info window, or
 * calls _Pass_WaitTime_Request while the slot is waiting.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

/// <summary>
/// Npc 의뢰슬롯
/// </summary>
public class RsUILayoutRequestNpcSlot : RsUILayoutRequestBaseSlot
{
    /// <summary>
    /// Each value is an index into m_NpcRewardWidgets and m_NpcRewardLabels, from Exp = 0 to Item3
    /// = 7, in the order listed on m_NpcRewardLabels. None (-1) means the reward type was not
    /// matched.
    /// </summary>
    public enum eNpcRewardValueKind
    {
        None = -1,
        Exp = 0,
        Gold,
        Heart,
        Cash,
        NpcGF,
        Item1,
        Item2,
        Item3,

        Max
    }

    /// <summary>
    /// Item1..Item3 use the same numbers as the value kinds (5, 6, 7), so a loop index can be cast
    /// to either enum. The private getters then map them to array positions 0..2.
    /// </summary>
    public enum eNpcRewardItemKind
    {
        None = 0,
        Item1 = (int)eNpcRewardValueKind.Item1,
        Item2,
        Item3,

        Max = 99
    }

    /// <summary>
    /// Pairs the request item with its DBC_RequestData row. RequestData may be null, and
    /// SetNpcCharacter checks for that.
    /// </summary>
    public class RequestNpcSlotData : RequestSlotData
    {
        private DBC_RequestData m_RequestData;
        public DBC_RequestData RequestData { get { return m_RequestData; } }

        public RequestNpcSlotData(CDRequestItem cdRequestItem, DBC_RequestData dbcRequestData)
        {
            this.cdRequestItem = cdRequestItem;
            this.m_RequestData = dbcRequestData;
        }
    }

    /// <summary>
    /// Copied from the request item on each SetRequestSlot call and kept on the slot.
    /// </summary>
    [HideInInspector]
    public eOtherRequestState otherState;

    public RsObjectHandler m_CharacterObjectHandler;

    public UIWidget m_WaitWidget;

    public UIWidget m_RequestInfoWidget;

    public RsUIChildWidgetAlign m_RewardAlign;

    /// <summary>
    /// Indexed by eNpcRewardValueKind. Whether the Item1..Item3 entries are active is also the
    /// record of which item slots are already taken.
    /// </summary>
    public UIWidget[] m_NpcRewardWidgets;

    /// <summary>
    /// [0]Exp [1]Gold [2]Heart [3]Cash [4]Gf [5]Item1 [6]Item2 [7]Item3
    /// </summary>
    public UILabel[] m_NpcRewardLabels;

    /// <summary>
    /// Positions 0..2 hold Item1..Item3. The getters return null for every kind if this array, or
    /// any of the three sprite arrays below, has fewer than 3 entries.
    /// </summary>
    public RsObjectHandler[] m_RewardItemObjectHandler;

    public UISprite[] m_RewardItemSprite;

    public UISprite[] m_RewardItemSkinColorBGLayerA;

    public UISprite[] m_RewardItemSkinColorBGLayerB;

    /// <summary>
    /// Npc 의뢰슬롯 설정
    /// </summary>
    public override void SetRequestSlot(RequestSlotData Data)
    {
        // Wait shows only the wait widget and Normal shows only the info widget. Any other state
        // shows neither, but it still fills the counts and rewards below.
        otherState = Data.cdRequestItem.RequestState;

        RsUtil.SetActive(m_WaitWidget, otherState == eOtherRequestState.Wait);
        RsUtil.SetActive(m_RequestInfoWidget, otherState == eOtherRequestState.Normal);
        
        if (otherState != eOtherRequestState.Wait)
        {
            // Runs before the type check, so count info is filled even when Data is not
            // RequestNpcSlotData.
            base.SetRequestCountInfo(Data);

            var npcData = Data as RequestNpcSlotData;
            if (npcData == null)
            {
                RsDebug.LogError("RsUILayoutRequestNpcSlot.SetRewardValue RequestNpcSlotData is Null!");
                return;
            }

            SetRewardValue(npcData);

            SetNpcCharacter(m_CharacterObjectHandler, npcData, ParentRect);
        }
    }


    public override void OnDespawnedDrawItem()
    {
        // Reward item objects are despawned together with the slot, so a reused slot does not keep
        // the icons it showed before.
        base.OnDespawnedDrawItem();

        if (m_RewardItemObjectHandler != null)
        {
            foreach (RsObjectHandler itemObjHandler in m_RewardItemObjectHandler)
            {
                itemObjHandler.DespawnObject();
            }
        }
    }

    /// <summary>
    /// Chooses a random animation index from 0 to the array length. The Length &gt; animIndex check
    /// keeps the index in range whatever the generator returns. An empty AnimNameArray fails that
    /// check for any non-negative index, so no animation is set.
    /// </summary>
    static public void SetNpcCharacter(RsObjectHandler CharacterObjectHandler, RequestNpcSlotData NpcData, UIRect ParentRect = null)
    {
        if (CharacterObjectHandler != null && NpcData.RequestData != null)
        {
            int animIndex = RsNetRandom.CreateRandomNumber(0, NpcData.RequestData.AnimNameArray.Length);
            if (NpcData.RequestData.AnimNameArray.Length > animIndex)
            {
                string strAnimName = NpcData.RequestData.AnimNameArray[animIndex];
                if (ParentRect != null)
                {
                    // The clipping rect is set before the animation is applied, so the character
                    // is clipped to the parent rect.
                    CharacterObjectHandler.ClippingRectFirst = ParentRect;
                }
                RsUtil.SetCharacterAnim(CharacterObjectHandler, eRsCharKind.Npc, NpcData.RequestData.NpcId, strAnimName);
            }
        }
    }

    /// <summary>
    /// Npc 의뢰 보상 설정
    /// </summary>

    public override void SetRewardValue(RequestSlotData Data)
    {
        var npcData = Data as RequestNpcSlotData;
        if (npcData == null)
        {
            RsDebug.LogError("RsUILayoutRequestNpcSlot.SetRewardValue RequestNpcSlotData is Null!");
            return;
        }

        // 보상 visible모두 끄기
        foreach (var obj in m_NpcRewardWidgets)
        {
            // Must run before the three SetRewardByType calls. Item rewards pick the first
            // inactive Item widget, so a widget left active from an earlier fill would push items
            // into later slots or leave none free.
            RsUtil.SetActive(obj, false);
        }

        // 1
        SetRewardByType(npcData.RequestData.RewType1, npcData.RequestData.RewStatusValue1, npcData.RequestData.RewItemId1,
            npcData.RequestData.RewItemCnt1, npcData.RequestData.RewGfValue1,
            m_NpcRewardWidgets, m_NpcRewardLabels, m_RewardItemObjectHandler, m_RewardItemSprite,
            m_RewardItemSkinColorBGLayerA, m_RewardItemSkinColorBGLayerB,
            ParentRect);

        // 2
        SetRewardByType(npcData.RequestData.RewType2, npcData.RequestData.RewStatusValue2, npcData.RequestData.RewItemId2,
            npcData.RequestData.RewItemCnt2, npcData.RequestData.RewGfValue2,
            m_NpcRewardWidgets, m_NpcRewardLabels, m_RewardItemObjectHandler, m_RewardItemSprite,
            m_RewardItemSkinColorBGLayerA, m_RewardItemSkinColorBGLayerB,
            ParentRect);

        // 3
        SetRewardByType(npcData.RequestData.RewType3, npcData.RequestData.RewStatusValue3, npcData.RequestData.RewItemId3,
            npcData.RequestData.RewItemCnt3, npcData.RequestData.RewGfValue3,
            m_NpcRewardWidgets, m_NpcRewardLabels, m_RewardItemObjectHandler, m_RewardItemSprite,
            m_RewardItemSkinColorBGLayerA, m_RewardItemSkinColorBGLayerB,
            ParentRect);


        // Only after all three rewards are placed is it known which widgets are visible. Their
        // anchors are then refreshed and the row is realigned.
        foreach (var obj in m_NpcRewardWidgets)
        {
            if (RsUtil.GetActive(obj))
            {
                obj.UpdateAnchors();
            }
        }
        
        if (m_RewardAlign != null)
        {
            m_RewardAlign.ReAlign();
        }
    }

    /// <summary>
    /// Turns one reward column into a widget index and a text. Exp, gold, heart and cash use "#,0"
    /// grouping, so 12345 becomes "12,345". Good feeling becomes "+5" for a value of 5. Any other
    /// type, including NONE, leaves the kind at None and reaches the final error branch.
    /// </summary>
    public static void SetRewardByType(Ref_RewardType rewardType, int StatusValue, int ItemId, int ItemCount, int GfNpcValue,
        UIWidget[] NpcRewardWidgets, UILabel[] NpcRewardLabels, RsObjectHandler[] RewardItemObjectHandler, UISprite[] RewardItemSprite,
        UISprite[] RewardItemSkinColorBGLayerA, UISprite[] RewardItemSkinColorBGLayerB, UIRect ParentRect = null)
    {
        string rewardValue = string.Empty;
        eNpcRewardValueKind rewardValueKind = eNpcRewardValueKind.None;
        eNpcRewardItemKind rewardItemKind = eNpcRewardItemKind.None;

        switch (rewardType)
        {
            case Ref_RewardType.EXP:
                rewardValue = string.Format("{0:#,0}", StatusValue);
                rewardValueKind = eNpcRewardValueKind.Exp;
                break;
            case Ref_RewardType.GOLD:
                rewardValue = string.Format("{0:#,0}", StatusValue);
                rewardValueKind = eNpcRewardValueKind.Gold;
                break;
            case Ref_RewardType.HEART:
                rewardValue = string.Format("{0:#,0}", StatusValue);
                rewardValueKind = eNpcRewardValueKind.Heart;
                break;
            case Ref_RewardType.CASH:
                rewardValue = string.Format("{0:#,0}", StatusValue);
                rewardValueKind = eNpcRewardValueKind.Cash;
                break;
            case Ref_RewardType.GOODFEELING:
                rewardValue = string.Format("+{0}", GfNpcValue);
                rewardValueKind = eNpcRewardValueKind.NpcGF;
                break;
            case Ref_RewardType.ITEM:
                {
                    // For an item, the label shows the item count rather than StatusValue.
                    rewardValue = string.Format("{0:#,0}", ItemCount);
                    var itemEnumStart = (int)eNpcRewardValueKind.Item1;
                    var itemEnumEnd = (int)eNpcRewardValueKind.Item3;
                    // Scans indices 5..7 and takes the first widget that is inactive. Three item
                    // rewards in one request fill Item1, Item2 and Item3 in call order. If all
                    // three are active, the kind stays None.
                    for (int i = itemEnumStart; i <= itemEnumEnd; ++i)
                    {
                        if (NpcRewardWidgets.Length > i && !RsUtil.GetActive(NpcRewardWidgets[(int)i]))
                        {
                            rewardValueKind = (eNpcRewardValueKind)i;
                            rewardItemKind = (eNpcRewardItemKind)i;
                            break;
                        }
                    }
                }
                break;
        }

        // Both the label array and the widget array must be long enough for the chosen index
        // before either is read.
        if (rewardValueKind != eNpcRewardValueKind.None && (NpcRewardLabels.Length > (int)rewardValueKind) && (NpcRewardWidgets.Length > (int)rewardValueKind))
        {
            if (null == NpcRewardLabels[(int)rewardValueKind] || null == NpcRewardWidgets[(int)rewardValueKind])
            {
                RsDebug.LogError(eRsDebug.UI, "RsUILayoutRequestNpcSlot widget SetRewardByType[{0}] is Null!", rewardValueKind);
                return;
            }


            // Activating the widget marks an item slot as used, so later calls in the same fill
            // skip it.
            RsUtil.SetActive(NpcRewardWidgets[(int)rewardValueKind], true);

            RsUtil.SetLabelText(NpcRewardLabels[(int)rewardValueKind], rewardValue);

            // 아이템일 경우 아이템 sprite 설정
            if (rewardType == Ref_RewardType.ITEM)
            {
                // rewardItemKind is set only by the item scan. It is not None here, because a None
                // value kind has already gone to the else branch.
                var rewardItemObjectHandler = GetRewardItemObjectHandler(rewardItemKind, RewardItemObjectHandler);
                if (rewardItemObjectHandler != null)
                {
                    bool bitem;
                    var ItemData = DBC_ItemData.GetData(ItemId);
                    // With no item table row, the method returns with the widget already shown and
                    // its count set, and no icon is drawn.
                    if (ItemData == null)
                        return;
                        
                    var rewardItemSprite = GetRewardItemSprite(rewardItemKind, RewardItemSprite);
                    if (rewardItemSprite != null)
                    {
                        // Clips the item icon to the parent rect before it is drawn, as
                        // SetNpcCharacter does for the character.
                        if (ParentRect != null)
                        {
                            rewardItemObjectHandler.ClippingRectFirst = ParentRect;
                        }

                        RsUtil.SetTk2dSprite(rewardItemObjectHandler, ItemData, rewardItemSprite, out bitem);
                    }
                    else
                    {
                        RsDebug.LogError(eRsDebug.UI, "RsUILayoutRequestNpcSlot GetRewardItemSprite({0}) is Null!", rewardItemKind);
                        return;
                    }

                    // Runs only after the icon is drawn. Does nothing unless both background
                    // layers exist for this kind.
                    SetRewardItemSkinColorBGLayer(rewardItemKind, ItemData, RewardItemSkinColorBGLayerA, RewardItemSkinColorBGLayerB);
                }
                else
                {
                    RsDebug.LogError(eRsDebug.UI, "RsUILayoutRequestNpcSlot GetRewardItemObjectHandler({0}) is Null!", rewardItemKind);
                    return;
                }
            }
        }
        else
        {
            RsDebug.LogError(eRsDebug.UI, "RsUILayoutRequestNpcSlot widget SetRewardByType[{0}] is Null!", rewardValueKind);
            return;
        }
    }

    /// <summary>
    /// Returns the handler at position 0, 1 or 2 for Item1, Item2 or Item3. Returns null for None
    /// or Max, or when the array has fewer than 3 entries.
    /// </summary>
    static private RsObjectHandler GetRewardItemObjectHandler(eNpcRewardItemKind itemKind, RsObjectHandler[] RewardItemObjectHandler)
    {
        if (RewardItemObjectHandler.Length < 3)
            return null;

        switch (itemKind)
        {
            case eNpcRewardItemKind.Item1: return RewardItemObjectHandler[0];
            case eNpcRewardItemKind.Item2: return RewardItemObjectHandler[1];
            case eNpcRewardItemKind.Item3: return RewardItemObjectHandler[2];
            default: break;
        }

        return null;
    }

    /// <summary>
    /// Same mapping as GetRewardItemObjectHandler, applied to the icon sprites.
    /// </summary>
    static private UISprite GetRewardItemSprite(eNpcRewardItemKind itemKind, UISprite[] RewardItemSprite)
    {
        if (RewardItemSprite.Length < 3)
            return null;

        switch (itemKind)
        {
            case eNpcRewardItemKind.Item1: return RewardItemSprite[0];
            case eNpcRewardItemKind.Item2: return RewardItemSprite[1];
            case eNpcRewardItemKind.Item3: return RewardItemSprite[2];
            default: break;
        }

        return null;
    }

    /// <summary>
    /// Same mapping, applied to background layer A.
    /// </summary>
    static private UISprite GetRewardItemSkinColorBGLayerA(eNpcRewardItemKind itemKind, UISprite[] RewardItemSkinColorBGLayerA)
    {
        if (RewardItemSkinColorBGLayerA.Length < 3)
            return null;

        switch (itemKind)
        {
            case eNpcRewardItemKind.Item1: return RewardItemSkinColorBGLayerA[0];
            case eNpcRewardItemKind.Item2: return RewardItemSkinColorBGLayerA[1];
            case eNpcRewardItemKind.Item3: return RewardItemSkinColorBGLayerA[2];
            default: break;
        }

        return null;
    }

    /// <summary>
    /// Same mapping, applied to background layer B.
    /// </summary>
    static private UISprite GetRewardItemSkinColorBGLayerB(eNpcRewardItemKind itemKind, UISprite[] RewardItemSkinColorBGLayerB)
    {
        if (RewardItemSkinColorBGLayerB.Length < 3)
            return null;

        switch (itemKind)
        {
            case eNpcRewardItemKind.Item1: return RewardItemSkinColorBGLayerB[0];
            case eNpcRewardItemKind.Item2: return RewardItemSkinColorBGLayerB[1];
            case eNpcRewardItemKind.Item3: return RewardItemSkinColorBGLayerB[2];
            default: break;
        }

        return null;
    }

    /// <summary>
    /// Both layers are looked up for the same item kind. If either is missing, the background is
    /// left unchanged.
    /// </summary>
    static private void SetRewardItemSkinColorBGLayer(eNpcRewardItemKind itemKind, DBC_ItemData ItemData, UISprite[] RewardItemSkinColorBGLayerA, UISprite[] RewardItemSkinColorBGLayerB)
    {
        var skinColorBGLayerA = GetRewardItemSkinColorBGLayerA(itemKind, RewardItemSkinColorBGLayerA);
        var skinColorBGLayerB = GetRewardItemSkinColorBGLayerB(itemKind, RewardItemSkinColorBGLayerB);
        if (skinColorBGLayerA != null && skinColorBGLayerB != null)
        {
            RsUtil.SetIconSkinColorBGLayer(ItemData, skinColorBGLayerA, skinColorBGLayerB);
        }
    }

    /// <summary>
    /// Npc 의뢰슬롯 클릭
    /// </summary>
    public override void OnClickRequestSlot(RequestSlotData Data)
    {
        // Any state other than Wait opens the info window with the NPC data. A waiting slot calls
        // the wait-time pass instead.
        if (Data.cdRequestItem.RequestState != eOtherRequestState.Wait)
        {
            var npcdata = Data as RequestNpcSlotData;
            if (npcdata == null)
            {
                RsDebug.LogError("RsUILayoutRequestNpcSlot.OnClickRequestSlot RequestNpcSlotData is Null!");
                return;
            }

            RsUIMode.WindowRequestInfo.SetRequestInfoByNpc(npcdata);
        }
        else
        {
            _Pass_WaitTime_Request();
        }
    }
}
