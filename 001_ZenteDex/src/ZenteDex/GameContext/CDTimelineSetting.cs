/*
 * Holds four on/off flags for the timeline settings in a single instance created on first read of
 * Get. Each flag is stored in an EZData Property<bool>, exposed both as that object and as a plain
 * bool property that reads and writes through it. The class holds no other state and no logic, so
 * the flags keep whatever value was last assigned.
 */
namespace ZenteDex.GameContext
{
    using EZData;

    public class CDTimelineSetting : Context
    {
        private static CDTimelineSetting m_instance = null;
        public static CDTimelineSetting Get
        {
            get
            {
                // The instance is created the first time Get is read. Every later read returns
                // that same object, so the flags outlive the screen that set them.
                if (m_instance == null)
                {
                    m_instance = new CDTimelineSetting();
                }
                    
                return m_instance;
            }
        }

        /// <summary>
        /// IsShare, IsDelete, IsHide and IsReport are independent. Nothing here keeps them in step,
        /// so any combination of true and false can be stored.
        /// </summary>
        private readonly Property<bool> _privateIsShareProperty = new Property<bool>();
        public Property<bool> IsShareProperty { get { return _privateIsShareProperty; } }
        public bool IsShare
        {
            get
            {
                return IsShareProperty.GetValue();
            }
            set
            {
                IsShareProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateIsDeleteProperty = new Property<bool>();
        public Property<bool> IsDeleteProperty { get { return _privateIsDeleteProperty; } }
        public bool IsDelete
        {
            get
            {
                return IsDeleteProperty.GetValue();
            }
            set
            {
                IsDeleteProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateIsHideProperty = new Property<bool>();
        public Property<bool> IsHideProperty { get { return _privateIsHideProperty; } }
        public bool IsHide
        {
            get
            {
                return IsHideProperty.GetValue();
            }
            set
            {
                IsHideProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateIsReportProperty = new Property<bool>();
        public Property<bool> IsReportProperty { get { return _privateIsReportProperty; } }
        public bool IsReport
        {
            get
            {
                return IsReportProperty.GetValue();
            }
            set
            {
                IsReportProperty.SetValue(value);
            }
        }
    }
}
