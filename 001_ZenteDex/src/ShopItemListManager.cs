/*
 * Singleton that keeps placement objects for a wrapping shop list and maps a wrap row's real index
 * onto an item index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShopItemListManager : MonoBehaviour {
	public static ShopItemListManager instance;
	int count;
	List<RsPlacementObject> items = new List<RsPlacementObject>();

	void Awake() {
		instance = this;
	}
	
	public void init() {
	
	}
	
	#region Wrap list
	void SetItemData(GameObject go, int wrapIndex, int realIndex) {

		count = items.Count;
		if (count == 0) return;
		
		int datacode = 0;
		
		// Positive indices count backward: with count 5, realIndex 7 gives 2*5-7=3, while
		// realIndex 5 gives 5, which wraps to 0; realIndex -7 gives 2.
		if (realIndex > 0) {
			int round = 1 + realIndex / count;
			datacode = round * count - realIndex;
			datacode = (datacode == count) ? 0 : datacode;
		} else {
			datacode = (-realIndex) % count; 
		}
		
		ShopItemCtrl cs = go.GetComponent<ShopItemCtrl>();
	}

	#endregion
	
}
