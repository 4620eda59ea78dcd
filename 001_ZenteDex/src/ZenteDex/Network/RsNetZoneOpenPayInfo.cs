/*
 * Plain holder of the gold, heart and cash amounts, the item-paid amounts and a pass cash amount
 * for opening a zone.
 */
namespace ZenteDex.Network
{
    public class RsNetZoneOpenPayInfo
    {
        public int GoldValue;
        public int HeartValue;
        public int CashValue;
        public int ItemGoldValue;
        public int ItemHeartValue;
        public int ItemCashValue;
        public int PassCashValue;
    }
}
