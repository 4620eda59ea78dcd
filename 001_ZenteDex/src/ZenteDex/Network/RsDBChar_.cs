/*
 * Holds a player character's appearance part IDs and equipped items, plus two small cloneable
 * records for an equipped item and an eater entry. Each appearance ID lives in a SafeInt field
 * reached through an int property, and GetCharPartID and SetCharPartID map a Type_CharPartType
 * onto those same properties. InitByServer fills the appearance IDs from the DBC_CharData defaults
 * for character 100. Equipped items sit in EquipItemDic, one per eEquip slot. AddEquipItem fills
 * it, and GetBuffValue sums item buffs from it, which RsDBFarm reads for farming timers, drops and
 * experience.
 */
using System;
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    [Version(1)]
    public class RsDBChar : RsDBVersion, ICloneable
    {
        /// <summary>
        /// Slot keys for EquipItemDic; AddEquipItem only ever stores under Hair, Eye or Clothes,
        /// never under Max.
        /// </summary>
        public enum eEquip
        {
            Hair = 0,
            Eye,
            Clothes,
            Max,
        }

        /// <summary>
        /// Starts at 100, the same character ID that InitByServer sets and looks up defaults for.
        /// </summary>
        SafeInt m_Char_ID = new SafeInt(100);
        SafeInt m_EyeColorDataID = new SafeInt();
        SafeInt m_HairSkinDataID = new SafeInt();
        SafeInt m_HairColorDataID = new SafeInt();
        SafeInt m_ClothSkinDataID = new SafeInt();
        SafeInt m_BodyColorDataID = new SafeInt();
        SafeInt m_FaceSkinDataID = new SafeInt();

        /// <summary>
        /// Holds at most one item per slot, because AddEquipItem assigns by slot key and replaces
        /// any earlier item in that slot.
        /// </summary>
        public Dictionary<eEquip, RsDBEquipItem> EquipItemDic = new Dictionary<eEquip, RsDBEquipItem>();

        protected Dictionary<Type_BuffType, int> BuffValueDic = new Dictionary<Type_BuffType, int>();

        public int Char_ID
        {
            get { return m_Char_ID.Get(); }
            set { m_Char_ID.Set(value); }
        }
        public int EyeColorDataID
        {
            get { return m_EyeColorDataID.Get(); }
            set { m_EyeColorDataID.Set(value); }
        }
        public int HairSkinDataID
        {
            get { return m_HairSkinDataID.Get(); }
            set { m_HairSkinDataID.Set(value); }
        }
        public int HairColorDataID
        {
            get { return m_HairColorDataID.Get(); }
            set { m_HairColorDataID.Set(value); }
        }
        public int ClothSkinDataID
        {
            get { return m_ClothSkinDataID.Get(); }
            set { m_ClothSkinDataID.Set(value); }
        }
        public int BodyColorDataID
        {
            get { return m_BodyColorDataID.Get(); }
            set { m_BodyColorDataID.Set(value); }
        }
        public int FaceSkinDataID
        {
            get { return m_FaceSkinDataID.Get(); }
            set { m_FaceSkinDataID.Set(value); }
        }

        public object Clone()
        {
            // MemberwiseClone copies the SafeInt fields by reference, so the clone is given its
            // own SafeInt fields and its own copy of the equipment dictionary here.
            RsDBChar clone = (RsDBChar)base.MemberwiseClone();
            clone.m_Char_ID = new SafeInt(Char_ID);
            clone.m_EyeColorDataID = new SafeInt(EyeColorDataID);
            clone.m_HairSkinDataID = new SafeInt(HairSkinDataID);
            clone.m_HairColorDataID = new SafeInt(HairColorDataID);
            clone.m_ClothSkinDataID = new SafeInt(ClothSkinDataID);
            clone.m_BodyColorDataID = new SafeInt(BodyColorDataID);
            clone.m_FaceSkinDataID = new SafeInt(FaceSkinDataID);
            clone.EquipItemDic = RsNetFunction.DeepCopyDictionary<eEquip, RsDBEquipItem>(EquipItemDic);
            return clone;
        }

        public void InitByServer(string userid)
        {
            // The ID is set first because the default part IDs below are looked up by it.
            Char_ID = 100;

            DBC_CharData charDefaultData = DBC_CharData.GetData(Char_ID);
            EyeColorDataID = charDefaultData.DefaultEyeColorPartId;
            HairSkinDataID = charDefaultData.DefaultHairSkinPartId;
            HairColorDataID = charDefaultData.DefaultHairColorPartId;
            ClothSkinDataID = charDefaultData.DefaultClothSkinPartId;
            BodyColorDataID = charDefaultData.DefaultBodyColorPartId;
            FaceSkinDataID = charDefaultData.DefaultFaceSkinPartId;
        }

        public int GetEquipItemCount()
        {
            return EquipItemDic.Count;
        }

        public bool UpdateUserInfo(eRsDBUpdate updateKind, RsDBUser dbUser)
        {
            bool isUpdated = false;
            return isUpdated;
        }

        /// <summary>
        /// BuffTypeArray and BuffValueArray are read as parallel arrays: every index whose type
        /// matches buffType adds the value at the same index, and a matching index past the end of
        /// BuffValueArray adds nothing. For example, types [3,5,3] with values [10,20] give 10 for
        /// type 3, since index 2 has no value. Null items or items without DBC_ItemData count as
        /// zero, and an empty dictionary returns 0.
        /// </summary>
        public int GetBuffValue(Type_BuffType buffType)
        {
            int buffValue = 0;

        //EquipItemDic에 있는 모든 아이템들의 총 버프량을 누적해서 넣는다.
            System.Collections.IDictionaryEnumerator enumerator = EquipItemDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                RsDBEquipItem item = enumerator.Value as RsDBEquipItem;
                if (item != null)
                {
                    DBC_ItemData itemData = item.GetDBCItemData();
                    if (itemData != null)
                    {
                        for (int i = 0; i < itemData.BuffTypeArray.Length; ++i)
                        {
                            if ((int)buffType == itemData.BuffTypeArray[i] && i < itemData.BuffValueArray.Length)
                            {
                                buffValue += itemData.BuffValueArray[i];
                            }
                        }
                    }
                }
            }

            return buffValue;
        }

        /// <summary>
        /// Compares against each equipped item's Item_UniqueKey, so it tells whether one specific
        /// owned item is worn, not whether any item of a kind is.
        /// </summary>
        public bool IsEquipItem(long UniqueKey)
        {
            System.Collections.IDictionaryEnumerator enumerator = EquipItemDic.GetEnumerator();
            while (enumerator.MoveNext())
            {
                RsDBEquipItem item = enumerator.Value as RsDBEquipItem;
                if (item.Item_UniqueKey == UniqueKey)
                {
                    return true;
                }
            }

            return false;
        }

        public void ClearEquipItem()
        {
            EquipItemDic.Clear();
        }

        /// <summary>
        /// The uniq item's data is copied into a new RsDBEquipItem, and the DBC_ItemData SkinType
        /// picks its slot, replacing whatever held that slot. A skin type other than EYE, HAIR or
        /// CLOTHES stores nothing, yet the method still returns true.
        /// </summary>
        public bool AddEquipItem(RsDBUniqItem uniqItem)
        {
            RsDBEquipItem equipItem = new RsDBEquipItem();
            RsNetFunction.CopyTo(equipItem, uniqItem);

            DBC_ItemData itemData = DBC_ItemData.GetData(uniqItem.Item_ID);

            switch (itemData.SkinType)
            {
                case Type_ItemCharSkinType.EYE:
                    EquipItemDic[eEquip.Eye] = equipItem;
                    break;

                case Type_ItemCharSkinType.HAIR:
                    EquipItemDic[eEquip.Hair] = equipItem;
                    break;

                case Type_ItemCharSkinType.CLOTHES:
                    EquipItemDic[eEquip.Clothes] = equipItem;
                    break;
            }

            return true;
        }

        /// <summary>
        /// Returns 0 for any part type not listed; BODYTYPE reads Char_ID rather than a separate
        /// field.
        /// </summary>
        public int GetCharPartID(Type_CharPartType partType)
        {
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

        /// <summary>
        /// Mirror of GetCharPartID: an unlisted part type changes nothing, and BODYTYPE overwrites
        /// Char_ID, which is also the ID InitByServer uses for defaults.
        /// </summary>
        public void SetCharPartID(Type_CharPartType partType, int partID)
        {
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
    }


    /// <summary>
    /// Equipment entry stored in RsDBChar.EquipItemDic; AddEquipItem builds one by copying an
    /// RsDBUniqItem into it.
    /// </summary>
    public class RsDBEquipItem : RsDBUniqItem, ICloneable
    {
        public RsDBEquipItem()
        {
        }

        /// <summary>
        /// MemberwiseClone gives a shallow copy, so any reference-type fields are shared with the
        /// original.
        /// </summary>
        public object Clone()
        {
            return MemberwiseClone();
        }
    }
    

    /// <summary>
    /// Pairs a user ID with a profile URL; Clone copies both strings so the copy holds its own
    /// values.
    /// </summary>
    [Version(1)]
    public class RsDBEater : RsDBVersion, ICloneable
    {
        public string UserID;
        public string ProfileUrl;

        public RsDBEater()
        {
        }

        public object Clone()
        {
            RsDBEater clone = (RsDBEater)base.MemberwiseClone();
            // string.Copy throws on null, so a field not set yet stays null in the clone.
            clone.UserID = UserID != null ? string.Copy(UserID) : null;
            clone.ProfileUrl = ProfileUrl != null ? string.Copy(ProfileUrl) : null;
            return clone;
        }
    }
}
