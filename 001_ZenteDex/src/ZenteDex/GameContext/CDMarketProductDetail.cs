/*
 * Provides one shared, empty data context for the market product detail view, created on the first
 * read of Get.
 */
namespace ZenteDex.GameContext
{
    public class CDMarketProductDetail : EZData.Context
    {
        private static CDMarketProductDetail m_instance = null;
        public static CDMarketProductDetail Get
        {
            get
            {
                if (m_instance == null)
                    m_instance = new CDMarketProductDetail();
                return m_instance;
            }
        }
    }
}
