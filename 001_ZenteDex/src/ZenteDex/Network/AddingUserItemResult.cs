/*
 * Groups an added item's id and count with its new long instance ids and the resource changes it
 * caused.
 */
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class AddingUserItemResult
    {
        public int itemId;
        public int itemCnt;
        public List<long> ids;
        public ResourceResult resourceResult;
    }
}
