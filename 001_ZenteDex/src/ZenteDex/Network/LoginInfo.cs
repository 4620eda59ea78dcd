/*
 * Holds three int counts of player notices and guestbook notices and unread entries.
 */
namespace ZenteDex.Network
{
    public class LoginInfo
    {
		public int playerNoticeCount;
		public int guestBookNoticeCount;
		public int guestBookUnreadCount;
    }
}
