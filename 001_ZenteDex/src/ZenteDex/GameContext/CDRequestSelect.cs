/*
 * Declares an otherwise empty data context whose single shared instance is created lazily through
 * Get.
 */
using EZData;
namespace ZenteDex.GameContext
{
	public class CDRequestSelect : Context
	{
		public CDRequestSelect() : base()
		{
		}
		static	CDRequestSelect	m_instance	= null;
		public	static	CDRequestSelect	Get
		{
			get
			{
				if (m_instance == null)
					m_instance = new CDRequestSelect();

				return m_instance;
			}
		}
	}
}
