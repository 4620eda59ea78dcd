/*
 * Fills one invite-promotion reward row: the required invite count, the reward amount, the item
 * icon (or an image from a URL), and a done marker once the user's invites reach the requirement.
 */
using UnityEngine;

using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUILayoutInviteRewardSlot : RsUILayoutDrawItem
{
	public RsUIUrlImageLoader m_UrlLoader = null;
	public RsObjectHandler m_ObjectHandler = null;
	public UISprite m_ItemIconSprite = null;
	public UISprite m_SkinColorBGLayerA = null;
	public UISprite m_SkinColorBGLayerB = null;
	public UISprite m_ValueIconSprite = null;
	public UILabel m_ValueRewardLabel = null;
	public UILabel m_RewardCountLabel = null;
	public UILabel m_InviteCountLabel = null;
	public UIWidget m_IsDoneWidget = null;
	public UIWidget m_ItemIconWidget = null;

	//------------------------------------------------------------------------
	public class InviteRewardData : RsUILayoutItem.DrawData
	{
		public PromotionReward promotionReward;
		/// <summary>
		/// The user's current number of invites, compared with the reward's condition.
		/// </summary>
		public int CurrentInviteCount;
        
		public InviteRewardData(PromotionReward promotionReward, int CurrentInviteCount)
		{
			this.promotionReward = promotionReward;
			this.CurrentInviteCount = CurrentInviteCount;
        }
	}
	

    /// <summary>
    /// Clip rect for the icon preview, taken from the layout's parent on each spawn.
    /// </summary>
    UIRect ParentRect = null;

    public RsUILayoutInviteRewardSlot() : base()
	{
	}

	public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
	{
		base.OnSpawnedDrawItem(owner);
		
        // Read before the data check, so every spawn refreshes it even without draw data.
        ParentRect = owner.mLayout.transform.parent.GetComponent<UIRect>();

        if (owner.mDrawData != null)
		{
			InviteRewardData rewardData = owner.mDrawData as InviteRewardData;
            
			if (rewardData != null && rewardData.promotionReward != null)
			{
				RsUtil.SetLabelText(m_InviteCountLabel, rewardData.promotionReward.rewardCondition);
                
				RsUtil.SetActive(m_ItemIconWidget, true);
				RsUtil.SetActive(m_ValueRewardLabel, false);

                RsUtil.SetLabelText(m_RewardCountLabel, rewardData.promotionReward.rewardAmount.ToString());
				// The amount label shows only above 1: an amount of 1 hides it, and 3 shows "3".
				RsUtil.SetActive(m_RewardCountLabel, rewardData.promotionReward.rewardAmount > 1);
				DBC_ItemData itemData = DBC_ItemData.GetData(rewardData.promotionReward.rewardItemId);
				if (itemData != null)
				{
					if (m_ObjectHandler != null)
					{
						bool IsTk2D = false;
						if (m_ItemIconSprite != null)
                        {
                            m_ItemIconSprite.UpdateAnchors();
                            m_ObjectHandler.ClippingRectFirst = ParentRect;
                            RsUtil.SetTk2dSprite(m_ObjectHandler, itemData, m_ItemIconSprite, out IsTk2D);
						}
					}
					
					if (m_SkinColorBGLayerA != null && m_SkinColorBGLayerB != null)
					{
						RsUtil.SetIconSkinColorBGLayer(itemData, m_SkinColorBGLayerA, m_SkinColorBGLayerB, itemData.SkinColorAId, itemData.SkinColorBId);
					}
				}

				RsUtil.SetActive(m_UrlLoader, !string.IsNullOrEmpty(rewardData.promotionReward.imageUrl));
				// An image URL hides the item icon widget and loads the image instead, so it takes
				// the place of the item icon.
				if (!string.IsNullOrEmpty(rewardData.promotionReward.imageUrl))
				{
					RsUtil.SetActive(m_ItemIconWidget, false);

					if (m_UrlLoader != null)
					{
						RsUtil.SetProfileImage(rewardData.promotionReward.imageUrl, m_UrlLoader);
					}
				}

				int CurrentInviteCount = 0;
				// The condition string is parsed as an invite count; text that isn't a number
				// gives 0, so the done marker always shows. With the condition "5", the marker
				// shows at 5 or more invites and stays hidden at 3.
				int.TryParse(rewardData.promotionReward.rewardCondition, out CurrentInviteCount);

				RsUtil.SetActive(m_IsDoneWidget, CurrentInviteCount <= rewardData.CurrentInviteCount);
			}
		}

		EventExecuteUpdateInfo();

		return eRsLayoutSpawnResult.None;
	}

	public void OnDrawItemClick()
	{
		if (OwnerDrawData != null)
		{
			InviteRewardData rewardData = OwnerDrawData as InviteRewardData;

			if (rewardData != null)
			{
				
			}			
		}
	}

	/// <summary>
	/// Removes the icon preview object that OnSpawnedDrawItem may have created.
	/// </summary>
	public override void OnDespawnedDrawItem()
	{
		base.OnDespawnedDrawItem();

		if (m_ObjectHandler != null)
			m_ObjectHandler.DespawnObject();
	}
}
