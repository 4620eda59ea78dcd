/*
 * Shows one crafting material as a list slot. On spawn, it sets the icon object's clipping to the
 * nearest scroll view panel once, draws the icon, and records on the shared CDItemMaterialSlot
 * whether the icon was shown. It then fills the base item info and binds the slot as the context.
 * A click opens the item info window for that slot's item ID, and despawning releases the icon
 * object.
 */
using UnityEngine;
using ZenteDex.GameContext;
using ZenteDex.Network;
using ZenteDex.GameData;

[ContextLink(typeof(CDItemMaterialSlot))]
public class RsUILayoutMaterialItemSlot : RsUILayoutDrawItem
{
	public RsObjectHandler		m_ObjectHandler	= null;
	public UISprite				m_ItemIconSprite= null;

	public RsUIBaseItemSlotInfo	m_BaseItemInfo	= null;	// 아이템 정보



	/// <summary>
	/// itemdata 클래스 정의
	/// </summary>
	public class ItemSlotData : RsUILayoutItem.DrawData
	{
		public ItemSlotData(CDItemMaterialSlot slotData)
		{
			this.cdItemMaterialSlot = slotData;
		}

		public CDItemMaterialSlot cdItemMaterialSlot { get; protected set; }
	}


	/// <summary>
	/// 초기화
	/// </summary>
	/// <param name="owner"></param>
	/// <returns></returns>
	public override eRsLayoutSpawnResult OnSpawnedDrawItem( RsUILayoutItem owner )
	{
		base.OnSpawnedDrawItem(owner);


		// Assigned only while still null, so a reused handler keeps the panel it found first
		// instead of searching the parents again.
		if (m_ObjectHandler != null && m_ObjectHandler.ClippingRectFirst == null)
		{
			RsUILayoutScrollView	sv	= RsUtil.FindInParents<RsUILayoutScrollView>(this.gameObject);
			if (sv != null && sv.mPanel != null)
			{
				m_ObjectHandler.ClippingRectFirst	= sv.mPanel;
			}
		}



		// An exact type match, so subclasses of ItemSlotData are not drawn here.
		if ( owner.mDrawData != null && owner.mDrawData.GetType() == typeof(ItemSlotData))
		{
			ItemSlotData			itemSlotData	= owner.mDrawData as ItemSlotData;

			if (itemSlotData != null)
			{
				//아이템 출력
				bool value = false;
				RsUtil.SetTk2dSprite( m_ObjectHandler, itemSlotData.cdItemMaterialSlot.ItemData, m_ItemIconSprite, out value );
				// The out value from SetTk2dSprite is written back onto the shared slot object so
				// other code reading CDItemMaterialSlot can see whether the icon appeared.
				itemSlotData.cdItemMaterialSlot.IsShowItemIcon = value;

				// 아이템 정보 세팅
				if(m_BaseItemInfo != null)
				{
					m_BaseItemInfo.SetItemSlot( itemSlotData.cdItemMaterialSlot.ItemData,
					                           1, 0, 0 );
				}

				SetContext(itemSlotData.cdItemMaterialSlot);

			}
		}

		return eRsLayoutSpawnResult.None;
	}

	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();

		if (m_ObjectHandler != null)
		{
			m_ObjectHandler.DespawnObject();
		}

	}

	/// <summary>
	/// Left empty, so layout updates do not redraw this slot; it is drawn only on spawn.
	/// </summary>
	public override void OnUpdateDrawItem( RsUILayoutItem layoutItem )
	{
		
	}

	/// <summary>
	/// 버튼 클릭시
	/// </summary>
	protected override void OnClick()
	{
		if (OwnerItem != null)
		{
			// Uses GetDrawData instead of the exact type check used at spawn.
			ItemSlotData		itemSlotData	= OwnerItem.GetDrawData<ItemSlotData>();
			
			if (itemSlotData != null && itemSlotData.cdItemMaterialSlot != null)
			{
				RsUIMode.WindowItemInfo.ShowItemInfo(itemSlotData.cdItemMaterialSlot.ItemID);
			}
		}


	}

}
