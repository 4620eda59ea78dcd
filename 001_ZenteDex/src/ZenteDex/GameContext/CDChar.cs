/*
 * Holds one character's look: a body-type id and six part ids, each kept in an EZData Property
 * with an int wrapper, plus a map from equip slot to the item worn there. The SetByDB overloads
 * fill it from a DB character record, from a user profile with dressroom items, or from a
 * game-feed avatar. Each overload that gets past its null checks empties the slot map before
 * refilling it and finishes with CheckCharData. GetGameFeedAvatar packs the same data back into
 * avatar form. The ICharLook methods resolve colours, skin names and material kinds by preferring
 * the item in the matching slot and falling back to the defaults of the current part ids. The
 * equip methods keep at most one item per slot, and MakeRandomChar assembles a random look from
 * the data tables.
 */
namespace ZenteDex.GameContext
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Linq;
	using EZData;
	using Network;
	using GameData;
	using UnityEngine;
	using static Spine.Attachment;


	//-------------------------------------------------------------------------------------------------
	public class CDChar : Context, ICharLook
	{
		/// <summary>
		/// Backing Property for Char_ID. Each part id below follows the same pairing: a readonly
		/// Property object that is handed out whole, and an int wrapper that reads and writes
		/// through GetValue and SetValue. Char_ID also serves as the body-type id (GetCharPartID
		/// with BODYTYPE), and for an NPC it holds the NPC id.
		/// </summary>
		private readonly EZData.Property<int> _privateChar_IDProperty = new EZData.Property<int>();
		/// <summary>
		/// Returns the same Property object that the Char_ID setter writes into, so a holder of
		/// this reference sees later assignments.
		/// </summary>
		public Property<int> Char_IDProperty
		{
			get
			{
				return _privateChar_IDProperty;
			}
		}
		public int Char_ID
		{
			get
			{
				return Char_IDProperty.GetValue();
			}
			set
			{
				Char_IDProperty.SetValue(value);
			}
		}
		/// <summary>
		/// The eye colour part id is the fallback for GetDyeingColor(Eye) when no item sits in the
		/// Eye slot.
		/// </summary>
		private readonly EZData.Property<int> _privateEyeColorDataIDProperty = new EZData.Property<int>();
		public Property<int> EyeColorDataIDProperty
		{
			get
			{
				return _privateEyeColorDataIDProperty;
			}
		}
		public int EyeColorDataID
		{
			get
			{
				return EyeColorDataIDProperty.GetValue();
			}
			set
			{
				EyeColorDataIDProperty.SetValue(value);
			}
		}
		/// <summary>
		/// The hair skin part id is the fallback for GetSkinName(hair) when the Hair slot is empty.
		/// </summary>
		private readonly EZData.Property<int> _privateHairSkinDataIDProperty = new EZData.Property<int>();
		public Property<int> HairSkinDataIDProperty
		{
			get
			{
				return _privateHairSkinDataIDProperty;
			}
		}
		public int HairSkinDataID
		{
			get
			{
				return HairSkinDataIDProperty.GetValue();
			}
			set
			{
				HairSkinDataIDProperty.SetValue(value);
			}
		}
		/// <summary>
		/// The hair colour part id is the fallback for GetDyeingColor(Hair) when the Hair slot is
		/// empty.
		/// </summary>
		private readonly EZData.Property<int> _privateHairColorDataIdProperty = new EZData.Property<int>();
		public Property<int> HairColorDataIdProperty
		{
			get
			{
				return _privateHairColorDataIdProperty;
			}
		}
		public int HairColorDataID
		{
			get
			{
				return HairColorDataIdProperty.GetValue();
			}
			set
			{
				HairColorDataIdProperty.SetValue(value);
			}
		}
		/// <summary>
		/// The cloth skin part id supplies the clothes skin name, the CA and CB colours and their
		/// material kinds whenever the Clothes slot is empty.
		/// </summary>
		private readonly EZData.Property<int> _privateClothSkinDataIDProperty = new EZData.Property<int>();
		public Property<int> ClothSkinDataIDProperty
		{
			get
			{
				return _privateClothSkinDataIDProperty;
			}
		}
		public int ClothSkinDataID
		{
			get
			{
				return ClothSkinDataIDProperty.GetValue();
			}
			set
			{
				ClothSkinDataIDProperty.SetValue(value);
			}
		}
		/// <summary>
		/// The body colour part id is the only source for GetDyeingColor(Body). No equip slot
		/// overrides it.
		/// </summary>
		private readonly EZData.Property<int> _privateBodyColorDataIDProperty = new EZData.Property<int>();
		public Property<int> BodyColorDataIDProperty
		{
			get
			{
				return _privateBodyColorDataIDProperty;
			}
		}
		public int BodyColorDataID
		{
			get
			{
				return BodyColorDataIDProperty.GetValue();
			}
			set
			{
				BodyColorDataIDProperty.SetValue(value);
			}
		}
		/// <summary>
		/// The face skin part id is the only source for GetSkinName(face). No equip slot overrides
		/// it.
		/// </summary>
		private readonly EZData.Property<int> _privateFaceSkinDataIDProperty = new EZData.Property<int>();
		public Property<int> FaceSkinDataIDProperty
		{
			get
			{
				return _privateFaceSkinDataIDProperty;
			}
		}
		public int FaceSkinDataID
		{
			get
			{
				return FaceSkinDataIDProperty.GetValue();
			}
			set
			{
				FaceSkinDataIDProperty.SetValue(value);
			}
		}

		/// <summary>
		/// Every SetByDB overload sets this to Player once it gets past its null check, and
		/// SetByNpcPlayerID sets it to Npc. Until then it keeps the enum's zero value.
		/// GetDyeingColor, GetSkinName and GetColorKindType return fixed defaults unless it is
		/// Player.
		/// </summary>
		private eRsCharKind Char_Kind;
		/// <summary>
		/// This is the separator for SetByNpcPlayerID; for example "npc.12" splits into "npc" and
		/// "12".
		/// </summary>
		protected char[] splitChars = new char[] { '.' };
		/// <summary>
		/// Maps each slot to at most one item. Inserts go through Dictionary.Add, which throws on
		/// an occupied slot, so every path that adds either clears the map or removes the old
		/// occupant first.
		/// </summary>
		protected Dictionary<RsDBChar.eEquip, CDEquipItem> m_EquipItems = new Dictionary<RsDBChar.eEquip, CDEquipItem>();
		public Dictionary<RsDBChar.eEquip, CDEquipItem> EquipItems { get { return m_EquipItems; } }

		//-------------------------------------------------------------------------------------------------
		public CDChar() { }

		//-------------------------------------------------------------------------------------------------
		public virtual void Clear()
		{
			// Only the equipped items are dropped. The part ids and Char_Kind keep their values.
			m_EquipItems.Clear();
		}

		//-------------------------------------------------------------------------------------------------
		public void ClearEquip()
		{
			// Has the same effect as the base Clear. Because it is not virtual, an override of
			// Clear does not change what this does.
			m_EquipItems.Clear();
		}

		//-------------------------------------------------------------------------------------------------
		public void SetByDB(RsDBChar dbChar)
		{
			Char_Kind = eRsCharKind.Player;
			RsNetFunction.CopyTo(this, dbChar);

			// The slots are emptied before the rebuild from EquipItemDic, so no item from an
			// earlier load survives.
			EquipItems.Clear();

			// The non-generic enumerator yields object keys and values. Each key is cast straight
			// to an eEquip slot, so the DB map's keys are used as slot values unchanged.
			IDictionaryEnumerator dicIter = dbChar.EquipItemDic.GetEnumerator();
			while (dicIter.MoveNext())
			{
				RsDBEquipItem dbItem = dicIter.Value as RsDBEquipItem;

				CDEquipItem clientItem = new CDEquipItem();
				clientItem.SetByDB(dbItem);
				SetDyeingColor(clientItem);
				// Keys from one dictionary are distinct and the map was just cleared, so Add
				// cannot meet an occupied slot here.
				EquipItems.Add((RsDBChar.eEquip)dicIter.Key, clientItem);
			}

			// Runs after the ids and items are in place, so every lookup uses the values just
			// loaded.
			CheckCharData();
		}

		//-------------------------------------------------------------------------------------------------
		//dungeon room info
		public void SetByDB(UserProfile userProfile, Dictionary<long, UserDressroomItem> equipItemDic)
		{
			Char_Kind = eRsCharKind.Player;
			// Only the dictionary's values are passed on and its long keys are dropped. A null
			// dictionary becomes a null list, which the list overload treats as having no items.
			SetByDB(userProfile, equipItemDic != null ? equipItemDic.Values.ToList<UserDressroomItem>() : null);
		}

		//-------------------------------------------------------------------------------------------------
		public void SetByDB(UserProfile userProfile, List<UserDressroomItem> equipItems)
		{
			// With a null profile nothing is assigned: the ids, the slots and Char_Kind keep their
			// earlier values, and only CheckCharData runs.
			if (userProfile != null)
			{
				Char_Kind = eRsCharKind.Player;
				Char_ID = userProfile.characterId;
				EyeColorDataID = userProfile.eyeColorId;
				HairSkinDataID = userProfile.hairSkinId;
				HairColorDataID = userProfile.hairColorId;
				ClothSkinDataID = userProfile.clothSkinId;
				BodyColorDataID = userProfile.bodyColorId;
				FaceSkinDataID = userProfile.faceSkinId;

				// Every item in the list is added to the emptied map; the slot for each comes from
				// its item data, not from a key.
				EquipItems.Clear();

				if (equipItems != null)
				{
					foreach (UserDressroomItem dbItem in equipItems)
					{
						CDEquipItem clientItem = new CDEquipItem();
						clientItem.SetByDB(dbItem);
						SetDyeingColor(clientItem);

						//장착 타입 체크
						DBC_ItemData dbcItemData = clientItem.ItemData;
						// Only a cloth item whose skin type is HAIR, EYE or CLOTHES gets a slot.
						// For example, a CLOTHITEM with skin type EYE lands in Eye. Any other
						// item, or one whose data is missing, keeps Max and is logged instead of
						// added. GetItemEquipType is broader: it sends other skin types to
						// Clothes.
						RsDBChar.eEquip eEquipItmeType = RsDBChar.eEquip.Max;
						if (dbcItemData != null)
						{
							if (dbcItemData.ItemType == Ref_ItemType.CLOTHITEM)
							{
								if (dbcItemData.SkinType == Type_ItemCharSkinType.HAIR)
									eEquipItmeType = RsDBChar.eEquip.Hair;
								else if (dbcItemData.SkinType == Type_ItemCharSkinType.EYE)
									eEquipItmeType = RsDBChar.eEquip.Eye;
								else if (dbcItemData.SkinType == Type_ItemCharSkinType.CLOTHES)
									eEquipItmeType = RsDBChar.eEquip.Clothes;
							}
						}

						if(eEquipItmeType != RsDBChar.eEquip.Max)
							EquipItems.Add(eEquipItmeType, clientItem);
						else
							RsDebug.LogError(eRsDebug.ContextData, "CDChar.SetByDB(UserProfileVO) error equipParts = {0} !!!", eEquipItmeType);
					}
				}
			}

			//DB상에 Data가 없을 경우 기본 Data로 변환 시킴
			CheckCharData();
		}

		//-------------------------------------------------------------------------------------------------
		public void SetByDB(GameFeed_Avatar AvatarInfo)
		{
			// A null avatar returns before anything changes, and CheckCharData does not run.
			if (AvatarInfo == null)
				return;

			Char_Kind = eRsCharKind.Player;
			// These short fields pair with the ids in the same way GetGameFeedAvatar writes them,
			// so an avatar built there and read back here restores the same seven ids.
			Char_ID = AvatarInfo.CI;
			EyeColorDataID = AvatarInfo.EC;
			HairSkinDataID = AvatarInfo.HS;
			HairColorDataID = AvatarInfo.HC;
			ClothSkinDataID = AvatarInfo.CS;
			BodyColorDataID = AvatarInfo.BC;
			FaceSkinDataID = AvatarInfo.FS;

			EquipItems.Clear();

			IDictionaryEnumerator dicIter = AvatarInfo.Equips.GetEnumerator();
			while (dicIter.MoveNext())
			{
				RsDBChar.eEquip eEquipParts = (RsDBChar.eEquip)dicIter.Key;
				GameFeed_Equip GF_Equip = dicIter.Value as GameFeed_Equip;

				CDEquipItem clientItem = new CDEquipItem();
				// Only the item id and the two colour ids travel in the feed. AddEquip then calls
				// the item's parameterless SetByDB before storing it.
				clientItem.SetByDB(GF_Equip.ID, GF_Equip.CA, GF_Equip.CB);
				AddEquip(eEquipParts, clientItem);
			}

			CheckCharData();
		}

		//-------------------------------------------------------------------------------------------------
		//DB데이터 예외 처리과정에서 DataLoad과정이 호출되지 않게 하기위해 별도로 로드함
		private void CheckCharData()
		{
			//DataLoad return값이 Null값이면 DataLoad호출 자체를 방지함.
			DBC_CharData.GetData(Char_ID, true);
			// The results are discarded. Each of the seven ids is passed through GetData with the
			// same second argument that the getters below use.
			DBC_CharPartData.GetData(EyeColorDataID, true);
			DBC_CharPartData.GetData(HairSkinDataID, true);
			DBC_CharPartData.GetData(HairColorDataID, true);
			DBC_CharPartData.GetData(ClothSkinDataID, true);
			DBC_CharPartData.GetData(BodyColorDataID, true);
			DBC_CharPartData.GetData(FaceSkinDataID, true);
		}

		#region Implements ICharLook
		//-------------------------------------------------------------------------------------------------
		public void SetByNpcPlayerID(string npcPlayerID)
		{
			// Expects "npc.<number>": "npc.1203" splits into {"npc", "1203"} and gives 1203. Empty
			// pieces are removed, so "npc..7" still gives 7, and pieces after the second are
			// ignored. A null argument throws at Split.
			bool isSuccess = false;
			int npcID = 0;

			string[] strIDs = npcPlayerID.Split(splitChars, StringSplitOptions.RemoveEmptyEntries);
			if (strIDs.Length >= 2 &&
				strIDs[0] == "npc")
			{
				try {
					// Convert.ToInt32 throws on text such as "abc" or on a value outside int's
					// range. The exception is caught and logged, and isSuccess stays false, which
					// leads to the fallback below.
					npcID = System.Convert.ToInt32(strIDs[1]);
					isSuccess = true;
				}
				catch (System.Exception e)
				{
					RsDebug.LogError(eRsDebug.Network, "CDChar.SetByNpcPlayerID(VisitToOtherHomeRes) " +
						"[ npcID parsing failed. npcPlayerID = {0}, ex = {1} ]", npcPlayerID, e);
				}
			}

			if (!isSuccess)
			{
				// When the prefix differs, fewer than two pieces remain, or parsing failed, the
				// first NpcData entry is used. If that table is empty, npcID stays 0.
				List<DBC_NpcData> npcList = DBC_NpcData.GetAll();
				if (npcList.Count > 0)
					npcID = npcList[0].NpcId;
			}

			// Every path ends here, so the kind becomes Npc even on the fallback. The part ids and
			// slots are left as they were.
			Char_Kind = eRsCharKind.Npc;
			Char_ID = npcID;
		}

		//-------------------------------------------------------------------------------------------------
		public eRsCharKind GetCharKind()
		{
			return Char_Kind;
		}

		//-------------------------------------------------------------------------------------------------
		public int GetCharID()
		{
			return Char_ID;
		}

		//-------------------------------------------------------------------------------------------------
		public long GetCharUniqueKey()
		{
			return 0;
		}

		//-------------------------------------------------------------------------------------------------
		public Color GetDyeingColor(eDyeingType dyeing)
		{
			// Every eye, hair and cloth case prefers the item in its slot: the item's own colour
			// id if non-zero, otherwise the default colour from its item data. Without an item,
			// the colour comes from the default stored on the current part id, and white is
			// returned if that lookup fails.
			if (Char_Kind != eRsCharKind.Player)
				return Color.white;

			switch (dyeing)
			{
				case eDyeingType.Eye:
				{
					CDEquipItem clientItem;
					if (EquipItems.TryGetValue(RsDBChar.eEquip.Eye, out clientItem))
					{
						// A zero colour id on the item counts as not dyed, so the item data's
						// SkinColorAId decides the colour instead. MakeRandomEquip can produce
						// that zero through GetRandomColorID.
						if (clientItem.SkinColorIdA != 0)
							return RsUtil.GetColorById(clientItem.SkinColorIdA);
						else
							return RsUtil.GetColorById(clientItem.ItemData.SkinColorAId);
					}

					//equipItems == 아무것도 입고 있지 않음
					DBC_CharPartData eyeColorData = DBC_CharPartData.GetData(EyeColorDataID, true);
					if (eyeColorData != null)
					{
						DBC_ColorListData eyeColor = DBC_ColorListData.GetData(eyeColorData.DefaultEyeColorId, true);
						if (eyeColor != null)
							return new Color(eyeColor.ColorR / 255f, eyeColor.ColorG / 255f, eyeColor.ColorB / 255f, eyeColor.ColorA / 255f);
					}

					return Color.white;
				}
				case eDyeingType.Hair:
				{
					CDEquipItem clientItem;
					if (EquipItems.TryGetValue(RsDBChar.eEquip.Hair, out clientItem))
					{
						if (clientItem.SkinColorIdA != 0)
							return RsUtil.GetColorById(clientItem.SkinColorIdA);
						else
							return RsUtil.GetColorById(clientItem.ItemData.SkinColorAId);
					}

					//equipItems == 아무것도 입고 있지 않음
					DBC_CharPartData hairColorData = DBC_CharPartData.GetData(HairColorDataID, true);
					if (hairColorData != null)
					{
						DBC_ColorListData eyeColor = DBC_ColorListData.GetData(hairColorData.DefaultHairColorId, true);
						if (eyeColor != null)
							return new Color(eyeColor.ColorR / 255f, eyeColor.ColorG / 255f, eyeColor.ColorB / 255f, eyeColor.ColorA / 255f);
					}

					return Color.white;
				}
				case eDyeingType.Body:
				{
					// Body ignores the equip slots and reads only from the body colour part.
					DBC_CharPartData bodyColorData = DBC_CharPartData.GetData(BodyColorDataID, true);
					if (bodyColorData != null)
					{
						DBC_ColorListData bodyColor = DBC_ColorListData.GetData(bodyColorData.DefaultBodyColorId, true);
						if (bodyColor != null)
							return new Color(bodyColor.ColorR / 255f, bodyColor.ColorG / 255f, bodyColor.ColorB / 255f, bodyColor.ColorA / 255f);
					}

					return Color.white;
				}
				case eDyeingType.CA:
				{
					CDEquipItem clientItem;
					if (EquipItems.TryGetValue(RsDBChar.eEquip.Clothes, out clientItem))
					{
						if (clientItem.SkinColorIdA != 0)
							return RsUtil.GetColorById(clientItem.SkinColorIdA);
						else
							return RsUtil.GetColorById(clientItem.ItemData.SkinColorAId);
					}

					//equipItems == 아무것도 입고 있지 않음
					DBC_CharPartData clothSkinData = DBC_CharPartData.GetData(ClothSkinDataID, true);
					// Unlike the eye, hair and body cases, the cloth default is a colour id
					// resolved through RsUtil.GetColorById rather than channels read from the
					// colour list.
					if (clothSkinData != null)
						return RsUtil.GetColorById(clothSkinData.DefaultClothSkinColorAId);

					return Color.white;
				}
				case eDyeingType.CB:
				{
					CDEquipItem equipItem;
					if (EquipItems.TryGetValue(RsDBChar.eEquip.Clothes, out equipItem))
					{
						// CB is the Clothes item's second colour: SkinColorIdB if non-zero,
						// otherwise the item data's SkinColorBId.
						if (equipItem.SkinColorIdB != 0)
							return RsUtil.GetColorById(equipItem.SkinColorIdB);
						else
							return RsUtil.GetColorById(equipItem.ItemData.SkinColorBId);
					}

					//equipItems == 아무것도 입고 있지 않음
					DBC_CharPartData clothSkinData = DBC_CharPartData.GetData(ClothSkinDataID, true);
					if (clothSkinData != null)
						return RsUtil.GetColorById(clothSkinData.DefaultClothSkinColorBId);

					return Color.white;
				}
				default:
					RsDebug.LogError(eRsDebug.ContextData, "CDChar.GetDyeingColor is unknownType = {0}", dyeing);
					break;
			}

			// Reached only from the default branch, after the unknown type has been logged.
			return Color.white;
		}

		//-------------------------------------------------------------------------------------------------
		public string GetSkinName(SkeletonRenderer.eParts parts)
		{
			// A non-player character always gets an empty name. For hair and clothes, the item's
			// SkinName wins over the part default. Face comes only from the face skin part.
			if (Char_Kind != eRsCharKind.Player)
				return string.Empty;

			switch (parts)
			{
				case SkeletonRenderer.eParts.hair:
				{
					CDEquipItem equipItem;
					if (EquipItems.TryGetValue(RsDBChar.eEquip.Hair, out equipItem))
						return equipItem.SkinName;

					//equipItems == 아무것도 입고 있지 않음
					DBC_CharPartData hairSkinData = DBC_CharPartData.GetData(HairSkinDataID, true);
					if(hairSkinData != null)
						return hairSkinData.DefaultHairSkin;

					return string.Empty;
				}
				case SkeletonRenderer.eParts.face:
				{
					DBC_CharPartData faceSkinData = DBC_CharPartData.GetData(FaceSkinDataID, true);
					if(faceSkinData != null)
						return faceSkinData.DefaultFaceSkin;

					return string.Empty;
				}
				case SkeletonRenderer.eParts.clothes:
				{
					CDEquipItem equipItem;
					if (EquipItems.TryGetValue(RsDBChar.eEquip.Clothes, out equipItem))
						return equipItem.SkinName;

					//equipItems == 아무것도 입고 있지 않음
					DBC_CharPartData clothSkinData = DBC_CharPartData.GetData(ClothSkinDataID, true);
					if (clothSkinData != null)
						return clothSkinData.DefaultClothSkin;

					return string.Empty;
				}
				default:
					RsDebug.LogError(eRsDebug.ContextData, "CDChar.GetSkinName is unknownType = {0}", parts);
					break;
			}
			// Only the unknown-part branch arrives here, so callers can receive null as well as an
			// empty string.
			return null;
		}

		//-------------------------------------------------------------------------------------------------
		public Type_ColorKindType GetColorKindType(eDyeingType dyeing)
		{
			// Eye, hair and body return fixed kinds whatever is worn. Only CA and CB depend on the
			// Clothes slot, then on the cloth skin part, and finally default to CLOTH.
			if (Char_Kind != eRsCharKind.Player)
				return Type_ColorKindType.LEATHER;

			switch (dyeing)
			{
				case eDyeingType.Eye:
					return Type_ColorKindType.EYE;
				case eDyeingType.Hair:
					return Type_ColorKindType.HAIR;
				case eDyeingType.Body:
					return Type_ColorKindType.BODY;
				case eDyeingType.CA:
				{
					CDEquipItem equipItem;
					if (EquipItems.TryGetValue(RsDBChar.eEquip.Clothes, out equipItem))
					{
						// The item data is fetched again by Item_ID here, while GetDyeingColor
						// uses the item's ItemData property.
						DBC_ItemData itemData = DBC_ItemData.GetData(equipItem.Item_ID, true);
						return itemData.SkinColorAMeterialType;
					}

					//equipItems == 아무것도 입고 있지 않음
					DBC_CharPartData clothSkinData = DBC_CharPartData.GetData(ClothSkinDataID, true);
					if (clothSkinData != null)
						return clothSkinData.DefaultClothSkinColorAMeterialType;

					return Type_ColorKindType.CLOTH;
				}
				case eDyeingType.CB:
				{
					CDEquipItem equipItem;
					if (EquipItems.TryGetValue(RsDBChar.eEquip.Clothes, out equipItem))
					{
						DBC_ItemData itemData = DBC_ItemData.GetData(equipItem.Item_ID, true);
						return itemData.SkinColorBMeterialType;
					}

					//equipItems == 아무것도 입고 있지 않음
					DBC_CharPartData clothSkinData = DBC_CharPartData.GetData(ClothSkinDataID, true);
					if (clothSkinData != null)
						return clothSkinData.DefaultClothSkinColorBMeterialType;

					return Type_ColorKindType.CLOTH;
				}
				default:
					RsDebug.LogError(eRsDebug.ContextData, "CDChar.GetColorKindType is unknownType = {0}", dyeing);
					break;
			}

			return Type_ColorKindType.LEATHER;
		}

		//-------------------------------------------------------------------------------------------------
		public bool UseDyeingColor()
		{
			//염색 색을 사용 여부
			return true;
		}

		//-------------------------------------------------------------------------------------------------
		public bool UsePartsSkin()
		{
			//파츠 스킨 사용 여부
			return true;
		}
		#endregion

		//-------------------------------------------------------------------------------------------------
		public void SetDyeingColor(CDEquipItem EquipItem)
		{
		}

		//-------------------------------------------------------------------------------------------------
		//아이템을 착용
		public void AddEquip(RsDBChar.eEquip equip, CDEquipItem item)
		{
			// The item's parameterless SetByDB runs before it is stored. Add throws if the slot is
			// already occupied.
			item.SetByDB();
			m_EquipItems.Add(equip, item);
		}

		//-------------------------------------------------------------------------------------------------
		//아이템을 탈착
		public bool RemoveEquipByUniqueKey(long uniqueKey)
		{
			// Max stands for "not found". The loop does not stop at a match, so if several slots
			// held the same unique key, the last one enumerated would be the only one removed.
			// Returns true only when a slot was removed.
			RsDBChar.eEquip bodyType = RsDBChar.eEquip.Max;
			IDictionaryEnumerator dicIter = m_EquipItems.GetEnumerator();
			while (dicIter.MoveNext())
			{
				CDEquipItem equipItem = dicIter.Value as CDEquipItem;
				if (equipItem != null && equipItem.Item_UniqueKey == uniqueKey)
				{
					bodyType = (RsDBChar.eEquip)dicIter.Key;
				}
			}

			if (bodyType != RsDBChar.eEquip.Max)
				return m_EquipItems.Remove(bodyType);

			return false;
		}

		//-------------------------------------------------------------------------------------------------
		//착용 할 수 있는지 여부
		public bool IsReqBodyType(CDInventoryUniqItem item)
		{
			// The item's data must be non-null because it is dereferenced. Each required body type
			// is compared with Char_ID: Char_ID 5 and an array holding value 5 gives true, while
			// an empty array gives false.
			DBC_ItemData dbcItemData = item.ItemData;

			foreach (Ref_CharData charData in dbcItemData.ReqBodyTypeArray)
			{
				if (charData == (Ref_CharData)Char_ID)
					return true;
			}

			return false;
		}

		//-------------------------------------------------------------------------------------------------
		//아이템을 착용함.
		public CDEquipItem ItemEquip(CDInventoryUniqItem UniqueItem)
		{
			if (UniqueItem == null)
				return null;

			// GetItemEquipType returns Max only when the item data is null, so that is the only
			// case where nothing is equipped.
			RsDBChar.eEquip equip = GetItemEquipType(UniqueItem.ItemData);
            if (equip == RsDBChar.eEquip.Max) {
                return null;
            }
            // The current occupant is taken out first because AddEquip uses Dictionary.Add and
            // would throw on an occupied slot.
            CDEquipItem removedItem = null;
            if (EquipItems.TryGetValue(equip, out removedItem)) {
                EquipItems.Remove(equip);
            }

			//착용
			CDEquipItem clientItem = new CDEquipItem();
			// A fresh CDEquipItem is filled from the inventory item before it is stored. The
			// caller gets back the new slot item, not the inventory object.
			RsNetFunction.CopyTo(clientItem, UniqueItem);
			AddEquip(equip, clientItem);

			return clientItem;
		}

		//-------------------------------------------------------------------------------------------------
		public static RsDBChar.eEquip GetItemEquipType(DBC_ItemData dbcItemData)
		{
			// Null data gives Max. HAIR, EYE and CLOTHES map to their own slots, and every other
			// skin type also maps to Clothes. The item type is not checked here.
			if (dbcItemData == null)
				return RsDBChar.eEquip.Max;

			switch (dbcItemData.SkinType)
			{
				case Type_ItemCharSkinType.HAIR:
					return RsDBChar.eEquip.Hair;
				case Type_ItemCharSkinType.EYE:
					return RsDBChar.eEquip.Eye;
				case Type_ItemCharSkinType.CLOTHES:
					return RsDBChar.eEquip.Clothes;
				default:
					break;
			}

			return RsDBChar.eEquip.Clothes;
		}

		//-------------------------------------------------------------------------------------------------
		//장착중인 Item을 가져옴
		public CDEquipItem GetEquipItem(CDInventoryUniqItem UniqueItem)
		{
			CDEquipItem equipItem = null;
			// Returns whatever occupies the slot this item would use, which may be a different
			// item. IsEquipItem adds the unique-key check.
			if (EquipItems.TryGetValue(GetItemEquipType(UniqueItem.ItemData), out equipItem))
				return equipItem;

			return null;
		}

		//-------------------------------------------------------------------------------------------------
		//Item이 착용중인지 여부
		public bool IsEquipItem(CDInventoryUniqItem UniqueItem)
		{
			CDEquipItem equipItem = null;
			// True only when the item in this item's slot carries the same unique key, meaning
			// this exact inventory item is worn.
			if (EquipItems.TryGetValue(GetItemEquipType(UniqueItem.ItemData), out equipItem) &&
				UniqueItem.Item_UniqueKey == equipItem.Item_UniqueKey)
				return true;

			return false;
		}

		//-------------------------------------------------------------------------------------------------
		//쓰고 있는 파츠 또는 계열 파츠 값 반환
		public int GetCharPartID(Type_CharPartType partType)
		{
			// BODYTYPE returns Char_ID. A part type not listed returns 0.
			switch (partType)
			{
				case Type_CharPartType.EYECOLOR:
					return EyeColorDataID;
				case Type_CharPartType.HAIRSKIN:
					return HairSkinDataID;
				case Type_CharPartType.HAIRCOLOR:
					return HairColorDataID;
				case Type_CharPartType.CLOTHESSKIN:
					return ClothSkinDataID;
				case Type_CharPartType.BODYCOLOR:
					return BodyColorDataID;
				case Type_CharPartType.FACESKIN:
					return FaceSkinDataID;
				case Type_CharPartType.BODYTYPE:
					return Char_ID;
			}

			return 0;
		}

		//-------------------------------------------------------------------------------------------------
		//파츠 또는 계열 파츠 설정
		public void SetCharPartID(Type_CharPartType partType, int partID)
		{
			// This mirrors GetCharPartID. A part type not listed is ignored and nothing changes.
			switch (partType)
			{
				case Type_CharPartType.EYECOLOR:
					EyeColorDataID = partID;
					break;
				case Type_CharPartType.HAIRSKIN:
					HairSkinDataID = partID;
					break;
				case Type_CharPartType.HAIRCOLOR:
					HairColorDataID = partID;
					break;
				case Type_CharPartType.CLOTHESSKIN:
					ClothSkinDataID = partID;
					break;
				case Type_CharPartType.BODYCOLOR:
					BodyColorDataID = partID;
					break;
				case Type_CharPartType.FACESKIN:
					FaceSkinDataID = partID;
					break;
				case Type_CharPartType.BODYTYPE:
					Char_ID = partID;
					break;
			}
		}

		//-------------------------------------------------------------------------------------------------
		public static CDChar MakeRandomChar()
		{
			CDChar newChar = new CDChar();

			// Only parts flagged for creation or for the dressroom are candidates. With no
			// BODYTYPE entry at all, no character is produced and null is returned.
			List<DBC_CharPartData> dbcCharPartDataList = DBC_CharPartData.GetAll().FindAll(d => d.IsCreate || d.IsDressroom);
			List<DBC_CharPartData> dbcBodyTypeDataList = dbcCharPartDataList.FindAll(d => d.CharPartType == Type_CharPartType.BODYTYPE);
			if (dbcBodyTypeDataList.Count <= 0)
				return null;

			// CreateRandomNumber(0, Count) is used directly as a list index, so it must yield a
			// value from 0 to Count-1. The chosen body-type entry supplies Char_ID through
			// DefaultCharId.
			newChar.Char_ID = dbcBodyTypeDataList[RsNetRandom.CreateRandomNumber(0, dbcBodyTypeDataList.Count)].DefaultCharId;
			// Parts are narrowed to those whose ReqBodyType equals the chosen Char_ID. Any
			// category left empty keeps its id at 0.
			List<DBC_CharPartData> dbcPartDataList = dbcCharPartDataList.FindAll(d => (int)d.ReqBodyType == newChar.Char_ID);

			if (dbcBodyTypeDataList.Count > 0)
			{
				//랜덤 생성을 위해 타입별로 분리함
				List<DBC_CharPartData> eyeColorList = dbcPartDataList.FindAll(d => d.CharPartType == Type_CharPartType.EYECOLOR);
				List<DBC_CharPartData> hairSkinList = dbcPartDataList.FindAll(d => d.CharPartType == Type_CharPartType.HAIRSKIN);
				List<DBC_CharPartData> hairColorList = dbcPartDataList.FindAll(d => d.CharPartType == Type_CharPartType.HAIRCOLOR);
				List<DBC_CharPartData> clothSkinList = dbcPartDataList.FindAll(d => d.CharPartType == Type_CharPartType.CLOTHESSKIN);
				List<DBC_CharPartData> bodyColorList = dbcPartDataList.FindAll(d => d.CharPartType == Type_CharPartType.BODYCOLOR);
				List<DBC_CharPartData> faceSkinList = dbcPartDataList.FindAll(d => d.CharPartType == Type_CharPartType.FACESKIN);

				if (eyeColorList.Count > 0)
					newChar.EyeColorDataID = eyeColorList[RsNetRandom.CreateRandomNumber(0, eyeColorList.Count)].CharPartId;
				if (hairSkinList.Count > 0)
					newChar.HairSkinDataID = hairSkinList[RsNetRandom.CreateRandomNumber(0, hairSkinList.Count)].CharPartId;
				if (hairColorList.Count > 0)
					newChar.HairColorDataID = hairColorList[RsNetRandom.CreateRandomNumber(0, hairColorList.Count)].CharPartId;
				if (clothSkinList.Count > 0)
					newChar.ClothSkinDataID = clothSkinList[RsNetRandom.CreateRandomNumber(0, clothSkinList.Count)].CharPartId;
				if (bodyColorList.Count > 0)
					newChar.BodyColorDataID = bodyColorList[RsNetRandom.CreateRandomNumber(0, bodyColorList.Count)].CharPartId;
				if (faceSkinList.Count > 0)
					newChar.FaceSkinDataID = faceSkinList[RsNetRandom.CreateRandomNumber(0, faceSkinList.Count)].CharPartId;
			}

			List<DBC_ItemData> dbcItemDataList = DBC_ItemData.GetAll();
			// The equipment candidates are visible cloth items.
			List<DBC_ItemData> clothItemList = dbcItemDataList.FindAll(d => d.ItemType == Ref_ItemType.CLOTHITEM &&
													d.IsShow == true);

			//먼저 선호 Body type 으로 찾음
			List<DBC_ItemData> reqBodyTypeList = new List<DBC_ItemData>();
			foreach (DBC_ItemData itemData in clothItemList)
			{
				for (int i = 0; i < itemData.ReqBodyTypeArray.Length; ++i)
				{
					// An item is added once for every matching entry in its ReqBodyTypeArray. An
					// item that lists the body type twice is therefore twice as likely to be
					// picked.
					if ((int)itemData.ReqBodyTypeArray[i] == newChar.Char_ID)
						reqBodyTypeList.Add(itemData);
				}
			}

			//랜덤 생성을 위해 타입별로 분리함
			List<DBC_ItemData> eyeList = reqBodyTypeList.FindAll(d => d.SkinType == Type_ItemCharSkinType.EYE);
			List<DBC_ItemData> hairList = reqBodyTypeList.FindAll(d => d.SkinType == Type_ItemCharSkinType.HAIR);
			List<DBC_ItemData> clothesList = reqBodyTypeList.FindAll(d => d.SkinType == Type_ItemCharSkinType.CLOTHES);

			//입고 있는 복장 지정
			if (eyeList.Count > 0)
				newChar.AddEquip(RsDBChar.eEquip.Eye, MakeRandomEquip(eyeList[RsNetRandom.CreateRandomNumber(0, eyeList.Count)]));
			if (hairList.Count > 0)
				newChar.AddEquip(RsDBChar.eEquip.Hair, MakeRandomEquip(hairList[RsNetRandom.CreateRandomNumber(0, hairList.Count)]));
			if (clothesList.Count > 0)
				newChar.AddEquip(RsDBChar.eEquip.Clothes, MakeRandomEquip(clothesList[RsNetRandom.CreateRandomNumber(0, clothesList.Count)]));

			return newChar;
		}

		//-------------------------------------------------------------------------------------------------
		private static CDEquipItem MakeRandomEquip(DBC_ItemData dbcItemData)
		{
			// Builds a single item with a fresh client key from the key generator and names copied
			// from the item data. Its A and B colour ids are drawn independently, so they may be
			// equal.
			return new CDEquipItem()
			{
				Item_ID = dbcItemData.ItemId,
				Item_ClientKey = RsKeyGenerator.Instance.NewKey("System", "MakeRandomEquip"),
				Item_Count = 1,
				SkinName = dbcItemData.SkinName,
				ItemName = dbcItemData.Name,
				SkinColorIdA = GetRandomColorID(),
				SkinColorIdB = GetRandomColorID(),
			};
		}

		//-------------------------------------------------------------------------------------------------
		private static int GetRandomColorID()
		{
			// Draws from the whole colour list. It returns 0 when the list is empty or the picked
			// entry is null, and GetDyeingColor treats 0 as "use the item's default colour".
			List<DBC_ColorListData> colorList = DBC_ColorListData.GetAll();
			if (colorList.Count > 0)
			{
				DBC_ColorListData colorListData = colorList[RsNetRandom.CreateRandomNumber(0, colorList.Count)];
				if (colorListData != null)
					return colorListData.ColorId;
			}

			return 0;
		}

		//-------------------------------------------------------------------------------------------------
		public int GetBuffValue(Type_BuffType buffType)
		{
			// Adds up matching buffs across all equipped items. BuffTypeArray and BuffValueArray
			// are read as parallel arrays, and an index counts only if the value array is long
			// enough. For types [3, 5, 3], values [10, 20] and buffType 3, the sum is 10. Items
			// without data add nothing, and no match gives 0.
			int buffValue = 0;

			IDictionaryEnumerator dicIter = this.EquipItems.GetEnumerator();
			while (dicIter.MoveNext())
			{
				CDEquipItem equipItem = dicIter.Value as CDEquipItem;
				if (equipItem != null)
				{
					DBC_ItemData itemData = equipItem.ItemData;
					if (itemData != null)
					{
						for (int i = 0; i < itemData.BuffTypeArray.Length; ++i)
						{
							if (i < itemData.BuffValueArray.Length && itemData.BuffTypeArray[i] == (int)buffType)
								buffValue += itemData.BuffValueArray[i];
						}
					}
				}
			}

			return buffValue;
		}

		//-------------------------------------------------------------------------------------------------
		public GameFeed_Avatar GetGameFeedAvatar()
		{
			GameFeed_Avatar GFAvatar = new GameFeed_Avatar();

			// The ids are read through GetCharPartID, using the same short fields that
			// SetByDB(GameFeed_Avatar) reads back.
			GFAvatar.CI = GetCharPartID(Type_CharPartType.BODYTYPE);
			GFAvatar.EC = GetCharPartID(Type_CharPartType.EYECOLOR);
			GFAvatar.HS = GetCharPartID(Type_CharPartType.HAIRSKIN);
			GFAvatar.HC = GetCharPartID(Type_CharPartType.HAIRCOLOR);
			GFAvatar.CS = GetCharPartID(Type_CharPartType.CLOTHESSKIN);
			GFAvatar.BC = GetCharPartID(Type_CharPartType.BODYCOLOR);
			GFAvatar.FS = GetCharPartID(Type_CharPartType.FACESKIN);

			IDictionaryEnumerator EqIter = this.EquipItems.GetEnumerator();
			while (EqIter.MoveNext())
			{
				RsDBChar.eEquip EquipItemPart = (RsDBChar.eEquip)EqIter.Key;
				CDEquipItem EquipItem = EqIter.Value as CDEquipItem;

				GameFeed_Equip equip = new GameFeed_Equip();
				equip.ID = EquipItem.Item_ID;
				equip.CA = EquipItem.SkinColorIdA;
				equip.CB = EquipItem.SkinColorIdB;
				// Each slot becomes one entry holding only the item id and the two colour ids.
				// Assigning through the indexer replaces any existing entry for that slot.
				GFAvatar.Equips[EquipItemPart] = equip;
			}

			return GFAvatar;
		}

        /// <summary>
        /// True : 여자
        /// </summary>
        public bool IsGenderGirl() {
            // Reads the local user's character through RsGlobalUserMgr, not this object's Char_ID,
            // so the result is the same for every CDChar instance. It is true only when that
            // Char_ID is 100.
            if (RsGlobalUserMgr.Get.MyData.Char.Char_ID == 100) {
                return true;
            }


            return false;
        }
	}
}
