/*
 * Zone balloon: SetUniqueKey casts the long key to an int zone id, finds that zone in the current
 * field and sets it as context, logging an error when none exists.
 */
using UnityEngine;
using EZData;
using ZenteDex.GameData;
using ZenteDex.GameContext;

/// <summary>
/// 필드 밸 오브젝트의 컨텍스트 정보를 가지고 있는 컴포넌트 
/// </summary>
[ContextLink(typeof(CDZone))]
public class RsUIZoneOpenFieldBalloon : RsUIFieldBalloon
{
    public void SetUniqueKey(long uniqueKey)
    {
        int zoneId = (int)uniqueKey;
        CDZone zone = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetZone(zoneId, false);
        if (zone != null)
        {
            SetContext(zone);
        }
        else
        {
            RsDebug.LogError(eRsDebug.UI, "RsUIZoneOpenFieldBalloon.SetZoneID [ CDZone is null. ZoneID = {0}]", zoneId);
        }
    }
}
