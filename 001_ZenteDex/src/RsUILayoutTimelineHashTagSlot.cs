/*
 * Shows one hashtag string in a timeline list. TagSlotData carries the text and can pass size
 * counts on to SetLengthCount. On spawn the label is set and the update event fires, and the
 * result is None rather than UpdateRect.
 */
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;


public class RsUILayoutTimelineHashTagSlot : RsUILayoutDrawItem
{
	public UILabel Tag;

	public class TagSlotData : RsUILayoutItem.DrawData
	{
		public string strTag;

		public TagSlotData()
		{
		}

		public TagSlotData(string Tag)
		{
			strTag = Tag;
		}

		public TagSlotData(string Tag, int w, int h, int wMax, int hMax)
		{
			strTag = Tag;
			SetLengthCount(w, h, wMax, hMax);
		}
	}

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);

		if (owner.mDrawData != null)
		{
			TagSlotData Data = owner.mDrawData as TagSlotData;
			if (Data != null)
			{
				Tag.text = Data.strTag;
				EventExecuteUpdateInfo();
			}
		}
		return eRsLayoutSpawnResult.None;
	}

	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();
	}
}
