/*
 * Per-currency money changes keyed by Ref_PriceType, plus exp and NPC gf deltas for one npcId.
 */
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class ResourceResult
    {
    	public Dictionary<Ref_PriceType, ChangingMoneyInfo> changingMoneyInfoMap;
		public int deltaExp;
        public int deltaNpcGF;
        public int npcId;
    }
}
