/*
 * Small popup that shows one achievement's medal, name and description from a CDAchievementInfo.
 * Clicking it opens the achievement UI mode.
 */
using System.Collections.Generic;

using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

using UnityEngine;

using UnityEngine.Events;

public class RsUIWindowAchieveObtainPopup : RsUIWindow 
{
	public float ObtainDelay;

	public UISprite Sprite_Medal;
	public UILabel Label_name;
	public UILabel Label_des;
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }
    
	List<long> AlarmedList = new List<long>();
    /// <summary>
    /// Writes the three widgets straight from the achievement data, then refreshes the bound UI.
    /// </summary>
    public void SetData(CDAchievementInfo info)
    {
        Sprite_Medal.spriteName = info.AchievementData.IconId ;
        Label_name.text = info.AchievementData.AchieveName;

		Label_des.text = info.AchievementData.AchieveDescription;
        EventExecuteUpdateInfo();
    }

	public void OnClick()
	{		
		// Opens the achievement mode through the window task.
		RsUIMode.Begin(eRsUIMode.Achievement, RsUIMode.eOption.useWindowTask);
	}

    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();


    }	
}
