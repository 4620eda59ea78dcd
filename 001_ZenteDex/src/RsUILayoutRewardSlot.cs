/*
 * Shows a single reward in a reward list. The reward is chosen by priority: gold, then heart, then
 * cash, then a stack item, then a dressroom item. A currency reward shows the gold object with
 * matching currency icons and hides the item amount. An item reward hides the gold object and
 * takes its icon from the atlas named in the item table row.
 */
using ZenteDex.GameData;
using ZenteDex.Network;

public class RsUILayoutRewardSlot : RsUILayoutDrawItem
{
	/// <summary>
	/// Several fields may be set, but only the first positive or non-null one in priority order is
	/// displayed.
	/// </summary>
	public class ItemSlotData : RsUILayoutItem.DrawData
	{
		public float gold = 0;
		public int heart = 0;
        public int cash = 0;
        public UserStackItem item = null;
        public UserDressroomItem dressroomItem = null;

        public ItemSlotData( float gold = 0, int heart = 0, int cash = 0, UserStackItem item = null, UserDressroomItem dressroomItem = null)
		{
			this.gold = gold;
			this.heart = heart;
            this.cash = cash;
			this.item = item;
            this.dressroomItem = dressroomItem;
		}
	}

	public UISprite Icon_Item;
	public UILabel Label_Item_Amount;


	public UnityEngine.GameObject Obejct_Gold;
	public UISprite Icon_Gold_s;
	public UILabel Label_Gold_Amount;

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);

		// The exact type comparison means subclasses of ItemSlotData are not displayed.
		if( owner.mDrawData != null && owner.mDrawData.GetType() == typeof(RsUILayoutRewardSlot.ItemSlotData))
		{
			ItemSlotData tmpData = owner.mDrawData as ItemSlotData;
			if(tmpData != null)
			{
				var RewardType = Ref_RewardType.NONE;
				if ( tmpData.gold > 0)				// gold
				{
					RewardType = Ref_RewardType.GOLD;
					// Formatted without grouping, so a gold value of 1500 shows "1500".
					Label_Gold_Amount.text = string.Format( "{0}", tmpData.gold);
				}
				else if (tmpData.heart > 0)			//heart
				{
					RewardType = Ref_RewardType.HEART;
					Label_Gold_Amount.text = string.Format( "{0}", tmpData.heart);
				}
                else if (tmpData.cash > 0)			//cash
                {
                    RewardType = Ref_RewardType.CASH;
                    Label_Gold_Amount.text = string.Format("{0}", tmpData.cash);
                }
				else if (tmpData.item != null)		//item
				{
					// Hidden before the table lookup, so it stays hidden even when the item row is
					// missing.
					Obejct_Gold.SetActive(false);
					//reward item.
					DBC_ItemData ItemData = DBC_ItemData.GetData(tmpData.item.itemId);

					if( ItemData != null)
					{
                        RsUIAtlasManager.Get.SetSpriteInfo(Icon_Item, ItemData.AtlasType, ItemData.IconId);

						// The amount label appears only for counts above 1, so a single item shows
						// just its icon.
						if( tmpData.item.count > 1)
						{
							Label_Item_Amount.gameObject.SetActive(true);
							Label_Item_Amount.text = string.Format( "{0}", tmpData.item.count);
						}
						else
						{
							Label_Item_Amount.gameObject.SetActive(false);
						}
					}
				}
                else if (tmpData.dressroomItem != null)		//item
                {
                    Obejct_Gold.SetActive(false);
                    DBC_ItemData ItemData = DBC_ItemData.GetData(tmpData.dressroomItem.itemId);

					if( ItemData != null)
					{
                        // Dressroom items never show an amount.
                        Label_Item_Amount.gameObject.SetActive(false);

                        RsUIAtlasManager.Get.SetSpriteInfo(Icon_Item, ItemData.AtlasType, ItemData.IconId);
					}
				}

				// Only the three currency branches set RewardType, so this block runs only for
				// them. If every field is zero or null, nothing on the slot is changed.
				if( RewardType == Ref_RewardType.GOLD || RewardType == Ref_RewardType.HEART || RewardType == Ref_RewardType.CASH )
				{
					Obejct_Gold.SetActive(true);
					Label_Item_Amount.gameObject.SetActive(false);

					// The large icon and the small gold icon are both set from the reward type.
					// The small one passes the extra true flag.
					RsUtil.SetRewardIcon(Icon_Item, RewardType);
					RsUtil.SetRewardIcon(Icon_Gold_s, RewardType, true);
				}
			}
		}

		return eRsLayoutSpawnResult.None;
	}

	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();
	}
}
