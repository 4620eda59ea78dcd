/*
 * Caches per-frame mesh snapshots: vertex, color and UV arrays, plus submesh materials and
 * submeshes. They sit in one static lookup keyed by kind, then instance ID, then animation ID,
 * ending in a fixed-length array indexed by frame. AddMeshCashingInfo creates any missing level on
 * demand and sizes the frame array from the maxFrame given on the first insert for that animation.
 * GetMeshCashingInfo walks the same keys and returns null at any missing level or out-of-range
 * frame. ClearMeshCashingInfo drops one instance's animations under a kind, and every caller
 * shares the same static dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class RsSkeletonMeshInfo
{
	public List<Material> submeshMaterials = new List<Material>();
	public List<Submesh> submeshes = new List<Submesh>();
	
	public Vector3[] vertices;
	public Color32[] colors;
	public Vector2[] uvs;

	/// <summary>
	/// The material and submesh entries go into this object's own lists, so later adds or removes
	/// on the caller's lists do not reach it, while the three arrays are held by reference.
	/// </summary>
	public RsSkeletonMeshInfo( Vector3[] ver , Color32[] col , Vector2[] uv 
	                          , List<Material> mats
	                          , List<Submesh> subs )
	{
		vertices = ver;
		colors = col;
		uvs = uv;
		
		submeshMaterials.Clear();		
		foreach( var mat in mats )
		{
			submeshMaterials.Add( mat );
		}
		
		submeshes.Clear();		
		foreach( var sub in subs )
		{
			submeshes.Add( sub );
		}
	}

};

public static class RsSkeletonMeshCashingMgr // 캐쉬가 되기전에 해당 메쉬를 저장하는 정보
{
	public static bool IsCashingMode = false;	

	public static int CashingFrameForSeconds = 30;

	/// <summary>
	/// Nesting order is kind, then instance ID, then animation ID, mapping to an array whose index
	/// is the frame number.
	/// </summary>
	static Dictionary<int ,Dictionary< int  , Dictionary< int  , RsSkeletonMeshInfo[] >>> CashingInfoDic 
	= new Dictionary<int ,Dictionary< int  , Dictionary< int  , RsSkeletonMeshInfo[] >>> ();

	/// <summary>
	/// Returns true only when the instance entry existed and was removed; the kind entry stays in
	/// place even if it is left empty.
	/// </summary>
	public static bool ClearMeshCashingInfo ( int kind  , int instID )
	{
		Dictionary<int ,Dictionary< int  , RsSkeletonMeshInfo[] >> animdic = null;

		if( true == CashingInfoDic.TryGetValue( kind , out animdic  ) )
		{

			Dictionary< int  , RsSkeletonMeshInfo[] > curAnimDic = null;

			if( true == animdic.TryGetValue( instID , out curAnimDic  ) )
			{
				animdic.Remove( instID );

				return true;
			}
		}
	
		return false;
	}


	public static bool AddMeshCashingInfo( int kind  , int instID , int animID , int frame , int maxFrame ,  RsSkeletonMeshInfo newinfo )
	{
		// Frame must lie in 0..maxFrame-1, so with maxFrame 30, frames 0 to 29 are accepted and 30
		// or -1 return false without storing anything.
		if( maxFrame <= 0 || frame >= maxFrame || frame < 0  ) 
		{
			return false;
		}

		Dictionary<int ,Dictionary< int  , RsSkeletonMeshInfo[] >> animdic = null;

		if( false == CashingInfoDic.TryGetValue( kind , out animdic  ) )
		{
			animdic = new Dictionary<int ,Dictionary< int  , RsSkeletonMeshInfo[] >>() ;

			CashingInfoDic[ kind ] = animdic;
		}


		Dictionary< int  , RsSkeletonMeshInfo[] > curAnimDic = null;

		if( false == animdic.TryGetValue( instID , out curAnimDic  ) )
		{
			curAnimDic = new Dictionary< int  , RsSkeletonMeshInfo[] >();

			animdic[ instID ] = curAnimDic;
		}


		RsSkeletonMeshInfo[] cashingFrameInfo = null;

		if( false == curAnimDic.TryGetValue( animID , out cashingFrameInfo  ) )
		{
			// The array keeps the length from the first maxFrame seen for this animation; later
			// maxFrame values only feed the range check above.
			cashingFrameInfo = new RsSkeletonMeshInfo[ maxFrame ];

			curAnimDic[ animID ] = cashingFrameInfo;
		}

		// Storing to a frame that already holds a snapshot replaces it.
		cashingFrameInfo[ frame ] = newinfo;
		return true;
	}


	public static RsSkeletonMeshInfo GetMeshCashingInfo( int kind  , int instID , int animID , int frame   )
	{
		Dictionary<int ,Dictionary< int  , RsSkeletonMeshInfo[] >> animdic = null;

		if( false == CashingInfoDic.TryGetValue( kind , out animdic  ) )
		{
			return null;
		}

		Dictionary< int  , RsSkeletonMeshInfo[] > curAnimDic = null; 
		
		if( false == animdic.TryGetValue( instID , out curAnimDic  ) )
		{
			
			return null;
		}
		
		RsSkeletonMeshInfo[] cashingFrameInfo = null;
		
		if( false == curAnimDic.TryGetValue( animID , out cashingFrameInfo  ) )
		{	
		
			return null;
		}
		// The check uses the stored array's length, so a frame past the cached range returns null
		// instead of throwing.
		if( 0 <= frame && frame < cashingFrameInfo.Length )
			return cashingFrameInfo[ frame ];
		return null;
	}

	
};
