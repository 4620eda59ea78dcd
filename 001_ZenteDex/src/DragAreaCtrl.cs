/*
 * Relays input on this area: press down and release go to the object attached in ObjectManager,
 * drags go to ObjectManager and scrolling goes to the camera controller.
 */
using UnityEngine;

public class DragAreaCtrl : MonoBehaviour
{
	private void OnTriggerEnter2D(Collider2D other)
	{
		RsDebug.Log(eRsDebug.ByTed, "OnTriggerEnter2D :" + other.name, new object[0]);
	}

	private void OnPress(bool isDown)
	{
		if (isDown)
		{
			ObjectManager.instance.attachObject.OnDownObject();
		}
		else
		{
			ObjectManager.instance.attachObject.OnReleaseObject(false);
		}
	}

	private void OnDrag(UnityEngine.Vector2 delta)
	{
		ObjectManager.instance.OnDrag(delta);
	}

	private void OnScroll(float delta)
	{
		CameraCtrl.instance.OnScroll(delta);
	}
}
