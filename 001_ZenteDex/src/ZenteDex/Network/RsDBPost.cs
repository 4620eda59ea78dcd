/*
 * Represents one mailbox entry that carries a reward: its kind and amount in Post_ValueKind,
 * Post_Value and Post_SubValue, the sender, a message, and optionally a stack or unique item. The
 * general constructors go through InitPost. The two item constructors instead set a Sysop sender,
 * the ITEM kind and a local creation time, and do not set Post_UniqueKey; RsDBPostBox files these
 * posts under a key it generates itself.
 */
using UnityEngine;

using System;

using ZenteDex.GameData;

namespace ZenteDex.Network
{
	[Version(1)]
	public class RsDBPost : RsDBVersion, ICloneable
	{
		public Ref_MailBox MailBoxType;
		public ePostSenderKind Post_SenderKind;
		public Ref_RewardType Post_ValueKind;
		public string CreateDate;
		public RsDBItem m_Stackitem;
		public RsDBUniqItem m_UniqItem;
		
		SafeInt64		m_UniqueKey = new SafeInt64();
		public long	Post_UniqueKey
		{
			get		{ return m_UniqueKey.Get(); }
			set		{ m_UniqueKey.Set(value); }
		}
		
		SafeInt			m_Value = new SafeInt();
		public int Post_Value
		{
			get		{ return m_Value.Get(); }
			set		{ m_Value.Set(value); }
		}
		
		SafeInt			m_SubValue = new SafeInt();
		public int Post_SubValue
		{
			get		{ return m_SubValue.Get(); }
			set		{ m_SubValue.Set(value); }
		}

		SafeInt			m_DailyRewardDay = new SafeInt();
		public int Post_DailyRewardDay
		{
			get		{ return m_DailyRewardDay.Get(); }
			set		{ m_DailyRewardDay.Set(value); }
		}

		public string Post_SenderName = string.Empty;
		public string Post_Message = string.Empty;

		public RsDBPost()
		{
			InitPost(0, ePostSenderKind.None, Ref_RewardType.NONE, 0, 1, string.Empty, string.Empty);
		}

		public RsDBPost(long UniqueKey, ePostSenderKind SenderKind, Ref_RewardType ValueKind, int Value, int SubValue = 1, string SenderName = "", string Message = "")
		{
			InitPost(UniqueKey, SenderKind, ValueKind, Value, SubValue, SenderName, Message);
		}

		/// <summary>
		/// Post_Value takes the unique item's id and Post_SubValue is fixed at 1; a null item
		/// throws when Item_ID is read.
		/// </summary>
		public RsDBPost(Ref_MailBox RefMailBox, RsDBUniqItem Uniqitem)
		{
			m_UniqItem = Uniqitem;
			m_Stackitem = null;

			MailBoxType = RefMailBox;

			Post_SenderKind = ePostSenderKind.Sysop;
			Post_ValueKind = Ref_RewardType.ITEM;
			Post_Value = m_UniqItem.Item_ID;
			Post_SubValue = 1; 

			// Local time as fourteen digits from year to second, so these strings sort in time
			// order; posts built through InitPost leave CreateDate null.
			CreateDate = System.DateTime.Now.ToString("yyyyMMddHHmmss");
		}

		/// <summary>
		/// Post_SubValue carries nCount while Post_Value holds the stack item's id.
		/// </summary>
		public RsDBPost(Ref_MailBox RefMailBox, RsDBItem Stackitem, int nCount)
		{
			m_UniqItem = null;
			m_Stackitem = Stackitem;

			MailBoxType = RefMailBox;
			
			Post_SenderKind = ePostSenderKind.Sysop;
			Post_ValueKind = Ref_RewardType.ITEM;
			Post_Value = Stackitem.Item_ID;
			Post_SubValue = nCount; 
			
			CreateDate = System.DateTime.Now.ToString("yyyyMMddHHmmss");
		}

		public object Clone()
		{
			RsDBPost obj = (RsDBPost)MemberwiseClone();
			
			obj.Post_SenderName = String.Copy(Post_SenderName);
			obj.Post_Message = String.Copy(Post_Message);
			// CreateDate is null for posts built through InitPost, so it is copied only when
			// present. Any attached item is replaced by the result of its own Clone.
			obj.CreateDate = (CreateDate != null) ? String.Copy(CreateDate) : null;
			
			if (m_Stackitem != null)
			{
				obj.m_Stackitem = (RsDBItem)m_Stackitem.Clone();
			}
			if (m_UniqItem != null)
			{
				obj.m_UniqItem = (RsDBUniqItem)m_UniqItem.Clone();
			}
			return obj;
		}
		public void InitPost(long UniqueKey, ePostSenderKind SenderKind, Ref_RewardType ValueKind, int Value, int SubValue = 1, string SenderName = "", string Message = "")
		{
			Post_UniqueKey = UniqueKey;
			Post_SenderKind = SenderKind;
			Post_ValueKind = ValueKind;
			Post_Value = Value;
			Post_SubValue = SubValue;
			Post_SenderName = SenderName;
			Post_Message = Message;
		}
	}
}
