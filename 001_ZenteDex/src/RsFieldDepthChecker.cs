#define OPTIMIZE_USE_ISUSE_DEPTHCHECKER
using UnityEngine;
using System.Collections.Generic;

[UnityEngine.ExecuteInEditMode]
public class RsFieldDepthChecker : MonoBehaviour, IClippingByNGUI
{
	// [C# Internal Value]
	public enum eLayerKind
	{
		None = 0,						// 타일 반 이상 걸치지 않은 제외 상태.
		NoSetting = 1,					// 필드가 아닌 Depth 설정을 하지 않을 Object.
		Image_Background = 2,			// SortingLayer : Background
		Image_YDepth = 3,				// 깊이가 정해져 있지 않는 Sprite. 가변 깊이.
		Image_FloorEdge = 4,			// 방 바닥의 가장자리 Sprite. 캐릭터보다 아래.
		Area_OutsideWall = 5,			// 방 바깥 벽(Y깊이가 가장 높음)
		Image_Window = 6,				// 벽에 박혀 있는 윈도우 Sprite 들. 태생적으로 가변 Depth.
		Area_Wall = 7,					// 실제 방 벽 Sprite. Solid 벽의 앞쪽에 보임.
		Image_WallOver = 8,				// 벽앞에 나오는 art background 류들.
		Area_Floor = 9,					// 실제 바닥타일 Sprite. Area 중에서 가능 낮은 Depth.
		Image_FloorOver = 10,			// 실제 바닥타일 Sprite 에 항상 겹치는 바닥 장식들.
		EditArea = 11,					// 방 편집 모드일때 바닥의 Edit 영역 Area
		FlatTile = 12,					// 바닥에 깔리는 CubeTile Model
		Furniture_Wall = 13,			// 벽에 걸리는 CubeTile Model
		Image_Roof = 14,				// 지붕 Sprite
		Image_Stair = 15,				// 계단 Sprite
		CharacterOnStair = 16,			// 계단에서 캐릭터
		Image_StairOver = 17,			// 계단 위에 덮이는 Sprite
		Furniture_Carpets = 18,			// 바닥 카펫 Model
		Image_Light = 19,				// 바닥에서 3/4 일 되는 조명들. 오브젝트끼리만 당김.
		Furniture_Floor = 20,			// 입체 Model 오브젝트
		Furniture_Puton = 21,			// 위에 올려져 있는 Model 오브젝트.
		Area_Region = 22,				// 임시 층 영역 구분 관련.
		EditMode_EditArea = 23,			// 방 편집시에 방 바닥 Edit 영역
		EditMode_AttachObject = 24,		// 방 편집시에 벽지/장판 붙이기 Tap
	}
	protected List<RsFieldDepthChecker> tempBackObjectList = new List<RsFieldDepthChecker>();
	protected List<int> FinalDepthPriorityList = new List<int>();
	public const int MAX_CALCULATE_DEPTH_PRIORITY = 5;
	[System.NonSerialized]
	public int[] FinalDepthPriorityArray;
	public int DepthPriority					// SpriteRenderer.sortingOrder 로 Room 전체의 Sorting
	{
		get {
			//  벽인 경우.
			TileCoord.eWallKind kind = GetWallKind();
			if (kind == TileCoord.eWallKind.None) {
				return -(mMyCoord.x + mMyCoord.y) * Constants.ROOM_DEPTH_PRIORITY_GAP;		// 바닥
			}
			else if (kind == TileCoord.eWallKind.Left) {
				return (mMyCoord.y - mMyCoord.x) * Constants.ROOM_DEPTH_PRIORITY_GAP;		// 왼벽
			}
			return -(mMyCoord.y - mMyCoord.x) * Constants.ROOM_DEPTH_PRIORITY_GAP;			// 오른벽
		}
	}
	protected TileCoord mMyCoord = new TileCoord();			// Cube 배치타일은 Anchor 값이다.
	public virtual TileCoord MyCoord
	{
		get { return mMyCoord; }
		set {
			if (mMyCoord.Equals(value) == false) {
				mMyCoord.x = value.x;
				mMyCoord.y = value.y;
				CalculateAreaInfo();
			}
		}
	}

	protected RsFieldTileMgr mTileMgr = null;
	public RsFieldTileMgr MyTileMgr
	{
		get {
			if (mTileMgr == null) {
				// 플레이 중이 아니면 RsFieldTileMgr.Get 대신 검색 시도해 봄.
				if (Application.isPlaying == false) {
					mTileMgr = gameObject.GetComponentInParent<RsFieldTileMgr>();
					if (mTileMgr == null) {
						// FindObjectsOfType() 을 못쓰니 이렇게 함.
						RsFieldTileMgr[] TileMgr = Resources.FindObjectsOfTypeAll<RsFieldTileMgr>();
						if (TileMgr != null && TileMgr.Length > 0) {
							// 필드가 1개만 있을 때문만 지원함.
							mTileMgr = TileMgr[0];
						}
					}
				}
				else {
					mTileMgr = RsFieldTileMgr.Get;
				}
			}

			return mTileMgr;
		}
	}

	private Collider[] mMyColliders = null;
	protected Collider[] MyColliders
	{
		get {
			if (mMyColliders == null) {
				mMyColliders = gameObject.GetComponentsInChildren<Collider>(true);
			}
			return mMyColliders;
		}
	}

	protected static Dictionary<int, RsFieldDepthChecker> RegistryDic = new Dictionary<int, RsFieldDepthChecker>();
	protected bool IsRegistered = false;

	protected eRsSpawnType mSpawnType = eRsSpawnType.Field;
	public eRsSpawnType SpawnType
	{
		get {
			return mSpawnType;
		}
		set {
			if (mSpawnType != value) {
				if (value == eRsSpawnType.Field || mSpawnType == eRsSpawnType.Field) {
					SettingDepth(eSettingDepthOption.CalculateLayerKind);
				}
				mSpawnType = value;

				if (mSpawnType != eRsSpawnType.Pool) {
					bool OpenChildByUI = (value == eRsSpawnType.UI);
					RsRendererClippingByNGUI[] clipping = GetClippingByNGUIs(OpenChildByUI);
					if (clipping != null) {
						for (int i = 0; i < clipping.Length; i++) {
							clipping[i].enabled = OpenChildByUI;
						}
					}

					GameObject[] hideChildArr = GetHideChildByUI(OpenChildByUI);
					if (hideChildArr != null) {
						for (int i = 0; i < hideChildArr.Length; i++) {
							RsUtil.SetActive(hideChildArr[i].gameObject, !OpenChildByUI);
						}
					}
				}
			}
		}
	}

	public virtual bool IsUseDepthChecker()
	{
		return true;
	}

	public virtual TileCoord GetFirstTileCoordinate() { return MyCoord; }
	public virtual TileCoord GetLeftTileCoordinate() { return MyCoord; }
	public virtual TileCoord GetRightTileCoordinate() { return MyCoord; }
	public virtual TileCoord GetLastTileCoordinate(){ return MyCoord; }
	public virtual void SetSpriteDepth(string sortinglayerName, ref int depth) { }

	public virtual Color GetSpriteVisibleColor(eVisibleColor kind) { return Color.white; }

	public virtual void SetSpriteVisibleColor(eVisibleColor kind, Color newVisibleColor) { }

	public bool IsTileCountOne
	{
		get {
			if (GetFirstTileCoordinate().Equals(GetLeftTileCoordinate())) {
				if (GetFirstTileCoordinate().Equals(GetRightTileCoordinate())) {
					return true;
				}
			}
			return false;
		}
	}

	protected eLayerKind m_CurrentRoomLayerKind = eLayerKind.NoSetting;
	public eLayerKind CurrentRoomLayerKind
	{
		get { return m_CurrentRoomLayerKind; }
		protected set {
			if (m_CurrentRoomLayerKind != value) {
				m_CurrentRoomLayerKind = value;
				SettingDepth(eSettingDepthOption.CalculateLayerKind);
			}
		}
	}
	public virtual eLayerKind GetRoomLayerKind() { return eLayerKind.NoSetting; }

	public virtual TileCoord.eWallKind GetWallKind() { return TileCoord.eWallKind.None; }
	public virtual RsFieldDepthChecker GetParentDepthChecker() { return null; }

	public virtual void CalculateAreaInfo() { }

	public virtual RsFieldAreaInfo GetMyAreaInfo() { return null; }

	public virtual bool IsHideRendererByUI( GameObject obj ) { return false; }

	// 내본체 안에 Ray 가 들어와있으면 참 돌려줌.
	public virtual bool RayCast(eRsRayCastKind kind, Ray ray, ref RaycastHit hitInfo)
	{
		Collider[] myCollider = MyColliders;
		for (int i = 0; i < myCollider.Length; i++) {
			if (myCollider[i] != null && myCollider[i].Raycast(ray, out hitInfo, 100000000))
				return true;
		}
		return false;
	}
	public virtual bool OnDownObject() { return false; }
	public virtual bool OnReleaseObject(bool isCancel) { return false; }

	public virtual void OnChanged_UIBalloonInfo(RsUIFieldBalloonInfo balloonInfo) { }
	public virtual void OnClicked_UIBalloon() { }

	#region [ STAY_TRIGGER ]
	protected Dictionary<int, System.WeakReference> StayTriggerDic = new Dictionary<int, System.WeakReference>();

	void OnTriggerEnter(Collider col)
	{
		RsFieldDepthChecker target = RsUtil.FindInParents<RsFieldDepthChecker>(col.gameObject);
		OnTriggerEnter(target);
	}

	public void OnTriggerEnter(RsFieldDepthChecker target)
	{
		if (target != null && target != this) {
			if (StayTriggerDic.ContainsKey(target.GetInstanceID()) == false) {
				StayTriggerDic[target.GetInstanceID()] = new System.WeakReference(target);
			}
			else {
				RsDebug.Log(eRsDebug.RoomDepth, "RsFieldDepthChecker.OnTriggerEnter Duplication !! this={0}, target={1}", name, target.name);
			}
		}
	}

	void OnTriggerExit(Collider col)
	{
		RsFieldDepthChecker target = RsUtil.FindInParents<RsFieldDepthChecker>(col.gameObject);
		OnTriggerExit(target);
	}

	public void OnTriggerExit(RsFieldDepthChecker target)
	{
		if (target != null && target != this) {
			if (StayTriggerDic.ContainsKey(target.GetInstanceID())) {
				StayTriggerDic.Remove(target.GetInstanceID());
			}
			else {
				RsDebug.Log(eRsDebug.RoomDepth, "RsFieldDepthChecker.OnTriggerExit Find Failed !! this={0}, target={1}", name, target.name);
			}
		}
	}

	public bool IsStayTrigger(RsFieldDepthChecker target)
	{
		System.WeakReference weakTarget;
		if (target != null && StayTriggerDic.TryGetValue(target.GetInstanceID(), out weakTarget) && weakTarget != null && weakTarget.Target != null) {
			return true;
		}
		return false;
	}

	public List<RsFieldDepthChecker> StayTriggerList
	{
		get {
			List<RsFieldDepthChecker> stayList = new List<RsFieldDepthChecker>();
			foreach (var outerObj in StayTriggerDic) {
				System.WeakReference weakTarget = outerObj.Value;
				if (weakTarget != null) {
					stayList.Add(weakTarget.Target as RsFieldDepthChecker);
				}
			}
			return stayList;
		}
	}

	public void ClearStayTriggerByDespawn()
	{
		foreach (var outerObj in StayTriggerDic) {
			System.WeakReference weakTarget = outerObj.Value;
			if (weakTarget != null) {
				RsFieldDepthChecker othChecker = weakTarget.Target as RsFieldDepthChecker;
				if (othChecker != null) {
					othChecker.OnTriggerExit(this);
				}
			}
		}
		StayTriggerDic.Clear();
	}
	#endregion // [ STAY_TRIGGER ]

	#region [ BALLOON ]
	private System.WeakReference mWeakBalloon;
	public RsUIFieldBalloonInfo UIBalloonInfo
	{
		get {
			if (mWeakBalloon != null && mWeakBalloon.Target != null) {
				return mWeakBalloon.Target as RsUIFieldBalloonInfo;
			}
			return null;
		}
		set {
			if (mWeakBalloon == null || System.Object.ReferenceEquals(mWeakBalloon.Target, value) == false) {
				mWeakBalloon = new System.WeakReference(value);
			}
			OnChanged_UIBalloonInfo(value);
		}
	}

	private bool IsHaveBalloon
	{
		get {
			return mWeakBalloon != null && mWeakBalloon.Target != null;
		}
	}
	#endregion // [ BALLOON ]

	protected virtual void Awake()
	{
		mMyColliders = gameObject.GetComponentsInChildren<Collider>(true);
	}

	protected virtual void OnEnable()
	{
		RsUtil.BeginSample("RsFieldDepthChecker.OnEnable");
		if (IsRegistered == false) {
			IsRegistered = true;
			RegistryDic[GetInstanceID()] = this;
		}
		CurrentRoomLayerKind = GetRoomLayerKind();
		RsUtil.EndSample();
	}

	protected virtual void OnDisable()
	{
		RsUtil.BeginSample("RsFieldDepthChecker.OnDisable");
		if (IsRegistered) {
			IsRegistered = false;
			RegistryDic.Remove(GetInstanceID());
		}
		RsUtil.EndSample();
	}

	protected virtual void OnDestroy()
	{
		if (IsRegistered) {
			IsRegistered = false;
			RegistryDic.Remove(GetInstanceID());
		}
	}

	public virtual bool IsOverTileCoord(RsFieldDepthChecker other) { return false; }

	public static Dictionary<int, RsFieldDepthChecker> totalBackObjectDic = new Dictionary<int, RsFieldDepthChecker>();
	public static Dictionary<int, bool> totalFrontObjectDic = new Dictionary<int, bool>();
	public void CalculateBackObjectList()
	{
		// Disable 이면 계산할 필요 없음.
		if (gameObject.activeSelf == false) {
			return;
		}

		eLayerKind MyLayerKind = CurrentRoomLayerKind;
		tempBackObjectList.Clear();
		if (MyLayerKind == eLayerKind.Furniture_Floor || MyLayerKind == eLayerKind.Furniture_Puton) {
			RsFieldDepthChecker MyParent = GetParentDepthChecker();
			if (MyParent == null) {
				foreach (var outerObj in StayTriggerDic) {
					System.WeakReference weakTarget = outerObj.Value as System.WeakReference;
					if (weakTarget != null && weakTarget.Target != null) {
						RsFieldDepthChecker othChecker = weakTarget.Target as RsFieldDepthChecker;
						if (othChecker != null) {
							if (MyLayerKind == othChecker.CurrentRoomLayerKind) {
								if (CheckIn_Range_Floor(this, othChecker) ||
									othChecker.IsOverTileCoord(this)) {
									tempBackObjectList.Add(othChecker);
								}
							}

						}
					}
				}
			}
			else {
				foreach (var outerObj in StayTriggerDic) {
					System.WeakReference weakTarget = outerObj.Value as System.WeakReference;
					if (weakTarget != null && weakTarget.Target != null) {
						RsFieldDepthChecker othChecker = weakTarget.Target as RsFieldDepthChecker;
						if (othChecker != null) {
							if (MyLayerKind == othChecker.CurrentRoomLayerKind &&
								MyParent == othChecker.GetParentDepthChecker() &&
								DepthPriority <= othChecker.DepthPriority &&
								CheckIn_Range_Floor(this, othChecker)) {
								tempBackObjectList.Add(othChecker);
							}
						}
					}
				}
			}
		}
		else {
			TileCoord.eWallKind MyWallKind = GetWallKind();
			foreach (var outerObj in StayTriggerDic) {
				System.WeakReference weakTarget = outerObj.Value as System.WeakReference;
				if (weakTarget != null && weakTarget.Target != null) {
					RsFieldDepthChecker othChecker = weakTarget.Target as RsFieldDepthChecker;
					if (othChecker != null) {
						if (MyLayerKind == othChecker.CurrentRoomLayerKind && MyWallKind == othChecker.GetWallKind()) {
							if (MyCoord.y > othChecker.MyCoord.y && CheckIn_Range_Wall(this, othChecker)) {
								tempBackObjectList.Add(othChecker);
							}
						}
					}
				}
			}
		}
	}

	public void CalculateDepthPriority()
	{
		totalBackObjectDic.Clear();
		totalFrontObjectDic.Clear();
		FinalDepthPriorityList.Clear();
		CollectBackObject(ref totalBackObjectDic, ref totalFrontObjectDic);

		foreach (var outerObj in totalBackObjectDic) {
			RsFieldDepthChecker othChecker = outerObj.Value as RsFieldDepthChecker;
			FinalDepthPriorityList.Add(othChecker.DepthPriority + Constants.ROOM_DEPTH_PRIORITY_GAP / 2);
		}

		totalBackObjectDic.Clear();
		totalFrontObjectDic.Clear();

		FinalDepthPriorityList.Add(DepthPriority);

		if (FinalDepthPriorityList.Count > 1) {
			FinalDepthPriorityList.Sort();
			FinalDepthPriorityList.Reverse();
		}

		FinalDepthPriorityArray = FinalDepthPriorityList.ToArray();
	}
	
	public void CollectBackObject(ref Dictionary<int, RsFieldDepthChecker> backDic, ref Dictionary<int, bool> frontDic)
	{
		if (frontDic.ContainsKey(GetInstanceID()) == false) {
			frontDic[GetInstanceID()] = true;

			foreach(RsFieldDepthChecker node in tempBackObjectList) {
				backDic[node.GetInstanceID()] = node;
				node.CollectBackObject(ref backDic, ref frontDic);
			}
		}
	}

	public void ClearBackObjectList()
	{
		tempBackObjectList.Clear();
	}

	public static int SortFinalDepthPriority(int left, int right)
	{
		// 기본이 내림차순이 되어야 info 와 잘 맞음.
		// Sort 의 맨 처음 값들이 큰 값부터 배치.
		return -(left.CompareTo(right));
	}

	#region [FLOOR_RANGE_PATTERN]
	// target 이 range 범위 내에 있는지 확인하는 부분.
	// 기존의 부분에서 튜닝하여 조금 빡빡하게 만듬.
	// range에 expand 옵션 추가. tileCoord 기준으로 range 영역을 확장해준다.
	public static bool CheckIn_Range_Floor(RsFieldDepthChecker target, RsFieldDepthChecker range, int expand = 0)
	{
		// 먼저 target 의 좌표 3개의 정보를 추출함.
		TileCoord front = target.GetFirstTileCoordinate();
		TileCoord left = target.GetLeftTileCoordinate();
		TileCoord right = target.GetRightTileCoordinate();

		// 안쪽 부분까지 체크하는 부분.
		TileCoord rangeA = range.GetFirstTileCoordinate();
		TileCoord rangeB = range.GetLeftTileCoordinate();
		TileCoord rangeC = range.GetRightTileCoordinate();

		// 정해진 expand 값만큼 영역계산을 해준다.
		TileCoord normA = rangeB.Sub(rangeA);
		if (normA.x != 0) rangeB.x += normA.x / Mathf.Abs(normA.x) * expand;
		if (normA.y != 0) rangeB.y += normA.y / Mathf.Abs(normA.y) * expand;

		TileCoord normB = rangeC.Sub(rangeA);
		if (normB.x != 0) rangeC.x += normB.x / Mathf.Abs(normB.x) * expand;
		if (normB.y != 0) rangeC.y += normB.y / Mathf.Abs(normB.y) * expand;

		// sorting 해주는 부분.
		int minX = 0, minY = 0, maxX = 0, maxY = 0;
		minX = Mathf.Min(rangeA.x, rangeB.x);
		minY = Mathf.Min(rangeA.y, rangeB.y);
		maxX = Mathf.Max(rangeA.x, rangeB.x);
		maxY = Mathf.Max(rangeA.y, rangeB.y);

		if (minX == maxX) {
			// 실제 범위 체크.
			if ((front.x < minX && left.x <= minX && right.x <= minX) && (minY <= front.y && front.y <= maxY)) {
				return true;
			}
		}
		else if (minY == maxY) {
			if ((front.y < minY && left.y <= minY && right.y <= minY) && (minX <= front.x && front.x <= maxX)) {
				return true;
			}
		}

		minX = Mathf.Min(rangeA.x, rangeC.x);
		minY = Mathf.Min(rangeA.y, rangeC.y);
		maxX = Mathf.Max(rangeA.x, rangeC.x);
		maxY = Mathf.Max(rangeA.y, rangeC.y);

		if (minX == maxX) {
			// 실제 범위 체크.
			if ((front.x < minX && left.x <= minX && right.x <= minX) && (minY <= front.y && front.y <= maxY)) {
				return true;
			}
		}
		else if (minY == maxY) {
			if ((front.y < minY && left.y <= minY && right.y <= minY) && (minX <= front.x && front.x <= maxX)) {
				return true;
			}
		}

		return false;
	}
	#endregion // [FLOOR_RANGE_PATTERN]

	#region [WALL_RANGE_PATTERN]
	public static bool CheckIn_Range_Wall(RsFieldDepthChecker target, RsFieldDepthChecker range)
	{
		TileCoord cpFront = target.GetFirstTileCoordinate();
		TileCoord cpRight = target.GetLastTileCoordinate();

		int mySizeMin = cpFront.y - cpFront.x;
		int mySizeMax = cpRight.y - cpRight.x;

		TileCoord tFront = range.GetFirstTileCoordinate();
		TileCoord tRight = range.GetLastTileCoordinate();

		int tarSizeA = tFront.y - tFront.x;
		int tarSizeB = tRight.y - tRight.x;

		// 여기서  tar :   a ~ b 로 영역이 설정되는데. 
		// tarSizeA 에 myMin 과 myMax 가 모두 포함되거나.
		// tarSizeB 에 둘다 포함되면 안된다.
		// ( -Cpos < y - x < cPos) 의 조건이다.

		// 일단 정렬한다.
		int small = Mathf.Min(tarSizeA, tarSizeB);
		int big = Mathf.Max(tarSizeA, tarSizeB);

		if (((small >= mySizeMin && small >= mySizeMax) || (big <= mySizeMin && big <= mySizeMax))) {
			return false;
		}

		return true;
	}
	#endregion // [WALL_RANGE_PATTERN]


	/// <summary>
	/// depthchecker 로 가지고 계산하기.
	/// </summary>
	public static int SortFunc(RsFieldDepthChecker left, RsFieldDepthChecker right)
	{
		if (left == null) {
			return 0;
		}

		if (right == null) {
			return 0;
		}

		if (left.FinalDepthPriorityArray != null && right.FinalDepthPriorityArray != null) {
			int nMinCount = Mathf.Min(left.FinalDepthPriorityArray.Length, right.FinalDepthPriorityArray.Length);
			for (int i = 0; i < nMinCount; ++i) {
				if (left.FinalDepthPriorityArray[i] != right.FinalDepthPriorityArray[i]) {
					return left.FinalDepthPriorityArray[i].CompareTo(right.FinalDepthPriorityArray[i]);
				}
			}
			// depth 끝에서 count 길이가 큰게 뒤에 있어야함.
			if (left.FinalDepthPriorityArray.Length < right.FinalDepthPriorityArray.Length) {
				return 1;
			}
			else if (left.FinalDepthPriorityArray.Length > right.FinalDepthPriorityArray.Length) {
				return -1;
			}
		}

		if (left.DepthPriority != right.DepthPriority) {
			return left.DepthPriority.CompareTo(right.DepthPriority);
		}

		// 가장 가깝고 가장 낮은 것이 가장 큰 DepthPriority 가 되어야 함.
		if (left.gameObject.transform.position.y != right.gameObject.transform.position.y) {
			return -left.gameObject.transform.position.y.CompareTo(right.gameObject.transform.position.y);
		}

		// 가장 가깝고 가장 왼쪽이 가장 큰 DepthPriority 가 되어야 함.
		if (left.gameObject.transform.position.x != right.gameObject.transform.position.x) {
			return left.gameObject.transform.position.x.CompareTo(right.gameObject.transform.position.x);
		}

		// 조건검색이 필요한 경우이다.
		return left.GetInstanceID().CompareTo(right.GetInstanceID());
	}
	
	#region [ LAYER_DEPTH ]

	/// <summary>
	/// RoomLayerKind 정보를 Dictionary 에 저장하기.
	/// </summary>
	public static bool AddToSettingDepthDic(RsFieldDepthChecker depthChecker)
	{
		if (depthChecker == null) {
			return false;
		}

		depthChecker.CurrentRoomLayerKind = depthChecker.GetRoomLayerKind();

		List<RsFieldDepthChecker> list = null;
		if (!SettingDepthDic.TryGetValue((int)depthChecker.CurrentRoomLayerKind, out list)) {
			list = new List<RsFieldDepthChecker>();
			SettingDepthDic.Add((int)depthChecker.CurrentRoomLayerKind, list);
		}

		list.Add(depthChecker);
		return true;
	}

	/// <summary>
	/// [SettingDepthDic]
	/// 각 아이템들의 Enum별 Root Sorting을위한 Dic.
	/// </summary>
	public static SortedDictionary<int, List<RsFieldDepthChecker>> SettingDepthDic = new SortedDictionary<int, List<RsFieldDepthChecker>>();

	#region [defalut_sorting]

	[System.Flags]
	public enum eSettingDepthOption
	{
		Background = 1,
		Field = 1 << 1,
		CalculateLayerKind = 1 << 2,
	}

	public static object lockObject = new object();
	private static eSettingDepthOption SettingDepthOption = 0;
	public static void SettingDepth(eSettingDepthOption option, string debugString = null, bool immediate = false)
	{
		SettingDepthOption |= option;
		if (immediate) {
			UpdateSettingDepth();
		}
	}

	public static void UpdateSettingDepth()
	{
		if (SettingDepthOption == 0) {
			return;
		}

		lock (lockObject) {
			// 단순이 List 를 Clear 한다.
			if ((SettingDepthOption & eSettingDepthOption.CalculateLayerKind) == eSettingDepthOption.CalculateLayerKind) {
				foreach (var list in SettingDepthDic) {
					List<RsFieldDepthChecker> innerList = list.Value as List<RsFieldDepthChecker>;
					innerList.Clear();
				}

				// 전체 Scene 을 스캔한다. 
				foreach (var ktan in RegistryDic) {
					RsFieldDepthChecker depthChecker = ktan.Value as RsFieldDepthChecker;
					if (depthChecker != null) {
#if OPTIMIZE_USE_ISUSE_DEPTHCHECKER
						if (depthChecker.IsUseDepthChecker()) {
#endif
							depthChecker.CurrentRoomLayerKind = depthChecker.GetRoomLayerKind();
							List<RsFieldDepthChecker> list = null;
							if (!SettingDepthDic.TryGetValue((int)depthChecker.CurrentRoomLayerKind, out list)) {
								list = new List<RsFieldDepthChecker>();
								SettingDepthDic.Add((int)depthChecker.CurrentRoomLayerKind, list);
							}
							list.Add(depthChecker);
#if OPTIMIZE_USE_ISUSE_DEPTHCHECKER
						}
#endif
					}
				}
			}

			int nowRoomAreaStart = Constants.FIELD_DEPTH_START;
			eRsSortingLayer beforeSortingLevel = eRsSortingLayer.Default;
			string beforeSortingLayerName = "Default";

			foreach (var listX in SettingDepthDic) {
				eLayerKind roomLayerKind = (eLayerKind)listX.Key;
				if (roomLayerKind == eLayerKind.NoSetting) {
					// none 은 건너 뜀.
					continue;
				}

				// ( eSettingDepthOption.Background ) / ( eSettingDepthOption.Field ) 을 골라서 Spawn 하기 위한 용도임.
				eRsSortingLayer sortingLayer = eRsSortingLayer.Default;
				if ((int)roomLayerKind <= (int)eLayerKind.Image_FloorOver) {
					sortingLayer = eRsSortingLayer.Background;
				}
				else {
					sortingLayer = eRsSortingLayer.Field;
				}

				if (sortingLayer == eRsSortingLayer.Background && (SettingDepthOption & eSettingDepthOption.Background) != eSettingDepthOption.Background) {
					continue;
				}
				else if (sortingLayer == eRsSortingLayer.Field && (SettingDepthOption & eSettingDepthOption.Field) != eSettingDepthOption.Field) {
					continue;
				}

				// sorting 레이어가 바뀌었는 지 체크.
				if (beforeSortingLevel != sortingLayer) {
					beforeSortingLayerName = RsEnum.eRsSortingLayer_GetName(
						sortingLayer);
					nowRoomAreaStart = Constants.FIELD_DEPTH_START;
					beforeSortingLevel = sortingLayer;
				}

				// innerList 가 해당 SortingLayer 로 넘어온 값이다.
				List<RsFieldDepthChecker> innerList = listX.Value as List<RsFieldDepthChecker>;

				if (roomLayerKind == eLayerKind.Furniture_Floor || roomLayerKind == eLayerKind.Furniture_Wall || roomLayerKind == eLayerKind.Furniture_Puton) {
					foreach (RsFieldDepthChecker node in innerList) {
						if (node != null) {
							node.CalculateBackObjectList();
						}
					}

					foreach (RsFieldDepthChecker outerChecker in innerList) {
						if (outerChecker != null) {
							outerChecker.CalculateDepthPriority();
						}
					}

					foreach (RsFieldDepthChecker node in innerList) {
						if (node != null) {
							node.ClearBackObjectList();
						}
					}
				}

				// 정렬.
				innerList.Sort(SortFunc);

				if (roomLayerKind != eLayerKind.Furniture_Puton) {
					foreach (RsFieldDepthChecker node in innerList) {
						if (node != null) {
							node.SetSpriteDepth(beforeSortingLayerName, ref nowRoomAreaStart);
						}
					}
				}

				nowRoomAreaStart++;
			}

			SettingBalloonDepth();
			SettingDepthOption = 0;
		}
	}

	public static void SettingBalloonDepth(string debugString = null)
	{
		int nowRoomAreaStart = 0;
		foreach (var list in SettingDepthDic) {
			RsFieldDepthChecker.eLayerKind roomLayerKind = (RsFieldDepthChecker.eLayerKind)list.Key;
			List<RsFieldDepthChecker> innerList = list.Value as List<RsFieldDepthChecker>;

			if (roomLayerKind == RsFieldDepthChecker.eLayerKind.Furniture_Floor) {
				foreach (RsFieldDepthChecker node in innerList) {
					if (node.IsHaveBalloon) {
						RsUIFieldBalloonInfo balloonInfo = node.UIBalloonInfo;
						if (balloonInfo != null) {
							// 풍선의 키값은 map 이기 때문에, 가장 큰 값을 기준으로 한다.
							balloonInfo.SetSpriteDepth(RsSortingLayer.Balloon, ref nowRoomAreaStart);
						}
					}
				}
			}

			++nowRoomAreaStart;
		}
	}

	#endregion // [defalut_sorting]
	#endregion // [ LAYER_DEPTH ]

	/// <summary>
	/// 카메라영역에서 RayCast Ray 를 쏴서, Object 가 맞았는 지 확인.
	/// </summary>
	public static RsFieldDepthChecker ShotRayCastToDepthCheker(Vector3 pos, eRsRayCastKind kind = eRsRayCastKind.Normal)
	{
		return ShotRayCastToDepthCheker(pos, kind, sDefaultShotRayCastKinds);
	}

	private static RsFieldDepthChecker.eLayerKind[] sDefaultShotRayCastKinds = new RsFieldDepthChecker.eLayerKind[]{
		RsFieldDepthChecker.eLayerKind.EditMode_AttachObject,
		RsFieldDepthChecker.eLayerKind.FlatTile,
		RsFieldDepthChecker.eLayerKind.Furniture_Puton,
		RsFieldDepthChecker.eLayerKind.Furniture_Floor,
		RsFieldDepthChecker.eLayerKind.Furniture_Carpets,
		RsFieldDepthChecker.eLayerKind.Furniture_Wall,
		RsFieldDepthChecker.eLayerKind.Image_YDepth,
	};

	public static RsFieldDepthChecker ShotRayCastToDepthCheker(Vector3 pos, eRsRayCastKind kind, params RsFieldDepthChecker.eLayerKind[] shotKinds)
	{
		Ray ray = Camera.main.ScreenPointToRay(pos);
		RaycastHit hit = new RaycastHit();

		for (int i = 0; i < shotKinds.Length; ++i) {
			List<RsFieldDepthChecker> innerList = null;
			if (SettingDepthDic.TryGetValue((int)shotKinds[i], out innerList)) {
				// 역순으로 진행하면서 RayCast 를 해본다. 
				// Sorting 이 Depth 순으로 되어있으니, 역순으로 하면 앞의 값이 나온다.
				for (int j = innerList.Count - 1; j >= 0; --j) {
					if (innerList[j].RayCast(kind, ray, ref hit)) {
						return innerList[j];
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// 해당 오브젝트가 계단위에 타고 있는 등과 같은 단위로 변경 되었을 때 RoomLayerKind 정보 셋팅.
	/// </summary>
	public void ResetRoomLayerKind() { CurrentRoomLayerKind = GetRoomLayerKind(); }

	[HideInInspector]
	public List<RsNGUIDrawRectInfo> NGUIDrawRectInfoList;

	public int NGUIDrawRectInfoCount
	{
		get {
			if (NGUIDrawRectInfoList == null) {
				return 0;
			}
			return NGUIDrawRectInfoList.Count;
		}
	}

	public bool RemoveNGUIDrawRect(eNGUIRectKind kind)
	{
		if (NGUIDrawRectInfoList != null) {
			RsNGUIDrawRectInfo findInfo = GetNGUIDrawRectInfo(kind);
			if (findInfo != null) {
				return NGUIDrawRectInfoList.Remove(findInfo);
			}
		}
		return false;
	}

	// 사이즈가 필요할 때 쓰입니다. 없으면 만들어줍니다.
	public RsNGUIDrawRectInfo GetNGUIDrawRectInfo(eNGUIRectKind kind, bool make = false)
	{
		if (kind == eNGUIRectKind.Max) {
			return null;
		}

		if (NGUIDrawRectInfoList != null) {
			foreach (RsNGUIDrawRectInfo node in NGUIDrawRectInfoList) {
				if (node.KindValue == kind) {
					return node;
				}
			}

			if (make) {
				RsNGUIDrawRectInfo newData = new RsNGUIDrawRectInfo();
				newData.KindName = RsEnum.eNGUIRectKind_GetName(kind);
				NGUIDrawRectInfoList.Add(newData);

				SetNGUIDrawRectByBound(kind);
				return newData;
			}
		}
		return null;
	}

	public static Vector3[] tempNGUIDrawRectPos = null;
	public static Bounds tempNGUIDrawRectBounds = new Bounds();

	// Gizmo 표시 등에 사용. 순서대로 ↙↖↗↘ 그리고 중앙값. Global 값임.
	public Vector3[] GetNGUIDrawRectWorldCorners(eNGUIRectKind kind)
	{
		if (tempNGUIDrawRectPos == null) {
			tempNGUIDrawRectPos = new Vector3[5];
			tempNGUIDrawRectPos[0] = new Vector3();			// ↙

			tempNGUIDrawRectPos[1] = new Vector3();			// ↖

			tempNGUIDrawRectPos[2] = new Vector3();			// ↗

			tempNGUIDrawRectPos[3] = new Vector3();			// ↘

			tempNGUIDrawRectPos[4] = new Vector3();			// 중앙.
		}

		RsNGUIDrawRectInfo rectInfo = GetNGUIDrawRectInfo(kind);
		if (rectInfo != null) {
			// NGUI 의 Anchor 처럼 보정.
			float minX = Mathf.Min(rectInfo.minPos.x, rectInfo.maxPos.x);
			float minY = Mathf.Min(rectInfo.minPos.y, rectInfo.maxPos.y);
			float maxX = Mathf.Max(rectInfo.minPos.x, rectInfo.maxPos.x);
			float maxY = Mathf.Max(rectInfo.minPos.y, rectInfo.maxPos.y);
			rectInfo.minPos.x = minX;
			rectInfo.minPos.y = minY;
			rectInfo.minPos.z = 0;
			rectInfo.maxPos.x = maxX;
			rectInfo.maxPos.y = maxY;
			rectInfo.maxPos.z = 0;

			// worldCorner 로 대체하니 RectTransform의 Scale 은 1로 두고, 실제 값은 정확히 나옴.
			Vector3 leftBottom = transform.localToWorldMatrix.MultiplyPoint(rectInfo.minPos);
			Vector3 rightTop = transform.localToWorldMatrix.MultiplyPoint(rectInfo.maxPos);
			tempNGUIDrawRectBounds.SetMinMax(leftBottom, rightTop);

			leftBottom = tempNGUIDrawRectBounds.min;
			rightTop = tempNGUIDrawRectBounds.max;
			float zPosition = transform.position.z;
			tempNGUIDrawRectPos[0].x = leftBottom.x;
			tempNGUIDrawRectPos[0].y = leftBottom.y;
			tempNGUIDrawRectPos[0].z = zPosition;

			tempNGUIDrawRectPos[1].x = leftBottom.x;
			tempNGUIDrawRectPos[1].y = rightTop.y;
			tempNGUIDrawRectPos[1].z = zPosition;

			tempNGUIDrawRectPos[2].x = rightTop.x;
			tempNGUIDrawRectPos[2].y = rightTop.y;
			tempNGUIDrawRectPos[2].z = zPosition;

			tempNGUIDrawRectPos[3].x = rightTop.x;
			tempNGUIDrawRectPos[3].y = leftBottom.y;
			tempNGUIDrawRectPos[3].z = zPosition;

			tempNGUIDrawRectPos[4].x = (leftBottom.x + rightTop.x) / 2;
			tempNGUIDrawRectPos[4].y = (leftBottom.y + rightTop.y) / 2;
			tempNGUIDrawRectPos[4].z = zPosition;
		}
		else {
			tempNGUIDrawRectPos[0] = Vector3.zero;
			tempNGUIDrawRectPos[1] = Vector3.zero;
			tempNGUIDrawRectPos[2] = Vector3.zero;
			tempNGUIDrawRectPos[3] = Vector3.zero;
			tempNGUIDrawRectPos[4] = Vector3.zero;
		}

		return tempNGUIDrawRectPos;
	}

	// 캐릭터 Balloon 위치에 필요.
	public Vector3 GetNGUIDrawRectWorldOffset(eNGUIRectKind kind)
	{
		RsNGUIDrawRectInfo rectInfo = GetNGUIDrawRectInfo(kind);
		if (rectInfo != null) {
			// 최소 최대 값 사이의 Center 값을 구해 Local 좌표로 환산한다.
			return (transform.localToWorldMatrix.MultiplyPoint((rectInfo.maxPos + rectInfo.minPos) / 2)) - transform.position;
		}
		return Vector3.zero;
	}

	public void SetNGUIDrawRectByLocalMinMax(eNGUIRectKind kind, Vector3 localMin, Vector3 localMax)
	{
		RsNGUIDrawRectInfo rectInfo = GetNGUIDrawRectInfo(kind);
		if (rectInfo != null) {
			rectInfo.minPos.x = Mathf.Min(localMin.x, localMax.x);
			rectInfo.minPos.y = Mathf.Min(localMin.y, localMax.y);
			rectInfo.maxPos.x = Mathf.Max(localMin.x, localMax.x);
			rectInfo.maxPos.y = Mathf.Max(localMin.y, localMax.y);
			rectInfo.minPos.z = 0f;
			rectInfo.maxPos.z = 0f;
		}
		else {
			RsDebug.LogError(eRsDebug.FieldObject, this, "RsFieldObject.SetNGUIDrawRectByBound Error!! [ rectInfo is null ]");
		}
	}

	public void SetNGUIDrawRectByBound(eNGUIRectKind kind)
	{
		RsNGUIDrawRectInfo rectInfo = GetNGUIDrawRectInfo(kind);
		if (rectInfo != null) {
			// 현재 위치 저장.
			Vector3 tempPosition = gameObject.transform.position;
			gameObject.transform.position = Vector3.zero;

			// 방에 있는 렌더들의 Bounds 값을 계산한다.
			// 트랜스폼을 초기화하는 방법을 쓰는 이유는 Renderer 에 접근할 수 있는 것은
			// Bounds 를 뽑을 수 있어서 이런 방식으로 시도함.
			Renderer[] renders = gameObject.GetComponentsInChildren<Renderer>(true);
			bool changed = true;
			Bounds bounds = new Bounds();
			for (int i = 0; i < renders.Length; i++) {
				if (IsHideRendererByUI(renders[i].gameObject) == false) {
					// 빈 값인 차일드 오브젝트가 자식에 생성되므로, 렌더를 얻어갈 수 있는 객체에 한해서 처리한다.
					// 실제 화면에 Draw 되는 객체여야 하므로, IsHideRendererByUI() 도 포함시킴.
					Renderer renderComponent = renders[i].gameObject.GetComponent<Renderer>();
					if (renderComponent != null) {
						if (changed) {
							bounds.SetMinMax(renderComponent.bounds.min, renderComponent.bounds.max);
							changed = false;
						}
						else {
							bounds.Encapsulate(renderComponent.bounds);
						}
					}
				}
			}

			float myXSize = Mathf.Abs(bounds.max.x - bounds.min.x);
			float myYSize = Mathf.Abs(bounds.max.y - bounds.min.y);

			// 비율에 따라 영역을 뽑는 부분 수정.
			float myMinYSize = Mathf.Max(myXSize / rectInfo.xRatio, myYSize / rectInfo.yRatio);

			Vector2 offsetValue = rectInfo.OffsetRatio * Mathf.Min(myXSize / 2, myYSize / 2);		// 오프셋 값.
			float xSize = myMinYSize * rectInfo.xRatio / 2 * rectInfo.SizeMultiply;					// 전체 X 방향 길이 반감
			float ySize = myMinYSize * rectInfo.yRatio / 2 * rectInfo.SizeMultiply;					// 전체 Y 방향 길이 반감
			Vector2 centerOffsetValue = (Vector2)bounds.center;										// 방 Bounds 의 Center 값
			centerOffsetValue += offsetValue;

			// minPos 계산. 현재 Global 좌표를 Local 값으로 바꾸고 직각 평행사변형 영역 설정.
			rectInfo.minPos = transform.worldToLocalMatrix.MultiplyPoint(new Vector3(centerOffsetValue.x - xSize, centerOffsetValue.y - ySize, 0f));
			rectInfo.maxPos = transform.worldToLocalMatrix.MultiplyPoint(new Vector3(centerOffsetValue.x + xSize, centerOffsetValue.y + ySize, 0f));
			rectInfo.minPos.z = 0f;
			rectInfo.maxPos.z = 0f;

			// 원복.
			gameObject.transform.position = tempPosition;
		}
		else {
			RsDebug.LogError(eRsDebug.FieldObject, this, "RsFieldDepthChecker.SetNGUIDrawRectByBound Error!! [ rectInfo is null ]");
		}
	}

	public bool GetAutoSettingValueByNGUIDrawRect(eNGUIRectKind kind, bool force)
	{
		RsNGUIDrawRectInfo rectInfo = GetNGUIDrawRectInfo(kind);
		if (rectInfo != null) {
			// 현재 위치 저장.
			Vector3 tempPosition = gameObject.transform.position;
			gameObject.transform.position = Vector3.zero;

			// 방에 있는 렌더들의 Bounds 값을 계산한다.
			// 트랜스폼을 초기화하는 방법을 쓰는 이유는 Renderer 에 접근할 수 있는 것은
			// Bounds 를 뽑을 수 있어서 이런 방식으로 시도함.
			Renderer[] renders = gameObject.GetComponentsInChildren<Renderer>(true);
			bool changed = true;
			Bounds bounds = new Bounds();
			for (int i = 0; i < renders.Length; i++) {
				if (IsHideRendererByUI(renders[i].gameObject) == false) {
					// 빈 값인 차일드 오브젝트가 자식에 생성되므로, 렌더를 얻어갈 수 있는 객체에 한해서 처리한다.
					// 실제 화면에 Draw 되는 객체여야 하므로, IsHideRendererByUI() 도 포함시킴.
					Renderer renderComponent = renders[i].gameObject.GetComponent<Renderer>();
					if (renderComponent != null) {
						if (changed) {
							bounds.SetMinMax(renderComponent.bounds.min, renderComponent.bounds.max);
							changed = false;
						}
						else {
							bounds.Encapsulate(renderComponent.bounds);
						}
					}
				}
			}

			float myXSize = Mathf.Abs(bounds.max.x - bounds.min.x);
			float myYSize = Mathf.Abs(bounds.max.y - bounds.min.y);
			float myMinYSize = Mathf.Max(myXSize / rectInfo.xRatio, myYSize / rectInfo.yRatio);

			float xSize = rectInfo.maxPos.x - rectInfo.minPos.x;
			float ySize = rectInfo.maxPos.y - rectInfo.minPos.y;

			float newSizeMultiply = 1f;
			if (myMinYSize * rectInfo.xRatio > 0)
				newSizeMultiply = xSize / (myMinYSize * rectInfo.xRatio);

			Vector2 centerOffsetValue = new Vector2((rectInfo.maxPos.x + rectInfo.minPos.x) / 2 - bounds.center.x, (rectInfo.maxPos.y + rectInfo.minPos.y) / 2 - bounds.center.y);
			float minSize = Mathf.Min(myXSize / 2, myYSize / 2);
			Vector2 newOffsetRatio = new Vector2(0, 0);
			if (minSize != 0) {
				newOffsetRatio = centerOffsetValue / minSize;
			}

			// 원상 복귀함.
			gameObject.transform.position = tempPosition;

			if (rectInfo.OffsetRatio.Equals(newOffsetRatio) == false || Mathf.Abs(rectInfo.SizeMultiply - newSizeMultiply) > float.Epsilon || force) {
				rectInfo.OffsetRatio = newOffsetRatio;
				rectInfo.SizeMultiply = newSizeMultiply;

				if (Mathf.Abs(rectInfo.OffsetRatio.x) < 0.0001f) {
					rectInfo.OffsetRatio.x = 0;
				}
				if (Mathf.Abs(1f - rectInfo.OffsetRatio.x) < 0.0001f) {
					rectInfo.OffsetRatio.x = 1;
				}
				if (Mathf.Abs(rectInfo.OffsetRatio.y) < 0.0001f) {
					rectInfo.OffsetRatio.y = 0;
				}
				if (Mathf.Abs(1f - rectInfo.OffsetRatio.y) < 0.0001f) {
					rectInfo.OffsetRatio.y = 1;
				}
				if (Mathf.Abs(1f - rectInfo.SizeMultiply) < 0.0001f) {
					rectInfo.SizeMultiply = 1;
				}

				return true;
			}
		}
		else {
			RsDebug.LogError(eRsDebug.FieldObject, this, "RsFieldDepthChecker.GetAutoSettingValueByNGUIDrawRect Error!! [ rectInfo is null ]");
		}
		return false;
	}

	// #. 현재 객체의 Transfrom 을 NGUI 의 영역에 맞추도록 조정해줍니다. 에디터에서만 사용하는 함수입니다.
	public void SetTransformByNGUIRect(eNGUIRectKind kind, UIRect rect, bool isSaveScaleX = false)
	{
		RsNGUIDrawRectInfo rectInfo = GetNGUIDrawRectInfo(kind);
		if (rectInfo != null) {
			// NGUI 의 Source 영역 worldCorner 정보.
			Vector3[] suv = rect.worldCorners;

			// mirror 중 좌우는 Scale 의 우선 순위가 더 높다.
			bool lrFlip = false;
			if (isSaveScaleX) {
				if (transform.localScale.x < 0) {
					lrFlip = true;
				}
			}

			// 새로 Scaling 을 계산해주기 위해, 먼저 1로 만든다. 계산부하가 많은 작업이긴 함.
			transform.localScale = Vector3.one;
			Vector3[] dest = GetNGUIDrawRectWorldCorners(kind);

			// Corner 들의 영역을 추출함.
			float sourceWidth = Mathf.Abs(suv[0].x - suv[2].x);
			float sourceHeight = Mathf.Abs(suv[0].y - suv[2].y);
			float myWidth = Mathf.Abs(dest[0].x - dest[2].x);
			float myHeight = Mathf.Abs(dest[0].y - dest[2].y);
			float sourceSize = 0;
			float destSize = 0;

			// 큰 비율을 기준으로 영역을 설정한다.
			if (sourceWidth > sourceHeight) {
				sourceSize = sourceWidth;
				destSize = myWidth;
			}
			else {
				sourceSize = sourceHeight;
				destSize = myHeight;
			}

			// 새로 값을 계산해줌
			if (destSize > 0 && Mathf.Abs(sourceSize - destSize) > float.Epsilon) {
				float scale = sourceSize / destSize;
				if (lrFlip) {
					transform.localScale = new Vector3(-scale, scale, scale);
				}
				else {
					transform.localScale = new Vector3(scale, scale, scale);
				}

				Vector3 middle = (suv[0] + suv[2]) / 2;
				Vector3 offset = GetNGUIDrawRectWorldOffset(kind);
				transform.position = new Vector3(middle.x - offset.x, middle.y - offset.y, middle.z);
			}
			else {
				RsDebug.LogError(eRsDebug.FieldObject, this, "RsFieldDepthChecker.SetTransformByNGUIRect Error!! [ mySize < 0 ]");
			}
		}
		else {
			RsDebug.LogError(eRsDebug.FieldObject, this, "RsFieldDepthChecker.SetTransformByNGUIRect Error!! [ kind = {0}, rectInfo is null ]", kind);
		}
	}

	#region [ Clipping By NGUI ]

	protected RsRendererClippingByNGUI[] mClippingNGUIs = null;
	void InitClippingByNGUIs()
	{
		bool needInit = false;
		if (mClippingNGUIs == null || mHideRendererByUI == null) {
			needInit = true;
		}

		if (needInit) {
			List<RsRendererClippingByNGUI> clippingList = new List<RsRendererClippingByNGUI>();

			List<GameObject> hideChild = new List<GameObject>();
			// 모든 renderer 객체 순환.
			Renderer[] renders = gameObject.GetComponentsInChildren<Renderer>(true);
			for (int i = 0; i < renders.Length; i++) {
				if (IsHideRendererByUI(renders[i].gameObject) == false) {
					// RsRendererClippingByNGUI 컴포넌트가 없으면 추가해줌.
					RsRendererClippingByNGUI clipping = renders[i].GetComponent<RsRendererClippingByNGUI>();
					if (clipping == null) {
						clipping = renders[i].gameObject.AddComponent<RsRendererClippingByNGUI>();
					}
					if (clipping != null) {
						clippingList.Add(clipping);                                 // 추가해줌.
					}

					SkeletonAnimation spineAnimation = renders[i].gameObject.GetComponent<SkeletonAnimation>();
					if (spineAnimation != null) {
						spineAnimation.InitClippingByNGUI();
					}
				}
				else {
					hideChild.Add(renders[i].gameObject);
				}
			}

			// 최종 객체.
			mClippingNGUIs = clippingList.ToArray();
			mHideRendererByUI = hideChild.ToArray();
		}
	}

	// RsRendererClippingByNGUI 검색하는 부분.
	public RsRendererClippingByNGUI[] GetClippingByNGUIs(bool init)
	{
		if (init) {
			InitClippingByNGUIs();
		}
		return mClippingNGUIs;
	}

	protected GameObject[] mHideRendererByUI;
	public GameObject[] GetHideChildByUI(bool init)
	{
		if (init) {
			InitClippingByNGUIs();
		}
		return mHideRendererByUI;
	}
	#endregion	// [ Clipping By NGUI ]
}
