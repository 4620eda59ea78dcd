/*
 * Pairs an item id with its sale count.
 */
namespace ZenteDex.Network
{
    public class SaleSummaryInfo
    {
		public int itemId;
		public int saleCount;
    }
}
