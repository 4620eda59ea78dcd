using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;

/// <summary>
/// 인벤토리 아이템 슬롯
/// </summary>
[ContextLink(typeof(CDOutGameItemSlot))]
public class RsUIInventoryItemSlot : RsUIListViewItem
{
	public bool IsEmpty; //비어있는지 여부. 비어있으면 Max 최대. EmptySlot호출.

	public RsUIBaseItemSlotInfo m_ItemSlotInfo;

	public void SetItemSlot(CDInventoryStackItem item)
	{
		if (item == null)
		{
			RsDebug.LogError("RsUIInventoryItemSlot.SetItemSlot() InventorySlotInfo is Null!");
			return;
		}
		IsEmpty = item.IsEmpty;
		if (IsEmpty == true)
		{
			EmptySlot();
			// An empty slot is expected to carry Item_ID 0; any other id is logged but the slot is
			// still shown empty.
			if (item.Item_ID != 0)
			{
				RsDebug.LogError("EmptySlot : " + item.Item_ID);
			}
			return;
		}

		// The item's cached data is preferred; the table lookup by id is only a fallback, and if
		// both fail the slot keeps its previous display.
		DBC_ItemData dbcItemData = item.ItemData;
		if (dbcItemData == null)
		{
			dbcItemData = DBC_ItemData.GetData(item.Item_ID);
			if (dbcItemData == null)
			{
				RsDebug.LogError("RsUIInventoryItemSlot.SetItemSlot() Item_ID : {0}, DBC_itemData is Null!", item.Item_ID);
				return;
			}
		}

		SetItemSlot(dbcItemData, item.Item_Count);
	}

	///<summary>
	///데이터베이스 연동 아이템 슬롯. 인벤토리 UniqItem
	///</summary>
	///<param name="item">슬롯 정보</param>
	public void SetItemSlot(CDInventoryUniqItem item)
	{
		if (item == null)
		{
			RsDebug.LogError("RsUIInventoryItemSlot.SetItemSlot() InventorySlotInfo is Null!");
			return;
		}
		IsEmpty = item.IsEmpty;
		if (IsEmpty == true)
		{
			EmptySlot();
			if (item.Item_ID != 0)
			{
				RsDebug.LogError("EmptySlot : " + item.Item_ID);
			}
			return;
		}

		DBC_ItemData dbcItemData = item.ItemData;
		if (dbcItemData == null)
		{
			dbcItemData = DBC_ItemData.GetData(item.Item_ID);
			if (dbcItemData == null)
			{
				RsDebug.LogError("RsUIInventoryItemSlot.SetItemSlot() Item_ID : {0}, DBC_itemData is Null!", item.Item_ID);
				return;
			}
		}

		// Unique items are never stacked, so the count shown is always 1.
		SetItemSlot(dbcItemData, 1);
	}

	/// <summary>
	/// 데이터베이스 연동 아이템 슬롯.
	/// </summary>
	/// <param name="dbcItemData">데이터베이스 IternData</param>
	/// <param name="Item_Count">아이템 갯수</param>
	public void SetItemSlot(DBC_ItemData dbcItemData, int Item_Count = 1)
	{
		// Without slot info the call does nothing, so both display and emptying depend on
		// m_ItemSlotInfo being assigned.
		if (m_ItemSlotInfo != null)
		{
			m_ItemSlotInfo.SetItemSlot(dbcItemData, Item_Count);
		}
	}

	//빈칸으로 만드는 함수. 비우는 것.
	public void EmptySlot()
	{
		// 각 UI프로세서마다 빈 슬롯에 대한 처리를 다르게 할 수 있다.
		if (m_ItemSlotInfo != null)
		{
			m_ItemSlotInfo.EmptySlot();
		}
	}
}
