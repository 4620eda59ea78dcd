/*
 * Shows a farm tooltip that follows a given transform. ShowFarmingInfo sets the follow target,
 * loads the farm record into the shared CDFarmData context and shows the window; OnShowAfter binds
 * that context and keeps the tooltip inside the camera.
 */
using UnityEngine;

[ContextLink(typeof(ZenteDex.GameContext.CDFarmData))]
public class RsUIWindowFarmingInfo : RsUIWindowToolTip
{
	#region Override

	protected override void OnShowAfter()
	{
		base.OnShowAfter();

		SetContext(ZenteDex.GameContext.CDFarmData.Get);

		SetRestrictInCamera();
	}

	#endregion

	#region Functions

    public void ShowFarmingInfo(ZenteDex.GameData.DBC_FarmData dbcFarmData, Transform followTrans,
                                eRsUITooltipOption option, UIWidget.Pivot pivot)
    {
        SetFollowTrans(followTrans, option, pivot);

        // PlacementObject Info Set Context
        ZenteDex.GameContext.CDFarmData.Get.InitFarmData(dbcFarmData);

        // 출력.
        ShowWindow();
    }

	#endregion
}
