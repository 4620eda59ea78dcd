/*
 * A task that waits half a second, reapplies the current view mode through the viewmode window,
 * then waits for the end of the frame.
 */
using UnityEngine;
using System.Collections;

public class RsTask_SetLastViewmode : RsTask_Base
{
    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        yield return new WaitForSeconds(0.5f);

        // Relies on the viewmode window having run OnAwakeUI, which sets Get.
        RsUIWindowViewmode.Get.SetViewMode();

        yield return new WaitForEndOfFrame();
    }
}
