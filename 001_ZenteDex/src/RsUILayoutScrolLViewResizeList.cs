/*
 * Holds a list of Vector2 sizes; [System.Serializable] lets Unity save the list as part of
 * whichever component holds it.
 */
using UnityEngine;
using System.Collections.Generic;

//----------------------------------------------------------
// RsUILayoutScrollViewResizeList
// RsUILayoutScrollView에서 사용하는 Resize Item Size List
//----------------------------------------------------------
[System.Serializable]
public class RsUILayoutScrolLViewResizeList
{
	public List< Vector2 >	SizeList = new List< Vector2 >();
}
