using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using ZenteDex.GameContext;
using ZenteDex.Network;
using ZenteDex.GameData;
using Valrinor.SDK;

public class RsUILayoutPostSlot : RsUILayoutDrawItem
{
    private class valrinorMailBoxRes
    {
        public ZenteDex.GameData.Ref_MailBox mailboxSendingType;
        public string dailyLoopCount;
        public string dDayCount;
        public string inviteCount;
        public string senderProfile;
        public Dictionary<string, string> mailText;
        public string senderNickname;
    }


    public class ItemSlotData : RsUILayoutItem.DrawData
    {
        private DBC_ItemData m_ItemData;
        private CDPost m_Post;
        private NZMessage mNZPost;

        public ItemSlotData(DBC_ItemData Data)
        {
            m_ItemData = Data;
        }

        public ItemSlotData(CDPost Post)
        {
            m_Post = Post;
        }

        public ItemSlotData(NZMessage NZPostMsg)
        {
            mNZPost = NZPostMsg;
        }


        public DBC_ItemData ItemData
        {
            get
            {
                return m_ItemData;
            }
        }

        public CDPost Post
        {
            get
            {
                return m_Post;
            }
        }
        public NZMessage NZPost
        {
            get
            {
                return mNZPost;
            }
        }
    }

    public delegate void _OnDrawItemClick(RsUILayoutItem item);

    //###############################################################

    public RsObjectHandler m_ObjectHandler;
    public RsUIBaseItemSlotInfo m_ItemSlotInfo;


    public GameObject m_BgItem;
    public GameObject m_BgNPc;

    public UILabel m_BigNpcName;
    public UISprite m_BigNpcIcon;

    public UISprite m_ItemIconSprite;
    public UISprite m_SkinColorBGLayerA;
    public UISprite m_SkinColorBGLayerB;
    public UI2DSprite m_SenderSprite;
    public UILabel m_SenderName;
    public UILabel m_SenderMsg;
    public UILabel m_DeleteDate;
    public UILabel m_ValueCount;
    public UISprite m_NpcIconBig;
    public UISprite m_NpcIconSmall;
    public RsUIUrlImageLoader UserPhoto;

	IEnumerator UpdateExpireTime( CDPost Post )
	{
		int intRtn = 1;

        DBC_MailBox dbcMainbox = DBC_MailBox.GetData((int)Post.MailBoxType, true);
		DateTime CurDate = RsUtil.stringToDateTime(Post.CreateDate);
		while(intRtn > 0)
		{
			TimeSpan ts = DateTime.Now - CurDate;
            intRtn = (dbcMainbox.ExpireTime) - (int)ts.TotalSeconds;
            if (intRtn > 0)
			{
				string lasttime = "";
				lasttime = RsUtil.GetLabelTime(intRtn);

                m_DeleteDate.text = string.Format("{0} {1}", RsString.Get(Ref_GameString.Time_Last), lasttime);
			}
			else
			{
                m_DeleteDate.text = "기간 만료";
			}
			yield return new WaitForSeconds(0.1f);
		}
        m_DeleteDate.text = "기간 만료";
        RsUIMode.WindowPostBox.OnClickRefresh();
        yield return null;
	}

    IEnumerator UpdateExpireTime(long expiryTime)
    {
        DateTime ExpiryDate = RsUtil.UnixTimeStampToDateTime(expiryTime);

        int intRtn = 1;
        while (intRtn > 0)
        {
            TimeSpan ts = ExpiryDate - RsNetwork.CalculateServerUtcNow;
            intRtn = (int)ts.TotalSeconds;
            if (intRtn > 0)
            {
                string lasttime = "";
                lasttime = RsUtil.GetLabelTime(intRtn);

                m_DeleteDate.text = string.Format("{0} {1}", RsString.Get(Ref_GameString.Time_Last), lasttime);
            }
            else
            {
                m_DeleteDate.text = "기간 만료";
            }
            yield return new WaitForSeconds(0.1f);
        }
        m_DeleteDate.text = "기간 만료";
        RsUIMode.WindowPostBox.OnClickRefresh();
        yield return null;
    }

    void SetSlotInfo(NZMessage NZmsg, RsUILayoutItem owner)
    {
		// 만료시간 체크
		StartCoroutine(UpdateExpireTime(NZmsg.expiryTime));
		if (NZmsg.messageBoxId == RsNetValrinorMsg_Post.AdminMessageBoxId || NZmsg.senderId == "admin")
        {
            m_SenderMsg.text = "[603930]" + NZmsg.body;
            DBC_NpcData dbcNpc = DBC_NpcData.GetData((int)3, true);
            if (dbcNpc != null)
            {
                m_BigNpcName.text = dbcNpc.NpcName;
                m_SenderName.text = dbcNpc.NpcName;
                if (NZmsg.items.Count == 0)
                {
                    RsUtil.SetActive(m_BigNpcIcon, true);
                    RsUtil.SetSpriteName(m_BigNpcIcon, dbcNpc.NpcIcon);
                }
                else
                {
                    RsUtil.SetActive(m_NpcIconSmall, true);
                    RsUtil.SetSpriteName(m_NpcIconSmall, dbcNpc.NpcIcon);
                }
            }
        }
        else
        {
			valrinorMailBoxRes zinnymailbox = RsNetFunction.ToObject<valrinorMailBoxRes>(NZmsg.resourceMap);

			if( NZmsg.resourceMap.ContainsKey("mailboxSendingType") )
			{
				DBC_MailBox dbcMailbox = DBC_MailBox.GetData((int)zinnymailbox.mailboxSendingType, true);
				if (dbcMailbox != null)
				{					
					if( zinnymailbox.mailboxSendingType == Ref_MailBox.Mailbox_DailyReward )
					{
						m_SenderMsg.text = string.Format(dbcMailbox.Name, zinnymailbox.dailyLoopCount);
					}
					else if( zinnymailbox.mailboxSendingType == Ref_MailBox.Mailbox_dDay )
					{
						if( NZmsg.resourceMap.ContainsKey("mailText") )
						{
							string strMailText = string.Empty;
							if (zinnymailbox.mailText != null && zinnymailbox.mailText.ContainsKey("kor"))
								zinnymailbox.mailText.TryGetValue("kor", out strMailText);

							m_SenderMsg.text = strMailText;
						}
					}
					else if( zinnymailbox.mailboxSendingType == Ref_MailBox.Mailbox_FriendInvite)
					{
						m_SenderMsg.text = string.Format(dbcMailbox.Name, zinnymailbox.inviteCount);
					}
					else
					{
						m_SenderMsg.text = dbcMailbox.Name;
					}

					DBC_NpcData dbcNpc = DBC_NpcData.GetData((int)dbcMailbox.NpcId, true);
					if (dbcNpc != null)
					{
                        RsUtil.SetActive(m_NpcIconSmall, true);
                        RsUtil.SetSpriteName(m_NpcIconSmall, dbcNpc.NpcIcon);
                    }
					else
					{
						if (NZmsg.senderId != string.Empty)
						{
                            RsUtil.SetActive(m_SenderSprite, true);
						}
					}
				}

				if( zinnymailbox.senderProfile != null &&
					zinnymailbox.senderProfile != string.Empty )
				{
                    RsUtil.SetProfileImage(zinnymailbox.senderProfile, UserPhoto);
				}

				if( zinnymailbox.senderNickname != null &&
					zinnymailbox.senderNickname != string.Empty )
				{
					m_BigNpcName.text = zinnymailbox.senderNickname;
					m_SenderName.text = zinnymailbox.senderNickname;
				}else
				{
					if (NZmsg.senderId != string.Empty)
					{
						DBC_NpcData dbcData = DBC_NpcData.GetData((int)Convert.ToInt32(NZmsg.senderId), true);
						if (dbcData != null)
						{
							m_BigNpcName.text = dbcData.NpcName;
							m_SenderName.text = dbcData.NpcName;

                            RsUtil.SetActive(m_NpcIconSmall, true);
                            RsUtil.SetSpriteName(m_NpcIconSmall, dbcData.NpcIcon);
                        }
                    }
				}
			}
			else
			{
				m_SenderMsg.text = "[603930]" + NZmsg.body;
				DBC_NpcData dbcNpc = DBC_NpcData.GetData((int)3, true);
				if (dbcNpc != null)
				{
					m_BigNpcName.text = dbcNpc.NpcName;
					m_SenderName.text = dbcNpc.NpcName;
                    RsUtil.SetActive(m_NpcIconSmall, true);
                    RsUtil.SetSpriteName(m_NpcIconSmall, dbcNpc.NpcIcon);
                }
			}
        }

        if (NZmsg.items.Count > 0)
        {
            m_BgItem.SetActive(true);
            m_BgItem.SetActive(true);
            m_BgNPc.SetActive(false);

            int _itemId = Convert.ToInt32(NZmsg.items[0].itemCode);
            DBC_ItemData dbcData = DBC_ItemData.GetData(_itemId, true);
            if (dbcData != null)
            {
                m_ObjectHandler.DespawnObject();

                if (m_ObjectHandler != null &&
                    dbcData.ItemType == Ref_ItemType.PLACEITEM &&
                    (dbcData.PlaceType == Type_ItemPlaceType.EVENTITEM ||
                     dbcData.PlaceType == Type_ItemPlaceType.PRODUCETYPE))
                {
                    m_ObjectHandler.ClippingRectFirst = owner.mLayout.transform.parent.GetComponent<UIRect>();
                    m_ObjectHandler.SpawnFieldObjectInUI(dbcData.ItemId, 0, eNGUIRectKind.Small);
                }

                if (m_ObjectHandler.FieldObj == null)
                {
                    m_ObjectHandler.DespawnObject();
                    RsUtil.SetActive(m_ItemIconSprite, true);
                    RsUIAtlasManager.Get.SetSpriteInfo(m_ItemIconSprite, dbcData.AtlasType, dbcData.IconId);

                    // 스킨 색상 설정
                    int skinColorA = 0;
                    int skinColorB = 0;
                    skinColorA = dbcData.SkinColorAId;
                    skinColorB = dbcData.SkinColorBId;

                    if (skinColorA != 0)
                    {
                        RsUtil.SetActive(m_SkinColorBGLayerA, true);
                        RsUIAtlasManager.Get.SetSpriteInfo(m_SkinColorBGLayerA, dbcData.AtlasType, dbcData.IconId_ColorA);
                        RsUtil.SetWidgetColor(m_SkinColorBGLayerA, RsUtil.GetColorById(skinColorA));
                    }
                    else
                    {
                        RsUtil.SetActive(m_SkinColorBGLayerA, false);
                    }

                    if (skinColorB != 0)
                    {
                        RsUtil.SetActive(m_SkinColorBGLayerB, true);
                        RsUIAtlasManager.Get.SetSpriteInfo(m_SkinColorBGLayerB, dbcData.AtlasType, dbcData.IconId_ColorB);
                        RsUtil.SetWidgetColor(m_SkinColorBGLayerB, RsUtil.GetColorById(skinColorB));
                    }
                    else
                    {
                        RsUtil.SetActive(m_SkinColorBGLayerB, false);
                    }
                }
                else
                {
                    RsUtil.SetActive(m_ItemIconSprite, false);
                    RsUtil.SetActive(m_SkinColorBGLayerA, false);
                    RsUtil.SetActive(m_SkinColorBGLayerB, false);
                }
			}

			if (NZmsg.items[0].quantity < 2)
			{
				RsUtil.SetActive(m_ValueCount, false);
			}
			else
			{
				RsUtil.SetActive(m_ValueCount, true);
				m_ValueCount.text = NZmsg.items[0].quantity.ToString();
			}
		}
		else
		{
			m_BgNPc.SetActive(true);
			m_BgItem.SetActive(false);
			RsUtil.SetActive(m_ValueCount, false);
		}
	}

    void SetSlotInfo(CDPost Post, RsUILayoutItem owner)
    {
        m_BgItem.SetActive(true);
        m_BgNPc.SetActive(false);

        if (Post.Post_ValueKind != Ref_RewardType.ITEM)
        {
            RsUtil.SetRewardIcon(m_ItemIconSprite, Post.Post_ValueKind);
            RsUtil.SetActive(m_SkinColorBGLayerA, false);
            RsUtil.SetActive(m_SkinColorBGLayerB, false);
        }
        else
        {
            DBC_ItemData itemData = DBC_ItemData.GetData(Post.Post_Value, true);

            if (m_ObjectHandler != null &&
                itemData.ItemType == Ref_ItemType.PLACEITEM &&
                (itemData.PlaceType == Type_ItemPlaceType.EVENTITEM ||
                 itemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE))
            {
                m_ObjectHandler.ClippingRectFirst = owner.mLayout.transform.parent.GetComponent<UIRect>();
                m_ObjectHandler.SpawnFieldObjectInUI(itemData.ItemId, 0, eNGUIRectKind.Small);
            }

            if (m_ObjectHandler.FieldObj == null)
            {
                m_ObjectHandler.DespawnObject();

                RsUtil.SetActive(m_ItemIconSprite, true);
                RsUIAtlasManager.Get.SetSpriteInfo(m_ItemIconSprite, itemData.AtlasType, itemData.IconId);

                // 스킨 색상 설정
                int skinColorA = 0;
                int skinColorB = 0;

                if (Post.UniqItem != null)
                {
                    skinColorA = Post.UniqItem.SkinColorIdA;
                    skinColorB = Post.UniqItem.SkinColorIdB;
                }
                else
                {
                    skinColorA = itemData.SkinColorAId;
                    skinColorB = itemData.SkinColorBId;
                }

                if (skinColorA != 0)
                {
                    RsUtil.SetActive(m_SkinColorBGLayerA, true);
                    RsUIAtlasManager.Get.SetSpriteInfo(m_SkinColorBGLayerA, itemData.AtlasType, itemData.IconId_ColorA);
                    RsUtil.SetWidgetColor(m_SkinColorBGLayerA, RsUtil.GetColorById(skinColorA));
                }
                else
                {
                    RsUtil.SetActive(m_SkinColorBGLayerA, false);
                }

                if (skinColorB != 0)
                {
                    RsUtil.SetActive(m_SkinColorBGLayerB, true);
                    RsUIAtlasManager.Get.SetSpriteInfo(m_SkinColorBGLayerB, itemData.AtlasType, itemData.IconId_ColorB);
                    RsUtil.SetWidgetColor(m_SkinColorBGLayerB, RsUtil.GetColorById(skinColorB));
                }
                else
                {
                    RsUtil.SetActive(m_SkinColorBGLayerB, false);
                }
            }
            else
            {
                RsUtil.SetActive(m_ItemIconSprite, false);
                RsUtil.SetActive(m_SkinColorBGLayerA, false);
                RsUtil.SetActive(m_SkinColorBGLayerB, false);
            }

        }

        DBC_MailBox dbcData = DBC_MailBox.GetData((int)Post.MailBoxType, true);
        if (dbcData != null)
        {

            if (Post.MailBoxType == Ref_MailBox.Mailbox_DailyReward)
            {
                RsUtil.SetLabelText(m_SenderMsg, string.Format(dbcData.Name, Post.Post_DailyRewardDay));
            }
            else
            {
                m_SenderMsg.text = dbcData.Name;
            }

            m_DeleteDate.text = string.Empty;
            if (dbcData.IsExpire)
            {
                StartCoroutine(UpdateExpireTime(Post));
            }
            else
            {
                StopAllCoroutines();
            }

            DBC_NpcData npcdata = DBC_NpcData.GetData(dbcData.NpcId, true);
            if (npcdata != null)
            {
                m_SenderName.text = npcdata.NpcName;
            }

            if (Post.Post_SubValue < 2)
            {
                RsUtil.SetActive(m_ValueCount, false);
            }
            else
            {
                RsUtil.SetActive(m_ValueCount, true);
                m_ValueCount.text = Post.Post_SubValue.ToString();
            }
        }
    }

    /// <summary>
    /// 아이템을 획득합니다.
    /// </summary>
    public void ReceiveAction(NZMessage NZPost, GetAttachedBenefitRes BenefitRes, UserMoney prevMoney, ref int prevExp)
    {
        if (NZPost == null)
            return;
        if (NZPost.items.Count > 0)
        {
            if (prevMoney != null)
            {
                Int32 itemID = Convert.ToInt32(NZPost.items[0].itemCode);
                DBC_ItemData Data = DBC_ItemData.GetData(itemID, true);
                int flyAni = 0;
                Vector3 vStart = m_BgItem.transform.position;
                switch (Data.ItemType)
                {
                    case Ref_ItemType.GETGOLDITEM:
                        if (prevMoney.gold < RsGlobalUserMgr.Get.MyData.Profile.Gold)
                        {
                            long getGold = RsGlobalUserMgr.Get.MyData.Profile.Gold - prevMoney.gold;
                            RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.GOLD, (int)getGold, (int)RsGlobalUserMgr.Get.MyData.Profile.Gold, ref flyAni, false, vStart);
                        }
                        break;

                    case Ref_ItemType.GETCASHITEM:
                        int totalCash = RsGlobalUserMgr.Get.MyData.Profile.Cash_Free + RsGlobalUserMgr.Get.MyData.Profile.Cash_Pay;
                        if (prevMoney.cashFree + prevMoney.cashPay < totalCash)
                        {
                            int getCash = totalCash - (prevMoney.cashFree + prevMoney.cashPay);
                            RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.CASH, getCash, totalCash, ref flyAni, false, vStart);
                        }
                        break;

                    case Ref_ItemType.GETHEARTITEM:
                        if (prevMoney.heart < RsGlobalUserMgr.Get.MyData.Profile.Heart)
                        {
                            int getHeart = RsGlobalUserMgr.Get.MyData.Profile.Heart - prevMoney.heart;
                            RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.HEART, getHeart, RsGlobalUserMgr.Get.MyData.Profile.Heart, ref flyAni, false, vStart);
                        }
                        break;

                    case Ref_ItemType.GETEXPITEM:
                        prevExp += (int)NZPost.items[0].quantity;
                        RsUIPanelResultObjMgr.Get.AddExp((int)NZPost.items[0].quantity, (int)prevExp, ref flyAni, false, vStart);
                        break;
                    case Ref_ItemType.GETGFITEM:
#if UNITY_EDITOR
						RsDebug.LogError("RsUILayoutPostSlot.ReceiveAction [ GetGF 포스트는 추가 재화를 받기 위한 부가 포스트 입니다.]");
#endif
						break;

                    case Ref_ItemType.MONEYITEM:
                        {
                            if (BenefitRes == null)
                                break;

                            if (BenefitRes.attachedBenefit != null)
                            {
                                if (BenefitRes.attachedBenefit.addingUserItemResult.resourceResult.changingMoneyInfoMap != null)
                                {
                                    var enumerator = BenefitRes.attachedBenefit.addingUserItemResult.resourceResult.changingMoneyInfoMap.GetEnumerator();
                                    while (enumerator.MoveNext())
                                    {
                                        Ref_PriceType prickType = enumerator.Current.Key;
                                        ChangingMoneyInfo moneyInfo = enumerator.Current.Value;
                                        switch (moneyInfo.priceType)
                                        {
                                            case Ref_PriceType.GOLD:
                                                RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.GOLD, (int)moneyInfo.delta, (int)prevMoney.gold, ref flyAni, false, vStart);
                                                break;

                                            case Ref_PriceType.CASH:
                                            case Ref_PriceType.REALCASH:
                                                RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.CASH, (int)moneyInfo.delta, (int)(prevMoney.cashFree + prevMoney.cashPay), ref flyAni, false, vStart);
                                                break;
                                            case Ref_PriceType.HEART:
                                                RsUIPanelResultObjMgr.Get.AddPrice(Ref_PriceType.HEART, (int)moneyInfo.delta, (int)prevMoney.heart, ref flyAni, false, vStart);
                                                break;
                                        }
                                    }
                                }
                                if (BenefitRes.additionalUserStackItem != null)
                                {
                                    var enumerator = BenefitRes.additionalUserStackItem.GetEnumerator();
                                    while (enumerator.MoveNext())
                                    {
                                        UserStackItem temp = enumerator.Current.Value;
                                        RsUIPanelResultObjMgr.Get.AddItem(temp.itemId, temp.count, ref flyAni, false, vStart);
                                    }
                                }
                                if (BenefitRes.additionalUserDressroomItem != null)
                                {
                                    var enumerator = BenefitRes.additionalUserDressroomItem.GetEnumerator();
                                    while (enumerator.MoveNext())
                                    {
                                        UserDressroomItem temp = enumerator.Current.Value;
                                        RsUIPanelResultObjMgr.Get.AddItem(temp.itemId, 1, ref flyAni, false, vStart);
                                    }
                                }
                            }
                        }
                        break;

                    default:
                        RsUIPanelResultObjMgr.Get.AddItem(itemID, (int)NZPost.items[0].quantity, ref flyAni, false, vStart);
                        break;
                }
            }
            else
            {
                RsDebug.LogError("RsUILayoutPostSlot.ReceiveAction [ PrevMoney is null.]");
            }
        }
    }

    //########################################################

    public override eRsLayoutSpawnResult OnSpawnedDrawItem(RsUILayoutItem owner)
    {
        base.OnSpawnedDrawItem(owner);

        if (owner.mDrawData != null &&
            owner.mDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData slotData = owner.mDrawData as ItemSlotData;

            if (slotData.Post != null)
            {
                SetSlotInfo(slotData.Post, owner);
            }

            if (slotData.NZPost != null)
            {
                SetSlotInfo(slotData.NZPost, owner);
            }
        }

        return eRsLayoutSpawnResult.None;
    }

    public override void OnDespawnedDrawItem()
    {
        base.OnDespawnedDrawItem();

        StopAllCoroutines();

        RsUtil.SetActive(m_NpcIconBig, false);
        RsUtil.SetActive(m_NpcIconSmall, false);

        UserPhoto.m_UITexture.mainTexture = null;
    }

    public override void OnUpdateDrawItem(RsUILayoutItem layoutItem)
    {

    }

    //###################################################################################################

    public void OnDrawItemClick()
    {
        if (OwnerDrawData != null &&
            OwnerDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData _slotData = OwnerDrawData as ItemSlotData;

            if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
            {
                if (_slotData.NZPost.items.Count > 0)
                {
                    RsUIMode.WindowPostBox.ShowItemInfo(Convert.ToInt32(_slotData.NZPost.items[0].itemCode));
                }
            }
            else
            {
                RsUIMode.WindowPostBox.ShowItemInfo(_slotData.Post);
            }
        }
    }

    public void OnReceivePostClick()
    {
        if (OwnerDrawData != null &&
            OwnerDrawData.GetType() == typeof(ItemSlotData))
        {
            ItemSlotData slotData = OwnerDrawData as ItemSlotData;

            if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
            {
                if (slotData.NZPost.items.Count == 0)
                {
					RsNetValrinorMsg_Post.PostDelete(slotData.NZPost);

                    int x = 0;
                    RsUIMode.WindowPostBox.ValrinorDeleteMessage(slotData.NZPost.messageId, null, null, ref x);
                    return;
                }

                int ItemID = Convert.ToInt32(slotData.NZPost.items[0].itemCode);
                int ItemCount = (int)slotData.NZPost.items[0].quantity;
                int[] ItemIDs = { ItemID };
                int[] ItemCounts = { ItemCount };
                int addItemStackCount = 0;
                int addInvenCount = 0;
                DBC_ItemData dbcItem = DBC_ItemData.GetData(ItemID, true);

				if (dbcItem.ItemType == Ref_ItemType.MONEYITEM) //신규 추가 아이템타입
				{
					//ResGetAttachedBenefit 요청.
					RsTask.Get.Request(RsRequest._GetAttachedBenefitReq(slotData.NZPost.messageId, ItemID, ItemCount), 100, 0);
				}
				else if (RsGlobalUserMgr.Get.MyData.IsItemTypeGET(dbcItem.ItemType))
				{
					bool bLimitOver = false;
					long overValue = 0;
					switch (dbcItem.ItemType)
					{
						case Ref_ItemType.GETCASHITEM:
							if (RsGlobalUserMgr.Get.MyData.Profile.Cash_Free + ItemCount > RsServerConstants.Get.USER_FREE_CASH_MAX)
							{
								bLimitOver = true;
								overValue = RsServerConstants.Get.USER_FREE_CASH_MAX - RsGlobalUserMgr.Get.MyData.Profile.Cash_Free;
							}
							break;
						case Ref_ItemType.GETHEARTITEM:
							if (RsGlobalUserMgr.Get.MyData.Profile.Heart + ItemCount > RsServerConstants.Get.USER_HEART_MAX)
							{
								bLimitOver = true;
								overValue = RsServerConstants.Get.USER_HEART_MAX - RsGlobalUserMgr.Get.MyData.Profile.Heart;
							}
							break;
						case Ref_ItemType.GETGOLDITEM:
							if (RsGlobalUserMgr.Get.MyData.Profile.Gold + ItemCount > RsServerConstants.Get.USER_GOLD_MAX)
							{
								bLimitOver = true;
								overValue = RsServerConstants.Get.USER_GOLD_MAX - RsGlobalUserMgr.Get.MyData.Profile.Gold;
							}
							break;
					}

					if (bLimitOver)
                    {
                        RsString.MsgBox(Ref_MessageBox.MailBox_Failed_Asset_Limit, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
                        {
                            if (result == Type_MessageBoxResult.OK)
                            {
                                RsTask.Get.Request(RsRequest._GetAttachedBenefitReq(slotData.NZPost.messageId, ItemID, ItemCount), 100, 0);
                            }
                        }, RsServerConstants.Get.USER_HEART_MAX);
                    }
                    else
                    {
                        RsTask.Get.Request(RsRequest._GetAttachedBenefitReq(slotData.NZPost.messageId, ItemID, ItemCount), 100, 0);
                    }
                }
                else
                {
                    if (RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount(ItemID, ItemCount))
                    {
                        CDUser.eEnoughItemSlotResult EnoughItemError = RsGlobalUserMgr.Get.MyData.IsEnoughItemSlotCount(ItemIDs, ItemCounts, ref addItemStackCount, ref addInvenCount);
                        if ((EnoughItemError & CDUser.eEnoughItemSlotResult.IsCanDressroomExpand) == CDUser.eEnoughItemSlotResult.IsCanDressroomExpand)
                        {
                            if (RsGlobalUserMgr.Get.MyData.Inventory.IsDressRoomInvenExpand)
                            {
                                RsUIMode.WindowPopupExtend.ShowDressRoomExtendWindow();
                            }
                            else
                            {
                                RsString.MsgBox(Ref_MessageBox.MailBox_Failed_No_Dressroom);
                            }
						}
                        else if ((EnoughItemError & CDUser.eEnoughItemSlotResult.IsCanInventoryExpand) == CDUser.eEnoughItemSlotResult.IsCanInventoryExpand)
                        {
                            DBC_InventoryExpandData dbcData = DBC_InventoryExpandData.GetData(RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID + 1);
                            if (dbcData != null)
							{
                                RsUIMode.WindowPopupExtend.ShowInventoryExtendWindow(RsString.Get(Ref_GameString.Store_Failed_Add_Space));
                            }
                            else
                            {
                                RsString.MsgBox(Ref_MessageBox.MailBox_Failed_No_Space);
                            }
						}
                        else if ((EnoughItemError & CDUser.eEnoughItemSlotResult.StackItemOver) == CDUser.eEnoughItemSlotResult.StackItemOver)
                        {
                            RsString.MsgBox(Ref_MessageBox.MailBox_Failed_No_Space);
                        }
                        else if ((EnoughItemError & CDUser.eEnoughItemSlotResult.UniqueItemOver) == CDUser.eEnoughItemSlotResult.UniqueItemOver)
                        {
                            RsString.MsgBox(Ref_MessageBox.MailBox_Failed_No_Dressroom);
                        }
                        else
                        {
                            RsTask.Get.Request(RsRequest._GetAttachedBenefitReq(slotData.NZPost.messageId, ItemID, ItemCount), 100, 0);
                        }
                    }
                    else
                    {
                        int nLimitCount = RsGlobalUserMgr.Get.MyData.GetItemLimitCount(dbcItem.LimitCntLevelArray, dbcItem.LimitCntArray);
                        RsString.MsgBox(Ref_MessageBox.MailBox_Failed_Possession_Limit, delegate (RsUIMessageBox msgBox, Type_MessageBoxResult result)
                        {
                            if (result == Type_MessageBoxResult.OK)
                            {
                                RsNetValrinorMsg_Post.PostDelete(slotData.NZPost);

                                int x = 0;
                                RsUIMode.WindowPostBox.ValrinorDeleteMessage(slotData.NZPost.messageId, null, null, ref x);
                            }
                        } ,nLimitCount);
                    }
                }
            }
            else
            {
                RsUIMode.WindowPostBox.ReceivePost(slotData.Post, true);
            }
		}
	}
}
