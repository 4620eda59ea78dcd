/*
 * Collects static helpers for the game client: millisecond Unix-time conversion, vector and Bezier
 * math, transform-hierarchy searches, null-tolerant widget setters, shop price and tag display,
 * profile image loading, open-content discovery and field placement of objects. Most methods read
 * game tables through static GetData lookups and singletons such as RsGlobalUserMgr, RsNetwork and
 * RsUIMode. A few pieces of static state are shared between calls. MoveTabType links
 * ShowNotEnoughValueMsgBox to its OK callback. Cached unit words and a StringBuilder back the time
 * labels, a second builder serves GetFullName and MergeStrings, and scratch colours serve the
 * Int32 colour conversions.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public static class RsUtil
{
	/// <summary>
	/// Tick count of the Unix epoch. The three time helpers below add or subtract it, so a DateTime
	/// and a count of milliseconds since the epoch convert directly into each other.
	/// </summary>
	private const long TICKS_AT_EPOCH = 621355968000000000L;

	/// <summary>
	/// Axis bit flags for SetVectorByCalType. The combined values are ORs of the single ones, so
	/// eXY is 1|2 = 3, eXZ is 1|4 = 5 and eXYZ holds all three bits, 7.
	/// </summary>
	public const int eX = 1;
	public const int eY = 2;
	public const int eZ = 4;
	public const int eXY = 3;
	public const int eYZ = 6;
	public const int eXZ = 5;
	public const int eXYZ = 7;
	
	/// <summary>
	/// Far-off position value shared by all callers. It is a plain static field, not readonly, so
	/// an assignment anywhere changes it for every later reader.
	/// </summary>
	public static Vector3 UnUsedWorldPos = new Vector3(-10000.0f, -10000.0f, -10000.0f);
	
	//---------------------------------------------------------------------------------------------
	
	public static DateTime UnixTimeStampToDateTime( long unixTimeStamp )
	{
		// The stamp is in milliseconds, not seconds: 1500 adds 1500 * 10000 = 15,000,000 ticks to
		// the epoch, giving 1.5 s after it. The result is always marked UTC.
		return new DateTime(TICKS_AT_EPOCH + unixTimeStamp * TimeSpan.TicksPerMillisecond, DateTimeKind.Utc);
	}
	
	public static long DateTimeToUnixTimeStamp( this DateTime obj )
	{
		// Inverse of UnixTimeStampToDateTime, also in milliseconds. The Kind of obj is not
		// consulted, so the raw tick count is used as it stands, and integer division drops any
		// sub-millisecond ticks.
		return (obj.Ticks - TICKS_AT_EPOCH) / TimeSpan.TicksPerMillisecond;
	}

	public static DateTime AddedDateTime(this DateTime startTime, long unixTimeStamp)
	{
		// Adds a millisecond offset to startTime and marks the result UTC, whatever Kind startTime
		// had. A negative offset moves the time backwards.
		return new DateTime(startTime.Ticks + unixTimeStamp * TimeSpan.TicksPerMillisecond, DateTimeKind.Utc);
	}
		
	//---------------------------------------------------------------------------------------------
	
	public static void ApplicationQuit(bool debugOptionSetting = false, eRsDebug forceOption = eRsDebug.Error)
	{
		Application.Quit();
	}
	
	public static void ApplicationPasue()
	{
	}

	//---------------------------------------------------------------------------------------------
	
	public static Vector3 SetVectorByCalType( Vector3 pos,
											  Vector3 newPos,
											  int calType )
	{
		// Starts from a copy of pos and overwrites only the axes whose flag bit is set in calType.
		// With eXZ (5) the result takes x and z from newPos and keeps y from pos, and a calType of
		// 0 returns pos unchanged.
		Vector3 resetPos = pos;
		
		if ( ( calType & eX ) != 0 )
			resetPos.x = newPos.x;

		if ( ( calType & eY ) != 0 )
			resetPos.y = newPos.y;

		if ( ( calType & eZ ) != 0 )
			resetPos.z = newPos.z;

		return resetPos;
	}
	
	
	public static float LerpPow(float start, float end, float f, float pow)
	{	
		// f is clamped to 0..1 before the power, so the result stays within start..end. With pow 2
		// and f 0.5 the weight becomes 0.25, so lerping 0 to 100 gives 25. A pow below 1
		// front-loads the motion instead.
		f = Mathf.Clamp01(f);
		f = Mathf.Pow(f, pow);
		return Mathf.Lerp(start, end, f);
	}

	public static Vector3 LerpPow(Vector3 start, Vector3 end, float f, float pow)
	{	
		// No clamp is applied before the power here. Vector3.Lerp clamps the final weight to 0..1,
		// so for f above 1 and a positive pow the result sits at end.
		f = Mathf.Pow(f, pow);
		return Vector3.Lerp(start, end, f);
	}

	//---------------------------------------------------------------------------------------------
	
	public static void InitLocal( Transform trans )
	{
		// Resets position, rotation and scale relative to the parent, so the object sits exactly
		// on its parent's pivot. FindChildOrMake calls this after reparenting a new child.
		trans.localPosition = Vector3.zero;
		trans.localRotation = Quaternion.identity;
		trans.localScale = Vector3.one;
	}
	
	//---------------------------------------------------------------------------------------------
	
	public static Vector2 ComputeBezier3( Vector2 p1,
										  Vector2 p2,
										  Vector2 p3,
										  float   mu)
	{
		// Quadratic Bezier, whose weights (1-mu)^2, 2(1-mu)mu and mu^2 always sum to 1. At mu 0
		// the result is p1 and at mu 1 it is p3. At mu 0.5 the weights are 0.25, 0.5 and 0.25, so
		// p2 pulls the curve without being passed through.
		float u, squAMu, squMu;
		
        squAMu	= mu * mu;
		u		= 1 - mu;
        squMu	= u * u;
		
		Vector2 p;
        p.x = p1.x * squMu + 2 * p2.x * u * mu + p3.x * squAMu;
        p.y = p1.y * squMu + 2 * p2.y * u * mu + p3.y * squAMu;
        return p;
    }

    /// <summary>
    /// Applies the same quadratic weights as ComputeBezier3 to all three axes.
    /// </summary>
    public static Vector3 ComputeBezier3ToVec3(Vector3 p1,
                                                Vector3 p2,
                                                Vector3 p3,
                                                float mu)
    {
        float u, squAMu, squMu;

        squAMu = mu * mu;
        u = 1 - mu;
        squMu = u * u;

        Vector3 p;
        p.x = p1.x * squMu + 2 * p2.x * u * mu + p3.x * squAMu;
        p.y = p1.y * squMu + 2 * p2.y * u * mu + p3.y * squAMu;
        p.z = p1.z * squMu + 2 * p2.z * u * mu + p3.z * squAMu;
        return p;
    }

    //---------------------------------------------------------------------------------------------

    public static Vector2 ComputeBezier4( Vector2 p1, 
											Vector2 p2,
											Vector2 p3, 
											Vector2 p4,
											float mu)		
	{
		// Cubic Bezier with weights (1-mu)^3, 3mu(1-mu)^2, 3mu^2(1-mu) and mu^3. At mu 0.5 they
		// are 0.125, 0.375, 0.375 and 0.125. The curve starts at p1, ends at p4 and is only pulled
		// toward p2 and p3. mu is not clamped, so values outside 0..1 extrapolate.
		Vector2 p;

		float u		= 1.0f - mu;
		float u2	= u * u;
		float u3	= u2 * u;

		float mu2	= mu * mu;
		float mu3	= mu2 * mu;


		float cubeA	= 3 * mu	* u2;
		float cubeB = 3 * mu2	* u;
		
		p.x = (u3 * p1.x) + (cubeA * p2.x) + (cubeB * p3.x) + (mu3 * p4.x);
		p.y = (u3 * p1.y) + (cubeA * p2.y) + (cubeB * p3.y) + (mu3 * p4.y);

		return p;
	}

    /// <summary>
    /// Takes Vector3 points but evaluates only x and y and returns a Vector2, so the z components
    /// of the inputs are ignored.
    /// </summary>
    public static Vector2 ComputeBezier4(Vector3 p1, Vector3 p2, Vector3 p3, Vector3 p4, float mu)
    {
        Vector2 p;

        float u = 1.0f - mu;
        float u2 = u * u;
        float u3 = u2 * u;

        float mu2 = mu * mu;
        float mu3 = mu2 * mu;


        float cubeA = 3 * mu * u2;
        float cubeB = 3 * mu2 * u;

        p.x = (u3 * p1.x) + (cubeA * p2.x) + (cubeB * p3.x) + (mu3 * p4.x);
        p.y = (u3 * p1.y) + (cubeA * p2.y) + (cubeB * p3.y) + (mu3 * p4.y);

        return p;
    }

    /// <summary>
    /// Three-axis form of the cubic weights used by ComputeBezier4.
    /// </summary>
    public static Vector3 ComputeBezier4ToVec3(Vector3 p1,
											Vector3 p2,
											Vector3 p3,
											Vector3 p4,
											float mu)
	{
		Vector3 p;
		
		float u		= 1.0f - mu;
		float u2	= u * u;
		float u3	= u2 * u;
		
		float mu2	= mu * mu;
		float mu3	= mu2 * mu;
		
		
		float cubeA	= 3 * mu	* u2;
		float cubeB = 3 * mu2	* u;
		
		p.x = (u3 * p1.x) + (cubeA * p2.x) + (cubeB * p3.x) + (mu3 * p4.x);
		p.y = (u3 * p1.y) + (cubeA * p2.y) + (cubeB * p3.y) + (mu3 * p4.y);
		p.z = (u3 * p1.z) + (cubeA * p2.z) + (cubeB * p3.z) + (mu3 * p4.z);
		
		return p;
	}
    
	//---------------------------------------------------------------------------------------------
	
	public static List<T> FindInParentsAll<T>(GameObject go) where T : UnityEngine.Component
	{
		List<T> comp = new List<T>();

		// A null go yields null rather than the empty list, so callers must check for both
		// outcomes.
		if (go == null) return null;
		T t = go.GetComponent<T>();
		
		// If go itself carries T, only that one is returned and ancestors are not searched.
		// Otherwise every ancestor holding T is collected, nearest first. GetComponent returns at
		// most one T per object.
		if (t == null)
		{
			for (Transform trans = go.transform.parent; trans != null; trans = trans.parent)
			{
				t = trans.gameObject.GetComponent<T>();
				if (t != null)
				{
					comp.Add(t);
				}
			}
		}
		else
		{
			comp.Add(t);
		}
		
		return comp;
	}
	
	public static T FindInParents<T>(GameObject go) where T : UnityEngine.Component
	{
		// Returns the T nearest to go, checking go itself first. The loop condition stops at the
		// first ancestor holding T, or yields null once the scene root is passed.
		if (go == null) return null;
		var comp = go.GetComponent<T>();
		
		if (comp == null)
		{
			for (Transform t = go.transform.parent; t != null && comp == null; t = t.parent)
				comp = t.gameObject.GetComponent<T>();
		}
		
		return comp;
	}

	public static T FindInRoot<T>(GameObject go) where T : UnityEngine.Component
	{
		if (go == null) return null;
		
		// Walks up to the object with no parent and returns that root's T or null. Objects in
		// between are not examined, and go itself counts as the root when it has no parent.
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			if (t.parent == null)
				return t.gameObject.GetComponent<T>();
		}
		
		return null;
	}
	
	public static Transform FindChild( Transform find,
										string name,
										bool bConstainsName = false,
										bool bRecursive = true )
	{
		Transform trans;
		
		// Depth-first and pre-order: each child's name is tested before its subtree is searched. A
		// match deep inside an earlier sibling therefore wins over a later direct child. With
		// children A (holding a grandchild X) and X, the grandchild under A is returned.
		for ( int i=0; i<find.childCount; ++i )
		{
			trans = find.GetChild( i );
			if ( bConstainsName == false )
			{
				if ( trans.name == name )
				{
					return trans;
				}
			}
			else
			{
				// In contains mode, any child whose name includes name as a substring matches,
				// using an ordinal, case-sensitive comparison.
				if ( trans.name.Contains(name) == true )
				{
					return trans;
				}
			}
			
			if( bRecursive == true )
			{
				Transform chlid = FindChild(trans, name, bConstainsName, bRecursive);
				if( chlid != null )
					return chlid;
			}
		}
		
		return null;
	}
	
	public static Transform FindChildOrMake( Transform find,
											 string name,
											 bool acitveSelf = true )
	{
		Transform trans;
		
		// Only direct children are searched here, unlike FindChild. A found child is set to the
		// requested active state before it is returned.
		for ( int i=0; i<find.childCount; ++i )
		{
			trans = find.GetChild( i );
			if ( trans.name == name )
			{
				trans.gameObject.SetActive( acitveSelf );
				
				return trans;
			}
		}
		
		GameObject childObj = new GameObject ( name );
		
		trans = childObj.transform;
		// The new child takes the parent's layer, so cameras and raycasts that filter by layer
		// treat it like its parent.
		trans.gameObject.layer = find.gameObject.layer;
		
		// Assigning parent this way keeps the world pose, which leaves arbitrary local values.
		// InitLocal below resets them, so the order of these two steps matters.
		trans.parent = find;
		trans.gameObject.SetActive( acitveSelf );
		
		InitLocal( trans );
		
		return trans;
	}
	
	public static bool RemoveChild( Transform find,
									string name )
	{
		Transform trans;
		
		for ( int i=0; i<find.childCount; ++i )
		{
			trans = find.GetChild( i );
			if ( trans.name == name )
			{
				// Only direct children are checked, and only the first match is removed. Unity
				// destroys the object after the current update, so it still appears in childCount
				// and GetChild until then.
				DestroyObject( trans.gameObject );
				return true;
			}
		}			
		
		return false;
	}

	public static Transform FindSimilarChild( Transform find, 
		                                      string name )
	{
		Transform trans;
		
		for ( int i = 0; i < find.childCount; ++i )
		{	
			trans = find.GetChild( i );
            // Names containing the search text match unless they also contain "EffNode". Excluded
            // children are still searched below, so their descendants can match.
            if (trans.name.Contains(name) == true && trans.name.Contains("EffNode") == false )
            {
                return trans;
            }
			   			    		
			Transform temp = FindSimilarChild( trans, name );
			if (temp)
				return temp;
		}
		
		return null;
	}

	public static T FindChild<T>( Transform find, string name ) where T : UnityEngine.Component
	{
		// GetComponentsInChildren includes find itself and skips inactive objects. An inactive
		// child never matches, and find can be returned if its own name equals name.
		T[] transArray = find.gameObject.GetComponentsInChildren<T>();
		for (int i = 0; i < transArray.Length; ++i)
		{
			if (transArray[i].name == name)
			{
				return transArray[i];
			}
		}
	 
		return null;
	}

	/// <summary>
	/// Collects T from descendants level by level, with curDepth 0 being the direct children.
	/// limitDepth 0 (the default) stops there, and a negative limitDepth searches the whole
	/// subtree. forceDepth, when 0 or more, collects only at that depth. With limitDepth 1 and
	/// forceDepth 1, direct children are visited but skipped and grandchildren are collected.
	/// Results are appended, and list is not cleared.
	/// </summary>
	public static void FindChildsInDepth<T>(Transform find, ref List<T> list, int limitDepth = 0, bool sortByName = false, int forceDepth = -1, int curDepth = 0) where T : UnityEngine.Component
	{
		if (sortByName)
		{
			// Only the siblings of one level are sorted, so the output is grouped by subtree
			// rather than alphabetical over the whole result.
			List<Transform> transForders = new List<Transform>();
			for(int i = 0; i < find.childCount; ++i)
			{
				Transform t = find.GetChild(i);
				if (t)
					transForders.Add(t);				
			}
			transForders.Sort(SortByName);

			foreach(var t in transForders)
			{
				if (forceDepth < 0 || forceDepth == curDepth)
				{
					T comp = t.GetComponent<T>();
					if (comp != null)
					{
						list.Add(comp);
					}
				}
				
				// Recursion happens while curDepth is below limitDepth, or always when limitDepth
				// is negative.
				if (curDepth < limitDepth || limitDepth < 0)
					FindChildsInDepth(t, ref list, limitDepth, sortByName, forceDepth, curDepth + 1);
			}
		}
		else
		{
			for (int i = 0; i < find.childCount; ++i)
			{
				Transform t = find.GetChild(i);
				
				if (forceDepth < 0 || forceDepth == curDepth)
				{
					T comp = t.GetComponent<T>();
					if (comp != null)
					{
						list.Add(comp);
					}
				}
				
				if (curDepth < limitDepth || limitDepth < 0)
					FindChildsInDepth(t, ref list, limitDepth, sortByName, forceDepth, curDepth + 1);
			}
		}
	}

	public static void FindChilds( Transform find, string name, ref List<Transform> list )
	{
		Transform trans;
		
		// Appends every descendant at any depth whose name equals name exactly, in pre-order. list
		// is not cleared first.
		for ( int i = 0; i < find.childCount; ++i )
		{	
			trans = find.GetChild( i );
   			if (trans.name == name )
   			{
   				list.Add( trans );
   			}
   			
   			FindChilds( trans, name, ref list );
		}
	}

	// 하위 오브젝트들 중 첫번째 컴포넌트 검색로직
	public static List<T> FindFirstChilds<T>(Transform find) where T : UnityEngine.Component
	{
		// GetComponentInChildren checks each direct child itself before its descendants and skips
		// inactive ones. At most one T per direct child is returned, and find's own T is never
		// included.
		List<T> resultComps = new List<T>();

		for (int i = 0; i < find.childCount; ++i)
		{
			Transform trans	= find.GetChild(i);
			if (trans != null)
			{
				T comp = trans.gameObject.GetComponentInChildren<T>();

				if (comp != null)
					resultComps.Add(comp);
			}
		}

		return resultComps;
	}
	
	public static void FindChilds<T>( Transform find, string name, ref List<T> list ) where T : UnityEngine.Component
	{
		// Works like FindChild<T> but collects every match: find itself is included and inactive
		// objects are skipped. Matches are appended to list.
		T[] transArray = find.gameObject.GetComponentsInChildren<T>();
		for (int i = 0; i < transArray.Length; ++i)
		{
			if (transArray[i].name == name)
			{
				list.Add( transArray[i] );
			}
		}
	}
	
    //---------------------------------------------------------------------------------------------
    public static string FindUnUsedChildNumberName(Transform find, string startName)
    {
        // Tries startName0, startName1 and so on against direct children only. With children Slot0
        // and Slot1 the first free name is Slot2. The loop ends because a transform has finitely
        // many children.
        int baseNum = 0;
        while (true)
        {
            string searchName = string.Format("{0}{1}", startName, baseNum);

            bool isFind = false;
            Transform trans;
            for (int i = 0; i < find.childCount; ++i)
            {
                trans = find.GetChild(i);
                if (trans != null && trans.name == searchName)
                {
                    isFind = true;
                    break;
                }
            }

            if (isFind == false)
                return searchName;

            baseNum++;
        }
    }
	
	public static int SortByName( Transform a, Transform b )
	{
		// String.Compare is culture-sensitive, so the order follows the current culture's rules
		// rather than raw character codes. FindChildsInDepth uses this as its sibling comparison.
		return String.Compare( a.name, b.name );
	}
	
	public static int SortByName<T>( T a, T b ) where T : UnityEngine.Component
	{
		return String.Compare( a.gameObject.name, b.gameObject.name );
	}
	
	public static void SortByName<T>( T[] objectArray ) where T : UnityEngine.Component
	{
		// Sorts the array in place by GameObject name, using the generic comparison above.
		System.Array.Sort( objectArray, SortByName );
	}
	
	public static T[] FindActive<T>() where T : UnityEngine.Component
	{
		// FindObjectsOfType returns only loaded, active objects of the type, searched across all
		// open scenes.
		return UnityEngine.Object.FindObjectsOfType(typeof(T)) as T[];
	}
	
	public static void SetActive( MonoBehaviour mono, bool active )
	{
		// Tolerates a null argument and calls SetActive only when activeSelf differs from the
		// request.
		if ( mono != null && mono.gameObject.activeSelf != active )
			mono.gameObject.SetActive( active );
	}
	
	public static void SetActive( GameObject obj, bool active )
	{
		if ( obj != null && obj.activeSelf != active )
			obj.SetActive( active );
	}

    public static void SetActive(UIWidget widget, bool active)
    {
        if (widget != null && widget.gameObject.activeSelf != active)
            widget.gameObject.SetActive(active);
    }

    public static bool GetActive(UIWidget widget)
    {
        // Reads activeSelf, so it returns true for a widget whose own flag is on even when a
        // parent is inactive. A null widget gives false.
        if (widget != null)
            return widget.gameObject.activeSelf;
		return false;
    }

	public static bool AddLocalInviteInfo(string uuid, bool IsOneDay = false)
	{
		// Records the invite time as milliseconds since the epoch, keyed first by the current user
		// and then by invitee uuid. The user's dictionary is created on first use, and
		// IsPossibleInviteFriend reads these entries.
		string MyUserId = RsNetwork.Get.UserID;
		if (RsGlobalLocalDBMgr.Get.InviteInfos.ContainsKey(MyUserId) == false)
			RsGlobalLocalDBMgr.Get.InviteInfos.Add(MyUserId, new Dictionary<string, long>());

		if (RsGlobalLocalDBMgr.Get.InviteInfos[MyUserId].ContainsKey(uuid) == false)
		{
			// Normal invites store the last server time. The one-day form backdates the entry by
			// (wait days - 1). With a wait of 7 days the stamp is set 6 days back, so
			// IsPossibleInviteFriend allows a new invite after about one day.
			if (IsOneDay == false)
				RsGlobalLocalDBMgr.Get.InviteInfos[MyUserId].Add(uuid, DateTimeToUnixTimeStamp(RsNetwork.PacketRecvServerTime));
			else
			{
				DateTime time = RsNetwork.PacketRecvServerTime.AddDays(-(RsServerConstants.Get.KAKAO_INVITE_WAIT_TIME_DAY - 1));
				RsGlobalLocalDBMgr.Get.InviteInfos[MyUserId].Add(uuid, DateTimeToUnixTimeStamp(time));
			}
			// When the uuid is already recorded, the method returns false and leaves the stored
			// time untouched.
			return true;
		}
		return false;
	}

	public static bool IsPossibleInviteFriend(string uuid)
	{
		string MyUserId = RsNetwork.Get.UserID;
		// No record for the current user means no invite has been stored, so inviting is allowed.
		if (RsGlobalLocalDBMgr.Get.InviteInfos.ContainsKey(MyUserId) == false)
			return true;

		if (RsGlobalLocalDBMgr.Get.InviteInfos[MyUserId].ContainsKey(uuid))
		{
			// An entry expires once stamp plus wait days is strictly earlier than the last server
			// time. The expired entry is removed here, so this query also changes the local store.
			if (UnixTimeStampToDateTime(RsGlobalLocalDBMgr.Get.InviteInfos[MyUserId][uuid]).AddDays(RsServerConstants.Get.KAKAO_INVITE_WAIT_TIME_DAY) < RsNetwork.PacketRecvServerTime)
			{
				RsGlobalLocalDBMgr.Get.InviteInfos[MyUserId].Remove(uuid);
				return true;
			}
			else
				return false;
		}

		return true;
	}



	//------------------------------------------------------------------------------------------
	public static void SetShopTagInfo(Ref_IconTagType IconTagType, UISprite TagIconSprite, UILabel TagIconLabel, int SaleRate = 0, UISprite SaleIconSprite = null, UILabel SaleIconLabel = null)
	{
		// Sets tag visibility. The sale sprite shows only for SALE. When a sale sprite is
		// supplied, a SALE tag hides the generic tag sprite and label. Without one, any tag other
		// than NONE shows them.
		bool IsSaleTag = (IconTagType == Ref_IconTagType.SALE);
		bool IsTagIconValied = (IconTagType != Ref_IconTagType.NONE);

		SetActive(SaleIconSprite, IsSaleTag);
		SetActive(TagIconSprite, (SaleIconSprite != null) ? (IsTagIconValied && !IsSaleTag) : IsTagIconValied);
		SetActive(TagIconLabel, (SaleIconSprite != null) ? (IsTagIconValied && !IsSaleTag) : IsTagIconValied);
		
		if (IsTagIconValied)
		{
			int discount = SaleRate;

			DBC_IconTagType dbcIconTagData = DBC_IconTagType.GetData((int)IconTagType);
			// If the tag row or its colour row is missing, the method logs and returns with
			// visibility already applied but the text and colour not set.
			if (dbcIconTagData == null)
			{
				RsDebug.LogError("RsUIShopSlotInfo.SetShopSlot() DBC_IconTagType.GetData({0}) is Null!", IconTagType);
				return;
			}
			SetLabelText(TagIconLabel, dbcIconTagData.Name);
			   
			DBC_ColorListData dbcColorData = DBC_ColorListData.GetData(dbcIconTagData.ColorId);
			if (dbcColorData == null)
			{
				RsDebug.LogError("RsUIShopSlotInfo.SetShopSlot() DBC_ColorListData.GetData({0}) is Null!", dbcIconTagData.ColorId);
				return;
			}
			// Table colours run 0..255 per channel and are scaled to Unity's 0..1 range, so 255
			// becomes 1.0 and 128 about 0.502.
			Color setColor = new Color(dbcColorData.ColorR / 255f, dbcColorData.ColorG / 255f, dbcColorData.ColorB / 255f, dbcColorData.ColorA / 255f);
			      
			SetWidgetColor(TagIconSprite, setColor);
			if (TagIconSprite != null)
			{
				// Anchors are recalculated after the tag has its colour and text.
				TagIconSprite.UpdateAnchors();
			}	   			   
			// The sale label receives the rate for every tag other than NONE; a SaleRate of 20
			// yields 20%.
			SetLabelText(SaleIconLabel, string.Format("{0}%", discount.ToString()));   
		}

	}

	//------------------------------------------------------------------------------------------
	public static void SetShopPriceInfo(Ref_IconTagType IconTagType, Ref_PriceType PriceType, double PriceValue, int SaleRate, UILabel PriceValueLabel, UISprite PriceIconSprite, RsUIChildWidgetAlign PriceAlign , UILabel SalePriceValueLabel = null, UISprite SaleLineSprite = null)
	{
	        
		// A positive SaleRate turns on the strike line and shows the undiscounted price in
		// SalePriceValueLabel. PriceValueLabel then gets the discounted one.
		bool bDiscount = (SaleRate > 0);

		SetActive(SaleLineSprite, bDiscount);
		SetActive(SalePriceValueLabel, bDiscount);
		       
		if (bDiscount)
		{               				
			// The #,0 pattern inserts the current culture's group separators and no decimals, so
			// 12345 prints as 12,345 in an English culture.
			SetLabelText(SalePriceValueLabel, String.Format("{0:#,0}", PriceValue));
                
			// Uses the same rounding as GetPriceValue: the cut is subtracted and the result
			// rounded up. For 999 at 15% the cut is 149.85, and 849.15 rounds up to 850.
			float priceCut = (float)(PriceValue * SaleRate * 0.01f);
			int price = (int)Mathf.Ceil((float)PriceValue - priceCut);
			SetLabelText(PriceValueLabel, string.Format("{0:#,0}", price));
		}
		else
		{
			SetLabelText(PriceValueLabel, String.Format("{0:#,0}", PriceValue));
		}
		       
		DBC_PriceType dbcPriceTypeData = DBC_PriceType.GetData((int)PriceType);
		if (dbcPriceTypeData == null)
		{
			RsDebug.LogError("RsUIShopSlotInfo.SetShopSlot() DBC_PriceType.GetData({0}) is Null!", PriceValue);
			return;
		}
	    
		// Real-money prices look for a sprite named SmallIcon plus the currency code. When the
		// atlas lacks it, the icon is hidden and a fixed currency symbol is written in front of
		// the label text instead.
		if (PriceType == Ref_PriceType.REALCASH)
		{
			string currencyType = "KRW";
	                
			string currencyIconName = "\\";
	              
			string iconName = dbcPriceTypeData.SmallIcon + currencyType;
	                
			UISpriteData spriteData = null;
			if (PriceIconSprite != null && PriceIconSprite.atlas != null)
			{
				spriteData = PriceIconSprite.atlas.GetSprite(iconName);
			}
	            
			if (spriteData != null)
			{
				SetActive(PriceIconSprite, true);
				SetSpriteName(PriceIconSprite, iconName);
			}
			else
			{
				SetActive(PriceIconSprite, false);
	              
				// This reads PriceValueLabel.text, so it must run after the price text is set
				// above; otherwise the prefix would attach to old text.
				SetLabelText(PriceValueLabel, string.Format("{0} {1}", currencyIconName, PriceValueLabel.text));	
			}
		}
		else
		{
			SetActive(PriceIconSprite, true);
			SetSpriteName(PriceIconSprite, dbcPriceTypeData.SmallIcon);
		}
	    
		// Anchors and alignment are refreshed last, after every label and icon in the row has its
		// final content and visibility.
		if (SaleLineSprite != null)
		{
			SaleLineSprite.UpdateAnchors();
		}	 
		if (PriceAlign != null)
		{
			PriceAlign.ReAlign();
		} 		
	}

    public static bool IsHaveGroupItem(int ItemId)
    {
        // Gives true when the player owns any item of the same item group, either in the inventory
        // or placed on the current field. A missing item row logs and gives false.
        DBC_ItemData dbcItemData = DBC_ItemData.GetData(ItemId);
        if (dbcItemData == null)
        {
            RsDebug.LogError("DBC_ItemData.GetData({0}) is Null!",ItemId);
            return false;
        }

        List<CDInventoryUniqItem> uniqList = RsGlobalUserMgr.Get.MyData.Inventory.GetUniqItemsbyItemGroupId(dbcItemData.ItemGroupId);
        if(uniqList != null && uniqList.Count > 0 )
            return true;

        List<CDFieldObject> placedObjList = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectsByItemGroupId(dbcItemData.ItemGroupId);
        if(placedObjList != null && placedObjList.Count > 0)
            return true;

        return false;
    }

	public static void SetActiveWithTweenPlayer(GameObject obj, bool active)
	{
		if (obj != null)
		{
			// A tween player on the object itself, not on a child, takes over showing or hiding.
			// Without one, the change is immediate.
			RsUITweenAnimPlayer tweenPlayer = obj.GetComponent<RsUITweenAnimPlayer>();
			if (tweenPlayer != null)
			{
				tweenPlayer.SetActiveWithTween(active);
			}
			else
			{
				SetActive(obj, active);
			}
		}
	}

	public static void SetActiveWithTweenPlayer(GameObject obj, bool active, bool instant, bool isSimulate = false)
	{
		if (obj != null)
		{
			// Works as the overload above but passes the instant and simulate flags on to the
			// tween player.
			RsUITweenAnimPlayer tweenPlayer = obj.GetComponent<RsUITweenAnimPlayer>();
			if (tweenPlayer != null)
			{
				tweenPlayer.SetActiveWithTween(active, instant, isSimulate);
			}
			else
			{
				SetActive(obj, active);
			}
		}
	}

	public static bool IsHaveTweenPlayer(GameObject obj)
	{
		if (obj != null)
		{
			RsUITweenAnimPlayer tweenPlayer = obj.GetComponent<RsUITweenAnimPlayer>();
			if (tweenPlayer != null)
			{
				return true;
			}
		}
		return false;
	}

	public static bool ApplyBeginValueTweenPlayer(GameObject obj, RsUITweenAnimPlayer.eTweenSelfState selfState)
	{
		if (obj != null)
		{
			// Returns the tween player's own result, or false when obj is null or has no player.
			RsUITweenAnimPlayer tweenPlayer = obj.GetComponent<RsUITweenAnimPlayer>();
			if (tweenPlayer != null && tweenPlayer != null)
			{
				return tweenPlayer.ApplyBeginValue(selfState);
			}
		}
		return false;
	}

	public static void SetActiveChilds(Transform parent, bool active)
	{
        // Applies active to every direct child without skipping unchanged ones. Deeper descendants
        // keep their own flags.
        for (int i = 0; i < parent.childCount; ++i)
	    {
            parent.GetChild(i).gameObject.SetActive(active);
	    }
	}

	public static void SetActiveWithTweenPlayerInChildren(this GameObject obj, bool active, bool instant = false)
	{
		if (obj != null)
		{
			// The true argument includes inactive objects, and obj's own player is found as well.
			// obj itself is toggled directly only when no player exists anywhere in its subtree.
			RsUITweenAnimPlayer[] tweenPlayers = obj.GetComponentsInChildren<RsUITweenAnimPlayer>(true);
			for (int i = 0; i < tweenPlayers.Length; i++)
			{
				if (tweenPlayers[i] != null)
				{
					tweenPlayers[i].SetActiveWithTween(active, instant, false);
				}
			}

			if (tweenPlayers.Length <= 0)
			{
				SetActive(obj, active);
			}
		}
	}

	public static float GetTweenSelfDuration(GameObject obj, RsUITweenAnimPlayer.eTweenSelfState selfState)
	{
		if (obj != null)
		{
			// Returns 0 when obj is null or has no tween player.
			RsUITweenAnimPlayer tweenPlayer = obj.GetComponent<RsUITweenAnimPlayer>();
			if (tweenPlayer != null)
			{
				return tweenPlayer.GetTweenSelfDuration(selfState);
			}
		}
		return 0.0f;
	}

	public static bool InvalidateUI(Transform find, bool includeChildren = true)
	{
		// If find has its own UIRect, only that one is invalidated. Otherwise the first UIRect
		// under each direct child is invalidated. The result tells whether anything was
		// invalidated.
		UIRect rect = find.gameObject.GetComponent<UIRect>();
		if (rect != null)
		{
			rect.Invalidate(includeChildren);
			return true;
		}

		List<UIRect> list = FindFirstChilds<UIRect>(find);
		foreach (var child in list)
		{
			child.Invalidate(includeChildren);
		}

		return (list.Count > 0) ? true : false;
	}

	public static bool CheckShopItemPrice(DBC_ShopGoods dbcShopGoodsData)
	{
		if(dbcShopGoodsData == null)
		{
			RsDebug.LogError("DBC_ShopGoods Is Null!");
			return false;
		}

		// ItemValue is the purchase quantity. The unit price comes from the item row, except for
		// farm types other than ONETOMULTITYPE, where the farm row supplies price and currency.
		int itemCode = dbcShopGoodsData.ItemId;
		int itemBuyCount	= dbcShopGoodsData.ItemValue;

		DBC_ItemData itemData = DBC_ItemData.GetData(itemCode);
		if(itemData == null)
		{
			RsDebug.LogError(" DBC_ItemData.GetData({0}) Is Null!", itemCode);
			return false;
		}

		

		int DisCountRate = CDShop.Get.GetDisCountByItemId(itemData.ItemId);

		int totalBuyPrice;
		Ref_PriceType buyPriceType;

		if (itemData.FarmType == Type_FarmType.NOT_FARM || itemData.FarmType == Type_FarmType.ONETOMULTITYPE)
		{
			totalBuyPrice = itemData.BuyPriceValue * itemBuyCount;
			buyPriceType  = itemData.BuyPriceType;

		}
		else
		{
			DBC_FarmData fmData = DBC_FarmData.GetData(itemData.FarmId);
			if(fmData == null)
			{
				RsDebug.LogError(" DBC_FarmData.GetData({0}) Is Null!", itemData.FarmId);
				return false;
			}

			totalBuyPrice = fmData.BuyPriceValue * itemBuyCount;
			buyPriceType  = fmData.BuyPriceType;

		}
		
		// A unit price of 120 and a count of 5 give a total of 600, which GetPriceValue then
		// reduces by the shop discount for the item.
		int discountPriceValue = GetPriceValue(totalBuyPrice, DisCountRate);

		// When PaymentPrice reports false, the matching not-enough message box opens and false is
		// returned. Success has no visible effect here.
		if(RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(buyPriceType, discountPriceValue, true) == false)
		{
			ShowNotEnoughValueMsgBox(buyPriceType);
			return false;
		}

		return true;
	}

	public static int GetPriceValue(int PriceValue, int SaleRate)
	{
		// The discount is a whole-number percent: price minus price*rate/100, rounded up with
		// Ceil. 999 at 15% gives 849.15, which rounds up to 850, and a rate of 0 returns the price
		// unchanged.
		float priceCut = (float)(PriceValue * SaleRate * 0.01f);
		int price = (int)Mathf.Ceil((float)PriceValue - priceCut);
		return price;
	}

    public static void ShowNotEnoughValueMsgBox(Ref_PriceType priceType)
    {
	    // The shop tab is stored before the box is shown, because _MoveStore reads MoveTabType
	    // when the player presses OK. ACTIONPOINT opens the CASH tab. Other price types show
	    // nothing and leave MoveTabType unchanged.
	    switch(priceType)
		{
		case ZenteDex.GameData.Ref_PriceType.GOLD :
			MoveTabType = Type_ShopTapType.GOLD;
			RsString.MsgBox(Ref_MessageBox.NotEnough_Gold, _MoveStore);
			break;
			
		case ZenteDex.GameData.Ref_PriceType.CASH :
			MoveTabType = Type_ShopTapType.CASH;
			RsString.MsgBox(Ref_MessageBox.NotEnough_Cash, _MoveStore);
			break;

		case ZenteDex.GameData.Ref_PriceType.HEART :
			MoveTabType = Type_ShopTapType.HEART;
			RsString.MsgBox(Ref_MessageBox.NotEnough_Heart, _MoveStore);
			break;

		case ZenteDex.GameData.Ref_PriceType.ACTIONPOINT :
			MoveTabType = Type_ShopTapType.CASH;
			RsString.MsgBox(Ref_MessageBox.NotEnough_Energy, _MoveStore);
			break;			
		}
    }

	//---------------------------------------------------------------------------------------------
	static Type_ShopTapType MoveTabType = Type_ShopTapType.Max;
		
	/// <summary>
	/// OK callback for the not-enough boxes. It uses the static MoveTabType set by
	/// ShowNotEnoughValueMsgBox, so the most recent call decides the tab; the initial value is Max.
	/// An open cash shop window just switches tab and refreshes its scroll. Otherwise the shop mode
	/// is begun first, so the window exists before the tab is set.
	/// </summary>
	private static void _MoveStore(RsUIMessageBox msgBox, Type_MessageBoxResult result)
	{
		switch(result)
		{
		case Type_MessageBoxResult.OK:			
			{
				if(RsUIMode.WindowShopCash.IsShowWindow)
				{
					RsUIMode.WindowShopCash.SetCashShopTab(MoveTabType);
					RsUIMode.WindowShopCash.UpdateLayoutScroll();
				}
				else
				{
					RsUIMode.Begin(eRsUIMode.Shop_Cash, RsUIMode.eOption.useWindowTask);
					RsUIMode.WindowShopCash.SetCashShopTab(MoveTabType);
				}
			}
			break;
		}
	}

    public static bool IsEnoghInventorySlot(int ItemId, int AddCount)
    {
        // Returns true when the items fit. Every false path shows a message box or an expansion
        // window as a side effect.
        DBC_ItemData dbcItemData = DBC_ItemData.GetData(ItemId, true);
        if (dbcItemData == null)
        {
            RsDebug.LogError("RsUtil.IsEnoghInventorySlot() DBC_ItemData.GetData({0}) is Null!", ItemId);
            return false;
        }

		bool IsRet = true;
        if (dbcItemData.ItemType == Ref_ItemType.CLOTHITEM)
        {
			// For clothing, the currently equipped items count as extra room on top of the
			// remaining unique slots. With 2 free slots and 1 equipped item, adding 3 passes.
			int itemCount = (RsGlobalUserMgr.Get.MyData.Char.EquipItems != null) ? RsGlobalUserMgr.Get.MyData.Char.EquipItems.Count : 0;
            if (RsGlobalUserMgr.Get.MyData.Inventory.RemainUniqueSlotCount + itemCount >= AddCount)
				return IsRet;

			// Once the dress room has reached its maximum size there is nothing to expand, so only
			// the no-space message is shown. Otherwise an expansion window or a failure message is
			// offered.
			if (RsNetGameData.Get.DressRoomSlotMaxCount <= RsGlobalUserMgr.Get.MyData.Inventory.MaxUniqueSlotCount)
			{
				RsString.MsgBox(Ref_MessageBox.Craft_Failed_No_Space);
				return false;
			}

			if(RsGlobalUserMgr.Get.MyData.Inventory.IsDressRoomInvenExpand)
			{
				RsUIMode.WindowPopupExtend.ShowDressRoomExtendWindow();
			}
			else
			{
				RsString.MsgBox(Ref_MessageBox.MailBox_Failed_No_Dressroom);
			}
			return false;
        }
        else
        {
            IsRet = RsGlobalUserMgr.Get.MyData.IsEnoughInventorySlotCount(ItemId, AddCount);
            if (IsRet)
                return IsRet;
        }

        // Other items fail the same way: at the inventory slot cap only the no-space message
        // appears, and below it the expansion window opens.
        if (RsNetGameData.Get.InventorySlotMaxCount <= RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotCount)
		{
			RsString.MsgBox(Ref_MessageBox.Craft_Failed_No_Space);
			return false;
		}
          
        RsUIMode.WindowPopupExtend.ShowInventoryExtendWindow(RsString.Get(Ref_GameString.Store_Failed_Add_Space));
		return false;
    }

    

    
   

    //==============================================================================

    public static void SetFriendChar(RsObjectHandler ObjectHandler, UserProfile userProfile, List<UserDressroomItem> equipedDressroomItems)
    {
        // Does nothing when ObjectHandler is null. Otherwise the friend's profile and equipped
        // items become a character shown with the CustomCharWithID display.
        if (ObjectHandler != null)
        {
            Dictionary<long, UserDressroomItem> equipItemDictionary = new Dictionary<long, UserDressroomItem>();
            foreach (var Item in equipedDressroomItems)
            {
                // Dictionary.Add throws on a repeated key, so the equipped list must not hold the
                // same id twice.
                equipItemDictionary.Add(Item.id, Item); 
            }
            
            CDChar customChar = new CDChar();
            customChar.SetByDB( userProfile, equipItemDictionary );

            if (customChar == null)
            {
                RsDebug.LogError("RsUtil.SetFriendChar() CDChar is Null!");
                return;
            }

            ObjectHandler.DisplayType = RsObjectHandler.eDisplay.CustomCharWithID;
            ObjectHandler.InitCustomObject(customChar);
        }
    }

    public static void SetFriendChar(RsObjectHandler ObjectHandler, RsDBChar dbChar)
    {
        if (ObjectHandler != null)
        {
            // Follows the same display path as the overload above, built from a stored character
            // record.
            CDChar customChar = new CDChar();
            customChar.SetByDB( dbChar );

            if (customChar == null)
            {
                RsDebug.LogError("RsUtil.SetFriendChar() CDChar is Null!");
                return;
            }

            ObjectHandler.DisplayType = RsObjectHandler.eDisplay.CustomCharWithID;
            ObjectHandler.InitCustomObject(customChar);
        }
    }

    public static bool IsBlockOrBlocker(string playerID)
    {
		// Which block lists are checked depends on the network kind. In either case, a block in
		// either direction gives true.
		if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			if (CDFriend.Get.IsBlockValrinorFriend(playerID) || CDFriend.Get.IsBlockerValrinorFriend(playerID))
				return true;
		}
		else
		{
			if (CDFriend.Get.IsBlockFriend(playerID) || CDFriend.Get.IsBlockMeFriend(playerID))
				return true;
		}
		return false;
    }
	
	public static void SetProfileImageMyData(string ProfileUrl, RsUIUrlImageLoader UrlLoader,UISprite DefaultProfileSprite, bool IsDomain = true, bool IsthumbnailImage = true, bool IsWaitIsNull = true)
	{
		// The URL loader and the default sprite are shown as opposites, so an empty URL shows only
		// the default sprite.
		SetActive(UrlLoader, !string.IsNullOrEmpty(ProfileUrl));
		SetActive(DefaultProfileSprite, string.IsNullOrEmpty(ProfileUrl));
		if (string.IsNullOrEmpty(ProfileUrl) == false)
		{
			if(IsthumbnailImage == true)
			{
				// The thumbnail form inserts _thumb before the extension, so a/pic.png becomes
				// a/pic_thumb.png. String.Replace changes every occurrence of the extension text
				// in the URL, not only the final one.
				var ext = System.IO.Path.GetExtension(ProfileUrl);
				ProfileUrl = ProfileUrl.Replace(ext, String.Format("{0}{1}", "_thumb", ext));
			}
			if(UrlLoader != null)
				UrlLoader.SetProfileImage(ProfileUrl, IsWaitIsNull);
		}
	}

	public static void SetProfileImage(string ProfileUrl, RsUIUrlImageLoader UrlLoader,UISprite DefaultProfileSprite = null, bool IsthumbnailImage = true, bool IsDomain = true, RsUIUrlImageLoader._OnLoadFinish onFinish = null, bool IsWaitIsNull = true)
	{
		SetActive(DefaultProfileSprite, string.IsNullOrEmpty(ProfileUrl));
		if (string.IsNullOrEmpty(ProfileUrl) == false)
		{
			if(IsthumbnailImage == true)
			{
				var ext = System.IO.Path.GetExtension(ProfileUrl);
				ProfileUrl = ProfileUrl.Replace(ext, String.Format("{0}{1}", "_thumb", ext));
			}

			string LoadUrl = String.Empty;
			// URLs starting with http are loaded as given. Other values are treated as relative
			// paths and prefixed with the configured domain when IsDomain is true.
			if(ProfileUrl.Substring(0,4) == "http") //로드할 url이 http인 경우
				LoadUrl = ProfileUrl;
			else
				LoadUrl = IsDomain == true? String.Format("{0}{1}", RsAWSMgr.Get.Domain, ProfileUrl) : ProfileUrl;

			if(UrlLoader != null)
				UrlLoader.SetProfileImage(LoadUrl, IsWaitIsNull, onFinish);
		}
		else
		{
			if(UrlLoader != null)
			{
				// With no URL, the loader's own texture is hidden and its default group shown,
				// mirroring the DefaultProfileSprite handling above.
				RsDebug.Log(eRsDebug.ByIxvatec, String.Format("RsUtil.SetProfileImage  string.IsNullOrEmpty(ProfileUrl) = {0}", string.IsNullOrEmpty(ProfileUrl)));
				SetActive(UrlLoader.m_UITexture, !string.IsNullOrEmpty(ProfileUrl));
				SetActive(UrlLoader.m_DefaultDrawGroup, string.IsNullOrEmpty(ProfileUrl));				
			}
		}
	}

	public static void SetTimelineFieldImage(string FieldImageUrl, RsUIUrlImageLoader UrlLoader, UISprite DefaultProfileSprite, bool IsthumbnailImage = true, bool reSize = false)
	{
		SetActive(DefaultProfileSprite, string.IsNullOrEmpty(FieldImageUrl));
		if (string.IsNullOrEmpty(FieldImageUrl) == false)
		{
			if(IsthumbnailImage)
			{
				var ext = System.IO.Path.GetExtension(FieldImageUrl);
				FieldImageUrl = FieldImageUrl.Replace(ext, String.Format("{0}{1}", "_thumb", ext));
			}
		}
		
		// The domain prefix is always added, and the loader is called even with no URL, in which
		// case it receives the bare domain.
		string LoadUrl = String.Format("{0}{1}", RsAWSMgr.Get.Domain, FieldImageUrl??string.Empty);
		if(UrlLoader != null) UrlLoader.SetTimelineFieldImage(LoadUrl, reSize);
	}

	public static void SetProfileImage(RsFriendInfo friendInfo, RsUIUrlImageLoader UrlLoader, UISprite DefaultProfileSprite, UISprite NpcProfileSprite = null, bool IsWaitIsNull = true)
	{
		if (friendInfo == null)
			return;

		// The NPC sprite replaces both the loaded and the default image, but only when such a
		// sprite is supplied; otherwise NPCs take the URL path like other friends. Unlike the
		// string overload, this one passes the URL on without thumbnail or domain changes.
		if (NpcProfileSprite != null && friendInfo.IsNpc == true)
		{
			SetActive(UrlLoader, false);
			SetActive(DefaultProfileSprite, false);
			SetActive(NpcProfileSprite, true);
		}
		else
		{
			SetActive(UrlLoader, !string.IsNullOrEmpty(friendInfo.GetMainProfileUrl()));
			SetActive(DefaultProfileSprite, string.IsNullOrEmpty(friendInfo.GetMainProfileUrl()));
			SetActive(NpcProfileSprite, false);
			if (string.IsNullOrEmpty(friendInfo.GetMainProfileUrl()) == false)
			{
				if(UrlLoader != null)
					UrlLoader.SetProfileImage(friendInfo.GetMainProfileUrl(), IsWaitIsNull);
			}
		}
	}

	public static void SetWidgetColor(UIWidget widget, Color color)
	{
		if (widget != null)
		{
			widget.color = color;
		}
	}

	public static void SetLabelColor(UILabel label, Color color)
	{
		if (label != null)
		{
			label.color = color;
		}
	}

	public static Color GetColorById(this int ColorId)
	{
		// Colour id 0 and ids missing from the table both yield white, so 0 works as the no-colour
		// value.
		if(ColorId == 0)
		{
			return Color.white;
		}

		DBC_ColorListData dbcColorData = DBC_ColorListData.GetData(ColorId);
		if (dbcColorData != null)
		{
			return new Color(dbcColorData.ColorR / 255f, dbcColorData.ColorG / 255f, dbcColorData.ColorB / 255f, dbcColorData.ColorA / 255f);
		}
		else
		{
			return Color.white;
		}
	}

	public static void SetEnable(UIButton button, bool enable)
	{
		if (button != null)
		{
			button.isEnabled = enable;
		}
	}

	public static void SetLabelEffectColor(UILabel label, Color color)
	{
		if (label != null)
		{
			label.effectColor = color;
		}
	}

	public static void SetLabelText(UILabel label, string text)
	{
		if (label != null)
		{
			label.text = text;
		}
	}

	public static string GetRemainTime(DateTime EndData)
	{
		// Counts whole seconds from the last server time to EndData. A past end time gives a
		// negative count.
		TimeSpan gaptime = EndData - RsNetwork.PacketRecvServerTime;

		int RestSeconds = (int)gaptime.TotalSeconds;

		return GetLabelTime(RestSeconds);
	}

	public static string GetLabelTime(int Seconds, bool IsLineAlignment = false)
	{
		// Splits seconds into days, hours, minutes and seconds; 90061 becomes 1, 1, 1 and 1.
		int Days = (Seconds / 86400);
		Seconds = (Seconds % 86400);
		int Hours = (Seconds / 3600);
		Seconds = (Seconds % 3600);
		int Minutes = (Seconds / 60);
		Seconds = (Seconds % 60);

		return GetLabelTime(Days, Hours, Minutes, Seconds, IsLineAlignment);
	}

	/// <summary>
	/// Unit words are loaded from the string table on the first GetLabelTime call and kept for the
	/// rest of the process.
	/// </summary>
	static string Time_DaysWord = null;
	static string Time_HoursWord = null;
	static string Time_MinutesWord = null;
	static string Time_SecondsWord = null;

	/// <summary>
	/// Reused by every GetLabelTime call. It is cleared at the start of each call, and the returned
	/// string is a separate copy.
	/// </summary>
	static StringBuilder Time_StringBuilder = new StringBuilder();

	public static string GetAgeText(System.DateTime birthday)
	{
        // Age is the year difference, minus one when this year's birthday has not yet come.
        // Someone born in month 8, with today in month 5 and a year gap of 24, is 23. A birthday
        // in the future is clamped to 0.
        int ageCalculator = RsTimeSystem.UtcNow.Year - birthday.Year;

        if (birthday.Month > RsTimeSystem.UtcNow.Month)
        {
            ageCalculator = ageCalculator - 1;
        }
        else if (birthday.Month == RsTimeSystem.UtcNow.Month)
        {
            if (birthday.Day > RsTimeSystem.UtcNow.Day)
            {
                ageCalculator = ageCalculator - 1;
            }
        }

        ageCalculator = Math.Max(ageCalculator, 0);

        return ageCalculator.ToString();
	}

	public static string GetLabelTime(int Days, int Hours, int Minutes, int Seconds, bool IsLineAlignment = false)
	{
		if (Time_DaysWord == null) 	Time_DaysWord = RsString.Get(Ref_GameString.Time_Day);
		if (Time_HoursWord == null) Time_HoursWord = RsString.Get(Ref_GameString.Time_Hour);
		if (Time_MinutesWord == null) Time_MinutesWord = RsString.Get(Ref_GameString.Time_Minute);
		if (Time_SecondsWord == null) Time_SecondsWord = RsString.Get(Ref_GameString.Time_Second);

		Time_StringBuilder.Remove(0, Time_StringBuilder.Length);

		// Only the two largest units are shown: days suppress minutes and seconds, and hours
		// suppress seconds. 90061 prints as 1 day 1 hour, 3725 as 1 hour 2 minutes, and 125 as 2
		// minutes 5 seconds.
		if (Days != 0)
		{
			Time_StringBuilder.Append(Days.ToString());
			Time_StringBuilder.Append(Time_DaysWord);
			Minutes = Seconds = 0;
		}
		if (Hours != 0 )
		{
			if (Time_StringBuilder.Length > 0) Time_StringBuilder.Append(" ");
			Time_StringBuilder.Append(Hours.ToString());
			Time_StringBuilder.Append(Time_HoursWord);
			Seconds = 0;
		}
		if (Minutes != 0)
		{
			if (Time_StringBuilder.Length > 0) 
            {
                // Line alignment puts a line break only before minutes and seconds. Days and hours
                // are always joined with a space.
                if (IsLineAlignment)
                    Time_StringBuilder.Append("\n");
                else
                    Time_StringBuilder.Append(" ");
            }

			Time_StringBuilder.Append(Minutes.ToString());
			Time_StringBuilder.Append(Time_MinutesWord);
		}
		if (Seconds != 0)
		{
			if (Time_StringBuilder.Length > 0) 
            {
                if (IsLineAlignment)
                    Time_StringBuilder.Append("\n");
                else
                    Time_StringBuilder.Append(" ");
            }

			Time_StringBuilder.Append(Seconds.ToString());
			Time_StringBuilder.Append(Time_SecondsWord);
		}
        // When every part is zero, the fallback prints 0 with the seconds word, so the result is
        // never empty.
        if (Time_StringBuilder.Length == 0)
        {
            Time_StringBuilder.Append(Seconds.ToString());
            Time_StringBuilder.Append(Time_SecondsWord);
        }

		return Time_StringBuilder.ToString();	
	}

	public static string GetTimelineWriteTime(long WriteDate)
	{
		return GetTimelineWriteTime(UnixTimeStampToDateTime(WriteDate));
	}

	public static string GetTimelineWriteTime(DateTime WriteDate)
	{
		string strTime = string.Empty;
		// A post's age is measured against the estimated current server time. Anything under one
		// second, including a time in the future, shows as 1 second ago.
		TimeSpan TimeDiff = RsNetwork.CalculateServerUtcNow - WriteDate;
		int RestSeconds = (int)TimeDiff.TotalSeconds;

        if (RestSeconds < 1)
            RestSeconds = 1;

		// Relative text is used below one day, with each unit rounded down: 150 seconds gives 2
		// minutes ago and 5400 seconds gives 1 hour ago.
		if (RestSeconds < 60)
		{
			strTime = String.Format(RsString.Get(Ref_GameString.Time_Second_Ago), RestSeconds);
		}
		else if (RestSeconds < 3600)
		{
			strTime = String.Format(RsString.Get(Ref_GameString.Time_Minute_Ago), RestSeconds / 60);
		}
		else if (RestSeconds < 86400)
		{
			strTime = String.Format(RsString.Get(Ref_GameString.Time_Hour_Ago), RestSeconds / 3600);
		}
		else
		{
            // From one day on, an absolute local time is shown. It uses the ko-KR culture,
            // localized year, month and day words, a 12-hour clock and the culture's AM/PM marker.
            IFormatProvider KRCultureInfo = new System.Globalization.CultureInfo("ko-KR", true);

             string format = string.Format("yyyy{0} M{1} d{2} tt hh:mm", RsString.Get(Ref_GameString.Time_Year),
                RsString.Get(Ref_GameString.Time_Month), RsString.Get(Ref_GameString.Time_Day));

             strTime = WriteDate.ToLocalTime().ToString(format, KRCultureInfo);
		}

		return strTime;
	}

	public static string GetTimeToString(DateTime WriteDate)
	{
		// Uses the same absolute format as the branch of GetTimelineWriteTime for one day and
		// older, without the relative cases.
		IFormatProvider KRCultureInfo = new System.Globalization.CultureInfo("ko-KR", true);

		 string format = string.Format("yyyy{0} M{1} d{2} tt hh:mm", RsString.Get(Ref_GameString.Time_Year),
			RsString.Get(Ref_GameString.Time_Month), RsString.Get(Ref_GameString.Time_Day));

		 return WriteDate.ToLocalTime().ToString(format, KRCultureInfo);
	}

	

	public static void SetChildLabelText(GameObject obj, string text)
	{
		// Sets only the first UILabel found, searching obj itself before its descendants and
		// skipping inactive ones.
		UILabel label = obj.GetComponentInChildren<UILabel>();
		SetLabelText(label, text);
	}

	public static void SetTexture(UITexture Texture, Texture tex)
	{
		if (Texture != null)
		{
			Texture.mainTexture = tex;
		}
	}

	public static void SetToggle(UIToggle toggle, bool value)
	{
		if (toggle != null)
		{
			toggle.value = value;
		}
	}

    public static bool IsExistModeNow(params eRsUIMode[] Modes)
    {
        // Gives true when any currently open UI mode equals any of the given modes. With no
        // arguments it returns false.
        List<eRsUIMode> list = Enumerable.ToList(Modes);

        foreach (eRsUIMode UiMode in RsUIMode.Array)
        {
            foreach (eRsUIMode mode in list)
            {
                if (UiMode == mode)
                {
                    return true;
                }
            }
        }
        return false;
    }

    //------------------------------------------------------------------------------------------
    // Logic UI의 경우 실시안 아이템 사용, 변경, 삭제로 어긋난 데이터가 있을수 있으니 검색 예외처리가 필요하다.
    public static void UpdateUIByChange()
    {
        // Refreshes each open window that depends on item data, then recomputes inventory slot
        // counts. Modes without a case are left untouched.
        foreach (eRsUIMode mode in RsUIMode.Array)
        {
            switch (mode)
            {
                case eRsUIMode.Craft_Ready:
                    RsUIMode.WindowCraftingMake.UpdateCraftingMakeWindow();
                    break;
                case eRsUIMode.Request:
                    RsUIMode.WindowRequestMain.SetByUpdateList();
                    RsUIMode.WindowRequestInfo.UpdateUIByItemChange();
                    break;
                case eRsUIMode.Upgrade_Ready:
                    RsUIMode.WindowItemUpgrade.UpdateUIByItemChange();
                    break;
            }
        }

		RsGlobalUserMgr.Get.MyData.Inventory.UpdateSlotCountInfo();
    }
    //------------------------------------------------------------------------------------------
    public static DBC_ItemData GetCraftingGetItemData(DBC_CraftingData dbcCraftingData)
    {
        int ItemCode = 0;

        // Uses the first output item of the recipe. An empty output list leaves id 0, and a
        // missing item row logs and returns null.
        if (dbcCraftingData.GetItemIdArray.Length > 0)
            ItemCode = dbcCraftingData.GetItemIdArray[0];

        DBC_ItemData dbcItemData = DBC_ItemData.GetData(ItemCode, false);

        if (dbcItemData == null)
        {
            RsDebug.LogError(eRsDebug.UI, "RsUtil.GetCraftingGetItemData() CraftingData.GetItemIdArray is Empty");
            return null;
        }

        return dbcItemData;
    }

    public static void SetItemInfo(RsObjectHandler ObjectHandler,RsUIBaseItemSlotInfo ItemSlotInfo, DBC_ItemData dbcItemData)
    {
        // Fills the slot only for a real item, one whose id is not 0. The icon is then drawn
        // through SetTk2dSprite when both the handler and the icon sprite exist. The
        // IsShowItemIcon result is not used here.
        if (ItemSlotInfo != null && dbcItemData != null && dbcItemData.ItemId != 0)
        {
            ItemSlotInfo.SetItemSlot(dbcItemData);

            bool IsShowItemIcon = false;
            if (ObjectHandler != null && ItemSlotInfo.m_ItemIconSprite != null)
            {
                SetTk2dSprite(ObjectHandler, dbcItemData, ItemSlotInfo.m_ItemIconSprite, out IsShowItemIcon);
            }
        }
    }

    public static void SetTk2dSprite(RsObjectHandler ObjectHandler, DBC_ItemData dbcItemData, UISprite IconSprite, out bool IsShowItemIcon)
    {
        // Missing inputs fall back to the 2D icon state: any spawned object is despawned, and the
        // out value says the icon should be shown.
        if (null == ObjectHandler || dbcItemData == null || null == IconSprite)
        {
            if (ObjectHandler != null)
                ObjectHandler.DespawnObject(false);

            IsShowItemIcon = true;
            
            return;
        }

        // 농장에서 수확한 아이템들이 펫이나 기타 이펙트데이터를 가지고 있어
        // 상점(루나)이나 요구사항에서 수확물이 펫으로 표시되는 문제 때문에 체크로직 수정
        if (dbcItemData.ItemType == Ref_ItemType.PLACEITEM)
        {	
            // Placeable furniture and produce are shown as a spawned field object in the UI, and
            // the flat icon is hidden. Every other case clears the handler's display ids,
            // despawns, and draws the atlas icon named after IconId.
            if (dbcItemData.PlaceType == Type_ItemPlaceType.NORMALTYPE 
                || dbcItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
            {
                RsUISortingOrderSetting sortingSetting = ObjectHandler.GetComponent<RsUISortingOrderSetting>();
                if (sortingSetting != null && null == sortingSetting.m_Widget)
                {
                    RsDebug.LogError(eRsDebug.UI, "CDCommonItemInfo.SetTk2dSprite() RsUISortingOrderSetting Sprite is Null");
                }

                ObjectHandler.SpawnFieldObjectInUI(dbcItemData.ItemId, 0, ObjectHandler.TargetNGUIRectKind); //3D Spine Object Setting
                IsShowItemIcon = false;
                 
                SetActive(IconSprite, false);
            }
            else
            {
                ObjectHandler.DisplayFarmObjectID = 0;
                ObjectHandler.DisplayFieldObjectID = 0;
                ObjectHandler.DespawnObject(false);
                
                if (null == IconSprite)
                    RsDebug.LogError(eRsDebug.UI, "CDCommonItemInfo.SetTk2dSprite() IconSprite is Null");
                
                IsShowItemIcon = true;
                SetActive(IconSprite, true);

                RsUIAtlasManager.Get.SetSpriteInfo(IconSprite, dbcItemData.AtlasType, dbcItemData.IconId.ToString());
            }
        }
        else
        {
            ObjectHandler.DisplayFarmObjectID = 0;
            ObjectHandler.DisplayFieldObjectID = 0;
            ObjectHandler.DespawnObject(false);
            
            if (null == IconSprite)
                RsDebug.LogError(eRsDebug.UI, "CDCommonItemInfo.SetTk2dSprite() IconSprite is Null");
            
            IsShowItemIcon = true;
            SetActive(IconSprite, true);

            RsUIAtlasManager.Get.SetSpriteInfo(IconSprite, dbcItemData.AtlasType, dbcItemData.IconId.ToString());
        }
    }

    public static void SetIconSkinColorBGLayer(DBC_ItemData dbcItemData, UISprite SkinColorBGLayerA, UISprite SkinColorBGLayerB, int SkinColorIdA = 0, int SkinColorIdB = 0)
    {
        bool IsShowIcon = true;
        // Each layer ends up visible only when it has a non-zero colour id and a non-empty icon
        // name. Passing 0 for SkinColorIdA or SkinColorIdB means the item's own default colour id
        // is used. dbcItemData must not be null.
        if (dbcItemData.ItemType == Ref_ItemType.PLACEITEM && (dbcItemData.PlaceType == Type_ItemPlaceType.NORMALTYPE || dbcItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE))
        {
            IsShowIcon = false;
        }

        SetActive(SkinColorBGLayerA, IsShowIcon);
        SetActive(SkinColorBGLayerB, IsShowIcon);
        
        if (SkinColorIdA == 0)
            SkinColorIdA = dbcItemData.SkinColorAId;

        if (SkinColorIdA != 0 && dbcItemData.IconId_ColorA.Length != 0)
        {
            SetActive(SkinColorBGLayerA, true);
            RsUIAtlasManager.Get.SetSpriteInfo(SkinColorBGLayerA, dbcItemData.AtlasType, dbcItemData.IconId_ColorA);

            SetWidgetColor(SkinColorBGLayerA, GetColorById(SkinColorIdA));
        }
        else
        {
            SetActive(SkinColorBGLayerA, false);
        }

        if (SkinColorIdB == 0)
            SkinColorIdB = dbcItemData.SkinColorBId;

        if (SkinColorIdB != 0 && dbcItemData.IconId_ColorB.Length != 0)
        {
            SetActive(SkinColorBGLayerB, true);
            RsUIAtlasManager.Get.SetSpriteInfo(SkinColorBGLayerB, dbcItemData.AtlasType, dbcItemData.IconId_ColorB);

            SetWidgetColor(SkinColorBGLayerB, GetColorById(SkinColorIdB));
        }
        else
        {
            SetActive(SkinColorBGLayerB, false);
        }
    }

    public static void SetCharacterAnim(RsObjectHandler ObjectHandler, eRsCharKind CharKind , int CharId, string AnimName ,string AttachedSkin = "")
    {
		// Builds a default look for the given character kind and id and loads it into the handler.
		// It then starts the named animation with an optional attached skin.
		RsCharLookDefault charLook = new RsCharLookDefault(CharKind, CharId, 0);
		ObjectHandler.InitCustomObject(charLook);
		ObjectHandler.SettingStartAnimInfo(AnimName, AttachedSkin, RsSkelAnimControl.ePlayType.AutoSetting, false);
    }

    //-------------------------------------------------------------------------------------------
    public static bool IsCanWearItem(DBC_ItemData dbcItemData)
    {
        if (dbcItemData == null)
            return false;

        // An item is wearable when any required body type, compared as an integer, equals the
        // current character id. A null item is never wearable.
        foreach (var BodyType in dbcItemData.ReqBodyTypeArray)
        {
            if ((int)BodyType == RsGlobalUserMgr.Get.MyData.Char.Char_ID)
                return true;
        }

        return false;
    }

	public static void FindOpenContents(Ref_OpenType OpenType, ref List<ContentInfo> OpenContents, int LevelUp = 0 , int ZoneID = 0)
	{
        // The output list is cleared first, so it holds only this call's results.
        OpenContents.Clear();

        // criteria is the value an open condition must equal: the level for USERLEVEL, the zone id
        // for ZONEOPEN, and -1 for other types.
        int criteria = -1;
        switch (OpenType)
        {
			case Ref_OpenType.USERLEVEL:	criteria = LevelUp; 		break;	//LevelUp		= 일반 레벨업의 ID
			case Ref_OpenType.ZONEOPEN:		criteria = ZoneID;	break;	//ZoneId 		= 지역 오픈의 ID
        }

        // For level-up checks, the passed level must equal the player's current level. Otherwise
        // the method logs and returns with the list left empty.
        if (OpenType == Ref_OpenType.USERLEVEL && RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel != criteria)
        {
            RsDebug.LogError("RsUtil.FindOpenContents() CurrrnetUserLevel != CheckLevel is Not Equal!");
            return;
        }

        List<DBC_ItemData> ItemList = DBC_ItemData.GetAll().FindAll(d => d.IsShow);
		foreach (DBC_ItemData item in ItemList)
		{			
			for (int i = 0; i < item.OpenDataIdArray.Length; i++)
			{
				DBC_OpenData OpenData = DBC_OpenData.GetData( item.OpenDataIdArray[i] );

                // An entry qualifies when one of its conditions has the requested type and value,
                // and IsCheckOpenCondition accepts all of its conditions now. Items, farms and
                // recipes are scanned only when IsShow is set; zones are scanned without that
                // filter.
                if ( ( OpenType == OpenData.OpenType ) && ( item.OpenValueArray[i] == criteria ) && ( ContextUtills.IsCheckOpenCondition(item.OpenDataIdArray, item.OpenValueArray, null) ) )
                    AddOpenContest(Ref_OpenContentType.ITEM, item.ItemId, ref OpenContents);
			}
		}
		
		List<DBC_FarmData> FarmList = DBC_FarmData.GetAll().FindAll(d => d.IsShow);
		foreach (DBC_FarmData farm in FarmList)
		{
			for (int i = 0; i < farm.OpenDataIdArray.Length; i++)
			{
				DBC_OpenData OpenData = DBC_OpenData.GetData(farm.OpenDataIdArray[i]);

                if ((OpenType == OpenData.OpenType) && (farm.OpenValueArray[i] == criteria) && (ContextUtills.IsCheckOpenCondition(farm.OpenDataIdArray, farm.OpenValueArray, null)))
                    AddOpenContest(Ref_OpenContentType.FARM, farm.FarmId, ref OpenContents);
			}
		}
		
		List<DBC_CraftingData> CraftList = DBC_CraftingData.GetAll().FindAll(d => d.IsShow);
		foreach ( DBC_CraftingData craft in CraftList )
		{
			for ( int i = 0; i < craft.OpenDataIdArray.Length; i++ )
			{
				DBC_OpenData OpenData = DBC_OpenData.GetData( craft.OpenDataIdArray[i] );
                
                if ((OpenType == OpenData.OpenType) && (craft.OpenValueArray[i] == criteria) && (ContextUtills.IsCheckOpenCondition(craft.OpenDataIdArray, craft.OpenValueArray, null)))
                {
					// A recipe contributes each of its output items, tagged CRAFTING, rather than
					// its own id.
					foreach(int ItemId in craft.GetItemIdArray)
					{
						AddOpenContest(Ref_OpenContentType.CRAFTING, ItemId, ref OpenContents);
					}
				}
			}
		}

        List<DBC_ZoneList> zoneList = DBC_ZoneList.GetAll();
        foreach (DBC_ZoneList zone in zoneList)
        {
            for (int i = 0; i < zone.OpenDataIdArray.Length; i++)
            {
                DBC_OpenData OpenData = DBC_OpenData.GetData(zone.OpenDataIdArray[i]);

                if ((OpenType == OpenData.OpenType) && (zone.OpenValueArray[i] == criteria) && (ContextUtills.IsCheckOpenCondition(zone.OpenDataIdArray, zone.OpenValueArray, null)))
                {
                    AddOpenContest(Ref_OpenContentType.ZONEOPEN, zone.ZoneId, ref OpenContents);
                }
            }
        }

		DBC_ItemData leftItemData = null;
		DBC_ItemData rightItemData = null;
        DBC_ZoneList leftZoneList = null;
        DBC_ZoneList rightZoneList = null;
		
		int LeftSortIndex = 0;
		int RightSortIndex = 0;

		// Entries are ordered by SortIndex, taken from the zone table for ZONEOPEN and from the
		// item table for every other type. The index is 0 when no row is found. List.Sort is not
		// stable, so equal indices can come out in any order.
		OpenContents.Sort(
			delegate(ContentInfo left, ContentInfo right) 
			{
                if (left.Type == Ref_OpenContentType.ZONEOPEN)
                {
                    leftZoneList = DBC_ZoneList.GetData(left.ID);
                    LeftSortIndex = leftZoneList != null ? leftZoneList.SortIndex : 0;
                }
                else
                {
				    leftItemData = DBC_ItemData.GetData(left.ID);
				    LeftSortIndex = leftItemData != null ? leftItemData.SortIndex : 0;
                }

                if (right.Type == Ref_OpenContentType.ZONEOPEN)
                {
                    rightZoneList = DBC_ZoneList.GetData(right.ID);
                    RightSortIndex = rightZoneList != null ? rightZoneList.SortIndex : 0;
                }
                else
                {
				    rightItemData = DBC_ItemData.GetData(right.ID);
				    RightSortIndex = rightItemData != null ? rightItemData.SortIndex : 0;
                } 

				return LeftSortIndex.CompareTo(RightSortIndex);
			}
		);
	}

	private static void AddOpenContest(Ref_OpenContentType Type, int Id, ref List<ContentInfo> OpenContents)
	{
		// For farms the comparison uses the farm's first output item, so a farm and the item it
		// produces count as the same content.
		int CheckItemId = Id;
		if (Type == Ref_OpenContentType.FARM)
		{
			DBC_FarmData fmData = DBC_FarmData.GetData(Id);
			if (fmData != null && fmData.GetItemIdArray.Length > 0)
			{
				CheckItemId = fmData.GetItemIdArray[0];
			}
		}

		// The new entry is dropped when an existing entry has the same ID, has the checked item's
		// ID, or is a farm with the same first output. IDs are compared without regard to Type.
		// With farm 300 producing item 45, adding farm 300 is skipped if item 45 is already
		// listed.
		foreach (ContentInfo content in OpenContents)
		{
            if (content.ID == Id)
            {
                return;
            }
			if (content.ID == CheckItemId)
			{
				return;
			}
			if (content.Type == Ref_OpenContentType.FARM)
			{
				DBC_FarmData fmData = DBC_FarmData.GetData(content.ID);
				if (fmData != null && fmData.GetItemIdArray.Length > 0 && fmData.GetItemIdArray[0] == CheckItemId)
				{
					return;
				}
			}
		}

		ContentInfo info = new ContentInfo();
		info.Type = Type;
		info.ID = Id;


		OpenContents.Add(info);
	}

	public static void SetSpriteName(UISprite sprite, string name, bool makePixelPerfect = false)
	{
		if (sprite != null)
		{
            // When makePixelPerfect is set, the sprite is resized to its atlas size after the name
            // change.
            sprite.spriteName = name;
            if (makePixelPerfect)
            {
                sprite.MakePixelPerfect();
            }
		}
	}

	public static void SetSpriteAmount(UISprite sprite, float fillamount)
	{
		if (sprite != null)
		{
			// The fill is clamped to 0..1, so 1.3 fills fully and -0.2 empties.
			sprite.fillAmount = Mathf.Clamp01(fillamount);
		}
	}

	public static void SetGaugeAmount(RsUIGauge gauge, float fillamount, bool force)
	{
		if (gauge != null)
		{
			// force writes through fillAmountForce instead of fillAmount.
			if (!force)
				gauge.fillAmount = fillamount;
            else
                gauge.fillAmountForce = fillamount;
		}
	}

	public static void SetGaugeAmount(RsUIGauge gauge, float start, float goal)
	{
		if (gauge != null)
		{
			gauge.UpdateAmount(start, goal);
		}
	}

	public static Vector3 GetRelativeScaleUIRoot(GameObject go)
	{
		// Multiplies local scales from go upward, stopping before the first UIRoot; scales of 2
		// and 0.5 on the way give 1. Without any UIRoot above, the product runs to the scene root.
		// A null go gives one on every axis.
		Vector3 localScale = Vector3.one;
		if (go == null) return localScale;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			var UIRoot = t.gameObject.GetComponent<UIRoot>();
			if (UIRoot == null)
			{
                localScale.x *= t.localScale.x;
                localScale.y *= t.localScale.y;
                localScale.z *= t.localScale.z;
			}
			else
			{
				return localScale;
			}
		}

		return localScale;
	}

    public static void ReAlign(RsUIChildWidgetAlign align, int count)
    {
        if (align != null)
        {
            // All children are activated first. The first count children then stay active and the
            // rest are turned off, so with 5 children and count 3 only the first three remain.
            // ReAlign then lays out the active ones.
            SetActiveChilds(align.transform, true);

            for (int i = 0; i < align.transform.childCount; i++)
            {
                var child = align.transform.GetChild(i);
                if (child == null)  continue;
                
                if (i < count)
                    child.gameObject.SetActive(true);
                else
                    child.gameObject.SetActive(false);
            }

            align.ReAlign();
        }
    }

    #region Gray Scale

    public static void SetGrayScale(GameObject go, bool grayScale, bool childAll = false)
    {
        // Without childAll, only the UISprite on go itself changes. With it, every UISprite below
        // go, inactive ones included, is switched.
        if (childAll == false)
            RsUtil.SetGrayScale(go.GetComponent<UISprite>(), grayScale);
        else
        {
            UISprite[] sprites = go.GetComponentsInChildren<UISprite>(true);
            for (int i = 0; i < sprites.Length; i++)
                RsUtil.SetGrayScale(sprites[i], grayScale);
        }
    }

    public static void SetGrayScale(UISprite sp, bool grayScale)
    {
        if (sp != null)
        {
            // An atlas is swapped only when the pair links both ways. To switch on, the gray atlas
            // must name the current atlas as its replacement. To switch back, the current atlas
            // must be its replacement's gray atlas. A repeat call with the same flag does nothing.
            if (sp.atlas != null)
            {
                if (grayScale)
                {
                    if (sp.atlas.grayAtlas != null && sp.atlas.grayAtlas.replacement == sp.atlas)
                        sp.atlas = sp.atlas.grayAtlas;
                }
                else if (sp.atlas.replacement != null && sp.atlas.replacement.grayAtlas == sp.atlas)
                    sp.atlas = sp.atlas.replacement;
            }
            else
                RsDebug.LogError(eRsDebug.Editor, sp.gameObject, string.Format("RsUtil.SetGrayScale() is Failed!!! < UISprite[{0}].atlas is Null !!! >", sp.name));
        }
    }

    public static bool IsGrayScale(GameObject go)
    {
        return RsUtil.IsGrayScale(go.GetComponent<UISprite>());
    }

    public static bool IsGrayScale(UISprite sp)
    {
        if (sp != null)
        {
            if (sp.atlas != null)
            {
                // A sprite counts as gray when its current atlas is the gray atlas of its
                // replacement. A null sprite or atlas logs and returns false.
                if (sp.atlas.replacement != null && sp.atlas.replacement.grayAtlas == sp.atlas)
                    return true;
                else
                    return false;
            }
            else
                RsDebug.LogError(eRsDebug.Editor, sp.gameObject, string.Format("RsUtil.IsGrayScale() is Failed!!! < UISprite[{0}].atlas is Null !!! >", sp.name));
        }
        else
            RsDebug.LogError(eRsDebug.Editor, "RsUtil.IsGrayScale() is Failed!!! < UISprite[{0}] is Null !!! >");

        return false;
    }

    #endregion Gray Scale

    public static void SetShineAtlas(GameObject go, bool useShineAtlas, bool childAll = false)
    {
        if (childAll == false)
            RsUtil.SetShineAtlas(go.GetComponent<UISprite>(), useShineAtlas);
        else
        {
            UISprite[] sprites = go.GetComponentsInChildren<UISprite>(true);
            for (int i = 0; i < sprites.Length; i++)
                RsUtil.SetShineAtlas(sprites[i], useShineAtlas);
        }
    }

    public static void SetShineAtlas(UISprite sp, bool useShineAtlas)
    {
        if (sp != null)
        {
            if (sp.atlas != null)
            {
                if (useShineAtlas)
                {
                    // Uses the same two-way link as SetGrayScale, with the shine atlas in place of
                    // the gray one.
                    if (sp.atlas.shineAtlas != null && sp.atlas.shineAtlas.replacement == sp.atlas)
                        sp.atlas = sp.atlas.shineAtlas;
                }
                else if (sp.atlas.replacement != null && sp.atlas.replacement.shineAtlas == sp.atlas)
                    sp.atlas = sp.atlas.replacement;
            }
            else
                RsDebug.LogError(eRsDebug.Editor, sp.gameObject, string.Format("RsUtil.SetShineAtlas() is Failed!!! < UISprite[{0}].atlas is Null !!! >", sp.name));
        }
    }

    public static bool IsShineAtlas(GameObject go)
    {
        return RsUtil.IsShineAtlas(go.GetComponent<UISprite>());
    }

    public static bool IsShineAtlas(UISprite sp)
    {
        if (sp != null)
        {
            if (sp.atlas != null)
            {
                // Mirrors IsGrayScale for the shine atlas.
                if (sp.atlas.replacement != null && sp.atlas.replacement.shineAtlas == sp.atlas)
                    return true;
                else
                    return false;
            }
            else
                RsDebug.LogError(eRsDebug.Editor, sp.gameObject, string.Format("RsUtil.IsShineAtlas() is Failed!!! < UISprite[{0}].atlas is Null !!! >", sp.name));
        }
        else
            RsDebug.LogError(eRsDebug.Editor, "RsUtil.IsShineAtlas() is Failed!!! < UISprite[{0}] is Null !!! >");

        return false;
    }

	//--------------------------------------------------------------------------------------
#region Rs_Debug
	
	public static bool IsEditorMode
	{
		get
		{
			// Always returns false, so code guarded by this property does not run.
			return false;
		}
	}

	public static void BeginSample(string title)
	{
	}

	public static void EndSample()
	{
	}
#endregion

	public static void SetLayerRecursively( GameObject obj, int newLayer )
	{
		if ( null == obj )
		{
			return;
		}
		
		obj.layer = newLayer;
		
		// Enumerating a Transform yields its direct children, inactive ones included, so the whole
		// subtree gets the layer.
		foreach ( Transform child in obj.transform ) 
		{
			if ( null == child ) 
			{
				continue;
			}
			
			SetLayerRecursively( child.gameObject, newLayer );
		}
	}
    //------------------------------------------------
    public static void SetTagRecursively(GameObject obj, string tag)
    {
        if (null == obj)
            return;

        // Unity throws for a tag that is not defined in the project's tag list, so tag must
        // already exist there.
        obj.tag = tag;

        foreach (Transform child in obj.transform)
        {
            if (null == child)
                continue;

            SetTagRecursively(child.gameObject, tag);
        }
    }


	//----------------------------------------------------------------------------------------
	/**
	* slowPercent를 TimeScale로 변경해줌. Slow모션을 직접 입력해서 변경할수 있게 한 함수
	*
	* @param slowPercent. 설정하고자하는 Slow Fractor Percentage
	* @return timeScale. 계산된 값
	*/
	public static float SlowPercentToTimeScale(float slowPercent)
	{
		// Converts a slowdown percent to a time scale: 30 gives 0.7 and 100 gives 0, a pause.
		// Values outside 0..100 are clamped first, so 150 also gives 0.
		slowPercent = Mathf.Clamp(slowPercent, 0.0f, 100.0f);
		return 1.0f - (slowPercent / 100.0f);
	}
	
	public static string TimeToString(int time)
	{
		// Hours are not wrapped at 24, so 90061 seconds prints as 25:01:01, and each field has at
		// least two digits.
		int h = time / 3600;
		time -= (h * 3600); 
		
		int m = time / 60;
		int s = time - (m * 60);
		return String.Format("{0:D2}:{1:D2}:{2:D2}", h, m, s);
	}
	
	public static string pathForDocumentsFile(string filename)
	{
		// iOS uses the persistent data folder itself. Android uses the parent of the persistent
		// data folder, and other platforms the parent of the data folder, each cut at the last
		// forward slash.
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			string path = Application.persistentDataPath;
			return System.IO.Path.Combine (path, filename);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            string path = Application.persistentDataPath;
            path = path.Substring(0, path.LastIndexOf('/'));
            return System.IO.Path.Combine(path, filename);
        }
		else
		{
			string path = Application.dataPath;
			path = path.Substring(0, path.LastIndexOf('/'));
			return System.IO.Path.Combine(path, filename);
		}
	}
	
	public static T[] AddItemToArray<T>(this T[] original, T itemToAdd)
	{
	     // Returns a new array one longer, with itemToAdd last. original is left unchanged, so
	     // callers must keep the returned array.
	     T[] newArray = new T[original.Length + 1];
	     for (int i=0; i<original.Length; i++)
	     {
	        newArray[i] = original[i];
	     }
	     newArray[newArray.Length-1] = itemToAdd;
	     return newArray;
	}
	
	public static System.DateTime stringToDateTime(string timeStr)
	{
		// Expects exactly fourteen digits in the order year, month, day, 24-hour hour, minute and
		// second; anything else throws FormatException. The result's Kind is Unspecified.
		return System.DateTime.ParseExact(timeStr, "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture);
	}
	
	public static Color CreateColor(float r, float g, float b)
	{
		// Takes channels in 0..255 and scales them to 0..1 with alpha 1, so 255, 128, 0 becomes 1,
		// about 0.502, 0.
		return new Color(r / 255.0f , g / 255.0f, b / 255.0f);
	}
	
	public static GameObject GetPrefab( string prefabPath )
	{
	    // The path is relative to a Resources folder and has no extension. A missing asset, or one
	    // that is not a GameObject, gives null.
	    return Resources.Load(prefabPath) as GameObject;
	}
	
	public static GameObject PrefabToGameObject( string prefabPath, bool usePrefabUtility = false )
	{
		GameObject prefab = Resources.Load(prefabPath) as GameObject;
		
		// Loads from Resources and leaves the null check and instantiation to the GameObject
		// overload, which uses the path only in its error text.
		return PrefabToGameObject( prefab, usePrefabUtility, prefabPath );
	}

	public static GameObject PrefabToGameObject( string prefabPath, eBundleNameType BundleNameType, bool usePrefabUtility = false )
	{
		GameObject prefab = null;

		// eBundleNameType.None means a plain Resources path. Any other kind goes through
		// ResourcesLoad, which uses only the file name part of prefabPath.
		if(BundleNameType == eBundleNameType.None)
			prefab = Resources.Load(prefabPath) as GameObject;
		else
			prefab = ResourcesLoad(prefabPath, BundleNameType) as GameObject;
		
		return PrefabToGameObject( prefab, usePrefabUtility, prefabPath );
	}
	
	/// <summary>
	/// 이미 로드되어있는 Prefab을 GameObject로 변환. 
	/// </summary>
	/// <returns>The to game object.</returns>
	/// <param name="prefab">Prefab.</param>
	/// <param name="usePrefabUtility">If set to <c>true</c> use prefab utility.</param>
	public static GameObject PrefabToGameObject( GameObject prefab, bool usePrefabUtility = false, string prefabPath = "" )
	{		
		// A null prefab logs the path and returns null instead of throwing.
		if(null == prefab)
		{			
			string strError = string.Format("PrefabToGameObject:: prefab is null {0}", prefabPath);
			
			Debug.LogError(strError);
			
			return null;
		}
		
		// Instantiate creates a new scene object with no parent, and Unity names it after the
		// prefab with a (Clone) suffix.
		return UnityEngine.Object.Instantiate<GameObject>(prefab);
	}
	
	/// <summary>
	/// 인자로 셋팅된 GameObject를 파괴함.
	/// </summary>
	/// <param name="obj">Object.</param>
	public static void DestroyObject( GameObject obj )
	{
		// Unity removes the object after the current update rather than at once.
		UnityEngine.Object.DestroyObject(obj);
	}
	
	public static void SetOrignSizeSprite( UISprite sprite )
	{
		if (sprite != null)
		{
			// Sizes the widget to the sprite's own pixel size in its atlas. The sprite must have
			// an atlas, and an unknown sprite name leaves the size unchanged.
			var data = sprite.atlas.GetSprite(sprite.spriteName);
			if (data != null)
			{
				sprite.width = data.width;
				sprite.height = data.height;
			}
		}
	}
	
	public static UITweener BeginTweenPosition( GameObject go, float duration, Vector3 pos, UITweener.Method method = UITweener.Method.Linear, UITweener.Style style = UITweener.Style.Once )
	{
		// Begin starts the tween at once; method and style are then applied to the returned
		// tweener.
		UITweener tween = TweenPosition.Begin(go, duration, pos);
		tween.method = method;
		tween.style = style;

		return tween;
	}	
	
	public static UITweener BeginTweenScale( GameObject go, float duration, Vector3 scale, UITweener.Method method = UITweener.Method.Linear, UITweener.Style style = UITweener.Style.Once )
	{
		UITweener tween = TweenScale.Begin(go, duration, scale);
		tween.method = method;
		tween.style = style;
		
		return tween;
	}
	
	//--------------------------------------------------------------------------------
	public static void RenderQueueReSet( GameObject ObjData )
	{
		if( ObjData == null )
			return;
		
		// Covers ObjData itself and its active descendants, calling RenderQueueReSet on each
		// setting found.
		var RsCharRenderQueueSetting = ObjData.GetComponentsInChildren<RsUIRenderQueueSetting>() ;
		if( RsCharRenderQueueSetting != null )
		{
			foreach( RsUIRenderQueueSetting param in RsCharRenderQueueSetting )
				param.RenderQueueReSet();
		}
	}

    public static void RenderQueueReSet(UIWidget widget)
    {
        if (widget == null)
            return;

        // Only the widget's own object is checked, not its children.
        RsUIRenderQueueSetting RsUIRenderQueueSetting = widget.GetComponent<RsUIRenderQueueSetting>();
        if (RsUIRenderQueueSetting)
        {
            RsUIRenderQueueSetting.RenderQueueReSet();
        }
    }

	//--------------------------------------------------------------------------------
	public static void ArrayToList<T>(ref T[] array, ref List<T> list)
	{
		// The list is cleared even when array is null or empty. Null entries are skipped, and the
		// object cast lets the same check compile for value types, which are never null.
		list.Clear();
		if(array != null && array.Length > 0)
		{
			for(int i = 0; i < array.Length; ++i)
			{
				if((object)array[i] != null)
					list.Add(array[i]);
			}
		}
	}
	
	public static T[] ListToArray<T>(ref List<T> list)
	{
		// An empty list yields null, not an empty array.
		if(list.Count > 0)
		{
			return list.ToArray();
		}
		
		return null;
	}


	public static string GetUnitPrefabName(string pathPrefab)
	{
		// Strips folders and extension, so Prefabs/Units/Hero.prefab gives Hero.
		return System.IO.Path.GetFileNameWithoutExtension(pathPrefab);
	}
	
	public static string GetUnitResourcePath(string pathPrefab, string folderName)
	{
		// Builds Prefabs/<folderName>/<pathPrefab>, so folder Units and path Hero give
		// Prefabs/Units/Hero.
		string pathResourcePrefab = "Prefabs/";
		pathResourcePrefab += folderName;
		pathResourcePrefab += "/";
		pathResourcePrefab += pathPrefab;
		return pathResourcePrefab;
	}
	//---------------------------------------------------------------------------------

	static System.Text.StringBuilder builder = new System.Text.StringBuilder();
	
	/// <summary>
	/// Uses the static builder shared with MergeStrings; each method clears it first and returns a
	/// copied string. Names are prepended while walking up, so the result reads from the root down,
	/// as in Root/Panel/Button, with no leading slash.
	/// </summary>
	public static string GetFullName(GameObject obj)
	{
		builder.Remove(0, builder.Length);

		for (Transform t = obj.transform; t != null; t = t.parent)
		{
			builder.Insert(0, t.name);
			if (t.parent != null)
				builder.Insert(0, "/");		
		}

		return builder.ToString();
	}

	public static string MergeStrings(string token, params string[] strParams)
	{
		builder.Remove(0, builder.Length);

		// The separator goes in only once the builder holds text, so leading empty strings vanish.
		// With a comma token, ("", "a") gives a, while ("a", "", "b") gives a,,b.
		for (int i = 0; i < strParams.Length; ++i)
		{
			if (builder.Length > 0)
				builder.Append(token);
			builder.Append(strParams[i]);
		}

		return builder.ToString();
	}

	/** 메테리얼 얻어오기.
	*
	*/
	public static List<Material> GetMaterials(Renderer tempRenderer)
	{		
		List<Material> MaterialList = new List<Material>();
		
		// Reading material and materials makes Unity create per-renderer material instances. The
		// list holds the single material first, then every non-null entry of materials, which also
		// begins with that material.
		if(tempRenderer.material != null)
			MaterialList.Add(tempRenderer.material);
		
		if(tempRenderer.materials != null)
		{
			for(int i = 0; i < tempRenderer.materials.Length; i++)
			{
				if(tempRenderer.materials[i] != null)
					MaterialList.Add(tempRenderer.materials[i]);	
			}			
		}

		return MaterialList;
	}
	
	public static float GetDistanceBetweenGO_X(GameObject goA, GameObject goB)
	{
		Vector3 aPos = goA.transform.position;
		Vector3 bPos = goB.transform.position;
		// Takes the absolute difference of world x only; y and z are ignored.
		float dist = aPos.x - bPos.x;
		return Mathf.Abs(dist);
	}

	
	public static string RsFmtString(string format, params System.Object[] arg)
	{
		// The builder is created on first use and then reused. AppendFormat follows string.Format
		// rules, so a placeholder index beyond the arguments throws.
		if (s_RsString == null) s_RsString = new System.Text.StringBuilder();

		s_RsString.Remove(0, s_RsString.Length);
		s_RsString.AppendFormat(format, arg);

		return s_RsString.ToString();
	}

	static System.Text.StringBuilder s_RsString = null;

	//--------------------------------------------------------------------------------

	public static IEnumerator CollapseWithDelay( GameObject go )
	{
		// Waits two frames before logging.
		yield return null;
		yield return null;

		Debug.LogError( "Editor Only Method - Collapse" );
	}

	public static void Collapse( GameObject go, bool collapse )
	{
		Debug.LogError( "Editor Only Method - Collapse" );
	}
	//-------------------------------------------------------------------------------------
	public static Color GetGradeTextColor ( Type_ItemGradeType Grade )
	{
		// SS shares the S colour, and grades without a case fall back to black.
		switch (Grade)
		{
			case Type_ItemGradeType.SS :
			case Type_ItemGradeType.S :		return new Color(  0.45490196f, 0.6784314f,	0.92941177f);
			case Type_ItemGradeType.A :		return new Color(  0.9529412f,	0.44313726f,0.34509805f);
			case Type_ItemGradeType.B :		return new Color(  0.3372549f,	0.7647059f,	0.6f);
			case Type_ItemGradeType.C :		return new Color(  0.77254903f,	0.6f,		0.5254902f);
			case Type_ItemGradeType.D :		return new Color(  0.6901961f,	0.6901961f,	0.6901961f);
			default:						return new Color(0,0,0);
		}
	}

	static Color tempColor = new Color();
	static Color32 tempColor32 = new Color32();

	public static Color Int32ToColor( int intColor )
	{
		// Unpacks an ARGB integer: bits 24-31 hold alpha, followed by red, green and blue.
		// 0x80FF0000 gives alpha 128, red 255, green 0 and blue 0. Every call overwrites the
		// static scratch colours.
		tempColor32.a = (byte)( ( intColor & 0xFF000000) >> 24 );
		tempColor32.r = (byte)( ( intColor & 0xFF0000 ) >> 16 );
		tempColor32.g = (byte)( ( intColor & 0xFF00 ) >> 8 );
		tempColor32.b = (byte)( ( intColor & 0xFF ) );
		tempColor = tempColor32;
		
		return tempColor;
	}
	
	public static int ColorToInt32 ( Color color )
	{
		// Packs the same ARGB layout after the Color to Color32 conversion scales and clamps each
		// channel to a byte. Opaque black becomes 0xFF000000, which as an int is -16777216 because
		// the alpha byte fills the sign bit.
		tempColor32 = color;
		
		return ((tempColor32.a) << 24) | ((tempColor32.r) << 16) | ((tempColor32.g) << 8) | ((tempColor32.b) << 0 );
	}

	//--------------------------------------------------------------------------------
	public static void SetUIRectDebugMode(GameObject gameObject, bool debugMode, bool isRecursive = false)
	{
		if (isRecursive)
		{
			// The recursive form covers gameObject itself and its active descendants.
			for (int i = 0; i < gameObject.GetComponentsInChildren<UIRect>().Length; i++)
			{
				gameObject.GetComponentsInChildren<UIRect>()[i].IsDebugMode = debugMode;
			}

		}
		else
		{
			UIRect uiRect = gameObject.GetComponent<UIRect>();
			if (uiRect != null)
			{
				uiRect.IsDebugMode = debugMode;
			}
		}
	}

	//--------------------------------------------------------------------------------	
	public static string Md5Sum(byte[] bytes)
	{
		// Each hash byte becomes two lowercase hex digits, padded so 0x0a prints as 0a. Sixteen
		// bytes give 32 characters, so the final PadLeft changes nothing.
		System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
		byte[] hash = md5.ComputeHash(bytes);
		string ret = string.Empty;
		for (int i = 0; i < hash.Length; i++)
		{
			ret += System.Convert.ToString(hash[i], 16).PadLeft(2, '0');
		}
		return ret.PadLeft(32, '0');
	}

	// objname->bundle list->res
	public static UnityEngine.Object ResourcesLoad(string objname, eBundleNameType BundleNameType)
	{
		string strBundleName = RsEnum.eBundleNameType_GetName(BundleNameType);
		// Folders in objname are dropped, so the lookup uses the bundle name and the bare file
		// name.
		objname = System.IO.Path.GetFileName(objname);

		try
		{
			// In bundle mode, the asset comes from the named asset bundle. Otherwise it is loaded
			// from Resources under the folder the build info gives for this bundle kind. A missing
			// folder logs and falls through to null.
			if(RsLoadAsset.Instance.buildinfo.IsBundleLoad)
				return RsLoadAsset.Instance.GetAssetBundle(strBundleName, objname);
			else
			{
				string filePath = RsLoadAsset.Instance.buildinfo.GetBundlePath(BundleNameType);
				if(filePath != null)
					return Resources.Load(string.Format("{0}/{1}", filePath , objname));
				else
					RsDebug.LogError(eRsDebug.Error, "ResourcesLoad is Null objname:{0} type:{1}", objname, strBundleName);
			}
		}
		catch(System.Exception e)
		{
			// Any exception is logged, with an extra line when the loader or its build info is
			// missing, and the method returns null.
			if(RsLoadAsset.Instance == null)
				RsDebug.LogError(eRsDebug.Error, string.Format("ResourcesLoad is Error. [ RsLoadAsset.Instance is null ] {0}", objname));
			else if(RsLoadAsset.Instance.buildinfo == null)
				RsDebug.LogError(eRsDebug.Error, "ResourcesLoad is Error. [ RsLoadAsset.Instance.buildInfo is null ]");

			RsDebug.LogError(eRsDebug.Error, "ResourcesLoad is Error. {0}", e.ToString());
		}
		return null;
	}

	public static eBundleNameType GetFieldObjectPrefabBundleNameType(DBC_ItemData dbcItemData)
	{
		if(dbcItemData != null)
        {
            // Furniture maps to the furnitures bundle and produce to FarmingObjs. Anything else
            // gives None, which PrefabToGameObject treats as a plain Resources path.
            if (dbcItemData.PlaceType == Type_ItemPlaceType.NORMALTYPE)
            {
                return eBundleNameType.furnitures;
            }
			else if(dbcItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
			{
				return eBundleNameType.FarmingObjs;
			}
		}

		return eBundleNameType.None;
	}

    public static string GetFieldObjectPrefabName(DBC_ItemData dbcItemData, DBC_FarmData dbcFarmData = null)
	{
		if(dbcItemData != null)
		{
            if (dbcItemData.PlaceType == Type_ItemPlaceType.NORMALTYPE)
            {
                return dbcItemData.ResId;
            }
            else if (dbcItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
            {
                // Only ONETOMULTITYPE produce takes its resource id from the farm row, falling
                // back to the item row when none is passed. Other placeable items use the item's
                // ResId, and unplaceable ones get an empty string.
                if (dbcItemData.FarmType == Type_FarmType.ONETOMULTITYPE)
                {
                    if (dbcFarmData != null)
                        return dbcFarmData.ResId;
                    else
                        return dbcItemData.ResId;
                }
                else
                {
                    return dbcItemData.ResId;
                }
            }
		}

		return string.Empty;
	}

	public static string GetBuffValueFormat(DBC_ValueFormatType dbValueFormat, int Value)
	{
		// Format 1 treats Value as seconds and prints a time label, so 3700 shows 1 hour 1 minute.
		// Formats 2 and 3 insert the value into the table's format string, and anything else
		// prints the bare number.
		switch(dbValueFormat.Value)
		{
			case 1:
				return RsUtil.GetLabelTime(Value);
			case 2:
			case 3:
				return String.Format(dbValueFormat.ValueFormat, Value.ToString());
			}

		return Value.ToString();
	}

	public static float GetParticlesMaxDuration(GameObject obj)
	{
		// Includes inactive systems and returns the largest duration plus start delay. Systems of
		// 2 s with a 0.5 s delay and 1.8 s with a 1 s delay give 2.8. Particle lifetime and
		// looping are not considered, and no systems give 0.
		ParticleSystem[] particles = obj.GetComponentsInChildren<ParticleSystem>(true);
		// 파티클 중에 가장 긴 경로 찾기.
		float maximumLife = 0;			
		if (particles != null)
		{			
			for (int i = 0; i < particles.Length; i++)
			{
				if (maximumLife < particles[i].duration + particles[i].startDelay)
				{
					maximumLife = particles[i].duration + particles[i].startDelay;
				}
			}				
		}
		return maximumLife;
	}

	public static Vector3 CalcWorldToNgui(GameObject gameObj)
	{
		Vector3 localPos = new Vector3();
		if(gameObj != null)
		{
			Camera nguicam = CameraCtrl.instance.MainCamera;
			Camera ugCam = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));
			
			// Projects the world position through the main camera into viewport space, then back
			// out through the UI-layer camera. The point lands at the same screen spot in UI
			// space, and z is forced to 0. A null object gives the zero vector.
			localPos = ugCam.ViewportToWorldPoint(nguicam.WorldToViewportPoint(gameObj.transform.position));
			localPos.z = 0;
		}
		
		return localPos;
	}

	public static Vector3 CalcWorldToNgui(Vector3 pos)
	{
		Vector3 localPos = new Vector3();
			
		Camera nguicam = CameraCtrl.instance.MainCamera;
		Camera ugCam = NGUITools.FindCameraForLayer(LayerMask.NameToLayer("UI"));
		
		// Applies the same projection as the GameObject overload to a raw world position.
		localPos = ugCam.ViewportToWorldPoint(nguicam.WorldToViewportPoint(pos));
		localPos.z = 0;
		
		return localPos;
	}

    public static string GetTitle(int titleID)
    {
        // Ids of 0 or below, and unknown ids, give an empty title.
        if (titleID > 0)
        {
            DBC_AchieveInfoTable achieveInfo = DBC_AchieveInfoTable.GetData(titleID);
            if (achieveInfo != null)
            {
                return achieveInfo.TitleName;
            }
        }

        return string.Empty;
    }

	public static void SetRewardIcon(UISprite sprite, Ref_RewardType rewardType, bool IsSmallSize = false)
	{
		DBC_RewardType rewardData = DBC_RewardType.GetData((int)rewardType);

		// Picks the small or large icon name from the reward row and sets it with that row's
		// atlas.
		RsUIAtlasManager.Get.SetSpriteInfo(sprite, rewardData.AtlasType, IsSmallSize ? rewardData.SmallIcon : rewardData.LargeIcon);
	}

	public static void TestSafeString()
	{
		// Writes the sample text, its round trip through SafeString and the value of GetEncryped
		// to the error log for comparison.
		string str = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789!@#$%^&*()";

		SafeString ss = new SafeString();

		ss.Set(str);

		string str2 = ss.Get();

		RsDebug.LogError(str);
		RsDebug.LogError(str2);

		RsDebug.LogError(ss.GetEncryped());
	}

	// Field에 mask어 flag값이 있으면 true를 반환한다.
	public static bool HasBitFlag(int _mask, int _flag)
	{
		// Every bit of _flag must be set in _mask: mask 7 with flag 5 is true, mask 6 with flag 5
		// is false, and flag 0 is always true.
		return ((_mask & _flag) == _flag);
	}

	public static Ref_RewardType GetRewardTypeByItemID(int itemId)
	{
		DBC_ItemData itemInfo = DBC_ItemData.GetData(itemId);
		if (itemInfo != null)
		{
			// Money and gold items both map to GOLD. Other listed item types map to their own
			// reward, any other item to ITEM, and a missing row to NONE.
			if (itemInfo.ItemType == Ref_ItemType.MONEYITEM)
			{
				return Ref_RewardType.GOLD;
			}
			else if (itemInfo.ItemType == Ref_ItemType.GETGOLDITEM)
			{
				return Ref_RewardType.GOLD;
			}
			else if (itemInfo.ItemType == Ref_ItemType.GETHEARTITEM)
			{
				return Ref_RewardType.HEART;
			}
			else if (itemInfo.ItemType == Ref_ItemType.GETCASHITEM)
			{
				return Ref_RewardType.CASH;
			}
			else if (itemInfo.ItemType == Ref_ItemType.GETGFITEM)
			{
				return Ref_RewardType.GOODFEELING;
			}
			else
			{
				return Ref_RewardType.ITEM;
			}
		}

		return Ref_RewardType.NONE;
	}

	/// <summary>
	/// Chooses a tile for placing an object. Farm items, and any item when isFirstSetting is false,
	/// are first placed next to other copies of the same item already on the field. If that yields
	/// nothing, the result is a free tile near the centre of the closest matching area, or near the
	/// tile under the camera.
	/// </summary>
	public static TileCoord FindObjectPlacementTileCoord(CDField cdField, RsPlacementObject placementObj, bool isFirstSetting = true)
	{
		DBC_ItemData	dbcItemData = DBC_ItemData.GetData(placementObj.contextData.Item_ID);
		TileCoord newTileCoord = new TileCoord();

		if (dbcItemData.FarmType != Type_FarmType.NOT_FARM || isFirstSetting == false)
		{
			// The candidates to sit next to are other field objects with the same item id,
			// excluding the object being placed.
			List<CDFieldObject> matchedDatas = cdField.FieldObjectList.FindAll(d => d.Item_ID == placementObj.contextData.Item_ID && (d.FieldObject_ClientKey != placementObj.contextData.FieldObject_ClientKey));

			// 지금 딱 팔았다면?
			CDFieldObject targetData, subData;

			// With one match, that match is the target. With two or more, they are sorted newest
			// placement first; the newest becomes the target and the second newest the sub, and
			// together they give a direction.
			if (matchedDatas.Count == 1)
			{
				targetData = matchedDatas[0];
				subData = null;

				TileCoord leftCoord = placementObj.GetLeftTileCoordinate();
				TileCoord rightCoord = placementObj.GetRightTileCoordinate();
			}			
			else if (matchedDatas.Count > 1)
			{
				// 2+
				matchedDatas.Sort(delegate(CDFieldObject left, CDFieldObject right)
				{
					return -(left.PlacementClientTime.CompareTo(right.PlacementClientTime));
				});

				targetData = matchedDatas[0];
				subData = matchedDatas[1];
			}
			else
			{
				targetData = subData = null;
			}

			// 발견.
			if (targetData != null)
			{
				TileCoord targetPos;
				bool isTargetFlip = false;

				// 만약 씬에 오브젝트가 존재한다면 동일한 위치 사용.
				RsPlacementObject targetPlacementObj = ObjectManager.instance.GetFurnitureByClientKey(targetData.FieldObject_ClientKey);
				// A copy present in the scene supplies its live coordinate and flip. Otherwise the
				// stored base coordinate and flip are used.
				if (targetPlacementObj != null)
				{
					targetPos = targetPlacementObj.MyCoord;
					isTargetFlip = targetPlacementObj.IsFlip;
				}
				else
				{
					targetPos = new TileCoord(targetData.baseTileCoord_X, targetData.baseTileCoord_Y);
					isTargetFlip = targetData.isFlip;
				}


				TileCoord subPos;
				bool isSubFlip = false;

				if (subData != null)
				{				
					RsPlacementObject subPlacementObj = ObjectManager.instance.GetFurnitureByClientKey(subData.FieldObject_ClientKey);
					if (subPlacementObj != null)
					{
						subPos = subPlacementObj.MyCoord;
						isSubFlip = subPlacementObj.IsFlip;
					}
					else
					{
						subPos = new TileCoord(subData.baseTileCoord_X, subData.baseTileCoord_Y);
						isSubFlip = subData.isFlip;
					}

					// 개체의 방향이 동일 하고, Scene에 배치되어있지 않은데, 같은 놈이 2개 있을 수 없다.
					if (isTargetFlip != isSubFlip || targetPlacementObj == null)
					{
						subData = null;
					}
					else
					{
						// gapTile is the target's first tile Sub the sub's position. distTile is
						// the target's last tile Sub its first, plus one on each axis. The pair
						// counts as a row when gapTile is zero on one axis and its magnitude on
						// the other equals distTile there.
						TileCoord gapTile = targetPlacementObj.GetFirstTileCoordinate().Sub(subPos);
						TileCoord distTile = targetPlacementObj.GetLastTileCoordinate().Sub(targetPlacementObj.GetFirstTileCoordinate());
						distTile.x++; distTile.y++;

						// 같은 방향에 있으면.
						if (gapTile.x == 0 && Mathf.Abs(gapTile.y) == distTile.y
							|| gapTile.y == 0 && Mathf.Abs(gapTile.x) == distTile.x)
						{
							// The next copy continues the row: targetPos plus targetPos Sub
							// subPos, so it sits one step beyond the target on the side away from
							// the sub. It is returned only if CheckFieldObjectMove accepts it.
							TileCoord subGapPos = targetPos.Sub(subPos);
							newTileCoord.x = targetPos.x + subGapPos.x;
							newTileCoord.y = targetPos.y + subGapPos.y;

							if (placementObj.CheckFieldObjectMove(newTileCoord))
							{
								return newTileCoord;
							}
						}
						else
						{
							subData = null;
						}
					}
				}

				// 단일 상대일 때. (MultiType이 아니다.)

				if (targetData != null && targetPlacementObj != null)
				{
					// Otherwise the four neighbours one footprint away are tried in order: lower
					// y, lower x, higher y, higher x. The first one accepted wins.
					TileCoord dist3Pos = targetPlacementObj.GetLastTileCoordinate().Sub(targetPlacementObj.GetFirstTileCoordinate());
					dist3Pos.x++; dist3Pos.y++;

					newTileCoord.x = targetPlacementObj.MyCoord.x; newTileCoord.y = targetPlacementObj.MyCoord.y - dist3Pos.y;
					if (placementObj.CheckFieldObjectMove(newTileCoord)) 
						return newTileCoord;

					newTileCoord.x = targetPlacementObj.MyCoord.x - dist3Pos.x; newTileCoord.y = targetPlacementObj.MyCoord.y;
					if (placementObj.CheckFieldObjectMove(newTileCoord))
						return newTileCoord;

					newTileCoord.x = targetPlacementObj.MyCoord.x; newTileCoord.y = targetPlacementObj.MyCoord.y + dist3Pos.y;
					if (placementObj.CheckFieldObjectMove(newTileCoord))
						return newTileCoord;

					newTileCoord.x = targetPlacementObj.MyCoord.x + dist3Pos.x; newTileCoord.y = targetPlacementObj.MyCoord.y;
					if (placementObj.CheckFieldObjectMove(newTileCoord))
						return newTileCoord;
										
					// If none is accepted, the tile one step below the target's coordinate on both
					// axes is returned without a CheckFieldObjectMove check.
					newTileCoord.x = targetPlacementObj.MyCoord.x - 1; newTileCoord.y = targetPlacementObj.MyCoord.y - 1;

					return newTileCoord;
				}
			}
		}

		// The fallback starts from the tile under the camera. When the item's area kind is known,
		// the centre of the area with the smallest SqrMagnitude to that tile replaces it.
		TileCoord tempCoord = RsFieldTileMgr.Get.GetTileCoordByWorldPos(CameraCtrl.instance.m_tk2dCamera.transform.position);

		eRsFieldAreaKind regionType = eRsFieldAreaKind.Floor;
		if (placementObj != null && placementObj.contextData != null && GetPlaceableAreaKind(placementObj.contextData.ItemData, ref regionType))
		{
			List<RsFieldArea> floorList = RsFieldTileMgr.Get.GetAreaList(false, regionType);
			if (floorList.Count > 0)
			{
				floorList.Sort(delegate(RsFieldArea left, RsFieldArea right)
				{
					int leftSqrMagnitude	= left.Info.CenterCoord.SqrMagnitude(tempCoord);
					int rightSqrMagnitude	= right.Info.CenterCoord.SqrMagnitude(tempCoord);
					
					return leftSqrMagnitude.CompareTo(rightSqrMagnitude);
				});

				tempCoord = floorList[0].Info.CenterCoord;
			}
		}		

		// If GetNearPlacementTileCoord finds a tile around tempCoord, that tile is returned;
		// otherwise tempCoord itself is.
		if (placementObj.GetNearPlacementTileCoord(tempCoord, 70, ref newTileCoord)) 
		{
			return newTileCoord;
		}
		else
		{
			return tempCoord;
		}
	}

	public static bool GetPlaceableAreaKind(DBC_ItemData dbcItemData, ref eRsFieldAreaKind areaKind)
	{
		if (dbcItemData != null)
		{
			// Only furniture and produce placeables have an area. The checks run in a fixed order,
			// so an item that is both fishery and beach gets Fishery, and anything left over gets
			// RegionFloor. On false, areaKind keeps its incoming value.
			if (dbcItemData.ItemType == Ref_ItemType.PLACEITEM &&
				(dbcItemData.PlaceType == Type_ItemPlaceType.NORMALTYPE || dbcItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE))
			{
				if (dbcItemData.PlaceLocate == Type_ItemPlaceLocateType.WALLTYPE)
				{
					areaKind = eRsFieldAreaKind.Wall;
					return true;
				}
				else if (dbcItemData.FloorType == Type_ItemFloorType.NORMALTYPE)
				{
					areaKind = eRsFieldAreaKind.Floor;
					return true;
				}
				else if (dbcItemData.IsFishery)
				{
					areaKind = eRsFieldAreaKind.Fishery;
					return true;
				}
				else if (dbcItemData.IsBeach)
				{
					areaKind = eRsFieldAreaKind.BeachFloor;
					return true;
				}
				else if (dbcItemData.IsFloor)
				{
					areaKind = eRsFieldAreaKind.Floor;
					return true;
				}
				else
				{
					areaKind = eRsFieldAreaKind.RegionFloor;
					return true;
				}
			}
		}

		return false;
	}

	public static List<UserVisitHistoryEx> SortUserVisitHistory(List<UserVisitHistoryEx> VisitHistoryEx)
	{
		// Sorts in place, newest visitTime first, and returns the same list instance.
		VisitHistoryEx.Sort(
			delegate(UserVisitHistoryEx left, UserVisitHistoryEx right)
			{
				if (left.visitTime > right.visitTime)
				{
					return -1;
				}
				else if (left.visitTime < right.visitTime)
				{
					return 1;
				}

				return 0;
			}
		);

		return VisitHistoryEx;
	}

    public static CDChar GetSavedAvatar(GameFeed_Avatar GFAvt)
    {
		// Builds a fresh character from the saved feed avatar data on every call.
		CDChar savedCdChar = new CDChar();
		savedCdChar.SetByDB( GFAvt );

		return savedCdChar;
    }

}
