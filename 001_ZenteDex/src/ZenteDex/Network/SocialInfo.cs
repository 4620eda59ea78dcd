/*
 * Two FriendInfo lists: friends and follows.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class SocialInfo
    {
        public List<FriendInfo> friends;
        public List<FriendInfo> follows;
    }
}
