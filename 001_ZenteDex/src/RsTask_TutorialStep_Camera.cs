/*
 * Points the tutorial camera at a target or releases it. To attach, it finds the avatar, a
 * tutorial NPC, the first placed item with TargetObjectId, or an object by name. It then sets
 * CameraCtrl's follow target, offset and optional zoom cap and raises OnCameraMoving. To detach,
 * it restores defaults and lowers that flag half a second later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
[RsTaskTitleAttribute("카메라 팔로잉")]
public class RsTask_TutorialStep_Camera : RsTask_TutorialStep
{
	public bool IsAttatchCamera;
	public int CameraOffset_X;
	public int CameraOffset_Y;

	public TFollowTargetType AttachCameraTargetType = TFollowTargetType.AVARTAR;
	public int TargetNPCId;
	public string TargetName = string.Empty;
	public int TargetObjectId;
	public float ZoomFactor;
	
	public override IEnumerator _DoTask(RsProgressPrint print)
	{
        if (RsTutorialManager.GET.ignoreUntilNextSavePoint)
        {
            RsDebug.Log(eRsDebug.ByTed, "{0} / ignoreUntilNextSavePoint : {1}", GuiTitle(), RsTutorialManager.GET.ignoreUntilNextSavePoint);
            yield return new WaitForEndOfFrame();
            yield break;
        }
		RsDebug.Log(eRsDebug.ByTed,"Tutorial Step {0} : {1}", TutorialStepId, GuiTitle());
		
		// Without a camera instance only the end-of-frame wait runs.
		if (CameraCtrl.instance != null)
		{
			if (IsAttatchCamera)
			{
				GameObject targetObject = null;
				
				if(AttachCameraTargetType == TFollowTargetType.AVARTAR)
				{
					targetObject = RsObjectHandler.UniqueRoomCharHandler.gameObject;
                }
                else if (AttachCameraTargetType == TFollowTargetType.NPC)
                {
                    RsNPCAICtrl cc;

                    if (RsTutorialManager.GET.TutorialNPCList.TryGetValue(TargetNPCId, out cc))
                    {
                        targetObject = cc.gameObject;
                    }
                }
                else if (AttachCameraTargetType == TFollowTargetType.FIELD_OBJECT)
                {
                    List<RsPlacementObject> itemList = ObjectManager.instance.GetFurnituresByItemId(TargetObjectId);

                    if(itemList.Count > 0)
                    {
                        targetObject = itemList[0].gameObject;
                    }
				}
				else if(AttachCameraTargetType == TFollowTargetType.OBEJCT_NAME)
				{
					// GameObject.Find returns only active objects, so an inactive target leaves
					// the camera unchanged.
					targetObject = GameObject.Find(TargetName);
				}
				
				// If no target was found nothing changes, including OnCameraMoving.
				if (targetObject != null)
				{
					RsTutorialManager.GET.OnCameraMoving = true;
					
					CameraCtrl.instance.followTarget = targetObject;
					CameraCtrl.instance.startFollowTarget = true;
					
					CameraCtrl.instance.mOffset = new Vector2(CameraOffset_X, CameraOffset_Y);
					
					// A ZoomFactor of zero keeps the current zoom cap.
					if(ZoomFactor!=0.0f)
					{
						CameraCtrl.instance.followTargetZoomfactorMax = ZoomFactor;
					}
				}
			}
			else
			{
				CameraCtrl.instance.followTarget = null;
				CameraCtrl.instance.startFollowTarget = false;
				
				CameraCtrl.instance.mOffset = Vector2.zero;
				// Release sets the zoom cap back to 0.77 and waits 0.5 s before lowering
				// OnCameraMoving.
				CameraCtrl.instance.followTargetZoomfactorMax = 0.77f;
				
				yield return new WaitForSeconds(0.5f);
				
				RsTutorialManager.GET.OnCameraMoving = false;
			}
		}
		
		yield return new WaitForEndOfFrame();
    }

    public string GuiTitle()
    {
        return "카메라 팔로잉";
    }

    public override string GuiDesc()
    {
        return string.Format("{0}", ' ');
    }
}
