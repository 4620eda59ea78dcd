/*
 * Request list reply with an RsDBRequest and friend infos keyed by long.
 */
using System.Collections.Generic;

namespace ZenteDex.Network
{
    public class RES_REQUEST_LIST : Res_Base
    {
        public RsDBRequest dbRequest;
        public Dictionary<long, RsFriendInfo> FriendInfoDict;
    }
}
