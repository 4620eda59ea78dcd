/*
 * Shows an item's icon on the drag indicator's sprite, and hides the sprite when the item has no
 * data or no icon id.
 */
using UnityEngine;
using ZenteDex.GameData;

public class RsDragIndicatorCtrl : RsUIIndicator 
{
	public UISprite Sprite_Drag_Object;

	public void SetItemSprite(int ItemId)
	{

		Sprite_Drag_Object.gameObject.SetActive(true);

		DBC_ItemData data = DBC_ItemData.GetData(ItemId, true);
		
		// The sprite was switched on above, so this branch must switch it off again.
		if(data==null || string.IsNullOrEmpty(data.IconId) == true)
		{
			SetHideSprite();
		}
		else
		{
			RsUIAtlasManager.Get.SetSpriteInfo(Sprite_Drag_Object,data.AtlasType,data.IconId);
		}
		
	}

	public void SetHideSprite()
	{
		Sprite_Drag_Object.gameObject.SetActive(false);
	}
}
