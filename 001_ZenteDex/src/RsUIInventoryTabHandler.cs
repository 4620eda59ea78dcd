/*
 * Passes this tab's inspector-set type to the inventory window's tab update.
 */
using UnityEngine;
using ZenteDex;


public class RsUIInventoryTabHandler : MonoBehaviour {
    public ZenteDex.GameData.Type_InvenTapType m_TabType;

	public void UpdateTabByType() {
	    RsUIMode.WindowInventory.UpdateInventoryTabByType(m_TabType);
    }
}
