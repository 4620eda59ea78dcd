/*
 * Shows one achievement title in the title list, with medal, name, description and use or unuse
 * buttons. ItemSlotData holds the achievement info and decides whether it is the current title by
 * comparing it with the profile's TitleID. Spawn draws the slot from the achievement table, sets
 * the buttons and stores the id in mAchieveId for the click handlers. Use and unuse send that id,
 * or 0, to the achievement window and switch the buttons at once, without waiting for a result.
 */
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;
using System.Collections.Generic;
using UnityEngine;


public class RsUILayoutTitleNameSlot : RsUILayoutDrawItem
{
	public UILabel Label_Title;
	public UILabel Label_Info;
    public UISprite Sprite_Medal;
    public UISprite Sprite_Mark;
	public RsUIButton Btn_UseTitle;
	public RsUIButton Btn_UnUseTitle;

    /// <summary>
    /// Set at spawn only when info is present; before that, Use sends 0, the same value Unuse
    /// sends.
    /// </summary>
    private int mAchieveId = 0;

	public class ItemSlotData : RsUILayoutItem.DrawData
	{
        /// <summary>
        /// This default instance is what RsNetFunction.CopyTo fills in the second constructor; the
        /// first constructor replaces it with the given object.
        /// </summary>
        ZenteDex.GameContext.CDAchievementInfo m_AchieveSetInfo = new ZenteDex.GameContext.CDAchievementInfo();

        public bool isUsingTile = false;
		public ItemSlotData(ZenteDex.GameContext.CDAchievementInfo dbcAchieveSetInfo)
		{
			m_AchieveSetInfo = dbcAchieveSetInfo;
		}

		public ItemSlotData(RsDBAchievementInfo dbcAchieveSetInfo)
		{
			RsNetFunction.CopyTo(m_AchieveSetInfo, dbcAchieveSetInfo);
		}

        public ZenteDex.GameContext.CDAchievementInfo AchieveSetInfo
		{
			get{return m_AchieveSetInfo;}
		}

        /// <summary>
        /// A TitleID of 0 means no title in use, so no slot is marked then, even one whose
        /// achievement id is 0.
        /// </summary>
        public void CheckUsingTitle()
        {
            if (RsGlobalUserMgr.Get.MyData.Profile.TitleID == 0)
            {
                isUsingTile = false;
            }
            else
            {
                if (AchieveSetInfo.m_AchievementId == RsGlobalUserMgr.Get.MyData.Profile.TitleID)
                {
                    isUsingTile = true;
                }
                else
                {
                    isUsingTile = false;
                }
            }
        }
	}

	protected override void Awake()
	{
	}

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);

		if (owner.mDrawData != null)
		{
			// An exact type match: a subclass of ItemSlotData is not drawn and returns None.
			if (owner.mDrawData.GetType() == typeof(ItemSlotData))
			{
				ItemSlotData Data = owner.mDrawData as ItemSlotData;
				if (Data.AchieveSetInfo != null)
				{
                    Data.CheckUsingTitle();

					SetTitleSlot(Data.AchieveSetInfo as ZenteDex.GameContext.CDAchievementInfo);
                    CheckButtonUpdate(Data.isUsingTile);

                    mAchieveId = Data.AchieveSetInfo.m_AchievementId;
				}
				EventExecuteUpdateInfo();
				return eRsLayoutSpawnResult.UpdateRect;
			}
		}

		return eRsLayoutSpawnResult.None;
	}

    public void SetTitleSlot(ZenteDex.GameContext.CDAchievementInfo data)
	{
        // An id missing from the table returns before any widget changes, so a reused slot keeps
        // its earlier icon and text.
        ZenteDex.GameData.DBC_AchieveInfoTable AchieveInfoTable = ZenteDex.GameData.DBC_AchieveInfoTable.GetData(data.m_AchievementId);
        if (AchieveInfoTable == null)
            return;

        if (Sprite_Medal != null)
        {
            Sprite_Medal.spriteName = AchieveInfoTable.IconId;
        }

        if (Label_Title != null)
        {
            Label_Title.text = AchieveInfoTable.TitleName;
        }

        if (Label_Info != null)
        {
            Label_Info.text = AchieveInfoTable.AchieveDescription;
        }
	}

    public void OnClickUse()
    {
        RsUIMode.WindowAchievementMain.SetUseAchieveTitle(mAchieveId);
        CheckButtonUpdate(true);
    }

    public void OnClickUnUse()
    {
        RsUIMode.WindowAchievementMain.SetUseAchieveTitle(0);
        CheckButtonUpdate(false);
    }

    /// <summary>
    /// The use and unuse buttons are never both shown, and the mark sprite appears together with
    /// the unuse button.
    /// </summary>
    void CheckButtonUpdate(bool isUsing)
    {
        if (isUsing)
        {
            Btn_UseTitle.gameObject.SetActive(false);
            Btn_UnUseTitle.gameObject.SetActive(true);
            Sprite_Mark.gameObject.SetActive(true);
        }
        else
        {
            Btn_UseTitle.gameObject.SetActive(true);
            Btn_UnUseTitle.gameObject.SetActive(false);
            Sprite_Mark.gameObject.SetActive(false);
        }
    }
}
