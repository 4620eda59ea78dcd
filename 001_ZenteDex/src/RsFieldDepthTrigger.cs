/*
 * Places a field object on a tile grid and walks it along a path of node IDs, keeping its tile
 * coordinate and sorting depth current as it moves. Position reads and writes go to the owner
 * handler's transform while that weakly held handler is alive, and to this object's own transform
 * otherwise. MoveByPath stops any running coroutines and starts _MoveByPath. That coroutine can
 * jump past nodes outside the camera and re-find the path, shows a move indicator for the room
 * character, and steps toward each node once per fixed update. At the end it plays the stand
 * animation and runs the action controller. Status changes are reported to the owner handler, and
 * the skeleton animation controller is built lazily and sends its events back to that handler.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;

/// <summary>
/// 필드위에서 다루는 가구 관련 처리들을 통합 처리하는 Depth 처리하는 객체.
/// </summary>
public class RsFieldDepthTrigger : RsFieldDepthChecker, ISkelAnimOwner
{
    public enum eStatus
    {
        None,
        Stand,
        Move,
        FurnitureAction,
        FarmingAction,
        RoomOut,
    }

    #region Public
    /// <summary>
    /// 트리거의 현재 상태
    /// </summary>
    RsFieldDepthTrigger.eStatus mCurrentStatus = eStatus.None;
    /// <summary>
    /// The handler is notified only on a real change, and before the field is written, so it
    /// receives both the old and new status as arguments; assigning the current value again does
    /// nothing.
    /// </summary>
    public RsFieldDepthTrigger.eStatus CurrentStatus
    {
        set
        {
            if (mCurrentStatus != value)
            {
                if (OwnerHandler != null)
                {
                    OwnerHandler.OnFieldDepthTriggerStatusChanged(mCurrentStatus, value);
                }
                mCurrentStatus = value;
            }
        }
        get
        {
            return mCurrentStatus;
        }
    }
    /// <summary>
    /// 상태별로 다르게 설정될 수 있는 속도값.
    /// </summary>
    public virtual float CurrentSpeed
    {
        get
        {
            // Default speed in world units per second; _MoveByPath multiplies it by
            // Time.fixedDeltaTime, so at a 0.02 s fixed step the object moves 0.1 units per step.
            return 5.0f;
        }
    }

    public virtual ZenteDex.GameData.Ref_AnimationLists WalkAnimation
    {
        get
        {
            return Ref_AnimationLists.walk01;
        }
    }
    public virtual ZenteDex.GameData.Ref_AnimationLists StandAnimation
    {
        get
        {
            return Ref_AnimationLists.stand01;
        }
    }

    public virtual eRsWalkableKind MyWalkableKind
    {
        get
        {
            return eRsWalkableKind.CharObject;
        }
    }

    /// <summary>
    /// 현재 인스턴스가 대기상태로 확인 될수 있는지 여부.
    /// Pool 방식으로 동작하는 RsFieldGround 일 때만 대기 상태로 확인하지 않는다. 
    /// 그외에는 true 로 리턴.
    /// </summary>
    public bool IsAllowWaitState
    {
        get
        {
            // Only the Pool spawn type returns false; every other spawn type returns true.
            return SpawnType == eRsSpawnType.Pool ? false : true;
        }
    }

    /// <summary>
    /// 코루틴으로 이동 중인지 여부.
    /// </summary>
    protected bool IsMoveCoroutine = false;

    /// <summary>
    /// 말풍선 오브젝트가 특정위치에서 나타나도록 설정되는 트랜스폼.
    /// </summary>
    public GameObject BalloonTargetObject;

    /// <summary>
    /// 성장, 스텝 등 진행도를 나타내는 UI가 특정위치에서 나타나도록 설정되는 트랜스폼.
    /// </summary>
    public GameObject ProgressTargetObject;

    public GameObject UpgradeEffectObject;

    public Vector3 RayPosition
    {
        get
        {
            return transform.position;
        }
        set
        {
            transform.position = value;
        }
    }

    /// <summary>
    /// 좌표 중심값에 입체감을 만들어주기 위한 더해진 포지션 적용값을 이용해서 추출된 RayPosition 값.
    /// </summary>
    public Vector3 GridCenterPosition
    {
        get
        {
            // CenterAddPos holds only the tile manager's x/y centre offset (z stays 0), so this
            // shifts the point sideways without changing its depth z.
            return RayPosition + CenterAddPos;
        }
    }

    public Vector3 BalloonPosition
    {
        get
        {
            if (BalloonTargetObject != null)
            {
                return BalloonTargetObject.transform.position;
            }
            else
            {
                // Without a balloon anchor, all collider bounds are merged and the point is raised
                // by a third of the merged height; e.g. merged centre y 1.0 and height 3.0 give y
                // 2.0.
                var cols = MyColliders;
                if (cols.Length > 0)
                {
                    Bounds b = new Bounds(cols[0].bounds.center, cols[0].bounds.size);
                    for (int i = 1; i < cols.Length; ++i)
                        b.Encapsulate(cols[i].bounds);

                    return b.center + new Vector3(0.0f, b.size.y / 3.0f, 0.0f);
                }
                else
                {
                    // With no colliders at all, the grid centre is used instead.
                    return GridCenterPosition;
                }
            }
        }
    }

    public Transform ProgressTrans
    {
        get
        {
            if (ProgressTargetObject != null)
            {
                return ProgressTargetObject.transform;
            }
            else
            {
                // Falls back to this object's own transform, not the owner handler's.
                return this.transform;
            }
        }
    }
    #endregion

    public override void CalculateAreaInfo()
    {
        // If there is no tile manager, CenterAddPos keeps whatever value it had before.
        if (mTileMgr != null)
        {
            CenterAddPos.x = mTileMgr.TileCenterDir.x;
            CenterAddPos.y = mTileMgr.TileCenterDir.y;
            CenterAddPos.z = 0;
        }
    }

    public override void SetSpriteDepth(string sortinglayerName, ref int depth)
    {
        // Only records the layer and order; unlike image sprites, it does not advance the caller's
        // depth counter.
        SortingLayerName = sortinglayerName;
        SortingOrder = depth;
    }

    public bool IsSameSpriteDepth(string sortinglayerName, int depth)
    {
        // Lets a caller skip re-applying a sorting layer and order that are already stored.
        if (SortingLayerName == sortinglayerName && SortingOrder == depth)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// 입체감 있는 컬러 영역을 확인하기 위해 더해진 추가 RayPosition.
    /// </summary>
    protected Vector3 CenterAddPos = new Vector3();

    #region SpriteDepth

    /// <summary>
    /// 스프라이트 sorting 정보들.
    /// </summary>
    protected string SortingLayerName = "Default";
    protected int SortingOrder = -1;

    #endregion

    /// <summary>
    /// TileInfo 설정.
    /// </summary>
    /// <param name="tileInfo"></param>
    public void SetPositionByTileInfo(RsFieldTileInfo tileInfo)
    {
        // A null tile info is ignored entirely, so position, coordinate and status all stay
        // unchanged.
        if (tileInfo != null)
        {
            SetCoordinateByTileInfo(tileInfo);

            // tile의 position 기준으로 특정한 depth 기준으로 지정된 z 값을 적용해야 한다.
            if (MyTileMgr == null)
            {
                // Without a tile manager the tile's stored position is used as is; with one, the
                // world position is recomputed using the Object z value so the object's depth is
                // consistent.
                SetPosition(tileInfo.position);
            }
            else
            {
                SetPosition(MyTileMgr.GetWorldPosByTileCoord(tileInfo.coordinate, eRsFieldZValue.Object));
            }
            // Placing the object always leaves it in Stand, which notifies the handler if it was
            // moving.
            CurrentStatus = eStatus.Stand;
        }
    }

    /// <summary>
    /// 주어진 TileCoord 값에 의한 위치와 캐릭터의 방향을 조정한다.
    /// </summary>
    /// <param name="coord"></param>
    /// <param name="withDirLook"></param>
    public void SetPositionByTileCoord(TileCoord coord, bool withDirLook = false)
    {
        if (MyTileMgr == null)
        {
            return;
        }

        // The facing direction comes from the position change, so it must be read before and after
        // the move; if the position does not change, the direction vector is zero.
        if (withDirLook)
        {
            Vector3 pBeforePos = GetPosition();
            SetPositionByTileInfo(MyTileMgr.GetTileInfo(coord));
            Vector3 pAfterPos = GetPosition();

            Vector3 pDirVec = pAfterPos - pBeforePos;
            SkelAnimControl.SetDir(pDirVec);
        }
        else
        {
            SetPositionByTileInfo(MyTileMgr.GetTileInfo(coord));
        }


    }

    /// <summary>
    /// 주어전 NodeID 값으로 타일정보를 찾아서 타일정보로 이동시킨다.
    /// </summary>
    /// <param name="_id"></param>
    public void SetPositionByNodeID(int _id)
    {
        if (MyTileMgr == null)
        {
            return;
        }
        SetPositionByTileInfo(MyTileMgr.GetTileInfo(_id));
    }

    /// <summary>
    /// 포지션 설정.
    /// 핸들러 여부로 판단해서 핸들러 Transform 에 적용.
    /// </summary>
    /// <param name="pos"></param>
    public void SetPosition(Vector3 pos)
    {
        // When an owner handler is alive, the whole handler is moved rather than this child
        // object, so this object's offset inside the handler is kept.
        RsObjectHandler handler = OwnerHandler;
        if (handler != null)
        {
            handler.transform.position = pos;
        }
        else
        {
            transform.position = pos;
        }
    }

    public Vector3 GetPosition()
    {
        RsObjectHandler handler = OwnerHandler;
        if (handler != null)
        {
            return handler.transform.position;
        }
        else
        {
            return transform.position;
        }
    }

    public Transform MoveTransform
    {
        get
        {
            // Same choice as SetPosition and GetPosition: the transform that movement should be
            // applied to.
            var _handler = OwnerHandler;
            if (_handler != null)
            {
                return _handler.transform;
            }
            else
            {
                return transform;
            }
        }
    }

    /// <summary>
    /// 좌표만 갱신한다.
    /// </summary>
    /// <param name="coord"></param>
    public bool SetCoordinateByTileCoord(TileCoord coord)
    {
        if (MyTileMgr == null)
        {
            return false;
        }
        return SetCoordinateByTileInfo(MyTileMgr.GetTileInfo(coord));
    }

    /// <summary>
    /// Returns true only when the coordinate actually changed; a null tile info, or one at the same
    /// coordinate, returns false.
    /// </summary>
    public bool SetCoordinateByTileInfo(RsFieldTileInfo tileInfo)
    {
        bool isChanged = false;
        if (tileInfo != null)
        {
            if (MyCoord.Equals(tileInfo.coordinate) == false)
            {
                MyCoord = tileInfo.coordinate;
                isChanged = true;
            }
        }
        return isChanged;
    }

    public bool SetTileCoordByPosition()
    {
        bool isChanged = false;
        if (MyTileMgr != null)
        {
            // TileCenterDir is added before the lookup so that the tile centre, not the
            // transform's pivot, decides which tile the object is on; a change of tile also sets
            // the status to Stand.
            TileCoord tc = MyTileMgr.GetTileCoordByWorldPos(GetPosition() + MyTileMgr.TileCenterDir, true);
            if (MyCoord.Equals(tc) == false)
            {
                MyCoord = tc;
                CurrentStatus = eStatus.Stand;
                isChanged = true;
            }
        }
        return isChanged;
    }
    /// <summary>
    /// 코루틴으로 동작하는 이동중지.
    /// </summary>
    public void StopMoveCoroutine()
    {
        // Does nothing unless a path move is flagged. StopAllCoroutines stops every coroutine on
        // this behaviour, not only the move.
        if (IsMoveCoroutine)
        {
            if (OwnerHandler == RsObjectHandler.UniqueRoomCharHandler)
                RsIndicatorCharMove.Get.Hide();
            StopAllCoroutines();
            IsMoveCoroutine = false;
        }
    }


    /// <summary>
    /// 노드정보로 이동시키는 함수.
    /// 대기 상태값에서 쉽게 이동가능한 그 대기 상태값의 Coordinate 의 존재를 인지할 수 있어야 한다.
    /// (양옆 또는 앞뒤로 이동 등등 처리를 위해)
    /// </summary>
    /// <param name="resultPaths"></param>
    /// <param name="actionCtrl"></param>
    /// <param name="waitSeconds"></param>
    public void MoveByPath(Dictionary<int, List<int>> resultPaths, RsFieldActionCtrl actionCtrl, float waitSeconds)
    {
        // Setting Stand first notifies the handler when a previous move is being interrupted;
        // stopping all coroutines keeps just one path walk running at a time.
        CurrentStatus = eStatus.Stand;
        IsMoveCoroutine = false;
        StopAllCoroutines();
        // Uses the default speed, ends in the stand animation, and enables skipping of nodes
        // outside the camera.
        StartCoroutine(_MoveByPath(MyTileMgr, SkelAnimControl, resultPaths, actionCtrl, true, false, 0.0f, true, waitSeconds));
    }

    /// <summary>
    /// 주어진 mTileMgr, resultPaths 정보를 이용해서 이동시키도록 처리한다.
    /// </summary>
    /// <param name="fieldTileMgr"></param>
    /// <param name="skelAnimControl"></param>
    /// <param name="resultPaths"></param>
    /// <param name="completeIsStand"></param>
    /// <param name="useCustomSpeed"></param>
    /// <param name="customSpeed"></param>
    public System.Collections.IEnumerator _MoveByPath(RsFieldTileMgr fieldTileMgr, RsSkelAnimControl skelAnimControl, Dictionary<int, List<int>> resultPaths, RsFieldActionCtrl actionCtrl, bool completeIsStand = true, bool useCustomSpeed = false, float customSpeed = 0.0f, bool needSkipNode = false, float waitSeconds = 0.0f)
    {
        // resultPaths maps each path node ID to the tile IDs crossed on the way to the next node;
        // its keys are read in enumeration order as the node sequence.
        if (fieldTileMgr == null || skelAnimControl == null)
        {
            yield break;
        }

        // 시간간격으로 트리거 처리.
        if (waitSeconds > 0.0f)
        {
            yield return new WaitForSeconds(waitSeconds);
        }

        // A custom speed replaces CurrentSpeed for the whole walk when useCustomSpeed is set.
        float nowSpeed = CurrentSpeed;
        if (useCustomSpeed)
        {
            nowSpeed = customSpeed;
        }

        // The flag and the Move status are raised only after the optional wait has ended.
        IsMoveCoroutine = true;
        CurrentStatus = eStatus.Move;
        List<int> remainNodes = resultPaths.Keys.ToList<int>();

        // From the start of the path, each node outside the camera bound becomes the new candidate
        // position, stopping at the first visible node. For example, with nodes A, B, C, D where A
        // and B are off-screen, the object jumps to B.
        if (needSkipNode)
        {
            Vector3 newCharPosition = GetPosition();
            Vector3 targetPos = Vector3.zero;
            bool isNewFindPath = false;
            for (int i = 0; i < remainNodes.Count; ++i)
            {
                RsNode goalNode = fieldTileMgr.PathFinder.GetNode(remainNodes[i]);
                Vector3 goalPos = new Vector3(goalNode.position.x, goalNode.position.y, newCharPosition.z);
                bool isCameraIn = CameraCtrl.instance.IsContainCameraBound(goalPos);
                if (!isCameraIn)
                {
                    newCharPosition = goalPos;
                    isNewFindPath = true;
                    continue;
                }
                break;
            }

            if (isNewFindPath)
            {
                // After a jump, the path is searched again from the new tile to the final node's
                // tile, and both resultPaths and remainNodes are replaced with the new result.
                RsNode goalNode = fieldTileMgr.PathFinder.GetNode(remainNodes[remainNodes.Count - 1]);
                targetPos = new Vector3(goalNode.position.x, goalNode.position.y, newCharPosition.z);

                SetPosition(newCharPosition);
                MyCoord = fieldTileMgr.GetTileCoordByWorldPos(newCharPosition + fieldTileMgr.TileCenterDir, true);
                TileCoord targetCoord = fieldTileMgr.GetTileCoordByWorldPos(targetPos + fieldTileMgr.TileCenterDir, true);
                RsFieldTileMgr.Get.PathFinder.FindPath(MyWalkableKind, MyCoord, targetCoord, out resultPaths);
                remainNodes.Clear();
                remainNodes = resultPaths.Keys.ToList<int>();
            }
        }

        // Waits one fixed update before walking so that the repositioning above takes effect
        // first.
        if (0 < remainNodes.Count)
        {
            // update 갱신을 한번 대기.
            yield return new WaitForFixedUpdate();
        }

        // 사용자가 이동시키는 객체일 경우에만 처리
        bool isMyChar = OwnerHandler == RsObjectHandler.UniqueRoomCharHandler;
        // When no input manager exists, the touch stop is treated as off.
        bool isTutorial = null == RsInputManager.instance ? false : RsInputManager.instance.GetStopTouch();
        // The indicator is shown only for the unique room character while touch is not stopped; it
        // shows the action target if there is one, otherwise the final node's position.
        if (isMyChar && !isTutorial)
        {
            if (null != actionCtrl)
                RsIndicatorCharMove.Get.Show(actionCtrl);
            else if (0 < remainNodes.Count)
            {
                // 마지막 노드 포지션으로 인디케이터 위치 잡아 준다.
                int goalID = remainNodes[remainNodes.Count - 1];
                RsNode goalNode = fieldTileMgr.PathFinder.GetNode(goalID);
                Vector3 startPos = GetPosition();
                Vector3 goalPos = new Vector3(goalNode.position.x, goalNode.position.y, startPos.z);

                RsIndicatorCharMove.Get.Show(goalPos);
            }
        }

        // Each pass walks from remainNodes[0] to remainNodes[1], and the loop ends when only the
        // node the object stands on is left.
        while (remainNodes.Count > 1)
        {
            int startID = remainNodes[0];
            int goalID = remainNodes[1];

            RsNode goalNode = fieldTileMgr.PathFinder.GetNode(goalID);
            // A missing node or crossing list ends the coroutine at once, so the stand animation,
            // the action, hiding the indicator and clearing the flag are all skipped.
            if (goalNode == null)
            {
                RsDebug.Log(eRsDebug.AnimObject, "_MoveByPath goalNode is null!!!");
                yield break;
            }

            List<int> crossIDs;
            if (resultPaths.TryGetValue(startID, out crossIDs) == false)
            {
                RsDebug.LogError(eRsDebug.AnimObject, "_MoveByPath crossIds find Failed!!!");
                yield break;
            }

            // The start node is removed only after both lookups succeed.
            remainNodes.RemoveAt(0);
            Vector3 startPos = GetPosition();
            // The current z is kept so that node positions never change the object's depth z.
            Vector3 goalPos = new Vector3(goalNode.position.x, goalNode.position.y, startPos.z);
            Vector3 dir = goalPos - startPos;
            skelAnimControl.SetDir(dir);
            skelAnimControl.SetAniState(WalkAnimation, RsSkelAnimControl.ePlayType.Normal, false);
            float totalDistance = dir.magnitude;
            float remainDistance = dir.magnitude;
            dir.Normalize();

            // A segment of zero length skips stepping and goes straight to the snap below.
            if (remainDistance > float.Epsilon)
            {
                while (remainDistance > 0.0f)
                {
                    float moveDis = nowSpeed * Time.fixedDeltaTime;

                    // Stepping stops once the remaining distance is no more than one step, and the
                    // snap covers the rest. For example, a distance of 0.25 with a 0.1 step moves
                    // 0.1, then 0.1, then snaps the last 0.05.
                    if (remainDistance > moveDis)
                    {
                        try
                        {
                            SetPosition(GetPosition() + (dir * moveDis));
                            remainDistance -= moveDis;
                            // The distance travelled so far chooses which crossed tile the
                            // coordinate and depth follow during the segment.
                            SetCoordinateByCrossIDs(totalDistance - remainDistance, totalDistance, crossIDs);
                        }
                        catch (System.Exception e)
                        {
                            // An exception is logged, and the walk continues on the next fixed
                            // update.
                            RsDebug.LogWarning(eRsDebug.Error, e.ToString());
                        }
                        // update 갱신을 한번 대기.
                        yield return new WaitForFixedUpdate();
                    }
                    else
                    {
                        break;
                    }
                }
            }

            // 다음 노드로 이동하기 전에 고정 위치 갱신.
            SetPosition(goalPos);
            SetCoordinateByTileInfo(fieldTileMgr.GetTileInfoByWorldPos(goalPos + fieldTileMgr.TileCenterDir));
            // Depth is recalculated with the goal node in the tag, so depth is correct when each
            // segment ends.
            SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, string.Format("_MoveByPath.GoalNode.{0}", goalID));
        }
        RsDebug.Log(eRsDebug.AnimObject, "_MoveByPath Finished!!!");

        // update 갱신을 한번 대기.
        yield return new WaitForFixedUpdate();

        // 완료 플래그에 의한 처리.
        if (completeIsStand)
        {
            // Switches to the stand animation and pauses 0.2 s before any action runs.
            skelAnimControl.SetAniState(StandAnimation, RsSkelAnimControl.ePlayType.Normal, true);
            yield return new WaitForSeconds(0.2f);
        }

        // 이동 후 동작 진행.
        if (actionCtrl != null && OwnerHandler != null)
        {
            // The action runs only while an owner handler is still alive.
            actionCtrl.DoAction(OwnerHandler);
        }

        if (isMyChar)
        {
            RsIndicatorCharMove.Get.Hide();
        }

        IsMoveCoroutine = false;
    }

    bool SetCoordinateByCrossIDs(float current, float total, List<int> crossIDs)
    {
        if (crossIDs != null && crossIDs.Count > 0 && total > 0)
        {
            // The segment is split into equal parts, one per crossed tile. For example, with total
            // 3, three crossIDs and current 1.5, the result is 1.5 / 1 = 1.5, so index 1. An index
            // equal to Count is rejected by the range check. The method returns false in every
            // case.
            float result = ((float)current) / (total / crossIDs.Count);
            int index = (int)result;
            if (0 <= index && index < crossIDs.Count
                && MyTileMgr != null)
            {
                RsFieldTileInfo tileInfo = MyTileMgr.GetTileInfo(crossIDs[index]);
                SetCoordinateByTileInfo(tileInfo);
                SettingDepth(RsFieldDepthChecker.eSettingDepthOption.Field, string.Format("_MoveByPath.SetCoordinateByCrossIDs.{0}", crossIDs[index]));
            }
        }
        return false;
    }
    #region ISkelAnimOwner 계약사항
    public RsSkelAnimControl GetSkelAnimControl()
    {
        return SkelAnimControl;
    }

    public GameObject MyObject()
    {
        return this.gameObject;
    }

    public MonoBehaviour MyMonoBehaviour()
    {
        return this;
    }

    public Vector3 GetLocalScale()
    {
        return this.gameObject.transform.localScale;
    }

    public void SetLocalScale(Vector3 scale)
    {
        this.gameObject.transform.localScale = scale;
    }
    #endregion

    #region Mesh Cashing
    protected bool m_IsCashingMode = false;
    public bool IsCashingMode
    {
        get
        {
            return m_IsCashingMode;
        }
    }

    protected bool m_IsCashingClearAtReset = false;
    public bool IsCashingClearAtReset
    {
        get
        {
            return m_IsCashingClearAtReset;
        }
    }

    protected int m_CashingKind = 0;
    public int CashingKind
    {
        get
        {
            return m_CashingKind;
        }
    }

    protected int m_CashingInstID = 0;
    public int CashingInstID
    {
        get
        {
            return m_CashingInstID;
        }
    }
    /// <summary>
    /// Mesh 캐싱 모드 설정.
    /// </summary>
    /// <param name="useCashing"></param>
    /// <param name="kind"></param>
    /// <param name="instID"></param>
    public void SetMeshCashingInfo(bool useCashing, bool isCashingClearAtReset, int kind, int instID)
    {
        // The values are stored before the anim control is reinitialised so that it can read them;
        // reading SkelAnimControl here can also create the control.
        m_IsCashingMode = useCashing;
        m_IsCashingClearAtReset = isCashingClearAtReset;
        m_CashingKind = kind;
        m_CashingInstID = instID;
        if (SkelAnimControl != null)
        {
            SkelAnimControl.InitSkelMeshCashingInfo();
        }
    }
    #endregion

    #region ISkelAnimOwner.OnSkelAnimEvent
    /// <summary>
    /// SkelAnimControl 의 OnSkelAnimEvent 이벤트를 OwnerHandler 쪽으로 전달한다.
    /// OwnerHandler 가 동물이라면 이 처리를 통해 애니메이션 Complete 이벤트를 동물객체에서 확인할 수 있다.
    /// </summary>
    /// <param name="animEvent"></param>
    /// <param name="prevState"></param>
    /// <param name="nextState"></param>
    public void OnSkelAnimEvent(eSkelAnimEvent animEvent, Ref_AnimationLists prevState, Ref_AnimationLists nextState)
    {
        // Events are dropped when there is no live owner handler.
        RsObjectHandler ownerHandler = OwnerHandler;
        if (ownerHandler != null)
        {
            ownerHandler.OnSkelAnimEvent(animEvent, prevState, nextState);
        }
    }
    #endregion

    /// <summary>
    /// SkelAnimControl 을 가져온다.
    /// </summary>
    private RsSkelAnimControl mSkelAnimControl = null;
    /// <summary>
    /// The control is created on first access only if at least one skeleton is assigned; otherwise
    /// it stays null and the check is repeated on every access.
    /// </summary>
    public RsSkelAnimControl SkelAnimControl
    {
        get
        {
            // 캐릭터 상태값 객체 지원.
            if (mSkelAnimControl == null)
            {
                if (SkelFront != null || SkelBack != null)
                {
                    mSkelAnimControl = new RsSkelAnimControl();
                    mSkelAnimControl.InitAnimControl(this, SkelFront, SkelBack);
                    // Subclass hook that runs once, right after the control is initialised with
                    // both skeletons.
                    OnInitSkelAnimControl();
                }
            }
            return mSkelAnimControl;
        }
    }

    public virtual void OnInitSkelAnimControl()
    {

    }

    public RsObjectHandler OwnerHandler
    {
        // A weak reference is used, so this trigger does not keep the handler alive; once the
        // handler has been collected, this returns null.
        get
        {
            if (mWeakOwnerHandler != null && mWeakOwnerHandler.Target != null)
            {
                return mWeakOwnerHandler.Target as RsObjectHandler;
            }
            return null;
        }
        set
        {
            if (value != null)
            {
                // A new weak reference is created only when there is none yet or the target
                // differs; assigning null clears it.
                if (mWeakOwnerHandler == null || OwnerHandler != value)
                {
                    mWeakOwnerHandler = new System.WeakReference(value);
                }
            }
            else
            {
                mWeakOwnerHandler = null;
            }
        }
    }
    protected System.WeakReference mWeakOwnerHandler = null;

    /// <summary>
    /// 스킬 에니메이션 오브젝트들
    /// </summary>
    public SkeletonAnimation SkelFront;
    public SkeletonAnimation SkelBack;
}
