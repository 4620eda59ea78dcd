/*
 * Drives one placed field item, such as furniture, a farm plot or food, on the tile field. It
 * binds a CDFieldObject record, which may be null, and answers placement, walkability and
 * animation queries from that record and the item table. Touches become edit-mode moves, farm
 * windows or character actions: DownObject runs on press, CheckLongTouch runs each Update while
 * the press is held and can enter edit mode, and ReleaseObject runs on release. SetContextData
 * must come before LoadData, which calls init, positions the object, builds the flat tile and
 * arrow markers and then applies the view mode. Farm status changes reach OnFarmStatusChanged
 * through the callback that SetContextData installs, and despawn and destroy detach that callback
 * again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

/// <summary>
/// Unity callbacks also run outside play mode, and PlaceOption grants IsCanMove whenever
/// Application.isPlaying is false.
/// </summary>
[ExecuteInEditMode]
public class RsPlacementObject : RsFieldObject
{
	public enum eDisplayState
	{
		Normal,
		CollectFarm_Hide,
		CollectFarm_Show,
		CollectFarm_ShowAction,
	}

	/// <summary>
	/// Assigned through SetContextData or SetContextDataByEditor and dropped by ClearContextData.
	/// Most methods here check it for null first, and the key and flag properties fall back to
	/// cached values or false when it is null.
	/// </summary>
	[System.NonSerialized]
	public CDFieldObject contextData; // null 일 수 도 있음 !!!! (필드에 설치되어 있는 오브젝트는 [StageLoader 프리팹 리스트 << 필드오브젝트] [DB 필드오브젝트 정보 << 세이브된 필드오브젝트])
    /// <summary>
    /// Cached copies of the record's keys, written by SetContextData and SetContextDataByEditor.
    /// ClearContextData leaves them as they are, so the key properties keep answering after the
    /// record is dropped; SetContextData(null) resets both to 0.
    /// </summary>
    [System.NonSerialized]
    private long m_FieldObject_UniqueKey;
    [System.NonSerialized]
    private long m_FieldObject_ClientKey;
	/// <summary>
	/// Compared with a record's PrefabName and PrefabBundleNameType by IsSameResourceName and
	/// IsSameResourceNameWithPos; nothing in this class assigns them.
	/// </summary>
	[System.NonSerialized]
	public string LoadedPrefabName = string.Empty;
	[System.NonSerialized]
	public eBundleNameType LoadedBundleNameType;

    /// <summary>
    /// Prefers the live record's key and falls back to the cached value only while contextData is
    /// null.
    /// </summary>
    public long FieldObject_UniqueKey
    {
        get
        {
            if(contextData != null)
                return contextData.FieldObject_UniqueKey;
            return m_FieldObject_UniqueKey;
        }
    }
    public long FieldObject_ClientKey
    {
        get
        {
            if(contextData != null)
                return contextData.FieldObject_ClientKey;
            return m_FieldObject_ClientKey;
        }
    }

	/// <summary>
	/// Set by DownObject when a press is accepted. While it is true, each Update polls
	/// CheckLongTouch; it is cleared on release, on touch end, move or cancel, and whenever the UI
	/// mode does not allow long touches.
	/// </summary>
	[System.NonSerialized]
	public bool isClickThisItem = false;
	[HideInInspector]
	private tk2dTextMesh depthText;
	/// <summary>
	/// Collected once in Awake from this object and its children. GetUsableActionCtrls filters out
	/// those that already have a handler, and OnDespawned clears every handler.
	/// </summary>
	private RsFieldActionCtrl[] mActionCtrls;
    public RsFieldActionCtrl[] ActionCtrls { get { return mActionCtrls; } }
    
	/// <summary>
	/// Created by initFlatTile on the first LoadData. EditModeOn, EditModeOff, SetFlatMode,
	/// SetCarpetMode and UpdateFlatTilePosition use it without a null check, so LoadData has to run
	/// before them.
	/// </summary>
	[System.NonSerialized]
	public FlatTileCtrl flatTile;
	/// <summary>
	/// Written by SetNormalMode, SetCarpetMode and SetFlatMode. DownObject and ReleaseObject read
	/// it to refuse touches on items that the current mode shows faded or hides.
	/// </summary>
	[System.NonSerialized]
	public ViewModeType CurrentObjectViewMode = ViewModeType.NORMAL;
	public OutlineCtrl outLine;
	protected DBC_ItemData mDbcItemData;
    /// <summary>
    /// In the editor branch the item row is loaded lazily for PresetItemID and reloaded whenever
    /// that id changes; a PresetItemID of 0 or less keeps whatever row was cached. At runtime the
    /// row comes only from contextData.ItemData, so it is null while no record is bound.
    /// </summary>
    public DBC_ItemData dbcItemData
    {
        get
        {
            if(RsUtil.IsEditorMode)
            {
                if(mDbcItemData == null || mDbcItemData.ItemId != PresetItemID)
                {
                    if(0 < PresetItemID)
                        mDbcItemData = DBC_ItemData.GetData(PresetItemID, true);
                }
                return mDbcItemData;
            }
            else
            {
                if(contextData != null)
                    return contextData.ItemData;
            }
            return null;
        }
    }
    /// <summary>
    /// Builds placement flags only for field-spawned FORNITURE or PRODUCETYPE items; every other
    /// item gets 0. For example, a ground item whose row has IsFloor and IsMove set yields IsFloor
    /// | IsCanMove in play mode, while a wall item gets IsWall and none of the floor-side flags.
    /// </summary>
    public override eRsPlaceOption PlaceOption
    {
        get
        {
            eRsPlaceOption retFlags = 0;
            if(SpawnType == eRsSpawnType.Field && dbcItemData != null)
            {
                //떨어지는 아이템도 일단 isFloor 로 검사한다
                if (dbcItemData.PlaceType == Type_ItemPlaceType.FORNITURE ||
                    (dbcItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE))
                {
                    if (dbcItemData.PlaceLocate == Type_ItemPlaceLocateType.WALLTYPE)
                    {
                        retFlags |= eRsPlaceOption.IsWall;
                    }
                    else
                    {
                        if (dbcItemData.FloorType == Type_ItemFloorType.CARPET)
                            retFlags |= eRsPlaceOption.IsCarpet;
                        if (dbcItemData.IsFloor)
                            retFlags |= eRsPlaceOption.IsFloor;
                        if (dbcItemData.IsGround)
                            retFlags |= eRsPlaceOption.IsGround;
                        if (dbcItemData.IsFishery)
                            retFlags |= eRsPlaceOption.IsFishery;
                        if (dbcItemData.IsBeach)
                            retFlags |= eRsPlaceOption.IsBeach;
                    }

                    // Outside play mode every item counts as movable, whatever its IsMove value
                    // says.
                    if (!Application.isPlaying || dbcItemData.IsMove)
                        retFlags |= eRsPlaceOption.IsCanMove;

                    // A collect-farm item whose farm has not reached Complete also carries
                    // IgnoreCheckMove.
                    if (contextData != null &&
                        contextData.FarmingKind == CDFieldObject.eFarmingKind.CollectFarming &&
                        contextData.CurrentFarm != null &&
                        contextData.CurrentFarm.CurrentStatus != CDFarm.eStatus.Complete)
                    {
                        retFlags |= eRsPlaceOption.IgnoreCheckMove;
                    }
                }
            }
            return retFlags;
        }
    }
    /// <summary>
    /// Picks the walkable kind from the footprint. A 2x1 item reports FieldObject, while 2x2 or 3x2
    /// reports FieldObject2; both sides must be at least 2.
    /// </summary>
    public override eRsWalkableKind MyWalkableKind
    {
        get
        {
            if(2 <= PlaceWidth && 2 <= PlaceHeight)
                return eRsWalkableKind.FieldObject2;
            return eRsWalkableKind.FieldObject;
        }
    }
    /// <summary>
    /// Written at the end of every SetSpriteDepth call. AddFarmingActionChar and the
    /// IndicatorCharMove setter replay SetSpriteDepth from MyStartSortingOrder on the last layer,
    /// and SetAniState hands the last layer and order to the character's farming action.
    /// </summary>
    public string MyLastSortingLayerName { get; set; }
    public int MyStartSortingOrder { get; set; }
    public int MyLastSortingOrder { get; set; }
    /// <summary>
    /// Both components are looked up in Awake; WanderInfo is filled only for Produce_Dynamic
    /// objects and stays null otherwise.
    /// </summary>
    public RsPlacementAnimInfo AnimInfo { get; protected set; }
    public RsSkelAnimWanderInfo WanderInfo { get; protected set; }//表示 위치 이동되개 하는 정보
    
    /// <summary>
    /// Characters currently doing a farming action on this object. SetSpriteDepth gives them
    /// sorting orders right after this object's own sprites.
    /// </summary>
    private List<RsObjectChar> mFarmingActionCharList = new List<RsObjectChar>();

	/// <summary>
	/// Last object-side state passed to SetAniState; character states are never stored here.
	/// SetAniStateByFarmingStatus reads it so that the Produce_Start animation is not cut short.
	/// </summary>
	protected eRsPlacementAnimState LastPlacementAnimState = eRsPlacementAnimState.Undefined;
	/// <summary>
	/// While a farm record and AnimInfo exist, farm statuses Produce1, Produce2 and Complete map to
	/// their Normal animation names. Any other status, Ready for example, falls back to the base
	/// stand animation.
	/// </summary>
	public override Ref_AnimationLists StandAnimation
	{
        get
        {
            if (contextData != null && contextData.CurrentFarm != null && AnimInfo != null)
            {
                if (contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Produce1)
                {
                    return RsEnum.Ref_AnimationLists_GetValue(AnimInfo.GetAniName(eRsPlacementAnimState.Produce_Normal_Doing1));
                }
                else if (contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Produce2)
                {
                    return RsEnum.Ref_AnimationLists_GetValue(AnimInfo.GetAniName(eRsPlacementAnimState.Produce_Normal_Doing2));
                }
                else if (contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete)
                {
                    return RsEnum.Ref_AnimationLists_GetValue(AnimInfo.GetAniName(eRsPlacementAnimState.Produce_Normal_Complete));
                }
            }
            return base.StandAnimation;
        }
	}
	/// <summary>
	/// Any object with a farm record and AnimInfo uses Produce_Walk whatever the farm status is.
	/// OnAniStateChanged compares against this property and StandAnimation to detect the end of a
	/// walk.
	/// </summary>
	public override Ref_AnimationLists WalkAnimation
	{
        get
        {
            if (contextData != null && contextData.CurrentFarm != null && AnimInfo != null)
            {
                return RsEnum.Ref_AnimationLists_GetValue(AnimInfo.GetAniName(eRsPlacementAnimState.Produce_Walk));
            }
            return base.WalkAnimation;
        }
	}

	/// <summary>
	/// The move, sell and keep flags all read false without a record. DownObject ignores a
	/// non-collect item when all three are false.
	/// </summary>
	public bool isMove
	{
		get
		{
			if(contextData != null)
				return contextData.IsMove;
			return false;
		}
	}
	public bool isSell
	{

		get
		{
			if(contextData != null)
				return contextData.IsSell;
			return false;
		}
	}
	public bool isKeep
	{

		get
		{
			if(contextData != null)
				return contextData.IsKeep;
			return false;
		}
	}
    /// <summary>
    /// A character that is already in the list is ignored. Otherwise it gets a back-link to this
    /// object, and the depth chain is replayed so that it sorts right after this object.
    /// </summary>
    public void AddFarmingActionChar(RsObjectChar charObj)
    {
        if(!mFarmingActionCharList.Contains(charObj))
        {
            mFarmingActionCharList.Add(charObj);
            if(charObj != null)
                charObj.FarmingTargetPlacementObject = this;

            int startDepth = MyStartSortingOrder;
            SetSpriteDepth(MyLastSortingLayerName, ref startDepth);
        }
    }
    /// <summary>
    /// The character's back-link is cleared only while it still points here, so a character already
    /// retargeted keeps its new target. Removal does not replay depth.
    /// </summary>
    public void RemoveFarmingActionChar(RsObjectChar charObj)
    {
        if(mFarmingActionCharList.Contains(charObj))
        {
            if(charObj.FarmingTargetPlacementObject == this)
                charObj.FarmingTargetPlacementObject = null;
            mFarmingActionCharList.Remove(charObj);
        }
    }
    private RsIndicatorCharMove mIndicatorCharMove;
    public RsIndicatorCharMove IndicatorCharMove
    {
        get { return mIndicatorCharMove; }
        // Depth is replayed only when the value actually changes, so the null assignment in
        // OnDespawned re-sorts only if an indicator was attached.
        set
        {
            if(mIndicatorCharMove != value)
            {
                mIndicatorCharMove = value;
                int startDepth = MyStartSortingOrder;
                SetSpriteDepth(MyLastSortingLayerName, ref startDepth);
            }
        }
    }
    
	/// <summary>
	/// col is the first collider found on this object or its children and is made a trigger in
	/// Awake. parentColl is the collider on this object itself; flat and carpet modes disable it
	/// and normal mode enables it again.
	/// </summary>
	private Collider col;
    private Collider parentColl;

	[System.NonSerialized]
	public Type_ItemPlaceLocateType placeLocate;

	private GameObject ArrowPosObject;
	/// <summary>
	/// Four empty marker objects placed at the flat tile's edge midpoints. initFlatTile creates
	/// them, UpdateArrowTransformPosition moves them, and GetTransformForArrow hands them to
	/// EditAreaCtrl.
	/// </summary>
	private GameObject[] ArrowTr;

	/// <summary>
	/// Long-press state. newTouch is armed on TouchPhase.Began, or re-armed in LongTouchProcess;
	/// longPressDetected becomes true once the hold passes the long-touch duration.
	/// </summary>
	private bool longPressDetected;
	private bool newTouch;
	[HideInInspector]
	public bool isSelectFromFlatTile;
	/// <summary>
	/// Mouse position recorded at press time so that ReleaseObject can compare it with the release
	/// position.
	/// </summary>
	private Vector2 firstPos;
	/// <summary>
	/// World position captured just before EditModeOn lifts and reparents the object;
	/// RevertPosition restores it.
	/// </summary>
	private Vector3 originPosition;

	/// <summary>
	/// Scratch state for CheckPutOnParent; checkPutonTileCoord receives the surface tile that the
	/// ray hits on a candidate parent.
	/// </summary>
	private Vector3 checkputOnRayPos = default(Vector3);
	private RsFieldAreaInfo checkPutonAreaInfo = new RsFieldAreaInfo();
	private TileCoord checkPutonTileCoord = default(TileCoord);
    
    /// <summary>
    /// The base Awake runs first, then the components are cached. The subscription to
    /// OnAniStateChanged lets a walk that ends in a stand pose restart wandering.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        mActionCtrls = GetComponentsInChildren<RsFieldActionCtrl>();
        AnimInfo = gameObject.GetComponent<RsPlacementAnimInfo>();
        if(ObjectKind == eRsFieldObjectKind.Produce_Dynamic)
        {
            WanderInfo = gameObject.GetComponent<RsSkelAnimWanderInfo>();
        }
        col = gameObject.GetComponentInChildren<Collider>();
        if(col)
        {
            col.isTrigger = true;
        }
        parentColl = GetComponent<Collider>();

        if(SkelAnimControl != null)
        {
            SkelAnimControl.OnAniStateChanged += OnAniStateChanged;
        }
    }
	public override void OnSpawned()
	{
		base.OnSpawned();
		// Sprites are switched back on at every spawn, because the collect-farm handling can leave
		// them hidden.
		SetSpriteActive(true);
	}
	/// <summary>
	/// Tear-down order: free the action controllers, unlink farming characters, drop the indicator,
	/// reset the animation, run the base despawn, and only then drop the record and its callbacks.
	/// </summary>
	public override void OnDespawned()
	{
		if(mActionCtrls != null)
		{
			for(int i = 0; i < mActionCtrls.Length; i++)
			{
				mActionCtrls[i].AttachedHandler = null;
			}
		}

        // The list is copied and cleared before the back-links are reset, so the loop does not
        // iterate the list it empties.
        List<RsObjectChar> mCopyList = new List<RsObjectChar>();
        foreach(RsObjectChar obj in mFarmingActionCharList)
        {
            mCopyList.Add(obj);
        }
        mFarmingActionCharList.Clear();
        foreach(RsObjectChar obj in mCopyList)
        {
            if(obj.FarmingTargetPlacementObject == this)
                obj.FarmingTargetPlacementObject = null;
        }
        // Goes through the setter, so depth is replayed if an indicator was attached.
        IndicatorCharMove = null;

        // Returns the skeleton to the start animation, without forcing it, before the base class
        // despawns.
        SetAniState(eRsPlacementAnimState.Produce_Start, false);
		base.OnDespawned();
        ClearContextData();

        if (UpgradeEffectObject != null) {
            RsUtil.SetActive(UpgradeEffectObject, false);
        }
	}
    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Also detaches this object's handlers from the record when the GameObject is destroyed.
        ClearContextData();
    }

    private void ClearContextData()
    {
        // Each callback is removed only while it is still this object's handler, so a record
        // rebound to another placement object keeps its new handlers. The cached keys are not
        // reset here.
        if(contextData != null)
        {
            if (contextData.OnStatusChanged == OnFieldObjectStatusChanged)
                contextData.OnStatusChanged = null;
            if(contextData.CurrentFarm != null && contextData.CurrentFarm.OnStatusChanged == OnFarmStatusChanged)
                contextData.CurrentFarm.OnStatusChanged = null;
        }
        contextData = null;
    }

	//GameContext.FieldObject 정보로 초기화
	public void init()
	{
		// Needs dbcItemData, which at runtime means a bound record. When the prefab footprint
		// differs from the table, the table wins and an error is logged: a 2x2 prefab whose row
		// says 3x2 ends up 3x2. Both sides are settled before CalculateAreaInfo uses them.
		if(PlaceWidth != dbcItemData.PlaceWidth)
		{
			RsDebug.LogError(eRsDebug.FieldObject, gameObject, "PlaceWidth missmatch !!! name={0}, prefabWidth = {1}, dataWidth = {2}", gameObject.name, this.PlaceWidth, dbcItemData.PlaceWidth);
			PlaceWidth = dbcItemData.PlaceWidth;
		}
		if(PlaceHeight != dbcItemData.PlaceHeight)
		{
			RsDebug.LogError(eRsDebug.FieldObject, gameObject, "PlaceHeight missmatch !!! name={0}, prefabHeight = {1}, dataHeight = {2}", gameObject.name, this.PlaceHeight, dbcItemData.PlaceHeight);
			PlaceHeight = dbcItemData.PlaceHeight;
		}
        
        //프리팹 및 DB 정보에 맞춰서 AreaInfo 초기화
        CalculateAreaInfo();

        placeLocate = dbcItemData.PlaceLocate;
	}

    public void initViewMode()
    {
        // The object currently held in edit mode always shows normally, with its flat tile on;
        // every other object follows the manager's current view mode.
        if(ObjectManager.instance.isEditMode && ObjectManager.instance.attachObject == this)
        {
            SetFlatTileActive(true);
            SetNormalMode();
        }
        else
        {
            SetViewMode();
        }
    }


    public void SetViewMode()
    {
        // Without an ObjectManager the object falls back to normal mode. A view mode outside the
        // three handled cases leaves the display as it is.
        if(ObjectManager.instance == null)
        {
            SetNormalMode();
        }
        else
        {
            switch(ObjectManager.instance.CurrentViewMode)
            {
                case ViewModeType.NORMAL:
                    SetNormalMode();
                    break;
                case ViewModeType.CARPET:
                    SetCarpetMode();
                    break;
                case ViewModeType.FLAT:
                    SetFlatMode();
                    break;
            }
        }
    }


	/// <summary>
	/// All of this runs only for field-spawned objects. Held presses are polled for a long touch,
	/// and while this object is the one attached for editing, its tile is recomputed from its
	/// position every frame.
	/// </summary>
	protected override void Update()
    {
        base.Update();

        if(SpawnType == eRsSpawnType.Field)
        {
            if(isClickThisItem)
            {
                CheckLongTouch();
            }
            if(ObjectManager.instance != null && ObjectManager.instance.attachObject == this && RsFieldTileMgr.Get != null)
            {
                SetMyCoordByPosition();

                if(EditAreaCtrl.instance != null)
                {
                    // World corners of the current footprint; the wall flag selects wall geometry
                    // for the outline.
                    Vector3[] cornerPositions = RsFieldTileMgr.Get.GetAreaWorldCorners(AreaInfo.WallKind != TileCoord.eWallKind.None, AreaInfo.StartCoord, AreaInfo.EndCoord, 1, true);
                    // Child floor furniture that has already found a parent surface is always
                    // drawn as placeable; everything else asks the tile manager whether the
                    // current tile is free.
                    if(PutonAreaKind == eRsPutonAreaKind.Child && ObjectKind == eRsFieldObjectKind.Furniture_Floor)
                    {
                        if(PutonParent != null)
                        {
                            EditAreaCtrl.instance.isItemOnImpossible = false;
                        }
                        else
                        {
                            EditAreaCtrl.instance.isItemOnImpossible = !RsFieldTileMgr.Get.CheckFieldObjectMove(this, false);
                        }
                    }
                    else
                    {
                        EditAreaCtrl.instance.isItemOnImpossible = !RsFieldTileMgr.Get.CheckFieldObjectMove(this, false);
                    }
                    // Red outline and a disabled-coloured flat tile mean the spot is blocked;
                    // green and the edit colour mean it is allowed.
                    if(EditAreaCtrl.instance.isItemOnImpossible)
                    {
                        EditAreaCtrl.instance.SetLine(cornerPositions, Color.red, Color.red, 0.1f);
                        if(flatTile)
                        {
                            flatTile.SetDisableColor();
                        }
                    }
                    else
                    {
                        EditAreaCtrl.instance.SetLine(cornerPositions, Color.green, Color.green , 0.1f);
                        if(flatTile)
                        {
                            flatTile.SetEditModeColor();
                        }
                    }
                }
            }
            
            // Kept current every frame so that the balloon follows the object while it moves.
            if(UIBalloonInfo != null)
                UIBalloonInfo.SrcWorldPos = BalloonPosition;
        }
    }

    public void FurnitureDragHandler(Vector2 delta)
    {
        // Forwards drag deltas straight to the camera.
        CameraCtrl.instance.OnDragCamera(delta);
    }

	//에디트일 때 들어가기 임시로 함수 만듬
	private void CheckLongTouch()
	{
		// Polled each frame while isClickThisItem is set; items without a record and collect farms
		// never enter edit mode by long touch. No touch, edit mode already on, or a UI mode other
		// than RoomEdit, Room or Tutorial resets the press state and closes the timer.
		if(contextData == null)
			return;
		
		if(contextData.FarmingKind == CDFieldObject.eFarmingKind.CollectFarming)
			return;
        
        RsInputManager touch = RsInputManager.instance;
		if(touch.OnTouch && !ObjectManager.instance.isEditMode)
		{
            if(RsUIMode.Current != eRsUIMode.RoomEdit && RsUIMode.Current != eRsUIMode.Room && RsUIMode.Current != eRsUIMode.Tutorial)
			{
				newTouch = false;
				longPressDetected = false;
				isClickThisItem = false;
				ObjectManager.instance.closeTimer();
			}
			else
			{
                // Began arms the press. Stationary frames feed LongTouchProcess, during the
                // tutorial only for its long-touch target item. Ended, Moved or Canceled reset the
                // state.
                if(touch.phase == TouchPhase.Began)
                {
                    newTouch = true;
                }
				else if(touch.phase == TouchPhase.Stationary)
				{
                    if(Constants.IsStartTutorial)
                    {
                        if(Constants.TUTO_LongTouch_TargetItemId == contextData.Item_ID)
                        {
                            LongTouchProcess(touch);
                        }
                    }
                    else
                    {
					    LongTouchProcess(touch);
                    }
				}

				if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Canceled)
				{
					newTouch = false;
					longPressDetected = false;
					isClickThisItem = false;
					ObjectManager.instance.closeTimer();
				}
			}
		}
		else
		{
			newTouch = false;
			longPressDetected = false;
			isClickThisItem = false;
            ObjectManager.instance.closeTimer();
		}
	}

	private void LongTouchProcess(RsInputManager touch)
	{
		// Uses two thresholds on the input manager's pressTime. A hold past 0.4 s shows the
		// manager's timer once, and a hold past FIELD_OBJECT_LONG_TOUCH_DURATION disarms the
		// press, marks the long press, closes the timer, reports the item to the tutorial and
		// enters edit mode.
		if(contextData == null)
			return;
		
		if(!ObjectManager.instance.isShowTimer)
		{
			if(newTouch && touch.pressTime > 0.4f)
			{
				ObjectManager.instance.showTimer(this);
			}
		}
		if(newTouch && touch.pressTime > Constants.FIELD_OBJECT_LONG_TOUCH_DURATION)
		{
			newTouch = false;
			longPressDetected = true;
			ObjectManager.instance.closeTimer();
            if(RsTutorialManager.GET != null)
            {
                RsTutorialManager.GET.LongTouchedItemId = contextData.Item_ID;
            }
            EditModeOn();
            // The tutorial long-touch target is cleared after every long press, inside the
            // tutorial or not.
            Constants.TUTO_LongTouch_TargetItemId = 0;
		}
		// A Stationary frame that arrives with no armed press and no long press re-arms newTouch,
		// so the hold starts counting from the next frame.
		if(!newTouch && !longPressDetected)
		{
			newTouch = true;
			ObjectManager.instance.closeTimer();

		}
	}

	public void EditModeOn()
	{
		// Needs a record and a built flat tile. The object becomes the manager's attached object,
		// is pushed to the edit-layer z and reparented under the manager, and its flat tile is
		// coloured and shown before the manager switches into edit mode.
		if(contextData == null)
			return;
		
		ObjectManager.instance.SetAttatchObject(this);
		originPosition = gameObject.transform.position;

		Vector3 vector = gameObject.transform.position;
		vector.z = Constants.FURNITURE_ONEDIT_Z;
		transform.position = vector;
		transform.parent = ObjectManager.instance.transform;
		// The manager is told to force a UI refresh only when the UI is not already in RoomEdit.
		bool forceUpdateUI = false;
        if(RsUIMode.Current != eRsUIMode.RoomEdit)
        {
            forceUpdateUI = true;
        }

        {
            flatTile.SetEditModeColor();
            SetFlatTileActive(true);
        }

        ObjectManager.instance.SetEditMode(null, contextData, true, forceUpdateUI);
    }

	public void EditModeOff()
	{
		// Only restores the flat tile's original colour; it does not move or reparent the object.
		flatTile.SetOriginColor();
	}

    public override bool OnDownObject()
    {
        return DownObject(); 
    }
    
	private bool DownObject()
	{
		// Returns whether the press is accepted. It is refused while the item info window is open,
		// while a sell or revert message box is up, or while the skin editor shows.
		if(contextData == null)
			return false;

        RsDebug.Log(eRsDebug.ByTed, "==== 0 DownObject ==== ");

		firstPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

        if(RsUIMode.WindowItemInfo.CurUIState == RsUIWindow.UIState.Hide &&
           !RsUIGlobalCommon.Get.IsHaveMsgBox(Ref_MessageBox.Item_Sell_Ask) &&
           !RsUIGlobalCommon.Get.IsHaveMsgBox(Ref_MessageBox.Room_EditMode_Revert))
        {
			if(RsFieldSkinManager.instance != null && RsFieldSkinManager.instance.isShowSkinEdit)
				return false;

			bool flag = true;
            //아이템 타입에 따라 못움직이게?
            if(contextData.ItemData.FarmType == Type_FarmType.COLLECTTYPE)
            {
                flag = true;//절전시스템 테스트를 위해서 일단 터치되게 함
            }
            else
            {
                if(!isMove && !isSell && !isKeep)
                    flag = false;

                if(CurrentObjectViewMode == ViewModeType.CARPET)
                {
                    if(contextData.ItemData.PlaceLocate == Type_ItemPlaceLocateType.WALLTYPE ||
                       (contextData.ItemData.PlaceLocate == Type_ItemPlaceLocateType.GROUNDTYPE && contextData.ItemData.FloorType != Type_ItemFloorType.CARPET))
                        flag = false;
                }
                else if(CurrentObjectViewMode == ViewModeType.FLAT)
                {
                    if(contextData.ItemData.PlaceLocate == Type_ItemPlaceLocateType.GROUNDTYPE && contextData.ItemData.FloorType == Type_ItemFloorType.CARPET)
                        flag = false;
                }
            }
            if(flag)
            {
                isClickThisItem = true;
                //편집 모드이면 네모 박스가 쳐지던가 위치가 바뀐다
                if(ObjectManager.instance.isEditMode)
                {
                    // In edit mode, a press on the object already attached goes to the manager's
                    // mouse-down. With nothing attached and the circle UI hidden, the press either
                    // enters edit mode, when it came from the flat tile, or restores full alpha
                    // outside the tutorial.
                    if(ObjectManager.instance.attachObject != null && ObjectManager.instance.attachObject == this)
                    {
                        ObjectManager.instance.OnMouseDown();
                    }
                    if(ObjectManager.instance.attachObject == null && RsUIMode.WindowCircleUI.isOnHideAfter)
                    {
                        if(isSelectFromFlatTile)
                        {
                            EditModeOn();
                        }
                        else
                        {
                            if(!Constants.IsStartTutorial)
                                SetAlpha(1.0f);
                        }
                        isSelectFromFlatTile = false;
                    }
                }
            }
            return flag;
        }
        return false;
	}
    
    public void CheckPutOnParent()
    {
        // Needs a record and acts only on child floor furniture. A ray is cast from the screen
        // point half a tile toward the centre of RayPosition; if it hits a placement object with a
        // record that accepts this child at the hit tile, the object takes that parent.
        if(contextData == null)
			return;

        bool findPutOnParent = false;
        // Flip state of the current parent, or false without one. The object's own flip is toggled
        // to match a new parent and toggled back when that parent refuses the child.
        bool isFlip = PutonParent != null ? PutonParent.IsFlip : false;
        
        if(PutonAreaKind == eRsPutonAreaKind.Child && ObjectKind == eRsFieldObjectKind.Furniture_Floor)
        {
            checkputOnRayPos = RayPosition;
            checkputOnRayPos += MyTileMgr.TileCenterDir / 2;

            // Projects the world point to screen space and casts from the main camera, so the hit
            // test matches what is on screen.
            Ray ray = Camera.main.ScreenPointToRay(Camera.main.WorldToScreenPoint(RayPosition  +  MyTileMgr.TileCenterDir / 2));
            RsFieldObject fieldObject = MyTileMgr.RayCastToPutonArea(ray, true, ref checkPutonTileCoord);
            //크릿터일 수 도 있으니 그때는 안함
            
            if(fieldObject != null)
            {
                RsPlacementObject placementObject = fieldObject as RsPlacementObject;

                if(placementObject != null && placementObject.contextData != null)
                {
                    if(isFlip != fieldObject.IsFlip)
                    {
                        ObjectFlip(false);
                    }
                    if(placementObject.CheckAddPutonChild2(this, checkPutonTileCoord))
                    {
                        // On success the parent's keys go into the record, the position snaps to
                        // the parent's surface tile, and the whole field's depth is re-sorted
                        // before returning.
                        PutonParent = fieldObject;

                        contextData.Parent_ClientKey = placementObject.FieldObject_ClientKey;
                        contextData.Parent_UniqueKey = placementObject.FieldObject_UniqueKey;

                        RayPosition = PutonParent.GetPutonPosByTileCoord(checkPutonTileCoord);
                        MyCoord = checkPutonTileCoord;

                        RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "RsFieldTimeMgrInspector.FieldObjectMove", false);
                        findPutOnParent = true;
                        return;
                    }
                    else
                    {
                        if(isFlip != fieldObject.IsFlip)
                        {
                            ObjectFlip(false);
                        }
                    }
                }
            }
        }

        if(!findPutOnParent)
        {
            // With no parent found, a flip taken from a flipped parent is undone and the record's
            // parent keys are zeroed.
            if(isFlip)
            {
                ObjectFlip(false);
            }
            PutonParent = null;
            contextData.Parent_ClientKey = 0;
            contextData.Parent_UniqueKey = 0;
        }
    }

    public override bool OnReleaseObject(bool isCancel)
    {
        // During the tutorial, in steps of type LONG_TOUCH or NONE, a release is refused while the
        // tutorial camera moves; otherwise the touched item id is reported.
        if(Constants.IsStartTutorial)
        {
            if(RsTutorialManager.GET != null)
            {
                if(RsTutorialManager.GET.CurrentCompleteType == TCompleteType.LONG_TOUCH ||
                    RsTutorialManager.GET.CurrentCompleteType == TCompleteType.NONE)
                {
                    if(RsTutorialManager.GET.OnCameraMoving)
                    {
                        return false;
                    }

                    RsTutorialManager.GET.TouchedItemId = dbcItemData.ItemId;
                }
            }
            //튜토리얼 상태에서 터치된 오브젝트가 대상 오브젝트인가?
            if(Constants.TUTO_TargetItemId == dbcItemData.ItemId || Constants.TUTO_LongTouch_TargetItemId == dbcItemData.ItemId)
            {
                if(RsTutorialManager.GET.CurrentCompleteType != TCompleteType.HARVEST && 
                    RsTutorialManager.GET.CurrentCompleteType != TCompleteType.LONG_TOUCH)
                {
                    Constants.TUTO_TargetItemId = 0;//튜토리얼 끝나면 0으로 바꿈
                }
                return ReleaseObject(isCancel);
            }
            else
            {
                return false;//타겟아이템이 아니면 그냥 리턴
            }
        }
        else
        {
            return ReleaseObject(isCancel);
        }
    }
    private bool ReleaseObject(bool isCancel)
	{
		// Returns whether the release was handled; a cancelled release always returns false.
		// Non-collect items pass the same view-mode visibility filter as DownObject.
		if(contextData == null)
			return false;

		if(RsFieldSkinManager.instance != null && RsFieldSkinManager.instance.isShowSkinEdit)
			return false;

		if(contextData.ItemData.FarmType != Type_FarmType.COLLECTTYPE)
		{
			if(CurrentObjectViewMode == ViewModeType.CARPET)
			{
				if(contextData.ItemData.PlaceLocate == Type_ItemPlaceLocateType.WALLTYPE || 
				   (contextData.ItemData.PlaceLocate == Type_ItemPlaceLocateType.GROUNDTYPE && contextData.ItemData.FloorType != Type_ItemFloorType.CARPET))
				    return false;
				
			}
			else if(CurrentObjectViewMode == ViewModeType.FLAT)
			{
				if(contextData.ItemData.PlaceLocate == Type_ItemPlaceLocateType.GROUNDTYPE && contextData.ItemData.FloorType == Type_ItemFloorType.CARPET)
				    return false;
			}
		}
        
        // Any accepted release clears the press and the timer, restores full alpha when nothing is
        // attached, and removes the shortcut balloon.
        isClickThisItem = false;
        ObjectManager.instance.closeTimer();

		if(ObjectManager.instance.attachObject == null)
		{
			SetAlpha(1.0f);
		}

        RsUIPanelFieldBalloon.Get.RemoveBalloon(ZenteDex.GameData.Ref_BalloonIconType.SHORTCUT);

		bool flag = false;

		// In edit mode, a non-cancelled release of a movable item attaches it when nothing is
		// attached yet and the circle UI is hidden, and refreshes the bottom edit bar when it is
		// showing.
		if(ObjectManager.instance.isEditMode && (PlaceOption & eRsPlaceOption.IsCanMove) == eRsPlaceOption.IsCanMove && !isCancel)
		{
			Vector2 secondPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
			Vector2 dif = secondPos - firstPos;
            
			if(ObjectManager.instance.attachObject == null && RsUIMode.WindowCircleUI.isOnHideAfter)
			{
				EditModeOn();
			}
			if(ObjectManager.instance.isEditMode)
			{
				if(RsUIMode.WindowRoomBottomEdit.CurUIState == RsUIWindow.UIState.Show)
                    RsUIMode.WindowRoomBottomEdit.showEditUI();
            }
			ObjectManager.instance.selectedFurniture = false;
        }

        if(!isCancel)
        {
            //편집모드가 아니면서 에니메이션 가능한 농사 아이템인가?
            if(!ObjectManager.instance.isEditMode && !ObjectManager.instance.isShowTimer && contextData != null)
            {
                if(contextData.FarmingKind == CDFieldObject.eFarmingKind.BaseFarming)
                {
                    CameraCtrl.instance.MoveTweenToTarget(gameObject, 0.4f);
                    if(ObjectManager.instance.isFriendHome)
                    {
                        flag = true;
                        RsRequest.Do_Visiting_Heart(this);
                    }
                    else
                    {
                        // These branches read CurrentFarm without a null check, so a base-farming
                        // record must have a farm. Ready opens seed selection, Produce1 or
                        // Produce2 opens the progress window and plays select animations on object
                        // and character, and Complete opens the gather tool.
                        if(contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Ready)
                        {
                            // During the tutorial's harvest step, touches on Ready or producing
                            // farms are refused.
                            if(Constants.IsStartTutorial && RsTutorialManager.GET.CurrentCompleteType == TCompleteType.HARVEST)
                                return false;
                            RsUIMode.WindowFarmingBottomList.ShowFarmSelect(this, false);
                            flag = true;
                        }
                        else if(contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Produce1 ||
                                contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Produce2)
                        {
                            if(Constants.IsStartTutorial && RsTutorialManager.GET.CurrentCompleteType == TCompleteType.HARVEST)
                                return false;
                            //farm 창 열려 있을 때 캐릭 이동 하고 
                            if(RsUIMode.Current == eRsUIMode.Farming || RsUIMode.Current == eRsUIMode.Farming_Ampoule)
                            {
                                RsUIMode.End(RsUIMode.Current, RsUIMode.eOption.useWindowTask);
                            }
                            RsUIMode.WindowFarmingProgress.ShowFarmInfo(this);
						    flag = true;
						    if(contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Produce1)
							    SetAniState(eRsPlacementAnimState.Produce_Select_Doing1, true);
						    else
							    SetAniState(eRsPlacementAnimState.Produce_Select_Doing2, true);

                            SetAniState(eRsPlacementAnimState.Char_Farming_Select, false);
                        }
					    else if(contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete)
					    {
                            if(RsUIMode.Current == eRsUIMode.Farming || RsUIMode.Current == eRsUIMode.Farming_Ampoule)
						    {
							    RsUIMode.End(RsUIMode.Current, RsUIMode.eOption.useWindowTask);
						    }
                            flag = true;
						    RsUIMode.WindowMenuGatherTool.ShowFarmGatherTool(this);
					    }
                    }
                }
                else if(contextData.FarmingKind == CDFieldObject.eFarmingKind.CollectFarming)
                {
                    // Collect farms react only at home and only in Complete, after closing any
                    // open farming mode.
                    if(!ObjectManager.instance.isFriendHome)
                    {
                        if(RsUIMode.Current == eRsUIMode.Farming || RsUIMode.Current == eRsUIMode.Farming_Ampoule)
			            {
				            RsUIMode.End(RsUIMode.Current, RsUIMode.eOption.useWindowTask);
			            }

                        if(contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete)
                        {
                            flag = true;
                            RsUIMode.WindowMenuGatherTool.ShowFarmGatherTool(this);
                        }
                    }
                } 
                else if(contextData.ItemData.Eatable && !ObjectManager.instance.isFriendHome)
                {
                    RsRequest.Do_GetFoodInfos(contextData.FieldObject_UniqueKey);
                    flag = true;
                }
            }
            // When nothing else handled the release, the player's room character walks to the
            // object; Ground objects are excluded. nearCoord receives the closest free tile around
            // the footprint.
            if(!ObjectManager.instance.isEditMode && !ObjectManager.instance.isShowTimer && !flag)
            {
                RsObjectHandler uniqueRoomCharHandler = RsObjectHandler.UniqueRoomCharHandler;
                if(uniqueRoomCharHandler != null && uniqueRoomCharHandler.CharObj != null &&
                    ObjectKind != eRsFieldObjectKind.Ground && RsFieldTileMgr.Get != null)
                {
                    //세 번째 타일 좌표
                    TileCoord nearCoord = new TileCoord();
                    //세 번째 타일 좌표가 진짜로 주위에 있나?
                    bool findNearCoord = false;
                    FindNearSurroundCoord(uniqueRoomCharHandler.CharObj.MyWalkableKind, uniqueRoomCharHandler.CharObj.MyCoord, ref nearCoord, ref findNearCoord);

                    RsFieldActionCtrl[] actionCtrls = GetUsableActionCtrls();
                    if(0 < actionCtrls.Length)
                    {
                        // The first free action controller runs the action for the player. At a
                        // friend's home, a second free controller serves the friend; with only one
                        // controller, the friend instead walks to a walkable tile near nearCoord,
                        // found using the search arguments 5 and 30.
                        actionCtrls[0].DoActionStart(uniqueRoomCharHandler, nearCoord, findNearCoord, null);
                        //방문의 경우 [나] [상대] 각자의 ActionCtrl 을 사용한다
                        if(ObjectManager.instance != null && ObjectManager.instance.isFriendHome)
                        {
                            RsObjectHandler friendObjHandler = RsObjectHandler.UniqueRoomFriendHandler;
                            if(friendObjHandler != null && friendObjHandler.CharObj != null)
                            {
                                if(1 < actionCtrls.Length)
                                {
                                    //세 번째 타일 좌표
                                    TileCoord nearCoord2 = new TileCoord();
                                    //세 번째 타일 좌표가 진짜로 주위에 있나?
                                    bool findNearCoord2 = false;
                                    FindNearSurroundCoord(friendObjHandler.CharObj.MyWalkableKind, friendObjHandler.CharObj.MyCoord, ref nearCoord2, ref findNearCoord2);
                                    actionCtrls[1].DoActionStart(friendObjHandler, nearCoord2, findNearCoord2, null);
                                }
                                else
                                {
                                    TileCoord friendBeginCoord;
                                    if(RsFieldTileMgr.Get.GetNearWalkableTileCoord(eRsWalkableKind.CharObject, nearCoord, friendObjHandler.CharObj.MyCoord, 5, 30, out friendBeginCoord))
                                    {
                                        friendObjHandler.Move(friendBeginCoord, null, 0.5f);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // With no free controller, the player walks to the near tile, and the
                        // friend follows at a friend's home; with no near tile found, the player
                        // plays sad01.
                        if(findNearCoord)
                        {
                            uniqueRoomCharHandler.Move(nearCoord, null, 0);

                            if(ObjectManager.instance != null && ObjectManager.instance.isFriendHome)
                            {
                                RsObjectHandler friendObjHandler = RsObjectHandler.UniqueRoomFriendHandler;
                                TileCoord friendBeginCoord;
                                if(friendObjHandler != null && friendObjHandler.CharObj != null && RsFieldTileMgr.Get.GetNearWalkableTileCoord(eRsWalkableKind.CharObject, nearCoord, friendObjHandler.CharObj.MyCoord, 5, 30, out friendBeginCoord))
                                {
                                    friendObjHandler.Move(friendBeginCoord, null, 0);
                                }
                            }
                        }
                        else
                        {
                            uniqueRoomCharHandler.SettingStartAnimInfo(Ref_AnimationLists.sad01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true);
                        }
                    }
                    flag = true;
                }
            }
            else
            {
                // In edit mode, or while the timer shows, a non-cancelled release counts as
                // handled.
                flag = true;
            }
        }
        return flag;
	}

    private IEnumerator ShowFarmingInfo(float delay)
    {
        // Closes any farming mode first and waits delay seconds before opening the progress
        // window. Any status other than Produce1, and also a missing record, picks the Doing2
        // select animation.
        if(RsUIMode.Current == eRsUIMode.Farming || RsUIMode.Current == eRsUIMode.Farming_Ampoule)
        {
            RsUIMode.End(RsUIMode.Current, RsUIMode.eOption.useWindowTask);
        }

        yield return new WaitForSeconds(delay);

        RsUIMode.WindowFarmingProgress.ShowFarmInfo(this);

        if(contextData != null && contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Produce1)
            SetAniState(eRsPlacementAnimState.Produce_Select_Doing1, true);
        else
            SetAniState(eRsPlacementAnimState.Produce_Select_Doing2, true);

        SetAniState(eRsPlacementAnimState.Char_Farming_Select, false);
    }

	public void FindNearSurroundCoord(eRsWalkableKind walkableKind, TileCoord startCoord, ref TileCoord nearCoord, ref bool findNearCoord)
	{
		// Only ever sets nearCoord and findNearCoord, so callers pass a default coord and false.
		// The footprint is the parent's when the object sits on a surface, and that parent must be
		// a placement object.
		List<TileCoord> myFloorTileCoords = null;
        //첫 번째 타일 좌표 구함
        if(PutonParent != null)
        {
            RsPlacementObject parentObject = PutonParent as RsPlacementObject;
            myFloorTileCoords = parentObject.GetFloorTileCoords();
        }
        else
        {
            myFloorTileCoords = GetFloorTileCoords();
        }
        List<TileCoord> surroundTileCoords = RsFieldTileMgr.Get.PathFinder.GetSurroundTileCoords(walkableKind, myFloorTileCoords, true);

        // Among the walkable surrounding tiles, the one with the smallest SqrMagnitude to
        // startCoord wins, and ties keep the earlier tile.
        if(0 < surroundTileCoords.Count)
        {
            //두 번째 타일 좌표
            int minSqrMagnitude = int.MaxValue;
            //가장 가까운 "첫 번째 타일 좌표 주변" 이면서 "Placement.Char 갈 수 있는" 타일 좌표 구함        
            foreach(TileCoord checkCoord in surroundTileCoords)
            {
                if(RsFieldTileMgr.Get.PathFinder.IsWalkable(walkableKind, checkCoord))
                {
                    int sqrMagnitude = checkCoord.SqrMagnitude(startCoord);
                    if(minSqrMagnitude > sqrMagnitude)
                    {
                        nearCoord = checkCoord;
                        minSqrMagnitude = sqrMagnitude;
						findNearCoord = true;
                    }
                }
            }

			//내 주위에 Placement.Char 일 경우 이동 못하는 경우가 생김
			//그래서 가장 가까운 것으로 좌표를 찾고 걸을 수 있는것은 상관없이 움직이게 함
			if(!findNearCoord)
			{
				// Fallback: when no walkable candidate exists, the closest candidate is taken
				// whether it is walkable or not, as long as startCoord itself is walkable, and
				// findNearCoord stays false.
				foreach(TileCoord checkCoord in surroundTileCoords)
	            {
	                if(RsFieldTileMgr.Get.PathFinder.IsWalkable(walkableKind, startCoord))
	                {
	                    int sqrMagnitude = checkCoord.SqrMagnitude(startCoord);
	                    if(minSqrMagnitude > sqrMagnitude)
	                    {
	                        nearCoord = checkCoord;
	                        minSqrMagnitude = sqrMagnitude;
	                    }
	                }
	            }
			}
        }
	}

	public RsFieldActionCtrl[] GetUsableActionCtrls()
	{
		// Returns a new array of the controllers with no attached handler, in child order; the
		// array is empty when all are busy.
		List<RsFieldActionCtrl> actionCtrls = new List<RsFieldActionCtrl>();
		for(int i = 0; i < mActionCtrls.Length; i++)
		{
			if(mActionCtrls[i].AttachedHandler == null)
			{
				actionCtrls.Add(mActionCtrls[i]);
			}
		}
		return actionCtrls.ToArray();
	}

	public void SetAlpha(float a)
	{
        // Keeps the InGame colour's RGB and replaces only its alpha.
        Color color = GetSpriteVisibleColor(eVisibleColor.InGame);
        color.a = a;
        SetSpriteVisibleColor(eVisibleColor.InGame, color);
	}

	public void SetPositionByMyCoord()
	{
		// Needs a record. The tile comes from the record's base tile, the world position uses the
		// object z layer, and the arrow markers follow.
		if(contextData == null)
			return;

		MyCoord = new TileCoord(contextData.baseTileCoord_X, contextData.baseTileCoord_Y);
		transform.position = RsFieldTileMgr.Get.GetWorldPosByTileCoord(MyCoord, eRsFieldZValue.Object);
		UpdateArrowTransformPosition();
	}

	public void SetMyCoordByPosition()
	{
        // The world position is shifted by the tile manager's TileCenterDir before the lookup.
        // Objects sitting on a parent are skipped, because CheckPutOnParent sets their coord on
        // the parent's surface.
        if(RsFieldTileMgr.Get && PutonParent == null)
        {
            MyCoord = RsFieldTileMgr.Get.GetTileCoordByWorldPos(transform.position + RsFieldTileMgr.Get.TileCenterDir, true);
        }
    }
	
	public void RevertPosition()
	{
		// Restores the pre-edit position first; with a record, the record's flip and base tile
		// then override that position.
		transform.position = originPosition;
		if(contextData != null)
		{
			IsFlip = contextData.isFlip;
            MyCoord = new TileCoord(contextData.baseTileCoord_X, contextData.baseTileCoord_Y);
            transform.position = RsFieldTileMgr.Get.GetWorldPosByTileCoord(MyCoord, eRsFieldZValue.Object);
        }
	}

    public bool ObjectFlip(bool setArrow = true)
	{
        // Toggles IsFlip and, when asked, moves the arrow markers and turns them to match; it
        // always returns true.
        IsFlip = !IsFlip;
        RsDebug.Log(eRsDebug.ByTed, "IsFilp : {0} / IsRealFilp : {1}", IsFlip, IsRealFlip);

        if (setArrow)
        {
            EditAreaCtrl.instance.SetArrrowsPosition(GetTransformForArrow());
            EditAreaCtrl.instance.SetArrowAngle(placeLocate, IsRealFlip);
        }

        return true;
	}

    public Vector3 CorrectPosition(Vector3 midPoint)
	{
		return midPoint;
	}

    public bool CheckFieldObjectMove(TileCoord coord, bool includeInActive = false)
	{
		// Temporarily moves MyCoord to the candidate tile so that the tile manager tests this
		// object there, then puts the old coord back.
		TileCoord before = MyCoord;
		MyCoord = coord;
		bool flag = MyTileMgr.CheckFieldObjectMove(this, includeInActive);
		MyCoord = before;
		return flag;
	}


	/// <summary>
	/// Static scratch coord shared by every instance and overwritten at each ring step in
	/// GetNearPlacementTileCoord.
	/// </summary>
	public static TileCoord tempCoord = new TileCoord();

	public bool GetNearPlacementTileCoord(TileCoord firstCoord, int maxFindSide, ref TileCoord resultCoord)
	{
		// Tries firstCoord, then square rings of growing radius up to maxFindSide, and returns the
		// first tile where the object fits. With maxFindSide 0 only firstCoord is tried; on
		// failure it returns false with resultCoord set to firstCoord.
		TileCoord firstFoundTileCoord = firstCoord;
		//첫 번째 좌표가 설치 가능하다면 그대로 사용
		if(CheckFieldObjectMove(firstFoundTileCoord, false))
		{
			resultCoord = firstFoundTileCoord;
			return true;
		}
		// Each ring visits the full top row at y-i, the left and right columns at x-i and x+i
		// without their corners, and then the full bottom row at y+i. Radius 1 tests 3+1+1+3 = 8
		// tiles; radius 2 tests 5+3+3+5 = 16.
		for(int i = 1; i <= maxFindSide; i++)
		{
			//좌변의 윗 부분의 같은 높이
			for(int j = -i; j <= i; j++)
			{
				tempCoord.x = firstFoundTileCoord.x + j;
				tempCoord.y = firstFoundTileCoord.y - i;
				if(CheckFieldObjectMove(tempCoord, false))
				{
					resultCoord = tempCoord;
					return true;
				}
			}
			//좌변의 옆 면의 같은 가로
			for(int j = -(i-1); j <= (i-1); j++)
			{
				tempCoord.x = firstFoundTileCoord.x - i;
				tempCoord.y = firstFoundTileCoord.y + j;
				if(CheckFieldObjectMove(tempCoord, false))
				{
					resultCoord = tempCoord;
					return true;
				}
			}
			//우변의 옆 면의 같은 가로
			for(int j = -(i-1); j <= (i-1); j++)
			{
				tempCoord.x = firstFoundTileCoord.x + i;
				tempCoord.y = firstFoundTileCoord.y + j;
				if(CheckFieldObjectMove(tempCoord, false))
				{
					resultCoord = tempCoord;
					return true;
				}
			}
			//우변의 밑 부분의 같은 높이
			for(int j = -i; j <= i; j++)
			{
				tempCoord.x = firstFoundTileCoord.x + j;
				tempCoord.y = firstFoundTileCoord.y + i;
				if(CheckFieldObjectMove(tempCoord, false))
				{
					resultCoord = tempCoord;
					return true;
				}
			}
		}
		resultCoord = firstFoundTileCoord;
		return false;
	}

	public void GetSaveData()
	{
        // Writes the current first tile and flip back into the record; without a record it does
        // nothing.
        if(contextData != null)
        {
            contextData.SetBaseTileCoord(GetFirstTileCoordinate());
            contextData.isFlip = IsFlip;
        }
	}
	public void LoadData()
	{
		// init runs first and needs the item row. Without a record only a warning is logged, but
		// the flat tile and view mode are still set up.
		init();
		if(contextData != null)
		{
			IsFlip = contextData.isFlip;

			// For a child object the base tile is a tile on the parent's surface, and the position
			// comes from the parent. If no parent with that key exists, the parent keys are
			// cleared and the object is not repositioned.
			if(contextData.Parent_UniqueKey != 0)
			{
				MyCoord = new TileCoord(contextData.baseTileCoord_X, contextData.baseTileCoord_Y);
				PutonParent = ObjectManager.instance.GetFurnitureByFieldObjectUniqueKey(contextData.Parent_UniqueKey);
				if(PutonParent != null)
				{
	                RayPosition = PutonParent.GetPutonPosByTileCoord(MyCoord);
                }
				else
				{
					contextData.Parent_ClientKey = 0;
					contextData.Parent_UniqueKey = 0;
				}
			}
			else
			{
                SetPositionByMyCoord();
            }
			
			// Eatable items draw as empty once RemainCount reaches 0.
			if(contextData.ItemData != null && contextData.ItemData.Eatable)
			{
				if(contextData.RemainCount == 0)
					CurrentDrawKind = eRsFieldObjectDrawKind.FoodEmpty;
				else
					CurrentDrawKind = eRsFieldObjectDrawKind.Normal;
			}
		}
        else
        {
            RsDebug.LogWarning(eRsDebug.Field, "RsPlacementObject.LoadData [ contextData is null ]");
        }

		//--------------이펙트들 생성--------------------
		//---flat tile---
		if(flatTile == null)
        {
			initFlatTile();
        }
        else if(EditAreaCtrl.instance != null)
        {
            EditAreaCtrl.instance.SetArrrowsPosition(GetTransformForArrow());
        }

        initViewMode();
	}

	private void initFlatTile()
	{
		// The flat tile prefab is instantiated under this object. On a parent, its corners come
		// from the parent's surface at the footprint's start, Mid0, end and Mid1 tiles.
		GameObject flatTileObj = (GameObject)Instantiate(RsUtil.ResourcesLoad("Etc/FlatTile", eBundleNameType.Etc));
		flatTileObj.transform.parent = this.transform;
		flatTile = flatTileObj.GetComponentInChildren<FlatTileCtrl>();
		flatTile.furniture = this;
        if(PutonParent != null)
        {
            TileCoord[] posCoord = new TileCoord[4];

            posCoord[0] = AreaInfo.StartCoord;
            posCoord[1] = AreaInfo.Mid0;
            posCoord[2] = AreaInfo.EndCoord;
            posCoord[3] = AreaInfo.Mid1;

            // The +1 offsets turn tile coordinates into outer corners; an end tile of (4,5), for
            // example, becomes corner (5,6). Every corner keeps this object's z.
            posCoord[1].y += 1;
            posCoord[2].x += 1;
            posCoord[2].y += 1;
            posCoord[3].x += 1;

            Vector3[] posList = new Vector3[4];

            for(int i = 0; i < 4; ++i)
            {
                posList[i] = PutonParent.GetPutonPosByTileCoord(posCoord[i]);
                posList[i].z = transform.position.z;
            }

            flatTile.SetFlatTile(posList);
        }
        else
        {
            flatTile.SetFlatTile(AreaInfo);
        }
            
        // Tinted from the record, shown, then set to its original colour.
        flatTile.SetTileColor(contextData);
		flatTileObj.SetActive(true);
		flatTile.SetOriginColor();

        //화살표 초기화
        ArrowTr = new GameObject[4];
        // The arrow markers sit at the midpoints of the flat tile's edges and are parented to the
        // flat tile.
        Vector3[] posArray = GetPositionForArrow();

        for(int i = 0; i < 4; ++i)
        {
            ArrowTr[i] = new GameObject(string.Format("Arrow_Position_{0}", i));
            ArrowTr[i].transform.parent = flatTile.gameObject.transform;
            ArrowTr[i].transform.position = posArray[i];
        }
	}

    public override void SetSpriteDepth(string sortinglayerName, ref int depth)
    {
        // Depth chain: the entering order is kept as MyStartSortingOrder, the base assigns this
        // object's sprites and advances depth, then each farming character and the indicator take
        // the following orders. If they leave depth at 110, the outline gets 110 and the next
        // object starts at 110 plus FIELD_OBJECT_SPRITE_DEPTH_GAP.
        MyStartSortingOrder = depth;
        base.SetSpriteDepth(sortinglayerName, ref depth);
        if(mFarmingActionCharList != null)
        {
            foreach(RsObjectChar charObj in mFarmingActionCharList)
            {
                charObj.SetSpriteDepth(sortinglayerName, ref depth);
            }
        }
        if(null != IndicatorCharMove)
        {
            IndicatorCharMove.SetSpriteDepth(sortinglayerName, ref depth);
        }
        MyLastSortingLayerName = sortinglayerName;
        MyLastSortingOrder = depth;
        if(outLine != null)
        {
            outLine.SetSortingOrder(depth);
        }
        depth = depth + Constants.FIELD_OBJECT_SPRITE_DEPTH_GAP;
    }

    public override void OnClicked_UIBalloon()
    {
        // Only a farm in Complete opens the gather tool from its balloon.
        if(contextData != null && contextData.CurrentFarm != null && contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete)
        {
            RsUIMode.WindowMenuGatherTool.ShowFarmGatherTool(this);
        }
    }

	public void SetFlatMode()
	{
        // Needs the flat tile. Ground items fade to 0.3 alpha and hide the tile. Other items
        // change only when their tile allows flat mode: collider off, sprites hidden, tile shown.
        // The mode is recorded in every case.
        CurrentObjectViewMode = ViewModeType.FLAT;
		{
			if(ObjectKind == eRsFieldObjectKind.Ground)
			{
				SetAlpha(0.3f);
				flatTile.SetOriginColor();
				SetFlatTileActive(false);
			}
			else
			{
				if (flatTile.ableFlatMode)
				{
					if (parentColl != null) parentColl.enabled = false;
					SetSpriteActive(false);
					flatTile.SetOriginColor();
					SetFlatTileActive(true);
				}
			}
		}
	}

	public void SetNormalMode()
	{
        // Re-enables the collider and records normal mode. The attached object keeps its flat tile
        // visible, and Ground items get full alpha without their sprite active state being
        // touched.
        if (parentColl != null) parentColl.enabled = true;
        CurrentObjectViewMode = ViewModeType.NORMAL;
		if(ObjectManager.instance.attachObject != null && ObjectManager.instance.attachObject == this)
		{
			SetSpriteActive(true);
			SetAlpha(1.0f);
			SetFlatTileActive(true);
		}
		else
		{
			if(ObjectKind == eRsFieldObjectKind.Ground)
			{
				SetAlpha(1.0f);
				SetFlatTileActive(false);
			}
			else
			{
				SetSpriteActive(true);
				SetAlpha(1.0f);
				SetFlatTileActive(false);
			}
		}
	}

	public void SetCarpetMode()
	{
		// Needs a record. Ground items show at full alpha without the tile. Other items change
		// only if their tile allows flat mode or they are PRODUCETYPE: they fade to 0.3, the
		// collider is turned off, sprites are shown and the tile is hidden.
		if(contextData == null)
			return;
        CurrentObjectViewMode = ViewModeType.CARPET;
		if(ObjectKind == eRsFieldObjectKind.Ground)
		{
            SetAlpha(1.0f);
			SetFlatTileActive(false);
		}
		else
		{
			if(flatTile.ableFlatMode || contextData.ItemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE)
			{
				if (parentColl != null) parentColl.enabled = false;
                SetAlpha(0.3f);
				SetSpriteActive(true);
				SetFlatTileActive(false);
			}
		}
	}

	public void SetFlatTileActive(bool flag)
	{
		if(flatTile != null)
		{
			// The layer is set to the opposite of the flag: a shown tile goes to the
			// EditMode_EditArea layer and a hidden tile to the FlatTile layer.
			bool isFlatTile = !flag;
			SetFlatTileLayerKind(isFlatTile);
			flatTile.gameObject.SetActive(flag);
		}
	}

	public void SetFlatTileLayerKind(bool isFlatTile)
	{
		if(flatTile != null)
		{
			if(isFlatTile)
			    flatTile.SetLayerKind(RsFieldDepthChecker.eLayerKind.FlatTile);
			else
			    flatTile.SetLayerKind(RsFieldDepthChecker.eLayerKind.EditMode_EditArea);
		}
	}

	public void UpdateFlatTilePosition()
	{
        RsDebug.Log(eRsDebug.ByTed, "IsFlip : {0} / IsRealFlip : {1}", IsFlip, IsRealFlip);
        // Rebuilds the tile from AreaInfo, not from a parent's surface corners as initFlatTile
        // does.
        flatTile.SetFlatTile(AreaInfo);
    }

	private void UpdateArrowTransformPosition()
	{
		// Does nothing until initFlatTile has created the markers.
		Vector3[] points = GetPositionForArrow();
		for(int i = 0; i < 4; i++)
		{
            if (ArrowTr != null)
            {
                ArrowTr[i].transform.position = points[i];
            }
		}
	}

	public void initOutLine()
	{
		// Needs a record. The first call instantiates the outline, draws the floor grid from the
		// footprint and item row, names it with the item id and shows it; later calls show it
		// again unless this is the attached object.
		if(contextData == null)
			return;
		
		if(outLine == null)
		{
			GameObject outLineObj = (GameObject)Instantiate(RsUtil.ResourcesLoad("Etc/Outline", eBundleNameType.Etc));
			outLine = outLineObj.GetComponentInChildren<OutlineCtrl>();
			outLine.DrawFloorGrid(AreaInfo, contextData.ItemData);
			outLine.name = string.Format("Outline_{0}", contextData.Item_ID);
			outLine.SetActive(true);
		}
		else
		{
			if(ObjectManager.instance.attachObject != this)
			{
				SetOutLineActive(true);
			}
		}
	}

	public void SetOutLineActive(bool flag)
	{
		// Showing the outline also refits it to the current AreaInfo.
		if(outLine != null)
		{
			outLine.SetActive(flag);
			if(flag)
				outLine.SetOutline(AreaInfo);
		}
	}

    public void RemoveOutline() {
        if(outLine) {
            outLine.RemoveOutline();
        }
    }
	

    public void SetAniStateByFarmingStatus(CDFarm.eStatus farmStatus, bool isSelect, bool isWalk)
    {
        // A walk request wins over everything else; otherwise the farm status selects either the
        // idle or the select animation. Statuses not listed, HarvestByClientStart for example,
        // leave the animation as it is.
        if(isWalk)
        {
            SetAniState(eRsPlacementAnimState.Produce_Walk, false);
        }
        else if(!isSelect)
        {
            switch(farmStatus)
            {
                case CDFarm.eStatus.Ready:
                    SetAniState(eRsPlacementAnimState.Produce_Normal_Ready, false);
                    break;
                
                case CDFarm.eStatus.StartByClient:
                    SetAniState(eRsPlacementAnimState.Produce_Start, false);
                    break;
                
                case CDFarm.eStatus.Produce1:
                    //막 심어졌을 때 스타트 Idle 이 해제되면 서버에 심어졌다고 알려주고 이때 서버가 SubState 를 바꿔주는데 때문에 바로 돌진하는 현상이 있다
                    //SubState 설정시 강제로 Target 시간 이전으로 돌리는 옵션을 주면 아주 잠까못 볼 수 도 있지만 상당히 거슬린다
                    //그래서 SubState 설정 시간이 StartState 시간 이하일 경우 기존에 세팅되어 있는(startState에 설정된) 값을 덮어쓰기 않는다
                    //(NotifyFieldObjectStatus 에서 처리. 이펙트 등등은 상관은 없다)
                    if(LastPlacementAnimState != eRsPlacementAnimState.Produce_Start)
                    {
                        SetAniState(eRsPlacementAnimState.Produce_Normal_Doing1, false);
                        StartWandering();
                    }
                    else
                    {
                        LastPlacementAnimState = eRsPlacementAnimState.Produce_Normal_Doing1;
                    }
                    break;
                
                case CDFarm.eStatus.Produce2:
                    SetAniState(eRsPlacementAnimState.Produce_Normal_Doing2, false);
                    StartWandering();
                    break;

                case CDFarm.eStatus.Complete:
                    StopWandering();
                    SetAniState(eRsPlacementAnimState.Produce_Normal_Complete, false);
                    break;
            }
        }
        else
        {
		    switch(farmStatus)
		    {
                case CDFarm.eStatus.Ready:
                    SetAniState(eRsPlacementAnimState.Produce_Select_Ready, false);
                    break;

                case CDFarm.eStatus.StartByClient:
                    SetAniState(eRsPlacementAnimState.Produce_Start, false);
                    break;

                case CDFarm.eStatus.Produce1:
                    // Select animations stop wandering first so that the object stays still while
                    // it is selected.
                    StopWandering();
                    SetAniState(eRsPlacementAnimState.Produce_Select_Doing1, false);
				    break;
			
                case CDFarm.eStatus.Produce2:
                    StopWandering();
                    SetAniState(eRsPlacementAnimState.Produce_Select_Doing2, false);
				    break;

                case CDFarm.eStatus.Complete:
                    StopWandering();
                    SetAniState(eRsPlacementAnimState.Produce_Select_Complete, false);
				    break;
            }
        }
    }


	//특정 에니메이션을 재생, 캐릭 에니메이션 재생을 요청
	public void SetAniState(eRsPlacementAnimState state, bool force = false, RsSkelAnimControl.ePlayType playType = RsSkelAnimControl.ePlayType.AutoSetting)
	{
		// Object-side states are stored and played on the skeleton, with an empty name when there
		// is no AnimInfo. Character states are sent to the player's room character, and at a
		// friend's home also to the friend, along with this object's last sorting layer and order.
		if(state != eRsPlacementAnimState.Char_Farming_Start &&
           state != eRsPlacementAnimState.Char_Farming_Select &&
		   state != eRsPlacementAnimState.Char_Farming_Complete &&
		   state != eRsPlacementAnimState.Char_Eat_Food)
		{
			LastPlacementAnimState = state;

			if(SkelAnimControl != null)
			{
				string aniName = string.Empty;
				if(AnimInfo != null)
				{
					aniName = AnimInfo.GetAniName(state);
				}
				SkelAnimControl.SetAniState(aniName, playType, force);

				if(AnimInfo != null)
				{
					// The inventory and shop states set looping from AnimInfo and pause the
					// animation when it does not loop, leaving a still pose.
					if(state == eRsPlacementAnimState.UI_Inventory)
					{
						SkelAnimControl.SetLoop(AnimInfo.UI_InventoryIsLoop);
						SkelAnimControl.SetPause(!AnimInfo.UI_InventoryIsLoop);
					}
					else if(state == eRsPlacementAnimState.UI_Shop)
					{
						SkelAnimControl.SetLoop(AnimInfo.UI_ShopIsLoop);
						SkelAnimControl.SetPause(!AnimInfo.UI_ShopIsLoop);
					}
				}
			}
		}
		else
		{
			RsObjectHandler uniqueRoomCharHandler = RsObjectHandler.UniqueRoomCharHandler;
			if(uniqueRoomCharHandler != null)
			{
                //오브젝트 종류에 따라 에니메이션 요청 void FarmingAction
				//오브젝트 종류에 따라 에니메이션 요청 FoodAction
				//farming 에니메이션만 둘 다 표현 가능하게 수정

                //방문의 경우 [나] [상대] 동시에 에니메이션 재생 요청을 해준다
				RsObjectHandler friendHandler = null;
                if(ObjectManager.instance != null && ObjectManager.instance.isFriendHome)
                {
                    friendHandler = RsObjectHandler.UniqueRoomFriendHandler;
                }


                if(AnimInfo != null)
				{
					if(state == eRsPlacementAnimState.Char_Farming_Start)
					{
						uniqueRoomCharHandler.FarmingAction(this,  
															AnimInfo.Char_Farming_Start, 
                                                            AnimInfo.Char_Farming_StartPos,
                                                            MyLastSortingLayerName,
                                                            MyLastSortingOrder,
                                                            //원래는 false(큐 재생, 단 캐릭터가 타겟 상태가 아닐때, 캐릭터가 다른 이유로 인해 이동에니 중에는 강제 재생)
                                                            //자동으로 큐에서 빠지게 하니 큐 방식은 해제 강제 재생으로 바꿈
                                                            //가구 또는 캐릭 중 하나라도 강제이면 강제 ㄱㄱ
                                                            AnimInfo.Char_Farming_Start_ForceAni,
                                                            //는 값이 이미 다른 스킨으로 바뀌었는가
                                                            AnimInfo.Char_Farming_Start_AttachedSkin,
                                                            friendHandler
                                                            );

					}
					else if(state == eRsPlacementAnimState.Char_Farming_Select)
					{
						uniqueRoomCharHandler.FarmingAction(this, 
															AnimInfo.Char_Farming_Select, 
                                                            AnimInfo.Char_Farming_SelectPos,
                                                            MyLastSortingLayerName,
                                                            MyLastSortingOrder,
                                                            //원래는 false(큐 재생, 단 캐릭터가 타겟 상태가 아닐때, 캐릭터가 다른 이유로 인해 이동에니 중에는 강제 재생)
                                                            //자동으로 큐에서 빠지게 하니 큐 방식은 해제 강제 재생으로 바꿈
                                                            //가구 또는 캐릭 중 하나라도 강제이면 강제 ㄱㄱ
                                                            AnimInfo.Char_Farming_Select_ForceAni,
                                                            //는 값이 이미 다른 스킨으로 바뀌었는가
                                                            AnimInfo.Char_Farming_Select_AttachedSkin,
                                                            friendHandler
                                                            );
					}
					else if(state == eRsPlacementAnimState.Char_Farming_Complete)
					{
						uniqueRoomCharHandler.FarmingAction(this,  
															AnimInfo.Char_Farming_Complete, 
                                                            AnimInfo.Char_Farming_CompletePos,
                                                            MyLastSortingLayerName,
                                                            MyLastSortingOrder,
                                                            //원래는 false(큐 재생, 단 캐릭터가 타겟 상태가 아닐때, 캐릭터가 다른 이유로 인해 이동에니 중에는 강제 재생)
                                                            //자동으로 큐에서 빠지게 하니 큐 방식은 해제 강제 재생으로 바꿈
                                                            //가구 또는 캐릭 중 하나라도 강제이면 강제 ㄱㄱ
                                                            AnimInfo.Char_Farming_Complete_ForceAni,
                                                            //은 값이 이미 다른 스킨으로 바뀌었는가
                                                            AnimInfo.Char_Farming_Complete_AttachedSkin,
                                                            friendHandler
                                                            );
					}
					else if(state == eRsPlacementAnimState.Char_Eat_Food)
					{
						uniqueRoomCharHandler.FoodAction(this, AnimInfo.Char_EatFood, AnimInfo.Char_EatFood_ForceAni, AnimInfo.Char_EatFood_AttachedSkin, friendHandler);
					}
				}
				else
				{
					//먹이는 예외로 처리
					uniqueRoomCharHandler.FarmingAction(this, Ref_AnimationLists.stand01.ToString(), null, MyLastSortingLayerName, MyLastSortingOrder, true, null, friendHandler);
				}
			}
		}
	}
    public void SetAniState(Ref_AnimationLists aniState, RsSkelAnimControl.ePlayType playType = RsSkelAnimControl.ePlayType.AutoSetting, bool force = false)
    {
        // Plays a named animation directly; it is not recorded in LastPlacementAnimState.
        if(SkelAnimControl != null)
        {
            SkelAnimControl.SetAniState(aniState, playType, force);
        }
    }

	public float GetAniDuration(eRsPlacementAnimState state)
	{
		// Returns 0 without a skeleton controller; otherwise returns the duration of the mapped
		// name, which is empty when there is no AnimInfo.
		string aniName = string.Empty;
		if(AnimInfo != null)
		{
			aniName = AnimInfo.GetAniName(state);
		}
		if(SkelAnimControl != null)
		{
			return SkelAnimControl.GetDuration(aniName);
		}
		return 0;
	}

    public void OnAniStateChanged(Ref_AnimationLists prevState, Ref_AnimationLists nextState)
    {
        // Subscribed in Awake: a switch from the walk animation to the stand animation restarts
        // wandering.
        if(prevState == WalkAnimation && nextState == StandAnimation)
        {
            StartWandering();
        }
    }
    public void StartWandering()
    {
        //에디트 모드 초기화에서 실행되면 낭패라서 에러 방지 리턴
        if(ObjectManager.instance == null)
        {
            RsDebug.LogError(eRsDebug.Error, "RsPlacementObject.StartWandering  ObjectManager.instance == null");
            return;
        }
        if(ObjectManager.instance.isEditMode)
            return;
        if(contextData != null && contextData.FarmingKind == CDFieldObject.eFarmingKind.BaseFarming &&
            ObjectKind == eRsFieldObjectKind.Produce_Dynamic &&
            contextData.CurrentFarm != null &&
            (contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Produce1 || contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Produce2))
        {
            if(WanderInfo != null)
            {
                WanderInfo.StartWandering(true);
            }
        }
    }
    public void StopWandering()
    {
        // Unlike StartWandering, this checks neither edit mode nor the farm status.
        if(contextData != null && contextData.FarmingKind == CDFieldObject.eFarmingKind.BaseFarming &&
            ObjectKind == eRsFieldObjectKind.Produce_Dynamic &&
            contextData.CurrentFarm != null)
        {
            if(WanderInfo != null)
            {
                WanderInfo.StopWandering();
            }
        }
    }

	public void SetContextDataByEditor(int itemID)
	{
		// Creates a bare record if none is bound and sets its item id; no status callbacks are
		// installed here.
		if(contextData == null)
		{
			contextData = new CDFieldObject();
		}

		contextData.Item_ID = itemID;
        m_FieldObject_UniqueKey = contextData.FieldObject_UniqueKey;
        m_FieldObject_ClientKey = contextData.FieldObject_ClientKey;
	}
    public void SetContextData(CDFieldObject data)
    {
        // A replaced record loses its callbacks. Passing the same record again keeps and
        // re-installs its callbacks, which OnFarmStatusChanged relies on when it rebinds after
        // moving a collect farm.
        if(contextData != null && contextData != data)
        {
            if(contextData.CurrentFarm != null)
            {
                contextData.CurrentFarm.OnStatusChanged = null;
            }

            contextData.OnStatusChanged = null;
        }
        contextData = data;

        // A non-null record sets the lock zone, installs both callbacks, applies the farm
        // animation at once and caches the keys; a null record logs an error and zeroes the cached
        // keys.
        if(contextData != null)
        {
            CurrentLockZoneID = contextData.LockedZone_ID;

            contextData.OnStatusChanged = OnFieldObjectStatusChanged;

            if(contextData.CurrentFarm != null)
            {
                contextData.CurrentFarm.OnStatusChanged = OnFarmStatusChanged;

                SetAniStateByFarmingStatus(contextData.CurrentFarm.CurrentStatus, false, false);
            }
            m_FieldObject_UniqueKey = contextData.FieldObject_UniqueKey;
            m_FieldObject_ClientKey = contextData.FieldObject_ClientKey;
        }
        else
        {
            RsDebug.LogError(eRsDebug.ByTed, "contextData is null !!!!!!!!!!!!!");
            m_FieldObject_UniqueKey = 0;
            m_FieldObject_ClientKey = 0;
        }
    }
    /// <summary>
    /// Has no body; it is installed as the record's callback and compared by reference in
    /// ClearContextData.
    /// </summary>
    private void OnFieldObjectStatusChanged(CDFieldObject.eStatus prevStatus, CDFieldObject.eStatus currentStatus)
    {
    }
    private void OnFarmStatusChanged(CDFarm.eStatus prevStatus, CDFarm.eStatus currentStatus)
    {
        // Ignored for records whose farming kind is Undefined. In an unlocked zone, the step into
        // Complete closes this object's own progress window and adds a farming balloon; entering
        // HarvestByClientStart closes the balloon in any zone.
        if(contextData != null && contextData.FarmingKind != CDFieldObject.eFarmingKind.Undefined)
        {
            SetAniStateByFarmingStatus(currentStatus, false, false);
            if(CurrentLockZoneID <= 0)
            {
                if(prevStatus != CDFarm.eStatus.Complete && currentStatus == CDFarm.eStatus.Complete)
                {
                    if(RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Farming_Progress) && RsUIMode.WindowFarmingProgress.IsMyOwnerObject(this))
                    {
                        RsUIMode.WindowFarmingProgress.CloseFarmInfo();
                    }
                    if(RsUIPanelFieldBalloon.Get != null)
                    {
                        RsUIPanelFieldBalloon.Get.AddFarmingBalloon(this, true);
                        RsFieldDepthChecker.SettingBalloonDepth("RsPlacementObject.OnFarmStatusChanged");
                    }
                }
            }

            if(prevStatus != CDFarm.eStatus.HarvestByClientStart && currentStatus == CDFarm.eStatus.HarvestByClientStart)
            {
                if(RsUIPanelFieldBalloon.Get != null)
                {
                    RsUIPanelFieldBalloon.Get.CloseBalloon(UIBalloonInfo);
                }
            }

            // Collect farms are visible only in Complete or HarvestByClientStart. Becoming visible
            // during edit mode just marks a pending position; the sprites stay hidden until a
            // later change outside edit mode.
            if(contextData.FarmingKind == CDFieldObject.eFarmingKind.CollectFarming && contextData.CurrentFarm != null)
            {
                bool newActive = (currentStatus == CDFarm.eStatus.Complete || currentStatus == CDFarm.eStatus.HarvestByClientStart);
                if(newActive != IsSpriteActive)
                {
                    if(ObjectManager.instance.isEditMode && newActive)//복원
                    {
                        contextData.ClientStatus |= CDFieldObject.eStatus.CollectFarm_Need_PosSetting;
                    }
                    else
                    {
                        SetSpriteActive(newActive);
                        // Reappearing with the pending mark asks for one new gather tile; the
                        // record moves there, the mark is cleared, and the record is rebound and
                        // reloaded before depth is re-sorted. With no tile returned, the mark
                        // stays set.
                        if(newActive && (contextData.ClientStatus & CDFieldObject.eStatus.CollectFarm_Need_PosSetting) == CDFieldObject.eStatus.CollectFarm_Need_PosSetting
                            && contextData.CurrentFarm.FarmData != null)
                        {
                            List<TileCoord> newCoords = MyTileMgr.GetNewGatherFarmTileCoords(contextData.CurrentFarm.FarmData.GatherFarmType, 1);
                            if(0 < newCoords.Count)
                            {
                                contextData.baseTileCoord_X = newCoords[0].x;
                                contextData.baseTileCoord_Y = newCoords[0].y;
                                contextData.ClientStatus &= ~CDFieldObject.eStatus.CollectFarm_Need_PosSetting;
                                SetContextData(contextData);
                                LoadData();
                                RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "RsPlacementObjet.CollectFarmPosSetting", false);
                            }
                        }
                    }
                }
            }
        }
    }
    
    public void UpdateByFarmingInfo()
    {
        // Syncs collect-farm visibility on demand and reads CurrentFarm without a null check. A
        // farm in Complete becomes visible and gets a balloon only when the zone is unlocked and
        // no balloon exists yet; any other status hides it.
        if(contextData != null && contextData.FarmingKind == CDFieldObject.eFarmingKind.CollectFarming)
        {
            if(contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete)
            {
                SetSpriteActive(true);
                if(CurrentLockZoneID <= 0 && UIBalloonInfo == null && RsUIPanelFieldBalloon.Get != null)
                {
                    RsUIPanelFieldBalloon.Get.AddFarmingBalloon(this, true);
                    RsFieldDepthChecker.SettingBalloonDepth("RsPlacementObject.OnFarmStatusChanged");
                }
            }
            else
            {
                SetSpriteActive(false);
            }
        }
    }
    
    public List<TileCoord> GetFloorTileCoords()
    {
        return AreaInfo.GetTileCoords(false, false);
    }
    public override bool RayCast(eRsRayCastKind kind, Ray ray, ref RaycastHit hitInfo)
    {
        // No record means no hit. FarmingSelect hits only base farms in Ready, and FarmingHarvest
        // hits any farm in Complete; other ray kinds go straight to the base test.
        if(contextData != null)
        {
            if(kind == eRsRayCastKind.FarmingSelect)
            {
                if(contextData.FarmingKind != CDFieldObject.eFarmingKind.BaseFarming)
                    return false;
                if(contextData.CurrentFarm == null)
                    return false;
                if(contextData.CurrentFarm.CurrentStatus != CDFarm.eStatus.Ready)
                    return false;
            }
            else if(kind == eRsRayCastKind.FarmingHarvest)
            {
                if(contextData.FarmingKind == CDFieldObject.eFarmingKind.Undefined)
                    return false;
                if(contextData.CurrentFarm == null)
                    return false;
                if(contextData.CurrentFarm.CurrentStatus != CDFarm.eStatus.Complete)
                    return false;
            }
            return base.RayCast(kind, ray, ref hitInfo);
        }
        return false;
    }

	public float GetHeight()
	{
		// Height of the draw object's renderer bounds in world units.
		return MyDrawObject.GetComponent<Renderer>().bounds.size.y;
	}
	public bool IsSameResourceName(CDFieldObject cdFieldObject)
	{
        // True when the loaded prefab name and bundle type both match the record's.
        if(LoadedBundleNameType == cdFieldObject.PrefabBundleNameType && LoadedPrefabName == cdFieldObject.PrefabName)
        {
            return true;
        }
		return false;
	}

    public bool IsSameResourceNameWithPos(CDFieldObject cdFieldObject)
	{
		// Additionally needs this object's own record to have the same base tile; without a record
		// of its own the result is false.
		if(contextData != null)
		{
            if(contextData.baseTileCoord_X != cdFieldObject.baseTileCoord_X)
                return false;
            if(contextData.baseTileCoord_Y != cdFieldObject.baseTileCoord_Y)
                return false;

	        if(LoadedBundleNameType == cdFieldObject.PrefabBundleNameType && LoadedPrefabName == cdFieldObject.PrefabName)
	        {
	            return true;
	        }
	    }
		return false;
	}

	public Vector3 GetColliderCenter()
	{
		// Returns Vector3.zero when no collider was found in Awake.
		if(col == null)
			return Vector3.zero;
		return col.bounds.center;
	}

	public Vector3[] GetPositionForArrow()
	{
        // Midpoints of consecutive flat-tile corners: corners (0,0), (2,0), (2,2), (0,2) give
        // (1,0), (2,1), (1,2), (0,1).
        Vector3[] p = GetPositionForFlatTile();

        Vector3[] temp = new Vector3[4];

        temp[0] = (p[0] + p[1]) * 0.5f;
        temp[1] = (p[1] + p[2]) * 0.5f;
        temp[2] = (p[2] + p[3]) * 0.5f;
        temp[3] = (p[3] + p[0]) * 0.5f;

        return temp;
	}

    public GameObject[] GetTransformForArrow()
    {
        return ArrowTr;
    }

	public Vector3[] GetPositionForFlatTile()
	{
		// Reads the corner tiles' RectPosUnUseZ points. A corner stays Vector3.zero when its tile
		// is missing or when placeLocate is neither ground nor wall.
		Vector3[] temp = new Vector3[4];
        TileCoord[] posCoord = new TileCoord[4];

        posCoord[0] = AreaInfo.StartCoord;
        posCoord[1] = AreaInfo.Mid0;
        posCoord[2] = AreaInfo.EndCoord;
        posCoord[3] = AreaInfo.Mid1;

		if( placeLocate == Type_ItemPlaceLocateType.GROUNDTYPE )
		{
            RsFieldTileInfo tileInfo1 = RsFieldTileMgr.Get.GetTileInfo(posCoord[0]);
            RsFieldTileInfo tileInfo2 = RsFieldTileMgr.Get.GetTileInfo(posCoord[1]);
            RsFieldTileInfo tileInfo3 = RsFieldTileMgr.Get.GetTileInfo(posCoord[2]);
            RsFieldTileInfo tileInfo4 = RsFieldTileMgr.Get.GetTileInfo(posCoord[3]);

			// For ground items, flipping swaps which slots the Mid0 and Mid1 corners fill (1 and
			// 3); wall items take rect points 0 and 2 only, with the same slot swap.
			if(IsFlip)
			{
                if(tileInfo1 != null)
                    temp[0] = tileInfo1.RectPosUnUseZ[0];
                if(tileInfo2 != null)
                    temp[3] = tileInfo2.RectPosUnUseZ[1];
                if(tileInfo3 != null)
                    temp[2] = tileInfo3.RectPosUnUseZ[2];
                if(tileInfo4 != null)
                    temp[1] = tileInfo4.RectPosUnUseZ[3];
			} else
			{
				if(tileInfo1 != null)
                    temp[0] = tileInfo1.RectPosUnUseZ[0];
                if(tileInfo2 != null)
                    temp[1] = tileInfo2.RectPosUnUseZ[1];
                if(tileInfo3 != null)
                    temp[2] = tileInfo3.RectPosUnUseZ[2];
                if(tileInfo4 != null)
                    temp[3] = tileInfo4.RectPosUnUseZ[3];

			}
		}
		else if( placeLocate == Type_ItemPlaceLocateType.WALLTYPE )
		{
            RsFieldTileInfo tileInfo1 = RsFieldTileMgr.Get.GetTileInfo(posCoord[0]);
            RsFieldTileInfo tileInfo2 = RsFieldTileMgr.Get.GetTileInfo(posCoord[1]);
            RsFieldTileInfo tileInfo3 = RsFieldTileMgr.Get.GetTileInfo(posCoord[2]);
            RsFieldTileInfo tileInfo4 = RsFieldTileMgr.Get.GetTileInfo(posCoord[3]);
			if(IsFlip)
			{
                if(tileInfo1 != null)
                    temp[0] = tileInfo1.RectPosUnUseZ[0];
                if(tileInfo2 != null)
                    temp[3] = tileInfo2.RectPosUnUseZ[2];
                if(tileInfo3 != null)
                    temp[2] = tileInfo3.RectPosUnUseZ[2];
                if(tileInfo4 != null)
                    temp[1] = tileInfo4.RectPosUnUseZ[0];
            } else
			{
                if(tileInfo1 != null)
                    temp[0] = tileInfo1.RectPosUnUseZ[0];
                if(tileInfo2 != null)
                    temp[1] = tileInfo2.RectPosUnUseZ[2];
                if(tileInfo3 != null)
                    temp[2] = tileInfo3.RectPosUnUseZ[2];
                if(tileInfo4 != null)
                    temp[3] = tileInfo4.RectPosUnUseZ[0];
            }
		}
		return temp;
	}

    public bool CheckUpgradeStatus() {
        // True only with a record, an item row marked Upgradeable, and an upgrade state of
        // UpgradeProgress.
        if (contextData == null) {
            return false;
        }

        if (dbcItemData != null) {
            bool isUpgradeable = dbcItemData.Upgradeable;
            eFieldObjectState state = contextData.UpgradeState;

            if (!isUpgradeable) {
                return false;
            }
            else if(state == eFieldObjectState.UpgradeProgress) {
                return true;
            }
            return false;
        }
        else {
            return false;
        }
    }

    public void PlayFarmingCompleteIdleAnimation()
    {
        // Forces idle01 only on farms, of either kind, that have reached Complete.
        if(contextData != null && contextData.FarmingKind != CDFieldObject.eFarmingKind.Undefined && contextData.CurrentFarm != null && contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete)
        {
            SetAniState(Ref_AnimationLists.idle01, RsSkelAnimControl.ePlayType.AutoSetting, true);
        }
    }
    public void PlayFarmingCompleteAnimation(Ref_AnimationLists ani)
    {
        // Same Complete-farm check as above, but plays the caller's animation, forced.
        if(contextData != null && contextData.FarmingKind != CDFieldObject.eFarmingKind.Undefined && contextData.CurrentFarm != null && contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete)
        {
            SetAniState(ani, RsSkelAnimControl.ePlayType.AutoSetting, true);
        }
    }
}
