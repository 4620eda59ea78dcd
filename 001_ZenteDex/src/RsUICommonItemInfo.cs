/*
 * List item bound to a CDCommonItemInfo context; its click handler opens the item info window for
 * that item's id.
 */
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

[ContextLink( typeof( CDCommonItemInfo ) )]
public class RsUICommonItemInfo : RsUIListViewItem
{
    public RsObjectHandler m_ObjectHandler;
    public UISprite m_ItemIconSprite;

    /// <summary>
    /// Does nothing when there is no context or when its ItemId is 0.
    /// </summary>
    public void OnClick_ShowItemInfo()
    {
        CDCommonItemInfo tmpData = GetContext<CDCommonItemInfo>();

        if (tmpData != null &&
            tmpData.ItemId != 0)
        {
            RsUIMode.WindowItemInfo.ShowItemInfo( tmpData.ItemId, eItemState.None );
        }
    }
}
