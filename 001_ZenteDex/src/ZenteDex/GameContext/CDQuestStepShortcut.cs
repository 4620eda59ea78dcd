/*
 * Holds the values for a quest-step shortcut display in one lazily created shared instance. Each
 * value lives in an EZData Property<T> held in a readonly field. A public *Property getter exposes
 * that Property object itself, so a binding can attach to it. A plain property of the same name
 * reads and writes through GetValue and SetValue. The class has no methods beyond these accessors,
 * so whatever fills or reads the values does it from outside by assigning these properties. Most
 * of the values are independent booleans such as IsToShop or IsFarmStart.
 */
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

namespace ZenteDex.GameContext
{
    public class CDQuestStepShortcut : EZData.Context
    {      
        /// <summary>
        /// Stays null until the first read of Get creates the instance; after that the same object
        /// is returned for the life of the program.
        /// </summary>
        static CDQuestStepShortcut m_instance = null;

        /// <summary>
        /// Creates the instance on first access only. Later calls return the stored object, so
        /// every caller that goes through Get shares the same Property objects.
        /// </summary>
        public static CDQuestStepShortcut Get
        {
            get
            {
                if(m_instance ==null)
                {
                    m_instance = new CDQuestStepShortcut();
                }

                return m_instance;
            }
        }

        /// <summary>
        /// The constructor is public, so code can build a separate instance. Values set on such an
        /// instance are not seen through Get, because Get only ever returns the object stored in
        /// m_instance.
        /// </summary>
        public CDQuestStepShortcut()
        {
        }

        /// <summary>
        /// Readonly, so the Property object never changes once built. A binding attached through
        /// QuestTitleProperty stays valid for the life of the instance, and only its value changes.
        /// </summary>
        readonly Property<string> _privateQuestTitleProperty = new Property<string>();
        /// <summary>
        /// Returns the Property object itself rather than its value, so a caller can bind to it.
        /// </summary>
        public Property<string> QuestTitleProperty
        {
            get
            {
                return this._privateQuestTitleProperty;
            }
        }
        /// <summary>
        /// Reads and writes go through the Property's GetValue and SetValue. Assigning here changes
        /// the same object that QuestTitleProperty exposes.
        /// </summary>
        public string QuestTitle
        {
            get
            {
                return this.QuestTitleProperty.GetValue();
            }
            set
            {
                this.QuestTitleProperty.SetValue(value);
            }
        }


        /// <summary>
        /// Follows the same pattern as the quest title: a readonly Property backing a string, with
        /// a plain wrapper property for code-side access.
        /// </summary>
        readonly Property<string> _privateStepDescProperty = new Property<string>();
        public Property<string> StepDescProperty
        {
            get
            {
                return this._privateStepDescProperty;
            }
        }
        public string StepDesc
        {
            get
            {
                return this.StepDescProperty.GetValue();
            }
            set
            {
                this.StepDescProperty.SetValue(value);
            }
        }



        /// <summary>
        /// ProgressValue and ComplateValue are stored as separate integers. No code in this class
        /// relates them, limits either one to a range, or compares the two.
        /// </summary>
        readonly Property<int> _privateProgressValueProperty = new Property<int>();
        public Property<int> ProgressValueProperty
        {
            get
            {
                return this._privateProgressValueProperty;
            }
        }
        /// <summary>
        /// This is a pass-through. Any int, including negative values, is handed to SetValue
        /// unchanged.
        /// </summary>
        public int ProgressValue
        {
            get
            {
                return this.ProgressValueProperty.GetValue();
            }
            set
            {
                this.ProgressValueProperty.SetValue(value);
            }
        }

        /// <summary>
        /// The name ComplateValue is spelled this way in all of its member names, so bindings and
        /// callers must use this exact spelling.
        /// </summary>
        readonly Property<int> _privateComplateValueProperty = new Property<int>();
        public Property<int> ComplateValueProperty
        {
            get
            {
                return this._privateComplateValueProperty;
            }
        }
        public int ComplateValue
        {
            get
            {
                return this.ComplateValueProperty.GetValue();
            }
            set
            {
                this.ComplateValueProperty.SetValue(value);
            }
        }


        /// <summary>
        /// Each boolean flag from here down has its own Property. This class does nothing to keep
        /// only one IsTo* flag set at a time, so any combination can be true together.
        /// </summary>
        readonly Property<bool> _privateIsShowNpcIconProperty = new Property<bool>();
        public Property<bool> IsShowNpcIconProperty
        {
            get
            {
                return this._privateIsShowNpcIconProperty;
            }
        }
        public bool IsShowNpcIcon
        {
            get
            {
                return this.IsShowNpcIconProperty.GetValue();
            }
            set
            {
                this.IsShowNpcIconProperty.SetValue(value);
            }
        }

        /// <summary>
        /// IsToInven and ToInvenParent are separate Properties. Setting one never changes the
        /// other.
        /// </summary>
        readonly Property<bool> _privateIsToInvenProperty = new Property<bool>();
        public Property<bool> IsToInvenProperty
        {
            get
            {
                return this._privateIsToInvenProperty;
            }
        }
        public bool IsToInven
        {
            get
            {
                return this.IsToInvenProperty.GetValue();
            }
            set
            {
                this.IsToInvenProperty.SetValue(value);
            }
        }

        /// <summary>
        /// This member has no Is prefix, unlike its neighbours. Callers and bindings must use the
        /// name ToInvenParent as written.
        /// </summary>
        readonly Property<bool> _privateToInvenParentProperty = new Property<bool>();
        public Property<bool> ToInvenParentProperty
        {
            get
            {
                return this._privateToInvenParentProperty;
            }
        }
        public bool ToInvenParent
        {
            get
            {
                return this.ToInvenParentProperty.GetValue();
            }
            set
            {
                this.ToInvenParentProperty.SetValue(value);
            }
        }


        /// <summary>
        /// This flag uses the same readonly Property pattern as the other flags. It is changed only
        /// by assigning IsToFarming or by calling SetValue on the exposed Property.
        /// </summary>
        readonly Property<bool> _privateIsToFarmingProperty = new Property<bool>();
        public Property<bool> IsToFarmingProperty
        {
            get
            {
                return this._privateIsToFarmingProperty;
            }
        }
        public bool IsToFarming
        {
            get
            {
                return this.IsToFarmingProperty.GetValue();
            }
            set
            {
                this.IsToFarmingProperty.SetValue(value);
            }
        }


        readonly Property<bool> _privateIsToCraftingProperty = new Property<bool>();
        public Property<bool> IsToCraftingProperty
        {
            get
            {
                return this._privateIsToCraftingProperty;
            }
        }
        public bool IsToCrafting
        {
            get
            {
                return this.IsToCraftingProperty.GetValue();
            }
            set
            {
                this.IsToCraftingProperty.SetValue(value);
            }
        }


        readonly Property<bool> _privateIsToShopProperty = new Property<bool>();
        public Property<bool> IsToShopProperty
        {
            get
            {
                return this._privateIsToShopProperty;
            }
        }
        public bool IsToShop
        {
            get
            {
                return this.IsToShopProperty.GetValue();
            }
            set
            {
                this.IsToShopProperty.SetValue(value);
            }
        }


        readonly Property<bool> _privateIsToNpcShopProperty = new Property<bool>();
        public Property<bool> IsToNpcShopProperty
        {
            get
            {
                return this._privateIsToNpcShopProperty;
            }
        }
        public bool IsToNpcShop
        {
            get
            {
                return this.IsToNpcShopProperty.GetValue();
            }
            set
            {
                this.IsToNpcShopProperty.SetValue(value);
            }
        }


        readonly Property<bool> _privateIsToMarketProperty = new Property<bool>();
        public Property<bool> IsToMarketProperty
        {
            get
            {
                return this._privateIsToMarketProperty;
            }
        }
        public bool IsToMarket
        {
            get
            {
                return this.IsToMarketProperty.GetValue();
            }
            set
            {
                this.IsToMarketProperty.SetValue(value);
            }
        }

        readonly Property<bool> _privateIsToRequestBoardProperty = new Property<bool>();
        public Property<bool> IsToRequestBoardProperty
        {
            get
            {
                return this._privateIsToRequestBoardProperty;
            }
        }
        public bool IsToRequestBoard
        {
            get
            {
                return this.IsToRequestBoardProperty.GetValue();
            }
            set
            {
                this.IsToRequestBoardProperty.SetValue(value);
            }
        }

        readonly Property<bool> _privateIsToFieldProperty = new Property<bool>();
        public Property<bool> IsToFieldProperty
        {
            get
            {
                return this._privateIsToFieldProperty;
            }
        }
        public bool IsToField
        {
            get
            {
                return this.IsToFieldProperty.GetValue();
            }
            set
            {
                this.IsToFieldProperty.SetValue(value);
            }
        }


        readonly Property<bool> _privateIsToDressroomProperty = new Property<bool>();
        public Property<bool> IsToDressroomProperty
        {
            get
            {
                return this._privateIsToDressroomProperty;
            }
        }
        public bool IsToDressroom
        {
            get
            {
                return this.IsToDressroomProperty.GetValue();
            }
            set
            {
                this.IsToDressroomProperty.SetValue(value);
            }
        }

        /// <summary>
        /// IsFarmStart is the last flag and is stored on its own like the rest. Nothing here ties
        /// it to IsToFarming.
        /// </summary>
        readonly Property<bool> _privateIsFarmStartProperty = new Property<bool>();
        public Property<bool> IsFarmStartProperty
        {
            get
            {
                return this._privateIsFarmStartProperty;
            }
        }
        public bool IsFarmStart
        {
            get
            {
                return this.IsFarmStartProperty.GetValue();
            }
            set
            {
                this.IsFarmStartProperty.SetValue(value);
            }
        }
    }
}
