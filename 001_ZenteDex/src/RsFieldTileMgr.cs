/*
 * Keeps one tile grid laid on a tilted plane under this object's transform and answers placement,
 * picking and walkability questions about it. CalculateFieldPlane builds local-to-world matrices
 * from FieldRotation and the Plane that camera rays are cast against; tile coordinates come from
 * flooring local positions by the tile size, and TileInfos holds one entry per tile of the real
 * area in row-major order. Tile status has three layers: Status set by editing, StatusByArea from
 * RsFieldArea children, zone locks and static objects, and StatusByObject from registered
 * furniture. SettingPathFinder_Walkables recomputes the last two and passes the grid to
 * RsPathfinder2D. Zones collected in Awake decide which areas and objects are treated as locked or
 * visible.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ZenteDex.Network;
using ZenteDex.GameData;

[ExecuteInEditMode]
public class RsFieldTileMgr : MonoBehaviour, IFieldPlane
{
	/// <summary>
	/// Set in Awake and cleared in OnDestroy only if it still points at this component. Because of
	/// ExecuteInEditMode, an editor instance also claims it.
	/// </summary>
	private static RsFieldTileMgr m_instance = null;
	public static RsFieldTileMgr Get
	{
		get { return m_instance; }
	}

	#region Field Base Info
	//-------------------------------------------------------------------------
	[RsGameDataID(eRsEditorPopup.dbcFieldList, true, true)]
	public int FieldID;						//필드 아이디;
	/// <summary>
	/// Not read anywhere in this class.
	/// </summary>
	public string GamePrefabSavePath;

	/// <summary>
	/// Euler angles the field's matrices are built from, in place of the transform's own rotation.
	/// CalculateFieldPlane applies them only while it reads the matrices, so changing this value
	/// takes effect only on the next call.
	/// </summary>
	[HideInInspector]
	public Vector3 FieldRotation = new Vector3(60, 0, 45);

	/// <summary>
	/// Not serialized, so it starts false after every load. The first read of any matrix or of
	/// TileCenterDir then rebuilds the plane.
	/// </summary>
	[System.NonSerialized]
	public bool InitFieldPlane;				//필드평면 초기화가 되었는지..
	protected Plane FieldPlane;				//필드 평면;

	protected Matrix4x4 m_Field_LocalToWorldMatrix = new Matrix4x4();	// 로컬공간으로 변환처리..
	/// <summary>
	/// Reading this before the plane is built triggers CalculateFieldPlane. That method sets
	/// InitFieldPlane first, so its own reads through this getter do not recurse.
	/// </summary>
	public	Matrix4x4 Field_LocalToWorldMatrix
	{
		get
		{
			if (!InitFieldPlane)
			{
				CalculateFieldPlane();
			}
			return m_Field_LocalToWorldMatrix;
		}
		set			{ m_Field_LocalToWorldMatrix = value;		}
	}
	protected Matrix4x4 m_Field_WorldToLocalMatrix = new Matrix4x4();	// 월드공간으로 변환처리..
	public	Matrix4x4 Field_WorldToLocalMatrix
	{
		get
		{
			if (!InitFieldPlane)
			{
				CalculateFieldPlane();
			}
			return m_Field_WorldToLocalMatrix;
		}
		set			{ m_Field_WorldToLocalMatrix = value;		}
	}

	/// <summary>
	/// World-space vector of half a tile along local x and y, as derived in CalculateFieldPlane.
	/// Adding it to a tile's corner position gives the tile's centre.
	/// </summary>
	protected Vector3 m_TileCenterDir = new Vector3();
	public	Vector3 TileCenterDir
	{
		get
		{
			if (!InitFieldPlane)
			{
				CalculateFieldPlane();
			}
			return m_TileCenterDir;
		}
		set			{ m_TileCenterDir = value;		}
	}	

	/// <summary>
	/// One entry per tile of [RealStartCoord, RealEndCoord), at index (x - RealStartCoord.x) + (y -
	/// RealStartCoord.y) * FieldWidth. SettingRealArea reallocates it; nothing else in this class
	/// resizes it.
	/// </summary>
	public RsFieldTileInfo[] TileInfos;	// 타일 정보..

	/// <summary>
	/// Only EditWorldCorners reads these; the grid and all status work use RealStartCoord and
	/// RealEndCoord.
	/// </summary>
	public TileCoord EditStartCoord = new TileCoord(-10, -10);
	public TileCoord EditEndCoord = new TileCoord(10, 10);
	/// <summary>
	/// End coordinates are exclusive, as CheckInRealArea and every loop over the grid show. A start
	/// of (-2,-3) and an end of (3,2) give a 5 x 5 grid.
	/// </summary>
	public TileCoord RealStartCoord = new TileCoord();
	public TileCoord RealEndCoord = new TileCoord();

	/// <summary>
	/// RealEndCoord minus RealStartCoord, refreshed only by CalculateGridRectPos and
	/// CalculateStatusByBase. Until one of them runs, FieldWidth and FieldHeight can be stale, and
	/// GetTileInfo uses them for its bounds.
	/// </summary>
	protected TileCoord mGapCoord = new TileCoord();

	public int FieldWidth
	{
		get
		{
			return mGapCoord.x;
		}
	}
	public int FieldHeight
	{
		get
		{
			return mGapCoord.y;
		}
	}

	/// <summary>
	/// Inclusive bounds on x - y for a tile coordinate; CalculateStatusByBase flags tiles outside
	/// them as OutOfLimit.
	/// </summary>
	public int XMinusY_LimitMin = -100;
	public int XMinusY_LimitMax = 100;

	public Vector2 Capture_Pos;
	public Vector2 Capture_Size;

	/// <summary>
	/// Returns the shared mEditWorldCorners array, overwritten on each read. Corners go start,
	/// (start.x, end.y), end, (end.x, start.y), all at local z 0.
	/// </summary>
	public Vector3[] EditWorldCorners
	{
		get
		{
			float x1 = EditStartCoord.x * Constants.TILE_SIZE_X;
			float y1 = EditStartCoord.y * Constants.TILE_SIZE_Y;

			float x2 = EditEndCoord.x * Constants.TILE_SIZE_X;
			float y2 = EditEndCoord.y * Constants.TILE_SIZE_Y;

			mEditWorldCorners[0] = Field_LocalToWorld(x1, y1, 0.0f);
			mEditWorldCorners[1] = Field_LocalToWorld(x1, y2, 0.0f);
			mEditWorldCorners[2] = Field_LocalToWorld(x2, y2, 0.0f);
			mEditWorldCorners[3] = Field_LocalToWorld(x2, y1, 0.0f);

			return mEditWorldCorners;
		}
	}

	protected Vector3[] mEditWorldCorners = new Vector3[4];

	/// <summary>
	/// Same corner order as EditWorldCorners, over the real area and in its own reused array.
	/// CalculateFieldPlane builds FieldPlane from the first three of these points.
	/// </summary>
	public Vector3[]	RealWorldCorners
	{
		get
		{
			float x1 = RealStartCoord.x * Constants.TILE_SIZE_X;
			float y1 = RealStartCoord.y * Constants.TILE_SIZE_Y;

			float x2 = RealEndCoord.x * Constants.TILE_SIZE_X;
			float y2 = RealEndCoord.y * Constants.TILE_SIZE_Y;

			mRealWorldCorners[0] = Field_LocalToWorld(x1, y1, 0.0f);
			mRealWorldCorners[1] = Field_LocalToWorld(x1, y2, 0.0f);
			mRealWorldCorners[2] = Field_LocalToWorld(x2, y2, 0.0f);
			mRealWorldCorners[3] = Field_LocalToWorld(x2, y1, 0.0f);

			return mRealWorldCorners;
		}
	}
	/// <summary>
	/// Endpoints of the local x and y axes clipped to the real area's extent. Index 0 and 1 lie on
	/// y = 0 at the start and end x; index 2 and 3 lie on x = 0 at the start and end y.
	/// </summary>
	public Vector3[] RealAxisXY
	{
		get
		{
			float x1 = RealStartCoord.x * Constants.TILE_SIZE_X;
			float y1 = RealStartCoord.y * Constants.TILE_SIZE_Y;

			float x2 = RealEndCoord.x * Constants.TILE_SIZE_X;
			float y2 = RealEndCoord.y * Constants.TILE_SIZE_Y;

			mRealAxisXY[0] = Field_LocalToWorld(x1, 0.0f, 0.0f);
			mRealAxisXY[1] = Field_LocalToWorld(x2, 0.0f, 0.0f);
			mRealAxisXY[2] = Field_LocalToWorld(0.0f, y1, 0.0f);
			mRealAxisXY[3] = Field_LocalToWorld(0.0f, y2, 0.0f);

			return mRealAxisXY;
		}
	}
	protected Vector3[] mRealWorldCorners = new Vector3[4];
	protected Vector3[] mRealAxisXY = new Vector3[4];

	// 월드에 놓인 오브젝트들..
	private	Dictionary<long, RsFieldObject>	FieldObjectDic = new Dictionary<long, RsFieldObject>();
	/// <summary>
	/// Filled only in play mode by Awake. CalculateStatusByArea marks every tile these objects
	/// cover as UnUsable, unless the object's kind is None. The dictionary above is keyed by Unity
	/// instance ID and holds objects registered at run time.
	/// </summary>
	private List<RsFieldStaticObject> FieldStaticObjectList = new List<RsFieldStaticObject>();

	/// <summary>
	/// Sets the dirty flag so the next play-mode GetFieldObjects rebuilds its cached arrays.
	/// </summary>
	public void ClearFieldObjects()
	{
		FieldObjectDic.Clear();
		IsChanged_FieldObjects = true;
	}

	/// <summary>
	/// Rejects a second registration of the same instance ID and returns false, leaving the first
	/// entry in place. On success it marks the caches dirty and can recompute StatusByObject at
	/// once, excluding Produce_Dynamic objects. It then asks RsFieldDepthChecker to recalculate
	/// layer kinds.
	/// </summary>
	public bool RegistFieldObject(RsFieldObject fieldObject, bool immediateUpdateStatus)
	{
		if (FieldObjectDic.ContainsKey(fieldObject.GetInstanceID()))
		{
			RsDebug.LogError(eRsDebug.FieldMgr, this, "RsFieldTileMgr.RegistFieldObject Error !!! < Duplicate InstanceID = {0} >",
				fieldObject.GetInstanceID());
			return false;
		}
		FieldObjectDic[fieldObject.GetInstanceID()] = fieldObject;
		IsChanged_FieldObjects = true;
        
		if (immediateUpdateStatus)
		{
			CalculateStatusByFieldObject(false);
		}
		RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.CalculateLayerKind, null, false);

        return true;
	}
	/// <summary>
	/// Mirror of RegistFieldObject: an unknown ID logs and returns false. Unlike registration, it
	/// does not call RsFieldDepthChecker.
	/// </summary>
	public bool UnRegistFieldObject(RsFieldObject fieldObject, bool immediateUpdateStatus)
	{
		if (!FieldObjectDic.ContainsKey(fieldObject.GetInstanceID()))
		{
			RsDebug.LogError(eRsDebug.FieldMgr, this, "RsFieldTileMgr.UnRegistFieldObject Error !!! < Wrong InstanceID = {0} >",
				fieldObject.GetInstanceID());
			return false;
		}

		FieldObjectDic.Remove(fieldObject.GetInstanceID());
		IsChanged_FieldObjects = true;
        
		if (immediateUpdateStatus)
		{
			CalculateStatusByFieldObject(false);
		}

		return true;
	}

	/// <summary>
	/// Play-mode caches for GetFieldObjects. Callers receive these arrays themselves, so they must
	/// not modify them.
	/// </summary>
	private RsFieldObject[] PlayingFieldObjectsAll = null;
	private RsFieldObject[] PlayingFieldObjectsWithZone = null;
	private bool IsChanged_FieldObjects = false;

	/// <summary>
	/// In play mode, answers from the registered dictionary. With ignoreZoneVisible it returns
	/// everything; otherwise it returns only objects whose CurrentLockZoneID is 0 or less. Both
	/// caches are rebuilt together whenever the dirty flag is set, and only then is the flag
	/// cleared. Outside play mode it searches child components each call, and ignoreZoneVisible
	/// becomes the include-inactive flag.
	/// </summary>
	public RsFieldObject[] GetFieldObjects(bool ignoreZoneVisible)
	{
		if (Application.isPlaying)
		{
			if (PlayingFieldObjectsAll == null || IsChanged_FieldObjects)
			{
				PlayingFieldObjectsAll = FieldObjectDic.Values.ToArray();
			}

			if (PlayingFieldObjectsWithZone == null || IsChanged_FieldObjects)
			{
				var targetFieldObjects = new List<RsFieldObject>();
					
				IDictionaryEnumerator enumerator = FieldObjectDic.GetEnumerator();
				while (enumerator.MoveNext())
				{
					RsFieldObject fieldObj = enumerator.Value as RsFieldObject;
					if (fieldObj.CurrentLockZoneID <= 0)
					{
						targetFieldObjects.Add(fieldObj);
					}
				}
				PlayingFieldObjectsWithZone = targetFieldObjects.ToArray();
			}

			IsChanged_FieldObjects = false;

			if (ignoreZoneVisible)
			{
				return PlayingFieldObjectsAll;
			}

			return PlayingFieldObjectsWithZone;
		}

		// Edit-mode path: child RsFieldObject components are the source, not the dictionary.
		return this.gameObject.GetComponentsInChildren<RsFieldObject>(ignoreZoneVisible);
	}

	/// <summary>
	/// Finds the first free PresetCreateIndex starting at FieldID * 10000, counting inactive
	/// children. With FieldID 3 and children already holding 30000 and 30001, the loop rejects both
	/// and returns 30002. Each step rescans every child, so the cost grows with both the child
	/// count and the number of taken indices.
	/// </summary>
	public int GetCreateIndex()
	{
		RsFieldObject[] fieldObjs = this.gameObject.GetComponentsInChildren<RsFieldObject>(true);

		int baseIndex = FieldID * 10000;
        bool check = true;
        while (check)
        {
            check = false;
            for (int i = 0; i < fieldObjs.Length; ++i)
            {
                if (baseIndex == fieldObjs[i].PresetCreateIndex)
                {
                    check = true;
                    break;
                }
            }
            if (check)
            {
                ++baseIndex;
            }
        }

        return baseIndex;
	}

	/// <summary>
	/// True when any child static object, active or not, has an area containing coord. Other
	/// RsFieldObject kinds are not checked.
	/// </summary>
	public bool IsCheckStaticFieldObjectTileCoord(TileCoord coord)
	{
		RsFieldObject[] fieldObjs = this.gameObject.GetComponentsInChildren<RsFieldObject>(true);
		for (int i = 0; i < fieldObjs.Length; ++i)
		{
            if ((fieldObjs[i] as RsFieldStaticObject) != null)
            {
                if (fieldObjs[i].AreaInfo.CheckInArea(coord, false))
                {
                    return true;
                }
            }
		}
		return false;
	}

	private RsFieldArea[] mFieldAreas = null;
	/// <summary>
	/// In play mode the child search runs once and the result is kept for later calls. In the
	/// editor it searches again on every read, so areas added or removed there show up at once.
	/// </summary>
	public RsFieldArea[] FieldAreas
	{
		get
		{
			if (Application.isPlaying)
			{
				if (mFieldAreas == null)
				{
					mFieldAreas = this.gameObject.GetComponentsInChildren<RsFieldArea>(true);
				}
				return mFieldAreas;
			}

			return this.gameObject.GetComponentsInChildren<RsFieldArea>(true);
		}
	}
	#endregion

	#region Awake, OnDestroy
	//-------------------------------------------------------------------------
	void Awake()
	{
		// Claims the singleton before anything else, so later calls in this method and in other
		// components can reach the manager through Get.
		m_instance = this;

		FieldStaticObjectList.Clear();

		RsFieldObject[] fieldObjects = this.gameObject.GetComponentsInChildren<RsFieldObject>(true);
		for (int i = 0; i < fieldObjects.Length; ++i)
		{
			if (fieldObjects[i] as RsFieldStaticObject != null)
			{
				// Reading TileCenterDir here builds the plane on first use. The object's position
				// is moved by half a tile and then projected along the camera ray, so a sprite
				// anchored at a tile corner maps to the tile it covers.
				fieldObjects[i].MyCoord = GetTileCoordByWorldPos(fieldObjects[i].transform.position + TileCenterDir, true);
				fieldObjects[i].CalculateAreaInfo();

				if (Application.isPlaying)
				{
					FieldStaticObjectList.Add(fieldObjects[i] as RsFieldStaticObject);
				}
			}
            else if (Application.isPlaying)
            {
				// In play mode only static objects stay from the scene; every other child field
				// object is destroyed here.
				DestroyObject(fieldObjects[i].gameObject);
			}
		}

		// Zones must be collected before UpdateZoneVisible, which reads mZoneDic and Visibles.
		CollectChildZones();

		CalculateFieldPlane();
		// CalculateFieldPlane already ran this once; this call runs it again with the same
		// RealStartCoord.
		CalculateGridRectPos();

		UpdateZoneVisible();

		if (Application.isPlaying)
		{
			// The path map is sized from the real area and seeded from TileInfos, so the grid must
			// be complete by this point.
			PathFinder.Create2DMap(RealStartCoord, RealEndCoord, TileInfos);
		}
	}
	void OnDestroy()
	{
		if (m_instance == this)
		{
			m_instance = null;
		}
	}
	#endregion

	#region PathFinder
	protected RsPathfinder2D mPathFinder;
	/// <summary>
	/// Uses the RsPathfinder2D on this GameObject, adding one the first time none is found.
	/// </summary>
	public RsPathfinder2D PathFinder
	{
		get
		{
			if (mPathFinder == null)
			{
				mPathFinder = gameObject.GetComponent<RsPathfinder2D>();
				if (mPathFinder == null)
				{
					mPathFinder = gameObject.AddComponent<RsPathfinder2D>();
				}
			}
			return mPathFinder;
		}
	}
	/// <summary>
	/// Refreshes area and zone-lock statuses before pushing walkables to the path finder.
	/// StatusByObject keeps its last value; SettingPathFinder_Walkables also recomputes that layer.
	/// </summary>
	public void UpdatePathFinder()
	{
		if (Application.isPlaying)
		{
			CalculateStatusByArea(false);
			PathFinder.SettingWalkables(TileInfos);
		}
	}
	#endregion

	#region Calculate Grid Info
	/// <summary>
	/// Temporarily rotates the transform to FieldRotation to read its matrices, then restores the
	/// saved rotation. The field matrices therefore follow FieldRotation plus the parent chain and
	/// position, not this object's own rotation. The plane, TileCenterDir and each tile's rectangle
	/// are then derived from those matrices. Every field object is also given FieldRotation for its
	/// put-on area.
	/// </summary>
	public void CalculateFieldPlane()
	{
		// Set first so the matrix getters used below return the values being built instead of
		// recursing into this method.
		InitFieldPlane = true;

		Quaternion quat = this.transform.localRotation;

		this.transform.localEulerAngles = FieldRotation;
		Field_LocalToWorldMatrix = this.transform.localToWorldMatrix;
		Field_WorldToLocalMatrix = this.transform.worldToLocalMatrix;
			
		this.transform.localRotation = quat;

		Vector3[] vWorldCorners = RealWorldCorners;
		// A plane through three corners of the real area. A real area with zero width or height
		// gives collinear points here.
		FieldPlane = new Plane(vWorldCorners[0], vWorldCorners[1], vWorldCorners[2]);

		TileCenterDir = Field_LocalToWorldMatrix.MultiplyVector(new Vector3(Constants.TILE_SIZE_X / 2.0f,
										   Constants.TILE_SIZE_Y / 2.0f, 0.0f));
										   
		CalculateGridRectPos();
		
		RsFieldObject[] objs = GetFieldObjects(true);
		if (objs != null)
		{
			for (int i = 0; i < objs.Length; ++i)
			{
				objs[i].SettingPutonAreaRotation(FieldRotation);
			}
		}
	}
	// 로컬위치의 그리드 정보(보통 에디터용)
	public void CalculateGridRectPos()
	{
		mGapCoord = RealEndCoord.Sub(RealStartCoord);

		for (int y = 0; y < FieldHeight; ++y)
		{
			for (int x = 0; x < FieldWidth; ++x)
			{
				int index = x + (y * FieldWidth);

				float x1 = (x + RealStartCoord.x) * Constants.TILE_SIZE_X;
				float y1 = (y + RealStartCoord.y) * Constants.TILE_SIZE_Y;

				float x2 = (x + RealStartCoord.x + 1) * Constants.TILE_SIZE_X;
				float y2 = (y + RealStartCoord.y + 1) * Constants.TILE_SIZE_Y;

				TileInfos[index].SettingRectPos(RealStartCoord.x + x, RealStartCoord.y + y,
												x1, y1, x2, y2,
												Field_LocalToWorldMatrix,
												transform.position.z);
			} // End of for x..
		} // End of for y..
	}

	/// <summary>
	/// Both limits are inclusive. With the default -100 and 100, coordinate (120, 10) gives 110 and
	/// is out of range, while (100, 0) is still inside.
	/// </summary>
	public bool IsOutOfXMinusYLimit(int coordx, int coordy)
	{
		int paramCoord = coordx - coordy;
		return (XMinusY_LimitMin > paramCoord) || (paramCoord > XMinusY_LimitMax);
	}

	// 베이스정보만으로 계산한다..
	public void CalculateStatusByBase()
	{
		mGapCoord = RealEndCoord.Sub(RealStartCoord);

		if (TileInfos != null)
		{
			for (int i = 0; i < TileInfos.Length; ++i)
			{
				TileInfos[i].Status = TileInfos[i].Status & eRsTileStatus.Walkable;
			} // End of for i..

			for (int y = 0; y < FieldHeight; ++y)
			{
				int coordY = y + RealStartCoord.y;

				for (int x = 0; x < FieldWidth; ++x)
				{
					int index = x + (y * FieldWidth);
					int coordX = x + RealStartCoord.x;

					// 경계선 체크하기..
					if (IsOutOfXMinusYLimit(coordX, coordY))
					{
						TileInfos[index].Status |= eRsTileStatus.OutOfLimit;
					}
				} // End of for x..
			} // End of for y..
		}
	}

	// 지역정보들에 대해서만 계산..
	public void CalculateStatusByArea(bool ignoreZoneVisible)
	{
		for (int i = 0; i < TileInfos.Length; ++i)
		{
			TileInfos[i].StatusByArea = 0;
		} // End of for i..

		RsFieldArea[] areas = FieldAreas;
		for (int j = 0; j < areas.Length; ++j)
		{
			bool lockByZone = false;
			if (!ignoreZoneVisible)
			{
				var zoneID = areas[j].MyControlZoneID;
				if (zoneID > 0)
				{
					RsFieldZone tempZone = null;
					mZoneDic.TryGetValue(zoneID, out tempZone);
					if (tempZone != null && 
						tempZone.CurrentState != eRsZoneState.Opened)
					{
						lockByZone = true;
					}
				}
			}

			var tileCoords = areas[j].Info.GetTileCoords(false, false);
			foreach (var coord in tileCoords)
			{
				var tileInfo = GetTileInfo(coord);
				if (tileInfo != null)
				{
					areas[j].Info.ApplyInArea(ref tileInfo.StatusByArea);
					if (lockByZone)
					{
						tileInfo.StatusByArea |= eRsTileStatus.LockByZone;
					}
				}
			}
			var expandEdgeCoords = areas[j].Info.GetExpandEdgeTileCoords();
			foreach (TileCoord coord in expandEdgeCoords)
			{
				var tileInfo = GetTileInfo(coord);
				if (tileInfo != null)
				{
					areas[j].Info.ApplyInExpandEdge(ref tileInfo.StatusByArea);
				}
			}
		} // End of for j..
		
		if (FieldStaticObjectList.Count > 0)
		{
			foreach (var fieldObj in FieldStaticObjectList)
			{
				if (fieldObj.ObjectKind == eRsFieldObjectKind.None)
				{
					continue;
				}
				var tileCoords = fieldObj.AreaInfo.GetTileCoords(false, false);
				foreach (var coord in tileCoords)
				{
					var tileInfo = GetTileInfo(coord);
					if (tileInfo != null)
					{
						tileInfo.StatusByArea |= eRsTileStatus.UnUsable;
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds StatusByObject from registered objects, counting only those on the carpet,
	/// floor-furniture or wall-furniture layers. Objects with IgnoreCheckMove are skipped, and
	/// Produce_Dynamic objects are skipped unless withProduceDynamic is set. Each covered tile
	/// inside the grid takes the bits the object's AreaInfo applies for its kind.
	/// </summary>
	public void CalculateStatusByFieldObject(bool withProduceDynamic = false)
	{
		for (int i = 0; i < TileInfos.Length; ++i)
		{
			TileInfos[i].StatusByObject = 0;
		} // End of for i..

		RsFieldObject[] fieldObjects = this.GetFieldObjects(true);
		for (int j = 0; j < fieldObjects.Length; ++j)
		{ 
			if (fieldObjects[j].GetRoomLayerKind() != RsFieldDepthChecker.eLayerKind.Furniture_Carpets &&
				fieldObjects[j].GetRoomLayerKind() != RsFieldDepthChecker.eLayerKind.Furniture_Floor &&
				fieldObjects[j].GetRoomLayerKind() != RsFieldDepthChecker.eLayerKind.Furniture_Wall )
			{
				// 방배치 관련 가구가 아니라면 체크하지 않기로함..
				continue;
			}
			if (fieldObjects[j].ObjectKind == eRsFieldObjectKind.Produce_Dynamic && !withProduceDynamic)
			{
				continue;
			}
			if ((fieldObjects[j].PlaceOption & eRsPlaceOption.IgnoreCheckMove) == eRsPlaceOption.IgnoreCheckMove)
			{
				continue;
			}
			var tileCoords = fieldObjects[j].AreaInfo.GetTileCoords(false, false);
			foreach (var coord in tileCoords)
			{
				var tileInfo = GetTileInfo(coord);
				if (tileInfo != null)
				{
					fieldObjects[j].AreaInfo.ApplyInObject(ref tileInfo.StatusByObject, fieldObjects[j].ObjectKind);
				}
			}
		}
	}
	#endregion

	#region IFieldPlane
	public Plane Field_Plane()
	{
		return FieldPlane;
	}

	public Vector3 Field_LocalToWorld(float x, float y, float z)
	{
		// A point transform: the field's translation applies here, unlike the MultiplyVector used
		// for TileCenterDir.
		return Field_LocalToWorldMatrix.MultiplyPoint(new Vector3(x, y, z));
	}
	public Vector3 Field_LocalToWorld(Vector3 localPos)
	{
		return Field_LocalToWorldMatrix.MultiplyPoint(localPos);
	}

	public Vector3 Field_WorldToLocal(float x, float y, float z)
	{
		return Field_WorldToLocalMatrix.MultiplyPoint(new Vector3(x, y, z));
	}
	public Vector3 Field_WorldToLocal(Vector3 worldPos)
	{
		return Field_WorldToLocalMatrix.MultiplyPoint(worldPos);
	}

	public Vector3 Field_PlaneWorldPos()
	{
		return transform.position;
	}
	#endregion

	#region GetTileInfo
	/// <summary>
	/// Returns null for coordinates outside the real area instead of wrapping into a neighbouring
	/// row. For a start of (-2,-3) and a width of 5, coordinate (0,0) maps to x 2 and y 3, so the
	/// index is 2 + 3 * 5 = 17.
	/// </summary>
	public RsFieldTileInfo GetTileInfo(int tileCoordX, int tileCoordY)
	{
		int x = tileCoordX - RealStartCoord.x;
		int y = tileCoordY - RealStartCoord.y;

		if ((0 <= x && x < FieldWidth) && (0 <= y && y < FieldHeight))
		{
			int index = x + (y * FieldWidth);
			return TileInfos[index];
		}

		return null;
	}

	public RsFieldTileInfo GetTileInfo(TileCoord coord)
	{
		TileCoord pos = coord.Sub(RealStartCoord);

		if ((0 <= pos.x && pos.x < FieldWidth) && (0 <= pos.y && pos.y < FieldHeight))
		{
			int index = pos.x + (pos.y * FieldWidth);
			return TileInfos[index];
		}

		return null;
	}

	/// <summary>
	/// Raw array access by index, returning null when the index is out of range.
	/// </summary>
	public RsFieldTileInfo GetTileInfo(int arrayNum)
	{
		if (0 <= arrayNum && arrayNum < TileInfos.Length)
		{
			return TileInfos[arrayNum];
		}

		return null;
	}

	/// <summary>
	/// tileCoord is the tile under the pointer. floorCoord is the same tile, except on a tile
	/// flagged as wall or outside wall that lies in a matching Wall or OutSideWall area and in no
	/// Stair area. There the first matching area maps it to its floor tile. Both out parameters
	/// keep their incoming values when the pointer is off the grid.
	/// </summary>
	public RsFieldTileInfo GetTileInfoByScreenPos(Vector3 screenPos, ref TileCoord tileCoord, ref TileCoord floorCoord, bool ignoreZoneVisible = false)
	{
		var info = GetTileInfo(GetTileCoordByScreenPos(screenPos));
		if (info != null)
		{
			tileCoord = info.coordinate;
			floorCoord = info.coordinate;
			if ((info.StatusByArea & eRsTileStatus.RoomWallLeft) == eRsTileStatus.RoomWallLeft ||
				(info.StatusByArea & eRsTileStatus.RoomWallRight) == eRsTileStatus.RoomWallRight ||
				(info.StatusByArea & eRsTileStatus.OutsideWall) == eRsTileStatus.OutsideWall)
			{
				var areaList = CheckInAreas(tileCoord, ignoreZoneVisible, false, eRsFieldAreaKind.Wall, eRsFieldAreaKind.Stair, eRsFieldAreaKind.OutSideWall);
				if (areaList.Count > 0)
				{
					bool hasStair = false;
					foreach (var area in areaList)
					{
						if (area.Info.AreaKind == eRsFieldAreaKind.Stair)
						{
							hasStair = true;
						}
					}
					if (!hasStair)
					{
						floorCoord = areaList[0].Info.GetFloorCoord(tileCoord);
					}
				}
			}
		}

		return info;
	}

	public RsFieldTileInfo GetTileInfoByWorldPos(Vector3 worldPos)
	{
		return GetTileInfo(GetTileCoordByWorldPos(worldPos, true));
	}
	#endregion

	#region GetTileCoord(by Pos)
	/// <summary>
	/// Requires Camera.main. If the ray misses the plane, worldPos stays at the world origin and
	/// the coordinate of that point is returned instead of a failure.
	/// </summary>
	public TileCoord GetTileCoordByScreenPos(Vector3 screenPos)
	{
		Vector3 worldPos = Vector3.zero;

		Ray ray = Camera.main.ScreenPointToRay(screenPos);
		float rayDist = 0.0f;
		if (FieldPlane.Raycast(ray, out rayDist))
		{
			worldPos = ray.GetPoint(rayDist);
		}

		Vector3 localPos = Field_WorldToLocalMatrix.MultiplyPoint(worldPos);
		return new TileCoord
			(Mathf.FloorToInt(localPos.x / Constants.TILE_SIZE_X),
			 Mathf.FloorToInt(localPos.y / Constants.TILE_SIZE_Y));
	}
	/// <summary>
	/// With shotRayCast, the point is pushed along the camera ray through its own screen position
	/// onto the field plane, so the result is the tile drawn beneath it on screen. Without a main
	/// camera or a hit, the position is converted unchanged.
	/// </summary>
	public TileCoord GetTileCoordByWorldPos(Vector3 worldPos, bool shotRayCast = true)
	{
		Vector3 setWorldPos = worldPos;

		if (shotRayCast)
		{
			if (Camera.main != null)
			{
				Ray ray = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(worldPos));
				float rayDist = 0.0f;
				if (FieldPlane.Raycast(ray, out rayDist))
				{
					setWorldPos = ray.GetPoint(rayDist);
				}
			}
		}

		Vector3 localPos = Field_WorldToLocalMatrix.MultiplyPoint(setWorldPos);
		return GetTileCoordByLocalPos(localPos);
	}
	public TileCoord GetTileCoordByLocalPos(Vector3 localPos) 
	{
		// FloorToInt makes negative positions round down: a local x of -0.25 tiles gives tile -1,
		// not 0.
		return new TileCoord(Mathf.FloorToInt((localPos.x / Constants.TILE_SIZE_X)),
							 Mathf.FloorToInt((localPos.y / Constants.TILE_SIZE_Y)));
	}
	/// <summary>
	/// remainPos receives the offset inside the tile, which is always between zero and one tile
	/// size because of the flooring. Its z component is left untouched.
	/// </summary>
	public TileCoord GetTileCoordByLocalPos(Vector3 localPos, ref Vector3 remainPos)
	{
		TileCoord coord;

		coord = new TileCoord();
		coord.x = Mathf.FloorToInt(localPos.x / Constants.TILE_SIZE_X);
		coord.y = Mathf.FloorToInt(localPos.y / Constants.TILE_SIZE_Y);
		remainPos.x = localPos.x - (coord.x * Constants.TILE_SIZE_X);
		remainPos.y = localPos.y - (coord.y * Constants.TILE_SIZE_Y);

		return coord;
	}
	#endregion

	#region GetTileStatus
	/// <summary>
	/// Unlike the cached StatusByObject, this recomputes live from every returned object's
	/// AreaInfo, with no layer-kind filter. includeInActive chooses between the all-objects and
	/// zone-filtered sets in play mode. Off the grid, or without tiles, it returns OutOfRange.
	/// </summary>
	public eRsTileStatus GetTileStatusByFieldObject(TileCoord coord, bool includeInActive)
	{
		var result = eRsTileStatus.None;
		if (TileInfos != null && CheckInRealArea(coord))
		{
			var fieldObjects = GetFieldObjects(includeInActive);
			for (int i = 0; i < fieldObjects.Length; ++i)
			{
				fieldObjects[i].AreaInfo.ApplyStatus(coord, ref result);
			}

			return result;
		}

		return eRsTileStatus.OutOfRange;
	}

	/// <summary>
	/// ORs together the chosen layers of one tile and logs a warning when area and object layers
	/// are requested together. Coordinates outside the real area return OutOfRange rather than
	/// None.
	/// </summary>
	public eRsTileStatus GetTileStatus(TileCoord coord, bool withBase, bool withArea, bool withFieldObject)
	{
		TileCoord size = RealEndCoord.Sub(RealStartCoord);
		ArrayCoord arrayCoord = new ArrayCoord(coord, RealStartCoord);
		if (TileInfos != null && CheckInRealArea(coord))
		{
			int index = arrayCoord.x + arrayCoord.y * size.x;
			eRsTileStatus status = eRsTileStatus.None;
			if (withBase)
			{
				status |= TileInfos[index].Status;
			}
			if (withArea && withFieldObject)
			{
				RsDebug.LogWarning(eRsDebug.Field, "RsFieldTileMgr.GetTileStatus Warning !!! withArea = true, withFieldObjet = true");
			}
			if (withArea)
			{
				status |= TileInfos[index].StatusByArea;
			}
			if (withFieldObject)
			{
				status |= TileInfos[index].StatusByObject;
			}
			return status;
		}
		return eRsTileStatus.OutOfRange;
	}
	/// <summary>
	/// Passes the base-only status and the base-plus-area status to
	/// RsFieldTileInfo.CheckWalkableChar, with None for objects.
	/// </summary>
	public bool GetTileWalkableWithArea(TileCoord coord, bool includeInActive)
	{
		var baseStatus = GetTileStatus(coord, true, false, false);
		var areaStatus = GetTileStatus(coord, true, true, false);
		return RsFieldTileInfo.CheckWalkableChar(baseStatus, areaStatus, eRsTileStatus.None);
	}
	#endregion

	#region TileCoord Conv.
	/// <summary>
	/// Returns the tile's lower-left corner, not its centre; add TileCenterDir for the centre. Zero
	/// puts z on the field's own z, Object adds FIELD_OBJECT_Z_VALUE, and other values keep the z
	/// the matrix produced.
	/// </summary>
	public Vector3 GetWorldPosByTileCoord(TileCoord coord, eRsFieldZValue zValueType = eRsFieldZValue.Zero)
	{
		Vector3 worldPos = Field_LocalToWorld
			(coord.x * Constants.TILE_SIZE_X,
			 coord.y * Constants.TILE_SIZE_Y, 0.0f);

		switch (zValueType)
		{
			case eRsFieldZValue.Zero:
				worldPos.z = transform.position.z;
				break;

			case eRsFieldZValue.Object:
				worldPos.z = transform.position.z + Constants.FIELD_OBJECT_Z_VALUE;
				break;
		}
		return worldPos;
	}

	/// <summary>
	/// The tile itself is accepted only when minFindSide is 0. Otherwise square rings of radius
	/// max(1, minFindSide) up to maxFindSide are scanned outward. The first ring holding any
	/// walkable tile decides, and its tile closest to nearCheckStartCoord by SqrMagnitude wins. On
	/// failure resultCoord is a copy of coord and the method returns false.
	/// </summary>
	public bool GetNearWalkableTileCoord(eRsWalkableKind kind, TileCoord coord, TileCoord nearCheckStartCoord, int minFindSide, int maxFindSide, out TileCoord resultCoord)
	{
		RsFieldTileInfo tileInfo = GetTileInfo(coord);

		if (tileInfo != null && tileInfo.IsWalkable(kind) && minFindSide == 0)
		{
			resultCoord = new TileCoord(coord);
			return true;
		}

		List<TileCoord> nearCheckList = new List<TileCoord>();

		int minCheckSide = Mathf.Max(1, minFindSide);
		// Ring i has 8 * i tiles: top and bottom rows of 2i + 1, plus side columns of 2i - 1
		// without the corners. For i = 1 that is 3 + 1 + 1 + 3 = 8 neighbours.
		for (int i = minCheckSide; i <= maxFindSide; ++i)
		{
			for (int x = -i; x <= i; ++x)
			{
				tileInfo = GetTileInfo(coord.x + x, coord.y - i);
				if (tileInfo != null && tileInfo.IsWalkable(kind))
				{
					nearCheckList.Add(new TileCoord(coord.x + x, coord.y - i));
				}
			}
			for (int y = -(i-1); y <= i-1; ++y)
			{
				tileInfo = GetTileInfo(coord.x - i, coord.y + y);
				if (tileInfo != null && tileInfo.IsWalkable(kind))
				{
					nearCheckList.Add(new TileCoord(coord.x - i, coord.y + y));
				}
			}
			for (int y = -(i-1); y <= i-1; ++y)
			{
				tileInfo = GetTileInfo(coord.x + i, coord.y + y);
				if (tileInfo != null && tileInfo.IsWalkable(kind))
				{
					nearCheckList.Add(new TileCoord(coord.x + i, coord.y + y));
				}
			}
			for (int x = -i; x <= i; ++x)
			{
				tileInfo = GetTileInfo(coord.x + x, coord.y + i);
				if (tileInfo != null && tileInfo.IsWalkable(kind))
				{
					nearCheckList.Add(new TileCoord(coord.x + x, coord.y + i));
				}
			}

			if (nearCheckList.Count > 0)
			{
				// List.Sort is not stable, so when several tiles are the same distance away, which
				// one is returned is not fixed.
				nearCheckList.Sort(delegate(TileCoord left, TileCoord right) 
				{
					int leftVal = left.SqrMagnitude(nearCheckStartCoord);
					int rightVal = right.SqrMagnitude(nearCheckStartCoord);
					return leftVal.CompareTo(rightVal);
				});

				resultCoord = nearCheckList[0];
				return true;
			}
		}

		resultCoord = new TileCoord(coord);

		return false;
	}

	/// <summary>
	/// Chooses an area with RsNetFunction.SelectChance, given each area's tile count and their
	/// total, then picks a random tile in it and searches out from there for a tile walkable for
	/// kind. Once such a tile is found, the near search's result is returned as is, with no
	/// fallback. Only when no area or tile was available does CharObject fall back to a random tile
	/// of the first open Door area, without checking walkability. Any other failure logs the
	/// requested kinds and returns TileCoord.zero.
	/// </summary>
	public bool GetRandomWalkableTileCoord
		(eRsWalkableKind kind, bool ignoreZoneVisible, out TileCoord resultCoord, params eRsFieldAreaKind[] areaKinds)
	{
		var areaList = GetAreaList(ignoreZoneVisible, areaKinds);
		int rand = RsNetRandom.CreateRandomNumber(0, 10000);
		if (areaList.Count > 0)
		{
			int totalTileCount = 0;
			List<int> chance = new List<int>();
			foreach (var area in areaList)
			{
				chance.Add(area.Info.TileCount);
				totalTileCount += area.Info.TileCount;
			}
			int sel = RsNetFunction.SelectChance(chance.ToArray(), totalTileCount, true);

			var tileCoords = areaList[sel].Info.GetTileCoords(false, false);
			if (tileCoords.Count > 0)
			{
				int randCoordIndex = RsNetRandom.CreateRandomNumber(0, tileCoords.Count);

				// The search radius is twice the floored RealEndCoord.Magnitude(RealStartCoord),
				// which is large enough to cover the real area when that value is its diagonal.
				int checkMaxSide = Mathf.FloorToInt((RealEndCoord.Magnitude(RealStartCoord)));
				return GetNearWalkableTileCoord(kind, tileCoords[randCoordIndex], tileCoords[randCoordIndex], 0, checkMaxSide*2, out resultCoord);
			}
		}

		if (kind == eRsWalkableKind.CharObject)
		{
			// 못찾았을 경우 문 주변에서라도 찾는다..
			var areaList2 = GetAreaList(false, eRsFieldAreaKind.Door);
			if (areaList2.Count > 0)
			{
				var tileCoords = areaList2[0].Info.GetTileCoords(false, false);
				if (tileCoords.Count> 0)
				{
					int randCoordIndex = RsNetRandom.CreateRandomNumber(0, tileCoords.Count);
					resultCoord = tileCoords[randCoordIndex];
					return true;
				}
			}
		}

		var str = string.Empty;
		for (int i = 0; i < areaKinds.Length; ++i)
		{
			if (str.Length > 0) str += ", ";
			str += areaKinds[i].ToString();
		}
		RsDebug.LogWarning(eRsDebug.AnimObject,
			"RsFieldTileMgr.GetRandomWalkableTileCoord [ kind = {0}, ignoreZoneVisible = {1}, areaKinds = {2} ]",
			kind, ignoreZoneVisible, str);

		resultCoord = TileCoord.zero;
		return false;
	}
	#endregion

	#region Check TileCoord
	/// <summary>
	/// Start is inclusive and end is exclusive on both axes, matching the TileInfos layout.
	/// </summary>
	public bool CheckInRealArea(TileCoord coord)
	{
		if ((RealStartCoord.x <= coord.x && coord.x < RealEndCoord.x) &&
			(RealStartCoord.y <= coord.y && coord.y < RealEndCoord.y))
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Collects areas containing coord. Areas in a known zone that is not Opened are skipped unless
	/// ignoreZoneVisible is set. An empty or null searchKinds list accepts every kind. Coordinates
	/// outside the real area, or a missing grid, give an empty list.
	/// </summary>
	public List<RsFieldArea> CheckInAreas(TileCoord coord, bool ignoreZoneVisible, bool wallMousePick, params eRsFieldAreaKind[] searchKinds)
	{
		var result = new List<RsFieldArea>();
		if (TileInfos != null && CheckInRealArea(coord))
		{
			var areas = FieldAreas;
			for (int i = 0; i < areas.Length; ++i)
			{
				bool lockByZone = false;
				if (!ignoreZoneVisible)
				{
					var zoneID = areas[i].MyControlZoneID;
					if (zoneID > 0)
					{
						RsFieldZone tempZone = null;
						mZoneDic.TryGetValue(zoneID, out tempZone);
						if (tempZone != null &&
							tempZone.CurrentState != eRsZoneState.Opened)
						{
							lockByZone = true;
						}

					}
				}
				if (lockByZone)
				{
					continue;
				}

				if (searchKinds != null && searchKinds.Length > 0)
				{
					bool areaKindMatched = false;
					for (int j = 0; j < searchKinds.Length; ++j)
					{
						if (searchKinds[j] == areas[i].Info.AreaKind)
						{
							areaKindMatched = true;
							break;
						}
					}
					if (!areaKindMatched)
					{
						continue;
					}
				}
				if (areas[i].Info.CheckInArea(coord, wallMousePick))
				{
					result.Add(areas[i]);
				}
			}
		}
		return result;
	}
	#endregion

	#region Check RayCast
	/// <summary>
	/// Requires Camera.main. It reprojects a world point onto the field plane along the camera ray
	/// through its screen position.
	/// </summary>
	public bool RayCastToPlane(Vector3 worldPos, ref Vector3 projectedWorldPos)
	{
		return RayCastToPlane(Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(worldPos)), ref projectedWorldPos);
	}
	/// <summary>
	/// projectedWorldPos is written only on a hit, so on a miss the caller's value stays.
	/// </summary>
	public bool RayCastToPlane(Ray ray, ref Vector3 projectedWorldPos)
	{
		float rayDist = 0.0f;
		if (FieldPlane.Raycast(ray, out rayDist))
		{
			projectedWorldPos = ray.GetPoint(rayDist);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Returns the first object in array order whose RayCast reports a hit, not the nearest one.
	/// The hit data is thrown away.
	/// </summary>
	public RsFieldObject RayCastToObject(eRsRayCastKind kind, Ray ray, bool includeInActive)
	{
		RaycastHit rHit = new RaycastHit();

		var fieldObjects = GetFieldObjects(includeInActive);
		for (int i = 0; i < fieldObjects.Length; ++i)
		{
			if (fieldObjects[i].RayCast(kind, ray, ref rHit))
			{
				return fieldObjects[i];
			}
		}

		return null;
	}

	/// <summary>
	/// Returns the first object whose put-on area the ray hits. resultCoord is filled by that
	/// object's RayCastPutonArea.
	/// </summary>
	public RsFieldObject RayCastToPutonArea(Ray ray, bool includeInActive, ref TileCoord resultCoord)
	{
		var fieldObjects = GetFieldObjects(includeInActive);
		for (int i = 0; i < fieldObjects.Length; ++i)
		{
			if (fieldObjects[i].RayCastPutonArea(ray, false, ref resultCoord))
			{
				return fieldObjects[i];
			}
		}

		return null;
	}
	#endregion

	#region CheckInArea (isf*.*)
	/// <summary>
	/// Matches by tile coverage only, not by kind. wallMousePick is passed through to each object's
	/// CheckInArea.
	/// </summary>
	public List<RsFieldObject> CheckInFieldObjets(TileCoord coord, bool includeInActive, bool wallMousePick)
	{
		List<RsFieldObject> result = new List<RsFieldObject>();

		var fieldObjects = GetFieldObjects(includeInActive);
		for (int i = 0; i < fieldObjects.Length; ++i)
		{
			if (fieldObjects[i].AreaInfo.CheckInArea(coord, wallMousePick))
			{
				result.Add(fieldObjects[i]);
			}
		}

		return result;
	}
	#endregion

	#region Calculate (isf*.*)
	/// <summary>
	/// Play-mode only. Area statuses, including zone locks, are rebuilt before object statuses, and
	/// both are ready before the path finder reads TileInfos.
	/// </summary>
	public void SettingPathFinder_Walkables(bool withProduceDynamic = false)
	{
		if (Application.isPlaying)
		{
			CalculateStatusByArea(false);
			CalculateStatusByFieldObject(withProduceDynamic);
			PathFinder.SettingWalkables(TileInfos);
		}
	}
	#endregion

	#region RsFieldAreaInfo Calculate
	/// <summary>
	/// World position of the area's start corner, for an editor handle.
	/// </summary>
	public Vector3 GetAreaKnobStartPos(RsFieldAreaInfo info)
	{
		float x = info.StartCoord.x * Constants.TILE_SIZE_X;
		float y = info.StartCoord.y * Constants.TILE_SIZE_Y;

		return Field_LocalToWorld(x, y, 0.0f);
	}
	/// <summary>
	/// expand extends the end corner by whole tiles on both axes. This and the two Mid variants
	/// below share the same mapping.
	/// </summary>
	public Vector3 GetAreaKnobEndPos(RsFieldAreaInfo info, int expand)
	{
		float x = (info.EndCoord.x + expand) * Constants.TILE_SIZE_X;
		float y = (info.EndCoord.y + expand) * Constants.TILE_SIZE_Y;

		return Field_LocalToWorld(x, y, 0.0f);
	}
	public Vector3 GetAreaKnobMid0Pos(RsFieldAreaInfo info, int expand)
	{
		float x = (info.Mid0.x + expand) * Constants.TILE_SIZE_X;
		float y = (info.Mid0.y + expand) * Constants.TILE_SIZE_Y;

		return Field_LocalToWorld(x, y, 0.0f);
	}
	public Vector3 GetAreaKnobMid1Pos(RsFieldAreaInfo info, int expand)
	{
		float x = (info.Mid1.x + expand) * Constants.TILE_SIZE_X;
		float y = (info.Mid1.y + expand) * Constants.TILE_SIZE_Y;

		return Field_LocalToWorld(x, y, 0.0f);
	}
	#endregion
	
	#region Edit RealArea (rea*.*)
	/// <summary>
	/// After TileCoord.MinMax orders each pair, it allocates a fresh grid and moves old tile
	/// entries to their new positions by coordinate. Tiles outside the new range are dropped, and
	/// new ones start as fresh RsFieldTileInfo objects. With an old area of (0,0)-(4,4) and a new
	/// one of (2,2)-(6,6), old tile (3,3) at index 15 lands at new index 1 + 1 * 4 = 5. A new width
	/// or height of zero leaves everything unchanged and returns false.
	/// </summary>
	public bool SettingRealArea(TileCoord start, TileCoord end)
	{
		TileCoord oldStart = new TileCoord(RealStartCoord);
		TileCoord oldEnd   = new TileCoord(RealEndCoord);

		TileCoord.MinMax(ref oldStart, ref oldEnd);

		TileCoord oldGap = oldEnd.Sub(oldStart);

		RsFieldTileInfo[] oldTileInfos = TileInfos;

		TileCoord.MinMax(ref start, ref end);

		TileCoord newGap = end.Sub(start);

		if (newGap.x > 0 && newGap.y > 0)
		{
			RealStartCoord = start;
			RealEndCoord = end;

			TileInfos = new RsFieldTileInfo[newGap.x * newGap.y];

			for (int newY = 0; newY < newGap.y; ++newY )
			{
				for (int newX = 0; newX < newGap.x; ++newX)
				{
					TileInfos[newX + (newY * newGap.x)] = new RsFieldTileInfo();
				}
			}

			if (oldTileInfos != null)
			{
				for (int oldIndexY = oldStart.y; oldIndexY < oldEnd.y; ++oldIndexY)
				{
					for (int oldIndexX = oldStart.x; oldIndexX < oldEnd.x; ++oldIndexX)
					{
						int newIndexX = oldIndexX - RealStartCoord.x;
						int newIndexY = oldIndexY - RealStartCoord.y;
						int oldIndexX2 = oldIndexX - oldStart.x;
						int oldIndexY2 = oldIndexY - oldStart.y;

						if ((0 <= newIndexX && newIndexX < newGap.x) &&
						    (0 <= newIndexY && newIndexY < newGap.y))
						{
							TileInfos[newIndexX + (newIndexY * newGap.x)] =
								oldTileInfos[oldIndexX2 + (oldIndexY2 * oldGap.x)];
						}
					}
				}
			}

			// Refreshes mGapCoord and the tile rectangles, so GetTileInfo and FieldWidth match the
			// new layout.
			CalculateGridRectPos();

			return true;
		}

		return false;
	}
	#endregion

	#region Edit Walkble (wal*.*)
	/// <summary>
	/// Gives a half-open range of size tiles on each axis, with the extra tile on the positive side
	/// when size is even. Size 3 at x = 5 gives 4 to 7, covering tiles 4, 5 and 6. Size 4 gives 3
	/// to 7, covering 3 to 6.
	/// </summary>
	public void GetBrushCoord(TileCoord coord, ref TileCoord start, ref TileCoord end, int size)
	{
		start = coord;
		end = coord;

		int small = size / 2;
		int big = size - small;

		start.x -= small;
		start.y -= small;

		end.x += big;
		end.y += big;
	}

	/// <summary>
	/// Sets or clears only the Walkable bit over [start, end), clipped to the real area. Returns
	/// true when at least one tile fell inside the grid, even if its bit already had the requested
	/// value.
	/// </summary>
	public bool SettingWalkable(bool walkable, TileCoord start, TileCoord end)
	{
		TileCoord.MinMax(ref start, ref end);

		bool result = false;
		TileCoord size = RealEndCoord.Sub(RealStartCoord);

		if (walkable)
		{
			for (int y = start.y; y < end.y; ++y)
			{
				for (int x = start.x; x < end.x; ++x)
				{
					int indexx = x - RealStartCoord.x;
					int indexy = y - RealStartCoord.y;
					if ((0 <= indexx && indexx < size.x) &&
						(0 <= indexy && indexy < size.y))
					{
						int index = indexx + (indexy * size.x);

						TileInfos[index].Status |= eRsTileStatus.Walkable;
						result = true;
					}
				}
			}
		}
		else
		{
			for (int y = start.y; y < end.y; ++y)
			{
				for (int x = start.x; x < end.x; ++x)
				{
					int indexx = x - RealStartCoord.x;
					int indexy = y - RealStartCoord.y;
					if ((0 <= indexx && indexx < size.x) &&
						(0 <= indexy && indexy < size.y))
					{
						int index = indexx + (indexy * size.x);

						TileInfos[index].Status &= ~eRsTileStatus.Walkable;
						result = true;
					}
				}
			}
		}
		
		return result;
	}
	#endregion

	#region Edit Area (are*.*)
	/// <summary>
	/// Returns null without creating anything when the new area would overlap an existing area of a
	/// conflicting kind. Otherwise it creates a child GameObject on the Field layer with an
	/// identity local transform, so the area's coordinates are in this field's space.
	/// </summary>
	public RsFieldArea MakeArea(eRsFieldAreaKind kind, TileCoord start, TileCoord end)
	{
		RsFieldAreaInfo info = new RsFieldAreaInfo(kind, start, end);

		if (CheckDuplicateArea(info))
		{
			return null;
		}

		GameObject obj = new GameObject();
	
		RsFieldArea area = obj.AddComponent<RsFieldArea>();
		area.gameObject.layer = RsGameLayer.Field;

		area.SetInfo(info);

		obj.transform.parent = this.transform;
		obj.transform.localPosition = Vector3.zero;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.localScale    = Vector3.one;

		return area;
	}

	/// <summary>
	/// Checks the range with targetArea itself excluded and returns true when there is no conflict.
	/// It does not change targetArea.
	/// </summary>
	public bool ChangeArea(RsFieldArea targetArea, TileCoord start, TileCoord end)
	{
		if (CheckDuplicateArea(new RsFieldAreaInfo(targetArea.Info.AreaKind, start, end), targetArea))
		{
			return false;
		}

		return true;
	}
	/// <summary>
	/// Conflict groups: floor, wall, beach and forest floors clash with those kinds and with
	/// Fishery; Stair and Door clash with each other; OutSideWall clashes only with OutSideWall;
	/// RegionFloor clashes only with RegionFloor. A new area of any other kind, Fishery included,
	/// never clashes. One exception applies: a left wall and a right wall may share a tile on the
	/// existing wall's vertical edge, so two walls can meet at a corner.
	/// </summary>
	public bool CheckDuplicateArea(RsFieldAreaInfo areaInfo, params RsFieldArea[] ignoreAreas)
	{
		// 모든 영역 가져오기..
		RsFieldArea[] allAreas = FieldAreas;
		List<RsFieldArea> checkAreas = new List<RsFieldArea>();

		for (int i = 0; i < allAreas.Length; ++i)
		{
			if (ignoreAreas != null)
			{
				bool ignore = false;
				for (int j = 0; j < ignoreAreas.Length; ++j)
				{
					if (ignoreAreas[j] == allAreas[i])
					{
						ignore = true;
					}
				}
				if (ignore)
				{
					continue;
				}
			}
			checkAreas.Add(allAreas[i]);
		}

		var allTileCoords = areaInfo.GetTileCoords(false, false);

		bool isDuplicated = false;
		foreach (var coord in allTileCoords) // 각 좌표에 대해
		{
			foreach (var area in checkAreas)
			{
				bool isKindDuplicated = false;
				if (areaInfo.AreaKind == eRsFieldAreaKind.Floor ||
					areaInfo.AreaKind == eRsFieldAreaKind.Wall	||
					areaInfo.AreaKind == eRsFieldAreaKind.BeachFloor ||
					areaInfo.AreaKind == eRsFieldAreaKind.ForestFloor)
				{
					// 어쨌든 장소는 장소끼리 겹치면 안되고 Fishery도 마찬가지..
					if (area.Info.AreaKind == eRsFieldAreaKind.Floor ||
						area.Info.AreaKind == eRsFieldAreaKind.Wall ||
						area.Info.AreaKind == eRsFieldAreaKind.Fishery ||
                        area.Info.AreaKind == eRsFieldAreaKind.BeachFloor ||
                        area.Info.AreaKind == eRsFieldAreaKind.ForestFloor)
					{
						isKindDuplicated = true;
					}
				}
				else if (areaInfo.AreaKind == eRsFieldAreaKind.Stair ||
						 areaInfo.AreaKind == eRsFieldAreaKind.Door)
				{
					if (area.Info.AreaKind == eRsFieldAreaKind.Stair ||
						area.Info.AreaKind == eRsFieldAreaKind.Door)
					{
						isKindDuplicated = true;
					}
				}
				else if (areaInfo.AreaKind == eRsFieldAreaKind.OutSideWall)
				{
					if (area.Info.AreaKind == eRsFieldAreaKind.OutSideWall)
					{
						isKindDuplicated = true;
					}
				}

				if (areaInfo.AreaKind == eRsFieldAreaKind.RegionFloor &&
					area.Info.AreaKind == eRsFieldAreaKind.RegionFloor)
				{
					isKindDuplicated = true;
				}

				if (isKindDuplicated &&
					area.Info.CheckInArea(coord, false))
				{
					// 벽에 한해서만 마우스 판정범위로 한번 더 검사한다..
					// wall, outSidewall ...
					bool wallIsSingleTile = false;
					if (areaInfo.AreaKindIsWall)
					{
						if ((areaInfo.WallKind == TileCoord.eWallKind.Left && area.Info.WallKind == TileCoord.eWallKind.Right) ||
							(areaInfo.WallKind == TileCoord.eWallKind.Right && area.Info.WallKind == TileCoord.eWallKind.Left))
						{
							if (area.Info.CheckInWallVerticalEdge(coord, false))
							{
								wallIsSingleTile = true;
							}
						}
					}
					if (!wallIsSingleTile)
					{
						isDuplicated = true;
						// Ends the inner loop only; the outer loop goes on but cannot change the
						// result once it is true.
						break;
					}
				}
			}
		}

		return isDuplicated;
	}
	#endregion

	#region Calculate Coord (cal*.*)
	/// <summary>
	/// Passes the object as the item to skip, so it never collides with itself.
	/// </summary>
	public bool CheckFieldObjectMove(RsFieldObject fieldObject, bool includeInActive)
	{
		return CheckFieldObjectMove(fieldObject.ObjectKind, fieldObject.PlaceOption, fieldObject.AreaInfo, includeInActive, fieldObject);
	}

	public enum eFieldObjMoveResult
	{
		Success,
	}

	/// <summary>
	/// Every covered tile must be on the grid and pass IsCheckPlaceOption; outside play mode, area
	/// statuses are rebuilt first. In play mode that tile test is the whole answer. In the editor
	/// the object also must not overlap another object of the same ObjectKind, other than ignored
	/// or IgnoreCheckMove objects. Left and right wall areas may meet on the other's vertical edge
	/// without counting as overlap.
	/// </summary>
	public bool CheckFieldObjectMove(eRsFieldObjectKind objectKind, eRsPlaceOption placeOption, RsFieldAreaInfo areaInfo, bool includeInActive, params RsFieldObject[] ignoreObjects)
	{
		if (!Application.isPlaying)
		{
			CalculateStatusByArea(includeInActive);
		}

		var allTileCoords = areaInfo.GetTileCoords(false, false);
		foreach (var coord in allTileCoords)
		{
			var tileInfo = GetTileInfo(coord);
			if (tileInfo == null)
			{
				return false;
			}
			if (!tileInfo.IsCheckPlaceOption(placeOption, areaInfo.WallKind, Application.isPlaying))
			{
				return false;
			}
		}

		if (Application.isPlaying)
		{
			return true;
		}
		var fieldObjects = GetFieldObjects(includeInActive);
		var checkFieldObjects = new List<RsFieldObject>();
		for (int i = 0; i < fieldObjects.Length; ++i)
		{
			if (objectKind != fieldObjects[i].ObjectKind)
			{
				continue;
			}

			if (ignoreObjects != null)
			{
				bool ignore = false;
				for (int j = 0; j < ignoreObjects.Length; ++j)
				{
					if (ignoreObjects[j] == fieldObjects[i])
					{
						ignore = true;
					}
				}
				if (ignore)
				{
					continue;
				}
			}
			if ((fieldObjects[i].PlaceOption & eRsPlaceOption.IgnoreCheckMove) == eRsPlaceOption.IgnoreCheckMove)
			{
				continue;
			}

			checkFieldObjects.Add(fieldObjects[i]);
		}

		bool isDuplicated = false;
		foreach (var coord in allTileCoords)
		{
			foreach (var fieldObjcet in checkFieldObjects)
			{
				if (fieldObjcet.AreaInfo.CheckInArea(coord, false))
				{
					// 벽에 한해서만 마우스 판정범위로 한번 더 검사한다..
					// wall, outSidewall ...
					bool wallIsSingleTile = false;
					if (areaInfo.AreaKind == eRsFieldAreaKind.Wall &&
						fieldObjcet.AreaInfo.AreaKind == eRsFieldAreaKind.Wall)
					{
						if ((areaInfo.WallKind == TileCoord.eWallKind.Left && fieldObjcet.AreaInfo.WallKind == TileCoord.eWallKind.Right) ||
							(areaInfo.WallKind == TileCoord.eWallKind.Right && fieldObjcet.AreaInfo.WallKind == TileCoord.eWallKind.Left))
						{
							if (fieldObjcet.AreaInfo.CheckInWallVerticalEdge(coord, false))
							{
								wallIsSingleTile = true;
							}
						}
					}
					if (!wallIsSingleTile)
					{
						isDuplicated = true;
						break;
					}
				}
			}
		}
		return !isDuplicated;
	}
	#endregion

	#region GetWorldCorners
	/// <summary>
	/// Static and shared by GetAreaWorldCorners and GetScrollLimitCorners, across all instances.
	/// Each call overwrites what the last call returned, so callers must copy the points before the
	/// next call.
	/// </summary>
	private static Vector3[] tempRectPos = new Vector3[4];

	public Vector3[] GetAreaWorldCorners(RsFieldAreaInfo areaInfo, int expand, bool localZValueIsZero)
	{
		return GetAreaWorldCorners(areaInfo.WallKind != TileCoord.eWallKind.None, areaInfo.StartCoord, areaInfo.EndCoord, expand, localZValueIsZero);
	}
	/// <summary>
	/// Non-walls give the rectangle from start to end + expand. Walls give a slanted strip: min is
	/// the smaller side. For a start of (0,0), an end of (1,4) and expand 0, min is 1, and the
	/// corners are (0,0), (0,3), (1,4), (1,1). LocalZValueIsZero then replaces each world z with
	/// the field's z.
	/// </summary>
	public Vector3[] GetAreaWorldCorners(bool isWall, TileCoord startCoord, TileCoord endCoord, int expand, bool LocalZValueIsZero)
	{
		
		TileCoord start = new TileCoord(startCoord);
		TileCoord end = new TileCoord(endCoord);

		TileCoord.MinMax(ref start, ref end);

		float fStartX = start.x * Constants.TILE_SIZE_X;
		float fStartY = start.y * Constants.TILE_SIZE_Y;

		float fEndX = (end.x + expand) * Constants.TILE_SIZE_X;
		float fEndY = (end.y + expand) * Constants.TILE_SIZE_Y;

		if (!isWall) // 벽이 아닐땐 그냥 사각형..
		{
			tempRectPos[0] = Field_LocalToWorld(fStartX, fStartY, 0.0f);
			tempRectPos[1] = Field_LocalToWorld(fEndX,   fStartY, 0.0f);
			tempRectPos[2] = Field_LocalToWorld(fEndX,   fEndY,   0.0f);
			tempRectPos[3] = Field_LocalToWorld(fStartX, fEndY,   0.0f);
		}
		else // 벽이면 엣지 체크 영역까지 체크한다..
		{
			TileCoord size = end.Sub(start);
			int min = Mathf.Min(size.x, size.y);

			TileCoord edgeStart = new TileCoord(start.x + min, start.y + min);
			TileCoord edgeEnd = new TileCoord(end.x - min, end.y - min);

			float fEStartX = (edgeStart.x + expand) * Constants.TILE_SIZE_X;
			float fEStartY = (edgeStart.y + expand) * Constants.TILE_SIZE_Y;
			float fEEndX = (edgeEnd.x) * Constants.TILE_SIZE_X;
			float fEEndY = (edgeEnd.y) * Constants.TILE_SIZE_Y;

			tempRectPos[0] = Field_LocalToWorld(fStartX, fStartY, 0.0f);
			tempRectPos[1] = Field_LocalToWorld(fEEndX, fEEndY, 0.0f);
			tempRectPos[2] = Field_LocalToWorld(fEndX, fEndY, 0.0f);
			tempRectPos[3] = Field_LocalToWorld(fEStartX, fEStartY, 0.0f);
		}

		if (LocalZValueIsZero)
		{
			tempRectPos[0].z = transform.position.z;
			tempRectPos[1].z = transform.position.z;
			tempRectPos[2].z = transform.position.z;
			tempRectPos[3].z = transform.position.z;
		}

		return tempRectPos;
	}
	#endregion

	#region AreaList
	/// <summary>
	/// An empty or null areaKinds list returns an empty list, not every area. Areas in a known zone
	/// that is not Opened are left out unless ignoreZoneVisible is set.
	/// </summary>
	public List<RsFieldArea> GetAreaList(bool ignoreZoneVisible, params eRsFieldAreaKind[] areaKinds)
	{
		List<RsFieldArea> matchedList = new List<RsFieldArea>();
		if (areaKinds != null && areaKinds.Length > 0)
		{
			RsFieldArea[] areas = FieldAreas;
			for (int i = 0; i < areas.Length; ++i)
			{
				bool lockByZone = false;
				if (!ignoreZoneVisible)
				{
					var zoneID = areas[i].MyControlZoneID;
					if (zoneID > 0)
					{
						RsFieldZone tempZone = null;
						mZoneDic.TryGetValue(zoneID, out tempZone);
						if ( tempZone != null &&
							tempZone.CurrentState != eRsZoneState.Opened)
						{
							lockByZone = true;
						}
					}
				}
				if (lockByZone)
				{
					continue;
				}

				bool kindMatched = false;
				for (int j = 0; j < areaKinds.Length; ++j)
				{
					if (areas[i].Info.AreaKind == areaKinds[j])
					{
						kindMatched = true;
						break;
					}
				}
				if (kindMatched)
				{
					matchedList.Add(areas[i]);
				}
			}
		}

		return matchedList;
	}
	#endregion

	/// <summary>
	/// Hands back the two scroll-bound transforms as they are, including null.
	/// </summary>
	public void GetScrollLimit(ref Transform leftLimit, ref Transform rightLimit)
	{
		leftLimit = mScrollAreaLeftTop;
		rightLimit = mScrollAreaRightBottom;
	}
	public Transform mScrollAreaLeftTop;
	public Transform mScrollAreaRightBottom;

	/// <summary>
	/// Axis-aligned rectangle in world x and y at z 0, spanned by the two bound transforms. It is
	/// all zeros when either is unset, and it reuses the shared tempRectPos array.
	/// </summary>
	public Vector3[] GetScrollLimitCorners()
	{
		if (mScrollAreaLeftTop != null && mScrollAreaRightBottom != null)
		{
			tempRectPos[0] = new Vector3(mScrollAreaLeftTop.transform.position.x, mScrollAreaLeftTop.transform.position.y, 0.0f);
			tempRectPos[1] = new Vector3(mScrollAreaRightBottom.transform.position.x, mScrollAreaLeftTop.transform.position.y, 0.0f);
			tempRectPos[2] = new Vector3(mScrollAreaRightBottom.transform.position.x, mScrollAreaRightBottom.transform.position.y, 0.0f);
			tempRectPos[3] = new Vector3(mScrollAreaLeftTop.transform.position.x, mScrollAreaRightBottom.transform.position.y, 0.0f);
		}
		else
		{
			tempRectPos[0] = Vector3.zero;
			tempRectPos[1] = Vector3.zero;
			tempRectPos[2] = Vector3.zero;
			tempRectPos[3] = Vector3.zero;
		}
		return tempRectPos;
	}

	#region Zone
	/// <summary>
	/// Filled by CollectChildZones, and holds at most one zone per ID. Every zone-lock check in
	/// this class reads CurrentState from here.
	/// </summary>
	private Dictionary<int, RsFieldZone> mZoneDic = new Dictionary<int, RsFieldZone>();
	private RsFieldVisible[] Visibles;

	public Dictionary<int, RsFieldZone> FieldZones
	{
		get
		{
			return mZoneDic;
		}
	}

	/// <summary>
	/// Clears each zone's area list, registers the first zone found for each ID, and deactivates
	/// later duplicates with a warning. Each registered zone lists all areas beneath it. Each
	/// RsFieldVisible with a positive, known zone ID then adds its own child areas to that zone, so
	/// a zone's list can include areas outside its own hierarchy.
	/// </summary>
	private void CollectChildZones()
	{
		RsFieldZone[] zones = gameObject.GetComponentsInChildren<RsFieldZone>(true);
		mZoneDic.Clear();
		for (int i = 0; i < zones.Length; ++i)
		{
			zones[i].MyAreaList.Clear();
			if (!mZoneDic.ContainsKey(zones[i].ZoneID))
			{
				mZoneDic.Add(zones[i].ZoneID, zones[i]);

				var allAreas = zones[i].gameObject.GetComponentsInChildren<RsFieldArea>(true);
				for (int j = 0; j < allAreas.Length; ++j)
				{
					zones[i].MyAreaList.Add(allAreas[j]);
				}
			}
			else
			{
				zones[i].gameObject.SetActive(false);
				RsDebug.LogWarning(eRsDebug.Editor,
					"RsFieldTileMgr.CollectChildZones [ Duplication ZoneID = {0}, GameObject {1} InActive !!! ]",
					zones[i].ZoneID, zones[i].name);
			}
		}

		Visibles = gameObject.GetComponentsInChildren<RsFieldVisible>(true);
		for (int i = 0; i < Visibles.Length; ++i)
		{
			RsFieldVisible visible = Visibles[i];
			var zoneID = visible.GetUniqueZoneID();
			RsFieldZone tempZone = null;
			if ( zoneID > 0 &&
				mZoneDic.TryGetValue(zoneID, out tempZone))
			{
				var allAreas = Visibles[i].gameObject.GetComponentsInChildren<RsFieldArea>(true);
				for (int j = 0; j < allAreas.Length; ++j)
				{
					tempZone.MyAreaList.Add(allAreas[j]);
				}
			}
		}
	}

	/// <summary>
	/// Lets each RsFieldVisible apply its state from the zone table, then handles every non-static
	/// field object. In the editor the object's zone comes from area overlap; in play mode it comes
	/// from CurrentLockZoneID. Objects in a known zone let the zone decide; all others are
	/// reactivated and tinted white.
	/// </summary>
	public void UpdateZoneVisible()
	{
		if (Visibles != null)
		{
			for (int i = 0; i < Visibles.Length; ++i)
			{
				Visibles[i].SettingVisible(mZoneDic);
			}
		}

		RsFieldObject[] fieldObjects = GetFieldObjects(true);
		for (int i = 0; i < fieldObjects.Length; ++i)
		{
			if (fieldObjects[i] as RsFieldStaticObject != null)
			{
				continue;
			}

			var zoneID = 0;
			if (RsUtil.IsEditorMode)
			{
				zoneID = FindFieldObjectZoneID(fieldObjects[i]);
			}
			else
			{
				zoneID = fieldObjects[i].CurrentLockZoneID;
			}

			RsFieldZone tempZone = null;
			if (zoneID > 0)
			{
				mZoneDic.TryGetValue(zoneID, out tempZone);
			}

			if (tempZone != null)
			{
				tempZone.SettingVisible(fieldObjects[i]);
			}
			else
			{
				if (!fieldObjects[i].gameObject.activeSelf)
				{
					fieldObjects[i].gameObject.SetActive(true);
				}
				fieldObjects[i].SetSpriteVisibleColor(eVisibleColor.Field, Color.white);
			}
		}
	}

	/// <summary>
	/// Returns the zone's own list, not a copy, or null for an unknown ID.
	/// </summary>
	public List<RsFieldArea> GetZoneAreaList(int zoneID)
	{
		RsFieldZone zone = null;
		if (mZoneDic.TryGetValue(zoneID, out zone))
		{
			return zone.MyAreaList;
		}
		return null;
	}

	/// <summary>
	/// Unknown IDs are ignored. Zone lock checks here read CurrentState, which SetZoneState sets,
	/// not PresetState.
	/// </summary>
	public void SetZonePresetState(int zoneID, eRsZoneState state)
	{
		RsFieldZone zone = null;
		if (mZoneDic.TryGetValue(zoneID, out zone))
		{
			zone.PresetState = state;
		}
	}
	public void SetZoneState(int zoneID, eRsZoneState state)
	{
		RsFieldZone zone = null;
		if (mZoneDic.TryGetValue(zoneID, out zone))
		{
			zone.CurrentState = state;
		}
	}


	/// <summary>
	/// Looks at every wall or region-wall area for wall furniture, and every floor or region-floor
	/// area otherwise, with zone locks ignored. An object sitting on another object is measured by
	/// its parent's tiles. The area containing the most of those tiles supplies the zone ID. If an
	/// object covers four tiles and area A holds three and area B one, A wins. It returns 0 when no
	/// area overlaps, and ties have no fixed winner.
	/// </summary>
	public int FindFieldObjectZoneID(RsFieldObject fieldObj)
	{
		List<RsFieldArea> areaList = null;
		if (fieldObj.ObjectKind == eRsFieldObjectKind.Furniture_Wall)
		{
			areaList = GetAreaList(true, eRsFieldAreaKind.Wall, eRsFieldAreaKind.RegionWall);
		}
		else
		{
			areaList = GetAreaList(true, eRsFieldAreaKind.Floor, eRsFieldAreaKind.RegionFloor);
		}

		var countResultList = new List<RsFieldArea>();
		List<TileCoord> tileCoords = null;
		if (fieldObj.PutonAreaKind != eRsPutonAreaKind.None && fieldObj.PutonParent != null)
		{
			tileCoords = fieldObj.PutonParent.AreaInfo.GetTileCoords(false, false);
		}
		else
		{
			tileCoords = fieldObj.AreaInfo.GetTileCoords(false, false);
		}

		foreach (var fieldArea in areaList)
		{
			// TempAreaInCount is scratch state on the area, reset here and read only by the sort
			// below.
			fieldArea.TempAreaInCount = 0;
			bool isCheckCount = false;
			foreach (var coord in tileCoords)
			{
				if (fieldArea.Info.CheckInArea(coord, false))
				{
					if (!isCheckCount)
					{
						countResultList.Add(fieldArea);
						isCheckCount = true;
					}
					++fieldArea.TempAreaInCount;
				}
			}
		}
		countResultList.Sort(delegate(RsFieldArea left, RsFieldArea right) 
		{
			// Negated so the sort runs from highest count to lowest.
			return -left.TempAreaInCount.CompareTo(right.TempAreaInCount);
		});

		if (countResultList.Count > 0)
		{
			return countResultList[0].MyControlZoneID;
		}
		return 0;
	}
	#endregion

	#region Edit etc (fet*.*)
	/// <summary>
	/// Makes each character under this field recompute its tile coordinate from its current
	/// position, inactive ones included.
	/// </summary>
	public void UpdateChildChar_TileCoord()
	{
		RsObjectHandler[] objectHandlers = this.GetComponentsInChildren<RsObjectHandler>(true);
		for (int i = 0; i < objectHandlers.Length; ++i)
		{
			if (objectHandlers[i].CharObj != null)
			{
				objectHandlers[i].CharObj.SetTileCoordByPosition();
			}
		}
	}
	#endregion

	#region Zone List
	
	/// <summary>
	/// A new list, so changes to it do not affect the zone table.
	/// </summary>
	public List<RsFieldZone> GetZoneList()
	{
		return new List<RsFieldZone>(mZoneDic.Values);
	}


	public bool GetFieldZone(int id,out RsFieldZone result)
	{
		return mZoneDic.TryGetValue(id, out result);
	}

	#endregion

	#region [채집 및 사육 캐릭터.] 채집 가능한 위치 리턴.

	/// <summary>
	/// 채집 범위 계열에서 count개만큼의 위치를 Unqiue하게 불러온다.
	/// </summary>
	public List<TileCoord> GetNewGatherFarmTileCoords( Type_GatherFarmType gatherFarmType, int count )
	{
		// Zero or negative counts return null, while a gather type with no matching areas returns
		// an empty list.
		if( count <= 0 )
			return null;

		List<RsFieldArea> pickList = new List<RsFieldArea>();

		switch( gatherFarmType )
		{
		case Type_GatherFarmType.BEACHCOLLECT:
			pickList = GetAreaList( false, eRsFieldAreaKind.BeachFloor, eRsFieldAreaKind.Fishery);
			break;

		case Type_GatherFarmType.FORESTCOLLECT:
			pickList = GetAreaList( false, eRsFieldAreaKind.ForestFloor );
			break;
		}

		List<TileCoord> collectedList = new List<TileCoord>();
		foreach( RsFieldArea area in pickList )
		{
			List<TileCoord> areaTileCoords = area.Info.GetTileCoords(false,false);

			foreach( TileCoord coord in areaTileCoords )
			{
				RsFieldTileInfo tileInfo = GetTileInfo(coord);
				if(tileInfo != null && tileInfo.IsCollectFarmPos)
					collectedList.Add(coord);
			}
		}
		// When there are no more candidates than requested, all of them come back in area order.
		if(collectedList.Count <= count)
			return collectedList;
	
		List<TileCoord> result = new List<TileCoord>();
		// Picks count entries at random, removing each one after it is taken so it cannot be drawn
		// again.
		for (int i = 0; i < count; ++i)
		{
			int num = RsNetRandom.CreateRandomNumber(0, collectedList.Count);
			result.Add(collectedList[num]);
			collectedList.Remove(collectedList[num]);
		}
		return result;
	}

	#endregion
}
