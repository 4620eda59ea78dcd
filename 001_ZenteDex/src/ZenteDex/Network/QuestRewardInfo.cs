/*
 * Flat totals of exp, gold, heart and cash, plus a zone id.
 */
namespace ZenteDex.Network
{
    public class QuestRewardInfo
    {
        public int exp;
        public int gold;
        public int heart;
        public int cash;
        public int zoneId;
    }
}
