/*
 * Works out what a server reward response added to the player, so the result panel can animate the
 * gains. Each SetReward overload clears the previous result and takes currency gains as the
 * response amount minus the local profile amount. It collects item gains from added stacks, or
 * from updated stacks that grew. These gains only come out positive while RsGlobalUserMgr's
 * profile and inventory still hold the values from before the response. Play then hands each
 * positive gain to RsUIPanelResultObjMgr, one entry per currency and per item.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;


public class RsDisplayResultInfo
{
    /// <summary>
    /// Gains from the current reward, computed as the server value minus the local profile value;
    /// zero or negative gains are neither flagged on the HUD nor played.
    /// </summary>
    private long m_Gold = 0;
    private int m_Cash_Free = 0;
    private int m_Cash_Pay = 0;
    private int m_Heart = 0;

    /// <summary>
    /// Balances after the reward, passed to the panel next to each gain; Clear does not reset them,
    /// and SetMoney overwrites them whenever its source is non-null.
    /// </summary>
    private long m_TotalGold = 0;
    private int m_TotalCash_Free = 0;
    private int m_TotalCash_Pay = 0;
    private int m_TotalHeart = 0;

    /// <summary>
    /// Item ID mapped to the count gained in the current reward.
    /// </summary>
    private Dictionary<int,int> m_ItemDic = new Dictionary<int,int>();

    public void Clear()
    {
        m_Gold = 0;
        m_Cash_Free = 0;
        m_Cash_Pay = 0;
        m_Heart = 0;
        m_ItemDic.Clear();
    }

    /// <summary>
    /// Example: the server reports 1500 gold and the local profile holds 1200, so m_TotalGold is
    /// 1500 and m_Gold is 300.
    /// </summary>
    private void SetMoney( UserMoney money )
    {
        if (null != money)
        {
            m_TotalGold = money.gold;
            m_TotalHeart = money.heart;
            m_TotalCash_Free = money.cashFree;
            m_TotalCash_Pay = money.cashPay;


            m_Gold = money.gold - RsGlobalUserMgr.Get.MyData.Profile.Gold;
            m_Heart = money.heart - RsGlobalUserMgr.Get.MyData.Profile.Heart;
            m_Cash_Free = money.cashFree - RsGlobalUserMgr.Get.MyData.Profile.Cash_Free;
            m_Cash_Pay = money.cashPay - RsGlobalUserMgr.Get.MyData.Profile.Cash_Pay;
        }

        // Runs even when money is null, flagging the HUD from whatever gains are already set.
        CheckHudDisplay();
    }

    private void SetMoney( RsDBProfile profile )
    {
        if ( null != profile )
        {
           
            m_TotalGold = profile.Gold;
            m_TotalHeart = profile.Heart;
            m_TotalCash_Free = profile.Cash_Free;
            m_TotalCash_Pay = profile.Cash_Pay;

            m_Gold = profile.Gold - RsGlobalUserMgr.Get.MyData.Profile.Gold;
            m_Heart = profile.Heart - RsGlobalUserMgr.Get.MyData.Profile.Heart;
            m_Cash_Free = profile.Cash_Free - RsGlobalUserMgr.Get.MyData.Profile.Cash_Free;
            m_Cash_Pay = profile.Cash_Pay - RsGlobalUserMgr.Get.MyData.Profile.Cash_Pay;
        }

        CheckHudDisplay();
    }

    /// <summary>
    /// Added stacks count in full; updated stacks count only the amount by which they exceed the
    /// local inventory.
    /// </summary>
    private void SetItemModified( ModifiedInfo<int, UserStackItem> modifiedInfo)
    {
        if ( null != modifiedInfo )
        {
            // added
            if ( null != modifiedInfo.added )
            {
                IDictionaryEnumerator enumerator2 = modifiedInfo.added.GetEnumerator();
                while ( enumerator2.MoveNext() )
                {
                    var itemInventory2 = enumerator2.Value as UserStackItem;
                    if ( null != itemInventory2 )
                    {
                        // TryGetValue leaves lastcount at 0 for a new ID, so several entries for
                        // the same item add up.
                        int lastcount = 0;
                        m_ItemDic.TryGetValue(itemInventory2.itemId, out lastcount);

                        m_ItemDic[itemInventory2.itemId] = lastcount + itemInventory2.count;
                    }
                }
            }

            // updated
            if ( null != modifiedInfo.updated )
            {
                IDictionaryEnumerator enumerator = modifiedInfo.updated.GetEnumerator();
                while ( enumerator.MoveNext() )
                {
                    var itemInventory = enumerator.Value as UserStackItem;
                    if ( null != itemInventory )
                    {
                        // Example: the local inventory holds 3 of an item and the update says 7,
                        // so 4 is added to that item's gain.
                        int mycount = RsGlobalUserMgr.Get.MyData.Inventory.GetStackItemCount(itemInventory.itemId);

                        // A stack that shrank or stayed the same adds nothing.
                        if ( mycount < itemInventory.count )
                        {
                            int lastcount = 0;
                            m_ItemDic.TryGetValue(itemInventory.itemId, out lastcount);

                            m_ItemDic[itemInventory.itemId] = lastcount + (itemInventory.count - mycount);
                        }
                    }
                }
            }
        }
    }

    private void SetItemModified(RsPacketInventoryModifiedInfo modifiedInfo)
    {
        if (null != modifiedInfo)
        {
            // added
            if ( null!= modifiedInfo.AddItemList )
            {
                foreach ( RsDBItem item in modifiedInfo.AddItemList )
                {
                    int lastcount = 0;
                    m_ItemDic.TryGetValue(item.Item_ID, out lastcount);

                    m_ItemDic[item.Item_ID] = lastcount + item.ItemStackCount;
                }
            }

            // updated
            if ( null != modifiedInfo.UpdateStackList )
            {
                IDictionaryEnumerator enumerator = modifiedInfo.UpdateStackList.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    // In this packet form the item ID is the dictionary key, and the new total is
                    // in NewStack.
                    int itemId = (int)enumerator.Key;
                    var itemInventory = enumerator.Value as RsPacketModifiedStack;

                    int mycount = RsGlobalUserMgr.Get.MyData.Inventory.GetStackItemCount(itemId);

                    if ( mycount < itemInventory.NewStack )
                    {
                        int lastcount = 0;
                        m_ItemDic.TryGetValue(itemId, out lastcount);

                        m_ItemDic[itemId] = lastcount + (itemInventory.NewStack - mycount);
                    }
                }
            }
        }
    }

    public void SetReward(RES_VISIT_HEART_ACQUIRE res)
    {
        // Each SetReward begins with Clear, so gains from an earlier reward are not carried into
        // this one.
        Clear();

        IDictionaryEnumerator enumerator = res.RewHeartDic.GetEnumerator();
        while ( enumerator.MoveNext() )
        {
            int key = (int)enumerator.Key;
            int value = (int)enumerator.Value;

            // Entries keyed -99 go to the heart gain, and the others set the item count for that
            // ID. SetMoney then recomputes the heart gain from the profile when a profile is
            // present.
            if ( key == -99 )
            {
                m_Heart += value;
            }
            else
            {
                m_ItemDic[key] = value;
            }
        }

        SetMoney(res.Profile);
    }

    // 하트를 모두 수확
    public void SetReward(HarvestHeartRes res)
    {
        Clear();

        SetMoney(res.money);
        SetItemModified(res.stackItemInventory);
    }

    public void SetReward(RES_EATFOOD res)
    {
        Clear();

        // Same key scheme as the heart visit response: -99 feeds the heart gain and every other
        // key is an item ID.
        IDictionaryEnumerator enumerator = res.RewardDic.GetEnumerator();
        while ( enumerator.MoveNext() )
        {
            int key = (int)enumerator.Key;
            int value = (int)enumerator.Value;

            if ( key == -99 )
            {
                m_Heart += value;
            }
            else
            {
                m_ItemDic[key] = value;
            }
        }

        SetMoney(res.Profile);
    }

    public void SetReward(EatFoodRes res)
    {
        Clear();

        SetMoney(res.money);
        SetItemModified(res.modifiedInventoryStackItems);
    }

    public void SetReward(RES_PUTAWAYPLATE res)
    {
        Clear();

        SetMoney(res.Profile);
        SetItemModified(res.InventoryModifiedInfo);
    }

    public void SetReward(PutAwayPlateRes res)
    {
        Clear();

        SetMoney(res.money);
        SetItemModified(res.stackItemInventory);
    }

    /// <summary>
    /// Puts the HUD gauge for each currency with a positive gain into HaveResultObj; cash counts if
    /// either its free or paid part grew.
    /// </summary>
    private void CheckHudDisplay()
    {
        if (null != CDHudDisplay.Get)
        {
            if ( m_Gold > 0 )
            {
                CDHudDisplay.Get.Gold.Status = eRsHudStatus.HaveResultObj;
            }

            if ( m_Cash_Free > 0 || m_Cash_Pay > 0 )
            {
                CDHudDisplay.Get.Cash.Status = eRsHudStatus.HaveResultObj;
            }

            if ( m_Heart > 0 )
            {
                CDHudDisplay.Get.Heart.Status = eRsHudStatus.HaveResultObj;
            }
        }
    }

    /// <summary>
    /// Order of entries is gold, heart, cash, then items in dictionary order.
    /// </summary>
    public void Play(bool isFieldWorldPos, Vector3 worldPos)
    {
        if ( RsUIPanelResultObjMgr.Get == null )
            return;

        // One running count is shared by ref across every AddPrice and AddItem call in this batch.
        int showCount = 0;

        // Gold
        if (m_Gold > 0)
        {
            // AddPrice takes int, so a long gold gain of int.MaxValue or more is logged and not
            // shown.
            if(m_Gold < int.MaxValue )
                RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.GOLD, (int)m_Gold, (int)m_TotalGold, ref showCount, isFieldWorldPos, worldPos);
            else
                RsDebug.LogError("RsDisplayResultInfo.Play [ Gold > int.MaxValue ]");
        }

        // Heart
        if ( m_Heart > 0 )
        {
            RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.HEART, m_Heart, m_TotalHeart, ref showCount, isFieldWorldPos, worldPos);
        }

        // Cash
        if (m_Cash_Free > 0 || m_Cash_Pay > 0)
        {
            // Free and paid cash are shown as a single combined entry, for both the gain and the
            // total.
            RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.CASH, m_Cash_Free + m_Cash_Pay, m_TotalCash_Free + m_TotalCash_Pay, ref showCount, isFieldWorldPos, worldPos);
        }

        // Item
        IDictionaryEnumerator enumerator = m_ItemDic.GetEnumerator();
        while ( enumerator.MoveNext() )
        {
            int key = (int)enumerator.Key;
            int value = (int)enumerator.Value;

            DBC_ItemData itemData = DBC_ItemData.GetData(key, false);

            if (itemData != null)
            {
                // Items whose data has no icon ID are skipped without logging; only items missing
                // from the data table are logged.
                if (!string.IsNullOrEmpty(itemData.IconId))
                {
                    RsUIPanelResultObjMgr.Get.AddItem(key, value, ref showCount, isFieldWorldPos, worldPos);
                }
            }
            else
            {
                RsDebug.LogError("RsDisplayResultInfo.Play [ DBC_ItemData find failed. itemId = {0} ]", key);
            }
        }
    }
}
