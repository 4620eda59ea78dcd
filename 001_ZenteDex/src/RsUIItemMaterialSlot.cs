/*
 * A material slot in a list view; clicking it opens the item info window only when a linked
 * context exists and is not an empty material slot.
 */
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;

/// <summary>
/// 아이템 재료칸
/// </summary>
[ContextLink(typeof(CDItemMaterialSlot))]
public class RsUIItemMaterialSlot : RsUIListViewItem
{
	public RsObjectHandler m_ObjectHandler;

	public UISprite m_ItemIconSprite;

	public RsUIBaseItemSlotInfo m_BaseItemInfo;

	public void OnClick_ItemMaterialSlot()
	{
		CDItemMaterialSlot Context = GetContext<CDItemMaterialSlot>();

		if(Context != null && Context.IsEmptyMaterialSlot == false)
		{
			RsUIMode.WindowItemInfo.ShowItemInfo(Context.ItemID, ZenteDex.Network.eItemState.IsGetItem);
		}
	}
}
