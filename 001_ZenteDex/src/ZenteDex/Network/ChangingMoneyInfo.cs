/*
 * Records one currency change: its price type, a signed long delta, the Reason and a target NPC
 * id.
 */
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class ChangingMoneyInfo
    {
        public Ref_PriceType priceType;
        public long delta;
        public Reason reason;
		public int targetNpcId;
    }
}
