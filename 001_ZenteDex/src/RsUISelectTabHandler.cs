/*
 * Holds an item type for a tab and passes it to a callback registered through SetUpdateFunc.
 * UpdateTabByType does nothing until a callback is set.
 */
using UnityEngine;


using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameContext;
using ZenteDex.GameData;

public class RsUISelectTabHandler : MonoBehaviour {
    public ZenteDex.GameData.Ref_ItemType m_TabType;

    public delegate void _UpdateTabByItemType(Ref_ItemType ItemType);
    /// <summary>
    /// Only one callback is kept; calling SetUpdateFunc again replaces it.
    /// </summary>
    _UpdateTabByItemType UpdateTabByItemType;

    public void SetUpdateFunc(_UpdateTabByItemType UpdateTabByItemType)
    {
        this.UpdateTabByItemType = UpdateTabByItemType;
    }

    public void UpdateTabByType()
    {
        if (UpdateTabByItemType != null)
            UpdateTabByItemType(m_TabType);
    }
}
