/*
 * Represents a character on the tile field by extending the depth-trigger base and passing Unity
 * lifecycle and spawn/despawn events on to SkelAnimControl. Every frame, Update recomputes
 * CurrentRoomLayerKind through GetRoomLayerKind, which reads the CurrentTileStatus that
 * CalculateAreaInfo fills from the tile manager. While on a stair tile, it also registers the
 * character with the stair found there. SetSpriteDepth hands out consecutive sorting orders to
 * child renderers and then to the animation control. The stair and the farming target are two-way
 * links that OnDespawned releases so the instance keeps no references afterwards.
 */
using System;
using System.Collections.Generic;
using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using UnityEngine;
using static Spine.Attachment;

/// <summary>
/// 캐릭터용 오브젝트
/// </summary>
[ExecuteInEditMode]
public class RsObjectChar : RsFieldDepthTrigger
{
    /// <summary>
    /// ai 생성 방식
    /// </summary>
    public enum eCreateType
    {
        Instantiate,
        UsePool,
    }

    /// <summary>
    /// Signature of the click callback stored in OnClickNPC and invoked by OnDownObject.
    /// </summary>
    public delegate void _OnClickNPC();


    /// <summary>
    /// 캐릭터 종류
    /// </summary>
    public eRsCharKind Char_Kind { get; protected set; }
    /// <summary>
    /// 기본 변경 캐릭터 아이디
    /// </summary>
    public int Char_ID { get; protected set; }
    /// <summary>
    /// 현 타일상태
    /// </summary>
    protected eRsTileStatus CurrentTileStatus = eRsTileStatus.None;

    /// <summary>
    /// ai 생성 방식
    /// </summary>
    public eCreateType CreateType { get; set; }

    /// <summary>
    /// 밟고 있는 계단
    /// </summary>
    private RsFieldStair StepOnStair;

    /// <summary>
    /// 영역 정보
    /// </summary>
    [NonSerialized]
    public RsFieldAreaInfo AreaInfo = new RsFieldAreaInfo();

    /// <summary>
    /// 움직임속도
    /// </summary>
    public float MoveSpeed = 5.0f;


    /// <summary>
    /// 시작할 애니메이션 상태
    /// </summary>
    [RsEnumStringAttribute(typeof(Ref_AnimationLists), true)]
    public string StartAniState = Ref_AnimationLists.stand01.ToString();
    /// <summary>
    /// 시작애니메이션의 시작 스킨 이름
    /// </summary>
    public string StartAttachedSkin = string.Empty;
    /// <summary>
    /// 시작할 방향이 좌측인가
    /// </summary>
    public bool StartDirIsLeft = true;
    /// <summary>
    /// 시작할 방향이 전방인가
    /// </summary>
    public bool StartDirIsFront = true;

    /// <summary>
    /// 필드(퀘스트센서)에서의 색상
    /// </summary>
    private Color FieldVisibleColor = new Color(1, 1, 1, 1);
    /// <summary>
    /// 인게임에서의 색상
    /// </summary>
    private Color InGameVisibleColor = new Color(1, 1, 1, 1);

    /// <summary>
    /// 밭일구는 작업중인 PlacementObject
    /// </summary>
    private RsPlacementObject mFarmingTargetPlacementObject = null;
    /// <summary>
    /// 밭일구는 작업중인 PlacementObject
    /// </summary>
    public RsPlacementObject FarmingTargetPlacementObject
    {
        // The getter returns the stored target; all changes go through the setter so both sides of
        // the link stay matched.
        get { return this.mFarmingTargetPlacementObject; }
        set
        {
            // Assigning the current value does nothing, so AddFarmingActionChar is never called
            // twice for the same object.
            if (this.mFarmingTargetPlacementObject != value)
            {
                RsPlacementObject oldObj = this.mFarmingTargetPlacementObject;
                // The field is cleared before RemoveFarmingActionChar runs, so during that call
                // this character no longer reports the old object as its target.
                if (oldObj != null)
                {
                    this.mFarmingTargetPlacementObject = null;
                    oldObj.RemoveFarmingActionChar(this);
                }
                this.mFarmingTargetPlacementObject = value;
                if (value != null)
                    value.AddFarmingActionChar(this);
            }
        }
    }

    /// <summary>
    /// 초기 레이어 종류
    /// </summary>
    protected RsFieldDepthChecker.eLayerKind LastLayerKind = RsFieldDepthChecker.eLayerKind.Furniture_Floor;

    /// <summary>
    /// 시작depth
    /// </summary>
    public int MyStartSortingOrder = 0;
    /// <summary>
    /// 마지막 depth
    /// </summary>
    public int MyLastSortingOrder = 0;
    /// <summary>
    /// 마지막 sortinglayerName
    /// </summary>
    public string MyLastSortingLayerName = null;

    /// <summary>
    /// Movement speed reported to the base class is the inspector MoveSpeed with no modifiers.
    /// </summary>
    public override float CurrentSpeed
    {
        get { return this.MoveSpeed; }
    }

    /// <summary>
    /// 캐릭터 셋팅 초기화 이벤트
    /// </summary>
    public override void OnInitSkelAnimControl()
    {
        // Applies the inspector start facing to the animation control when it initialises.
        if (null != this.SkelAnimControl)
        {
            this.SkelAnimControl.IsDirLeft = this.StartDirIsLeft;
            this.SkelAnimControl.IsDirFront = this.StartDirIsFront;
        }
    }

    /// <summary>
    /// 알림 핸들러
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        this.SkelAnimControl.OnAwake();
    }

    /// <summary>
    /// 알림 핸들러
    /// </summary>
    protected override void OnEnable()
    {
        base.OnEnable();
        if (null != this.SkelAnimControl)
            this.SkelAnimControl.OnEnable();

        // Only field-spawned characters ask the depth checker to re-sort the field when enabled.
        if (this.SpawnType == eRsSpawnType.Field)
            RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, "RsObjectChar.Enabled", false);
    }

    /// <summary>
    /// 알림 핸들러
    /// </summary>
    public void OnSpawned()
    {
        // Layer kinds are recalculated before the animation control handles the spawn.
        RsFieldDepthChecker.SettingDepth(RsFieldDepthChecker.eSettingDepthOption.CalculateLayerKind);
        if (null != this.SkelAnimControl)
            this.SkelAnimControl.OnSpawned();
    }

    /// <summary>
    /// 알림 핸들러
    /// </summary>
    public void OnDespawned()
    {
        // Teardown stops coroutines and releases the stair, stay triggers, owner handler and
        // farming target, so a despawned instance holds no links into the field.
        this.StopAllCoroutines();
        if (this.StepOnStair != null)
        {
            this.StepOnStair.UnRegisterObjectChar(this);
            this.StepOnStair = null;
        }
        this.ClearStayTriggerByDespawn();
        if (null != this.SkelAnimControl)
            this.SkelAnimControl.OnDespawned();
        // 핸들러 클리어
        this.OwnerHandler = null;

        // 밭일구는 PlacementObject 참조를 제거해준다.
        this.FarmingTargetPlacementObject = null;
    }

    /// <summary>
    /// 알림 핸들러
    /// </summary>
    protected override void OnDestroy()
    {
        // Destruction releases the stair registration and the owner handler, as despawn does.
        base.OnDestroy();
        if (this.StepOnStair != null)
        {
            this.StepOnStair.UnRegisterObjectChar(this);
            this.StepOnStair = null;
        }
        if (null != this.SkelAnimControl)
        {
            this.SkelAnimControl.OnDestroy();
        }
        // 핸들러 클리어
        this.OwnerHandler = null;
    }

    /// <summary>
    /// 오브젝트 초기화
    /// </summary>
    public void InitObject(ICharLook look)
    {
        // Kind and ID are stored before the look reaches the animation control; RayCast later
        // relies on Char_Kind.
        this.Char_Kind = look.GetCharKind();
        this.Char_ID = look.GetCharID();
        if (null != this.SkelAnimControl)
            this.SkelAnimControl.SetLook(look);
    }
    /// <summary>
    /// 오브젝트 색 초기화
    /// </summary>
    public void InitObjectColor(ICharLook look)
    {
        // Applies only the look's colours, leaving kind, ID and skins untouched.
        if (null != this.SkelAnimControl)
            this.SkelAnimControl.SetLookColor(look);
    }

    /// <summary>
    /// 알림 핸들러
    /// </summary>
    public void Start()
    {
        // The attached skin is assigned to the start state before that state is played.
        this.SkelAnimControl.SetAttachedSkinAtAniState(this.StartAniState, this.StartAttachedSkin);
        this.SkelAnimControl.SetAniState(this.StartAniState, RsSkelAnimControl.ePlayType.AutoSetting, false);
    }
    /// <summary>
    /// 알림 핸들러
    /// </summary>
    public void Update()
    {
        // Runs every frame, so stair registration can change here as the character moves.
        this.CurrentRoomLayerKind = this.GetRoomLayerKind();
        if (null != this.SkelAnimControl)
        {
            // Outside play mode, the inspector facing flags are pushed to the control each frame
            // so edits show at once; the comparisons avoid redundant sets.
            if (!Application.isPlaying)
            {
                if (this.SkelAnimControl.IsDirLeft != this.StartDirIsLeft)
                    this.SkelAnimControl.IsDirLeft = this.StartDirIsLeft;
                if (this.SkelAnimControl.IsDirFront != this.StartDirIsFront)
                    this.SkelAnimControl.IsDirFront = this.StartDirIsFront;
            }
            this.SkelAnimControl.UpdateEffectTransform();
        }
    }

    /// <summary>
    /// Scene별 정보 초기화
    /// </summary>
    public void InitByLoadingScene(eRsSceneType sceneType)
    {
        // Replaces the inspector start values with walk01 and no attached skin, then plays walk01
        // immediately.
        this.StartAniState = RsEnum.Ref_AnimationLists_GetName(Ref_AnimationLists.walk01);
        this.StartAttachedSkin = string.Empty;
        this.SkelAnimControl.SetAttachedSkinAtAniState(Ref_AnimationLists.walk01, (string)null);
        this.SkelAnimControl.SetAniState(Ref_AnimationLists.walk01, RsSkelAnimControl.ePlayType.AutoSetting, true);
    }

    #region RsFieldDepthTrigger override methods

    /// <summary>
    /// 사용가능한 설치물인가?
    /// </summary>
    public override bool IsUseDepthChecker()
    {
        // Only field-spawned characters take part in depth checking.
        if (this.SpawnType == eRsSpawnType.Field)
            return true;
        return false;
    }
    /// <summary>
    /// 시작 코디를 얻자
    /// </summary>
    public override TileCoord GetFirstTileCoordinate()
    {
        // The first coordinate is the character's own tile; the others come from AreaInfo, which
        // CalculateAreaInfo initialises with MyCoord as both start and end.
        return this.MyCoord;
    }
    /// <summary>
    /// 왼쪽 코디를 얻자
    /// </summary>
    public override TileCoord GetLeftTileCoordinate()
    {
        return this.AreaInfo.Mid0;
    }
    /// <summary>
    /// 오른쪽 코디를 얻자
    /// </summary>
    public override TileCoord GetRightTileCoordinate()
    {
        return this.AreaInfo.Mid1;
    }
    /// <summary>
    /// 마지막 코디를 얻자
    /// </summary>
    public override TileCoord GetLastTileCoordinate()
    {
        return this.AreaInfo.EndCoord;
    }

    /// <summary>
    /// 방에 표시되는 배경의 레이어종류 얻기(현재 상태)
    /// </summary>
    public override RsFieldDepthChecker.eLayerKind GetRoomLayerKind()
    {
        // 계단이면
        if ((this.CurrentTileStatus & eRsTileStatus.Stair) == eRsTileStatus.Stair)
        {
            // The stair search runs only while no stair is held and a tile manager exists. It
            // scans stair areas whose expanded edge contains MyCoord and registers with the
            // RsFieldStair found above each one.
            if (this.StepOnStair == null && this.MyTileMgr != null)
            {
                // 계단 object 검색
                List<RsFieldArea> list = this.MyTileMgr.GetAreaList(false, eRsFieldAreaKind.Stair);
                foreach (RsFieldArea item in list)
                {
                    if (item.Info.CheckInExpandEdge(this.MyCoord))
                    {
                        RsFieldStair stair = RsUtil.FindInParents<RsFieldStair>(item.gameObject);
                        if (stair != null)
                        {
                            this.StepOnStair = stair;
                            this.StepOnStair.RegisterObjectChar(this);
                        }
                    }
                }
            }
            // NoSetting is remembered while on a stair, so a wall tile stepped onto next still
            // reports NoSetting.
            this.LastLayerKind = RsFieldDepthChecker.eLayerKind.NoSetting;
            return RsFieldDepthChecker.eLayerKind.NoSetting;
        }
        // Left or right room wall tiles keep the previous kind; for example, walking from floor
        // onto a wall tile keeps Furniture_Floor, and any stair registration stays in place.
        if ((this.CurrentTileStatus & (eRsTileStatus.RoomWallLeft | eRsTileStatus.RoomWallRight)) != 0)
        {
            return this.LastLayerKind;
        }
        // Reached only when off both stair and wall tiles, so this is where the character leaves
        // its stair.
        if (this.StepOnStair != null)
        {
            // 계단 object 등록 해제시키자
            this.StepOnStair.UnRegisterObjectChar(this);
            this.StepOnStair = null;
        }
        // Standing or moving characters sit on the furniture-floor layer; any other status yields
        // NoSetting.
        if (this.CurrentStatus == eStatus.Stand || this.CurrentStatus == eStatus.Move)
        {
            this.LastLayerKind = RsFieldDepthChecker.eLayerKind.Furniture_Floor;
            return RsFieldDepthChecker.eLayerKind.Furniture_Floor;
        }
        // 중간타일은 처리하지 않는다.
        this.LastLayerKind = RsFieldDepthChecker.eLayerKind.NoSetting;
        return RsFieldDepthChecker.eLayerKind.NoSetting;
    }

    /// <summary>
    /// 스프라이트 depth설정하기
    /// </summary>
    public override void SetSpriteDepth(string sortinglayerName, ref int depth)
    {
        // The incoming depth is saved before the base call advances it, so MyStartSortingOrder and
        // MyLastSortingOrder bracket the range the base used.
        this.MyStartSortingOrder = depth;
        base.SetSpriteDepth(sortinglayerName, ref depth); // StartSortingOrder 에 대입
        this.MyLastSortingLayerName = sortinglayerName;
        this.MyLastSortingOrder = depth;

        // The owner handler receives the depth as it stands after the base call, before the
        // renderers below consume more values.
        if (this.OwnerHandler != null)
        {
            this.OwnerHandler.SettingSortingOrderOnlyValue(sortinglayerName, depth);
        }

        // Every Renderer on every child SkeletonRenderer, including inactive ones, takes the next
        // order in turn. For example, depth 10 with two renderers gives them 10 and 11 and passes
        // 12 on to SkelAnimControl.
        SkeletonRenderer[] componentsInChildren = base.GetComponentsInChildren<SkeletonRenderer>(true);
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            Renderer[] components = componentsInChildren[i].GetComponents<Renderer>();
            for (int j = 0; j < components.Length; j++)
            {
                components[j].sortingLayerName = sortinglayerName;
                components[j].sortingOrder = depth++;
            }
        }
        this.SkelAnimControl.SetSpriteDepth(sortinglayerName, ref depth);
    }


    /// <summary>
    /// 보이는 컬러 얻기
    /// </summary>
    public override Color GetSpriteVisibleColor(eVisibleColor kind)
    {
        switch (kind)
        {
            case eVisibleColor.Field:
                return this.FieldVisibleColor;
            case eVisibleColor.InGame:
                return this.InGameVisibleColor;
        }
        return Color.white;
    }
    /// <summary>
    /// 보이는 컬러 지정
    /// </summary>
    public override void SetSpriteVisibleColor(eVisibleColor kind, Color newVisibleColor)
    {
        switch (kind)
        {
            case eVisibleColor.Field:
                this.FieldVisibleColor = newVisibleColor;
                break;
            case eVisibleColor.InGame:
                this.InGameVisibleColor = newVisibleColor;
                break;
        }
        // The tint is the component-wise product of both colours. For example, Field (1,1,1,1)
        // times InGame (0.5,0.5,0.5,1) gives (0.5,0.5,0.5,1); an unlisted kind changes nothing but
        // still reapplies the tint.
        Color visibleColor = this.FieldVisibleColor * this.InGameVisibleColor;
        this.SkelAnimControl.SetTintColor(visibleColor);
    }

    /// <summary>
    /// 내위치를 기준으로하여 삼각형 존 정보 초기화
    /// </summary>
    public override void CalculateAreaInfo()
    {
        base.CalculateAreaInfo();
        // Resetting to None first means a missing tile manager or tile leaves no stair or wall
        // flags, so GetRoomLayerKind falls through to the status check.
        this.CurrentTileStatus = eRsTileStatus.None;
        if (RsFieldTileMgr.Get != null)
        {
            RsFieldTileInfo tileInfo = RsFieldTileMgr.Get.GetTileInfo(this.MyCoord);
            if (tileInfo != null)
                this.CurrentTileStatus = tileInfo.Status | tileInfo.StatusByArea;
        }
        this.AreaInfo.Init(eRsFieldAreaKind.Floor, this.MyCoord, this.MyCoord);
    }

    /// <summary>
    /// 내위치를 기준으로하여 삼각형 존 정보 얻기
    /// </summary>
    public override RsFieldAreaInfo GetMyAreaInfo()
    {
        return this.AreaInfo;
    }

    /// <summary>
    /// 레이버 히트
    /// </summary>
    public override bool RayCast(eRsRayCastKind kind, Ray ray, ref RaycastHit hitInfo)
    {
        // Player characters are never hit by ray casts; other kinds use the base test.
        if (this.Char_Kind == eRsCharKind.Player)
        {
            return false;
        }
        return base.RayCast(kind, ray, ref hitInfo);
    }

    /// <summary>
    /// 누를때 호출한다.
    /// </summary>
    public override bool OnDownObject()
    {
        // A press always counts as handled, whether or not a click handler is set.
        if (this.OnClickNPC != null)
        {
            this.OnClickNPC();
        }
        return true;
    }

    #endregion
    /// <summary>
    /// Public click callback, left null unless assigned elsewhere.
    /// </summary>
    public _OnClickNPC OnClickNPC;
}
