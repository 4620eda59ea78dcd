/*
 * Room scene entry. Start reads the current game status by its numeric value as an ePlayingMode,
 * sets InitGame when that is None, and PlayingStart otherwise.
 */
using UnityEngine;

public class RsStartRoom : RsStartBase
{
    public void Start()
    {
        switch ((ePlayingMode)RsGlobalGameStatusMgr.Get.CurrentStatus)
        {
            case ePlayingMode.None:
                {
                    RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.InitGame;
                }
                break;
            default:
                {
                    RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.PlayingStart;
                }
                break;
        }
    }
}
