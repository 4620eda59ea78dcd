/*
 * Base for field objects that relays input callbacks: a press goes to the overridable Press, a
 * drag moves the camera through CameraCtrl and then calls Drag, and a zoom uses pinch zoom on
 * Android and iPhone or scroll zoom elsewhere.
 */
using UnityEngine;

public class ObjectBase : RsFieldDepthChecker
{
	public		ObjectType					objectType;
	public		int							objectNumber;
	public		Transform					m_ObjectTransform;
	
	/// <summary>
	/// Falls back to the component's own transform whenever the field is unset.
	/// </summary>
	public		Transform					cachedTransform
	{
		get
		{
			if( m_ObjectTransform == null )
			{
				m_ObjectTransform		= transform;
			}
			
			return m_ObjectTransform;
		}
	}
	
	#region MonoBehaviour Method
	protected override void Awake()
	{
		base.Awake();
		m_ObjectTransform			= transform;
	}

	#endregion
	
	#region Method
	public void PressHandler(tk2dBaseSprite sprite, bool pressed)
	{
		Press(pressed);
	}

	public void DragHandler(Vector2 delta)
	{
		CameraCtrl.instance.OnDragCamera(delta);
		Drag();
	}

	public void ZoomHandler(float delta)
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			CameraCtrl.instance.OnZoom(delta);
		}
		else
		{
			CameraCtrl.instance.OnScroll(delta);
		}
	}

	public virtual void Press(bool pressed)
	{
	}

	public virtual void Drag()
	{

	}



	#endregion
}
