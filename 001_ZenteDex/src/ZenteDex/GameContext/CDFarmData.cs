/*
 * Keeps one shared set of UI-bound values that describe a farm definition: its name, description,
 * experience reward and formatted growth time. Callers fill it with InitFarmData from a table row
 * and read it through Get. InitFarmData also passes the row's open-condition arrays, together with
 * this object, to ContextUtills.IsCheckOpenCondition.
 */
using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
    public class CDFarmData : CDUIOpenConditionRoot
    {
        public CDFarmData()
        {
        }
        
        private static CDFarmData m_instance = null;
        /// <summary>
        /// Creates the instance on first access and returns the same one afterwards, so each
        /// InitFarmData call replaces the values every reader sees.
        /// </summary>
        public static CDFarmData Get
        {
            get
            {
                if (m_instance == null)
                {
                    m_instance = new CDFarmData();
                }
                return m_instance;
            }
        }

        /// <summary>
        /// The row is read at once, so a null argument throws. RsUtil.GetLabelTime turns the growth
        /// time into display text.
        /// </summary>
        public void InitFarmData(DBC_FarmData dbcFarmData)
        {
            ContextUtills.IsCheckOpenCondition(dbcFarmData.OpenDataIdArray, dbcFarmData.OpenValueArray, this);

            this.FarmName = dbcFarmData.Name;
            this.FarmDesc = dbcFarmData.Desc;
            this.UserExp = dbcFarmData.UserExp;
            this.GrowthTimeText = RsUtil.GetLabelTime(dbcFarmData.GrowthTime);
        }

        private readonly Property<string> _privateFarmNameProperty = new Property<string>();
        public Property<string> FarmNameProperty
        {
            get { return _privateFarmNameProperty; }
        }
        public string FarmName
        {
            get { return FarmNameProperty.GetValue(); }
            set { FarmNameProperty.SetValue(value); }
        }

        private readonly Property<string> _privateFarmDescProperty = new Property<string>();
        public Property<string> FarmDescProperty
        {
            get { return _privateFarmDescProperty; }
        }
        public string FarmDesc
        {
            get { return FarmDescProperty.GetValue(); }
            set { FarmDescProperty.SetValue(value); }
        }

        private readonly Property<int> _privateUserExpProperty = new Property<int>();
        public Property<int> UserExpProperty
        {
            get { return _privateUserExpProperty; }
        }
        public int UserExp
        {
            get { return UserExpProperty.GetValue(); }
            set { UserExpProperty.SetValue(value); }
        }

        private readonly Property<string> _privateGrowthTimeTextProperty = new Property<string>();
        public Property<string> GrowthTimeTextProperty
        {
            get { return _privateGrowthTimeTextProperty; }
        }
        public string GrowthTimeText
        {
            get { return GrowthTimeTextProperty.GetValue(); }
            set { GrowthTimeTextProperty.SetValue(value); }
        }
    }
}
