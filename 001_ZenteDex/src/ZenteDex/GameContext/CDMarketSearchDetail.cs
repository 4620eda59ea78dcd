/*
 * Provides one shared, empty data context for the market search detail view, created on the first
 * read of Get.
 */
namespace ZenteDex.GameContext
{
    public class CDMarketSearchDetail : EZData.Context
    {
        private static CDMarketSearchDetail m_instance = null;
        public static CDMarketSearchDetail Get
        {
            get
            {
                if (m_instance == null)
                    m_instance = new CDMarketSearchDetail();
                return m_instance;
            }
        }
    }
}
