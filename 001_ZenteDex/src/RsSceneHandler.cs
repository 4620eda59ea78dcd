/*
 * Lets a scene object start loading a scene chosen by name, handing its loading-option flags to
 * the global loading routine.
 */
using UnityEngine;

public class RsSceneHandler : MonoBehaviour 
{
	[RsBitMask(typeof(eRsLoadingOption))]
	public eRsLoadingOption LoadingOption;
	[RsEnumString(typeof(eRsSceneType), allowInvalidValue:true)]
	public string SceneName = string.Empty;

	public void OnLoadScene ()
	{
		var sceneType = RsEnum.eRsSceneType_GetValue(this.SceneName);
		// A name that maps to no scene type is logged as an editor error instead.
		if (sceneType != eRsSceneType.None)
			RsUIGlobalCommon.Get.Loading(sceneType, this.LoadingOption);
		else
			RsDebug.LogError(eRsDebug.Editor, "RsSceneHandler.SceneType is None. [ SceneName = {0} ]", this.SceneName);
	}
}
