/*
 * Extends the character data with edit-screen display values, each held in a readonly EZData
 * Property that views can bind to. Init fills the appearance and rebuilds the equipment dictionary
 * from a given character; SetBodyType then changes one part on this object. The display values are
 * only stored here: no member computes, checks or resets them, so callers set them themselves.
 */
using System.Collections.Generic;
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// 드레스룸/염색 편집용 캐릭터 사본: 모습과 장착 아이템을 복사해 두고, 편집 화면이 보여 주는
    /// 표시(태그, 확인/되돌리기 가능, 외형 변경 가격)를 함께 가진다.
    /// </summary>
    public class CDEditModeChar : CDChar
    {
        /// <summary>
        /// Equip, tag, enable and price values all use this pattern. The readonly field keeps the
        /// same Property object for bindings, and the plain property reads and writes through
        /// GetValue and SetValue.
        /// </summary>
        private readonly Property<bool> _privateIsEquipEyeProperty = new Property<bool>();
        public Property<bool> IsEquipEyeProperty { get { return _privateIsEquipEyeProperty; } }
        public bool IsEquipEye { get { return IsEquipEyeProperty.GetValue(); } set { IsEquipEyeProperty.SetValue(value); } }

        private readonly Property<bool> _privateIsEquipHairProperty = new Property<bool>();
        public Property<bool> IsEquipHairProperty { get { return _privateIsEquipHairProperty; } }
        public bool IsEquipHair { get { return IsEquipHairProperty.GetValue(); } set { IsEquipHairProperty.SetValue(value); } }

        private readonly Property<bool> _privateIsEquipDressProperty = new Property<bool>();
        public Property<bool> IsEquipDressProperty { get { return _privateIsEquipDressProperty; } }
        public bool IsEquipDress { get { return IsEquipDressProperty.GetValue(); } set { IsEquipDressProperty.SetValue(value); } }

        /// <summary>
        /// The tag flags are independent of one another and of the equip flags. Nothing here keeps
        /// only one set at a time.
        /// </summary>
        private readonly Property<bool> _privateIsTagEditSkinProperty = new Property<bool>();
        public Property<bool> IsTagEditSkinProperty { get { return _privateIsTagEditSkinProperty; } }
        public bool IsTagEditSkin { get { return IsTagEditSkinProperty.GetValue(); } set { IsTagEditSkinProperty.SetValue(value); } }

        private readonly Property<bool> _privateIsTagEditFaceProperty = new Property<bool>();
        public Property<bool> IsTagEditFaceProperty { get { return _privateIsTagEditFaceProperty; } }
        public bool IsTagEditFace { get { return IsTagEditFaceProperty.GetValue(); } set { IsTagEditFaceProperty.SetValue(value); } }

        private readonly Property<bool> _privateIsTagEditBodyProperty = new Property<bool>();
        public Property<bool> IsTagEditBodyProperty { get { return _privateIsTagEditBodyProperty; } }
        public bool IsTagEditBody { get { return IsTagEditBodyProperty.GetValue(); } set { IsTagEditBodyProperty.SetValue(value); } }

        private readonly Property<bool> _privateIsTagCharEditBtProperty = new Property<bool>();
        public Property<bool> IsTagCharEditBtProperty { get { return _privateIsTagCharEditBtProperty; } }
        public bool IsTagCharEditBt { get { return IsTagCharEditBtProperty.GetValue(); } set { IsTagCharEditBtProperty.SetValue(value); } }

        /// <summary>
        /// Confirm and rollback availability are separate flags that callers set. Nothing here
        /// derives them from the equipment or appearance.
        /// </summary>
        private readonly Property<bool> _privateIsEnabledConfirmProperty = new Property<bool>();
        public Property<bool> IsEnabledConfirmProperty { get { return _privateIsEnabledConfirmProperty; } }
        public bool IsEnabledConfirm { get { return IsEnabledConfirmProperty.GetValue(); } set { IsEnabledConfirmProperty.SetValue(value); } }

        private readonly Property<bool> _privateIsEnabledRollbackProperty = new Property<bool>();
        public Property<bool> IsEnabledRollbackProperty { get { return _privateIsEnabledRollbackProperty; } }
        public bool IsEnabledRollback { get { return IsEnabledRollbackProperty.GetValue(); } set { IsEnabledRollbackProperty.SetValue(value); } }

        private readonly Property<bool> _privateIsBuffEmptyProperty = new Property<bool>();
        public Property<bool> IsBuffEmptyProperty { get { return _privateIsBuffEmptyProperty; } }
        public bool IsBuffEmpty { get { return IsBuffEmptyProperty.GetValue(); } set { IsBuffEmptyProperty.SetValue(value); } }

        private readonly Property<bool> _privateIsSaleProperty = new Property<bool>();
        public Property<bool> IsSaleProperty { get { return _privateIsSaleProperty; } }
        public bool IsSale { get { return IsSaleProperty.GetValue(); } set { IsSaleProperty.SetValue(value); } }

        /// <summary>
        /// The price type and the buy, sale and sale-value numbers are plain stored values. Nothing
        /// here checks that they agree with IsSale or with each other.
        /// </summary>
        private readonly Property<Ref_PriceType> _privateChangeBuyPriceTypeProperty = new Property<Ref_PriceType>();
        public Property<Ref_PriceType> ChangeBuyPriceTypeProperty { get { return _privateChangeBuyPriceTypeProperty; } }
        public Ref_PriceType ChangeBuyPriceType { get { return ChangeBuyPriceTypeProperty.GetValue(); } set { ChangeBuyPriceTypeProperty.SetValue(value); } }

        private readonly Property<int> _privateChangeBuyPriceValueProperty = new Property<int>();
        public Property<int> ChangeBuyPriceValueProperty { get { return _privateChangeBuyPriceValueProperty; } }
        public int ChangeBuyPriceValue { get { return ChangeBuyPriceValueProperty.GetValue(); } set { ChangeBuyPriceValueProperty.SetValue(value); } }

        private readonly Property<int> _privateChangeSalePriceValueProperty = new Property<int>();
        public Property<int> ChangeSalePriceValueProperty { get { return _privateChangeSalePriceValueProperty; } }
        public int ChangeSalePriceValue { get { return ChangeSalePriceValueProperty.GetValue(); } set { ChangeSalePriceValueProperty.SetValue(value); } }

        private readonly Property<int> _privateChangeSaleValueProperty = new Property<int>();
        public Property<int> ChangeSaleValueProperty { get { return _privateChangeSaleValueProperty; } }
        public int ChangeSaleValue { get { return ChangeSaleValueProperty.GetValue(); } set { ChangeSaleValueProperty.SetValue(value); } }

        private readonly Property<string> _privateChangePriceIconProperty = new Property<string>();
        public Property<string> ChangePriceIconProperty { get { return _privateChangePriceIconProperty; } }
        public string ChangePriceIcon { get { return ChangePriceIconProperty.GetValue(); } set { ChangePriceIconProperty.SetValue(value); } }

        private readonly Property<string> _privateChangeGuideProperty = new Property<string>();
        public Property<string> ChangeGuideProperty { get { return _privateChangeGuideProperty; } }
        public string ChangeGuide { get { return ChangeGuideProperty.GetValue(); } set { ChangeGuideProperty.SetValue(value); } }

        /// <summary>
        /// 캐릭터의 모습과 장착 아이템을 복사한다. 장착 목록은 새 사전이라 편집이 원본에 닿지 않는다.
        /// </summary>
        public void Init(CDChar character)
        {
            // A null character returns at once and leaves the previous copy and equipment
            // untouched.
            if (character == null)
                return;

            // Receives this object first and the source character second, and runs before the
            // equipment is rebuilt.
            RsNetFunction.CopyTo(this, character);

            // The dictionary is cleared first so that slots missing from the source do not linger.
            // That also keeps Add from failing on a key left over from an earlier Init.
            EquipItems.Clear();
            // Entries are added with the source's CDEquipItem values as they are; nothing here
            // clones them.
            foreach (KeyValuePair<RsDBChar.eEquip, CDEquipItem> pair in character.EquipItems)
                EquipItems.Add(pair.Key, pair.Value);
        }

        public void SetBodyType(int bodyType)
        {
            // Forwards to the part setter with BODYTYPE, so the body type changes like any other
            // part ID.
            SetCharPartID(Type_CharPartType.BODYTYPE, bodyType);
        }
    }
}
