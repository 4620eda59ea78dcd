/*
 * Shows a farm's opening conditions at a given UI x and y, keeping the window's own z. The farm
 * record is loaded into the shared CDFarmData context first, and OnShowAfter binds it and keeps
 * the window inside the camera.
 */
using UnityEngine;

[ContextLink(typeof(ZenteDex.GameContext.CDFarmData))]
public class RsUIWindowFarmingOpenCondition : RsUIWindow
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

    public void ShowFarmingOpenCondition(ZenteDex.GameData.DBC_FarmData dbcFarmData, Vector3 pos)
    {
        // PlacementObject Info Set Context
        ZenteDex.GameContext.CDFarmData.Get.InitFarmData(dbcFarmData);

        // pos
        transform.position = new Vector3(pos.x, pos.y, transform.position.z);

        ShowWindow();
    }

	#endregion
}
