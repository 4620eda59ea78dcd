/*
 * Hides the packet wait window under the key "RsTask_PacketWaitHide" if that window exists. When
 * the window is null, the task ends without doing anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RsTask_PacketWaitHide : RsTask_Base
{
    public RsTask_PacketWaitHide()
	{
	}

	public override IEnumerator _DoTask (RsProgressPrint print)
	{
        if (null == RsUIGlobalCommon.Get.PacketWaitWindow)
            yield break;
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow("RsTask_PacketWaitHide", false);
	}

	public override string DebugString()
	{
        return string.Format("RsTask_PacketWaitHide");
	}
}
