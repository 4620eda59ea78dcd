/*
 * Holds the main menu's bindable state: two alarm counters and a flag for a new shop tab, in one
 * shared instance made on first use of Get. Each value lives in a readonly Property object, which
 * is what bindings attach to. The plain int and bool accessors only forward to GetValue and
 * SetValue, so a write through either path reaches the same stored value.
 */
using EZData;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
    public class CDMainMenu : EZData.Context
    {
        private readonly Property<int> _privateTimelineAlarmCountProperty = new Property<int>();
        private readonly Property<int> _privateSocialAlarmCountProperty = new Property<int>();
        private readonly Property<bool> _privateIsNewShopTabProperty = new Property<bool>();

        private static CDMainMenu m_instance = null;
        /// <summary>
        /// Creates the instance on first access and returns that same object on every later call.
        /// </summary>
        public static CDMainMenu Get
        {
            get
            {
                if (m_instance == null)
                    m_instance = new CDMainMenu();
                return m_instance;
            }
        }


        public Property<int> TimelineAlarmCountProperty { get { return _privateTimelineAlarmCountProperty; } }
        public int TimelineAlarmCount
        {
            get { return TimelineAlarmCountProperty.GetValue(); }
            set { TimelineAlarmCountProperty.SetValue(value); }
        }

        public Property<int> SocialAlarmCountProperty { get { return _privateSocialAlarmCountProperty; } }
        public int SocialAlarmCount
        {
            get { return SocialAlarmCountProperty.GetValue(); }
            set { SocialAlarmCountProperty.SetValue(value); }
        }

        public Property<bool> IsNewShopTabProperty { get { return _privateIsNewShopTabProperty; } }
        public bool IsNewShopTab
        {
            get { return IsNewShopTabProperty.GetValue(); }
            set { IsNewShopTabProperty.SetValue(value); }
        }


    }
}
