/*
 * Singleton context used while a new account's character is set up, with the chosen star tree,
 * nickname, nickname validity and a tree-selected flag held as bindable properties. On the first
 * read of Get, the instance is created and InitParts fills the inherited part IDs from the default
 * row for the preset character. InitParts also sets the tree to 3099 and rebuilds equipment from
 * the inventory preset table. Every write to StarTreeID recomputes IsTreeSelectOk, so the flag
 * always follows the stored tree ID.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.Network;
using ZenteDex.GameData;


namespace ZenteDex.GameContext
{
    public class CDAccountCreate : CDChar
    {
        private static CDAccountCreate mInstance;

        private readonly PropertySafeInt _privateStarTreeIDProperty = new PropertySafeInt();
        private readonly EZData.Property<bool> _privateValidNickNameProperty = new EZData.Property<bool>();
        private readonly EZData.Property<string> _privateNickNameProperty = new EZData.Property<string>();
        private readonly PropertySafeBool _privateIsTreeSelectOkProperty = new PropertySafeBool();


        /// <summary>
        /// InitParts runs only when the instance is first created; a later change of preset
        /// character needs an explicit InitParts call to reseed the parts.
        /// </summary>
        public static CDAccountCreate Get
        {
            get
            {
                if (null == mInstance)
                {
                    mInstance = new CDAccountCreate();
                    mInstance.InitParts();
                }
                return mInstance;
            }
        }

        public PropertySafeInt StarTreeIDProperty { get { return _privateStarTreeIDProperty; } }
        public int StarTreeID
        {
            get { return StarTreeIDProperty.GetValue(); }
            set 
            {
                StarTreeIDProperty.SetValue(value);
                // A tree counts as selected only for a positive ID other than 3099: for example 0
                // gives false, 3099 gives false and 12 gives true.
                IsTreeSelectOk = (value > 0 && value != 3099) ? true : false;
            }
        }

        public EZData.Property<bool> ValidNickNameProperty { get { return _privateValidNickNameProperty; } }
        public bool ValidNickName
        {
            get { return ValidNickNameProperty.GetValue(); }
            set { ValidNickNameProperty.SetValue(value); }
        }

        public EZData.Property<string> NickNameProperty { get { return _privateNickNameProperty; } }
        public string NickName
        {
            get { return NickNameProperty.GetValue(); }
            set { NickNameProperty.SetValue(value); }
        }

        public PropertySafeBool IsTreeSelectOkProperty { get { return _privateIsTreeSelectOkProperty; } }
        public bool IsTreeSelectOk
        {
            get { return IsTreeSelectOkProperty.GetValue(); }
            set { IsTreeSelectOkProperty.SetValue(value); }
        }


        ZenteDex.GameData.DBC_CharData mDefaultCharData = null;
        /// <summary>
        /// The row is looked up once and cached, so a later change of UserPreset.CharId does not
        /// change the defaults returned here even though InitParts rereads Char_ID.
        /// </summary>
        private ZenteDex.GameData.DBC_CharData DefaultCharData
        {
            get
            {
                if (null == mDefaultCharData)
                {
                    mDefaultCharData = ZenteDex.GameData.DBC_CharData.GetData(RsNetGameData.Get.UserPreset.CharId);
                }
                return mDefaultCharData;
            }
        }
        /// <summary>
        /// Char_ID must be set before SettingPresetEquipItem runs, because the equipment filter
        /// matches preset rows against it.
        /// </summary>
        public void InitParts()
        {
            Char_ID = RsNetGameData.Get.UserPreset.CharId;
            EyeColorDataID = DefaultCharData.DefaultEyeColorPartId;
            HairSkinDataID = DefaultCharData.DefaultHairSkinPartId;
            HairColorDataID = DefaultCharData.DefaultHairColorPartId;
            ClothSkinDataID = DefaultCharData.DefaultClothSkinPartId;
            BodyColorDataID = DefaultCharData.DefaultBodyColorPartId;
            FaceSkinDataID = DefaultCharData.DefaultFaceSkinPartId;
            // Going through the StarTreeID setter also forces IsTreeSelectOk to false, so a fresh
            // account starts with no tree chosen.
            StarTreeID = 3099;

            SettingPresetEquipItem();
        }

        /// <summary>
        /// Existing equipment is cleared first, so calling this again replaces equipment instead of
        /// adding to it.
        /// </summary>
        public void SettingPresetEquipItem()
        {
            ClearEquip();

            List<DBC_InvenPreset> presetList = DBC_InvenPreset.GetAll();
            // Keeps only preset rows for the current character that are marked as equipped.
            List<DBC_InvenPreset> equipList = presetList.FindAll(delegate(DBC_InvenPreset vElement)
            {
                bool confirm = true;
                return vElement.CharId == Char_ID && vElement.IsEquip == confirm;
            });

            if (equipList != null)
            {
                foreach (DBC_InvenPreset info in equipList)
                {
                    CDEquipItem cdItem = new CDEquipItem();
                    cdItem.SetByDB(info.ItemId, 0, 0);
                    // Rows whose item data does not resolve, or whose item is not a cloth item,
                    // are skipped without notice; each kept item goes into the slot chosen from
                    // its item data.
                    if (cdItem.ItemData != null && cdItem.ItemData.ItemType == Ref_ItemType.CLOTHITEM)
                    {
                        AddEquip(GetItemEquipType(cdItem.ItemData), cdItem);
                    }
                }
            }
        }
    }
}
