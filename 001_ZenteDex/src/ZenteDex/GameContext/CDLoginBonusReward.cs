/*
 * Value holders for login bonus rewards. CDLoginBonusRewardResult describes the reward granted for
 * a day, and CDLoginBonusRewardInfo describes one slot of the weekly reward list. Each class has a
 * constructor for the DBC_DailyReward table path and one for the PromotionReward path, and their
 * fields are set only in constructors. Days are stored zero-based, matching CDLoginBonus.dayNum.
 */
using System;
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
using ZenteDex.GameContext;

namespace ZenteDex.GameContext
{
	public class CDLoginBonusRewardResult
	{
		private Ref_RewardType 	m_type			= Ref_RewardType.NONE;
		private Int32 			m_day			= 0;
		private Int32 			m_itemID		= 0;
		private Int32 			m_amount		= 0;
		private Int32 			m_npcID			= 0;
		private String 			m_desc			= null;
		private String 			m_message		= null;

		// daily login bonus
		public CDLoginBonusRewardResult(Int32 day, Int32 id, Int32 amount, String desc)
		{
			m_day		= day;
			m_itemID	= id;
			m_amount	= amount;
			m_npcID		= 0;
			m_desc		= desc;

			// The type is derived from the item id. The passed desc survives only when the id is 0
			// or DBC_ItemData has no such item; otherwise the item's name replaces it.
			m_type = RsUtil.GetRewardTypeByItemID(id);
			m_message = RsString.Get(Ref_UIString.Dsc_LoginBonus_Postbox);

			if(m_itemID != 0)
			{
				DBC_ItemData dbcData = DBC_ItemData.GetData(m_itemID);

				if(dbcData != null)
				{
					m_desc = dbcData.Name;

					// Only GOODFEELING items take their NPC from the item data; for other types
					// npcID stays 0.
					if(m_type == Ref_RewardType.GOODFEELING)
					{
						m_npcID = dbcData.GFTargetNpcId;
					}
				}
			}
		}

		// daily login bonus
		public CDLoginBonusRewardResult(RES_LOGINBONUS res, DBC_DailyReward dbcdata)
		{
			// The table's day is one-based; for example, DailyRewDay 3 is stored as 2 to line up
			// with dayNum and the list indices.
			m_day		= dbcdata.DailyRewDay - 1;
			m_type		= dbcdata.RewType;
			m_desc		= dbcdata.RewDesc;
			m_npcID		= res.m_NpcID;
			m_itemID	= res.m_ItemID;
			m_amount	= res.m_ItemAmount;
			m_message	= RsString.Get(Ref_UIString.Dsc_LoginBonus_Postbox);

			if(m_itemID != 0)
			{
				DBC_ItemData dbcData = DBC_ItemData.GetData(m_itemID);

				if(dbcData != null)
				{
					m_desc = dbcData.Name;
				}
			}
		}

		// daily login bonus
		public CDLoginBonusRewardResult(Int32 itemid, Int32 amount, String desc, String message)
		{
			// Day -1 matches no weekly index. The type is fixed to ITEM, and the message is used
			// as given rather than the postbox string.
			m_day		= -1;
			m_type		= Ref_RewardType.ITEM;
			m_npcID		= 0;
			m_itemID	= itemid;
			m_amount	= amount;
			m_desc		= desc;
			m_message	= message;
		}

		public Ref_RewardType rewardType
		{
			get { return m_type; }
		}

		public Int32 rewardDay
		{
			get { return m_day; }
		}

		public Int32 itemID
		{
			get { return m_itemID; }
		}

		public Int32 itemAmount
		{
			get { return m_amount; }
		}

		public Int32 npcID
		{
			get { return m_npcID; }
		}

		public String desc
		{
			get { return m_desc; }
		}

		public String message
		{
			get { return m_message; }
		}
	}

	public class CDLoginBonusRewardInfo
	{
		private Ref_RewardType 	m_type			= Ref_RewardType.NONE;
		private Int32 			m_day			= 0;
		private Int32 			m_itemID		= 0;
		private Int32 			m_amount		= 0;
		private Int32 			m_targetNpcID	= 0;
		private Int32 			m_senderNpcID	= 0;
		private Boolean			m_isRandom		= false;
		private String 			m_icon			= null;
		
		public CDLoginBonusRewardInfo(DBC_DailyReward dbcdata)
		{
			m_day				= dbcdata.DailyRewDay - 1;
			m_icon				= dbcdata.IconId;
			m_type				= dbcdata.RewType;
			m_senderNpcID		= dbcdata.NpcId;
			m_targetNpcID		= 0;
			m_itemID			= 0;
			m_amount			= 0;

			if(m_type == Ref_RewardType.GOODFEELING)
			{
				// Exactly one candidate NPC gives a fixed target, with the amount taken from the
				// first entry of RewGfValueArray. Zero or several candidates mark the slot random
				// and leave target and amount at 0.
				if(dbcdata.RewGfNpcIdArray.Length == 1)
				{
					m_isRandom		= false;
					m_targetNpcID	= dbcdata.RewGfNpcIdArray[0];
					m_amount		= dbcdata.RewGfValueArray[0];
				}
				else
				{
					m_isRandom		= true;
				}
			}
			else if(m_type == Ref_RewardType.ITEM)
			{
				// Same rule for items: a single id fixes item and count, and any other length
				// marks the slot random.
				if(dbcdata.RewItemIdArray.Length == 1)
				{
					m_isRandom		= false;
					m_itemID		= dbcdata.RewItemIdArray[0];
					m_amount		= dbcdata.RewItemCntArray[0];
				}
				else
				{
					m_isRandom		= true;
				}
			}
			else 
			{
				// Other reward types carry only a status value and are never random.
				m_isRandom			= false;
				m_amount			= dbcdata.RewStatusValue;
			}
		}

		public CDLoginBonusRewardInfo(Int32 day, PromotionReward data)
		{
			m_day				= day;
			m_icon				= data.imageUrl;
			m_senderNpcID		= 0;
			m_targetNpcID		= 0;

			// senderId must be numeric when present; a non-numeric value makes Convert.ToInt32
			// throw.
			if(String.IsNullOrEmpty(data.senderId) == false)
			{
				m_senderNpcID	= Convert.ToInt32(data.senderId);
			}

			// An item id of 0 marks a random slot with no item or amount, and m_type then stays
			// NONE.
			if(data.rewardItemId != 0)
			{
				m_isRandom		= false;
				m_type			= RsUtil.GetRewardTypeByItemID(data.rewardItemId);
				m_itemID		= data.rewardItemId;
				m_amount		= data.rewardAmount;

				if(m_type == Ref_RewardType.GOODFEELING)
				{
					DBC_ItemData item = DBC_ItemData.GetData(data.rewardItemId);

					if(item != null)
					{
						m_targetNpcID = item.GFTargetNpcId;
					}
				}
			}
			else
			{
				m_isRandom		= true;
				m_itemID		= 0;
				m_amount		= 0;
			}
		}

		public Ref_RewardType rewardType
		{
			get { return m_type; }
		}

		public Int32 rewardDay
		{
			get { return m_day; }
		}

		public Int32 itemID
		{
			get { return m_itemID; }
		}

		public Int32 itemAmount
		{
			get { return m_amount; }
		}

		public Int32 targetNpcID
		{
			get { return m_targetNpcID; }
		}
		
		public Int32 senderNpcID
		{
			get { return m_senderNpcID; }
		}

		public String iconID
		{
			get { return m_icon; }
		}

		public Boolean isRandom
		{
			get { return m_isRandom; }
		}
	}
}
