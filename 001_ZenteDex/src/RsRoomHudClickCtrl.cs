/*
 * Turns panorama mode on when this object gets OnDoubleClick.
 */
using UnityEngine;

public class RsRoomHudClickCtrl : MonoBehaviour
{
	private void OnDoubleClick()
	{
		RsPanoramaManager.GET.PanoramaOn(true);
	}
}
