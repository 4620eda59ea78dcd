/*
 * Routes drags and zooms on a furniture sprite. A drag moves the attached object only in edit mode
 * with furniture selected, and pans the camera in every other case. Zoom input always goes to the
 * camera controller.
 */
using UnityEngine;

public class FurnitureDragCtrl : MonoBehaviour
{
	public tk2dBaseSprite m_SpriteObject;

	private void Awake()
	{
		// m_SpriteObject must be assigned before Awake runs.
		this.m_SpriteObject.dragHandler += new tk2dBaseSprite.DragHandler(this.DragHandler);
		this.m_SpriteObject.pressHandler += new tk2dBaseSprite.PressHandler(this.PressHandler);
		this.m_SpriteObject.zoomHandler += new tk2dBaseSprite.ZoomHandler(this.ZoomHandler);
	}

	public void PressHandler(tk2dBaseSprite sprite, bool pressed)
	{
	}

	public void DragHandler(Vector2 delta)
	{
		if (ObjectManager.instance.attachObject != null)
		{
			Debug.Log(base.gameObject.name + " / " + ObjectManager.instance.attachObject.gameObject.name);
		}
		if (ObjectManager.instance.attachObject != null && ObjectManager.instance.isEditMode && ObjectManager.instance.selectedFurniture)
		{
			ObjectManager.instance.OnDrag(delta);
		}
		else
		{
			CameraCtrl.instance.OnDragCamera(delta);
		}
	}

	public void ZoomHandler(float delta)
	{
		// On iOS and Android the delta goes to OnZoom, elsewhere to OnScroll.
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
		{
			CameraCtrl.instance.OnZoom(delta);
		}
		else
		{
			CameraCtrl.instance.OnScroll(delta);
		}
	}
}
