/*
 * Shows one line of log text per layout item.
 */
using UnityEngine;

using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;



public class RsUILayoutLogSlot : RsUILayoutDrawItem
{
	//------------------------------------------------------------------------
	public class ItemSlotData : RsUILayoutItem.DrawData
	{
		public string mLog = "";
		
		public ItemSlotData(string strLog)
		{
			mLog = strLog;
        }
	}


	public delegate void _OnDrawItemClick(RsUILayoutItem item);



	public UILabel laLog = null;
	

	

	public RsUILayoutLogSlot() : base()
	{
	}

	/// <summary>
	/// Sets the label text and returns UpdateRect only when the data is exactly ItemSlotData; any
	/// other data, including derived types, gives None and leaves the label unchanged.
	/// </summary>
	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);

		if (owner.mDrawData != null && owner.mDrawData.GetType() == typeof(ItemSlotData))
		{
			ItemSlotData slotData = owner.mDrawData as ItemSlotData;
            laLog.text = slotData.mLog;

			return eRsLayoutSpawnResult.UpdateRect;
		}

		return eRsLayoutSpawnResult.None;
	}

	
}
