/*
 * Holds a friend-add tab type and passes it to a callback registered through SetUpdateFunc.
 * UpdateTabByType does nothing until a callback is set.
 */
using UnityEngine;


using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameContext;
using ZenteDex.GameData;

public class RsUIFriendTabHandler : MonoBehaviour {
	public eFriendAddTabType m_TabType;

	public delegate void _UpdateTabByItemType(eFriendAddTabType TabType);
	/// <summary>
	/// Only one callback is kept; a later SetUpdateFunc call replaces the earlier one.
	/// </summary>
	_UpdateTabByItemType UpdateTabByItemType;

	public void SetUpdateFunc(_UpdateTabByItemType UpdateTabByItemType) {
		this.UpdateTabByItemType = UpdateTabByItemType;
	}

	public void UpdateTabByType() {
		if (UpdateTabByItemType != null)
			UpdateTabByItemType(m_TabType);
	}
}
