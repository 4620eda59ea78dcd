/*
 * Keeps one shared preview character used to show how an item looks when worn. SetPreveiwItem
 * rebuilds it either from a given character's look and equipment or from the default look of the
 * item's first required body type. PreivewItemEquip then puts the item into its slot with
 * generated keys.
 */
using UnityEngine;
using System.Collections.Generic;

using EZData;

using ZenteDex.GameData;
using ZenteDex.Network;


namespace ZenteDex.GameContext
{
	public class CDPreviewChar : CDChar
	{
		#region instance
		/// <summary>
		/// Created on first access to Get and reused afterwards, so each preview call overwrites
		/// the previous one.
		/// </summary>
		static CDPreviewChar mInstance = null;
		public static CDPreviewChar Get
		{
			get
			{
				if (mInstance == null)
				{
					mInstance = new CDPreviewChar();
				}
				return mInstance;
			}
		}
		
		public CDPreviewChar():base() { }
		#endregion
		
		/// <summary>
		/// 프리뷰 아이템 입히기
		/// </summary>
		/// <returns><c>true</c>, 성공, <c>false</c> 실패.</returns>
		/// <param name="other">프리뷰 아이템이 입혀질 캐릭터.</param>
		/// <param name="itemID">Item identifier.</param>
		public bool SetPreveiwItem(CDChar other, int itemID)
		{			
			DBC_CharData charData = DBC_CharData.GetData(other.Char_ID);
			DBC_ItemData itemData = DBC_ItemData.GetData(itemID);
			
			// Returns false without touching the preview when the item or character data is
			// missing or the item lists no required body type.
			if(itemData != null && charData != null && itemData.ReqBodyTypeArray.Length > 0)
			{
				bool isEqyupItem = false;
				for(int i = 0; i < itemData.ReqBodyTypeArray.Length; i++)
				{
					if((int)itemData.ReqBodyTypeArray[i] == other.Char_ID)
					{
						isEqyupItem = true;
						break;
					}
				}
				
				// Clear resets the preview before either branch rebuilds it.
				Clear();
				
				if(isEqyupItem)
				{
					RsNetFunction.CopyTo(this, other);
					
					// The other character's items are equipped first, so the preview item,
					// equipped last, replaces whatever sits in its slot.
					foreach(var entry in other.EquipItems)
					{
						ItemEquip(entry.Value as CDEquipItem);
					}
					
					PreivewItemEquip(itemID);
				}
				else
				{
					
					charData = DBC_CharData.GetData((int)itemData.ReqBodyTypeArray[0]);
					
					if(itemData != null)
					{
						// When other's Char_ID is not in ReqBodyTypeArray, the preview takes the
						// first required body type and that character's default parts.
						Char_ID = (int)itemData.ReqBodyTypeArray[0];
						EyeColorDataID = charData.DefaultEyeColorPartId;
						HairSkinDataID = charData.DefaultHairSkinPartId;
						HairColorDataID = charData.DefaultHairColorPartId;
						ClothSkinDataID = charData.DefaultClothSkinPartId;
						BodyColorDataID = charData.DefaultBodyColorPartId;
						FaceSkinDataID = charData.DefaultFaceSkinPartId;
						
						PreivewItemEquip(itemID);
					}
					else
						return false;
				}

				return true;
			}
			return false;
		}
		
		public CDEquipItem PreivewItemEquip(int itemID)
		{
			if(itemID <= 0) return null;
			
			DBC_ItemData itemData = DBC_ItemData.GetData(itemID);
			if(itemData != null)
			{
				RsDBChar.eEquip equipKind = RsDBChar.eEquip.Clothes;
				
				// Skin types other than HAIR and EYE fall to the Clothes slot.
				switch(itemData.SkinType)
				{
				case Type_ItemCharSkinType.HAIR:
					equipKind = RsDBChar.eEquip.Hair;
					break;
				case Type_ItemCharSkinType.EYE:
					equipKind = RsDBChar.eEquip.Eye;
					break;
				case Type_ItemCharSkinType.CLOTHES:
					equipKind = RsDBChar.eEquip.Clothes;
					break;
				}
				
				CDEquipItem equipItem = null;
				if(EquipItems.TryGetValue(equipKind, out equipItem))
				{
					// The slot's current item is dropped before AddEquip, so a HAIR item, for
					// example, replaces the Hair slot's entry.
					EquipItems.Remove(equipKind);
				}
				
				equipItem = new CDEquipItem();
				equipItem.Item_ID = itemID;
				equipItem.Item_Count = 1;
				equipItem.Item_UniqueKey = RsKeyGenerator.Instance.NewKey("PreivewEquip", "PreviewEquip.UniqueKey");
				equipItem.Item_ClientKey = RsKeyGenerator.Instance.NewKey("PreivewEquip", "PreviewEquip.ClientKey");
				
				// Skin colours are copied only when the item flags them.
				if(itemData.IsSkinColorA) equipItem.SkinColorIdA = itemData.SkinColorAId;
				if(itemData.IsSkinColorB) equipItem.SkinColorIdB = itemData.SkinColorBId;
				
				AddEquip(equipKind, equipItem);
				
				return equipItem;
			}
			
			return null;	
		}
	}


}
