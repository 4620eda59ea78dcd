/*
 * Compares how many of an item are placed on the field or held in inventory with TargetCount, and
 * sets ignoreUntilNextSavePoint on any mismatch, which makes the other tutorial steps skip. This
 * step does not check that flag, so it runs while skipping and can clear the flag.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
[RsTaskTitleAttribute("아이템 보유 상태 확인")]
public class RsTask_TutorialStep_CheckCondition : RsTask_TutorialStep
{
	public TCheckConditionType CheckType;
	public int CheckTargetItemId;
	public int TargetCount;

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
		RsDebug.Log(eRsDebug.ByTed,"Tutorial Step {0} : {1}", TutorialStepId, GuiTitle());

		int hasCount = 0;

		if(CheckType == TCheckConditionType.CHECK_FIELD)
		{
			hasCount = ObjectManager.instance.GetItemCount(CheckTargetItemId);
		}
		else if(CheckType == TCheckConditionType.CHECK_INVENTORY)
		{
			hasCount = RsGlobalUserMgr.Get.MyData.Inventory.GetItemCount(CheckTargetItemId);
		}

		// 제작시 대상 아이템 부족하면 해당 지점 튜토리얼 다시 하기
		if(hasCount == TargetCount)
		{
			RsTutorialManager.GET.ignoreUntilNextSavePoint = false;
		}
		else
		{
			RsTutorialManager.GET.ignoreUntilNextSavePoint = true;
		}


		yield return new WaitForEndOfFrame();
	}
	
	public string GuiTitle()
	{
		return "아이템 보유 상태 확인";
	}
	
	public override string GuiDesc()
	{
		return string.Format("{0}",' ');
	}
}
