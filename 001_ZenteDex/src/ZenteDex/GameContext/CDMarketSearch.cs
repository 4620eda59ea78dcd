/*
 * Keeps the visibility flag and text of the market search message widget in one shared context.
 * Only Get can create it, since the constructor is private. The text is loaded once, as a
 * localized string, when the instance is built, and SetSearchMessage changes only whether the
 * widget is shown.
 */
using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
    public class CDMarketSearch : EZData.Context
    {
        private static CDMarketSearch m_instance = null;
        public static CDMarketSearch Get
        {
            get
            {
                if (m_instance == null)
                    m_instance = new CDMarketSearch();
                return m_instance;
            }
        }

        /// <summary>
        /// This nested type is distinct from CDMarket.eSearchInfoState even though the member names
        /// match, so values cannot pass between the two without a cast.
        /// </summary>
        public enum eSearchInfoState
        {
            SearchReady,
            SearchSuccess,
            SearchFail
        }

        // 바인딩
        private readonly Property<bool> _privateIsShowSearchMessageWidgetProperty = new Property<bool>();
        private readonly Property<string> _privateSearchMessageProperty = new Property<string>();

        public Property<bool> IsShowSearchMessageWidgetProperty { get { return _privateIsShowSearchMessageWidgetProperty; } }
        public bool IsShowSearchMessageWidget
        {
            get { return IsShowSearchMessageWidgetProperty.GetValue(); }
            set { IsShowSearchMessageWidgetProperty.SetValue(value); }
        }
        public Property<string> SearchMessageProperty { get { return _privateSearchMessageProperty; } }
        public string SearchMessage
        {
            get { return SearchMessageProperty.GetValue(); }
            set { SearchMessageProperty.SetValue(value); }
        }

        private CDMarketSearch()
        {
            SearchMessage = RsString.Get(Ref_GameString.Market_BuyList_NotInMarket);
        }


        public void SetSearchMessage(bool IsShow)
        {
            IsShowSearchMessageWidget = IsShow;
        }
    }
}
