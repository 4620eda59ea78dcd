/*
 * Data-binding contexts for the guest book UI. CDGuestBook and CDGuestBookWrite are singletons
 * created on first access, whose values sit in EZData Property objects that bound widgets follow
 * through plain get/set wrappers. CDGuestBook also keeps the recent entries the avatar manager
 * spawns from, and GuestBookJson is the shape it parses from an entry's content.
 */
using EZData;
using ZenteDex.Network;
using System.Collections.Generic;
using UnityEngine;


namespace ZenteDex.GameContext
{
    public class CDGuestBook : Context
    {
        /// <summary>
        /// Shared with RsFriendAvatarManager, which trims, appends and clears it; its init respawns
        /// these entries as visitor avatars.
        /// </summary>
        public List<GuestBook> recentGuestBooks = new List<GuestBook>();

        private static CDGuestBook m_instance
            = null;

        public static CDGuestBook Get
        {
            get { if (m_instance == null) { m_instance = new CDGuestBook(); } return m_instance; }
        }

        /// <summary>
        /// Each value comes in a pair: bindings attach to the readonly Property, and the int or
        /// string wrapper reads and writes through it.
        /// </summary>
        private readonly Property<int> _privateNoticeCountProperty = new Property<int>();
        public Property<int> NoticeCountProperty { get { return _privateNoticeCountProperty; } }
        public int NoticeCount
        {
            get { return NoticeCountProperty.GetValue(); }
            set { NoticeCountProperty.SetValue(value); }
        }


        private readonly Property<int> _privateUnreadArticleCountProperty = new Property<int>();
        public Property<int> UnreadArticleCountProperty { get { return _privateUnreadArticleCountProperty; } }
        /// <summary>
        /// Setting the unread count also sets the refresh flag: for the player's own guest book it
        /// is true when the count is above zero, and for a friend's guest book it is false. The
        /// flag is updated before the count.
        /// </summary>
        public int UnreadArticleCount
        {
            get { return UnreadArticleCountProperty.GetValue(); }
            set
            {
                if (RsUIMode.WindowGuestBookMain.IsMyGuestBook())
                    IsSshowRefesh = value > 0 ? true : false;
                else
                    IsSshowRefesh = false;

                UnreadArticleCountProperty.SetValue(value);
            }
        }

        private readonly Property<int> _privateUnreadCountProperty = new Property<int>();        //상단에 붙은 방명록 배지에 들어가는 안읽은 메시지 개수, 방명록 작성시 서버에서 받고, 방명록 확인시 바뀐 개수를 서버로부터 다시 받는다.
        public Property<int> UnreadCountProperty { get { return _privateUnreadCountProperty; } }
        public int UnreadCount
        {
            get { return UnreadCountProperty.GetValue(); }
            set { UnreadCountProperty.SetValue(value); }
        }

        private readonly Property<int> _privateRemainTextProperty = new Property<int>();
        public Property<int> RemainTextProperty { get { return _privateRemainTextProperty; } }

        public int RemainText
        {
            get { return RemainTextProperty.GetValue(); }
            set { RemainTextProperty.SetValue(value); }
        }

        private readonly Property<bool> _privateIsSshowRefeshProperty = new Property<bool>(false);
        public Property<bool> IsSshowRefeshProperty { get { return _privateIsSshowRefeshProperty; } }

        public bool IsSshowRefesh
        {
            get { return IsSshowRefeshProperty.GetValue(); }
            set { IsSshowRefeshProperty.SetValue(value); }
        }

        private readonly Property<string> _privateActivityTitleProperty = new Property<string>();
        public Property<string> ActivityTitleProperty { get { return _privateActivityTitleProperty; } }

        public string ActivityTitle
        {
            get { return ActivityTitleProperty.GetValue(); }
            set { ActivityTitleProperty.SetValue(value); }
        }
    }

    /// <summary>
    /// Separate singleton for the write window with its own RemainText and TitleText, independent
    /// of CDGuestBook's RemainText.
    /// </summary>
    public class CDGuestBookWrite : Context
    {
        private static CDGuestBookWrite m_instance = null;

        public static CDGuestBookWrite Get
        {
            get { if (m_instance == null) { m_instance = new CDGuestBookWrite(); } return m_instance; }
        }

        //************Ngui Databindings Implementation***************************
        private readonly Property<int> _privateRemainTextProperty = new Property<int>();
        public Property<int> RemainTextProperty { get { return _privateRemainTextProperty; } }
        public int RemainText
        {
            get { return RemainTextProperty.GetValue(); }
            set { RemainTextProperty.SetValue(value); }
        }

        private readonly Property<string> _privateTitleTextProperty = new Property<string>();
        public Property<string> TitleTextProperty { get { return _privateTitleTextProperty; } }
        public string TitleText
        {
            get { return TitleTextProperty.GetValue(); }
            set { TitleTextProperty.SetValue(value); }
        }
    }

    /// <summary>
    /// Parsed from a guest book entry's content JSON; avatarJson is itself JSON parsed again into
    /// GameFeed_Avatar, and a userId starting with "npc" stops a visitor spawn.
    /// </summary>
    public class GuestBookJson
    {
        public string userId;
        public string nickName;
        public int level;
        public string profileUrl;
        public string avatarJson;
        public string content;
    }
}
