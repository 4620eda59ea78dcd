/*
 * Server-side handlers for client requests, one static method per request packet, each returning
 * an RsCmdResult that holds either a response packet or a Ref_CmdResult failure code. Most
 * handlers follow the same path: load the requesting user through RsNetFunction.GetUserInfo, check
 * the request against that record and the DBC_ tables, change profile, inventory, field, quest or
 * social state, run quest and achievement checks, then persist with RsNetFunction.SaveUserInfo
 * (the farming handlers use SetUserInfo). Where a response carries InventoryModifiedInfo or
 * FieldModifiedInfo, the handler points the inventory's or field's ModifiedInfo at it before any
 * change, so the inventory and field code writes its edits straight into the reply. Some handlers
 * also load and save a second user, such as a market seller or the owner of a visited home. The
 * timeline handlers share one global timeline loaded from and saved to RsGlobalLocalDBMgr.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.Network;

//============================================================================================================
public static class RsNetPacketProcess
{
	/// <summary>
	/// Reads the stored record with bServerOnly true and returns it unchanged in Res_Login. An
	/// unknown user id gives DB_USER_FIND_FAILED, and nothing is saved.
	/// </summary>
	public static RsCmdResult Login(Req_Login data)
	{
		RsDBUser dbUser = null;
		if(!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly:true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		return new RsCmdResult(new Res_Login() { dbUser = dbUser });
	}
	//------------------------------------------------------------------------------------
	public static RsCmdResult CreateUser(Req_CreateUser data)
	{
		RsDBUser dbUser = null;
		// A new RsDBUser is built and registered only when no record exists. An existing record is
		// reused, so repeating this request overwrites nickname, appearance and star tree on the
		// same user instead of failing.
		if(!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly:true))
		{
			// The constructor takes RsNetwork.Get.UserID, while registration here and every later
			// lookup use data.userId as the key.
			dbUser = new RsDBUser(true, RsNetwork.Get.UserID, data.starTree);
			if(!RsNetFunction.RegisterUserInfo(data.userId, dbUser))
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		}

		// Profile and appearance values are copied from the request without checking them against
		// any data table.
		dbUser.Profile.NickName		  = data.nickName;
		dbUser.Char.Char_ID			  = data.characterId;
		dbUser.Char.EyeColorDataID	  = data.eyeColorId;
		dbUser.Char.HairSkinDataID	  = data.hairSkinId;
		dbUser.Char.HairColorDataID	  = data.hairColorId;
		dbUser.Char.ClothSkinDataID   = data.clothSkinId;
		dbUser.Char.BodyColorDataID	  = data.bodyColorId;
		dbUser.Char.FaceSkinDataID	  = data.faceSkinId;
		dbUser.Profile.StarTreeID	  = data.starTree;
		// Equipment is cleared after the appearance fields are set, so a re-created character
		// starts with nothing equipped.
		dbUser.Char.ClearEquipItem();

		// Inventory setup runs after the profile fields are filled and receives the whole user
		// object, keyed by the profile's UserID.
		dbUser.Inventory.InitByServer(dbUser.Profile.UserID
						   , dbUser);

		// Saved before replying, so the client gets the same record that was stored.
		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(new Res_CreateUser() { dbUser = dbUser });
	}
	//------------------------------------------------------------------------------------
	public static RsCmdResult CheatCommand(REQ_CHEAT_COMMAND data)
	{
		RsDBUser dbUser = null;
		if(!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly:true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_CHEAT_COMMAND sendData = new RES_CHEAT_COMMAND();
		// RsNetFunction.CheatCommand parses the message, applies it to dbUser and fills the
		// response's zone-open and quest dictionaries by ref and its LevelUpInfo in place. It
		// returns which command ran.
		RES_CHEAT_COMMAND.Command resultOp = RsNetFunction.CheatCommand(data.userId, dbUser, data.cheatMessage, data.IgnoreInventoryMaxCheck
					, ref sendData.zoneOpenDic, ref sendData.ChangeQuestDict, sendData.LevelUpInfo);

		// None means the message matched no command. The handler then returns CONNECT_ERROR before
		// any save, and any filled response is dropped.
		if(resultOp == RES_CHEAT_COMMAND.Command.None)
			return new RsCmdResult(Ref_CmdResult.CONNECT_ERROR);

		// Level-up rewards are settled after the cheat so that experience added by the command is
		// included, and before the save so the rewards are stored.
		RsNetFunction.GetLevelUpResultReward(ref dbUser, sendData);

		RsNetFunction.SaveUserInfo(dbUser);

		sendData.cheatCommand = resultOp;
		sendData.dbUser = dbUser;
		return new RsCmdResult(sendData);
	}
	//------------------------------------------------------------------------------------
	public static RsCmdResult FieldEdit(REQ_FIELD_EDIT data)
	{
		// Applies one batch of home-editing actions in a fixed order: client-to-server key
		// mapping, field to inventory, inventory to field, field sells, inventory sells, moves,
		// skin items out and in. Then come the deco-point recount, quest checks and one save. Any
		// failed lookup returns an error code at once, skipping the sections after it and the
		// save.
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RsDBField dbField = null;
		if(!dbUser.Home.GetFieldByFieldID(data.FieldUniqueKey, out dbField))
			return new RsCmdResult(Ref_CmdResult.DB_FIELD_FIND_FALED);

		RES_FIELD_EDIT sendData = new RES_FIELD_EDIT();
		sendData.FieldModifiedInfo = new RsPacketFieldModifiedInfo();
		// Both ModifiedInfo hooks are set before any edit so that RemoveFieldObject,
		// AddFieldObject and the inventory calls below record their changes directly into the
		// response packet.
		dbField.ModifiedInfo = sendData.FieldModifiedInfo;
		dbUser.Inventory.ModifiedInfo = sendData.InventoryModifiedInfo;

		//---------------------------------------------------------------------------------------
		Dictionary<long, long> FieldObjKeyPairs = new Dictionary<long, long>();
		// Builds a map from client-side object keys to server keys. A pair whose
		// FieldObject_UniqueKey is above 0 keeps that key, for example client 7 with unique 1234
		// maps 7 to 1234. A pair with 0 or less gets a fresh key from RsKeyGenerator, so client 5
		// with unique 0 maps 5 to a new key. A repeated client key keeps its last entry.
		// AddFieldObject and MoveFieldObject use this map.
		if(data.FieldObjectKeyPairs != null)
		{
			for(int i=0; i<data.FieldObjectKeyPairs.Length; ++i)
			{
				if (data.FieldObjectKeyPairs[i].FieldObject_UniqueKey > 0)
				{
					FieldObjKeyPairs[data.FieldObjectKeyPairs[i].FieldObject_ClientKey] = data.FieldObjectKeyPairs[i].FieldObject_UniqueKey;
				}
				else
				{
					FieldObjKeyPairs[data.FieldObjectKeyPairs[i].FieldObject_ClientKey] = RsKeyGenerator.Instance.NewKey(data.userId, "RsDBField.FieldEdit");
				}
			}
		}


		#region 필드에서 인벤으로 넣기
		// Each listed object is looked up in this field and added to the inventory. The first key
		// not found here returns DB_FIELD_OBJECT_FIND_FAILED.
		if(data.FieldObjectToInvens != null)
		{
			for (int i = 0; i < data.FieldObjectToInvens.Length; ++i)
			{
				RsDBFieldObject dbFieldObj = null;

				bool Result = dbField.GetFieldObject(data.FieldObjectToInvens[i].FieldObject_UniqueKey, out dbFieldObj);

				if (Result == true)
				{
					dbUser.Inventory.AddItemByFieldObject(dbUser.Profile.UserID, dbFieldObj, false, ref dbUser);
				}

				else
				{
					return new RsCmdResult(Ref_CmdResult.DB_FIELD_OBJECT_FIND_FAILED);
				}
			}

			// Removal happens once, after every listed object has been added to the inventory, and
			// receives the profile by ref so it can change profile values.
			dbField.RemoveFieldObject(data.FieldObjectToInvens, ref dbUser.Profile);

			
			// Each stored object counts once toward STORE_ITEM. ChangeQuestDict is an out
			// argument, so every CheckQuest call assigns it anew and the response keeps whatever
			// the last call in the handler leaves. ChangeAchievementDict is passed by ref, so the
			// same dictionary goes through every call.
			for(int i=0; i<data.FieldObjectToInvens.Length; ++i)
			{
				dbUser.Quest.CheckQuest(data.FieldObjectToInvens[i].Item_ID, 1,
						out sendData.ChangeQuestDict,
						dbUser,
						Ref_StepType.STORE_ITEM
					);

				dbUser.Achievement.CheckAchievement(data.FieldObjectToInvens[i].Item_ID, 1,
					ref sendData.ChangeAchievementDict,
					dbUser,
					Ref_StepType.STORE_ITEM
					);
			}
		}

		#endregion


		#region 인벤에서 가구 설치하기
		// All placements are checked before any of them is applied. An entry passes, through the
		// empty if-body, only when the item is in the inventory with a stack above 0 and its item
		// data is of type PLACEITEM. Any other entry returns DB_ITEM_FIND_FAILED before this
		// section changes anything.
		if (data.InvenToFieldObjects != null)
		{
			for (int i = 0; i < data.InvenToFieldObjects.Length; ++i)
			{
				RsDBItem dbItem = dbUser.Inventory.FindItem(data.InvenToFieldObjects[i].Item_ID);

				if (dbItem != null && dbItem.ItemStackCount > 0 && dbItem.GetDBCItemData() != null && dbItem.GetDBCItemData().ItemType == Ref_ItemType.PLACEITEM)
				{
				}

				else
				{
					return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);
				}
			}

			// The whole array is placed in one call. FieldObjKeyPairs tells AddFieldObject which
			// server key belongs to each client key.
			dbField.AddFieldObject(dbUser.Profile.UserID, FieldObjKeyPairs, data.InvenToFieldObjects, dbUser);

			for(int i=0; i<data.InvenToFieldObjects.Length; ++i)
			{
				// One unit is taken from the inventory for each placed entry, after the objects
				// are on the field.
				dbUser.Inventory.SubtractItem(data.InvenToFieldObjects[i].Item_ID, 1);

				dbUser.Quest.CheckQuest(data.InvenToFieldObjects[i].Item_ID, 1,
					out sendData.ChangeQuestDict,
					dbUser,
					Ref_StepType.PUT_ITEM
				);

				dbUser.Achievement.CheckAchievement(data.InvenToFieldObjects[i].Item_ID, 1,
					ref sendData.ChangeAchievementDict,
					dbUser,
					Ref_StepType.PUT_ITEM
				);
			}
		}

		#endregion

		#region 필드에서 판매하기		
		// Quest and achievement checks for SELL_ITEM run before the objects are removed. The
		// removal then gets the profile by ref so the sale can change it.
		if (data.FieldObjectSells != null)
		{
			for (int i = 0; i < data.FieldObjectSells.Length; ++i)
			{
				dbUser.Quest.CheckQuest(data.FieldObjectSells[i].Item_ID, 1,
						out sendData.ChangeQuestDict,
						dbUser,
						Ref_StepType.SELL_ITEM
					);
				
				dbUser.Achievement.CheckAchievement(data.FieldObjectSells[i].Item_ID, 1,
					ref sendData.ChangeAchievementDict,
					dbUser,
					Ref_StepType.SELL_ITEM
					);
			}
			dbField.RemoveFieldObject(data.FieldObjectSells, ref dbUser.Profile);
		}


		// Stack sells pass the requested count to SellStackItem, which gets the profile by ref for
		// the proceeds. Quests and achievements count the same number, so selling 4 of an item
		// adds 4 to SELL_ITEM progress.
		if (data.InvenStackItemSells != null)
		{
			for (int i = 0; i < data.InvenStackItemSells.Length; ++i)
			{
				dbUser.Inventory.SellStackItem(data.InvenStackItemSells[i].Item_ID, data.InvenStackItemSells[i].Item_Count, ref dbUser.Profile);
				
				dbUser.Quest.CheckQuest(data.InvenStackItemSells[i].Item_ID, data.InvenStackItemSells[i].Item_Count,
						out sendData.ChangeQuestDict,
						dbUser,
						Ref_StepType.SELL_ITEM
					);

				dbUser.Achievement.CheckAchievement(data.InvenStackItemSells[i].Item_ID, data.InvenStackItemSells[i].Item_Count,
					ref sendData.ChangeAchievementDict,
					dbUser,
					Ref_StepType.SELL_ITEM
					);
			}
		}

		// Unique items are sold by their unique key. The quest and achievement checks use the
		// Item_ID given in the request entry, one count per item.
		if (data.InvenUniqItemSells != null)
		{
			for (int i = 0; i < data.InvenUniqItemSells.Length; ++i)
			{
				dbUser.Inventory.SellUniqItem(data.InvenUniqItemSells[i].Item_UniqueKey, ref dbUser.Profile);

				dbUser.Quest.CheckQuest(data.InvenUniqItemSells[i].Item_ID, 1,
						out sendData.ChangeQuestDict,
						dbUser,
						Ref_StepType.SELL_ITEM
					);

				dbUser.Achievement.CheckAchievement(data.InvenUniqItemSells[i].Item_ID, 1,
					ref sendData.ChangeAchievementDict,
					dbUser,
					Ref_StepType.SELL_ITEM
					);
			}
		}
		#endregion

		#region 필드에서 방 옮김
		// Moves resolve client keys through FieldObjKeyPairs, so an object placed earlier in the
		// same batch under a client key can be moved here. The checks pass default(Ref_StepType),
		// the enum's zero value, as the step type.
		if (data.FieldObjectMoves != null)
		{
			dbField.MoveFieldObject(FieldObjKeyPairs, data.FieldObjectMoves);
			
			for(int i=0; i<data.FieldObjectMoves.Length; ++i)
			{
				dbUser.Quest.CheckQuest(data.FieldObjectMoves[i].Item_ID, 1,
						out sendData.ChangeQuestDict,
						dbUser,
						default(Ref_StepType)
					);

				dbUser.Achievement.CheckAchievement(data.FieldObjectMoves[i].Item_ID, 1,
					ref sendData.ChangeAchievementDict,
					dbUser,
					default(Ref_StepType)
					);
			}
		}
		#endregion
		#region 스킨 페인트 보관함에서 인벤으로 빼기, 판매하기

		// Logs the three skin-item array lengths, with 0 for any array that is absent.
		RsDebug.Log(eRsDebug.Field, "[FieldEdit] {0} / {1} / {2}"
			, data.InvenToZoneSkinItems != null ? data.InvenToZoneSkinItems.Length : 0
			, data.ZoneToInvenSkinItems != null ? data.ZoneToInvenSkinItems.Length : 0
			, data.ZoneToSellSkinItems != null ? data.ZoneToSellSkinItems.Length : 0);

		// The removal list is replaced with an empty one before the skin sections, so the response
		// lists only this batch's removed skin items.
		dbField.ModifiedInfo.RemoveZoneSkinItemList = new List<RsDBSkinItem>();

		// Each entry looks up its item data to get PlaceSkinType, which GetSkinItem uses with the
		// zone id to find the stored skin item.
		if (data.ZoneToInvenSkinItems != null)
		{
			for (int i = 0; i < data.ZoneToInvenSkinItems.Length; ++i)
			{
				RsPacketZoneToInvenSkinItem zoneToInvenSkinItem = data.ZoneToInvenSkinItems[i];
				DBC_ItemData dbcItemData = DBC_ItemData.GetData(zoneToInvenSkinItem.Item_ID);
				int zoneId = zoneToInvenSkinItem.SkinItem_ZoneID;
				RsDebug.Log(eRsDebug.Field, "패킷 : 스킨 to 인벤 zoneId : {0}, {1}", zoneId, dbcItemData.PlaceSkinType);

				// These assignments are always replaced: GetSkinItem's out parameter must assign
				// dbSkinItem, so the null check below tests what the field returned, not this
				// object.
				RsDBSkinItem dbSkinItem = new RsDBSkinItem(); dbSkinItem.Zone_ID = zoneId; dbSkinItem.Item_ID = zoneToInvenSkinItem.Item_ID;

				dbField.GetSkinItem(zoneId, dbcItemData.PlaceSkinType, out dbSkinItem);

				// A skin item found in the zone goes to the inventory, is removed from the field
				// and is listed in RemoveZoneSkinItemList. A missing one returns
				// DB_FIELD_OBJECT_FIND_FAILED.
				if (dbSkinItem != null)
				{
					RsDebug.Log(eRsDebug.Field, "패킷 : 스킨 to 인벤 : {0}", dbSkinItem.ToString());
					dbUser.Inventory.AddItemBySkinItem(dbUser.Profile.UserID, dbSkinItem, false, ref dbUser);

					dbField.RemoveSkinItem(zoneToInvenSkinItem);
					dbField.ModifiedInfo.RemoveZoneSkinItemList.Add(dbSkinItem);
				}

				else
				{
					return new RsCmdResult(Ref_CmdResult.DB_FIELD_OBJECT_FIND_FAILED);
				}
			}
		}
		// Each sold skin item is removed from the zone by RemoveSkinItemBySell, recorded in the
		// removal list from the request's zone and item id, and credited as one stack unit through
		// SellStackItem with the profile by ref.
		if (data.ZoneToSellSkinItems != null)
		{
			for (int i = 0; i < data.ZoneToSellSkinItems.Length; ++i)
			{
				RsPacketZoneToSellSkinItem zoneToSellSkinItem = data.ZoneToSellSkinItems[i];

				int zoneId = zoneToSellSkinItem.SkinItem_ZoneID;

				RsDBSkinItem dbSkinItem = new RsDBSkinItem(); dbSkinItem.Zone_ID = zoneId; dbSkinItem.Item_ID = zoneToSellSkinItem.Item_ID;

				if (dbSkinItem != null)
				{
					RsDebug.Log(eRsDebug.Field, "패킷 : 스킨 제거 : {0}", dbSkinItem.ToString());

					dbField.RemoveSkinItemBySell(zoneToSellSkinItem);
					dbField.ModifiedInfo.RemoveZoneSkinItemList.Add(dbSkinItem);

					dbUser.Inventory.SellStackItem(zoneToSellSkinItem.Item_ID, 1, ref dbUser.Profile);
				}
				dbUser.Quest.CheckQuest(zoneToSellSkinItem.Item_ID, 1,
						out sendData.ChangeQuestDict,
						dbUser,
						Ref_StepType.SELL_ITEM
					);

				dbUser.Achievement.CheckAchievement(zoneToSellSkinItem.Item_ID, 1,
					ref sendData.ChangeAchievementDict,
					dbUser,
					Ref_StepType.SELL_ITEM
					);
			}
		}
		#endregion	
		#region 인벤에서 스킨 페인트 보관함 으로 드래그 넣기

		// The update list is reset the same way as the removal list, so it holds only skin items
		// added in this batch.
		dbField.ModifiedInfo.UpdateZoneSkinItemList = new List<RsDBSkinItem>();

		// As with furniture placement, every entry is checked first: stack above 0 and item type
		// PLACEITEM. A failing entry returns DB_FIELD_OBJECT_FIND_FAILED before any skin item is
		// added.
		if (data.InvenToZoneSkinItems != null)
		{
			for (int i = 0; i < data.InvenToZoneSkinItems.Length; ++i)
			{
				RsDBItem dbItem = dbUser.Inventory.FindItem(data.InvenToZoneSkinItems[i].Item_ID);

				if (dbItem != null && dbItem.ItemStackCount > 0 && dbItem.GetDBCItemData() != null && dbItem.GetDBCItemData().ItemType == Ref_ItemType.PLACEITEM)
				{
				}

				else
				{
					return new RsCmdResult(Ref_CmdResult.DB_FIELD_OBJECT_FIND_FAILED);
				}
			}

			for (int i = 0; i < data.InvenToZoneSkinItems.Length; ++i)
			{
				RsPacketInvenToZoneSkinItem invenToZoneSkinItem = data.InvenToZoneSkinItems[i];
				RsDebug.Log(eRsDebug.Field, "패킷 : 스킨 추가 : Zone_ID : {0}, Item_ID : {1}"
					, invenToZoneSkinItem.SkinItem_ZoneID.ToString(), invenToZoneSkinItem.Item_ID.ToString());
				// Each skin item is added to its zone, one unit is taken from the inventory, and a
				// matching record is put in UpdateZoneSkinItemList for the client.
				dbField.AddSkinItem(invenToZoneSkinItem);


				dbUser.Inventory.SubtractItem(invenToZoneSkinItem.Item_ID, 1);

				RsDBSkinItem dbSkinItem = new RsDBSkinItem();
				dbSkinItem.Zone_ID = invenToZoneSkinItem.SkinItem_ZoneID; dbSkinItem.Item_ID = invenToZoneSkinItem.Item_ID;
				dbField.ModifiedInfo.UpdateZoneSkinItemList.Add(dbSkinItem);


				dbUser.Quest.CheckQuest(dbSkinItem.Item_ID, 1,
					out sendData.ChangeQuestDict,
					dbUser,
					Ref_StepType.PUT_ITEM
				);

				dbUser.Achievement.CheckAchievement(dbSkinItem.Item_ID, 1,
					ref sendData.ChangeAchievementDict,
					dbUser,
					Ref_StepType.PUT_ITEM
				);
			}
		}
		#endregion	

		// Deco points are recounted once after all edits, so the DECOPOINT and TOTALDECOPOINT
		// checks that follow see the final layout. These checks use the overloads without an item
		// id or count.
		dbUser.UpdateUserInfo(eRsDBUpdate.DecoPoint);
		dbUser.Quest.CheckQuest(
							out sendData.ChangeQuestDict,
							dbUser,
							Ref_StepType.DECOPOINT,
							Ref_StepType.TOTALDECOPOINT
						);
		dbUser.Achievement.CheckAchievement(
					ref sendData.ChangeAchievementDict,
					dbUser,
					Ref_StepType.DECOPOINT,
					Ref_StepType.TOTALDECOPOINT
				);

		// The profile goes back to the client because sells in this batch may have changed its
		// currency values.
		sendData.Profile = dbUser.Profile;


		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);
	}
	//------------------------------------------------------------------------------------
	public static RsCmdResult FieldChange(REQ_FIELD_CHANGE data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_FIELD_CHANGE sendData = new RES_FIELD_CHANGE();

		bool Result = false;

		RsDBField newDBField = null;
		// Switches the user's current field to the one found under Field_Key and saves. The stored
		// CurrentFieldID is the found field's Field_ID, not the request value. An unknown key
		// returns DB_USER_FIND_FAILED.
		Result = dbUser.Home.GetFieldByFieldID(data.Field_Key, out newDBField);

		if (Result == true)
		{
			sendData.Field = newDBField;
			dbUser.Home.CurrentFieldID = newDBField.Field_ID;

			RsNetFunction.SaveUserInfo(dbUser);
			return new RsCmdResult(sendData);
		}

		else
		{
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		}

	}
	//------------------------------------------------------------------------------------
	public static RsCmdResult CharEquipChange(Req_CharEquipChange data)
	{
		RsDBUser dbUser = null;
		if(!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly:true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		Res_CharEquipChange sendData = new Res_CharEquipChange();

		// Every equipped item is cleared first, so charEquipChangeList is the complete new outfit.
		// Unique keys not in the inventory, or items AddEquipItem rejects, are skipped without
		// error and stay unequipped.
		dbUser.Char.ClearEquipItem();

		for(int i=0; i<data.charEquipChangeList.Count; ++i)
		{
			RsDBUniqItem dbItem = dbUser.Inventory.FindUniqItem(data.charEquipChangeList[i]);
			if(dbItem != null && dbUser.Char.AddEquipItem(dbItem))
			{
				dbUser.Quest.CheckQuest(dbItem.Item_ID, 1,
						out sendData.ChangeQuestDict,
						dbUser,
						Ref_StepType.WARE_ITEM
					);

				dbUser.Achievement.CheckAchievement(dbItem.Item_ID, 1,
					ref sendData.ChangeAchievementDict,
					dbUser,
					Ref_StepType.WARE_ITEM
					);
			}
		}

		//착용중인 아이템이 아닌 애들을 판매
		bool result = false;
		// Each sell entry maps a unique key to the Item_ID the client expects. The stored item
		// must exist and match that id, its item data must exist, and both removal and crediting
		// must succeed. Otherwise the handler returns DB_ITEM_FIND_FAILED at that entry.
		foreach(var iter in data.sellUniqItems)
		{
			RsDBUniqItem dbItem = dbUser.Inventory.FindUniqItem(iter.Key);
			if(dbItem == null)
				return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

			if(iter.Value != dbItem.Item_ID)
				return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

			DBC_ItemData itemData = DBC_ItemData.GetData(dbItem.Item_ID);
			if(itemData == null)
				return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

			result = dbUser.Inventory.RemoveUniqItem(iter.Key);
			if(result == false)
				return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

			result = RsNetFunction.AddMoney(dbUser.Profile, itemData.SellPriceType, itemData.SellPriceValue);
			if(result == false)
				return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

			// Only GOLD, CASH and HEART proceeds are tallied for the client. CASH goes into
			// addCashFree. Another price type is still credited by AddMoney above but does not
			// appear in the totals.
			switch(itemData.SellPriceType)
			{
				case Ref_PriceType.GOLD:		sendData.addGold += itemData.SellPriceValue;		break;
				case Ref_PriceType.CASH:		sendData.addCashFree += itemData.SellPriceValue;	break;
				case Ref_PriceType.HEART:		sendData.addHeart += itemData.SellPriceValue;		break;
			}


			dbUser.Quest.CheckQuest(dbItem.Item_ID, 1,
					out sendData.ChangeQuestDict,
					dbUser,
					Ref_StepType.SELL_ITEM
				);
		}
		// A single GIVE_ITEM check with item 0 and count 0 runs after all sales so that steps
		// depending on current holdings can update.
		dbUser.Quest.CheckQuest(0, 0,
				out sendData.ChangeQuestDict,
				dbUser,
				Ref_StepType.GIVE_ITEM
			);

		dbUser.UpdateUserInfo(eRsDBUpdate.DecoPoint);
		// Fields are copied from the request into the response by RsNetFunction.CopyTo before the
		// save.
		RsNetFunction.CopyTo(sendData, data);
		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);
	}
	//------------------------------------------------------------------------------------
	public static RsCmdResult CharacterPartChange(Req_CharPartChange data)
	{
		RsDBUser dbUser = null;
		if(!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly:true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);


		// The request dictionary maps a part type to a part data id. Ids missing from
		// DBC_CharPartData are skipped. A known id is stored, and a BODYTYPE change also empties
		// EquipItemDic, leaving the character with nothing equipped.
		IDictionaryEnumerator iter = (IDictionaryEnumerator)data.charPartChangeInfos.GetEnumerator();
		while(iter.MoveNext())
		{
			Type_CharPartType charPartType = (Type_CharPartType)iter.Key;
			DBC_CharPartData charPartData = DBC_CharPartData.GetData((int)iter.Value);

			if(charPartData != null)
			{
				dbUser.Char.SetCharPartID(charPartType, (int)iter.Value);
				if(charPartType == Type_CharPartType.BODYTYPE)
				{
					dbUser.Char.EquipItemDic.Clear();
				}

			}
		}

		//자산 - 캐릭터 변경 자산 사용
		if (!RsNetFunction.Payment(dbUser, data.priceType, data.priceValue))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		// The parts were applied before Payment above, and a failed payment returns
		// DB_USER_FIND_FAILED without saving.
		Res_CharPartChange sendData = new Res_CharPartChange();

		sendData.charPartChangeInfos = data.charPartChangeInfos;
		sendData.priceType = data.priceType;
		sendData.priceValue = data.priceValue;

		// The record is saved before the CHANGE_CHAR quest and achievement checks below run; their
		// results go only into the response.
		RsNetFunction.SaveUserInfo(dbUser);

		dbUser.Quest.CheckQuest(0, 1,
				out sendData.ChangeQuestDict,
				dbUser,
				Ref_StepType.CHANGE_CHAR
			);

		dbUser.Achievement.CheckAchievement(0, 1,
			ref sendData.ChangeAchievementDict,
			dbUser,
			Ref_StepType.CHANGE_CHAR
			);

		return new RsCmdResult(sendData);
	}
	//------------------------------------------------------------------------------------
	public static RsCmdResult ItemSkinColorChange(Req_ItemColorChange data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		// Sets one of the two dye slots on a unique item and charges one dye item. isDyeColorA
		// picks slot A, otherwise slot B is set.
		RsDBUniqItem dbUniqItem = dbUser.Inventory.FindUniqItem(data.uniqItemId);
		DBC_ColorListData colorData = DBC_ColorListData.GetData(data.colorId);

		int dyeColor = RsNetConstants.ARGBToInt32(colorData.ColorA, colorData.ColorR, colorData.ColorG, colorData.ColorB);

		if(data.isDyeColorA == true)
		{
			dbUniqItem.SkinColorIdA = data.colorId;
		}
		else
		{
			dbUniqItem.SkinColorIdB = data.colorId;
		}

		// Equipped items are held as separate RsDBEquipItem entries. When the dyed item is worn,
		// its slot is replaced with a fresh copy built from the updated unique item, so the
		// equipped entry carries the new colour ids. The loop stops at the first matching slot.
		IDictionaryEnumerator iter = (IDictionaryEnumerator)dbUser.Char.EquipItemDic.GetEnumerator();
		while(iter.MoveNext())
		{
			RsDBChar.eEquip eEquip = (RsDBChar.eEquip)iter.Key;
			RsDBEquipItem equipItem = iter.Value as RsDBEquipItem;

			if(equipItem.Item_UniqueKey == dbUniqItem.Item_UniqueKey)
			{
				RsDBEquipItem newEquipItem = new RsDBEquipItem();
				RsNetFunction.CopyTo(newEquipItem, dbUniqItem);
				dbUser.Char.EquipItemDic[eEquip] = newEquipItem;
				break;
			}
		}

		Res_ItemColorChange sendData = new Res_ItemColorChange();
		// The dye item is taken after the colour change. A failed subtraction returns
		// DB_ITEM_FIND_FAILED without saving.
		if(dbUser.Inventory.SubtractItem(data.dyeItemId, 1) == false)
			return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

		dbUser.Quest.CheckQuest(data.dyeItemId, 1,
				out sendData.ChangeQuestDict,
				dbUser,
				Ref_StepType.USE_ITEM
			);

		dbUser.Achievement.CheckAchievement(data.dyeItemId, 1,
			ref sendData.ChangeAchievementDict,
			dbUser,
			Ref_StepType.USE_ITEM
			);

		RsNetFunction.CopyTo(sendData, data);
		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);
	}

	//-------------------------------------------------------
	public static RsCmdResult DressRoomInvenExtend(Req_DressroomInvenExpand data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);


		Res_DressroomInvenExpand sendData = new Res_DressroomInvenExpand();
		//하나만 확장 가능 하도록 (직접 JSON 파일 조작으로는 어쩔수 없지만)
		//선행 조건이 맞지 않으면
		if (data.expandId == (dbUser.Inventory.DressRoomExpandDataID + 1))
		{
			// An expansion is accepted only when expandId is exactly one past the current
			// DressRoomExpandDataID. With current 3, only 4 goes through; a request for 5 or a
			// repeat of 3 gets the current state back. The price comes from the table row, not the
			// request.
			DBC_DressroomExpandData expandData = DBC_DressroomExpandData.GetData(data.expandId);

			if (expandData != null)
			{
				//가격 부족 or 실패 처리
				if (!dbUser.Profile.PaymentPrice(expandData.BuyPriceType, expandData.BuyPriceValue))
					return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

				//업데이트해서 돌려주고
				dbUser.Inventory.DressRoomExpandDataID = data.expandId;

				sendData.expandId = data.expandId;
				sendData.dressroomCount = expandData.MaxCnt;
				sendData.priceType = expandData.BuyPriceType;
				sendData.priceValue = expandData.BuyPriceValue;

				dbUser.Quest.CheckQuest(
						out sendData.ChangeQuestDict,
						dbUser,
						Ref_StepType.EXPAND_DRESSROOM
					);

				dbUser.Achievement.CheckAchievement(
					ref sendData.ChangeAchievementDict,
					dbUser,
					Ref_StepType.EXPAND_DRESSROOM
				);

				RsNetFunction.SaveUserInfo(dbUser);
			}

			//강제 종료 대신 안내하고 마는 걸로
			else
			{
				// A missing table row and a wrong id, in the outer else below, both reply with the
				// current id and slot count, price type Max and price 0, which tells the client
				// nothing was charged. Neither path saves.
				sendData.expandId = dbUser.Inventory.DressRoomExpandDataID;
				sendData.dressroomCount = dbUser.Inventory.DressRoomSlotCount;
				sendData.priceType = Ref_PriceType.Max;
				sendData.priceValue = 0;
			}
		}

		else
		{
			sendData.expandId = dbUser.Inventory.DressRoomExpandDataID;
			sendData.dressroomCount = dbUser.Inventory.DressRoomSlotCount;
			sendData.priceType = Ref_PriceType.Max;
			sendData.priceValue = 0;
		}


		return new RsCmdResult(sendData);
	}

	//-------------------------------------------------------
	public static RsCmdResult PostBoxInfo(REQ_POSTBOX_INFO data)
	{
		RsDBUser dbUser = null;
		if(!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly:true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_POSTBOX_INFO sendData = new RES_POSTBOX_INFO();
		// The response carries the user's live PostDict; nothing is changed or saved.
		sendData.PostDict = dbUser.PostBox.PostDict;
		return new RsCmdResult(sendData);
	}

	//--------------------------------------------------------
	public static RsCmdResult PostBoxReceive(REQ_POSTBOX_RECEIVE data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_POSTBOX_RECEIVE resData = new RES_POSTBOX_RECEIVE();

		// Inventory changes made while posts are received are recorded into the response.
		dbUser.Inventory.ModifiedInfo = resData.InventoryModifiedInfo;

		// Each requested post key is handed to RsNetFunction.ReceivePost, which applies the post's
		// contents and adds to resData by ref. Level-up rewards are settled once after all posts,
		// then the user is saved.
		for (int i = 0; i < data.ReceivePostList.Count; ++i)
		{
			RsNetFunction.ReceivePost(dbUser, data.ReceivePostList[i], ref resData);
		}

		resData.ReceivePostList = data.ReceivePostList;
		RsNetFunction.GetLevelUpResultReward(ref dbUser, resData);

		RsNetFunction.SaveUserInfo(dbUser);

		resData.Profile = dbUser.Profile;
		resData.LevelInfo = dbUser.LevelInfo;
		return new RsCmdResult(resData);
	}
	//-------------------------------------------------------
	public static RsCmdResult PostBoxDelete(REQ_POSTBOX_DELETE data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_POSTBOX_DELETE serverPacket = new RES_POSTBOX_DELETE();

		// Keys not in the post box are ignored without error. The response echoes the whole
		// requested list, including keys that were not found, so the client removes all of them.
		for (int i = 0; i < data.DeletePostList.Count; ++i)
		{
			RsDBPost post = null;
			bool Result = dbUser.PostBox.PostDict.TryGetValue(data.DeletePostList[i], out post);
			if (Result == true)
			{
				dbUser.PostBox.PostDict.Remove(data.DeletePostList[i]);
			}
		}

		serverPacket.DeletePostList = data.DeletePostList;

		RsNetFunction.SaveUserInfo(dbUser);

		return new RsCmdResult(serverPacket);
	}
	//------------------------------------------------------------------------------------
	public static RsCmdResult QuestCheck(REQ_QUEST_CHECK data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RsDBQuestInfo NewQuestInfo = null;
		// Clears the IsNew flag on an in-progress quest and sends that quest back in
		// ChangeQuestDict. An id not in QuestInfoProgressDict gives an empty response, but the
		// user is still saved.
		bool Result = dbUser.Quest.QuestInfoProgressDict.TryGetValue(data.QuestID, out NewQuestInfo);

		if (Result == true)
		{
			NewQuestInfo.IsNew = false;
		}

		RES_QUEST_INFO sendData = new RES_QUEST_INFO();

		if (NewQuestInfo != null)
		{
			if (sendData.ChangeQuestDict == null)
				sendData.ChangeQuestDict = new Dictionary<int, RsDBQuestInfo>();
			sendData.ChangeQuestDict.Add(NewQuestInfo.m_QuestId, NewQuestInfo);
		}

		RsNetFunction.SaveUserInfo(dbUser);

		return new RsCmdResult(sendData);
	}
	//------------------------------------------------------------------------------------
	public static RsCmdResult QuestStepComplete(REQ_QUEST_STEP_COMPLETE data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_QUEST_STEP_COMPLETE sendData = new RES_QUEST_STEP_COMPLETE();
		dbUser.Inventory.ModifiedInfo = sendData.InventoryModifiedInfo;

		// Two kinds of step are completed here. A step whose table row has IsPass set goes through
		// the paid path. A SHOW_CUTSCENE step completes without payment. Any other step returns an
		// empty response without saving.
		DBC_QuestStepTable dbcQuestStep = DBC_QuestStepTable.GetData(data.StepID);
		if (dbcQuestStep.IsPass == true)
		{
			int payValue = 0;
			RsDBQuestInfo questInfo = null;
			bool Result = dbUser.Quest.QuestInfoProgressDict.TryGetValue(data.QuestID, out questInfo);

			if (Result == true)
			{
				// The pass price is charged only when the client also asks to pass and the step's
				// progress record is found. Otherwise payValue stays 0 and Payment is called with
				// 0.
				if (data.IsPass == true)
				{
					RsDBQuestStepInfo stepInfo = null;
					Result = dbUser.Quest.GetQuestStepInfo(data.QuestID, data.StepID, out stepInfo);

					if (Result == true)
					{
						payValue = stepInfo.GetPassPrice();
						// A GIVE_ITEM step takes the handed-in items: ProgressValue units of the
						// table's Value1 item. Unique items are removed through RemoveUniqItem,
						// stackable ones through SubtractItem.
						if(stepInfo.dbcQuestStepData.StepType == Ref_StepType.GIVE_ITEM)
						{
							DBC_ItemData itemData = DBC_ItemData.GetData(dbcQuestStep.Value1);
							if(itemData.IsUnique == true)
								dbUser.Inventory.RemoveUniqItem(dbcQuestStep.Value1, stepInfo.ProgressValue);
							else
								dbUser.Inventory.SubtractItem(dbcQuestStep.Value1, stepInfo.ProgressValue);
						}
					}
				}

			}

			// Payment runs after the items are taken. A failed payment returns DB_USER_FIND_FAILED
			// without saving.
			if (!RsNetFunction.Payment(dbUser, dbcQuestStep.PassPriceType, payValue))
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
			if (questInfo != null)
				questInfo.StepComplete(data.StepID);
			sendData.PriceType = dbcQuestStep.PassPriceType;
			sendData.PriceValue = payValue;
			sendData.ChangeQuestDict.Add(questInfo.m_QuestId, questInfo);
			RsNetFunction.SaveUserInfo(dbUser);
		}

		else if (dbcQuestStep.StepType == Ref_StepType.SHOW_CUTSCENE)
		{
			//DB에 있는 지 체크
			RsDBQuestInfo questInfo = null;
			bool Result = dbUser.Quest.QuestInfoProgressDict.TryGetValue(data.QuestID, out questInfo);

			if (Result == true)
			{
				questInfo.StepComplete(data.StepID);
			}
			sendData.ChangeQuestDict.Add(questInfo.m_QuestId, questInfo);
			RsNetFunction.SaveUserInfo(dbUser);
		}
		return new RsCmdResult(sendData);
	}
	//------------------------------------------------------------------------------------
	public static RsCmdResult QuestComplete(REQ_QUEST_COMPLETE data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);


		DBC_QuestInfoTable dbcQuestInfo = DBC_QuestInfoTable.GetData(data.QuestID);
		// Char_ID 100 is treated as male. The reward info built from the quest table depends on
		// this flag.
		bool isMale = (dbUser.Char.Char_ID == 100) ? true : false;

		RsPacketQuestRewardInfo questReward = new RsPacketQuestRewardInfo(dbcQuestInfo, isMale);
		RES_QUEST_COMPLETE packet = new RES_QUEST_COMPLETE();

		dbUser.Inventory.ModifiedInfo = packet.InventoryModifiedInfo;
		// The quest is marked complete before any reward is granted, and inventory additions from
		// the rewards are recorded into the packet.
		dbUser.Quest.QuestComplete(data.QuestID, ref dbUser);

		//유저 재화 부여
		if (questReward.Gold != 0)      RsNetFunction.AddMoney(dbUser.Profile, Ref_PriceType.GOLD, questReward.Gold);
		if (questReward.Cash != 0)      RsNetFunction.AddMoney(dbUser.Profile, Ref_PriceType.CASH, questReward.Cash);
		if (questReward.Heart != 0)     RsNetFunction.AddMoney(dbUser.Profile, Ref_PriceType.HEART, questReward.Heart);

		if(questReward.Exp != 0)
		{
			// Experience may raise the level. Level-up details go into packet.LevelUpInfo, and the
			// LEVELUP checks below run only when experience was granted.
			dbUser.LevelInfo.AddUserExp(questReward.Exp, ref dbUser.Home, packet.LevelUpInfo);
		}
		if (questReward.Exp != 0)
		{
			dbUser.Quest.CheckQuest(
						out packet.ChangeQuestDict,
						dbUser,
						Ref_StepType.LEVELUP
					);

			dbUser.Achievement.CheckAchievement(
					ref packet.ChangeAchievementDict,
					dbUser,
					Ref_StepType.LEVELUP
				);
		}

		//유저 아이템 부여
		if (questReward.ItemList.Count > 0)
		{
			// The item rewards are a key-value collection of item id to amount, and each pair is
			// added to the inventory under the "QuestReward" tag.
			IDictionaryEnumerator iter = (IDictionaryEnumerator)questReward.ItemList.GetEnumerator();
			while (iter.MoveNext())
			{
				int itemId = (int)iter.Key;
				int itemAmount = (int)iter.Value;
				dbUser.Inventory.AddItemToInventory(dbUser.Profile.UserID, "QuestReward", itemId, itemAmount, false, ref dbUser);
			}
		}

		//NPC 부여
		if (questReward.NpcGfList.Count > 0)
		{
			// Each NPC reward adds friendship experience, and the NPC list is then replaced by one
			// mapping each NPC id to AddGFExp's return value. The reward info sent to the client
			// therefore carries those results, not the granted amounts.
			Dictionary<int, int> newNpcGfInfo = new Dictionary<int, int>();
			IDictionaryEnumerator iter = (IDictionaryEnumerator)questReward.NpcGfList.GetEnumerator();
			while (iter.MoveNext())
			{
				int gfId = (int)iter.Key;
				int gfValue = (int)iter.Value;
				int gfLevel = dbUser.GFInfo.AddGFExp(gfId, gfValue);
				newNpcGfInfo.Add(gfId, gfLevel);
			}
			questReward.NpcGfList.Clear();
			questReward.NpcGfList = newNpcGfInfo;
		}

		// A zone reward opens that zone in the user's current field and fills it with its preset
		// objects, which are returned as UnLockedFieldObjects.
		if (questReward.ZoneID != 0)
		{
			RsDBField dbField = null;
			dbUser.Home.GetFieldByFieldID(dbUser.Home.CurrentFieldID, out dbField);
			dbField.AddZone(data.userId, questReward.ZoneID);
			packet.UnLockedFieldObjects = dbField.MakePresetFieldObjects(data.userId, questReward.ZoneID, dbUser
			, dbUser.Profile.StarTreeID
			);
		}

		// Newly available quests are looked up after all rewards. ChangeQuestDict is an out
		// argument, so this call replaces the dictionary left by the LEVELUP check.
		dbUser.Quest.FindEnableQuest(dbUser, out packet.ChangeQuestDict);

		RsNetFunction.GetLevelUpResultReward(ref dbUser, packet);

		RsNetFunction.SaveUserInfo(dbUser);

		//Result
		packet.RewardInfo = questReward;
		packet.Profile = dbUser.Profile;
		packet.LevelInfo = dbUser.LevelInfo;
		packet.CompleteID = data.QuestID;

		return new RsCmdResult(packet);
	}
	//------------------------------------------------------------------------------------
	public static RsCmdResult FieldZoneOpen(REQ_OPEN_ZONE data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_OPEN_ZONE sendData = new RES_OPEN_ZONE();
		sendData.Field_ID		= data.Field_ID;
		sendData.Zone_ID		= data.Zone_ID;
		sendData.PayPriceType	= data.PayPriceType;

		RsDBField dbField = null;
		dbUser.Inventory.ModifiedInfo = sendData.InventoryModifiedInfo;
		// Failures here set sendData.Result instead of returning an error code. The checks run in
		// this order: field exists, zone exists in DBC_ZoneList, open conditions met, zone not
		// already open (AddZone returns false), materials or cash, payment.
		if (dbUser.Home.FieldDic.TryGetValue(data.Field_ID, out dbField))
		{
			DBC_ZoneList zone = DBC_ZoneList.GetData(data.Zone_ID);
			if(zone == null)
			{
				sendData.Result = RES_OPEN_ZONE.eResult.Unknown_Zone;
			}

			else if(RsNetFunction.IsCheckOpenCondition(dbUser, zone.OpenDataIdArray, zone.OpenValueArray) == false)
			{
				sendData.Result = RES_OPEN_ZONE.eResult.OpenConditionNotComplete;
			}

			else if (dbField.AddZone(data.userId, data.Zone_ID) == false)
			{
				sendData.Result = RES_OPEN_ZONE.eResult.Already_Zone_Opened;
			}
			else
			{
				RsDBZone dbZone = dbField.GetZone(data.Zone_ID);

				// Each required item needs at least max(1, value) units, so an entry listed with 0
				// still needs one. Ids past the end of ReqItemValueArray are not checked.
				bool enoughMaterial = true;
				for(int i=0; i< zone.ReqItemIdArray.Length; i++)
				{
					if (i < zone.ReqItemValueArray.Length && !dbUser.Inventory.IsEnoughItemCount(zone.ReqItemIdArray[i], Math.Max(1, zone.ReqItemValueArray[i])))
					{
						enoughMaterial = false;
						break;
					}
				}

				// The current count of each required item, read in ReqItemIdArray order, is what
				// CalculateZoneOpenPayInfo uses to work out the prices.
				List<int> foundCountList = new List<int>();
				for (int i = 0; i < zone.ReqItemIdArray.Length; i++)
				{
					foundCountList.Add(dbUser.Inventory.GetItemCount(zone.ReqItemIdArray[i], dbUser));
				}

				RsNetZoneOpenPayInfo resultPayInfo;

				if (RsNetFunction.CalculateZoneOpenPayInfo(zone, foundCountList.ToArray(), out resultPayInfo))
				{
					// Paying with CASH skips the material requirement; every other price type
					// needs enoughMaterial.
					if (data.PayPriceType != Ref_PriceType.CASH && !enoughMaterial)
					{
						sendData.Result = RES_OPEN_ZONE.eResult.NotEnoughRequireItem;
					}

					else
					{
						int payPriceValue = 0;
						// The price is taken from the pay info for the chosen type. A type other
						// than GOLD, CASH or HEART leaves it at 0.
						switch(data.PayPriceType)
						{
							case Ref_PriceType.GOLD:		payPriceValue = resultPayInfo.GoldValue;					break;
							case Ref_PriceType.CASH:		payPriceValue = resultPayInfo.PassCashValue;				break;
							case Ref_PriceType.HEART:		payPriceValue = resultPayInfo.HeartValue;					break;
						}	

						if (dbUser.Profile.IsCanPayment(data.PayPriceType, payPriceValue) == false)
						{
							sendData.Result = RES_OPEN_ZONE.eResult.NotEnoughPayment;		
						}

						else
						{
							// Each material is reduced by min(held, max(0, required)). On the cash
							// path a user holding 3 of a required 5 loses 3 and keeps none; with
							// materials enough, the full 5 are taken.
							for (int i = 0; i < zone.ReqItemIdArray.Length; i++)
							{
								if (i < zone.ReqItemValueArray.Length)
								{
									int subtractValue = Math.Min(foundCountList[i], Math.Max(0, zone.ReqItemValueArray[i]));
									dbUser.Inventory.SubtractItem(zone.ReqItemIdArray[i], subtractValue);
								}
							}

							// The charge runs after IsCanPayment has passed, followed by the
							// zone's open time and the preset objects for the new zone.
							dbUser.Profile.PaymentPrice(data.PayPriceType, payPriceValue);
							dbZone.regData = RsTimeSystem.UtcNow;

							sendData.Result = RES_OPEN_ZONE.eResult.Success;
							sendData.OpenTime = RsTimeSystem.UtcNow;
							sendData.UnLockedFieldObjects = dbField.MakePresetFieldObjects(data.userId, data.Zone_ID, dbUser
							, dbUser.Profile.StarTreeID
							);
							sendData.Profile = dbUser.Profile;

							dbUser.Quest.CheckQuest(data.Zone_ID, 1,
									out sendData.ChangeQuestDict,
									dbUser,
									Ref_StepType.EXPAND_ZONE
								);

							dbUser.Achievement.CheckAchievement(data.Zone_ID, 1,
								ref sendData.ChangeAchievementDict,
								dbUser,
								Ref_StepType.EXPAND_ZONE
								);

							RsNetFunction.SaveUserInfo(dbUser);
						}
					}
				}
				else
				{
					sendData.Result = RES_OPEN_ZONE.eResult.NotEnoughRequireItem;
				}
			}
		}
		else
		{
			sendData.Result = RES_OPEN_ZONE.eResult.Unknown_Field;
		}
		return new RsCmdResult(sendData);
	}

	//--------------------------------------------------------------------
	public static RsCmdResult FarmingHarvest(REQ_FARMING_HARVEST data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);



		RES_FARMING_HARVEST sendData = new RES_FARMING_HARVEST();
		sendData.Field_ID = data.Field_ID;
		dbUser.Inventory.ModifiedInfo = sendData.InventoryModifiedInfo;

		RsDBField dbField = null;
		if (dbUser.Home.GetFieldByFieldID(data.Field_ID, out dbField) == true)
		{
			// Every harvest in the request goes through DoHarvest in order. The first result other
			// than Success is returned at once, without the checks below and without saving.
			dbField.ModifiedInfo = sendData.FieldModifiedInfo;
			foreach (RsPacketHarvestInfo iter in data.HarvestList)
			{
				RES_FARMING_HARVEST.eResult harvestResult = dbField.DoHarvest(data.userId
																, iter.FieldObject_UniqueKey
																, iter.CollectFarm_UniqueKey
																, iter.isFlip
																, iter.baseTileCoord_X, iter.baseTileCoord_Y
																, ref dbUser
																, sendData);
				if (harvestResult != RES_FARMING_HARVEST.eResult.Success)
				{
					sendData.Result = harvestResult;
					return new RsCmdResult(sendData);
				}
			}

			sendData.Result = RES_FARMING_HARVEST.eResult.Success;
			dbUser.UpdateUserInfo(eRsDBUpdate.DecoPoint);
			sendData.Profile = dbUser.Profile;
			sendData.LevelInfo = dbUser.LevelInfo;

			// Newly added items count toward the HAVE_ITEM and farming-gain steps by their full
			// stack. Each one also counts toward FARMINGTYPE_COUNT under its item data's MakeType
			// cast to int.
			foreach (RsDBItem iter in sendData.InventoryModifiedInfo.AddItemList)
			{
				dbUser.Quest.CheckQuest(iter.Item_ID, iter.ItemStackCount,
						out sendData.ChangeQuestDict,
						dbUser,
						Ref_StepType.HAVE_ITEM
						, Ref_StepType.GET_ITEM_FROM_FARMING
						, Ref_StepType.GET_ITEM_FROM_LIST
					);

				dbUser.Achievement.CheckAchievement(iter.Item_ID, iter.ItemStackCount,
					ref sendData.ChangeAchievementDict,
					dbUser,
					Ref_StepType.HAVE_ITEM
						, Ref_StepType.GET_ITEM_FROM_FARMING
						, Ref_StepType.GET_ITEM_FROM_LIST
					);

				dbUser.Achievement.CheckAchievement((int)iter.GetDBCItemData().MakeType, iter.ItemStackCount,
					ref sendData.ChangeAchievementDict,
					dbUser,
					Ref_StepType.FARMINGTYPE_COUNT
					);
			}

			// Items added onto existing stacks count by the increase only. A stack going from 4 to
			// 9 adds 5. The FARMINGTYPE_COUNT check is skipped when the item id has no table row.
			IDictionaryEnumerator stackIter = (IDictionaryEnumerator)sendData.InventoryModifiedInfo.UpdateStackList.GetEnumerator();
			while (stackIter.MoveNext())
			{
				int itemID = (int)stackIter.Key;
				RsPacketModifiedStack newStackInfo = (RsPacketModifiedStack)stackIter.Value;
				dbUser.Quest.CheckQuest(itemID, newStackInfo.NewStack - newStackInfo.PrevStack,
						out sendData.ChangeQuestDict,
						dbUser,
						Ref_StepType.HAVE_ITEM
						, Ref_StepType.GET_ITEM_FROM_FARMING
						, Ref_StepType.GET_ITEM_FROM_LIST
					);

				dbUser.Achievement.CheckAchievement(itemID, newStackInfo.NewStack - newStackInfo.PrevStack,
					ref sendData.ChangeAchievementDict,
					dbUser,
					Ref_StepType.HAVE_ITEM
						, Ref_StepType.GET_ITEM_FROM_FARMING
						, Ref_StepType.GET_ITEM_FROM_LIST
					);

				DBC_ItemData itemData = DBC_ItemData.GetData(itemID);
				if(itemData != null)
					dbUser.Achievement.CheckAchievement((int)itemData.MakeType, newStackInfo.NewStack - newStackInfo.PrevStack,
					ref sendData.ChangeAchievementDict,
					dbUser,
					Ref_StepType.FARMINGTYPE_COUNT
					);
			}

			// Objects the harvest removed from the field are looked up again through Home; keys
			// that no longer resolve are skipped. Those found count once each toward PUT_ITEM.
			foreach(long iter in sendData.FieldModifiedInfo.RemoveFieldObjectList)
			{
				RsDBFieldObject dbFieldObject = dbUser.Home.GetFieldObjectByUniqueKey(iter);
				if(dbFieldObject != null)
				{
					dbUser.Quest.CheckQuest(dbFieldObject.Item_ID, 1,
														out sendData.ChangeQuestDict,
														dbUser,
														Ref_StepType.PUT_ITEM
					);

					dbUser.Achievement.CheckAchievement(dbFieldObject.Item_ID, 1,
														ref sendData.ChangeAchievementDict,
														dbUser,
														Ref_StepType.PUT_ITEM
					);
				}
			}
			dbUser.Quest.CheckQuest(
						out sendData.ChangeQuestDict,
						dbUser,
						Ref_StepType.LEVELUP
					);

			dbUser.Achievement.CheckAchievement(
						ref sendData.ChangeAchievementDict,
						dbUser,
						Ref_StepType.LEVELUP
					);

			// Level-up rewards from harvest experience are settled before the record is written
			// with SetUserInfo.
			RsNetFunction.GetLevelUpResultReward(ref dbUser, sendData);

			RsNetFunction.SetUserInfo(data.userId, dbUser);
		}

		else
		{
			sendData.Result = RES_FARMING_HARVEST.eResult.Unknown_Field;
		}

		return new RsCmdResult(sendData);
	}
	//-----------------------------------------------------------
	public static RsCmdResult FarmingSelect(REQ_FARMING_SELECT data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_FARMING_SELECT sendData = new RES_FARMING_SELECT();
		sendData.Field_ID = data.Field_ID;

		RsDBField dbField = null;
		if (dbUser.Home.GetFieldByFieldID(data.Field_ID, out dbField) == true)
		{
			dbField.ModifiedInfo = sendData.FieldModifiedInfo;
			sendData.Result = RES_FARMING_SELECT.eResult.Success;
			// SelectEntityDic values are RsRequestFarmingSelectEntity instances. Each one starts
			// farming through DoFarmingSelect with the client's start and end times.
			IDictionaryEnumerator iter = (IDictionaryEnumerator)data.SelectEntityDic.GetEnumerator();
			while (iter.MoveNext())
			{
				RsRequestFarmingSelectEntity reqSelEntity = iter.Value as RsRequestFarmingSelectEntity;

				RES_FARMING_SELECT.eResult farmingSelectResult = dbField.DoFarmingSelect(data.userId, reqSelEntity
																			, data.ClientStartTime, data.ClientEndTime
																			, ref dbUser);
				// A failed entry is recorded in FailedEntityDic under its field object key while
				// the others still go ahead. The overall Result stays Success, and only successful
				// starts count toward START_FARMING under the selected farm id.
				if (farmingSelectResult != RES_FARMING_SELECT.eResult.Success)
				{
					sendData.FailedEntityDic.Add(reqSelEntity.FieldObject_UniqueKey, farmingSelectResult);
				}
				else
				{
					dbUser.Quest.CheckQuest(reqSelEntity.Select_FarmID, 1,
							out sendData.ChangeQuestDict,
							dbUser,
							Ref_StepType.START_FARMING
						);

					dbUser.Achievement.CheckAchievement(reqSelEntity.Select_FarmID, 1,
						ref sendData.ChangeAchievementDict,
						dbUser,
						Ref_StepType.START_FARMING
					);
				}
			}

			dbUser.UpdateUserInfo(eRsDBUpdate.DecoPoint);
			sendData.Profile = dbUser.Profile;
			RsNetFunction.SetUserInfo(data.userId, dbUser);
		}

		else
		{
			sendData.Result = RES_FARMING_SELECT.eResult.Unknown_Field;
		}

		return new RsCmdResult(sendData);
	}
	//-------------------------------------------------------------------------
	public static RsCmdResult FarmingComplete(REQ_FARMING_COMPLETE data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_FARMING_COMPLETE sendData = new RES_FARMING_COMPLETE();
		sendData.Field_ID = data.Field_ID;
		sendData.FieldObject_UniqueKey = data.FieldObject_UniqueKey;

		RsDBField dbField = null;
		if (dbUser.Home.GetFieldByFieldID(data.Field_ID, out dbField) == true)
		{
			dbField.ModifiedInfo = sendData.FieldModifiedInfo;

			// DoFarmingComplete decides the result and handles any pass payment. Deco points, the
			// profile and the write happen only on Success; any other result is returned without
			// saving.
			sendData.Result = dbField.DoFarmingComplete(data.userId, data.FieldObject_UniqueKey
												, data.PassPriceType, data.PassPriceValue
												, dbUser);

			if (sendData.Result == RES_FARMING_COMPLETE.eResult.Success)
			{
				dbUser.UpdateUserInfo(eRsDBUpdate.DecoPoint);
				sendData.Profile = dbUser.Profile;
				RsNetFunction.SetUserInfo(data.userId, dbUser);
			}
		}

		else
		{
			sendData.Result = RES_FARMING_COMPLETE.eResult.Unknown_Field;
		}

		return new RsCmdResult(sendData);
	}

	//---------------------------------------------
	public static RsCmdResult AddGFExpPoint(REQ_GFInfo data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_GFInfo sendData = new RES_GFInfo();

		RsDBGFInfo gfInfo = dbUser.GFInfo;
		// Adds friendship experience to the NPC. The request counts as a success only when
		// AddGFExp returns more than the requested amount: asking for 10 succeeds on a return of
		// 25 and fails on 10. On success the stored experience and level are read back and newly
		// available quests are found.
		if (gfInfo.AddGFExp(data.NpcId, data.GFExp) > data.GFExp)
		{
			sendData.NpcId = data.NpcId;
			sendData.GFExp = gfInfo.GetGFExp(data.NpcId);
			sendData.GFLevel = gfInfo.GetGFLevel(sendData.GFExp);

			dbUser.Quest.FindEnableQuest(dbUser, out sendData.ChangeQuestDict);

			RsNetFunction.SaveUserInfo(dbUser);
			return new RsCmdResult(sendData);
		}

		return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
	}

	//--------------------------------------------------
	//CS튜토리얼 시작 체크
	public static RsCmdResult CheckTutorialStart(REQ_TutorialStartCheck data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		//호완성 변수
		RES_TutorialStartCheck sendData = new RES_TutorialStartCheck();
		// Echoes the tutorial base id back without touching the record or saving.
		sendData.TutorialBaseID = data.TutorialBaseID;


		return new RsCmdResult(sendData);
	}
	//CS튜토리얼 세이브
	public static RsCmdResult SaveTutorialInfo(REQ_TutorialInfo data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		// A save point is added to the completed list only once, while Saved_SavePointId always
		// becomes the latest one reported.
		if(!dbUser.Tutorial.Complete_SavePointList.Contains(data.LastPlay_SavePointID))
		{
			dbUser.Tutorial.Complete_SavePointList.Add(data.LastPlay_SavePointID);
		}
		dbUser.Tutorial.Saved_SavePointId = data.LastPlay_SavePointID;

		#region 데이터부 - 튜토리얼 마지막이면
		//23. 튜토리얼 마지막인지 판단한다. - 마지막이면..
		if (data.isTutorialFinish == true)
		{
			//데이터적으로 튜토리얼 완료 표시를 남긴다.
			if(data.Tutorial_Base_Id == 1)
				dbUser.Tutorial.isTutorialComplete_MainRoom = true;
			// Finishing base id 1 also sets the main-room completion flag. Any finished base id is
			// recorded as complete.
			dbUser.Tutorial.AddTutorialBaseComplete(data.Tutorial_Base_Id);
		}
		#endregion


		RES_TutorialInfo sendData = new RES_TutorialInfo();
		sendData.Tutorial_Base_Id = data.Tutorial_Base_Id;
		sendData.Saved_SavePointID = data.LastPlay_SavePointID;
		sendData.isTutorialFinish = data.isTutorialFinish;

		// Reaching save point 190100 refreshes the available quest list in the response.
		if(sendData.Saved_SavePointID == 190100)
		{
			dbUser.Quest.FindEnableQuest(dbUser, out sendData.ChangeQuestDict);
		}

		RsNetFunction.SaveUserInfo(dbUser);

		sendData.Tutorial = dbUser.Tutorial;

		return new RsCmdResult(sendData);
	}

	//CS튜토리얼 타이밍 보상 아이템 드랍
	public static RsCmdResult SetTutorialRewardItem(REQ_Tutorial_RequestItem data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		//이미 지급한 보상이면.. 유니크 처리로 막아준다.
		if(dbUser.Tutorial.CheckRewardComplete(data.Reward_Id))
		{
			// A reward id already marked complete returns UNKNOWN_TUTORIAL_REWARD and grants
			// nothing, so repeated requests cannot grant it twice.
			RsDebug.LogWarning(eRsDebug.ByTed, "이미 지급된 보상입니다.");
			return new RsCmdResult(Ref_CmdResult.UNKNOWN_TUTORIAL_REWARD);
		}

		RES_Tutorial_RequestItem sendData = new RES_Tutorial_RequestItem();
		DBC_TutorialReward dbcTutReward = DBC_TutorialReward.GetData(data.Reward_Id);

		if(dbcTutReward != null)
		{
			//보상 지급 - 캐쉬/보석/돈
			{
				// Free cash, hearts and gold from the reward row are added without checking for
				// zero.
				dbUser.Profile.AddCashfree(dbcTutReward.Reward_Cash);
				dbUser.Profile.AddHeart(dbcTutReward.Reward_Heart);
				dbUser.Profile.AddGold(dbcTutReward.Reward_Gold);
			}

			//보상 지급 - 아이템
			{
				for (int i = 0; i < dbcTutReward.Reward_ItemsArray.Length; i++)
				{
					//아이템 지급 해주고
					int itemId = dbcTutReward.Reward_ItemsArray[i];
					// Item ids and amounts are parallel arrays read at the same index, so the
					// amount array must be at least as long as the id array.
					int itemAmount = dbcTutReward.Reward_Item_AmountArray[i];

					dbUser.Inventory.AddItemToInventory(data.userId, "TutorialReward", itemId, itemAmount, ref dbUser, sendData.LevelUpInfo);
				}
			}
			// The reward is marked complete only after everything has been granted, and deco
			// points are then recounted.
			dbUser.Tutorial.AddRewardComplete(data.Reward_Id);

			dbUser.UpdateUserInfo(eRsDBUpdate.DecoPoint);
		}


		sendData.Reward_Gold = dbcTutReward.Reward_Gold;
		sendData.Reward_Heart = dbcTutReward.Reward_Heart;
		sendData.Reward_Cash = dbcTutReward.Reward_Cash;


		// The response lists the reward items with Dictionary.Add, which throws on a repeated key,
		// so a reward row must not repeat an item id.
		for (int i = 0; i < dbcTutReward.Reward_ItemsArray.Length; i++)
		{
			sendData.Reward_Items.Add(dbcTutReward.Reward_ItemsArray[i],dbcTutReward.Reward_Item_AmountArray[i]);
		}

		sendData.Profile  = dbUser.Profile;
		sendData.Inventory = dbUser.Inventory;

		RsNetFunction.SaveUserInfo(dbUser);

		return new RsCmdResult(sendData);
	}

	//-------------------------------------------------------------------------
	public static RsCmdResult PutAwayPlate(REQ_PUTAWAYPLATE data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_PUTAWAYPLATE sendData = new RES_PUTAWAYPLATE();

		RsDBField dbField = null;
		RsDBFieldObject dbFieldObject = null;
		// Finds the field and the object by the object's unique key across the whole home, not in
		// one given field.
		if (dbUser.Home.GetFieldByFieldObjectUniqueKey(data.FieldObject_UniqueKey, out dbField, out dbFieldObject) == true)
		{
			dbUser.Inventory.ModifiedInfo = sendData.InventoryModifiedInfo;
			dbField.ModifiedInfo = sendData.FieldModifiedInfo;

			sendData.FieldUniqueKey = dbField.Field_ID;

			DBC_ItemData itemData = dbFieldObject.ItemData;
			if (itemData != null)
			{
				if (itemData.Eatable == true && itemData.EatableCnt > 0)
				{
					// Hearts are paid for the portions eaten, max(0, EatableCnt - RemainCount).
					// With 5 portions and 2 left the owner gets 3 hearts; a count at or above
					// EatableCnt gives none.
					dbUser.Profile.AddHeart(Math.Max(0, itemData.EatableCnt - dbFieldObject.RemainCount));

					// The bonus currencies and items are paid only when the plate is empty
					// (RemainCount 0). Each parallel pair of type and value, or item and count, is
					// used only up to the shorter array's length.
					if (dbFieldObject.RemainCount == 0)
					{
						for (int i = 0; i < itemData.EFBonusRewPriceTypeListArray.Length; ++i)
						{
							if (i < itemData.EFBonusRewPriceValueListArray.Length)
								dbUser.Profile.AddPrice(itemData.EFBonusRewPriceTypeListArray[i], itemData.EFBonusRewPriceValueListArray[i]);
						}

						for (int i = 0; i < itemData.EFBonusItemIdArray.Length; ++i)
						{
							if (i < itemData.EFBounsCntArray.Length)
								dbUser.Inventory.AddItemToInventory(data.userId, "PutAwayPlate", itemData.EFBonusItemIdArray[i], itemData.EFBounsCntArray[i], ref dbUser, sendData.LevelUpInfo);
						}
					}

					// The plate leaves the field whether or not the bonus was paid, and the user
					// is saved. Non-food and unknown keys set a Result code without saving.
					dbField.RemoveFieldObject(dbFieldObject);

					sendData.Profile = dbUser.Profile;

					RsNetFunction.SaveUserInfo(dbUser);
				}

				else
				{
					sendData.Result = RES_PUTAWAYPLATE.eResult.IsNotFood;
				}
			}

			else
			{
				sendData.Result = RES_PUTAWAYPLATE.eResult.WrongFieldObjectUniqueKey;
			}
		}

		else
		{
			sendData.Result = RES_PUTAWAYPLATE.eResult.WrongFieldObjectUniqueKey;
		}

		return new RsCmdResult(sendData);
	}

	//---------------------------------------------------------------------
	public static RsCmdResult CheckAchievement(REQ_ACHIEVEMENT_CHECK data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		// Sends an empty response and saves the record without any achievement check.
		RES_ACHIEVEMENT_CHECK sendData = new RES_ACHIEVEMENT_CHECK();

		RsNetFunction.SaveUserInfo(dbUser);

		return new RsCmdResult(sendData);
	}
	//---------------------------------------------------------------------
	public static RsCmdResult AchieveComplete(REQ_ACHIEVEMENT_COMPLETE data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		DBC_AchieveInfoTable dbcAchieveInfo = DBC_AchieveInfoTable.GetData(data.Achive_ID);

		// Builds the reward from the achievement table, then grants currencies, experience and
		// items before marking the achievement complete.
		RsPacketAchieveRewardInfo AchieveReward = new RsPacketAchieveRewardInfo(dbcAchieveInfo);
		RES_ACHIEVEMENT_COMPLETE packet = new RES_ACHIEVEMENT_COMPLETE();

		//유저 재화 부여
		if (AchieveReward.Gold != 0)      RsNetFunction.AddMoney(dbUser.Profile, Ref_PriceType.GOLD, AchieveReward.Gold);
		if (AchieveReward.Cash != 0)      RsNetFunction.AddMoney(dbUser.Profile, Ref_PriceType.CASH, AchieveReward.Cash);
		if (AchieveReward.Heart != 0)     RsNetFunction.AddMoney(dbUser.Profile, Ref_PriceType.HEART, AchieveReward.Heart);

		if (AchieveReward.Exp != 0)
		{
			dbUser.LevelInfo.AddUserExp(AchieveReward.Exp, ref dbUser.Home, packet.LevelUpInfo);
		}

		// The inventory hook is set after experience and before items, so the item rewards below
		// are recorded in the response.
		dbUser.Inventory.ModifiedInfo = packet.InventoryModifiedInfo;
		if (AchieveReward.Exp != 0)
		{
			dbUser.Quest.CheckQuest(
						out packet.ChangeQuestDict,
						dbUser,
						Ref_StepType.LEVELUP
					);

			dbUser.Achievement.CheckAchievement(
					ref packet.ChangeAchievementDict,
					dbUser,
					Ref_StepType.LEVELUP
				);
		}

		//유저 아이템 부여
		if (AchieveReward.ItemList.Count > 0)
		{
			IDictionaryEnumerator iter = (IDictionaryEnumerator)AchieveReward.ItemList.GetEnumerator();
			while (iter.MoveNext())
			{
				int itemId = (int)iter.Key;
				int itemAmount = (int)iter.Value;
				dbUser.Inventory.AddItemToInventory(dbUser.Profile.UserID, "AchievementReward", itemId, itemAmount, false, ref dbUser, packet.LevelUpInfo);
			}
		}


		// Newly available achievements are looked up only when AchievementComplete reports
		// success; the rewards above are granted either way.
		if (dbUser.Achievement.AchievementComplete(data.Achive_ID, ref dbUser) == true)
		{
			dbUser.Achievement.FindEnableAchievement(dbUser, ref packet.ChangeAchievementDict);
		}


		RsNetFunction.GetLevelUpResultReward(ref dbUser, packet);

		RsNetFunction.SaveUserInfo(dbUser);

		//Result
		packet.RewardInfo = AchieveReward;
		packet.Profile = dbUser.Profile;
		packet.LevelInfo = dbUser.LevelInfo;
		packet.CompleteID = data.Achive_ID;

		return new RsCmdResult(packet);
	}

	//---------------------------------------------------------------------
	public static RsCmdResult UseAchiveTitle(REQ_ACHIEVEMENT_USETITLE data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		// Stores the chosen title id and its display text exactly as the client sends them.
		dbUser.Achievement.CurrentAchiveTitieID = data.Achive_ID;
		dbUser.Profile.Title = data.Text_Title;

		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(new RES_ACHIEVEMENT_USETITLE() { Achive_ID = data.Achive_ID, Text_Title = data.Text_Title });
	}

	//--------------------------------------------------------------------------
	public static RsCmdResult CashPromotion_Login(REQ_CASHPROMOTION_LOGIN data)
	{
		RES_CASHPROMOTION_LOGIN sendData = new RES_CASHPROMOTION_LOGIN();
		RsDBUser dbUser = null;
		if(!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		// The promotion clock starts on the user's first call and is never reset here; later calls
		// measure elapsed time from this stored start.
		if(dbUser.CashPromotion.LoginPromotionStarted == false)
		{
			dbUser.CashPromotion.LoginPromotionStartDate = System.DateTime.UtcNow;
			dbUser.CashPromotion.LoginPromotionStarted = true;
		}

		List<DBC_CashPromotion> CashPromotionDBCList = DBC_CashPromotion.GetAll();

		sendData.m_HasFirstBuyPromotion = false;
		sendData.m_FirstBuyPromotionID = 0;

		if(CashPromotionDBCList != null)
		{
			List<DBC_CashPromotion> showPromotionList = new List<DBC_CashPromotion>();

			// Only rows with ShowType 1 that are not in DoneList are considered. Type 2 rows are
			// first-purchase offers: only the first one still within ExpireTime seconds of the
			// start is kept. Its remaining time is ExpireTime minus elapsed seconds, so 86400
			// minus 3600 elapsed leaves 82800. Type 3 rows are skipped.
			foreach(var iter in CashPromotionDBCList)
			{
				//Login은 타입 체크
				if (1 != iter.ShowType)
				{
					continue;
				}

				else
				{
					//완료했나 체크
					if (dbUser.CashPromotion.DoneList.Contains(iter.CashPromotionId) == true)
					{
						continue;
					}

				

					//최초 구매
					if (2 == iter.CashPromotionType)
					{
						//이미 추가 되어 있으면 패스
						if (sendData.m_HasFirstBuyPromotion == true)
						{
							continue;
						}
						else
						{
							//시간 체크
							TimeSpan tempTimeSpan = System.DateTime.UtcNow - dbUser.CashPromotion.LoginPromotionStartDate;
							if (iter.ExpireTime < tempTimeSpan.TotalSeconds)
							{
								continue;
							}

							sendData.m_HasFirstBuyPromotion = true;
							sendData.m_FirstBuyPromotionID = iter.CashPromotionId;
							sendData.m_FirstBuyPromotionRemainSec = iter.ExpireTime - (int)tempTimeSpan.TotalSeconds;
						}
					}

					//레벨 업은 패스
					if (3 == iter.CashPromotionType)
					{
						continue;
					}

					// Random.Range with ints excludes its upper bound, so the roll is 0 to 99 and
					// a ShowRate of 30 shows the promotion 30 percent of the time. The
					// first-purchase offer also has to pass this roll to enter the show list.
					int randRate = UnityEngine.Random.Range(0, 100);
					if (randRate < iter.ShowRate)
					{
						showPromotionList.Add(iter);
					}
				}
			}

			if(0 < showPromotionList.Count)
			{
				// Shown promotions are ordered by ascending SortIndex before their ids are sent.
				showPromotionList.Sort(delegate (DBC_CashPromotion lhs, DBC_CashPromotion rhs) {
					return lhs.SortIndex.CompareTo(rhs.SortIndex);
				});

				foreach(var iter in showPromotionList)
				{
					sendData.m_ShowPromotionList.Add(iter.CashPromotionId);
				}
			}
		}

		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);
	}

	public static RsCmdResult CashPromotion_LvUp(REQ_CASHPROMOTION_LVUP data)
	{
		RES_CASHPROMOTION_LVUP sendData = new RES_CASHPROMOTION_LVUP();
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		List<DBC_CashPromotion> CashPromotionDBCList = DBC_CashPromotion.GetAll();

		if (CashPromotionDBCList != null)
		{
			List<DBC_CashPromotion> showPromotionList = new List<DBC_CashPromotion>();

			foreach (var iter in CashPromotionDBCList)
			{
				//LvUp은 타입 체크
				if (2 != iter.ShowType)
				{
					continue;
				}

				else
				{
					//완료했나 체크
					if (dbUser.CashPromotion.DoneList.Contains(iter.CashPromotionId) == true)
					{
						continue;
					}


					// Every ShowType 2 row whose UserLevel the user has reached and that is not
					// yet done is shown once: it is added to DoneList at the same moment, so later
					// calls skip it.
					if(iter.UserLevel <= dbUser.LevelInfo.UserLevel)
					{
						showPromotionList.Add(iter);
						dbUser.CashPromotion.DoneList.Add(iter.CashPromotionId);
					}
				}
			}

			if (0 < showPromotionList.Count)
			{
				showPromotionList.Sort(delegate (DBC_CashPromotion lhs, DBC_CashPromotion rhs) {
					return lhs.SortIndex.CompareTo(rhs.SortIndex);
				});

				foreach (var iter in showPromotionList)
				{
					sendData.m_ShowPromotionList.Add(iter.CashPromotionId);
				}
			}
		}
		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);
	}


	//---------------------------------------------------------------------
	public static RsCmdResult MakeItem(REQ_CRAFTING_MAKEITEM data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly : true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		//CraftingID -> DBC_CraftingInfoTable(비용, 필요아이템, 제작아이템)
		DBC_CraftingData craftingData = DBC_CraftingData.GetData(data.MakeCraftingID);
		if(craftingData == null)
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_CRAFTING_MAKEITEM sendData = new RES_CRAFTING_MAKEITEM();

		dbUser.Inventory.ModifiedInfo = sendData.InventoryModifiedInfo;

		Ref_PriceType priceType = craftingData.CraftPriceType;
		// The price for the whole batch comes from GetCraftingPrice with the requested count, and
		// it is charged before any material is checked.
		int priceValue = RsNetFunction.GetCraftingPrice(craftingData, data.MakeItemCount);

		//비용 지급하견
		if (RsNetFunction.Payment(dbUser, priceType, priceValue) == false)
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		
		//요구 아이템 차감하고
		int[]  reqItemIds = craftingData.ReqItemIdArray;
		int[]  reqItemAmounts = craftingData.ReqItemValueArray;
		// Each material needs its amount times the count. With 3 per craft and a count of 4, 12
		// must be held and 12 are taken. A shortage returns DB_USER_FIND_FAILED at that material.
		for(int i = 0; i < reqItemIds.Length; i++)
		{
			if (!dbUser.Inventory.IsEnoughItemCount(reqItemIds[i], reqItemAmounts[i] * data.MakeItemCount))
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

			dbUser.Inventory.SubtractItem(reqItemIds[i], reqItemAmounts[i] * data.MakeItemCount);
		}

		//경험치 지급
		int getUserExp = (craftingData.UserExp * data.MakeItemCount) * System.Math.Max(0, 100 + dbUser.Char.GetBuffValue(Type_BuffType.CRAFTEXP)) / 100;
		int beforeLevel = dbUser.LevelInfo.UserLevel;
		dbUser.LevelInfo.AddUserExp(getUserExp, ref dbUser.Home, sendData.LevelUpInfo);
		sendData.LevelInfo = dbUser.LevelInfo;
		// IsUserLevelUp compares the level before and after the experience.
		sendData.IsUserLevelUp = dbUser.LevelInfo.UserLevel > beforeLevel ? true : false;

		//완성품 지급하고
		if (craftingData.GetItemIdArray.Length > 0)
		{
			for (int i = 0; i < craftingData.GetItemIdArray.Length; i++)
			{
				// For each crafted unit, one roll below the CRAFTOUTPUT buff adds one extra item,
				// so with count 5 up to 5 extras are possible per output id. The total is added to
				// the inventory and counted for quests and achievements.
				int additionalAmount = 0;
				for(int rand = 0; rand < data.MakeItemCount; rand++)
				{
					if(RsNetRandom.CreateRandomNumber(0, 100) < dbUser.Char.GetBuffValue(Type_BuffType.CRAFTOUTPUT))
					{
						additionalAmount++;
					}
				}
				dbUser.Inventory.AddItemToInventory(dbUser.Profile.UserID, "Crafting", craftingData.GetItemIdArray[i], craftingData.GetItemValueArray[i] * data.MakeItemCount + additionalAmount, false, ref dbUser, sendData.LevelUpInfo);
				dbUser.Quest.CheckQuest(craftingData.GetItemIdArray[i], craftingData.GetItemValueArray[i] * data.MakeItemCount + additionalAmount,
							out sendData.ChangeQuestDict,
							dbUser,
							Ref_StepType.GET_ITEM_FROM_CRAFTING
						);

				dbUser.Achievement.CheckAchievement(craftingData.GetItemIdArray[i], craftingData.GetItemValueArray[i] * data.MakeItemCount + additionalAmount,
					ref sendData.ChangeAchievementDict,
					dbUser,
					Ref_StepType.GET_ITEM_FROM_CRAFTING, Ref_StepType.CRAFTING_COUNT
					);

				// Output also counts toward CRAFTINGTYPE_COUNT under the recipe's CraftType cast
				// to int.
				dbUser.Achievement.CheckAchievement((int)craftingData.CraftType, craftingData.GetItemValueArray[i] * data.MakeItemCount + additionalAmount,
					ref sendData.ChangeAchievementDict,
					dbUser,
					Ref_StepType.CRAFTINGTYPE_COUNT
					);
			}
		}

		//덤으로 획.토 이 아이템 지급
		if(craftingData.RareItemCnt > 0)
		{
			// One RAREOUTPUT roll decides a single extra unit that applies to every rare draw in
			// this craft. The RARERATE buff raises the draw rates.
			int rareCommonRate = dbUser.Char.GetBuffValue(Type_BuffType.RARERATE);
			int rareAdditionalAmount = 0;
			if (RsNetRandom.CreateRandomNumber(0, 100) < dbUser.Char.GetBuffValue(Type_BuffType.RAREOUTPUT))
			{
				rareAdditionalAmount = 1;
			}

			for (int i = 0; i < craftingData.RareItemCnt; i++)
			{
				int[] adjustRateList = new int[craftingData.RareItemRateArray.Length];
				for (int j = 0; j < craftingData.RareItemRateArray.Length; j++)
				{
					// Each rare rate is scaled by (100 + DecoBonusRate + RARERATE buff) / 100. A
					// base rate of 10 with bonuses of 20 and 30 becomes 15, while RareItemRateMax
					// passed to SelectChance stays unscaled.
					adjustRateList[j] = craftingData.RareItemRateArray[j] * (100 + dbUser.Profile.DecoBonusRate + rareCommonRate) / 100;
				}
				int itemIndex = RsNetFunction.SelectChance(adjustRateList, craftingData.RareItemRateMax);

				// Only an index inside both the id and amount arrays grants an item. Repeated
				// picks of the same rare id are summed in GetRareItems.
				if (0 <= itemIndex && itemIndex < craftingData.RareItemIdArray.Length && itemIndex < craftingData.RareItemValueArray.Length)
				{
					int amount = craftingData.RareItemValueArray[itemIndex] + rareAdditionalAmount;

					if(sendData.GetRareItems.ContainsKey(craftingData.RareItemIdArray[itemIndex]) == false)
					{
						sendData.GetRareItems.Add(craftingData.RareItemIdArray[itemIndex], amount);
					}
					else
					{
						sendData.GetRareItems[craftingData.RareItemIdArray[itemIndex]] += amount;
					}

					dbUser.Inventory.AddItemToInventory(dbUser.Profile.UserID, "Crafting", craftingData.RareItemIdArray[itemIndex], amount, false, ref dbUser, sendData.LevelUpInfo);	
				}
			}
		}
			
		dbUser.Quest.CheckQuest(
						out sendData.ChangeQuestDict,
						dbUser,
						Ref_StepType.LEVELUP
					);

		dbUser.Achievement.CheckAchievement(
						ref sendData.ChangeAchievementDict,
						dbUser,
						Ref_StepType.LEVELUP
					);

		RsNetFunction.GetLevelUpResultReward(ref dbUser, sendData);

		RsNetFunction.SaveUserInfo(dbUser);

		sendData.CraftingID = data.MakeCraftingID;
		sendData.Profile = dbUser.Profile;
		sendData.AddUserExp = getUserExp;
		return new RsCmdResult(sendData);
	}

	//--------------------------------------------------------------
	public static RsCmdResult ItemUpgrade(REQ_ITEM_UPGRADE data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RsDBField dbField = null;
		if(dbUser.Home.GetFieldByFieldID(data.Field_ID, out dbField) == false)
			return new RsCmdResult(Ref_CmdResult.DB_FIELD_FIND_FALED);

		RsDBFieldObject fieldObject = null;
		if(dbField.GetFieldObject(data.FieldObject_Uniquekey, out fieldObject) == false)
			return new RsCmdResult(Ref_CmdResult.DB_FIELD_OBJECT_FIND_FAILED);

		DBC_ItemData myItemData = DBC_ItemData.GetData(fieldObject.Item_ID);
		if(myItemData == null)
			return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

		// The upgrade target is the item in the same ItemGroupId with Grade + 1. Its table row
		// sets the price, the materials and the time needed.
		int nextItemID = RsNetGameData.Get.GetNextGradeItemID(myItemData.ItemGroupId, myItemData.Grade + 1);
		DBC_ItemData nextItemData = DBC_ItemData.GetData(nextItemID);
		if(nextItemData == null)
			return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

		RES_ITEM_UPGRADE sendData = new RES_ITEM_UPGRADE();

		dbUser.Inventory.ModifiedInfo = sendData.InventoryModifiedInfo;

		// The buy price is charged first, then each material is checked and taken; a shortage
		// returns DB_USER_FIND_FAILED at that material.
		if (RsNetFunction.Payment(dbUser, nextItemData.BuyPriceType, nextItemData.BuyPriceValue) == false)
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		
		int[] reqItemIds = nextItemData.ReqItemIdArray;
		int[] reqItemAmounts = nextItemData.ReqItemValueArray;

		for (int i = 0; i < reqItemIds.Length; i++)
		{
			if (!dbUser.Inventory.IsEnoughItemCount(reqItemIds[i], reqItemAmounts[i]))
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

			dbUser.Inventory.SubtractItem(reqItemIds[i], reqItemAmounts[i]);
		}

		// The object is not changed yet. It only gets an end time from GrowthTime and the
		// UpgradeProgress state, which ItemUpgradeResult later checks.
		fieldObject.SetUpgradeEndTime(nextItemData.GrowthTime);
		fieldObject.FieldObjectState = eFieldObjectState.UpgradeProgress;

		RsNetFunction.SaveUserInfo(dbUser);
		sendData.Field_ID = data.Field_ID;
		sendData.FieldObject_Uniquekey = data.FieldObject_Uniquekey;
		sendData.Profile = dbUser.Profile;
		sendData.GrowthTime = nextItemData.GrowthTime;
		return new RsCmdResult(sendData);
	}

	//---------------------------------------------------------------
	public static RsCmdResult ItemUpgradeResult(REQ_ITEM_UPGRADE_RESULT data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RsDBField dbField = null;
		if (dbUser.Home.GetFieldByFieldID(data.Field_ID, out dbField) == false)
			return new RsCmdResult(Ref_CmdResult.DB_FIELD_FIND_FALED);

		RsDBFieldObject fieldObject = null;
		if (dbField.GetFieldObject(data.FieldObject_Uniquekey, out fieldObject) == false)
			return new RsCmdResult(Ref_CmdResult.DB_FIELD_OBJECT_FIND_FAILED);

		// only an upgrade begun (ItemUpgrade) ends here, and without the pass only at its end time
		if ((fieldObject.FieldObjectState & eFieldObjectState.UpgradeProgress) == 0)
			return new RsCmdResult(Ref_CmdResult.INVALID_FIELD_OBJECT);
		// Without the pass, the upgrade can finish only once RsTimeSystem.UtcNow has reached
		// UpgradeTime.
		if (data.IsPass == false && RsTimeSystem.UtcNow < fieldObject.UpgradeTime)
			return new RsCmdResult(Ref_CmdResult.NOT_YET_UPGRADE_DATE);

		DBC_ItemData myItemData = DBC_ItemData.GetData(fieldObject.Item_ID);
		if (myItemData == null)
			return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

		int nextItemID = RsNetGameData.Get.GetNextGradeItemID(myItemData.ItemGroupId, myItemData.Grade + 1);
		DBC_ItemData nextItemData = DBC_ItemData.GetData(nextItemID);
		if (nextItemData == null)
			return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

		RES_ITEM_UPGRADE_RESULT sendData = new RES_ITEM_UPGRADE_RESULT();

		dbField.ModifiedInfo = sendData.FieldModifiedInfo;

		if (data.IsPass == true)
		{
			// Passing charges the next grade's pass price and reports it in the response.
			if(RsNetFunction.Payment(dbUser, nextItemData.PassPriceType, nextItemData.PassPriceValue) == false)
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

			sendData.PriceValue = nextItemData.PassPriceValue;
			sendData.PriceType = nextItemData.PassPriceType;
		}

		// The upgrade replaces the object: a new one with the next grade's item id, the same tile
		// and flip, and a fresh unique key is added, then the old one is removed. The client must
		// switch to the new key returned in FieldObject_Uniquekey.
		RsDBFieldObject fieldObject_Copy = new RsDBFieldObject();
		fieldObject_Copy.Item_ID = nextItemID;
		fieldObject_Copy.Field_ID = dbField.Field_ID;
		fieldObject_Copy.baseTileCoord_X = fieldObject.baseTileCoord_X;
		fieldObject_Copy.baseTileCoord_Y = fieldObject.baseTileCoord_Y;
		fieldObject_Copy.isFlip = fieldObject.isFlip;

		fieldObject_Copy.FieldObject_UniqueKey = RsKeyGenerator.Instance.NewKey(data.userId, "RsDBField.AddFieldObject");
		dbField.AddFieldObject(fieldObject_Copy, dbUser);
		
		dbField.RemoveFieldObject(fieldObject);

		// Deco points are recounted after the swap, so the DECOPOINT and TOTALDECOPOINT checks see
		// the upgraded object.
		dbUser.UpdateUserInfo(eRsDBUpdate.DecoPoint);

		sendData.Profile = dbUser.Profile;

		dbUser.Quest.CheckQuest(fieldObject_Copy.Item_ID, 1,
				out sendData.ChangeQuestDict,
				dbUser,
				Ref_StepType.UPGRADE_ITEM, Ref_StepType.DECOPOINT, Ref_StepType.LEVELUP, Ref_StepType.TOTALDECOPOINT
			);

		dbUser.Achievement.CheckAchievement(fieldObject_Copy.Item_ID, 1,
			ref sendData.ChangeAchievementDict,
			dbUser,
			Ref_StepType.UPGRADE_ITEM, Ref_StepType.DECOPOINT, Ref_StepType.LEVELUP, Ref_StepType.TOTALDECOPOINT, Ref_StepType.UPGRADE_COUNT
			);

		RsNetFunction.SaveUserInfo(dbUser);

		sendData.Field_ID = data.Field_ID;
		sendData.FieldObject_Uniquekey = fieldObject_Copy.FieldObject_UniqueKey;
		sendData.IsPass = data.IsPass;

		return new RsCmdResult(sendData);
	}
	// a user who has left (Leave removed it from the local store)
	static bool HasLeft(string userId)
	{
		// Predicate for FindAll and RemoveAll: true when the id is not a key in the local user
		// store's Datas.
		return !RsGlobalLocalDBMgr.Get.UserDB.Datas.ContainsKey(userId);
	}

	//-----------------------------------------------------------------
	public static RsCmdResult FriendList(REQ_FRIEND_LIST data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_FRIEND_LIST sendData = new RES_FRIEND_LIST();

		// users who have left the local store are followed and recommended no more
		foreach (string friendId in dbUser.Friend.FriendIDList.FindAll(HasLeft))
			if (dbUser.Friend.RemoveFriend(friendId))
				dbUser.Profile.SubFollowing();
		dbUser.Friend.RecommandFriendIDList.RemoveAll(HasLeft);

		// A null profile list from GetFriendProfiles returns DB_USER_FIND_FAILED after the pruning
		// above, which is then not saved.
		sendData.FriendInfos = RsNetFunction.GetFriendProfiles(dbUser, true);
		if (sendData.FriendInfos == null)
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		sendData.RecommandUpdateTime = dbUser.Friend.RecommandUpdateTime;

		RsNetFunction.SaveUserInfo(dbUser);

		return new RsCmdResult(sendData);
	}

	//---------------------------------------
	public static RsCmdResult FriendSearch(REQ_FRIEND_SEARCH data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_FRIEND_SEARCH sendData = new RES_FRIEND_SEARCH();

		// Search results come from RsNetFunction.GetSearchFriendProfiles with the raw search text;
		// a null result returns DB_USER_FIND_FAILED.
		sendData.FindFriendInfos = RsNetFunction.GetSearchFriendProfiles(dbUser, data.SearchText);
		if (sendData.FindFriendInfos == null)
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RsNetFunction.SaveUserInfo(dbUser);

		return new RsCmdResult(sendData);
	}

	//---------------------------------------------------
	//차단 리스트
	//---------------------------------------------------
	public static RsCmdResult BlockFriendList(REQ_BLOCKFRIEND_LIST data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_BLOCKFRIEND_LIST sendData = new RES_BLOCKFRIEND_LIST();

		dbUser.Friend.BlockFriendIDList.RemoveAll(HasLeft);	// users who have left are blocked no more
		// Profiles are built after pruning, so blocked users who have left are neither listed nor
		// kept.
		sendData.BlockFriendInfos = RsNetFunction.GetBlockFriendProfiles(dbUser);
		if (sendData.BlockFriendInfos == null)
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RsNetFunction.SaveUserInfo(dbUser);

		return new RsCmdResult(sendData);
	}
	//---------------------------------------------------
	public static RsCmdResult FriendVisit(REQ_VISIT_USER data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_VISIT_USER sendData = new RES_VISIT_USER();

		sendData.VisitUserID = data.VisitUserID;

		RsDBUser visitUser = null;
		// The visited user must exist too. Their profile, character, home, level and market are
		// sent back as stored references.
		if (!RsNetFunction.GetUserInfo(data.VisitUserID, ref visitUser, bServerOnly : true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		sendData.Profile = visitUser.Profile;
		sendData.Char = visitUser.Char;
		sendData.Home = visitUser.Home;
		sendData.LevelInfo = visitUser.LevelInfo;
		sendData.Market = visitUser.Market;

		sendData.FriendInfos = RsNetFunction.GetFriendProfiles(dbUser, false);
		sendData.MyVisitorInfos = RsNetFunction.GetMyVisitor(dbUser);

		//이 시점에서 아직 visitor를 추가하진 않았고.
		sendData.AcquireObjectUniqueKeyList = dbUser.Friend.GetAcquireHeartInfo(sendData.VisitUserID);

		sendData.EatFoodUniqueKeyList = dbUser.Friend.GetEatFoodInfo(sendData.VisitUserID);

		// FriendRequests are the visited user's own requests from FindMyRequestList.
		sendData.FriendRequests = visitUser.Request.FindMyRequestList();

		// The visit is recorded only after the reply data is gathered. A failed AddVisitID returns
		// DB_USER_FIND_FAILED and drops that data.
		if(RsNetFunction.AddVisitID(data.VisitUserID, data.userId) == false)
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RsFriendInfo visitFriend = RsNetFunction.GetFriendProfile(dbUser, visitUser.Profile.NickName);
		sendData.VisitFriendInfo = visitFriend;

		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);
	}

	//------------------------------------------------
	public static RsCmdResult VisitHeartAcquire(REQ_VISIT_HEART_ACQUIRE data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RsDBUser friendUser = null;
		if (!RsNetFunction.GetUserInfo(data.FriendID, ref friendUser, bServerOnly : true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RsFriendInfo visitFriend = RsNetFunction.GetFriendProfile(dbUser, friendUser.Profile.NickName);

		RES_VISIT_HEART_ACQUIRE sendData = new RES_VISIT_HEART_ACQUIRE();
		sendData.FriendID = data.FriendID;
		sendData.FieldObject_UniqueKey = data.FieldObject_UniqueKey;
		// AddAcquireHeartInfo decides whether this object may still be collected from and fills
		// the list of collected keys by ref.
		sendData.bAcquireSuccess = dbUser.Friend.AddAcquireHeartInfo(data.FriendID, data.FieldObject_UniqueKey, ref sendData.AcquireObjectUniqueKeyList);

		dbUser.Inventory.ModifiedInfo = sendData.InventoryModifiedInfo;

		RsDBFieldObject TargetFieldObject = friendUser.Home.GetFieldObjectByUniqueKey(data.FieldObject_UniqueKey);

		// Nothing is granted unless the visited user is a friend, but the record is saved either
		// way.
		if (visitFriend.IsFriend == true)
		{
			// Farm objects use their farm data. A first roll at or below HBRewHeartRate gives
			// hearts, any other roll gives an item. In both cases a second roll walks the
			// cumulative rate list: with rates 50, 30, 20 a roll of 65 passes 50, stops at 80 and
			// picks index 1. A roll above the list's total grants nothing.
			if(sendData.bAcquireSuccess == true && TargetFieldObject != null && TargetFieldObject.FarmInfo != null && TargetFieldObject.FarmInfo.FarmData != null)
			{
				DBC_FarmData farmData = TargetFieldObject.FarmInfo.FarmData;

				float dice  = RsNetRandom.CreateRandomSingle(0f, 100f);
				if (dice <= farmData.HBRewHeartRate)
				{
					dice = RsNetRandom.CreateRandomSingle(0f, 100f);
					float rateTotal = 0;
					for (int i = 0; i < farmData.HBRewHeartCntRateListArray.Length; i++)
					{
						rateTotal += farmData.HBRewHeartCntRateListArray[i];
						if (dice <= rateTotal)
						{
							// Key -99 marks the heart amount in RewHeartDic, the same key the
							// one-heart branch and EatFood use.
							sendData.RewHeartDic.Add(-99, farmData.HBRewHeartCntListArray[i]);
							dbUser.Profile.AddHeart(farmData.HBRewHeartCntListArray[i]);
							break;
						}
					}
				}
				else
				{
					dice = RsNetRandom.CreateRandomSingle(0f, 100f);
					float rateTotal = 0;
					for (int i = 0; i < farmData.HBRewItemRateListArray.Length; i++)
					{
						rateTotal += farmData.HBRewItemRateListArray[i];
						if (dice <= rateTotal)
						{
							sendData.RewHeartDic.Add(farmData.HBRewItemIdListArray[i], farmData.HBRewItemCntListArray[i]);
							dbUser.Inventory.AddItemToInventory(dbUser.Profile.NickName, "HeartRewItem", farmData.HBRewItemIdListArray[i], farmData.HBRewItemCntListArray[i], true, ref dbUser, sendData.LevelUpInfo);
							break;
						}
					}
				}
			}

			else
			{
				// A repeated collection or a non-farm object still gives one heart.
				sendData.RewHeartDic.Add(-99, 1);
				dbUser.Profile.AddHeart(1);
			}
			
		}
		sendData.Profile = dbUser.Profile;

		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);
	}


	//-----------------------------------------------
	public static RsCmdResult GetUserProfile(REQ_GET_USER_PROFILE data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_GET_USER_PROFILE sendData = new RES_GET_USER_PROFILE();
		// Looks up another user's friend info by nickname from the requester's point of view;
		// nothing is saved.
		sendData.friend = RsNetFunction.GetFriendProfile(dbUser, data.UserName);

		return new RsCmdResult(sendData);
	}

	//----------------------------------------
	public static RsCmdResult EatFood(REQ_EATFOOD data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RsDBUser objectOwner = null;
		// The food's owner is loaded too, since eating changes the owner's field object.
		if (!RsNetFunction.GetUserInfo(data.OwnerId, ref objectOwner, bServerOnly : true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_EATFOOD sendData = new RES_EATFOOD();
		dbUser.Inventory.ModifiedInfo = sendData.InventoryModifiedInfo;

		//먹은 적이 있는지 검사	
		if (dbUser.Friend.IsAlreadyEatFood(data.OwnerId, data.FieldObject_UniqueKey))		//'식사한 상자'에 추가한다.
		{
			sendData.Result = RES_EATFOOD.eResult.AlreadyEatFood;
		}

		else
		{
			RsDBFieldObject dbFieldObject = objectOwner.Home.GetFieldObjectByUniqueKey(data.FieldObject_UniqueKey);
			if(dbFieldObject == null || dbFieldObject.ItemData == null)
			{
				sendData.Result = RES_EATFOOD.eResult.WrongFieldObjectUnqiueKey;
			}

			else if(dbFieldObject.ItemData.Eatable == false)
			{
				sendData.Result = RES_EATFOOD.eResult.IsNotFood;
			}

			else if(dbFieldObject.RemainCount <= 0)
			{
				sendData.Result = RES_EATFOOD.eResult.RemainCountZeroFood;
			}

			else
			{
				// A successful meal takes one portion from the owner's object, adds the eater to
				// its EaterList and records the meal so this user cannot eat from the object
				// again.
				dbFieldObject.RemainCount--;
				sendData.RemainCount = dbFieldObject.RemainCount;

				RsDBEater dbEater = new RsDBEater();
				dbEater.UserID		= dbUser.Profile.UserID;
				dbEater.ProfileUrl	= dbUser.Profile.ProfileUrl;
				dbFieldObject.EaterList.Add(dbEater);
				dbUser.Friend.AddEatFoodInfo(data.OwnerId, data.FieldObject_UniqueKey);

				DBC_ItemData itemData = dbFieldObject.ItemData;
				if (itemData.EatFriendRewHeartCnt > 0)
				{
					// The heart reward is stored under key -99 in RewardDic.
					sendData.RewardDic[-99] = itemData.EatFriendRewHeartCnt;
					dbUser.Profile.AddHeart(itemData.EatFriendRewHeartCnt);
				}

				for(int i=0; i<itemData.EatFriendRewIdArray.Length; i++)
				{
					if(i < itemData.EatFriendRewCntArray.Length)
					{
						dbUser.Inventory.AddItemToInventory(data.userId, "EatFood", itemData.EatFriendRewIdArray[i], itemData.EatFriendRewCntArray[i], ref dbUser, sendData.LevelUpInfo);

						// Item rewards are summed per id. TryGetValue leaves amount at 0 for a new
						// id, so a repeated id in the reward list adds up instead of overwriting.
						int amount = 0;
						sendData.RewardDic.TryGetValue(itemData.EatFriendRewIdArray[i], out amount);
						sendData.RewardDic[itemData.EatFriendRewIdArray[i]] = amount + itemData.EatFriendRewCntArray[i];
					}
				}

				// Both users are saved: the eater for rewards and the meal record, the owner for
				// the changed portion count and eater list.
				RsNetFunction.SaveUserInfo(dbUser);
				RsNetFunction.SaveUserInfo(objectOwner);
			}
		}

		sendData.Profile = dbUser.Profile;

		return new RsCmdResult(sendData);
	}
	
	//----------------------------------------
	public static RsCmdResult ItemAdd(REQ_ITEM_ADD data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		// Adds each requested item id and amount to the inventory under the "ItemAdd" tag, then
		// returns the whole inventory.
		foreach (var iter in data.AddItemDict)
		{
			dbUser.Inventory.AddItemToInventory(dbUser.Profile.UserID, "ItemAdd", iter.Key, iter.Value, false, ref dbUser);
		}

		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(new RES_ITEM_ADD() { Inventory = dbUser.Inventory });
	}
	//----------------------------------------
	public static RsCmdResult ItemSell(Req_ItemSell data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		Res_ItemSell sendData = new Res_ItemSell();

		// As in CharEquipChange, each unique key must exist and match the Item_ID the client sent.
		// The first bad entry returns DB_ITEM_FIND_FAILED, and items sold before it stay sold in
		// memory without being saved here.
		foreach (var iter in data.sellUniqItems)
		{
			RsDBUniqItem uniqItem = dbUser.Inventory.FindUniqItem(iter.Key);
			if (uniqItem == null)
				return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

			if (iter.Value != uniqItem.Item_ID)
				return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

			DBC_ItemData itemData = DBC_ItemData.GetData(uniqItem.Item_ID);
			if (itemData == null)
				return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

			if (dbUser.Inventory.RemoveUniqItem(iter.Key) == false)
				return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

			if (RsNetFunction.AddMoney(dbUser.Profile, itemData.SellPriceType, itemData.SellPriceValue) == false)
				return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

			AddMoneyValue(sendData, itemData.SellPriceType, itemData.SellPriceValue);

			dbUser.Quest.CheckQuest(uniqItem.Item_ID, 1,
							out sendData.ChangeQuestDict,
							dbUser,
							Ref_StepType.SELL_ITEM
						);

			dbUser.Achievement.CheckAchievement(uniqItem.Item_ID, 1,
				ref sendData.ChangeAchievementDict,
				dbUser,
				Ref_StepType.SELL_ITEM
				);
		}

		foreach (var iter in data.sellStackItems)
		{
			// Stack sells check that the item exists and has a table row before subtracting.
			// Proceeds are the unit price times the count, so 4 items at 15 credit 60.
			RsDBItem dbItem = dbUser.Inventory.FindItem(iter.Key);
			if (dbItem == null)
				return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

			DBC_ItemData itemData = DBC_ItemData.GetData(dbItem.Item_ID);
			if (itemData == null)
				return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

			if (dbUser.Inventory.SubtractItem(iter.Key, iter.Value) == false)
				return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

			if (RsNetFunction.AddMoney(dbUser.Profile, itemData.SellPriceType, itemData.SellPriceValue * iter.Value) == false)
				return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

			AddMoneyValue(sendData, itemData.SellPriceType, itemData.SellPriceValue * iter.Value);

			dbUser.Quest.CheckQuest(dbItem.Item_ID, iter.Value,
						out sendData.ChangeQuestDict,
						dbUser,
						Ref_StepType.SELL_ITEM
					);

			dbUser.Achievement.CheckAchievement(dbItem.Item_ID, iter.Value,
				ref sendData.ChangeAchievementDict,
				dbUser,
				Ref_StepType.SELL_ITEM
				);
		}

		sendData.sellUniqItems = data.sellUniqItems;
		sendData.sellStackItems = data.sellStackItems;

		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);
	}

	/// <summary>
	/// Tallies proceeds into the response by price type. CASH goes to addFreeCash; types other than
	/// GOLD, CASH and HEART are not tallied.
	/// </summary>
	static void AddMoneyValue(Res_ItemSell sendData, Ref_PriceType priceType, int priceValue)
	{
		switch (priceType)
		{
			case Ref_PriceType.GOLD:		sendData.addGold += priceValue;			break;
			case Ref_PriceType.CASH:		sendData.addFreeCash += priceValue;		break;
			case Ref_PriceType.HEART:		sendData.addHeart += priceValue;		break;
		}
	}

	//----------------------------------------
	public static RsCmdResult ItemUse(REQ_ITEM_USE data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_ITEM_USE sendData = new RES_ITEM_USE();

		// Each used unique item must exist and match the expected Item_ID. It is then removed and
		// counts once toward USE_ITEM.
		foreach (var iter in data.UseUniqItemDict)
		{
			RsDBUniqItem uniqItem = dbUser.Inventory.FindUniqItem(iter.Key);
			if (uniqItem == null)
				return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

			if (iter.Value != uniqItem.Item_ID)
				return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

			DBC_ItemData itemData = DBC_ItemData.GetData(uniqItem.Item_ID);
			if (itemData == null)
				return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

			dbUser.Inventory.RemoveUniqItem(iter.Key);

			dbUser.Quest.CheckQuest(uniqItem.Item_ID, 1,
								out sendData.ChangeQuestDict,
								dbUser,
								Ref_StepType.USE_ITEM
							);

			dbUser.Achievement.CheckAchievement(uniqItem.Item_ID, 1,
				ref sendData.ChangeAchievementDict,
				dbUser,
				Ref_StepType.USE_ITEM
				);
		}

		// Stack uses subtract the requested amount; a failed subtraction returns
		// DB_ITEM_FIND_FAILED at that item.
		foreach (var iter in data.UseItemDict)
		{
			if (dbUser.Inventory.SubtractItem(iter.Key, iter.Value) == false)
				return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);


			dbUser.Quest.CheckQuest(iter.Key, iter.Value,
						out sendData.ChangeQuestDict,
						dbUser,
						Ref_StepType.USE_ITEM
					);

			dbUser.Achievement.CheckAchievement(iter.Key, iter.Value,
				ref sendData.ChangeAchievementDict,
				dbUser,
				Ref_StepType.USE_ITEM
				);
		}

		RsNetFunction.SaveUserInfo(dbUser);
		sendData.UseItemDict = data.UseItemDict;
		sendData.UseUniqItemDict = data.UseUniqItemDict;
		return new RsCmdResult(sendData);
	}
	//----------------------------------------
	public static RsCmdResult InvenExtend(Req_InvenExpand data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		Res_InvenExpand sendData = new Res_InvenExpand();

		//하나만 확장 가능 하도록 (직접 JSON 파일 조작으로는 어쩔수 없지만)
		//선행 조건이 맞지 않으면
		if (data.expandId == (dbUser.Inventory.InventorySlotExpandID + 1))
		{
			// Works like the dressing-room expansion: only the id one past InventorySlotExpandID
			// is accepted. The charge goes through RsNetFunction.InventoryExpandPayment, and the
			// stored id comes from the table row's InvenId.
			DBC_InventoryExpandData expandData = DBC_InventoryExpandData.GetData(data.expandId);

			if (expandData != null)
			{
				//가격 부족 or 실패 처리
				if (RsNetFunction.InventoryExpandPayment(dbUser, expandData) == false)
					return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);

				//업데이트해서 돌려주고
				dbUser.Inventory.InventorySlotExpandID = expandData.InvenId;
				sendData.priceType = expandData.BuyPriceType;
				sendData.priceValue = expandData.BuyPriceValue;

				sendData.expandId = data.expandId;
				sendData.inventoryCount = expandData.MaxCnt;

				// The save runs before the EXPAND_INVENTORY checks below; their results reach only
				// the response.
				RsNetFunction.SaveUserInfo(dbUser);

				dbUser.Quest.CheckQuest(
						out sendData.ChangeQuestDict,
						dbUser,
						Ref_StepType.EXPAND_INVENTORY
					);

				dbUser.Achievement.CheckAchievement(
					ref sendData.ChangeAchievementDict,
					dbUser,
					Ref_StepType.EXPAND_INVENTORY
				);
			}

			//강제 종료 대신 안내하고 마는 걸로
			else
			{
				// A missing row and a wrong id both reply with the current id and slot count,
				// price type Max and price 0, without saving.
				sendData.priceType = Ref_PriceType.Max;
				sendData.priceValue = 0;
				sendData.expandId = dbUser.Inventory.InventorySlotExpandID;
				sendData.inventoryCount = dbUser.Inventory.InventorySlotCount;
			}
		}

		else
		{
			sendData.priceType = Ref_PriceType.Max;
			sendData.priceValue = 0;
			sendData.expandId = dbUser.Inventory.InventorySlotExpandID;
			sendData.inventoryCount = dbUser.Inventory.InventorySlotCount;
		}

		return new RsCmdResult(sendData);
	}

	//--------------------------------------------------------------------
	public static RsCmdResult LoginBonus(REQ_LOGINBONUS data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RsDBLoginBonus dbLoginBonus = dbUser.LoginBonus;

		RES_LOGINBONUS sendData = new RES_LOGINBONUS();

		//DB에 보상 받은 상태 값을 갱신해 준다.
		bool alreadyReceive = false;

		// A negative LastReceiveDayNum means the bonus was never claimed. The first call starts at
		// day 0 and grants that day's reward.
		if (dbLoginBonus.LastReceiveDayNum < 0)
		{
			dbLoginBonus.LastReceiveDate = RsTimeSystem.UtcNow;
			dbLoginBonus.LastReceiveDayNum = 0;

			alreadyReceive = false;
		}

		else
		{
			//받은지 하루가 지났는지 체크만 한다.
			//만약 하루가 지났다면 혜택 지급 날짜와 지급 횟수를 업데이트한다.
			if (dbLoginBonus.LastReceiveDate.Date == RsTimeSystem.UtcNow.Date)
			{
				alreadyReceive = true;
			}

			else
			{
				dbLoginBonus.LastReceiveDayNum = dbLoginBonus.LastReceiveDayNum + 1;
				dbLoginBonus.LastReceiveDate = RsTimeSystem.UtcNow;
				alreadyReceive = false;

				if (7 <= dbLoginBonus.LastReceiveDayNum)
				{
					dbLoginBonus.LastReceiveDayNum = 0;
				}
			}
		}

		int ReceiveNpcId = 0;
		int ReceiveItemId = 0;
		int ReceiveValue = 0;
		if (alreadyReceive == false)
		{
			List<DBC_DailyReward> dataList = DBC_DailyReward.GetAll();
			DBC_DailyReward myData = null;
			if(dataList != null)
			{
				// Reward rows are sorted by DailyRewDay and picked by position: day number 0 takes
				// the first sorted row, 6 the seventh. If there are fewer rows than the day
				// number, myData stays null and nothing is granted, though the day still advances.
				dataList.Sort(delegate (DBC_DailyReward lhs, DBC_DailyReward rhs) {
					return lhs.DailyRewDay.CompareTo(rhs.DailyRewDay);
				});

				for(int i=0; i< dataList.Count; ++i)
				{
					if(i == dbLoginBonus.LastReceiveDayNum)
					{
						myData = dataList[i];
						break;
					}
				}

			}

			if(myData != null)
			{
				switch (myData.RewType)
				{
					case Ref_RewardType.EXP:
					case Ref_RewardType.GOLD:
					case Ref_RewardType.HEART:
					// Currency rewards, EXP included, are not applied directly. They become an
					// NPC-sent post with the amount, which the user claims through the post box.
					case Ref_RewardType.CASH:		//재화 관련 보상일 경우
						ReceiveValue = myData.RewStatusValue;

						//유저가 직접 받는 대신 우편으로 보낸다.
						long postUniqueKey = RsKeyGenerator.Instance.NewKey(data.userId, "postAdd");
						RsDBPost post = new RsDBPost(postUniqueKey
							, ePostSenderKind.Npc
							, myData.RewType
							, 0, ReceiveValue, "", "");

						//NPC 이름찾기				
						DBC_NpcData npcData = DBC_NpcData.GetData(myData.NpcId);
						if (npcData != null)
						{
							post.Post_SenderName = npcData.NpcName;
						}
						post.MailBoxType = Ref_MailBox.Mailbox_DailyReward;
						// Posts store a one-based day, so day number 0 shows as day 1, while m_Day
						// below sends the zero-based value.
						post.Post_DailyRewardDay   = dbLoginBonus.LastReceiveDayNum + 1;
						// The creation date uses local time (DateTime.Now) in yyyyMMddHHmmss form.
						post.CreateDate = System.DateTime.Now.ToString("yyyyMMddHHmmss");
						dbUser.PostBox.AddPost(postUniqueKey, post);

						break;
					case Ref_RewardType.ITEM:		//아이템 관련 보상이면

						// Random.Range with ints excludes the upper bound, so one index from 0 to
						// Length - 1 is picked and the same index is read from the count array.
						int ItemIndex = UnityEngine.Random.Range(0, myData.RewItemIdArray.Length);
						ReceiveItemId = myData.RewItemIdArray[ItemIndex];
						ReceiveValue = myData.RewItemCntArray[ItemIndex];

						DBC_ItemData itemData = DBC_ItemData.GetData(ReceiveItemId);
						if(itemData != null)
						{
							//뭔짓을 하든, 보상 우편 보낸다. 아이템 획득은 avatar에서 수령했을 때 처리한다.
							long itemPostUniqueKey = RsKeyGenerator.Instance.NewKey(itemData.ItemId.ToString(), "postAdd");

							RsDBPost itemPost = null;
							// Stackable items are mailed as an RsDBItem with the count. Unique
							// items are mailed as an RsDBUniqItem that uses the post's key as its
							// unique key, with the item's default skin colours.
							if (itemData.IsUnique == false)
							{
								RsDBItem dbItem = new RsDBItem(itemData.ItemId, ReceiveValue);
								itemPost = new RsDBPost(Ref_MailBox.Mailbox_DailyReward, dbItem, ReceiveValue);
							}
							else
							{
								RsDBUniqItem dbUniqItem = new RsDBUniqItem(itemPostUniqueKey
																		, itemData.ItemId
																		, itemData.SkinColorAId
																		, itemData.SkinColorBId);
								itemPost = new RsDBPost(Ref_MailBox.Mailbox_DailyReward, dbUniqItem);
							}
							itemPost.Post_UniqueKey	= itemPostUniqueKey;
							itemPost.Post_DailyRewardDay = dbLoginBonus.LastReceiveDayNum + 1;
							dbUser.PostBox.AddPost(itemPostUniqueKey, itemPost);
						}						

						break;
					case Ref_RewardType.GOODFEELING:		//굿필링 관련 보상이면

						int GoodFeelingIndex = UnityEngine.Random.Range(0, myData.RewGfNpcIdArray.Length);
						ReceiveNpcId = myData.RewGfNpcIdArray[GoodFeelingIndex];
						ReceiveValue = myData.RewGfValueArray[GoodFeelingIndex];
						// Friendship rewards skip the mailbox and go straight to the NPC's
						// experience.
						dbUser.GFInfo.AddGFExp(ReceiveNpcId, ReceiveValue);

						break;
					default:
						// An unhandled reward type returns DB_USER_FIND_FAILED after the day
						// counter was already updated in memory; that update is not saved by this
						// path.
						return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
				}
			}
		}

		sendData.m_HasReward = !alreadyReceive;
		sendData.m_Day = dbLoginBonus.LastReceiveDayNum;
		sendData.m_ItemID = ReceiveItemId;
		sendData.m_ItemAmount = ReceiveValue;
		sendData.m_NpcID = ReceiveNpcId;
		sendData.PostDict = dbUser.PostBox.PostDict;
		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);
	}

	//////////////////////////////////////////////////////////////////////////////
	//마켓 - 한 유저의 등록 리스트를 보여준다
	public static RsCmdResult MarketMyList(REQ_MARKET_MY_LIST data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_MARKET_MY_LIST sendData = new RES_MARKET_MY_LIST();
		// Returns the user's own market record and saves without other changes.
		sendData.dbMarket = dbUser.Market;

		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);
	}

	/////////////////////////////////////////////////////////////////////////
	//마켓에 상품 등록
	public static RsCmdResult MarketSignUp(REQ_MARKET_SIGNUP data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_MARKET_SIGNUP sendData = new RES_MARKET_SIGNUP();

		dbUser.Inventory.ModifiedInfo = sendData.InventoryModifiedInfo;

		// The count check runs before the removal. A unique item is then removed by its unique
		// key, while a stackable one loses ItemCount units.
		if (!dbUser.Inventory.IsEnoughItemCount(data.ItemId, data.ItemCount))
		{
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		}

		//요구 아이템 차감하고
		if (dbUser.Inventory.IsUniqueItem(data.ItemId) == true)
		{
			if (dbUser.Inventory.RemoveUniqItem(data.ItemUniqueKey) == false)
				return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);
		}

		else
		{
			if (dbUser.Inventory.SubtractItem(data.ItemId, data.ItemCount) == false)
				return new RsCmdResult(Ref_CmdResult.DB_ITEM_FIND_FAILED);
		}

		RsDBMarketItem dbMarketItem = null;
		if (dbUser.Market != null)
		{
			// The listing is created after the goods are taken from the inventory, priced by the
			// unit value and keeping the dye ids so the buyer receives the same colours.
			dbMarketItem = dbUser.Market.AddMarketItem(data.userId, data.ItemId, data.ItemCount, data.RewardUnitValue
														, data.SkinColorIdA, data.SkinColorIdB);

			if (dbMarketItem == null)
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		}

		else
		{
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		}

		sendData.AddMarketItem = dbMarketItem;

		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);

	}

	/////////////////////////////////////////////////////////////////////////
	//등록 취소하는 것
	public static RsCmdResult MarketCancel(REQ_MARKET_CANCEL data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_MARKET_CANCEL sendData = new RES_MARKET_CANCEL();

		dbUser.Inventory.ModifiedInfo = sendData.InventoryModifiedInfo;

		if (dbUser.Market != null)
		{
			RsDBMarketItem marketItem = dbUser.Market.FindMarketItem(data.MarketUniqueKey);
			if (marketItem == null)
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

			// A listing that has already sold pays its proceeds: RewardAllValue minus the rounded
			// commission. With 1000 and a rate of 0.05 the user gets 950. Math.Round rounds halves
			// to the nearest even number by default, so a commission of 2.5 becomes 2.
			if (marketItem.MarketItemState == eMarketItemState.IsAlreadySell)
			{
				//수수료 - 등록 했으니까 수수료까지 환불 해주진 않는다.
				int getValue = marketItem.RewardAllValue - (int)System.Math.Round(marketItem.RewardAllValue * RsServerConstants.Get.MARKET_COMMISION_RATE);

				//자산 지급
				dbUser.Profile.AddGold(getValue);

				sendData.MarketItemState = eMarketItemState.IsAlreadySell;
			}
			else
			{
				//팔리지 않은 것이면 -> 비용 및 수수료를 차감하고, 인벤에 반환한다.
				int getValue = (int)System.Math.Round(marketItem.RewardAllValue * RsServerConstants.Get.MARKET_CANCEL_RATE);
				if (!dbUser.Profile.PaymentPrice(Ref_PriceType.GOLD, getValue))
					return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

				dbUser.Inventory.AddItemToInventory(dbUser.Profile.UserID, "MarketCancel", marketItem.ItemId, marketItem.ItemCount, false, ref dbUser, sendData.LevelUpInfo);

				sendData.MarketItemState = eMarketItemState.Normal;
			}
		}

		else
		{
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		}

		// The listing is removed on both paths. A failed removal returns DB_USER_FIND_FAILED
		// before saving.
		if (!dbUser.Market.RemoveMarketItem(data.MarketUniqueKey))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		sendData.Profile = dbUser.Profile;
		sendData.Remove_MarketUniqueKey = data.MarketUniqueKey;

		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);

	}

	/////////////////////////////////////////////////////////////////////////
	//전체 유저의 등록자별 그룹리스트 보기
	public static RsCmdResult MarketProductList(REQ_MARKET_PRODUCT_LIST data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_MARKET_PRODUCT_LIST sendData = new RES_MARKET_PRODUCT_LIST();

		// For each requested item id, the number of matching listings from
		// RsNetFunction.GetSignMarketItemCount is returned. A repeated id in the request adds its
		// count again.
		foreach (int productItemId in data.ProductItemIdList)
		{
			int signCount = RsNetFunction.GetSignMarketItemCount(data.userId, productItemId);

			if (!sendData.ProductItemIdDict.ContainsKey(productItemId))
			{
				sendData.ProductItemIdDict.Add(productItemId, signCount);
			}
			else
			{
				sendData.ProductItemIdDict[productItemId] += signCount;
			}
		}

		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);
	}

	/////////////////////////////////////////////////////////////////////////
	//전체 유저의 등록자별 상세리스트 보기
	public static RsCmdResult MarketProductDetail(REQ_MARKET_PRODUCT_DETAIL data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_MARKET_PRODUCT_DETAIL sendData = new RES_MARKET_PRODUCT_DETAIL();

		//자신의 유저Id는 제외
		if (!RsNetFunction.SearchSignMarketItem(data.userId, data.ItemId, ref sendData.UserProductDict, ref sendData.UserProfileDict))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		sendData.ItemId = data.ItemId;

		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);

	}
	/////////////////////////////////////////////////////////////////////////
	//구매 처리
	public static RsCmdResult MarketPurchase(REQ_MARKET_PURCHASE data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_MARKET_PURCHASE sendData = new RES_MARKET_PURCHASE();

		dbUser.Inventory.ModifiedInfo = sendData.InventoryModifiedInfo;
		RsDBUser marketUser = null;
		if (!RsNetFunction.GetUserInfo(data.MarketUserID, ref marketUser, bServerOnly : true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		// A missing or already sold listing returns IsAlreadySell with no charge and no save.
		RsDBMarketItem marketItem = marketUser.Market.FindMarketItem(data.MarketUniqueKey);
		if (marketItem == null || marketItem.MarketItemState == eMarketItemState.IsAlreadySell)
		{
			sendData.MarketItemState = eMarketItemState.IsAlreadySell;
		}
		else
		{
			//구매자가 자산을 지불
			if (!dbUser.Profile.PaymentPrice(Ref_PriceType.GOLD, marketItem.RewardAllValue))
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

			//구매자가 상품을 획득
			dbUser.Inventory.AddItemToInventory(dbUser.Profile.UserID, "MarketPurchase", marketItem.ItemId, marketItem.ItemCount, false, ref dbUser, sendData.LevelUpInfo,
				marketItem.SkinColorIdA, marketItem.SkinColorIdB
				);

			//판매된 상태로 변경
			marketItem.MarketItemState = eMarketItemState.IsAlreadySell;

			//누구한테 팔렸는지 적어줌
			marketItem.PurchaseUserNickName = dbUser.Profile.NickName;
			// The buyer's nickname and profile URL are kept on the listing so the seller can see
			// who bought it.
			marketItem.PurchaseUserProfileUrl = dbUser.Profile.ProfileUrl;

			//판 사람 데이터를 수정하고, 서버에 기록
			RsNetFunction.SaveUserInfo(marketUser);

			sendData.PurchaseItemId = marketItem.ItemId;
			sendData.MarketItemState = eMarketItemState.Normal;
			sendData.Profile = dbUser.Profile;
			RsNetFunction.SaveUserInfo(dbUser);
		}

		sendData.Remove_MarketUniqueKey = data.MarketUniqueKey;

		return new RsCmdResult(sendData);
	}

	/////////////////////////////////////////////////////////////////////////
	//등록한 상품 수령
	public static RsCmdResult MarketReceiveReward(REQ_MARKET_RECEIVE_REWARD data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_MARKET_RECEIVE_REWARD sendData = new RES_MARKET_RECEIVE_REWARD();

		if (dbUser.Market != null)
		{
			// Pays the listing's value minus the rounded commission, the same formula as a sold
			// cancel, then removes the listing.
			RsDBMarketItem marketItem = dbUser.Market.FindMarketItem(data.MarketUniqueKey);
			if (marketItem == null)
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

			//수수료 - 수령할 때 판매 수수료를 뗀다
			int getValue = marketItem.RewardAllValue - (int)System.Math.Round(marketItem.RewardAllValue * RsServerConstants.Get.MARKET_COMMISION_RATE);

			dbUser.Profile.AddGold(getValue);
		}

		else
		{
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		}

		//판매된 아이템 목록에서 삭제				
		if (!dbUser.Market.RemoveMarketItem(data.MarketUniqueKey))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		sendData.Remove_MarketUniqueKey = data.MarketUniqueKey;
		sendData.Profile = dbUser.Profile;

		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);
	}

	/////////////////////////////////////////////////////////////////////////
	//마켓 슬롯 확장
	public static RsCmdResult MarketOpenSlot(REQ_MARKET_OPEN_SLOT data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_MARKET_OPEN_SLOT sendData = new RES_MARKET_OPEN_SLOT();

		if (dbUser.Market != null)
		{
			// MarketOpenSlot runs before the price lookup. The price is read from the row for the
			// MarketExpandId current after that call, and that same id is returned as
			// NextMarketExpandId.
			if (!dbUser.Market.MarketOpenSlot())
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

			DBC_MarketExpandData expandData = DBC_MarketExpandData.GetData(dbUser.Market.MarketExpandId);
			if (expandData == null)
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

			if (!dbUser.Profile.PaymentPrice(expandData.BuyPriceType, expandData.BuyPriceValue))
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		}
		else
		{
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		}

		sendData.NextMarketExpandId = dbUser.Market.MarketExpandId;
		sendData.Profile = dbUser.Profile;

		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);
	}


	//--------------------------------------------------------------------------

	////////////////////////////////////////////////////////////////////////
	//친구 탭에서 프로파일 정보를 얻기 위함
	///////////////////////////////////////////////////////////
	public static RsCmdResult ProfileUpdate(REQ_PROFILE_UPDATE data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_PROFILE_UPDATE sendData = new RES_PROFILE_UPDATE();

		// Visitors who have left are pruned before the visit info is built.
		dbUser.Friend.VisitFriendIDList.RemoveAll(HasLeft);	// visitors who have left are listed no more
		sendData.dbProfile = dbUser.Profile;
		sendData.VisitFriendInfo = RsNetFunction.GetVisitFriendInfo(dbUser);

		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);
	}

	////////////////////////////////////////////////////////////////////////
	//프로파일 정보(성별, 생일)를 수정한다
	///////////////////////////////////////////////////////////
	public static RsCmdResult EditInfo(REQ_PROFILE_EDIT_INFO data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_PROFILE_EDIT_INFO sendData = new RES_PROFILE_EDIT_INFO();

		dbUser.Profile.Gender = data.gender;
		dbUser.Profile.ShowBirthday = data.showbirthday;
		// The birthday is updated only when it is shown. Hiding it keeps the stored value
		// untouched.
		if (data.showbirthday == true)
		{
			dbUser.Profile.Birthday = data.birthday;
		}

		sendData.dbProfile = dbUser.Profile;
		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);
	}

	////////////////////////////////////////////////////////////////////////
	//유저의 상태 메시지를 변경한다.
	///////////////////////////////////////////////////////////
	public static RsCmdResult EditTodayMessage(REQ_PROFILE_EDIT_MESSAGE data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_PROFILE_EDIT_MESSAGE sendData = new RES_PROFILE_EDIT_MESSAGE();

		// The message is stored and echoed as given, without any check.
		sendData.EditTodayMessage = data.EditTodayMessage;
		dbUser.Profile.TodayMessage = data.EditTodayMessage;

		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);
	}

	////////////////////////////////////////////////////////////////////////
	//친구 상태를 변경한다
	///////////////////////////////////////////////////////////
	public static RsCmdResult EditFriend(REQ_PROFILE_EDIT_FRIEND data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_PROFILE_EDIT_FRIEND sendData = new RES_PROFILE_EDIT_FRIEND();
		// EditFriend applies the change and fills sendData by ref. When it yields new friend info,
		// the nickname is taken from it; otherwise the friend's current info is looked up and sent
		// as UpdateFriendInfo.
		if (!dbUser.Friend.EditFriend(dbUser, data.FriendId, data.EditState, ref sendData))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		sendData.FriendId = data.FriendId;
		sendData.EditState = data.EditState;

		if (sendData.AddFriendInfo != null)
		{
			sendData.FriendNickName = sendData.AddFriendInfo.NickName;
		}
		else
		{
			RsFriendInfo sendUpdateInfo = RsNetFunction.GetFriendInfo(dbUser, data.FriendId, false);
			if (sendUpdateInfo == null)
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

			sendData.UpdateFriendInfo = sendUpdateInfo;
			sendData.FriendNickName = sendUpdateInfo.NickName;
		}

		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);
	}

	////////////////////////////////////////////////////////////////////////
	//대표 이미지 인덱스를 저장하기 위함
	///////////////////////////////////////////////////////////
	public static RsCmdResult SetMainProfileIdx(REQ_SET_MAINPROFILE_IDX data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		// The index is stored as given, without checking that the slot holds a URL.
		dbUser.Profile.MainProfileUrlIdx = data.Idx;

		RES_SET_MAINPROFILE_IDX sendData = new RES_SET_MAINPROFILE_IDX();
		sendData.Idx = data.Idx;

		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);

	}

	////////////////////////////////////////////////////////////////////////
	//프로필 이미지 URL을 변경한다
	/////////////////////////////////////////////////////////// 
	public static RsCmdResult ChangeProfileUrl(REQ_CHANGE_PROFILE_URL data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_CHANGE_PROFILE_URL sendData = new RES_CHANGE_PROFILE_URL();
		// A random URL is always generated. Index 1, 2 or 3 picks the slot it goes to; any other
		// index stores nothing but still returns the URL.
		sendData.Url = RsNetFunction.GetRandomProfileUrl();

		switch (data.Idx)
		{
			case 1:		dbUser.Profile.ProfileUrl = sendData.Url; break;
			case 2:		dbUser.Profile.Profile2Url = sendData.Url; break;
			case 3:		dbUser.Profile.Profile3Url = sendData.Url; break;
		}

		sendData.Idx = data.Idx;

		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);
	}

	////////////////////////////////////////////////////////////////////////
	//프로필 이미지 URL을 삭제한다
	/////////////////////////////////////////////////////////// 
	public static RsCmdResult DeleteProfileUrl(REQ_DELETE_PROFILE_URL data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);


		RES_DELETE_PROFILE_URL sendData = new RES_DELETE_PROFILE_URL();

		// Deleting the image that is set as main resets the main index to 0.
		if (dbUser.Profile.MainProfileUrlIdx == data.Idx)
		{
			dbUser.Profile.MainProfileUrlIdx = 0;
		}

		switch (data.Idx)
		{
			case 1: dbUser.Profile.ProfileUrl = string.Empty; break;
			case 2: dbUser.Profile.Profile2Url = string.Empty; break;
			case 3: dbUser.Profile.Profile3Url = string.Empty; break;
		}

		sendData.Idx = data.Idx;

		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);
	}
	///////////////////////////////////////////////////////////
	//지원 요청 리스트
	///////////////////////////////////////////////////////////
	public static RsCmdResult RequestList(REQ_REQUEST_LIST data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_REQUEST_LIST sendData = new RES_REQUEST_LIST();

		//요청 리스트에 대하여 시간 경과까지 체크해준다.
		if (dbUser.Request != null)
		{
			// Expired requests are handled before the friend requests are refreshed.
			dbUser.Request.CheckRequestItems(data.userId, dbUser, false);
		}

		//친구 리스트 갱신이 필요하면 해준다.
		if (dbUser.Request.RequestItems != null && dbUser.Request.RequestItems.ContainsKey(eRequestType.Friend))
		{
			List<RsDBRequestItem> removeRequestItems = new List<RsDBRequestItem>();

			// Friend requests that CheckFriendRequest replaces, or clears isRemove for, are
			// collected first and removed after the loop, because removing from the dictionary
			// while enumerating it would throw.
			foreach (var item in dbUser.Request.RequestItems[eRequestType.Friend])
			{
				bool isRemove = true;
				RsDBRequestItem addItem = null;

				dbUser.Request.CheckFriendRequest(dbUser, item.Value, ref addItem, ref isRemove);

				if (addItem != null || isRemove == false)
				{
					removeRequestItems.Add(item.Value);
				}
			}

			foreach (var item in removeRequestItems)
			{
				if (!dbUser.Request.RemoveRequest(item))
					return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
			}
		}

		sendData.dbRequest = dbUser.Request;
		// Friend infos for the remaining requests go into the response; a null result fails the
		// call.
		sendData.FriendInfoDict = dbUser.Request.GetRequestFriendInfo(dbUser);

		if (sendData.FriendInfoDict == null)
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);
	}

	///////////////////////////////////////////////////////////
	//신규 지원 요청 등록 기능
	///////////////////////////////////////////////////////////
	public static RsCmdResult RequestSignUp(REQ_REQUEST_SIGNUP data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_REQUEST_SIGNUP sendData = new RES_REQUEST_SIGNUP();

		// The poster pays reward plus commission up front, for example 100 + 10 = 110, before the
		// request is created.
		int priceValue = data.RewardValue + data.CommissionValue;
		if (!RsNetFunction.Payment(dbUser, data.PriceType, priceValue))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		sendData.PriceType = data.PriceType;
		sendData.PriceValue = priceValue;

		RsDBRequestItem addRequestItem = null;
		if (dbUser.Request != null)
		{
			// The request is stored as the user's own (eRequestType.Me) and counts toward
			// REQUEST_ASK and REQUEST_ASK_ITEM with the requested item and count.
			addRequestItem = dbUser.Request.AddRequest(data.userId, eRequestType.Me
														, data.ItemId, data.ItemCount, data.RewardValue, data.CommissionValue);
			if (addRequestItem == null)
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

			dbUser.Quest.CheckQuest(data.ItemId, data.ItemCount,
				out sendData.ChangeQuestDict,
				dbUser,
				Ref_StepType.REQUEST_ASK
				, Ref_StepType.REQUEST_ASK_ITEM
			);

			dbUser.Achievement.CheckAchievement(data.ItemId, data.ItemCount,
				ref sendData.ChangeAchievementDict,
				dbUser,
				Ref_StepType.REQUEST_ASK
				, Ref_StepType.REQUEST_ASK_ITEM
				);
		}

		else
		{
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		}

		sendData.AddRequestItem = addRequestItem;

		RsNetFunction.SaveUserInfo(dbUser);

		return new RsCmdResult(sendData);

	}

	///////////////////////////////////////////////////////////
	//완성된 요청 처리
	///////////////////////////////////////////////////////////
	public static RsCmdResult RequestReceive(REQ_REQUEST_RECEIVE data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_REQUEST_RECEIVE sendData = new RES_REQUEST_RECEIVE();

		dbUser.Inventory.ModifiedInfo = sendData.InventoryModifiedInfo;

		RsDBRequestItem item = null;
		if (dbUser.Request != null)
		{
			item = dbUser.Request.FindRequest(data.RequestType, data.RequestUniqueKey);
			if (item == null)
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

			// The requested items go to the inventory before the request is removed; a failed
			// removal returns before the save.
			dbUser.Inventory.AddItemToInventory(dbUser.Profile.UserID, "Request", item.ItemId, item.ItemCount, false, ref dbUser, sendData.LevelUpInfo);
			//아이템 지급하고 삭제 처리
			if (!dbUser.Request.RemoveRequest(item))
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		}

		else
		{
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		}

		sendData.Remove_RequestType = data.RequestType;
		sendData.Remove_RequestUniqueKey = data.RequestUniqueKey;

		// Quest and achievement keys depend on the request type: NPC requests use the table's
		// NpcId, friend and other requests use 0. Friend requests add REQUEST_FINISH_FRIEND, NPC
		// requests REQUEST_FINISH_NPC.
		if (data.RequestType == eRequestType.Npc)
		{
			DBC_RequestData dbcReqData = DBC_RequestData.GetData(item.RequestDataId);
			dbUser.Quest.CheckQuest(dbcReqData.NpcId, 1,
				out sendData.ChangeQuestDict,
				dbUser,
				Ref_StepType.REQUEST_FINISH
				, Ref_StepType.REQUEST_FINISH_NPC
				, Ref_StepType.LEVELUP
			);

			dbUser.Achievement.CheckAchievement(dbcReqData.NpcId, 1,
				ref sendData.ChangeAchievementDict,
				dbUser,
				Ref_StepType.REQUEST_FINISH
				, Ref_StepType.REQUEST_FINISH_NPC
				, Ref_StepType.LEVELUP
				);
		}

		else if (data.RequestType == eRequestType.Friend)
		{
			dbUser.Quest.CheckQuest(0, 1,
				out sendData.ChangeQuestDict,
				dbUser,
				Ref_StepType.REQUEST_FINISH
				, Ref_StepType.REQUEST_FINISH_FRIEND
				, Ref_StepType.LEVELUP
			);

			dbUser.Achievement.CheckAchievement(0, 1,
				ref sendData.ChangeAchievementDict,
				dbUser,
				Ref_StepType.REQUEST_FINISH
				, Ref_StepType.REQUEST_FINISH_FRIEND
				, Ref_StepType.LEVELUP
				);
		}

		else
		{
			dbUser.Quest.CheckQuest(0, 1,
				out sendData.ChangeQuestDict,
				dbUser,
				Ref_StepType.REQUEST_FINISH
				, Ref_StepType.LEVELUP
			);

			dbUser.Achievement.CheckAchievement(0, 1,
				ref sendData.ChangeAchievementDict,
				dbUser,
				Ref_StepType.REQUEST_FINISH
				, Ref_StepType.LEVELUP
				);
		}

		// FindEnableQuest assigns ChangeQuestDict through out, replacing what the checks above
		// left.
		dbUser.Quest.FindEnableQuest(dbUser, out sendData.ChangeQuestDict);
		RsNetFunction.SaveUserInfo(dbUser);

		return new RsCmdResult(sendData);

	}

	///////////////////////////////////////////////////////////
	//미완성 요청 처리
	///////////////////////////////////////////////////////////
	public static RsCmdResult RequestAccept(REQ_REQUEST_ACCEPT data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_REQUEST_ACCEPT sendData = new RES_REQUEST_ACCEPT();

		dbUser.Inventory.ModifiedInfo = sendData.InventoryModifiedInfo;
		RsDBRequestItem delItem = null;

		RsDBRequestItem addRequestItem = null;
		if (dbUser.Request != null)
		{
			// A request not in this user's list may still come from a visited friend's home. Then
			// the friend is loaded with bServerOnly false and their own request with the same key
			// is handled by RequestAcceptByVisitHome. Without a Friend_UserId, delItem stays null.
			delItem = dbUser.Request.FindRequest(data.RequestType, data.RequestUniqueKey);
			if (delItem == null)
			{
				//요청 카드로 들어온게 아니라면 (친구로 부터 들어온 경우)
				if (data.Friend_UserId != null)
				{
					//요청을 처리하기 위한 ID를 받아옴
					RsDBUser requester = null;
					if (!RsNetFunction.GetUserInfo(data.Friend_UserId, ref requester, bServerOnly : false))
						return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

					//요청 ID를 받은 유저로 부터 내 안에 있는 아이템 원본을 받아옴.
					delItem = requester.Request.FindRequest(eRequestType.Me, data.RequestUniqueKey);
					if (delItem == null)
						return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

					//요청처리 함수를 태우면서, 초기화 데이터에 대한 리셋을 요청함.
					if (!dbUser.Request.RequestAcceptByVisitHome(dbUser, delItem, ref sendData) && !sendData.IsAlreadyDone)
						return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
				}
			}

			else
			{
				if (!dbUser.Request.RequestAccept(dbUser, data.RequestType, data.RequestUniqueKey, ref sendData) && !sendData.IsAlreadyDone)
					return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

				// Accepting a request from the user's own list draws a replacement request of the
				// same type; friend replacements also send the friend's info.
				addRequestItem = dbUser.Request.AddNewRequest(dbUser, data.RequestType);
				if (addRequestItem != null)
					if (addRequestItem.RequestType == eRequestType.Friend)
						sendData.AddFriendInfo = RsNetFunction.GetFriendInfo(dbUser, addRequestItem.UserId, false);
			}
		}

		else
		{
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		}

		sendData.Profile = dbUser.Profile;
		sendData.LevelInfo = dbUser.LevelInfo;
		sendData.Remove_RequestType = data.RequestType;
		sendData.Remove_RequestUniqueKey = data.RequestUniqueKey;
		// The removed request's data id goes back to the client along with its type and key.
		sendData.Remove_RequestDataId = delItem.RequestDataId;
		sendData.AddRequestItem = addRequestItem;
		if (data.RequestType == eRequestType.Npc)
		{
			DBC_RequestData dbcReqData = DBC_RequestData.GetData(delItem.RequestDataId);
			dbUser.Quest.CheckQuest(dbcReqData.NpcId, 1,
				out sendData.ChangeQuestDict,
				dbUser,
				Ref_StepType.REQUEST_FINISH
				, Ref_StepType.REQUEST_FINISH_NPC
				, Ref_StepType.LEVELUP
			);

			dbUser.Achievement.CheckAchievement(dbcReqData.NpcId, 1,
				ref sendData.ChangeAchievementDict,
				dbUser,
				Ref_StepType.REQUEST_FINISH
				, Ref_StepType.REQUEST_FINISH_NPC
				, Ref_StepType.LEVELUP
			);
			
		}	

		else if (data.RequestType == eRequestType.Friend)
		{			
			dbUser.Quest.CheckQuest(0, 1,
						out sendData.ChangeQuestDict,
						dbUser,
						Ref_StepType.REQUEST_FINISH
						, Ref_StepType.REQUEST_FINISH_FRIEND
						, Ref_StepType.LEVELUP
					);

			dbUser.Achievement.CheckAchievement(0, 1,
				ref sendData.ChangeAchievementDict,
				dbUser,
				Ref_StepType.REQUEST_FINISH
				, Ref_StepType.REQUEST_FINISH_FRIEND
				, Ref_StepType.LEVELUP
			);
		}

		else
		{
			dbUser.Quest.CheckQuest(0, 1,
							out sendData.ChangeQuestDict,
							dbUser,
							Ref_StepType.REQUEST_FINISH
							, Ref_StepType.LEVELUP
						);

			dbUser.Achievement.CheckAchievement(0, 1,
				ref sendData.ChangeAchievementDict,
				dbUser,
				Ref_StepType.REQUEST_FINISH
				, Ref_StepType.LEVELUP
			);
		}

		dbUser.Quest.FindEnableQuest(dbUser, out sendData.ChangeQuestDict);
		// Level-up rewards from accepting are settled after the quest refresh and before the save.
		RsNetFunction.GetLevelUpResultReward(ref dbUser, sendData);
		RsNetFunction.SaveUserInfo(dbUser);

		return new RsCmdResult(sendData);
	}


	///////////////////////////////////////////////////////////
	//요청 포기하기
	///////////////////////////////////////////////////////////
	public static RsCmdResult RequestGiveUp(REQ_REQUEST_GIVEUP data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_REQUEST_GIVEUP sendData = new RES_REQUEST_GIVEUP();

		dbUser.Inventory.ModifiedInfo = sendData.InventoryModifiedInfo;
		RsDBRequestItem addRequestItem = null;
		if (dbUser.Request != null)
		{
			RsDBRequestItem item = dbUser.Request.FindRequest(data.RequestType, data.RequestUniqueKey);

			// For requests the user posted (Me) nothing is refunded; the response only reports a
			// request that was already done. For NPC and friend requests that exist, the stored
			// RewardValue is added as gold.
			if (item == null || data.RequestType == eRequestType.Me)
			{
				//추가로 더 체크해야할 것을 체크
				if (item != null && item.RequestState == eOtherRequestState.AlreadyDone)
				{
					sendData.IsAlreadyDone = true;
				}
			}
			//우편으로 보낸 경우는 처리할 필요 없음.
			else
			{
				//수수료 - 서버에 기록된 값도 같이 넣어줌
				dbUser.Profile.AddGold(item.RewardValue);
			}			

			//NPC 혹은 친구 요청인 경우는 타임오버로 지운다 -> 대기 상태로 변경.
			if (data.RequestType != eRequestType.Me)
			{
				addRequestItem = dbUser.Request.AddNewRequest(dbUser, data.RequestType);

				if (addRequestItem != null)
				{
					if (data.RequestType == eRequestType.Friend)
						sendData.AddFriendInfo = RsNetFunction.GetFriendInfo(dbUser, addRequestItem.UserId, false);

					//대기 상태로 처리한다.
					addRequestItem.WaitEndTime = RsTimeSystem.UtcNow + new TimeSpan(0, 0, 0, RsServerConstants.Get.REQUEST_WAIT_TIME_SECOND);
					addRequestItem.RequestState = eOtherRequestState.Wait;
				}
			}

			// The given-up request is removed last, after any refund and replacement.
			if (!dbUser.Request.RemoveRequest(item))
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		}

		else
		{
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		}

		sendData.Profile = dbUser.Profile;
		sendData.Remove_RequestType = data.RequestType;
		sendData.Remove_RequestUniqueKey = data.RequestUniqueKey;
		sendData.AddRequestItem = addRequestItem;

		RsNetFunction.SaveUserInfo(dbUser);

		return new RsCmdResult(sendData);
	}

	///////////////////////////////////////////////////////////
	//NPC 요청에 인내심 패스하기
	///////////////////////////////////////////////////////////
	public static RsCmdResult RequestPassWaitTime(REQ_REQUEST_PASS_WAIT_TIME data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_REQUEST_PASS_WAIT_TIME sendData = new RES_REQUEST_PASS_WAIT_TIME();

		if (dbUser.Request != null)
		{
			RsDBRequestItem item = dbUser.Request.FindRequest(data.RequestType, data.RequestUniqueKey);
			if (item == null)
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

			if (data.RequestType == eRequestType.Friend)
			{
				// For friend requests, CheckFriendRequest sets a replacement and the pass flag in
				// the response. The old request is removed when a replacement exists or passing is
				// not allowed.
				dbUser.Request.CheckFriendRequest(dbUser, item, ref sendData.AddRequestItem, ref sendData.IsPassRequest);

				//아무것도 없거나, 패스해야 하면
				if (sendData.AddRequestItem != null || sendData.IsPassRequest == false)
				{
					if (data.RequestType == eRequestType.Friend && sendData.AddRequestItem != null)
						sendData.AddFriendInfo = RsNetFunction.GetFriendInfo(dbUser, sendData.AddRequestItem.UserId, false);

					if (!dbUser.Request.RemoveRequest(item))
						return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
				}
			}

			// The request's state is set back to Normal in every case that reaches this line.
			item.RequestState = eOtherRequestState.Normal;
		}

		else
		{
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
		}

		//대기 시간 지불
		if(sendData.IsPassRequest == true && !dbUser.Profile.SubCashfree(RsServerConstants.Get.REQUEST_PASS_WAIT_TIME_CASH_PRICE))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		sendData.Profile = dbUser.Profile;
		sendData.Update_RequestType = data.RequestType;
		sendData.Update_RequestUniqueKey = data.RequestUniqueKey;

		RsNetFunction.SaveUserInfo(dbUser);

		return new RsCmdResult(sendData);
	}

	////////////////////////////////////////////////////////////////

	//상점 아이템 구매	
	public static RsCmdResult GoodsBuy(REQ_GOODS_BUY data)
	{
		RsDBUser dbUser = null;
		if(!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly:true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_GOODS_BUY sendData = new RES_GOODS_BUY();

		dbUser.Inventory.ModifiedInfo = sendData.InventoryModifiedInfo;

		int itemId = 0;
		int itemValue = 0;
		Type_BuyMethodType buyMethodType = Type_BuyMethodType.MAX;

		// A non-zero ShopGoodsId takes item, amount and buy method from the shop table.
		// ShopGoodsId 0 uses the item and amount from the request and always goes to the
		// inventory.
		if (data.ShopGoodsId != 0)
		{
			//가방에 들어온거면 번들도 받을 수 있다.
			DBC_ShopGoods dbcShopData = DBC_ShopGoods.GetData(data.ShopGoodsId);
			if (dbcShopData == null)
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

			itemId = dbcShopData.ItemId;
			itemValue = dbcShopData.ItemValue;
			buyMethodType = dbcShopData.BuyMethodType;
		}

		//한정판
		else
		{
			itemId = data.ItemId;
			itemValue = data.ItemValue;
			buyMethodType = Type_BuyMethodType.BUYINVENADD;
		}

		DBC_ItemData itemData = DBC_ItemData.GetData(itemId);
		if (itemData == null)
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		// Floor and ceiling skins always go to the inventory, whatever buy method the shop row
		// sets.
		if (itemData.PlaceSkinType == Type_ItemPlaceSkinType.FLOORSKIN || itemData.PlaceSkinType == Type_ItemPlaceSkinType.CEILINGSKIN)
			buyMethodType = Type_BuyMethodType.BUYINVENADD;

		int priceValue = 0;
		int itemRate = itemData.SaleRate;
		Ref_PriceType priceType;

		//기존 값으로 세팅
		if (itemData.FarmType == Type_FarmType.NONE || itemData.FarmType == Type_FarmType.ONETOMULTITYPE)
		{
			priceValue = itemData.BuyPriceValue * itemValue;
			priceType = itemData.BuyPriceType;
		}

		//농사 가구라면
		else
		{
			DBC_FarmData farmData = DBC_FarmData.GetData(itemData.FarmId);
			if (farmData == null)
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

			priceValue = farmData.BuyPriceValue * itemValue;
			priceType = farmData.BuyPriceType;
		}
		// SaleRate is a percentage discount and the result is rounded up. 300 at 15 percent costs
		// 300 - 45 = 255, and 99 at 10 percent gives 89.1, which is charged as 90.
		float subValue = priceValue * (itemRate * 0.01f);
		float resultValue = priceValue - subValue;
		int buyValue = (int)Math.Ceiling(resultValue);

		if (!RsNetFunction.Payment(dbUser, priceType, buyValue))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		if (!sendData.PriceDict.ContainsKey(priceType))
		{
			sendData.PriceDict.Add(priceType, buyValue);
		}

		else
		{
			sendData.PriceDict[priceType] += buyValue;
		}


		// Placing directly builds a new field object at the requested tile and flip with a fresh
		// key. It takes the parent's key only when that parent exists in this field; otherwise the
		// parent key is 0.
		if (buyMethodType == Type_BuyMethodType.BUYFIELDADD)		//바로 비치하기 선택 시
		{
			//필드에 비치는 경우
			RsDBField dbField = null;
			if (!dbUser.Home.GetFieldByFieldID(data.Field_ID, out dbField))
				return new RsCmdResult(Ref_CmdResult.DB_FIELD_FIND_FALED);

			dbField.ModifiedInfo = sendData.FieldModifiedInfo;

			RsDBFieldObject dbFieldObject = new RsDBFieldObject();
			dbFieldObject.Item_ID = itemId;			//버퍼에 담겨오는 아이템의 아이디
			dbFieldObject.Field_ID = dbField.Field_ID;
			dbFieldObject.baseTileCoord_X = data.baseTileCoord_X;
			dbFieldObject.baseTileCoord_Y = data.baseTileCoord_Y;
			dbFieldObject.isFlip = data.IsFlip;
			dbFieldObject.FieldObject_UniqueKey = RsKeyGenerator.Instance.NewKey(data.userId, "RsDBField.AddFieldObject");
			
			
			RsDBFieldObject parentObject = null;
			if (dbField.GetFieldObject(data.ParentUniqueKey, out parentObject))
			{
				dbFieldObject.Parent_UniqueKey = parentObject.FieldObject_UniqueKey;
			}
			else
			{
				dbFieldObject.Parent_UniqueKey = 0;
			}

			dbField.AddFieldObject(dbFieldObject, dbUser);

			sendData.Field_ID = data.Field_ID;
			sendData.ShopGoodsId = data.ShopGoodsId;

			dbUser.Quest.CheckQuest(itemId, itemValue,
					out sendData.ChangeQuestDict,
					dbUser,
					Ref_StepType.PUT_ITEM
				);

			dbUser.Achievement.CheckAchievement(itemId, itemValue,
				ref sendData.ChangeAchievementDict,
				dbUser,
				Ref_StepType.PUT_ITEM
				);
		}

		else if (buyMethodType == Type_BuyMethodType.BUYINVENADD)	//인벤토리 추가요청
		{
			dbUser.Inventory.AddItemToInventory(dbUser.Profile.UserID, "GoodsBuy", itemId, itemValue, false, ref dbUser, sendData.LevelUpInfo);

			// Inventory purchases set FieldModifiedInfo to null, so the response carries no field
			// changes.
			sendData.FieldModifiedInfo = null;
		}

		else if (buyMethodType == Type_BuyMethodType.BUYUSERADD)		//구입시 사용자의 재화를 ++
		{
			// Currency packs add each currency value from the item data to the profile instead of
			// giving an item.
			dbUser.Profile.AddGold(itemData.GetGoldValue);
			dbUser.Profile.AddCash(itemData.GetPayCashValue);
			dbUser.Profile.AddCashfree(itemData.GetFreeCashValue);
			dbUser.Profile.AddHeart(itemData.GetHeartValue);
		}

		// NPC-shop purchases must name a shop goods id, and the shop line-up is updated through
		// ChangeShopGoodsbyBuying. A null result fails the call after the payment above.
		if(data.BuyPlaceType == Goods_BuyPlaceType.NpcShop_Edit || data.BuyPlaceType == Goods_BuyPlaceType.NpcShop_Inven)
		{
			if (data.ShopGoodsId == 0)
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

			//상점 편성 변경 체크
			sendData.ChangeShopGoodsItem = dbUser.ShopNpc.ChangeShopGoodsbyBuying(dbUser, data.ShopGoodsId);
			if (sendData.ChangeShopGoodsItem == null)
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);
			sendData.ShopGoodsId = data.ShopGoodsId;
		}

		dbUser.UpdateUserInfo(eRsDBUpdate.DecoPoint);
		sendData.Profile = dbUser.Profile;
		sendData.ItemName = itemData.Name;

		sendData.BuyPlaceType = data.BuyPlaceType;

		// NPC-shop purchases also count toward BUY_NPC_ITEM; other purchases count only toward
		// BUY_ITEM.
		if (data.BuyPlaceType == Goods_BuyPlaceType.NpcShop_Edit || data.BuyPlaceType == Goods_BuyPlaceType.NpcShop_Inven)
		{
			dbUser.Quest.CheckQuest(itemId, itemValue,
					out sendData.ChangeQuestDict,
					dbUser,
					Ref_StepType.BUY_ITEM
					, Ref_StepType.BUY_NPC_ITEM
				);

			dbUser.Achievement.CheckAchievement(itemId, itemValue,
				ref sendData.ChangeAchievementDict,
				dbUser,
				Ref_StepType.BUY_ITEM
					, Ref_StepType.BUY_NPC_ITEM
				);
		}
		else
		{
			dbUser.Quest.CheckQuest(itemId, itemValue,
					out sendData.ChangeQuestDict,
					dbUser,
					Ref_StepType.BUY_ITEM
				);

			dbUser.Achievement.CheckAchievement(itemId, itemValue,
				ref sendData.ChangeAchievementDict,
				dbUser,
				Ref_StepType.BUY_ITEM
				);
		}

		RsNetFunction.SaveUserInfo(dbUser);

		return new RsCmdResult(sendData);
	}

	public static RsCmdResult SetAllGoodsBuy(REQ_SETGOODS_BUY data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_SETGOODS_BUY sendData = new RES_SETGOODS_BUY();

		dbUser.Inventory.ModifiedInfo = sendData.InventoryModifiedInfo;
		// The set's items come from RsNetGameData keyed by set id and are added before the set's
		// price is looked up and charged.
		SortedDictionary<int, DBC_ShopSetItem> dbcShopSetItemDic = RsNetGameData.Get.GetShopSetItemBySetId(data.ShopSetId);

		if (dbcShopSetItemDic == null)
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		foreach (var setItem in dbcShopSetItemDic)
		{
			dbUser.Inventory.AddItemToInventory(dbUser.Profile.UserID, "GoodsBuy", setItem.Value.ItemId, setItem.Value.ItemValue, false, ref dbUser, sendData.LevelUpInfo);
		}

		DBC_ShopSetInfo dbcShopSetInfo = DBC_ShopSetInfo.GetData(data.ShopSetId);
		if (dbcShopSetInfo == null)
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		// The set price uses the same rule as single goods: the SaleRate percentage off, rounded
		// up with Math.Ceiling.
		float subValue = dbcShopSetInfo.BuyPriceValue * (dbcShopSetInfo.SaleRate * 0.01f);
		float resultValue = dbcShopSetInfo.BuyPriceValue - subValue;
		int totalBuyValue = (int)Math.Ceiling(resultValue);

		//재화 차감
		if (!RsNetFunction.Payment(dbUser, dbcShopSetInfo.BuyPriceType, totalBuyValue))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		if (!sendData.PriceDict.ContainsKey(dbcShopSetInfo.BuyPriceType))
			sendData.PriceDict.Add(dbcShopSetInfo.BuyPriceType, totalBuyValue);
		else
			sendData.PriceDict[dbcShopSetInfo.BuyPriceType] += totalBuyValue;

		sendData.ItemName = dbcShopSetInfo.Name;

		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);
	}

	//상점 오는 아이템들 받아오기
	public static RsCmdResult GetShopNpcGoods(REQ_GOODS_NPCSHOP data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_GOODS_NPCSHOP sendData = new RES_GOODS_NPCSHOP();

		//강제 갱신을 하는 경우
		if (data.IsForceUpdate)			
		{
			//강제 갱신의 경우 - 유저에게 재화를 요구
			//하는 데 필요한 재화가 부족해도 -> 갱신 못 함.
			if (!RsNetFunction.Payment(dbUser, Ref_PriceType.CASH, RsServerConstants.Get.SHOPNPC_GOODSLIST_IMMEDIATELY_UPDATE_PRICE))
				return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

			sendData.PriceType =  Ref_PriceType.CASH;
			sendData.PriceValue = RsServerConstants.Get.SHOPNPC_GOODSLIST_IMMEDIATELY_UPDATE_PRICE;

			//강제 갱신을 하려는 경우 - 즉각 정보 갱신을 해줌
			if (dbUser.ShopNpc != null)
			{
				dbUser.ShopNpc.SetShopNpcGoodsList(dbUser, true);
			}
		}

		//강제 갱신을 하지 않는 경우
		else
		{
			if (dbUser.ShopNpc != null)
			{
				dbUser.ShopNpc.CheckShopNpcGoodsList(dbUser);
			}
		}

		sendData.dbShopNpc = dbUser.ShopNpc;

		RsNetFunction.SaveUserInfo(dbUser);

		return new RsCmdResult(sendData);
	}

	//상점 오는 아이템들 유효기간 연장
	public static RsCmdResult GoodsPassStockEndTime(REQ_GOODS_PASS_STOCKTIME data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		DBC_ShopGoods dbcShopGoods = DBC_ShopGoods.GetData(data.ShopGoodsId);
		if (dbcShopGoods == null)
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RES_GOODS_PASS_STOCKTIME sendData = new RES_GOODS_PASS_STOCKTIME();

		//자산 - 패스 비용
		if (!RsNetFunction.Payment(dbUser, (Ref_PriceType)dbcShopGoods.PassPriceType, dbcShopGoods.PassPriceValue))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		sendData.PriceType = (Ref_PriceType)dbcShopGoods.PassPriceType;
		sendData.PriceValue = dbcShopGoods.PassPriceValue;

		//DB에 데이터 저장하러 가야함.
		if (!dbUser.ShopNpc.SetGoodsPassStockTime(data.ShopGoodsId))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		sendData.ShopGoodsId = data.ShopGoodsId;

		RsNetFunction.SaveUserInfo(dbUser);
		return new RsCmdResult(sendData);
	}

	//-----------------------------------------------------------------------
	public static RsCmdResult GetSetGoods(Req_GetSetGoods data)
	{
		// Works without looking up a user and saves nothing. It sends visible set infos and every
		// set item row, including items of sets that are hidden.
		Res_GetSetGoods sendData = new Res_GetSetGoods();
		sendData.shopSetInfos = new List<UserShopSetInfo>();
		sendData.shopSetItems = new List<UserShopSetItem>();

		List<DBC_ShopSetInfo> infos = DBC_ShopSetInfo.GetAll();
		List<DBC_ShopSetItem> items = DBC_ShopSetItem.GetAll();

		foreach (var iter in infos)
		{
			if(iter.IsShow == true)
			{
				UserShopSetInfo info = new UserShopSetInfo();

				info.shopSetId = iter.ShopSetId;
				info.bannerResName = iter.BannerResName;
				info.iconResName = iter.IconResName;
				info.previewResName = iter.PreviewResName;

				info.name_Kor = iter.Name_Kor;
				info.name_Eng = iter.Name_Eng;
				info.name_Jpn = iter.Name_Jpn;
				info.desc_Kor = iter.Desc_Kor;
				info.desc_Eng = iter.Desc_Eng;
				info.desc_Jpn = iter.Desc_Jpn;

				info.buyPriceType = (int)iter.BuyPriceType;
				info.buyPriceValue = iter.BuyPriceValue;
				info.saleRate = iter.SaleRate;

				info.iconTag = (int)iter.IconTag;

				info.kor = iter.IsKor;
				info.eng = iter.IsEng;
				info.jpn = iter.IsJpn;

				info.show = iter.IsShow;
				DateTime date;
				// Start and end dates are parsed with DateTime.TryParse and sent as Unix
				// timestamps; a date that does not parse leaves the field unset.
				if (DateTime.TryParse(iter.StartDate, out date)) info.startDate = RsUtil.DateTimeToUnixTimeStamp(date);
				if (DateTime.TryParse(iter.EndDate, out date)) info.endDate = RsUtil.DateTimeToUnixTimeStamp(date);

				sendData.shopSetInfos.Add(info);
			}
		}

		foreach (var iter in items)
		{
			UserShopSetItem item = new UserShopSetItem();
			item.shopSetId = iter.ShopSetId;
			item.itemId = iter.ItemId;
			item.itemValue = iter.ItemValue;
			sendData.shopSetItems.Add(item);
		}


		return new RsCmdResult(sendData);
	}


	///////////////////////////////////////////////////////////
	//타임라인
	///////////////////////////////////////////////////////////
	public static RsCmdResult TimeLineGetArticleIds(REQ_TIMELINE_GET_ARTICLE_IDS data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		// The shared timeline is loaded on each call and read with the caller-supplied reader id,
		// offset and limit; it is not saved.
		RsDBTimeline timeline = RsGlobalLocalDBMgr.Get.LoadTimeline();
		return new RsCmdResult(new RES_TIMELINE_GET_ARTICLE_IDS() { articleIds = timeline.GetArticleIds(data.readerId, data.offset, data.limit) });
	}
	///////////////////////////////////////////////////////////
	public static RsCmdResult TimeLineGetArticles(REQ_TIMELINE_GET_ARTICLES data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RsDBTimeline timeline = RsGlobalLocalDBMgr.Get.LoadTimeline();
		// Articles are read for the given reader and article ids, again without saving.
		return new RsCmdResult(new RES_TIMELINE_GET_ARTICLES() { GFarticleIds = timeline.GetArticles(data.readerId, data.articleIds) });
	}

	///////////////////////////////////////////////////////////
	public static RsCmdResult TimeLineWriteArticle(REQ_TIMELINE_WRITE_ARTICLE data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RsDBTimeline dbTimeline = RsGlobalLocalDBMgr.Get.LoadTimeline();
		// The new article is built from the client's data and added to the shared timeline, which
		// is saved back right away; the response reports the article's type.
		RsDBGameFeedArticle dbGameFeed = new RsDBGameFeedArticle(data.GFWriteArticle);
		dbTimeline.AddArticle(dbGameFeed);

		RES_TIMELINE_WRITE_ARTICLE sendData = new RES_TIMELINE_WRITE_ARTICLE();

		sendData.GameFeedType = dbGameFeed.type;

		RsGlobalLocalDBMgr.Get.SaveTimeline(dbTimeline);

		return new RsCmdResult(sendData);
	}

	//---------------------------------------------------------------------
	public static RsCmdResult TimeLinePreferArticle(REQ_TIMELINE_PREFER_ARTICLE data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RsDBTimeline dbTimeline = RsGlobalLocalDBMgr.Get.LoadTimeline();

		// addOrSubtract tells the timeline whether the reader's preference is added or removed
		// before the timeline is saved.
		dbTimeline.SetPreferArticle(data.articleId, data.readerId, data.addOrSubtract);

		RES_TIMELINE_PREFER_ARTICLE sendData = new RES_TIMELINE_PREFER_ARTICLE();

		RsGlobalLocalDBMgr.Get.SaveTimeline(dbTimeline);

		return new RsCmdResult(sendData);
	}

	///////////////////////////////////////////////////////////
	public static RsCmdResult TimeLineWriteComment(REQ_TIMELINE_COMMENT_WRITE data)
	{
		RsDBUser dbUser = null;
		if (!RsNetFunction.GetUserInfo(data.userId, ref dbUser, bServerOnly: true))
			return new RsCmdResult(Ref_CmdResult.DB_USER_FIND_FAILED);

		RsDBTimeline dbTimeline = RsGlobalLocalDBMgr.Get.LoadTimeline();
		// The comment is added to the shared timeline and saved right away; the response is empty.
		RsDBArticleComment newComment = new RsDBArticleComment(data.Comment);
		dbTimeline.AddComment(newComment);

		RES_TIMELINE_COMMENT_WRITE sendData = new RES_TIMELINE_COMMENT_WRITE();

		RsGlobalLocalDBMgr.Get.SaveTimeline(dbTimeline);

		return new RsCmdResult(sendData);
	}

	//-----------------------------------------------------------------
	public static RsCmdResult TimeLineGetComments(REQ_TIMELINE_GET_COMMENTS data)
	{
		// Reads the comments for one article without looking up any user and without saving.
		RsDBTimeline dbTimeline = RsGlobalLocalDBMgr.Get.LoadTimeline();

		return new RsCmdResult(new RES_TIMELINE_GET_COMMENTS() { Comments = dbTimeline.GetComments(data.articleId) });
	}
}
