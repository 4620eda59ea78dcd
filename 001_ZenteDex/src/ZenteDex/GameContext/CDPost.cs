/*
 * Holds one mailbox entry read from the server: reward kind and amounts, sender, message, mailbox
 * and creation date, plus an optional attached inventory item. SetByDB fills the fields from an
 * RsDBPost and builds at most one attachment.
 */
using UnityEngine;
using System.Collections.Generic;

using EZData;

using ZenteDex.GameData;
using ZenteDex.Network;


namespace ZenteDex.GameContext
{
	public class CDPost : Context
	{
		#region CDPost_UniqueKey
		public long Post_UniqueKey;
		#endregion

		#region CDPost_ValueKind
		public Ref_RewardType Post_ValueKind = Ref_RewardType.ITEM;
		#endregion

		#region CDPost_Value
		public int Post_Value;
		#endregion

		#region CDPost_SubValue
		public int Post_SubValue;
		#endregion

		#region DailyRewardDay
		public int Post_DailyRewardDay;
		#endregion

		#region MailBoxID
		public int MailboxID;
		#endregion

		#region CDPost_SenderKind
		public ePostSenderKind Post_SenderKind;
		#endregion

		#region CDPost_SenderName
		public string Post_SenderName = string.Empty;
		#endregion

		#region CDPost_Message
		public string Post_Message = string.Empty;
		#endregion

		#region CreateDate
		public string CreateDate;
		#endregion

		#region MailBoxType
		public Ref_MailBox MailBoxType;
		#endregion

		#region UniqItem
		/// <summary>
		/// UniqItem
		/// </summary>
		public CDInventoryUniqItem UniqItem;
		#endregion

		#region StackItem
		/// <summary>
		/// StackItem
		/// </summary>
		public CDInventoryItem StackItem;
		#endregion

		public void SetByDB(ZenteDex.Network.RsDBPost dbPost)
		{
			// Calls RsNetFunction.CopyTo with this post and dbPost before the attachment, which is
			// copied separately below.
			ZenteDex.Network.RsNetFunction.CopyTo(this, dbPost);
			
			// A unique item wins over a stack item: if dbPost carries both, only UniqItem is
			// built, and if it carries neither, both attachments stay null.
			if(dbPost.m_UniqItem != null)
			{
				this.UniqItem = new CDInventoryUniqItem();
				ZenteDex.Network.RsNetFunction.CopyTo(this.UniqItem, dbPost.m_UniqItem);
				// IsEmpty is cleared to mark the newly copied item as holding data.
				this.UniqItem.IsEmpty = false;
			}
			else if(dbPost.m_Stackitem != null)
			{
				this.StackItem = new CDInventoryItem();
				ZenteDex.Network.RsNetFunction.CopyTo(this.StackItem, dbPost.m_Stackitem);
				this.StackItem.IsEmpty = false;
			}
		}
	}

}
