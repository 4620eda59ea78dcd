//--------------------------------------------------
// 페이징 번호 슬롯
//--------------------------------------------------
using UnityEngine;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

// 페이지 슬롯
public class RsUILayoutPagingSlot : RsUILayoutDrawItem
{
	public class SlotData : RsUILayoutItem.DrawData
	{
	}

	/// <summary>
	/// Only the base spawn runs. SlotData adds no fields, so nothing page-specific is drawn here.
	/// </summary>
	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);

		return eRsLayoutSpawnResult.None;
	}
	
}
