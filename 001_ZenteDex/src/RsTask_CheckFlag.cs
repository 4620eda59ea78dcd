/*
 * Tutorial task that checks each frame until its owning group's completion flags satisfy
 * CheckFlagList under CalculateKind. It relies on OwnerGroup having been set when the task was
 * added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex;

[Serializable]
[RsTaskTitle("완료 조건체크")]
public class RsTask_CheckFlag : RsTask_Base, ITaskTutorial
{
    public eTaskCheckFlag CalculateKind = eTaskCheckFlag.And;
    public List<string> CheckFlagList = new List<string>();

    public RsTask_CheckFlag()   { }

    public override IEnumerator _DoTask(RsProgressPrint print)
    {
        while (!OwnerGroup.IsCheckFlag(CalculateKind, CheckFlagList))
            yield return null;
    }

    public string GuiDesc()
    {
        return string.Format("{0} 조건이 모두 참일때까지 대기", RsUtil.MergeStrings(", ", CheckFlagList.ToArray()));
    }
}
