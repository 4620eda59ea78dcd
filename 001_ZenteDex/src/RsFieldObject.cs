/*
 * Places a furniture or produce object on the tile field and keeps its look in step with where it
 * sits. Each object holds a tile footprint (AreaInfo), worked out from its kind, effective flip,
 * start tile and width/height. It may also hold a puton area on which child objects sit; the
 * PutonParent setter keeps both sides of that link. Flipping mirrors the x scale, picks the front
 * side, recomputes the footprint and re-applies flip to every child. Draw objects are wrapped
 * lazily in sorting-order infos, which the depth, colour and active calls walk in order, and the
 * pool callbacks unlink parents and children.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Values run 0 to 6 in declaration order, since none is assigned explicitly.
/// </summary>
public enum eRsFieldObjectEditType
{
	Normal,
	Ed_Delete,
	Ed_Flip,
	Ed_Evolve,
	Ed_Move,
	Ed_EditModeChange,
	Ed_Sell
}

/// <summary>
/// Every nonzero member is a distinct power of two, so members combine with | and are tested with
/// &amp;. IsForce and None both equal 0, so a test with &amp; against either always yields 0.
/// </summary>
public enum eRsPlaceOption
{
	//스폰되면 자동으로 바닥 위치에 놓임. 식물, 소품 대부분
	IsForce = 0,
	//카펫 Top에 깔림 (바닥으로 인식)
	IsCarpetTop = 1,
	//문 Bottom에 필 (벽으로 인식)
	IsDoorBottom = 2 ,
	//바닥 위에 놓일 수 있음
	IsFloor = 8,
	//벽 위에 놓일 수 있음
	IsWall = 16,
	//외부에 놓일수 있음
	IsGround = 32,
	//숲속 Tile위치
	IsForest = 64,
	//해변 Tile위치
	IsBeach = 128,
	//이동가능 Object.
	IsCanMove = 256,
	/// <summary>
	/// These extra flags continue the power-of-two run after IsCanMove (256), doubling from 512 up
	/// to 4096.
	/// </summary>
	None = 0, IsCarpet = 512, IsFishery = 1024, IsStair = 2048, IgnoreCheckMove = 4096,
}

/// <summary>
/// ExecuteInEditMode makes Awake, OnEnable, Update and the other callbacks run in the editor as
/// well, so the puton child pruning in Update also runs there.
/// </summary>
[ExecuteInEditMode]
public class RsFieldObject : RsFieldDepthTrigger, IFieldPlane, IPoolObject
{
	public int SpawnUI_ItemID { get; set; }

	[HideInInspector]
	public int PresetItemID = 0;
	[HideInInspector]
	public int PresetCreateIndex = 0;
	[HideInInspector]
	public eRsFieldObjectKind ObjectKind = eRsFieldObjectKind.Furniture_Floor;

	//필드 위 오브젝트의 상태값. 테스트용. 테이블 작업전까지 사용.
	public virtual eRsPlaceOption PlaceOption
	{
		get
		{
			// Maps the object kind to placement flags; any kind not listed falls through to 0,
			// meaning no flags. Example: Furniture_Wall gives IsWall | IsCanMove = 16 | 256 = 272.
			// CollectFarm gives 32 | 128 | 64 = 224, with no IsCanMove bit.
			switch (ObjectKind)
			{
				case eRsFieldObjectKind.Carpet:
					return eRsPlaceOption.IsFloor | eRsPlaceOption.IsCanMove;
				case eRsFieldObjectKind.Furniture_Floor:
					return eRsPlaceOption.IsFloor | eRsPlaceOption.IsCanMove;
				case eRsFieldObjectKind.Furniture_Wall:
					return eRsPlaceOption.IsWall | eRsPlaceOption.IsCanMove;
				case eRsFieldObjectKind.Produce_Static:
					return eRsPlaceOption.IsGround | eRsPlaceOption.IsCanMove;
				case eRsFieldObjectKind.Produce_Dynamic:
					return eRsPlaceOption.IsGround | eRsPlaceOption.IsCanMove;
				case eRsFieldObjectKind.CollectFarm:
					return eRsPlaceOption.IsGround | eRsPlaceOption.IsBeach | eRsPlaceOption.IsForest;
			}
			return (eRsPlaceOption)0;
		}
	}

	public override eRsWalkableKind MyWalkableKind
	{
		get
		{
			return eRsWalkableKind.CharObject;
		}
	}

	/// <summary>
	/// While this is above zero, RayCast returns false, so the object cannot be picked by rays.
	/// </summary>
	public int CurrentLockZoneID { get; set; }

	//실제로 Flip상태인지 체크.
	public bool IsRealFlip
	{
		get
		{
			// Effective on-screen flip is this object's own flag XOR the direct parent's own
			// IsFlip. Example: a flipped child on a flipped parent gives false, because the two
			// mirrors cancel. The parent's IsRealFlip is not read, so only one level is taken into
			// account.
			if (PutonParent == null)
				return mIsFlip;

			if (PutonParent.IsFlip == false)
				return mIsFlip;
			else
				return !mIsFlip;
		}
	}
	
	/// <summary>
	/// Recomputed in Awake and in the IsFlip setter, so it is kept out of serialization.
	/// </summary>
	[System.NonSerialized]
	public eRsFrontSide FrontSide = eRsFrontSide.LEFT;
	protected bool mIsFlip = false;
	public bool IsFlip
	{
		get
		{
			return mIsFlip;
		}
		// Assigning the same value again still does work: it re-derives scale, front side and
		// footprint from the current parent. The PutonParent setter and the child loop below rely
		// on this.
		set
		{
			mIsFlip = value;

			Vector3 scale_xyz = transform.localScale;
			// Starting from the absolute x scale means repeated sets never double-negate; the sign
			// comes only from IsRealFlip.
			scale_xyz.x = Mathf.Abs(scale_xyz.x);

			bool isRealFlip = IsRealFlip;
			if (isRealFlip == false)
			{
				// Wall furniture faces the side opposite to other kinds. Unflipped wall items face
				// RIGHT and unflipped floor items face LEFT, and flipping swaps both.
				if (ObjectKind == eRsFieldObjectKind.Furniture_Wall)
					FrontSide = eRsFrontSide.RIGHT;
				else
					FrontSide = eRsFrontSide.LEFT;
			}
			else
			{
				scale_xyz.x *= -1;

				if (ObjectKind == eRsFieldObjectKind.Furniture_Wall)
					FrontSide = eRsFrontSide.LEFT;
				else
					FrontSide = eRsFrontSide.RIGHT;
			}
			transform.localScale = scale_xyz;
			// The footprint depends on IsRealFlip, so it has to be recomputed after the flag and
			// scale change.
			CalculateAreaInfo();

			if (mPutonChildArray != null)
			{
				for (int i = 0; i < mPutonChildArray.Length; ++i)
				{
					// Self-assignment re-runs each child's setter, so its scale, front side and
					// footprint follow this parent's new flip.
					mPutonChildArray[i].IsFlip = mPutonChildArray[i].IsFlip;
					mPutonChildArray[i].CalculateAreaInfo();
				}
			}
		}
	}

	//RenderTexture 그리는 용도를 위한 MouseHoverBox길이. 쓰기 금지...
	public int GUIDraw_GridSizeX
	{
		get
		{
			// Difference between end and start tile, which is one less than the tile count on that
			// axis. Example: start x 3, end x 5 gives 2.
			return AreaInfo.EndCoord.x - AreaInfo.StartCoord.x;
		}
	}
	//RenderTexture 그리는 용도를 위한 MouseHoverBox높이. 쓰기 금지...
	public int GUIDraw_GridSizeY
	{
		get
		{
			return AreaInfo.EndCoord.y - AreaInfo.StartCoord.y;
		}
	}

	/// <summary>
	/// Holds the last value given to SetSpriteActive, so a later CurrentDrawKind change can replay
	/// it with the new kind.
	/// </summary>
	protected bool mIsSpriteActive = true;
	public bool IsSpriteActive
	{
		get
		{
			return mIsSpriteActive;
		}
	}

	private eRsFieldObjectDrawKind mCurrentDrawKind;
	public eRsFieldObjectDrawKind CurrentDrawKind
	{
		get
		{
			return mCurrentDrawKind;
		}
		set
		{
			// Only an actual change of kind re-applies visibility; it passes the stored active
			// flag and the new kind to every sorting-order info.
			if (mCurrentDrawKind != value)
			{
				mCurrentDrawKind = value;
				SetSpriteActive(mIsSpriteActive);
			}
			
		}
	}


	/// <summary>
	/// Draw order in SetSpriteDepth follows these groups: under objects first, then own objects
	/// (MyDraw, FoodEmpty, skeletons), then over objects.
	/// </summary>
	public GameObject[] underDrawObjects;
	public GameObject MyDrawObject; // Sprite
	public GameObject MyFoodEmptyObject;
	public GameObject[] overDrawObjects;

	/// <summary>
	/// Built once by InitSortingOrderInfos, because each array is created only while it is null.
	/// Reassigning the draw-object fields afterwards is not reflected here.
	/// </summary>
	protected RsSortingOrderSettingInfo[] underDrawSortingOrderInfos;
	protected RsSortingOrderSettingInfo[] myDrawSortingOrderInfos;
	protected RsSortingOrderSettingInfo[] overDrawSortingOrderInfos;
	/// <summary>
	/// When true, SetSpriteDepth returns at once, leaving depth unchanged and skipping children;
	/// OnDespawned resets it to false.
	/// </summary>
	public bool IsIgnoreSetSpriteDepth = false;

	public tk2dBaseSprite tk2dSpriteObject
	{
		get
		{
			// Returns the first own-draw info holding a sprite, checked in the order MyDraw,
			// FoodEmpty, SkelFront, SkelBack. Returns null when none holds one.
			InitSortingOrderInfos();
			for (int i = 0; i < myDrawSortingOrderInfos.Length; ++i)
			{
				if (myDrawSortingOrderInfos[i].sprite != null)
					return myDrawSortingOrderInfos[i].sprite;
			}
			return null;
		}
	}

	public Renderer MyRenderer
	{
		get
		{
			Renderer retRenderer = null;
			
			// When both draw objects exist, the active one wins, and MyDrawObject is checked
			// first. If neither is active an error is logged and the skeleton renderers are tried
			// next.
			if (MyDrawObject != null && MyFoodEmptyObject != null)
			{
				if (MyDrawObject.activeSelf == true)
					retRenderer = MyDrawObject.GetComponent<Renderer>();
				else if (MyFoodEmptyObject.activeSelf == true)
					retRenderer = MyFoodEmptyObject.GetComponent<Renderer>();
				else
					RsDebug.LogError(eRsDebug.FieldObject, "RsFieldObject.MyRenderer is Error. [MyDrawObject == null, MyFoodEmptyObject = null]");
			}
			else if (MyDrawObject != null)
			{
				retRenderer = MyDrawObject.GetComponent<Renderer>();
			}
			else if (MyFoodEmptyObject != null)
			{
				retRenderer = MyFoodEmptyObject.GetComponent<Renderer>();
			}
			
			// Skeleton fallbacks: the front skeleton is tried before the back one, and only when
			// nothing was found above.
			if ((retRenderer == null) && (SkelFront != null))
			{
				retRenderer = SkelFront.GetComponent<Renderer>();
			}
			
			if ((retRenderer == null) && (SkelBack != null))
			{
				retRenderer = SkelBack.GetComponent<Renderer>();
			}
			
			return retRenderer;
		}
	}

	/// <summary>
	/// Wraps each draw object in a sorting-order info with its draw kind. Each of the three arrays
	/// is built only while null, so every caller can call this first before looping. A null
	/// underDrawObjects or overDrawObjects yields an empty array, never null.
	/// </summary>
	protected void InitSortingOrderInfos()
	{

		if (underDrawSortingOrderInfos == null)
		{

			if (underDrawObjects != null && underDrawObjects.Length > 0)
				underDrawSortingOrderInfos = new RsSortingOrderSettingInfo[underDrawObjects.Length];
			else
				underDrawSortingOrderInfos = new RsSortingOrderSettingInfo[0];

			if (underDrawObjects != null)
			{
				for (int i = 0; i < underDrawObjects.Length; i++)
				{
					underDrawSortingOrderInfos[i] = new RsSortingOrderSettingInfo(underDrawObjects[i], eRsFieldObjectDrawKind.AlwaysDraw);
				}
			}
		}

		if (myDrawSortingOrderInfos == null)
		{
			// The own-draw array is sized to the non-null slots, so the fills below leave no empty
			// entries. Order and kinds: MyDraw is Normal, FoodEmpty is FoodEmpty, and SkelFront
			// and SkelBack are AlwaysDraw.
			int arrayCount = 0;
			if (MyDrawObject != null)
				arrayCount++;
			if (MyFoodEmptyObject != null)
				arrayCount++;
			if (SkelFront != null)
				arrayCount++;
			if (SkelBack != null)
				arrayCount++;

			myDrawSortingOrderInfos = new RsSortingOrderSettingInfo[arrayCount];

			int arrayIndex = 0;
			if (MyDrawObject != null)
			{
				myDrawSortingOrderInfos[arrayIndex++] = new RsSortingOrderSettingInfo(MyDrawObject, eRsFieldObjectDrawKind.Normal);
			}
			if (MyFoodEmptyObject != null)
			{
				myDrawSortingOrderInfos[arrayIndex++] = new RsSortingOrderSettingInfo(MyFoodEmptyObject, eRsFieldObjectDrawKind.FoodEmpty);
			}
			if (SkelFront != null)
			{
				myDrawSortingOrderInfos[arrayIndex++] = new RsSortingOrderSettingInfo(SkelFront.gameObject, eRsFieldObjectDrawKind.AlwaysDraw);
			}
			if (SkelBack != null)
			{
				myDrawSortingOrderInfos[arrayIndex++] = new RsSortingOrderSettingInfo(SkelBack.gameObject, eRsFieldObjectDrawKind.AlwaysDraw);
			}
		}

		if (overDrawSortingOrderInfos == null)
		{

			if (overDrawObjects != null && overDrawObjects.Length > 0)
				overDrawSortingOrderInfos = new RsSortingOrderSettingInfo[overDrawObjects.Length];
			else
				overDrawSortingOrderInfos = new RsSortingOrderSettingInfo[0];

			if (overDrawObjects != null)
			{
				for (int i = 0; i < overDrawObjects.Length; i++)
				{
					overDrawSortingOrderInfos[i] = new RsSortingOrderSettingInfo(overDrawObjects[i], eRsFieldObjectDrawKind.AlwaysDraw);
				}
			}
		}
	}

	/// <summary>
	/// Reports whether obj is one of this object's draw objects, checking under, own, skeleton and
	/// over objects in turn. Skeletons are matched through the SkeletonAnimation component on obj,
	/// not by GameObject.
	/// </summary>
	public bool IsCheckMyRenderer(GameObject obj)
	{
		if (underDrawObjects != null)
		{
			for (int i = 0; i < underDrawObjects.Length; ++i)
			{
				if (underDrawObjects[i] == obj)
					return true;
			}
		}

		if (MyDrawObject == obj)
			return true;

		if (MyFoodEmptyObject == obj)
			return true;

		SkeletonAnimation anim = obj.GetComponent<SkeletonAnimation>();
		if (anim != null)
		{
			if (anim == SkelFront)
				return true;

			if (anim == SkelBack)
				return true;
		}

		if (overDrawObjects != null)
		{
			for (int i = 0; i < overDrawObjects.Length; ++i)
			{
				if (overDrawObjects[i] == obj)
					return true;
			}
		}

		return false;
	}
	
	public override bool IsHideRendererByUI(GameObject obj)
	{
		// Lower-casing makes the match case-insensitive. Example: "SpotLight_01" becomes
		// "spotlight_01" and returns true.
		string name = obj.name.ToLower();
		if (name.Contains("light"))
			return true;
		else 
			return false;
	}
	
	/// <summary>
	/// Two separate tints, multiplied in SetSpriteVisibleColor, so field code and in-game code can
	/// each tint without overwriting the other.
	/// </summary>
	private Color FieldVisibleColor = new Color(1, 1, 1, 1);
	private Color InGameVisibleColor = new Color(1, 1, 1, 1);
	
	public override Color GetSpriteVisibleColor(eVisibleColor kind)
	{
		if (kind == eVisibleColor.Field)
			return FieldVisibleColor;
		else if (kind == eVisibleColor.InGame)
			return InGameVisibleColor;

		// Any other kind gets white, and neither stored tint is touched.
		return Color.white;
	}
	
	public override void SetSpriteVisibleColor(eVisibleColor kind, Color newVisibleColor)
	{
		InitSortingOrderInfos();
		
		if (kind == eVisibleColor.Field)
			FieldVisibleColor = newVisibleColor;
		else if (kind == eVisibleColor.InGame)
			InGameVisibleColor = newVisibleColor;
		
		// Component-wise product. Example: field (1,1,1,0.5) times in-game (0.5,0.5,0.5,1) gives
		// (0.5,0.5,0.5,0.5).
		Color totalColor = FieldVisibleColor * InGameVisibleColor;
		
		for (int i = 0; i < underDrawSortingOrderInfos.Length; i++)
		{
			underDrawSortingOrderInfos[i].SetSpriteVisibleColor(totalColor);
		}
		for (int i = 0; i < myDrawSortingOrderInfos.Length; i++)
		{
			myDrawSortingOrderInfos[i].SetSpriteVisibleColor(totalColor);
		}
		for (int i = 0; i < overDrawSortingOrderInfos.Length; i++)
		{
			overDrawSortingOrderInfos[i].SetSpriteVisibleColor(totalColor);
		}
	}

	/// <summary>
	/// Stores the flag first so CurrentDrawKind can replay it later, then hands the flag and the
	/// current draw kind to every info.
	/// </summary>
	public void SetSpriteActive(bool active)
	{
		mIsSpriteActive = active;

		InitSortingOrderInfos();

		for (int i = 0; i < underDrawSortingOrderInfos.Length; i++)
		{
			underDrawSortingOrderInfos[i].SetSpriteActive(active, CurrentDrawKind);
		}
		for (int i = 0; i < myDrawSortingOrderInfos.Length; i++)
		{
			myDrawSortingOrderInfos[i].SetSpriteActive(active, CurrentDrawKind);
		}
		for (int i = 0; i < overDrawSortingOrderInfos.Length; i++)
		{
			overDrawSortingOrderInfos[i].SetSpriteActive(active, CurrentDrawKind);
		}

	}

	/// <summary>
	/// depth is passed by ref through every callee, so call order fixes the sorting sequence. The
	/// order is base, under, own, over, the sorted puton children, and the effect control last.
	/// </summary>
	public override void SetSpriteDepth(string sortinglayerName, ref int depth)
	{
		if (IsIgnoreSetSpriteDepth == true)
			return;

		base.SetSpriteDepth(sortinglayerName, ref depth);

		// The owner handler receives depth as it stands after the base call, before this object's
		// own sprites are assigned.
		if (OwnerHandler != null)
			OwnerHandler.SettingSortingOrderOnlyValue(sortinglayerName, depth);

		{
			InitSortingOrderInfos();

			for (int i = 0; i < underDrawSortingOrderInfos.Length; i++)
			{
				underDrawSortingOrderInfos[i].SetSpriteDepth(sortinglayerName, ref depth);
			}
			for (int i = 0; i < myDrawSortingOrderInfos.Length; i++)
			{
				myDrawSortingOrderInfos[i].SetSpriteDepth(sortinglayerName, ref depth);
			}
			for (int i = 0; i < overDrawSortingOrderInfos.Length; i++)
			{
				overDrawSortingOrderInfos[i].SetSpriteDepth(sortinglayerName, ref depth);
			}
		}

		if ((mPutonChildArray != null) && (mPutonChildArray.Length > 0))
		{
			// Children are re-sorted with RsFieldDepthChecker.SortFunc only after Add, Del or
			// Update marked the array dirty. Null entries are dropped in the same pass.
			if (mPutonChildIsDirty == true)
			{
				List<RsFieldObject> listPutonChildren = new List<RsFieldObject>();

				for (int i = 0; i < mPutonChildArray.Length; ++i)
				{
					if ( (mPutonChildArray[i] != null) )
						listPutonChildren.Add(mPutonChildArray[i]);
				}

				listPutonChildren.Sort(RsFieldDepthChecker.SortFunc);

				mPutonChildArray = listPutonChildren.ToArray();
				mPutonChildIsDirty = false;
			}

			for (int i = 0; i < mPutonChildArray.Length; ++i)
			{
				// Each child runs its full SetSpriteDepth, recursing into its own children, so
				// nested puton stacks follow their parent in depth order.
				mPutonChildArray[i].SetSpriteDepth(sortinglayerName, ref depth);
			}
		}

		//연출 오브젝트.
		if (SkelAnimControl != null)
			SkelAnimControl.SetSpriteDepth(sortinglayerName, ref depth);
	}

	public override bool RayCast(eRsRayCastKind kind, Ray ray, ref RaycastHit hitInfo)
	{
		if (CurrentLockZoneID > 0)
			return false;

		return base.RayCast(kind, ray, ref hitInfo);
	}

	/// <summary>
	/// These are the objects sitting on this object's puton area. The array is kept in step with
	/// each child's PutonParent through AddPutonChild and DelPutonChild. Update prunes entries that
	/// are destroyed or that point to another parent.
	/// </summary>
	[System.NonSerialized]
	[HideInInspector]
	public RsFieldObject[] mPutonChildArray;
	/// <summary>
	/// Set whenever the child array changes; cleared after the depth sort in SetSpriteDepth.
	/// </summary>
	public bool mPutonChildIsDirty;
	[System.NonSerialized]
	public tk2dBaseSprite[] mChildSprites;

	protected Transform m_ObjectTransform;

	public tk2dBaseSprite[] ChildSprites
	{
		get
		{
			// Cached on first read, including inactive children; sprites added later are not in
			// the cache.
			if (mChildSprites == null)
				mChildSprites = gameObject.GetComponentsInChildren<tk2dBaseSprite>(true);

			return mChildSprites;
		}
	}


	public Transform m_PutonRoot;
	public Transform m_PutonTrans;
	[HideInInspector]
	public eRsPutonAreaKind PutonAreaKind = eRsPutonAreaKind.None;
	[System.NonSerialized]
	[HideInInspector]
	public RsFieldObject mPutonParent = null;

	public Transform PutonTrans
	{
		get
		{
			// On first use, creates the PutonRoot and PutonPos children. It adds the put-on
			// component to PutonPos if missing and applies the tile manager's field rotation.
			if (m_PutonRoot == null)
			{
				m_PutonRoot = RsUtil.FindChildOrMake(transform, "PutonRoot", true);
			}
			if (m_PutonTrans == null)
			{
				m_PutonTrans = RsUtil.FindChildOrMake(m_PutonRoot.transform, "PutonPos", true);
				RsFieldObjectPutOn puton = m_PutonTrans.gameObject.GetComponent<RsFieldObjectPutOn>();
				if (puton == null)
				{
					puton = m_PutonTrans.gameObject.AddComponent<RsFieldObjectPutOn>();
				}

				if (MyTileMgr != null)
				{
					SettingPutonAreaRotation(MyTileMgr.FieldRotation);
				}
			}

			// When the object's x scale is negative, the root gets x scale -1 so the two negatives
			// cancel, and PutonPos moves to its mirrored local x. Example: initial local (2,0,0)
			// becomes (-2,0,0). Unflipping restores scale +1 and the initial position.
			if (m_PutonRoot.transform.localScale.x > 0)
			{
				if (transform.localScale.x < 0)
				{
					m_PutonRoot.transform.localScale = PutonTransScaleMinus;
					m_PutonTrans.transform.localPosition = InversePutonTransLocalPos;
				}
			}
			else if (m_PutonRoot.transform.localScale.x < 0)
			{
				if (transform.localScale.x > 0)
				{
					m_PutonRoot.transform.localScale = PutonTransScalePlus;
					m_PutonTrans.transform.localPosition = InitPutonTransLocalPos;
				}
			}

			return m_PutonTrans;
		}
	}

	private static Vector3 PutonTransScalePlus = new Vector3(1, 1, 1);
	private static Vector3 PutonTransScaleMinus = new Vector3(-1, 1, 1);

	public Vector3 PutonPosition
	{
		get
		{
			return PutonTrans.position;
		}
	}

	public int GUIDraw_PutonAreaGridSizeX
	{
		get
		{
			return PutonAreaInfo.GridXCount;
		}
	}
	public int GUIDraw_PutonAreaGridSizeY
	{
		get
		{
			return PutonAreaInfo.GridYCount;
		}
	}


	/// <summary>
	/// Clears the cached references before removing the child, so the next PutonTrans read rebuilds
	/// both nodes.
	/// </summary>
	public bool RemovePutonTrans()
	{
		m_PutonRoot = null;
		m_PutonTrans = null;
		return RsUtil.RemoveChild(transform, "PutonRoot");
	}

	/// <summary>
	/// Tile footprint on the field, rebuilt by CalculateAreaInfo from MyCoord, PlaceWidth,
	/// PlaceHeight, kind and effective flip.
	/// </summary>
	[System.NonSerialized]
	public RsFieldAreaInfo AreaInfo = new RsFieldAreaInfo();
	[HideInInspector]
	public int PlaceWidth = 1;
	[HideInInspector]
	public int PlaceHeight = 1;
	/// <summary>
	/// Local tile area offered to children. CalculateAreaInfo reuses its StartCoord as is and
	/// recomputes only the end from the width, height and flip.
	/// </summary>
	[System.NonSerialized]
	public RsFieldAreaInfo PutonAreaInfo = new RsFieldAreaInfo();
	[HideInInspector]
	public int PutonAreaWidth = 1;
	[HideInInspector]
	public int PutonAreaHeight = 1;
	protected Vector3[] mPutonAreaWorldCorners = new Vector3[4];
	protected Plane PutonFieldPlane = new Plane();

	public Vector3[] PutonAreaWorldCorners
	{
		get
		{
			// Corners of a fixed 10 by 10 tile square in PutonTrans local space, ordered
			// bottom-left, top-left, top-right, bottom-right. The same array is overwritten on
			// every read.
			float left = 0;
			float bottom = 0;
			float right = 10 * Constants.TILE_SIZE_X;
			float top = 10 * Constants.TILE_SIZE_Y;

			mPutonAreaWorldCorners[0] = Field_LocalToWorld(left, bottom, 0);
			mPutonAreaWorldCorners[1] = Field_LocalToWorld(left, top, 0);
			mPutonAreaWorldCorners[2] = Field_LocalToWorld(right, top, 0);
			mPutonAreaWorldCorners[3] = Field_LocalToWorld(right, bottom, 0);
			return mPutonAreaWorldCorners;
		}
	}

	public RsFieldObject PutonParent
	{
		get
		{
			return mPutonParent;
		}
		set
		{
			// Unlinks from the old parent, then links to the new one, so both sides stay
			// consistent. Assigning the current parent again does nothing.
			if (mPutonParent != value)
			{
				RsFieldObject oldParent = mPutonParent;
				if (oldParent != null)
				{
					oldParent.DelPutonChild(this);
				}

				mPutonParent = value;

				if (mPutonParent != null)
				{
					mPutonParent.AddPutonChild(this);
				}

				// Re-runs the flip setter so scale, front side and footprint follow the new
				// parent's flip.
				IsFlip = IsFlip; ;//이 로직이 들어가야 RsFieldObjectZone -> ZoneRoom으로 돌아간다.
			}
		}
	}

	public bool IsPutonChild(RsFieldObject child)
	{
		// With no array, nothing is a child. Otherwise this is a linear reference scan.
		if (mPutonChildArray == null)
		{
			return false;
		}

		for (int i = 0; i < mPutonChildArray.Length; ++i)
		{
			if (mPutonChildArray[i] == child)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Refuses duplicates and returns false for them. Otherwise grows the array by one and marks it
	/// dirty so SetSpriteDepth re-sorts. It does not set the child's PutonParent; the PutonParent
	/// setter calls this.
	/// </summary>
	public bool AddPutonChild(RsFieldObject child)
	{
		if (IsPutonChild(child) == false)
		{
			if (mPutonChildArray == null)
			{
				mPutonChildArray = new RsFieldObject[1] { child };
			}
			else
			{
				int oldLength = mPutonChildArray.Length;
				Array.Resize<RsFieldObject>(ref mPutonChildArray, mPutonChildArray.Length + 1);
				mPutonChildArray[oldLength] = child;
			}

			mPutonChildIsDirty = true;

			return true;
		}

		return false;
	}

	/// <summary>
	/// Only floor furniture on a Floor area, or wall furniture on a Wall area, can pass. Every tile
	/// of areaInfo must lie inside PutonAreaInfo and must miss all other children's AreaInfo.
	/// Skipping child itself lets an existing child move without colliding with its old footprint.
	/// Example: a piece covering (1,1)-(1,2) fails if a sibling covers (1,2).
	/// </summary>
	public bool CheckAddPutonChild(RsFieldObject child, RsFieldAreaInfo areaInfo)
	{
		if ( (PutonAreaKind == eRsPutonAreaKind.Floor && child.ObjectKind == eRsFieldObjectKind.Furniture_Floor) ||
			(PutonAreaKind == eRsPutonAreaKind.Wall && child.ObjectKind == eRsFieldObjectKind.Furniture_Wall))
		{
			List<TileCoord> tileCoords = areaInfo.GetTileCoords();
			foreach (TileCoord tileCoord in tileCoords)
			{
				if (!PutonAreaInfo.CheckInArea(tileCoord))
				{
					return false;
				}
			}


			if (mPutonChildArray != null)
			{
				for (int i = 0; i < mPutonChildArray.Length; i++)
				{
					if ((mPutonChildArray[i] == null))
						continue;

					if (mPutonChildArray[i] == child)
						continue;


					foreach (TileCoord tileCoord in tileCoords)
					{
						if (mPutonChildArray[i].AreaInfo.CheckInArea(tileCoord))
						{
							return false;
						}
					}
				}
			}


			return true;
		}

		return false;
	}

	/// <summary>
	/// Same test as CheckAddPutonChild, but builds the footprint itself from putonTileCoord and the
	/// child's size. The flip used is the child's own flag inverted when this object is flipped, so
	/// the check can run before the child is moved.
	/// </summary>
	public bool CheckAddPutonChild2(RsFieldObject child, TileCoord putonTileCoord)
	{
		if ((PutonAreaKind == eRsPutonAreaKind.Floor && child.ObjectKind == eRsFieldObjectKind.Furniture_Floor) ||
			(PutonAreaKind == eRsPutonAreaKind.Wall && child.ObjectKind == eRsFieldObjectKind.Furniture_Wall))
		{
			// 일단 부모가 Flip 되어 있는지 확인해 주자!
			bool bFlip = child.IsFlip;
			if (IsFlip == true)
				bFlip = !bFlip;

			// Writes into the static scratch checkPutonAreaInfo, whose tile list is read at once
			// below.
			SettingAreaInfo(child.ObjectKind, ref checkPutonAreaInfo, bFlip, putonTileCoord, child.PlaceWidth, child.PlaceHeight);
			List<TileCoord> tileCoords = checkPutonAreaInfo.GetTileCoords();

			foreach (TileCoord tileCoord in tileCoords)
			{
				if (!PutonAreaInfo.CheckInArea(tileCoord))
				{
					return false;
				}
			}

			if (mPutonChildArray != null)
			{
				for (int i = 0; i < mPutonChildArray.Length; i++)
				{
					if ((mPutonChildArray[i] == null))
						continue;

					if (mPutonChildArray[i] == child)
						continue;

					foreach (TileCoord tileCoord in tileCoords)
					{
						if (mPutonChildArray[i].AreaInfo.CheckInArea(tileCoord))
						{
							return false;
						}
					}
				}
			}

			return true;
		}

		return false;
	}

	/// <summary>
	/// Rebuilds the array without child. A child not present leaves both the array and the dirty
	/// flag untouched. Like AddPutonChild, it does not change the child's PutonParent.
	/// </summary>
	public void DelPutonChild(RsFieldObject child)
	{
		if (IsPutonChild(child))
		{
			List<RsFieldObject> newPutonChildList = new List<RsFieldObject>();
			for (int i = 0; i < mPutonChildArray.Length; ++i)
			{
				if (mPutonChildArray[i] != child)
				{
					newPutonChildList.Add(mPutonChildArray[i]);
				}
			}

			mPutonChildArray = newPutonChildList.ToArray();
			mPutonChildIsDirty = true;
		}
	}

	public Vector3 GetPutonPosByTileCoord(TileCoord putonCoord)
	{
		// Maps the tile's origin corner through PutonTrans, then takes z from this object's
		// position. Example: tile (2,3) maps local (2*TILE_SIZE_X, 3*TILE_SIZE_Y, 0).
		Vector3 putonPos = Field_LocalToWorld(putonCoord.x * Constants.TILE_SIZE_X, putonCoord.y * Constants.TILE_SIZE_Y, 0);
		putonPos.z = transform.position.z;
		return putonPos;
	}

	public TileCoord GetPutonTileCoordByWorldPos(Vector3 worldPos, bool shotRayCast)
	{
		Vector3 resultPos = worldPos;
		// With shotRayCast, worldPos is projected through the main camera onto the puton plane, so
		// the result is the plane point seen at that screen spot. If the ray misses, worldPos is
		// used unchanged.
		if (shotRayCast)
		{
			Ray ray = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(worldPos));
			float distance = 0;
			if (Field_Plane().Raycast(ray, out distance))
			{
				resultPos = ray.GetPoint(distance);
			}
		}

		Vector3 localPos = Field_WorldToLocal(resultPos);
		// FloorToInt keeps positions below zero in negative tiles: a local x of -0.5 tile gives
		// -1, not 0.
		TileCoord tileCoord = new TileCoord
		{
			x = Mathf.FloorToInt(localPos.x / Constants.TILE_SIZE_X),
			y = Mathf.FloorToInt(localPos.y / Constants.TILE_SIZE_Y)
		};

		return tileCoord;
	}

	public void SettingPutonAreaRotation(Vector3 eulerAngles)
	{
		// Rotation is applied only for Floor or Wall puton areas; for other kinds the call does
		// nothing.
		if (PutonAreaKind == eRsPutonAreaKind.Floor || PutonAreaKind == eRsPutonAreaKind.Wall)
		{
			PutonTrans.localEulerAngles = eulerAngles;
		}
	}

	/// <summary>
	/// Set in Awake from the put-on component's position; the inverse has x negated and is swapped
	/// in by PutonTrans while the object is flipped.
	/// </summary>
	public Vector3 InitPutonTransLocalPos = new Vector3();
	public Vector3 InversePutonTransLocalPos = new Vector3();

	/// <summary>
	/// Static scratch area shared by all instances and used only by CheckAddPutonChild2.
	/// </summary>
	private static RsFieldAreaInfo checkPutonAreaInfo = new RsFieldAreaInfo();

	public Transform cachedTransform
	{
		get
		{
			if (m_ObjectTransform == null)
				m_ObjectTransform = transform;

			return m_ObjectTransform;
		}
	}

	/// <summary>
	/// Checks that PutonRoot has an identity local transform; any mismatch is only logged, never
	/// corrected. Step order matters: the front side is set before the infos and footprint are
	/// built. CurrentDrawKind comes last so its setter can apply visibility through the built
	/// infos, which it does only if Normal differs from the current value.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		Transform tr = RsUtil.FindChild(transform, "PutonRoot", false, true);
		if (tr != null)
		{
			if (Vector3.zero.Equals(tr.localPosition) == false)
				RsDebug.LogError(eRsDebug.Editor, gameObject, "RsFieldObject Awake Error. [ Name = {0}, putonRoot.localPosition != zero ]", name);
			if (Quaternion.identity.Equals(tr.localRotation) == false)
				RsDebug.LogError(eRsDebug.Editor, gameObject, "RsFieldObject Awake Error. [ Name = {0}, putonRoot.localRotation != identify ]", name);
			if (Vector3.one.Equals(tr.localScale) == false)
				RsDebug.LogError(eRsDebug.Editor, gameObject, "RsFieldObject Awake Error. [ Name = {0}, putonRoot.localScale != one ]", name);
		}

		RsFieldObjectPutOn putOn = gameObject.GetComponentInChildren<RsFieldObjectPutOn>(true);
		if (putOn != null)
		{
			InitPutonTransLocalPos = putOn.transform.localPosition;
			InversePutonTransLocalPos = InitPutonTransLocalPos;
			InversePutonTransLocalPos.x *= -1;
		}

		// Objects on the UI layer count as UI spawns and all others as Field. IsUseDepthChecker
		// and GetRoomLayerKind both key off this value.
		if (gameObject.layer == RsGameLayer.UI)
			SpawnType = eRsSpawnType.UI;
		else
			SpawnType = eRsSpawnType.Field;

		if (SkelAnimControl != null)
			SkelAnimControl.OnAwake();

		m_ObjectTransform = transform;

		if (ObjectKind == eRsFieldObjectKind.Furniture_Wall)
			FrontSide = eRsFrontSide.RIGHT;
		else
			FrontSide = eRsFrontSide.LEFT;

		InitSortingOrderInfos();

		CalculateAreaInfo();

		CurrentDrawKind = eRsFieldObjectDrawKind.Normal;
	}

	protected virtual void Start()
	{
		// Hides the upgrade effect at start only if it is currently active.
		if (UpgradeEffectObject != null && UpgradeEffectObject.activeSelf == true)
			RsUtil.SetActive(UpgradeEffectObject, false);
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		if (SkelAnimControl != null)
			SkelAnimControl.OnEnable();
	}

	public virtual void OnSpawned()
	{
		if (SkelAnimControl != null)
			SkelAnimControl.OnSpawned();
	}

	/// <summary>
	/// Returns a pooled object with no links. Children still pointing here are gathered into a list
	/// first, because each PutonParent = null calls DelPutonChild, which replaces mPutonChildArray
	/// during the loop.
	/// </summary>
	public virtual void OnDespawned()
	{
		SpawnType = eRsSpawnType.Pool;

		if (SkelAnimControl != null)
			SkelAnimControl.OnDespawned();

		// 씬 체인지시 파괴하기 때문에 삭제 될때 부모 노드가 같이 삭제 된다.
		if (mPutonChildArray != null)
		{
			List<RsFieldObject> delPutonChildList = new List<RsFieldObject>();
			for (int i = 0; i < mPutonChildArray.Length; i++)
			{
				if (mPutonChildArray[i].PutonParent == this)
					delPutonChildList.Add(mPutonChildArray[i]);
			}

			foreach (RsFieldObject delObject in delPutonChildList)
			{
				delObject.PutonParent = null;
			}
		}

		// After the children are detached, PutonParent = null unlinks this object from its own
		// parent.
		mPutonChildArray = null;
		PutonParent = null;


		ClearStayTriggerByDespawn();

		OwnerHandler = null;
		IsIgnoreSetSpriteDepth = false;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (SkelAnimControl != null)
			SkelAnimControl.OnDestroy();

		OwnerHandler = null;
	}

	public override RsFieldAreaInfo GetMyAreaInfo()
	{
		return AreaInfo;
	}
	/// <summary>
	/// Only Field spawns take part in depth checking; UI and pooled objects return false.
	/// </summary>
	public override bool IsUseDepthChecker()
	{
		// 필드에 스폰된 오브젝트만 Depth Checker를 사용한다.
		if (SpawnType == eRsSpawnType.Field)
			return true;
		
		return false;
	}

	/// <summary>
	/// Recomputes both footprints, then CenterAddPos: the midpoint of the Mid0 and Mid1 tiles
	/// relative to MyCoord, in tile units, converted through the tile manager. Example: left (2,0),
	/// right (0,2), MyCoord (0,0) gives local (TILE_SIZE_X, TILE_SIZE_Y, 0). Skipped when there is
	/// no tile manager.
	/// </summary>
	public override void CalculateAreaInfo()
	{
		SettingAreaInfo(ObjectKind, ref AreaInfo, IsRealFlip, MyCoord, PlaceWidth, PlaceHeight);
		SettingPutonAreaInfo(PutonAreaKind, ref PutonAreaInfo, IsRealFlip, PutonAreaInfo.StartCoord, PutonAreaWidth, PutonAreaHeight);

		if (mTileMgr != null)
		{
			TileCoord leftCoord = GetLeftTileCoordinate();
			TileCoord rightCoord = GetRightTileCoordinate();

			CenterAddPos.x = Constants.TILE_SIZE_X * ((leftCoord.x + rightCoord.x) / 2.0f - MyCoord.x);
			CenterAddPos.y = Constants.TILE_SIZE_Y * ((leftCoord.y + rightCoord.y) / 2.0f - MyCoord.y);
			CenterAddPos.z = 0.0f;

			CenterAddPos = mTileMgr.Field_LocalToWorld(CenterAddPos);
		}
	}

	/// <summary>
	/// Flip swaps which axis takes width and which takes height, and wall items add width on top of
	/// height. For start (0,0), width 3, height 1: floor unflipped ends (0,2) and flipped ends
	/// (2,0); wall unflipped ends (3,0) and flipped ends (0,3). Init runs last to derive the rest
	/// from start and end.
	/// </summary>
	public static void SettingAreaInfo(eRsFieldObjectKind objectKind, ref RsFieldAreaInfo areaInfo,
		bool isFlip, TileCoord startCoord, int placeWidth, int placeHeight)
	{
		areaInfo.StartCoord = startCoord;

		if (objectKind == eRsFieldObjectKind.Furniture_Wall)
		{
			areaInfo.AreaKind = eRsFieldAreaKind.Wall;

			if (isFlip == false)
			{
				areaInfo.EndCoord.x = startCoord.x + placeHeight + placeWidth - 1;
				areaInfo.EndCoord.y = startCoord.y + placeHeight - 1;
			}
			else
			{
				areaInfo.EndCoord.x = startCoord.x + placeHeight - 1;
				areaInfo.EndCoord.y = startCoord.y + placeHeight + placeWidth - 1;
			}
		}
		else
		{
			areaInfo.AreaKind = eRsFieldAreaKind.Floor;

			if (isFlip == false)
			{
				areaInfo.EndCoord.x = startCoord.x + placeHeight - 1;
				areaInfo.EndCoord.y = startCoord.y + placeWidth - 1;
			}
			else
			{
				areaInfo.EndCoord.x = startCoord.x + placeWidth - 1;
				areaInfo.EndCoord.y = startCoord.y + placeHeight - 1;
			}
		}

		areaInfo.Init();
	}

	/// <summary>
	/// Same formulas as SettingAreaInfo, keyed on the puton area kind. Every kind other than Wall,
	/// including None, becomes a Floor area.
	/// </summary>
	public static void SettingPutonAreaInfo(eRsPutonAreaKind putonAreaKind, ref RsFieldAreaInfo areaInfo,
		bool isFlip, TileCoord startCoord, int areaWidth, int areaHeight)
	{
		areaInfo.StartCoord = startCoord;

		if (putonAreaKind == eRsPutonAreaKind.Wall)
		{
			areaInfo.AreaKind = eRsFieldAreaKind.Wall;

			if (isFlip == false)
			{
				areaInfo.EndCoord.x = startCoord.x + areaHeight + areaWidth - 1;
				areaInfo.EndCoord.y = startCoord.y + areaHeight - 1;
			}
			else
			{
				areaInfo.EndCoord.x = startCoord.x + areaHeight - 1;
				areaInfo.EndCoord.y = startCoord.y + areaHeight + areaWidth - 1;
			}
		}
		else
		{
			areaInfo.AreaKind = eRsFieldAreaKind.Floor;

			if (isFlip == false)
			{
				areaInfo.EndCoord.x = startCoord.x + areaHeight - 1;
				areaInfo.EndCoord.y = startCoord.y + areaWidth - 1;
			}
			else
			{
				areaInfo.EndCoord.x = startCoord.x + areaWidth - 1;
				areaInfo.EndCoord.y = startCoord.y + areaHeight - 1;
			}
		}

		areaInfo.Init();
	}

	/// <summary>
	/// The first tile is the anchor MyCoord, the left and right tiles are the area's Mid0 and Mid1,
	/// and the last tile is EndCoord.
	/// </summary>
	public override TileCoord GetFirstTileCoordinate()
	{
		return MyCoord;
	}
	public override TileCoord GetLeftTileCoordinate()
	{
		return AreaInfo.Mid0;
	}
	public override TileCoord GetRightTileCoordinate()
	{
		return AreaInfo.Mid1;
	}
	public override TileCoord GetLastTileCoordinate()
	{
		return AreaInfo.EndCoord;
	}

	/// <summary>
	/// Non-field spawns get NoSetting, and any object with a puton parent gets Furniture_Puton. The
	/// object attached in ObjectManager takes the edit layer before its kind is checked. Produce
	/// and CollectFarm share the floor layer, and unlisted kinds get NoSetting.
	/// </summary>
	public override RsFieldDepthChecker.eLayerKind GetRoomLayerKind()
	{
		if (SpawnType != eRsSpawnType.Field)
		{
			return RsFieldDepthChecker.eLayerKind.NoSetting;
		}
		else
		{
			if (PutonParent == null)
			{
				if (ObjectManager.instance != null && ObjectManager.instance.attachObject == this)
				{
					return RsFieldDepthChecker.eLayerKind.EditMode_AttachObject;
				}
				else
				{
					switch (ObjectKind)
					{
						case eRsFieldObjectKind.Carpet:
							return RsFieldDepthChecker.eLayerKind.Furniture_Carpets;
						case eRsFieldObjectKind.Furniture_Floor:
							return RsFieldDepthChecker.eLayerKind.Furniture_Floor;
						case eRsFieldObjectKind.Furniture_Wall:
							return RsFieldDepthChecker.eLayerKind.Furniture_Wall;
						case eRsFieldObjectKind.Produce_Static:
							return RsFieldDepthChecker.eLayerKind.Furniture_Floor;
						case eRsFieldObjectKind.Produce_Dynamic:
							return RsFieldDepthChecker.eLayerKind.Furniture_Floor;
						case eRsFieldObjectKind.CollectFarm:
							return RsFieldDepthChecker.eLayerKind.Furniture_Floor;
					}
				}

				return RsFieldDepthChecker.eLayerKind.NoSetting;
			}
			else
			{
				return RsFieldDepthChecker.eLayerKind.Furniture_Puton;
			}
		}
	}

	public override TileCoord.eWallKind GetWallKind()
	{
		return AreaInfo.WallKind;
	}

	public override RsFieldDepthChecker GetParentDepthChecker()
	{
		// Depth sorting uses the puton parent as the parent checker; the result is null for a
		// free-standing object.
		return PutonParent;
	}

	protected virtual void Update()
	{
		// Each frame on field spawns, this drops children that were destroyed or re-parented
		// elsewhere. It then moves each child's RayPosition to its tile on this puton plane, so
		// children follow the parent.
		if (mPutonChildArray != null && mPutonChildArray.Length > 0 && SpawnType == eRsSpawnType.Field)
		{
			// 필드 Prefab 직열화 하는 과정에서 mPutonChildArray의 내용이 변경되는 것을 감지했다!
			// 노드가 Destroy 되면 Editor에서 찾지 못하기 때문에 Null인지, 객체가 변경되었는지 체크하는 로직에 넣어 주었다.
			bool hasChanged = false;
			// A cheap scan runs first, and the array is rebuilt only when a bad entry is found.
			for (int i = 0; i < mPutonChildArray.Length; i++)
			{
				if ( (mPutonChildArray[i] == null) || (mPutonChildArray[i].PutonParent != this))
				{
					hasChanged = true;
					break;
				}
			}

			if (hasChanged == true)
			{
				List<RsFieldObject> realChildArrary = new List<RsFieldObject>();

				for (int i = 0; i < mPutonChildArray.Length; i++)
				{
					if ((mPutonChildArray[i] != null) && (mPutonChildArray[i].PutonParent == this))
						realChildArrary.Add(mPutonChildArray[i]);
				}

				mPutonChildArray = realChildArrary.ToArray();
				mPutonChildIsDirty = true;
			}

			for (int i = 0; i < mPutonChildArray.Length; i++)
			{
				if (mPutonChildArray[i] != null)
					mPutonChildArray[i].RayPosition = GetPutonPosByTileCoord(mPutonChildArray[i].MyCoord);
			}
		}

		//연출 오브젝트.
		if (SkelAnimControl != null)
			SkelAnimControl.UpdateEffectTransform();
	}

	/// <summary>
	/// Intersects the ray with the puton plane and floors the local hit to a tile, written to
	/// resultCoord even when it lies outside the area. Returns true only when CheckInArea accepts
	/// it under wallMousePick. A ray parallel to or facing away from the plane returns false and
	/// leaves resultCoord untouched.
	/// </summary>
	public bool RayCastPutonArea(Ray ray, bool wallMousePick, ref TileCoord resultCoord)
	{
		if (PutonAreaKind != eRsPutonAreaKind.Floor && PutonAreaKind != eRsPutonAreaKind.Wall)
			return false;

		Vector3 resultPos = Vector3.zero;

		float distance = 0;
		if (Field_Plane().Raycast(ray, out distance))
		{
			resultPos = ray.GetPoint(distance);

			Vector3 localPos = Field_WorldToLocal(resultPos);
			resultCoord.x	= Mathf.FloorToInt(localPos.x / Constants.TILE_SIZE_X);
			resultCoord.y	= Mathf.FloorToInt(localPos.y / Constants.TILE_SIZE_Y);

			if(PutonAreaInfo.CheckInArea(resultCoord, wallMousePick))
			{
				
				return true;
			}
		}

		return false;
	}

	public Plane Field_Plane()
	{
		// Rebuilt from three corners on every call, so the plane follows any movement of
		// PutonTrans.
		Vector3[] resultPos = PutonAreaWorldCorners;
		PutonFieldPlane.Set3Points(resultPos[0], resultPos[1], resultPos[2]);
		return PutonFieldPlane;
	}

	/// <summary>
	/// Every Field_ conversion works only for Floor or Wall puton areas and returns Vector3.zero
	/// otherwise. A zero result can therefore mean either the origin or no puton area.
	/// </summary>
	public Vector3 Field_LocalToWorld(float x, float y, float z)
	{
		if (PutonAreaKind == eRsPutonAreaKind.Floor || PutonAreaKind == eRsPutonAreaKind.Wall)
		{
			return PutonTrans.localToWorldMatrix.MultiplyPoint(new Vector3(x, y, z));
		}

		return Vector3.zero;
	}
	public Vector3 Field_LocalToWorld(Vector3 localPos)
	{
		if (PutonAreaKind == eRsPutonAreaKind.Floor || PutonAreaKind == eRsPutonAreaKind.Wall)
		{
			return PutonTrans.localToWorldMatrix.MultiplyPoint(localPos);
		}

		return Vector3.zero;
	}

	public Vector3 Field_WorldToLocal(float x, float y, float z)
	{
		if (PutonAreaKind == eRsPutonAreaKind.Floor || PutonAreaKind == eRsPutonAreaKind.Wall)
		{
			return PutonTrans.worldToLocalMatrix.MultiplyPoint(new Vector3(x, y, z));
		}
		
		return Vector3.zero;
	}
	public Vector3 Field_WorldToLocal(Vector3 worldPos)
	{
		if (PutonAreaKind == eRsPutonAreaKind.Floor || PutonAreaKind == eRsPutonAreaKind.Wall)
		{
			return PutonTrans.worldToLocalMatrix.MultiplyPoint(worldPos);
		}
		
		return Vector3.zero;
	}

	/// <summary>
	/// Gives the world position of PutonTrans for Floor or Wall areas, and Vector3.zero for any
	/// other kind.
	/// </summary>
	public Vector3 Field_PlaneWorldPos()
	{
		if (PutonAreaKind == eRsPutonAreaKind.Floor || PutonAreaKind == eRsPutonAreaKind.Wall)
		{
			return PutonTrans.position;
		}

		return Vector3.zero;
	}
}
