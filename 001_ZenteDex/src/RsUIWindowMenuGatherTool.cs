/*
 * Shows a floating gather-tool icon over a farm object whose crop is complete and lets the player
 * drag it across matching objects to harvest them. A field press event opens the tool through
 * ShowFarmGatherTool. That method either harvests at once when the farm's gather UI type is NONE,
 * or sets the tool icon, records the gather UI group and pins the tool group to the object's
 * balloon position. Dragging starts in OnMenuIconDragStart, and each drag move harvests hit
 * objects of the same gather UI group. During a drag, OnUpdateUI closes the window once a started
 * harvest has waited longer than PacketSendWaitSeconds. Hiding stops any drag, turns camera drag
 * mode off and ends the harvest.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUIWindowMenuGatherTool : RsUIWindow
{
    /// <summary> 동작 대상 컨셉실내 오브젝트 출력 위치에 대한 수확도구 패널 위치(이동 속도) </summary>
    public float MenuDisplayTargetingSpeed = 5.0f;

    /// <summary> 수확(헤리스트) 중복 진행 방지 대기시간 (이 시간동안은 수확 완료 패킷 응답이 되지 않으면 진행하지 못함) </summary>
    public float PacketSendWaitSeconds = 1.0f;

    /// <summary> 실내 컨셉 오브젝트 위치에 지속적으로 붙는 수확도구 UI 그룹 </summary>
    public UIWidget ToolTweenGroup;
    /// <summary> 결과물을 확인해 타입 별로 변환 되야하는 도구용 스프라이트 </summary>
    public UISprite ToolIcon;
    /// <summary> 수확도구 UI 동작 제한 영역 </summary>
    public UIRect MenuDisplayRange;

    //---------------------------------------------------------------------
    protected Ref_GatherUIType CurrentGatherUIType = Ref_GatherUIType.Max;   // 현재 밭의 수확 UI 타입

    protected int CurrentGatherUIGroup = 0; // 현재 밭의 수확 UI 그룹(1[일반], 2, 3, 4, 5[사료], 6[낚시], 7[사육병], 8[정수기])

    protected bool IconDraggingMode = false;    // 드래깅 모드인지 여부

    protected Vector3 TargetObjectWorldPos = new Vector3(); // 보여질 대상 컨셉실내 오브젝트 FieldSystem 위치

    protected float HarvestElapsedSeconds = 0.0f;   // 드래깅 진행 후 흐른 시간(!지속 적인 패킷 전송 방지용)
    
    /// <summary>
    /// A WeakReference does not keep the drag item reachable, so the DragDropItem getter returns
    /// null once its target is gone.
    /// </summary>
    protected System.WeakReference mWeakDragDropItem;

    /// <summary>
    /// The setter replaces the weak reference only when its target differs from value, and null
    /// clears it. Assigning the same item again keeps the existing reference.
    /// </summary>
    public RsUIFarmGatherDragDropItem DragDropItem
    {
        get
        {
            if(mWeakDragDropItem != null && mWeakDragDropItem.Target != null)
            {
                return mWeakDragDropItem.Target as RsUIFarmGatherDragDropItem;
            }

            return null;
        }

        set
        {
            if(value != null)
            {
                if(mWeakDragDropItem == null || mWeakDragDropItem.Target != value)
                {
                    mWeakDragDropItem = new System.WeakReference(value);
                }
                else
                {
                    RsUIFarmGatherDragDropItem dragDropItem = mWeakDragDropItem.Target as RsUIFarmGatherDragDropItem;

                    if(dragDropItem != value)
                    {
                        mWeakDragDropItem = new System.WeakReference(value);
                    }
                }
            }
            else
            {
                mWeakDragDropItem = null;
            }
        }
    }

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
    }
    
    /// <summary>
    /// The handlers are tied to enable state, so input events reach this window only while its
    /// GameObject is active. OnDisable removes both handlers again.
    /// </summary>
    protected void OnEnable()
    {
        RsInputManager.OnInputEvent += OnInputEvent;
        
        UICamera.onPressEvent += OnUIPress;
    }

    protected void OnDisable()
    {
        RsInputManager.OnInputEvent -= OnInputEvent;
        
        UICamera.onPressEvent -= OnUIPress;
    }

	#region Event
	/// <summary>
	/// A swipe cancel always closes the window. A field depth press keeps it open only when the
	/// pressed object is a produce-type place item whose farm has data and a Complete status; the
	/// tool is then re-shown for that object. Any other press closes it.
	/// </summary>
	public void OnInputEvent(eRsInputEvent inputEvent, object obj)
    {
        switch (inputEvent)
        {
            case eRsInputEvent.OnClick_ObjectSwipeCancle:
                {
                    CloseWindow();
                }
                break;

            case eRsInputEvent.OnDown_FieldDepthChecker:
                {
                    bool isCloseWindow = true;
                    
                    {
                        RsPlacementObject po = obj as RsPlacementObject;

                        if(po != null && po.contextData != null)
                        {
                            DBC_ItemData itemData = po.contextData.ItemData;
                            if(itemData.ItemType == Ref_ItemType.PLACEITEM
                                && itemData.PlaceType == Type_ItemPlaceType.PRODUCETYPE
                                && po.contextData.CurrentFarm.FarmData != null
                                && po.contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete
                                )
                            {
                                ShowFarmGatherTool(po);
                                
                                isCloseWindow = false;
                            }
                        }
                    }

                    if(isCloseWindow == true)
                    {
                        CloseWindow();
                    }
                }
                break;
        }
    }

    public void OnUIPress(GameObject go, bool state)
    {

    }
	#endregion  Event
    
    /// <summary>
    /// Acts only when the farm has a positive Farm_ID, a Complete status and existing farm data.
    /// For gather UI type NONE it runs one start, harvest and end cycle, but only when no harvest
    /// is in progress. It then leaves the type at Max without showing the window.
    /// </summary>
    public void ShowFarmGatherTool(RsPlacementObject placementObject)
    {
        CDFieldObject fieldObject = placementObject.contextData;

        if (fieldObject.CurrentFarm != null
            && fieldObject.CurrentFarm.Farm_ID > 0
            && fieldObject.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete
            ) // 파밍 보상을 받아야하는 상태라면
        {
            DBC_FarmData farmData = fieldObject.CurrentFarm.FarmData;

            if (farmData != null)
            {
                if (farmData.GatherUIType == Ref_GatherUIType.NONE)
                {
                    // 즉시 수확을 한다.
                    if (RsRequest.FarmingHarvestState == RsRequest.eFarmingHarvestState.Stop)
                    {
                        RsRequest.Start_Farming_Harvest();

                        RsRequest.Do_Farming_Harvest_One(placementObject);

                        RsRequest.End_Farming_Harvest(0.0f);
                    }

                    CurrentGatherUIType = Ref_GatherUIType.Max;
                }
                else
                {
                    // The tool icon's sprite name comes from the DBC_GatherUIType row for this
                    // type, and a missing row leaves the name empty.
                    RsUtil.SetActive(ToolIcon, true);

                    string ToolIconSpriteName = string.Empty;

                    DBC_GatherUIType gatherUIType = DBC_GatherUIType.GetData((int)farmData.GatherUIType);
                    if (gatherUIType != null)
                        ToolIconSpriteName = gatherUIType.IconSpriteName;
                    
                    RsUtil.SetSpriteName(ToolIcon, ToolIconSpriteName);

                    CurrentGatherUIType = farmData.GatherUIType;
                    CurrentGatherUIGroup = farmData.GatherUIGroup;

                    // The window is shown first, then the tool group is placed at the object's
                    // balloon position converted to UI space. OnUpdateUI keeps following that
                    // position afterwards.
                    ShowWindow();

                    TargetObjectWorldPos = placementObject.BalloonPosition;

                    Vector3 worldMousePos = RsCamera.FieldPos_To_UIPos(TargetObjectWorldPos);
            
                    if(ToolTweenGroup != null)
                    {
                        ToolTweenGroup.transform.position = new Vector3(worldMousePos.x, worldMousePos.y, ToolTweenGroup.transform.position.z);

                        RsUtil.SetActiveWithTweenPlayer(ToolTweenGroup.gameObject, true, true);
                    
                        if(MenuDisplayRange != null)
                        {
                            Vector3[] MenuDisplayRangeCorners = null;
                            MenuDisplayRangeCorners = MenuDisplayRange.worldCorners;

                            // Corners are reduced to a min and max per axis, so the test does not
                            // depend on the order of the four worldCorners.
                            float MenuDisplayRange_min_x = Mathf.Min(MenuDisplayRangeCorners[0].x, MenuDisplayRangeCorners[1].x, MenuDisplayRangeCorners[2].x, MenuDisplayRangeCorners[3].x);
                            float MenuDisplayRange_max_x = Mathf.Max(MenuDisplayRangeCorners[0].x, MenuDisplayRangeCorners[1].x, MenuDisplayRangeCorners[2].x, MenuDisplayRangeCorners[3].x);
                            float MenuDisplayRange_min_y = Mathf.Min(MenuDisplayRangeCorners[0].y, MenuDisplayRangeCorners[1].y, MenuDisplayRangeCorners[2].y, MenuDisplayRangeCorners[3].y);
                            float MenuDisplayRange_max_y = Mathf.Max(MenuDisplayRangeCorners[0].y, MenuDisplayRangeCorners[1].y, MenuDisplayRangeCorners[2].y, MenuDisplayRangeCorners[3].y);


                            Vector3[] MapCorners = ToolTweenGroup.worldCorners;

                            float min_x = Mathf.Min(MapCorners[0].x, MapCorners[1].x, MapCorners[2].x, MapCorners[3].x);
                            float max_x = Mathf.Max(MapCorners[0].x, MapCorners[1].x, MapCorners[2].x, MapCorners[3].x);
                            float min_y = Mathf.Min(MapCorners[0].y, MapCorners[1].y, MapCorners[2].y, MapCorners[3].y);
                            float max_y = Mathf.Max(MapCorners[0].y, MapCorners[1].y, MapCorners[2].y, MapCorners[3].y);

                            float fOffsetX = 0.0f;
                            float fOffsetY = 0.0f;

                            // Left overflow is checked before right, so only one side sets the X
                            // offset. For example, a group spanning -1.2 to 0.3 against a range of
                            // -1.0 to 1.0 gives fOffsetX = 0.2. Y is handled the same way with
                            // bottom before top.
                            if (min_x < MenuDisplayRange_min_x)
                            {
                                fOffsetX = MenuDisplayRange_min_x - min_x;
                            }
                            else if (max_x > MenuDisplayRange_max_x)
                            {
                                fOffsetX = MenuDisplayRange_max_x - max_x;
                            }

                            if (min_y < MenuDisplayRange_min_y)
                            {
                                fOffsetY = MenuDisplayRange_min_y - min_y;
                            }
                            else if (max_y > MenuDisplayRange_max_y)
                            {
                                fOffsetY = MenuDisplayRange_max_y - max_y;
                            }
                        }
                        
                        // When the group has a tween player, its begin values for the Enable state
                        // are applied before the group is activated again.
                        if(RsUtil.IsHaveTweenPlayer(ToolTweenGroup.gameObject))
                        {
                            RsUtil.ApplyBeginValueTweenPlayer(ToolTweenGroup.gameObject, RsUITweenAnimPlayer.eTweenSelfState.Enable);
                        }

                        RsUtil.SetActiveWithTweenPlayer(ToolTweenGroup.gameObject, true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each show restarts the harvest wait timer from zero.
    /// </summary>
    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        HarvestElapsedSeconds = 0.0f;
    }

    /// <summary>
    /// With no drag in progress the tool group is turned off through its tween player. During a
    /// drag the drag item is stopped and released instead. Either way camera drag mode ends, the
    /// gather type returns to Max, and End_Farming_Harvest(0.0f) is called whether or not a harvest
    /// was started.
    /// </summary>
    protected override void OnHideBefore()
    {
        base.OnHideBefore();

        if(DragDropItem == null)
        {
            if (ToolTweenGroup != null)
            {
                RsUtil.SetActiveWithTweenPlayer(ToolTweenGroup.gameObject, false);
            }
        }
        else
        {
            DragDropItem.StopDragging();
            DragDropItem = null;
        }

        {
            if (CameraCtrl.instance != null)
            {
                CameraCtrl.instance.SetFarmGatherToolDragMode(false);
            }

            CurrentGatherUIType = Ref_GatherUIType.Max;
        }

        RsRequest.End_Farming_Harvest(0.0f);
    }
    
    /// <summary>
    /// Hides the tool group and icon for the duration of the drag, restarts the wait timer and
    /// switches the camera into gather drag mode.
    /// </summary>
    public void OnMenuIconDragStart(RsUIFarmGatherDragDropItem dragDropItem)
    {
        DragDropItem = dragDropItem;
        IconDraggingMode = true;

        HarvestElapsedSeconds = 0.0f;

        if(ToolTweenGroup != null)
        {
            RsUtil.SetActiveWithTweenPlayer(ToolTweenGroup.gameObject, false);
        }
        RsUtil.SetActive(ToolIcon, false);

        if(CameraCtrl.instance != null)
        {
            CameraCtrl.instance.SetFarmGatherToolDragMode(true);
        }
    }

    /// <summary>
    /// Clearing DragDropItem before CloseWindow makes OnHideBefore take its no-drag path instead of
    /// stopping the drag a second time.
    /// </summary>
    public void OnMenuIconDragEnd()
    {
        DragDropItem = null;
        CloseWindow();
    }
    
    /// <summary>
    /// Balloons under the pointer are checked first. Each FARMINGRESULT balloon whose object has a
    /// Complete farm of the current gather UI group is harvested. Only when no balloon is hit does
    /// it ray-cast into furniture and floor objects. Outside the tutorial each match restarts the
    /// wait timer and calls Start_Farming_Harvest before Do_Farming_Harvest_One for that object.
    /// </summary>
    public void OnMenuIconDragMove(Vector2 delta)
    {
        // Screen Pos
        List<RsUIFieldBalloon> allWidgetHits = UICamera.RaycastHitsHaveParent<RsUIFieldBalloon>(Input.mousePosition);

        if(allWidgetHits.Count > 0)
        {
            foreach(var hitInfo in allWidgetHits)
            {
                if(hitInfo.CurrentKind == Ref_BalloonIconType.FARMINGRESULT)
                {
                    RsPlacementObject placementObject = ObjectManager.instance.GetFurnitureByClientKey(hitInfo.CurrentUniqueKey);

                    if(placementObject != null && placementObject.contextData != null && placementObject.contextData.CurrentFarm != null
                        && placementObject.contextData.CurrentFarm.CurrentStatus == CDFarm.eStatus.Complete
                        )
                    {
                        DBC_FarmData farmData = placementObject.contextData.CurrentFarm.FarmData;
                        
                        // 수확 UI의 종류 기준이 아니라 같은 패턴의 커서 동작 UI 그룹 기준으로 작동하게 변경!
                        if (farmData != null && farmData.GatherUIGroup == CurrentGatherUIGroup)
                        {
                            // 튜토리얼 중이면 로컬 수확 처리
                            if (Constants.IsStartTutorial)
                            {
                                RsLocalFarming.Do_Farming_Harvest(placementObject);
                            }
                            else
                            {
                                HarvestElapsedSeconds = 0.0f;
                                RsRequest.Start_Farming_Harvest();
                                RsRequest.Do_Farming_Harvest_One(placementObject);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            RsFieldDepthChecker checker = RsFieldDepthChecker.ShotRayCastToDepthCheker(Input.mousePosition, eRsRayCastKind.FarmingHarvest, RsFieldDepthChecker.eLayerKind.Furniture_Floor);
            
            if(checker != null)
            {
                RsPlacementObject placementObject = checker as RsPlacementObject;

                if (placementObject != null && placementObject.contextData != null && placementObject.contextData.CurrentFarm != null)
                {
                    DBC_FarmData farmData = placementObject.contextData.CurrentFarm.FarmData;

                    // 수확 UI의 종류 기준이 아니라 같은 패턴의 커서 동작 UI 그룹 기준으로 작동하게 변경!
                    if (farmData != null && farmData.GatherUIGroup == CurrentGatherUIGroup)
                    {
                        // 튜토리얼 중이면 로컬 수확 처리
                        if (Constants.IsStartTutorial)
                        {
                            RsLocalFarming.Do_Farming_Harvest(placementObject);
                        }
                        else
                        {
                            HarvestElapsedSeconds = 0.0f;
                            RsRequest.Start_Farming_Harvest();
                            RsRequest.Do_Farming_Harvest_One(placementObject);
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Without a drag, the tool group is moved to the target object's UI position every frame.
    /// During a drag, real time accumulates only while a non-tutorial harvest is started and has at
    /// least one entity queued. Once it passes PacketSendWaitSeconds, one second by default, the
    /// drag is stopped and the window closed. Each newly matched object resets the timer in
    /// OnMenuIconDragMove, so continuous hits keep the drag alive.
    /// </summary>
    protected override void OnUpdateUI()
    {
        base.OnUpdateUI();

        RsUIFarmGatherDragDropItem dragDropItem = DragDropItem;

        if (dragDropItem == null)
        {
            Vector3 worldMousePos = RsCamera.FieldPos_To_UIPos(TargetObjectWorldPos);

            if (ToolTweenGroup != null)
            {
                ToolTweenGroup.transform.position = new Vector3(worldMousePos.x, worldMousePos.y, ToolTweenGroup.transform.position.z);
            }
        }
        else
        {
            if (RsRequest.FarmingHarvestState == RsRequest.eFarmingHarvestState.Start
                && Constants.IsStartTutorial == false
                && RsRequest.HarvestEntityList != null && RsRequest.HarvestEntityList.Count > 0
                )
            {
                HarvestElapsedSeconds += RealTime.deltaTime;

                if(HarvestElapsedSeconds > PacketSendWaitSeconds)
                {
                    dragDropItem.StopDragging();
                    CloseWindow();
                }
            }
        }
    }
}
