/*
 * Shows the packet wait window if it exists, passing the same key string that
 * RsTask_PacketWaitHide uses. When there is no window, the task ends at once without doing
 * anything.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PacketWaitWindow가 있으면, 활성화
/// </summary>
public class RsTask_PacketWaitShow : RsTask_Base
{
    public RsTask_PacketWaitShow()
	{
	}

	public override IEnumerator _DoTask (RsProgressPrint print)
	{
        if (null == RsUIGlobalCommon.Get.PacketWaitWindow)
            yield break;
        RsUIGlobalCommon.Get.SetActivePacketWaitWindow("RsTask_PacketWaitHide", true);
	}

	public override string DebugString()
	{
        return string.Format("RsTask_PacketWaitShow");
	}
}
