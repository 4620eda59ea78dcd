/*
 * Starts a named animation on the player's room character or on a tutorial NPC, then holds the
 * step for waitDelay seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
[RsTaskTitleAttribute("아바타 애니메이션")]
public class RsTask_TutorialStep_AvartarAnim : RsTask_TutorialStep
{
	public TTargetType TargetType;

	public int NPC_Id;

 
	public string AnimName = string.Empty;

	public float waitDelay;

	public override IEnumerator _DoTask(RsProgressPrint print)
	{
        // A skipped step waits one frame instead of waitDelay.
        if (RsTutorialManager.GET.ignoreUntilNextSavePoint)
        {
            RsDebug.Log(eRsDebug.ByTed, "{0} / ignoreUntilNextSavePoint : {1}", GuiTitle(), RsTutorialManager.GET.ignoreUntilNextSavePoint);
            yield return new WaitForEndOfFrame();
            yield break;
        }
		
		RsDebug.Log(eRsDebug.ByTed,"Tutorial Step {0} : {1}", TutorialStepId, GuiTitle());
		
		RsObjectHandler objHandler=null;

		if(TargetType == TTargetType.MY_CHARACTER)
		{
			objHandler = RsObjectHandler.UniqueRoomCharHandler; 
		}
		else if(TargetType == TTargetType.NPC)
		{
			RsNPCAICtrl cc;

			// An NPC id missing from TutorialNPCList, or an empty AnimName, skips the animation,
			// but the step still waits waitDelay.
			if(RsTutorialManager.GET.TutorialNPCList.TryGetValue(NPC_Id, out cc))
			{
				objHandler = cc.objHandler;
			}
		}

		if(objHandler != null)
		{

			if(!string.IsNullOrEmpty(AnimName))
			{
				
				objHandler.SettingStartAnimInfo(AnimName,string.Empty,RsSkelAnimControl.ePlayType.AutoSetting,false);
				
			}
		}  

		   
		
		yield return new WaitForSeconds(waitDelay); 
	}
	
	public string GuiTitle()
	{
		return "아바타 애니메이션";
	}
	
	public override string GuiDesc()
	{
		return string.Format("{0}",' ');
	}

}
