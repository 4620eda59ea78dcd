/*
 * Hooks this object's DragHandler, PressHandler and ZoomHandler to a tk2d sprite's events, using
 * the sprite on the same GameObject when none is assigned.
 */
using UnityEngine;

public class ObjectEventListener : ObjectBase
{
	public tk2dBaseSprite	m_SpriteObject = null;


	protected override void Awake()
	{
		base.Awake();
		if(null == m_SpriteObject)
		{
			m_SpriteObject = GetComponent<tk2dBaseSprite>();
		}

		m_SpriteObject.dragHandler	+= DragHandler;
		m_SpriteObject.pressHandler	+= PressHandler;
		m_SpriteObject.zoomHandler	+= ZoomHandler;
	}
}
