/*
 * Window that adds nothing to the base class's awake and show-after hooks.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUIWindowRoomBottom : RsUIWindow
{
	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();
	}
	
	protected override void OnShowAfter()
	{
		base.OnShowAfter();
	}
}
