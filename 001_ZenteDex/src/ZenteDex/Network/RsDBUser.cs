/*
 * Gathers every part of one user's saved state and coordinates work that spans several parts. The
 * server-init constructor builds each part, seeds the level from the user preset and runs the
 * parts' own initializers. Clone copies each part through its own Clone. UpdateUserInfo runs the
 * parts' periodic checks and reports whether anything changed, and the item counting methods
 * combine inventory and placed home objects to enforce per-level item limits. Deserializer fills
 * an existing instance from a length-prefixed JSON record.
 */
namespace ZenteDex.Network
{
	using System;
	using ZenteDex.GameData;

	[Version(1)]
	public class RsDBUser : RsDBVersion, ICloneable
	{
		public RsDBProfile Profile;			// 서버에서 사용했다..
		public RsDBChar Char;						// 캐릭터 
		public RsDBHome Home;                       // 집
		public RsDBInventory Inventory;         // 인벤토리
		public RsDBShopNpc ShopNpc;
		public RsDBRequest Request;
		public RsDBMarket Market;
		public RsDBFriend Friend;
		public RsDBLevelInfo LevelInfo;
		public RsDBLastGame LastGame;
		public RsDBPostBox PostBox;
		public RsDBQuest Quest;
		public RsDBTimeline Timeline;
		public RsDBGFInfo GFInfo;
		public RsDBAchievement Achievement;
		public RsDBGameOption GameOption;
		public RsDBTutorial Tutorial;
		public RsDBLoginBonus LoginBonus;
		public RsDBCashPromotion CashPromotion;
		
		/// <summary>
		/// Leaves every part null, so the parts must be filled, for example through Deserializer,
		/// before the user is used.
		/// </summary>
		public RsDBUser() { }
		public RsDBUser(bool initByServer, string userid, int starTreeID)
		{
			if (initByServer)
			{
				// Every part must exist before the InitByServer calls below, since several of them
				// receive this user object.
				MakeClass(initByServer, userid);

				LevelInfo.UserLevel = RsNetGameData.Get.UserPreset.UserLevel;
				LevelInfo.UserExp = RsNetGameData.Get.UserPreset.UserExp;

				Profile.InitByServer(userid);
				Char.InitByServer(userid);
				Inventory.InitByServer(userid, this);
				Request.InitByServer(userid, this);
				Market.InitByServer(userid, this);
				Friend.InitByServer(userid, this);
				
				Home.InitByServer(userid, this, starTreeID);
								
				Quest.InitByServer(this);
				GFInfo.InitByServer();
				Achievement.InitByServer(this);
				GameOption.Init(this);
				Tutorial.Init();
			}
		}
		/// <summary>
		/// Lss 구조체에 있는 정보를 복사합니다.
		/// </summary>
		public object Clone()
		{
			// MemberwiseClone copies references, so each part is replaced with its own clone to
			// keep the copy and the source from sharing parts. Every part except LoginBonus and
			// CashPromotion must be non-null, or the call throws NullReferenceException.
			RsDBUser retItem = (RsDBUser)MemberwiseClone();
			if (retItem != null)
			{
				retItem.Profile = (RsDBProfile)Profile.Clone();
				retItem.Char = (RsDBChar)Char.Clone();
				retItem.Home = (RsDBHome)Home.Clone();
				retItem.Inventory = (RsDBInventory)Inventory.Clone();
				retItem.ShopNpc = (RsDBShopNpc)ShopNpc.Clone();
				retItem.Request = (RsDBRequest)Request.Clone();
				retItem.Market = (RsDBMarket)Market.Clone();
				retItem.Friend = (RsDBFriend)Friend.Clone();
				retItem.LevelInfo = (RsDBLevelInfo)LevelInfo.Clone();
				retItem.LastGame = (RsDBLastGame)LastGame.Clone();
				retItem.PostBox = (RsDBPostBox)PostBox.Clone();
				retItem.Quest = (RsDBQuest)Quest.Clone();
				retItem.GFInfo = (RsDBGFInfo)GFInfo.Clone();
				retItem.Achievement = (RsDBAchievement)Achievement.Clone();
				retItem.GameOption = (RsDBGameOption)GameOption.Clone();
				retItem.Tutorial = (RsDBTutorial)Tutorial.Clone();
				// A missing LoginBonus or CashPromotion becomes a new default one in the clone.
				retItem.LoginBonus = LoginBonus == null ? new RsDBLoginBonus() : (RsDBLoginBonus)LoginBonus.Clone();
				retItem.CashPromotion = CashPromotion == null ? new RsDBCashPromotion() : (RsDBCashPromotion)CashPromotion.Clone();
			}
			return retItem;
		}

		private void MakeClass(bool initByServer, string userid)
		{
			Profile = new RsDBProfile();
			Char = new RsDBChar();
			Home = new RsDBHome();
			Inventory = new RsDBInventory();
			ShopNpc = new RsDBShopNpc();
			Request = new RsDBRequest();
			Market = new RsDBMarket();
			Friend = new RsDBFriend();
			LevelInfo = new RsDBLevelInfo();
			LastGame = new RsDBLastGame();

			PostBox = new RsDBPostBox();
			Quest = new RsDBQuest();
			GFInfo = new RsDBGFInfo();
			Achievement = new RsDBAchievement();
			GameOption = new RsDBGameOption();
			Tutorial = new RsDBTutorial();

			LoginBonus = new RsDBLoginBonus();
			CashPromotion = new RsDBCashPromotion(); // 캐시프로모션의 기본값은 만든다. 서버에서 내려 줄 때가 있음. 
		}

		public void ClearModifiedInfo()
		{
			if (Home != null)
			{
				Home.ClearModifiedInfo();
			}

			if (Inventory != null)
			{
				Inventory.ModifiedInfo = null;
			}
		}

		/// <summary>
		/// <para>옷장아이템들이 사용 가능 시간이 지났는지 체크후 지났으면 ClosetItem 삭제.</para>
		/// <para>InvenItem포함 RsDBItem을 상속 받은 모든 아이템들 사용 가능 시간, 기간이 지났는지 체크 후 지났으면 InvenItem 삭제.</para>
		/// <para>기간이 지난 광고 또는 타임라인 슬롯 삭제.</para>
		/// <para>하루가 지났으면 하이포/하루 증가.</para>
		/// <para>Request 기간이 지나면 RequestCondition.RequestType을 Receive로 변경</para>
		/// <para>전체/개인 프로모션 지났으면 모두 삭제, 가지고 있던 프로모션 받으면 리턴, 10분지났으면 지운다.</para>
		/// </summary>
		/// <param name="IsMyUserData">본인 데이터 인지 체크 (Request 처리 할때 필요)</param>
		/// <returns>지나간 정보가 있으면 true 없으면 false</returns>
		public bool UpdateUserInfo(eRsDBUpdate updateKind, bool IsMyUserData = true)
		{
			bool isChange = false;
			// The deco tally is cleared before the Char and Home updates, so totals added during
			// them start from zero; RsDBZone.UpdateUserInfo is one method that adds tile counts to
			// it.
			if (Profile != null && (updateKind & eRsDBUpdate.DecoPoint) == eRsDBUpdate.DecoPoint)
			{
				Profile.ClearCalculateDecoPoint();
			}

			if (Char != null && Char.UpdateUserInfo(updateKind, this))
			{ isChange = true; }

			if (Home != null && Home.UpdateUserInfo(updateKind, this))
			{ isChange = true; }

			// Read after those updates so the tally is complete; isChange is set only when
			// ApplyDecoPoint reports a change.
			if (Profile != null && (updateKind & eRsDBUpdate.DecoPoint) == eRsDBUpdate.DecoPoint)
			{
				int wallPeso = 0;
				int floorPeso = 0;
				int areaCount = 0;
				Profile.GetCalculateDecoPoint(this, ref wallPeso, ref floorPeso, ref areaCount);
				if (Profile.ApplyDecoPoint(wallPeso, floorPeso, areaCount))
				{
					isChange = true;
				}
			}

			// Request expiry is checked only for the local player's own data, and uses the network
			// user id.
			if (IsMyUserData && Request != null && (updateKind & eRsDBUpdate.RequestList) == eRsDBUpdate.RequestList && Request.CheckRequestItems(RsNetwork.Get.UserID, this, true))
			{ isChange = true; }

			// Including UpdateLoginTime always counts as a change, because the play time is always
			// rewritten.
			if (IsMyUserData && Profile != null && (updateKind & eRsDBUpdate.UpdateLoginTime) == eRsDBUpdate.UpdateLoginTime)
			{
				Profile.LastPlayTime = RsTimeSystem.UtcNow;
				isChange = true;
			}
			return isChange;
		}

		/// <summary>해당 아이템 인벤토리, 가구(배치된 아이템, 옷장) 포함 전체 개수</summary>
		public int GetItemCurrentCount(int ItemId, bool IsOnlyInventory = false)
		{
			// Adds the stack counts from both inventory dictionaries. When IsOnlyInventory is
			// false, place and cloth items also count each matching object in every field of
			// Home.FieldDic: 3 in the inventory and 2 placed in one field give 5.
			int currentCount = 0;

			/// 인벤토리 안에 있는 아이템 합치기 */

			foreach (var iter in Inventory.InventoryItemDict)
			{
				if (iter.Value.Item_ID == ItemId)
				{
					currentCount += iter.Value.ItemStackCount;
				}
			}

			foreach (var iter in Inventory.InventoryUniqItemDict)
			{
				if (iter.Value.Item_ID == ItemId)
				{
					currentCount += iter.Value.ItemStackCount;
				}
			}

			/// 가구 합치기, 의상 합치기 */
			if (IsOnlyInventory == false)
			{
				// An unknown item id adds nothing beyond the inventory sums.
				var itemData = DBC_ItemData.GetData(ItemId);
				if (itemData != null)
				{
					if (itemData.ItemType == Ref_ItemType.PLACEITEM || itemData.ItemType == Ref_ItemType.CLOTHITEM)
					{
						System.Collections.IDictionaryEnumerator fieldIter = Home.FieldDic.GetEnumerator();
						while (fieldIter.MoveNext())
						{
							var field = fieldIter.Value as RsDBField;
							if (field != null)
							{
								currentCount += field.GetFieldObjectsByItemId(ItemId).Count;
							}
						}
					}
				}
			}

			return currentCount;
		}
		
		/// <summary>해당 레벨의 아이템 제공 최대 갯수</summary>
		public int GetItemLimitCount(int[] LimitCntLevelArray, int[] LimitCntArray)
		{
			// Uses the level of RsGlobalUserMgr.Get.MyData, not of this object, so every user's
			// data is judged by the local player's level.
			int currentLevel = RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel;
			int maxCount = 0;

			// Thresholds must be ascending, and LimitCntArray must be at least as long as
			// LimitCntLevelArray. The count of the last threshold at or below the level wins: with
			// levels {1,10,20}, counts {5,8,12} and level 15 the result is 8.
			for (int i = 0; i < LimitCntLevelArray.Length; ++i)
			{
				if (currentLevel < LimitCntLevelArray[i]) { break; }
				else { maxCount = LimitCntArray[i]; }
			}

			// A level below the first threshold, or a matched count of 0, falls back to the last
			// count, which is 12 in that example.
			if (maxCount == 0 && LimitCntArray.Length > 0)
			{
				maxCount = LimitCntArray[LimitCntArray.Length - 1];
			}

			return maxCount;
		}

		public bool IsEnoughLimitCount(int ItemId, int AddCount)
		{
			var itemData = DBC_ItemData.GetData(ItemId);
			if (itemData == null)
			{
				RsDebug.LogError("RsDBUser.GetItemLimitCount() DBC_ItemData.GetData({0}) is Null", ItemId);
				// An item id missing from the item table always refuses the add.
				return false;
			}

			if (itemData.IsLimit == false) { return true; }

			int limitCount = GetItemLimitCount(itemData.LimitCntLevelArray, itemData.LimitCntArray);
			int currentCount = GetItemCurrentCount(ItemId);
			// With a limit of 8 and a current count of 6, adding 3 gives 9 and returns false,
			// while adding 2 gives 8 and passes.
			if (currentCount + AddCount > limitCount)
			{
				return false;	/// 최대 갯수 초과 */				
			}

			return true;
		}

		public void GetRewardValue(ResLevelUpInfo levelUpInfo, Ref_RewardType RewardType, int Value, int NpcId = 0)
		{
			switch (RewardType)
			{
				// Home is passed by ref, so AddUserExp may replace this user's Home. NpcId matters
				// only for GOODFEELING, and reward types not listed here are ignored.
				case Ref_RewardType.EXP:			LevelInfo.AddUserExp(Value, ref Home, levelUpInfo); break;
				case Ref_RewardType.GOLD:			Profile.AddGold(Value); break;
				case Ref_RewardType.HEART:			Profile.AddHeart(Value); break;
				case Ref_RewardType.CASH:			Profile.AddCashfree(Value); break;
				case Ref_RewardType.GOODFEELING:	GFInfo.AddGFExp(NpcId, Value); break;
			}

		}

		/// <summary>
		/// 세션 파일에서 읽기: 길이(Int32)와 JSON, CDUser.Serializer가 쓰는 형식.
		/// </summary>
		public void Deserializer(System.IO.Stream inputStream)
		{
			int length = ByteEx.ReadInt32(inputStream);
			string json = System.Text.Encoding.UTF8.GetString(ByteEx.ReadBytes(inputStream, length));
			// The JSON is parsed into a new object and then copied into this one, so existing
			// references to this user stay valid.
			RsNetFunction.CopyTo(this, RsNetFunction.ToObject<RsDBUser>(json));
		}
	}
}
