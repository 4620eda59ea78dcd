/*
 * Copies the client-side game context objects into the network-facing user objects. The two ref
 * entry points create any missing container and empty the ones they refill, then delegate to the
 * narrower FromCD overloads. Profile, game data, stack items, dressroom items and good-feel values
 * are copied for UserInfo; fields, zones and field objects for UserFieldData. Each overload
 * overwrites the target's fields from its source, so calling again after the context changes
 * refreshes the same target objects in place.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

// Gamedata context 의 데이터 entity를 서버와 연동되는 VO로 변환
public static class RsNetEntity
{
	/// <summary>
	/// Takes userInfo by ref so a null argument can be replaced by a new instance that the caller
	/// then sees; cdUser and its Profile, LevelInfo, Char, Inventory, Tutorial and GFInfo members
	/// are read without null checks.
	/// </summary>
	public static void FromCD(ref UserInfo userInfo, CDUser cdUser)
	{
		if (userInfo == null)
			userInfo = new UserInfo();

		if (userInfo.profile == null)
			userInfo.profile = new UserProfile();

		if (userInfo.gameData == null)
			userInfo.gameData = new UserGameData();

		// Stack items, dressroom items and good-feel entries are emptied before refilling, so
		// entries no longer in the context disappear and the stack-item merge below starts from
		// zero counts.
		if (userInfo.stackItemInventory == null)
			userInfo.stackItemInventory = new Dictionary<int, UserStackItem>();
		else
			userInfo.stackItemInventory.Clear();

		if (userInfo.dressroomItems == null)
			userInfo.dressroomItems = new Dictionary<long, UserDressroomItem>();
		else
			userInfo.dressroomItems.Clear();

		if (userInfo.npcGoodFeelExps == null)
			userInfo.npcGoodFeelExps = new Dictionary<int, UserGFInfo>();
		else
			userInfo.npcGoodFeelExps.Clear();
		
		// Quests and equipped dressroom items are only created when null; this method neither
		// clears nor fills them.
		if (userInfo.quests == null)
			userInfo.quests = new Dictionary<int, UserQuest>();

        if (userInfo.equipedDressroomItems == null)
            userInfo.equipedDressroomItems = new Dictionary<long, UserDressroomItem>();

		// A fresh DecoInfo is assigned on every call and then handed to
		// cdUser.GetCalculateDecoPoint together with 0 and two null arguments.
		userInfo.decoInfo = new DecoInfo();
		cdUser.GetCalculateDecoPoint(0,  userInfo.decoInfo, null, null);

		FromCD(userInfo.profile, cdUser.Profile, cdUser.LevelInfo, cdUser.Char);
		FromCD(userInfo.gameData, cdUser.Profile, cdUser.LevelInfo, cdUser.Inventory, cdUser.Tutorial);
		FromCD(userInfo.stackItemInventory, cdUser.Inventory);
		FromCD(userInfo.dressroomItems, cdUser.Inventory);

		// The indexer assignment means an npc id already present is overwritten rather than
		// raising a duplicate-key exception.
		foreach(KeyValuePair<int, int> pair in cdUser.GFInfo.GF_Dic)
			userInfo.npcGoodFeelExps[pair.Key] = new UserGFInfo() { npcId = pair.Key, gfExp = pair.Value };
	}

	/// <summary>
	/// Takes userFieldData by ref so a null argument is replaced by a new instance visible to the
	/// caller; the three lists are emptied first, because the list overload only appends.
	/// </summary>
	public static void FromCD(ref UserFieldData userFieldData, CDUser cdUser)
	{
		if (userFieldData == null)
			userFieldData = new UserFieldData();

		if(userFieldData.fields == null)
			userFieldData.fields = new List<UserField>();
		else
			userFieldData.fields.Clear();


		if(userFieldData.zones == null)
			userFieldData.zones = new List<UserZone>();
		else
			userFieldData.zones.Clear();


		if(userFieldData.fieldObjects == null)
			userFieldData.fieldObjects = new List<UserFieldObject>();
		else
			userFieldData.fieldObjects.Clear();


		userFieldData.playerId = cdUser.Profile.UserID;
		FromCD(userFieldData.fields, userFieldData.zones, userFieldData.fieldObjects, cdUser.Home);
	}

	// 기본정보
	public static void FromCD(UserProfile userProfile, CDProfile cdProfile, CDLevelInfo cdLevel, CDChar cdChar)
	{
		// Both timestamps are converted to Unix time with DateTimeToUnixTimeStamp; every other
		// field is copied as is from the profile, level and character sources.
		userProfile.playerId = cdProfile.UserID;	
		userProfile.nickname = cdProfile.NickName;
		userProfile.level = cdLevel.UserLevel;	
		userProfile.todayWord = cdProfile.TodayMessage;
		userProfile.profileUrl = cdProfile.ProfileUrl;
		userProfile.profile2Url = cdProfile.Profile2Url;
		userProfile.profile3Url = cdProfile.Profile3Url;
		userProfile.characterId = cdChar.Char_ID;
		userProfile.eyeColorId = cdChar.EyeColorDataID;
		userProfile.hairSkinId = cdChar.HairSkinDataID;
		userProfile.hairColorId = cdChar.HairColorDataID;
		userProfile.clothSkinId = cdChar.ClothSkinDataID;
		userProfile.bodyColorId = cdChar.BodyColorDataID;
		userProfile.faceSkinId = cdChar.FaceSkinDataID;
		userProfile.starTree = cdProfile.StarTreeID;
		userProfile.gender = cdProfile.Gender;
		userProfile.birthday = cdProfile.Birthday.DateTimeToUnixTimeStamp();
		userProfile.titleId = cdProfile.TitleID;
		userProfile.lastLoginTime = cdProfile.LastPlayTime.DateTimeToUnixTimeStamp();
	}

	// 게임 데이터 
	public static void FromCD(UserGameData userGameData, CDProfile cdProfile, CDLevelInfo cdLevel, CDInventory cdInventory, CDTutorial cdTutorial)
	{
		userGameData.playerId = cdProfile.UserID;
		userGameData.level = cdLevel.UserLevel;
		userGameData.exp = cdLevel.UserExp;
		userGameData.gold = cdProfile.Gold;
		userGameData.heart = cdProfile.Heart;
		userGameData.cashFree = cdProfile.Cash_Free;
		userGameData.cashPay = cdProfile.Cash_Pay;
		userGameData.inventoryId = cdInventory.InventorySlotExpandID;
		userGameData.dressroomId = cdInventory.DressRoomExpandDataID;
		// The market expansion id comes from the CDMarket singleton instead of the passed
		// arguments, so it reflects whatever that singleton currently holds.
		userGameData.userMarketId = CDMarket.Get.CurrentMarketExpandId;
		userGameData.foodCount = cdProfile.TodayFoodCount;
		userGameData.heartCount = cdProfile.TodayHeartCount;
        userGameData.dailyResetTime = cdProfile.dailyResetTime;

		// All-complete wins over main-room-complete: when both flags are true the result is ALL,
		// and NONE only when neither is set.
		if(cdTutorial.isCompletedAllTutorial == true)
			userGameData.completedAllTutorial = TutoralCompleteType.ALL;
		else if(cdTutorial.isTutorialComplete_MainRoom == true)
			userGameData.completedAllTutorial = TutoralCompleteType.MAIN_ROOM;
		else
			userGameData.completedAllTutorial = TutoralCompleteType.NONE;
	}
	
	// 스택아이템 목록 
	public static void FromCD(Dictionary<int, UserStackItem> inventoryItems, CDInventory cdInventory)
	{
		// A null dictionary is silently skipped. Entries sharing an Item_ID are merged by adding
		// counts, e.g. two entries for item 5 with counts 3 and 2 end as one item with count 5; an
		// id already in the dictionary before the call also has the new count added to it.
		if(inventoryItems != null)
		{
			foreach(CDInventoryStackItem t in cdInventory.StackItemList)
			{
				UserStackItem item = null;
				if(inventoryItems.TryGetValue(t.Item_ID, out item) == false)
				{
					item = new UserStackItem();
					FromCD(item, t);
					inventoryItems.Add(t.Item_ID, item);
				}
				else
				{
					item.count += t.Item_Count;
				}
			}
		}
	}

	// 인벤아이템 목록
	public static void FromCD(Dictionary<long, UserDressroomItem> dressroomItems, CDInventory cdInventory)
	{
		// Items are keyed by their unique key, so a repeated key keeps the last item read; a null
		// dictionary is skipped.
		if(dressroomItems != null)
		{
			foreach(CDInventoryUniqItem item in cdInventory.UniqueItemList)
			{
				UserDressroomItem userItem = new UserDressroomItem();
				FromCD(userItem, item);
				dressroomItems[userItem.id] = userItem;
			}
		}

	}


	public static void FromCD(UserStackItem userStackItem, CDInventoryStackItem cdItem)
	{
		userStackItem.itemId = cdItem.Item_ID;
		userStackItem.count = cdItem.Item_Count;
	}

	public static void FromCD(UserDressroomItem userDressroomItem, CDInventoryUniqItem cdUniqItem)
	{
		userDressroomItem.id = cdUniqItem.Item_UniqueKey;
		userDressroomItem.itemId = cdUniqItem.Item_ID;
		userDressroomItem.skinColorIdA = cdUniqItem.SkinColorIdA;
		userDressroomItem.skinColorIdB = cdUniqItem.SkinColorIdB;
	}

    /// <summary>
    /// Same mapping as the unique-item overload, for an equipped-item source.
    /// </summary>
    public static void FromCD(UserDressroomItem userEquipItem, CDEquipItem cdEquipItem)
    {
        userEquipItem.id = cdEquipItem.Item_UniqueKey;
        userEquipItem.itemId = cdEquipItem.Item_ID;
        userEquipItem.skinColorIdA = cdEquipItem.SkinColorIdA;
        userEquipItem.skinColorIdB = cdEquipItem.SkinColorIdB;
    }

	/// <summary>
	/// Flattens every field's zones and field objects into single lists, appending in the order
	/// FieldDic.Values and each field's dictionaries enumerate; any null list is skipped, so
	/// callers can gather only the kinds they need.
	/// </summary>
	public static void FromCD(List<UserField> fieldVOList, List<UserZone> zoneVOList, List<UserFieldObject> fieldObjectVOList, CDHome cdHome)
	{
		foreach(CDField field in cdHome.FieldDic.Values)
		{
			if(fieldVOList != null)
			{
				UserField userField = new UserField();
				FromCD(userField, field);
				fieldVOList.Add(userField);
			}
			
			if(zoneVOList != null)
			{
				foreach(CDZone zone in field.ZoneDic.Values)
				{
					UserZone userZone = new UserZone();
					FromCD(userZone, zone);
					zoneVOList.Add(userZone);
				} 
			}
			

			if(fieldObjectVOList != null)
			{
				foreach(CDFieldObject fieldObject in field.FieldObjectDic.Values)
				{
					UserFieldObject userFieldObject = new UserFieldObject();
					FromCD(userFieldObject, fieldObject);
					fieldObjectVOList.Add(userFieldObject);
				}
			}
		}
	}

	public static void FromCD(UserField userField, CDField cdField)
	{
		userField.fieldId = cdField.Field_ID;
	}


	public static void FromCD(UserZone userZone, CDZone cdZone)
	{
		userZone.zoneId = cdZone.Zone_ID;
		userZone.fieldId = cdZone.Field_ID;


		// A zone without a floor or wall skin gets item id 0 for that surface.
		if(cdZone.Skin_Floor != null)
			userZone.floorSkinItemId = cdZone.Skin_Floor.Item_ID;
		else
			userZone.floorSkinItemId = 0;

		if(cdZone.Skin_Wall != null)
			userZone.wallSkinItemId = cdZone.Skin_Wall.Item_ID;
		else
			userZone.wallSkinItemId = 0;

	}

	public static void FromCD(UserFieldObject userFieldObject, CDFieldObject cdFieldObject)
	{
		userFieldObject.id = cdFieldObject.FieldObject_UniqueKey;
		userFieldObject.parentId = cdFieldObject.Parent_UniqueKey;
		userFieldObject.fieldId = cdFieldObject.Field_ID;
		userFieldObject.zoneId = cdFieldObject.Zone_ID;
		userFieldObject.itemId = cdFieldObject.Item_ID;
		userFieldObject.upgradeTime = cdFieldObject.UpgradeTime.DateTimeToUnixTimeStamp();
		userFieldObject.isFlip = cdFieldObject.isFlip;
		userFieldObject.posX = cdFieldObject.baseTileCoord_X;
		userFieldObject.posY = cdFieldObject.baseTileCoord_Y;
	

		// With a farm in progress the farm id, start and completion times are copied and the
		// rare-item dictionary is split into two parallel lists of ids and amounts, with keys and
		// values cast to int so index i of each list belongs to the same entry.
		if(cdFieldObject.CurrentFarm != null)
		{
			userFieldObject.farmingDataId = cdFieldObject.CurrentFarm.Farm_ID;	
			userFieldObject.seedTime = cdFieldObject.CurrentFarm.StartTime.DateTimeToUnixTimeStamp();
			userFieldObject.harvestTime = cdFieldObject.CurrentFarm.CompleteTime.DateTimeToUnixTimeStamp();

			// Existing rare-item lists are cleared and reused rather than replaced.
			if(userFieldObject.gachaRareItemIdList == null)
				userFieldObject.gachaRareItemIdList = new List<int>();
			else
				userFieldObject.gachaRareItemIdList.Clear();

			if(userFieldObject.gachaRareItemAmountList == null)
				userFieldObject.gachaRareItemAmountList = new List<int>();
			else
				userFieldObject.gachaRareItemAmountList.Clear();

			foreach(var entry in cdFieldObject.CurrentFarm.RareItemDic)
			{ 
				userFieldObject.gachaRareItemIdList.Add((int)entry.Key);
				userFieldObject.gachaRareItemAmountList.Add((int)entry.Value);
			}

			// The quest-item lists are appended to without being created or cleared here.
			foreach(var entry in cdFieldObject.CurrentFarm.QuestItemDic)
			{
				userFieldObject.questItemIdList.Add((int)entry.Key);
				userFieldObject.questItemAmountList.Add((int)entry.Value);
			}
		}
		else
		{
			// With no farm the ids and times are zeroed and the rare-item lists set to null, while
			// the quest-item lists are left untouched.
			userFieldObject.farmingDataId = 0;	
			userFieldObject.seedTime = 0;
			userFieldObject.harvestTime = 0;
			userFieldObject.gachaRareItemIdList = null;
			userFieldObject.gachaRareItemAmountList = null;
		}
	}

	/// <summary>
	/// Copies only the four currency values, the same ones FromCD for UserGameData takes from the
	/// profile.
	/// </summary>
	public static void FromCD(UserMoney userMoney, CDProfile cdProfile)
	{
		userMoney.gold = cdProfile.Gold;
		userMoney.heart = cdProfile.Heart;
		userMoney.cashFree = cdProfile.Cash_Free;
		userMoney.cashPay = cdProfile.Cash_Pay;
	}
}
