/*
 * A blank layout rect of fixed size: the constructor sets the real and view rects to the given
 * size, and the empty CalculateRelativeRect leaves that size unchanged.
 */
using UnityEngine;

//------------------------------------
// Rs UI Layout Widget
// 칸을 띄우기 위한 공백 
//------------------------------------

public class RsUILayoutSpace : RsUILayoutRect
{
	public RsUILayoutSpace( RsUILayout layout , int sizeX , int sizeY ) : base( layout , eRsLayoutAlign.Center )
	{
		mRealRect.width = sizeX;
		mRealRect.height = sizeY;
		
		mViewRect.width = sizeX;
		mViewRect.height = sizeY;
	}

	public override void CalculateRelativeRect()
	{
	}
}
