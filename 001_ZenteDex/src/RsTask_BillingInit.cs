/*
 * Shows the packet wait window under the key _BillingInit while RsBillingMgr runs its billing
 * setup coroutine, then hides the window with the same key.
 */
using System.Collections;
using System.Collections.Generic;
using ZenteDex;

public class RsTask_BillingInit : RsTask_Base
{
    public RsTask_BillingInit()
    {}

    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_BillingInit", true);

        // Billing 초기화
        yield return StartCoroutine(RsBillingMgr.Get._InitBillingProcess());

        RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_BillingInit", false);
    }
}
