/*
 * Keeps the timeline screen's shared state in one lazily created instance reached through Get.
 * Nearly every value sits in an EZData Property<T> and is exposed twice: as the Property object
 * itself and as a plain property that reads and writes through it. Code that assigns NoticeCount
 * and anything holding NoticeCountProperty therefore see one value. UIType and
 * SelectNoticeContentId are plain fields with no Property behind them. Apart from Get there is no
 * logic, so values change only when callers assign them, and nothing here resets them.
 */
namespace ZenteDex.GameContext
{
    using EZData;

    public class CDTimeline : Context
    {
        /// <summary>
        /// Chooses which article listing the timeline shows. The selection is stored in UIType.
        /// </summary>
        public enum UIArticleType
        {
            Main,           // 전체
            Tag,            // 해쉬태그
            Post            // 나의살롱, 워크샵, 게시됨
        }

        /// <summary>
        /// Stays null until Get is first read, and after that it holds the one instance for the
        /// rest of the process.
        /// </summary>
        private static CDTimeline m_instance = null;
        public static CDTimeline Get
        {
            get
            {
                // The first read creates the instance and every later read returns that same
                // object. State written by one screen is therefore still there when another screen
                // reads it.
                if (m_instance == null)
                {
                    m_instance = new CDTimeline();
                }
                    
                return m_instance;
            }
        }

        /// <summary>
        /// Has no Property wrapper, so nothing can bind to it the way it can to the members below.
        /// As an enum field it starts at Main, the value 0.
        /// </summary>
        public UIArticleType UIType;

        /// <summary>
        /// Each value follows the same three-part pattern: a private readonly Property object, a
        /// getter returning that object, and a plain property calling GetValue or SetValue on it.
        /// Because the field is readonly, the object handed out by IsArticleEmptyProperty is never
        /// replaced. A holder of it keeps seeing later writes.
        /// </summary>
        private readonly Property<bool> _privateIsArticleEmptyProperty = new Property<bool>();
        public Property<bool> IsArticleEmptyProperty { get { return _privateIsArticleEmptyProperty; } }
        public bool IsArticleEmpty
        {
            get
            {
                return IsArticleEmptyProperty.GetValue();
            }
            set
            {
                IsArticleEmptyProperty.SetValue(value);
            }
        }

        /// <summary>
        /// The spelling IsNoticeEmpyt is used in the field, the Property getter and the plain
        /// property alike. A rename has to change all three together.
        /// </summary>
        private readonly Property<bool> _privateIsNoticeEmpytProperty = new Property<bool>();
        public Property<bool> IsNoticeEmpytProperty { get { return _privateIsNoticeEmpytProperty; } }
        public bool IsNoticeEmpyt
        {
            get
            {
                return IsNoticeEmpytProperty.GetValue();
            }
            set
            {
                IsNoticeEmpytProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateRefreshProperty = new Property<bool>();
        public Property<bool> RefreshProperty { get { return _privateRefreshProperty; } }
        public bool Refresh
        {
            get
            {
                return RefreshProperty.GetValue();
            }
            set
            {
                RefreshProperty.SetValue(value);
            }
        }

        private readonly Property<int> _privateNoticeCountProperty = new Property<int>();
        public Property<int> NoticeCountProperty { get { return _privateNoticeCountProperty; } }
        public int NoticeCount
        {
            get
            {
                return NoticeCountProperty.GetValue();
            }
            set
            {
                NoticeCountProperty.SetValue(value);
            }
        }

        private readonly Property<string> _privateSelectTagProperty = new Property<string>();
        public Property<string> SelectTagProperty { get { return _privateSelectTagProperty; } }
        public string SelectTag
        {
            get
            {
                return SelectTagProperty.GetValue();
            }
            set
            {
                SelectTagProperty.SetValue(value);
            }
        }
        
        private readonly Property<int> _privateLoveUserCountProperty = new Property<int>();
        public Property<int> LoveUserCountProperty { get { return _privateLoveUserCountProperty; } }
        public int LoveUserCount
        {
            get
            {
                return LoveUserCountProperty.GetValue();
            }
            set
            {
                LoveUserCountProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Holds an int, not text. It is separate storage from CDTimelineWrite.RemainText, so
        /// setting one leaves the other unchanged. The same holds for IsWrite, which both classes
        /// declare.
        /// </summary>
        private readonly Property<int> _privateRemainTextProperty = new Property<int>();
        public Property<int> RemainTextProperty { get { return _privateRemainTextProperty; } }
        public int RemainText
        {
            get
            {
                return RemainTextProperty.GetValue();
            }
            set
            {
                RemainTextProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateIsWriteProperty = new Property<bool>();
        public Property<bool> IsWriteProperty { get { return _privateIsWriteProperty; } }
        public bool IsWrite
        {
            get
            {
                return IsWriteProperty.GetValue();
            }
            set
            {
                IsWriteProperty.SetValue(value);
            }
        }

        private readonly Property<bool> _privateIsWriteCommentProperty = new Property<bool>();
        public Property<bool> IsWriteCommentProperty { get { return _privateIsWriteCommentProperty; } }
        public bool IsWriteComment
        {
            get
            {
                return IsWriteCommentProperty.GetValue();
            }
            set
            {
                IsWriteCommentProperty.SetValue(value);
            }
        }


        private readonly Property<bool> _privateIsShowWriteCommentProperty = new Property<bool>();
        public Property<bool> IsShowWriteCommentProperty { get { return _privateIsShowWriteCommentProperty; } }
        public bool IsShowWriteComment
        {
            get
            {
                return IsShowWriteCommentProperty.GetValue();
            }
            set
            {
                IsShowWriteCommentProperty.SetValue(value);
            }
        }

        private readonly Property<string> _privateSympathy_titleProperty = new Property<string>();
        public Property<string> Sympathy_titleProperty { get { return _privateSympathy_titleProperty; } }
        public string Sympathy_title
        {
            get
            {
                return Sympathy_titleProperty.GetValue();
            }
            set
            {
                Sympathy_titleProperty.SetValue(value);
            }
        }

        private readonly Property<string> _privateSympathy_eaProperty = new Property<string>();
        public Property<string> Sympathy_eaProperty { get { return _privateSympathy_eaProperty; } }
        public string Sympathy_ea
        {
            get
            {
                return Sympathy_eaProperty.GetValue();
            }
            set
            {
                Sympathy_eaProperty.SetValue(value);
            }
        }

        /// <summary>
        /// Starts as string.Empty and is a plain field, so unlike SelectTag it has no Property
        /// object to bind to.
        /// </summary>
        public string SelectNoticeContentId = string.Empty;

        private readonly Property<bool> _privateIsSympathyIconProperty = new Property<bool>();
        public Property<bool> IsSympathyIconProperty { get { return _privateIsSympathyIconProperty; } }
        public bool IsSympathyIcon
        {
            get
            {
                return IsSympathyIconProperty.GetValue();
            }
            set
            {
                IsSympathyIconProperty.SetValue(value);
            }
        }
    }
}
