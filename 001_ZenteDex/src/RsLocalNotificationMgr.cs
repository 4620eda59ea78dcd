/*
 * Builds the game's scheduled local notifications from the current game state. Init loads the push
 * text templates and the player's push option. SetNotificationAll then cancels everything already
 * scheduled and gathers one notification per producing farm type and per upgrading object. It adds
 * one more for the soonest NPC shop restock. It sorts these by delay and hands each to the
 * platform layer, which is always RsLocalNotificationAndroid here. Notification IDs come from a
 * counter that restarts at 1 after each full cancel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameContext;
using ZenteDex.GameData;

public class RsLocalNotificationMgr
{
    #region -- Constant fields ---

    /// <summary>
    /// The small-icon default is replaced in CreateInstance_LocalNoti before the platform layer
    /// reads it.
    /// </summary>
    private string m_iconBig = "app_icon";
    private string m_iconSmall = "app_icon";
    private string m_sound = string.Empty;

    /// <summary>
    /// Scratch list: the SetNotification_* helpers fill it, and SetNotificationAll sorts it, sends
    /// it, then clears it.
    /// </summary>
    private List<RsLocalNotificationData> m_NotificationList = new List<RsLocalNotificationData>();

    /// <summary>
    /// Push text templates loaded by Init; while one is null, its notification type is skipped.
    /// </summary>
    private DBC_PushData m_dbcPush_Farm = null;
    private DBC_PushData m_dbcPush_Upgrade = null;
    private DBC_PushData m_dbcPush_NpcShop = null;

    #endregion Constant fields

    #region -- Private fields ---

    private RsLocalNotification m_localNoti = null;
    /// <summary>
    /// Last notification ID handed out; RemoveNotificationAll resets it so IDs start again from 1.
    /// </summary>
    private int m_index = 0;
    /// <summary>
    /// Stays false until SetPushAlarm reads the game option, so nothing is scheduled before Init or
    /// SetPushAlarm runs.
    /// </summary>
    private bool m_bUsePush = false;

    #endregion Private fields

    #region -- Getter/Setter Proerty ---

    public string iconBig { get { return m_iconBig; } }
    public string iconSmall { get { return m_iconSmall; } }

    public string soundName { get { return m_sound; } }

    #endregion Getter/Setter Proerty

    #region -- Special function ---

    static private RsLocalNotificationMgr m_instance = null;
    static public RsLocalNotificationMgr Get
    {
        get
        {
            if ( m_instance == null )
            {
                // m_instance is assigned before CreateInstance_LocalNoti.
                // RsLocalNotificationAndroid.Init reads icons through Get, so that call returns
                // this object instead of building a second one.
                m_instance = new RsLocalNotificationMgr();
                m_instance.CreateInstance_LocalNoti();
            }
            return m_instance;
        }
    }

	#endregion Special function

    #region -- Public Function ---

    public RsLocalNotificationData CreateLocalNotificationData()
    {
        RsLocalNotificationData noti = new RsLocalNotificationData();
        // Pre-increment, so the first ID after a reset is 1.
        noti.index = ++m_index;
        noti.title = string.Empty;
        noti.message = string.Empty;
        noti.ticker = string.Empty;
        noti.delaySeconds = 0;
        noti.group = -1000;
        return noti;
    }

    public void SetPushAlarm()
    {
        if ( RsGlobalLocalDBMgr.Get != null )
        {
            m_bUsePush = RsGlobalLocalDBMgr.Get.GameOption.Push_Alarm_ON;
        }
    }

    public void Init()
    {
        // Must run before SetNotificationAll. Without these templates, the farm and upgrade
        // notifications are skipped and the NPC shop helper returns early.
        m_dbcPush_Farm = DBC_PushData.GetData((int)eRsPushType.FarmObject, true);
        m_dbcPush_Upgrade = DBC_PushData.GetData((int)eRsPushType.Upgrade, true);
        m_dbcPush_NpcShop = DBC_PushData.GetData((int)eRsPushType.NPC_Shop, true);

        SetPushAlarm();
    }

    private void CreateInstance_LocalNoti()
    {
        m_localNoti = new RsLocalNotificationAndroid();
        m_iconSmall = "ic_myhomenoti";

        if ( m_localNoti != null )
        {
            m_localNoti.Init();
        }
    }

    public void RemoveNotificationAll()
    {
        RsDebug.Log("RemoveNotificationAll");

        if ( m_localNoti != null )
        { 
            m_localNoti.RemoveAll();
        }
        m_index = 0;
    }

    public void SetNotificationAll()
    {
        // Cancelling first means repeated calls replace the scheduled set rather than adding to
        // it.
        RemoveNotificationAll();

        RsDebug.Log("SetNotificationAll {0}", m_bUsePush);

        if ( m_bUsePush && m_localNoti != null )
        {
            SetNotification_FieldObject();
            SetNotification_NpcShop();

            // Ascending delay, so the soonest notification is sent first.
            m_NotificationList.Sort (
                (RsLocalNotificationData lhs, RsLocalNotificationData rhs) =>
                {
                    return lhs.delaySeconds.CompareTo(rhs.delaySeconds);
                }
            );

            bool bUseGroupNoti = false;

            // Messages are merged only when the platform reports inbox style but not stacked
            // notifications.
            bUseGroupNoti = m_localNoti.IsSupportedInboxStyle() && !m_localNoti.IsSupportedStackNotification();

            string noti = string.Empty;
            // Example with delays 10 "A", 20 "B" and 30 "C": the notifications carry "A", then
            // "B\nA", then "C\nB\nA", so each later one lists every earlier message below its own.
            foreach ( RsLocalNotificationData notiData in m_NotificationList )
            {
                if ( bUseGroupNoti )
                {
                    if ( !string.IsNullOrEmpty(noti) )
                    {
                        noti = notiData.message + "\n" + noti;
                        notiData.message = noti;
                    }
                    else
                    {
                        noti = notiData.message;
                    }
                }

                m_localNoti.Set(notiData);
            }

            m_NotificationList.Clear();
        }
    }
    #endregion Public Function

    #region -- Privatet Function ---

    private class farm_notification
    {
        public float m_remain;
        public DBC_FarmData m_dbcFarm;
    }

    private class upgrade_notification
    {
        public float m_remain;
        public int m_grade;
        public DBC_ItemData m_dbcItem;
    }

    /// <summary>
    /// Collects producing farms and upgrading field objects across every field in the player's
    /// home. It makes one notification per farm ID and one per upgrading item ID. Returns without
    /// adding anything if RsGlobalUserMgr is not instanced.
    /// </summary>
    private void SetNotification_FieldObject()
    {
        if (!RsGlobalUserMgr.IsInstancing)
        {
            RsDebug.Log("SetNotification_FieldObject RsGlobalUserMgr.IsInstancing == false");
            return;
        }

        Dictionary<int, farm_notification> farmRemainList = new Dictionary<int, farm_notification>();
        Dictionary<int, upgrade_notification> upgradeRemainList = new Dictionary<int, upgrade_notification>();

        foreach (KeyValuePair<int, CDField> field in RsGlobalUserMgr.Get.MyData.Home.FieldDic)
        {
            foreach (CDFieldObject fieldObject in field.Value.FieldObjectList)
            {
                if ( fieldObject.CurrentFarm != null &&
                    fieldObject.FarmingKind == CDFieldObject.eFarmingKind.BaseFarming )
                {
                    if ( fieldObject.CurrentFarm.CurrentStatus == CDFarm.eStatus.Produce1 ||
                         fieldObject.CurrentFarm.CurrentStatus == CDFarm.eStatus.Produce2 )
                    {
                        farm_notification data = null;
                        // Several field objects can share a farm ID; they are merged into one
                        // entry with the smallest remaining time, so the notification fires when
                        // the first one finishes.
                        if (farmRemainList.TryGetValue(fieldObject.CurrentFarm.Farm_ID, out data))
                        {
                            data.m_remain = Mathf.Min(data.m_remain, fieldObject.CurrentFarm.RemainSeconds);
                        }
                        else
                        {
                            data = new farm_notification();
                            data.m_remain = fieldObject.CurrentFarm.RemainSeconds;                            
                        }

                        data.m_dbcFarm = fieldObject.CurrentFarm.FarmData;

                        farmRemainList[fieldObject.CurrentFarm.Farm_ID] = data;
                    }
                }

                // 승급중인 영지 오브젝트
                if ( fieldObject.UpgradeState == eFieldObjectState.UpgradeProgress )
                {
                    upgrade_notification data = new upgrade_notification();
                    // Remaining seconds until UpgradeTime; this is zero or negative once the
                    // upgrade time has passed, and such entries are dropped below.
                    data.m_remain = (float)(fieldObject.UpgradeTime - RsTimeSystem.UtcNow).TotalSeconds;
                    // The message shows the grade being reached, one above the current grade.
                    data.m_grade = fieldObject.ItemData.Grade + 1;
                    data.m_dbcItem = fieldObject.ItemData;

                    // Keyed by item ID, so among objects with the same item the last one visited
                    // sets the entry.
                    upgradeRemainList[fieldObject.Item_ID] = data;
                }
            }
        }

        foreach ( KeyValuePair<int, farm_notification> kv in farmRemainList )
        {
            // Anything already finished gets no notification.
            if ( kv.Value.m_remain <= 0f )
                continue;

            DBC_PushData dbcPushData = m_dbcPush_Farm;
            DBC_FarmData dbcFarmData = kv.Value.m_dbcFarm;            

            if ( dbcPushData != null && dbcFarmData != null )
            {
                RsLocalNotificationData noti = CreateLocalNotificationData();
                noti.title = dbcPushData.PushTitle;
                noti.message = RsString.GetWithFormat(noti, dbcPushData.PushDesc, dbcFarmData.Name);
                noti.ticker = noti.message;
                // Rounds to the nearest second: 59.6 becomes 60 and 59.4 becomes 59.
                noti.delaySeconds = (int)(kv.Value.m_remain + 0.5f);

                m_NotificationList.Add(noti);
            }
        }

        foreach (KeyValuePair<int, upgrade_notification> kv in upgradeRemainList)
        {
            if (kv.Value.m_remain <= 0f)
                continue;

            DBC_PushData dbcPushData = m_dbcPush_Upgrade;
            DBC_ItemData dbcItemData = kv.Value.m_dbcItem;

            if (dbcPushData != null && dbcItemData != null)
            {
                RsLocalNotificationData noti = CreateLocalNotificationData();
                noti.title = dbcPushData.PushTitle;
                noti.message = RsString.GetWithFormat(noti, dbcPushData.PushDesc, dbcItemData.Name, kv.Value.m_grade);
                noti.ticker = noti.message;
                noti.delaySeconds = (int)(kv.Value.m_remain + 0.5f);

                m_NotificationList.Add(noti);
            }
        }
    }

    /// <summary>
    /// Makes at most one notification for all NPC shop goods waiting on restock, timed to the
    /// soonest restock.
    /// </summary>
    private void SetNotification_NpcShop()
    {
        if (m_dbcPush_NpcShop == null)
            return;

        Dictionary<int, CDShopNpcItem> cdShopItemList = CDShopNpc.Get.GetShopNpcGoods();
        if (cdShopItemList == null)
            return;

        float remain = 0.0f;
        RsLocalNotificationData noti = null;

        foreach (KeyValuePair<int, CDShopNpcItem> kv in cdShopItemList)
        {
            if (kv.Value == null)
                continue;

            if (kv.Value.ShopNpcItemState != eShopNpcItemState.WaitStock)
                continue;

            if ( noti == null )
            {
                noti = Get.CreateLocalNotificationData();
                noti.title = m_dbcPush_NpcShop.PushTitle;
                noti.message = m_dbcPush_NpcShop.PushDesc;
                noti.ticker = noti.message;
                remain = kv.Value.RemainSeconds;
            }
            // Example with restock times of 300 and 120 seconds: remain ends at 120, so the single
            // notification fires in 120 seconds.
            remain = Mathf.Min(remain, kv.Value.RemainSeconds);
            noti.delaySeconds = (int)(remain + 0.5f);
        }

        if (noti != null)
        {
            m_NotificationList.Add(noti);
        }
    }

    #endregion Private Function
}
