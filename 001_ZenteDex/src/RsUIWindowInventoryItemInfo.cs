/*
 * Tooltip that shows an item's text next to a followed transform; ShowInvenItemInfo sets the
 * target and string before showing, and OnShowAfter binds the context.
 */
using UnityEngine;

using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink( typeof( CDTooltipString ) )]
public class RsUIWindowInventoryItemInfo : RsUIWindowToolTip
{
	protected override void OnShowAfter()
	{
		base.OnShowAfter();

		SetContext( CDTooltipString.Get );
		SetRestrictInCamera();
	}

	public void ShowInvenItemInfo( string str, Transform followTrans, eRsUITooltipOption option, UIWidget.Pivot pivot )
	{
		SetFollowTrans( followTrans, option, pivot );
		CDTooltipString.Get.InitString( str );

		ShowWindow();
	}
}
