/*
 * Passes this tab's market tab type to the market main window's tab update.
 */
using UnityEngine;

public class RsUIMarketTabHandler : MonoBehaviour {
    public eMarketTabType m_TabType;

    public void UpdateTabByType() {
        RsUIMode.WindowMarketMain.UpdateRequestSelectTabByType(m_TabType);
    }
}
