/*
 * Adapts the RsLocalNotification interface to the static TsUnityNotification bridge. Init copies
 * the icon names from RsLocalNotificationMgr and turns on sound and vibration before initializing.
 * Set, Remove and RemoveAll forward straight to the bridge.
 */
using UnityEngine;

public class RsLocalNotificationAndroid : RsLocalNotification
{
    public override bool IsSupportedStackNotification()
    {
        return TsUnityNotification.isSupportedStackNotification;
    }

    public override bool IsSupportedInboxStyle()
    {
        return TsUnityNotification.isSupportedInboxStyle;
    }

    public override void Init()
    {
        TsUnityNotification.iconLarge = RsLocalNotificationMgr.Get.iconBig;
        TsUnityNotification.iconSmall = RsLocalNotificationMgr.Get.iconSmall;
        TsUnityNotification.enableSound = true;
        TsUnityNotification.enableVibrate = true;

        // Style values are assigned first because TsUnityNotification.Init sends them to the Java
        // side through SetStyle.
        TsUnityNotification.Init();
    }

    public override void Set(RsLocalNotificationData data)
    {
        TsUnityNotification.SetNotification(data.group ,data.index, data.delaySeconds, data.title, data.message, data.ticker);
    }

    public override void Remove(int id)
    {
        TsUnityNotification.CancelNotification(id);
    }

    public override void RemoveAll()
    {
        TsUnityNotification.CancelAll();
    }
}
