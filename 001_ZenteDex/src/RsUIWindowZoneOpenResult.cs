/*
 * Window announcing that a zone has opened; it shares the CDUIZoneOpen context with the ready
 * window. ShowZoneOpenResult begins the ZoneOpen_Result mode and, when bCameraMove is set, focuses
 * the camera on the zone once. Confirm ends both the result and ready modes, and Share writes a
 * zone-open game feed entry.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink(typeof(CDUIZoneOpen))]
public class RsUIWindowZoneOpenResult : RsUIWindow
{
    public bool bCameraMove;

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        SetContext(CDUIZoneOpen.Get);

        // Turns on the share flag in the context each time the window shows.
        CDUIZoneOpen.Get.IsBtnShare = true;
    }

    public void ShowZoneOpenResult()
    {
        if (RsUIMode.IsCanBegin(eRsUIMode.ZoneOpen_Result ) == false)
        {
            return;
        }

        RsUIMode.Begin(eRsUIMode.ZoneOpen_Result, RsUIMode.eOption.useWindowTask);

        //카메라 줌
       
        if (bCameraMove)
        {
            if (RsFieldTileMgr.Get != null)
            {
                RsFieldZone zone = null;
                RsFieldTileMgr.Get.GetFieldZone(CDUIZoneOpen.Get.Zone_ID, out zone);
                if (zone != null && zone.gameObject != null && CameraCtrl.instance != null)
                {
                    CameraCtrl.instance.FocusTarget(zone.gameObject);
                }
            }
            // Cleared even when the zone or camera was missing, so later shows move the camera
            // only after the flag is set again.
            bCameraMove = false;
        }
    }

    public void OnButton_Confirm()
    {
        // Ends the result mode together with the ready mode that opened it.
        RsUIMode.EndList(RsUIMode.eOption.None, eRsUIMode.ZoneOpen_Result, eRsUIMode.ZoneOpen);
    }

    public void OnButton_Share()
    {
        RsUIMode.WindowTimelineWrite.SetGameFeedWrite_ZoneOpen(Ref_GameFeed.ZONEOPEN, CDUIZoneOpen.Get.Zone_ID , false);
    }
}
