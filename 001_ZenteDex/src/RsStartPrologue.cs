/*
 * Prologue scene entry that sets the global game status to Prologue in Start.
 */
using UnityEngine;

public class RsStartPrologue : RsStartBase
{
    public void Start()
    {
        RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.Prologue;
    }
}
