/*
 * Drives a tk2d camera over a scrolling tile field: drags passed to OnDragCamera pan it with
 * momentum, and pinch or wheel input changes tk2dCamera.ZoomFactor. Scroll-limit transforms from
 * RsFieldTileMgr keep the view inside the field. Each frame Update runs the momentum step, pinch
 * detection, object following and target following. It then runs at most one timed zoom animation,
 * picked by flag priority. The auto zoom, focus and follow flows share originZoomFactor,
 * originScale and originPosition, with a zero originZoomFactor meaning "not yet recorded". The
 * temp fields hold the Awake state for later roll back, and several zoom paths raise
 * m_ChangeZoomFactor after writing ZoomFactor.
 */
using UnityEngine;
using System.Collections;
using ZenteDex;
/// <summary>
/// Selects the fixed camera position and the zoom target used by SetCameraZoomMax and
/// UpdateZoomMax.
/// </summary>
public enum ZoomMaxType
{
    BASIC,
    CAPTURE,
    /// <summary>
    /// Shares the value of BASIC, so SetCameraZoomMax and UpdateZoomMax handle it exactly as BASIC.
    /// </summary>
    EDIT_SKIN = BASIC,  // zooms to the skin edit factor
};
public class CameraCtrl : MonoBehaviour 
{
    /// <summary>
    /// Set in Awake; the last CameraCtrl to wake replaces any earlier one.
    /// </summary>
    public static CameraCtrl instance;

    /// <summary>
    /// Overshoot allowed past the normal zoom range while zooming: x below m_ConvertZoomFactor.x
    /// (never under 0.125) and y above m_ConvertZoomFactor.y; RollbackBuffer later eases the factor
    /// back inside.
    /// </summary>
    public Vector2 ZoomBuffer = new Vector2(0.2f, 0.5f);
    /// <summary>
    /// Lerp rates per second used by RollbackBuffer, Out when the factor is below the lower limit
    /// and In when above the upper.
    /// </summary>
    public float ZoomSpeed_Buffer_Out;
    public float ZoomSpeed_Buffer_In;

    // Scroll
    Vector2 m_Momentum = Vector2.zero;
    /// <summary>
    /// Pan speed multiplier; MoveDelta uses a tenth of it, and OnEnable lowers it to 7.5 on
    /// Android.
    /// </summary>
    public float MoveSpeed = 10.0f;
    /// <summary>
    /// Scales OnScroll input before it reaches OnZoom.
    /// </summary>
    public float scrollWheelFactor = 0.25f;

    // Zoom
    public UIDragObject.DragEffect dragEffect = UIDragObject.DragEffect.MomentumAndSpring;
    /// <summary>
    /// Percentage of each drag step fed into m_Momentum; 35 adds 0.35 of the step before
    /// MoveDelta's 0.67 lerp.
    /// </summary>
    public float momentumAmount = 35f;
    /// <summary>
    /// Inverse of the current ZoomFactor, i.e. world distance per drag unit; initZoomScale
    /// refreshes it.
    /// </summary>
    public float m_ZoomScale = 1.0f;
    public Vector2 m_ZoomVector = Vector2.one;
    public int m_AdjustZoomFactorCount = 20;
    public float m_AdjustZoomFactor = 0.01f;
    /// <summary>
    /// Normal zoom range as (minimum, maximum) ZoomFactor; the _Skin and _Capture pairs take its
    /// place in skin edit and screenshot modes.
    /// </summary>
    public Vector2 m_ConvertZoomFactor = Vector2.one;
    public Vector2 m_ConvertZoomFactor_Skin = Vector2.one;
    public Vector2 m_ConvertZoomFactor_Capture = Vector2.one;
    public float m_ZoomSpeed = 10.0f;
    /// <summary>
    /// Reference resolution that CheckScreenComparePercent compares the real screen against.
    /// </summary>
    float baseScreenSize_W = 800.0f;
    float baseScreenSize_H = 1280.0f;
    float screenComparePercent = 1.0f;
    /// <summary>
    /// True while a wheel or pinch zoom is in progress; its falling edge starts RollbackBuffer.
    /// </summary>
    bool nowZooming;
    /// <summary>
    /// Touch count of the previous frame, used to skip the first two-finger frame that follows a
    /// single touch.
    /// </summary>
    int lastTouchCount;
    bool startRollbackBuffer;

    // CameraCtrl Follow
    public int followStartRangeX = 70;
    /// <summary>
    /// Start ranges are percentages of half the screen width (X) and height (Y); followStopRangePX
    /// is a percentage of half the width. With 70, 60 and 5 on a 1080x1920 screen, following starts
    /// past 378 or 576 pixels and stops within 27.
    /// </summary>
    public int followStartRangeY = 60;
    public int followStopRangePX = 5;
    public float followSpeed = 5f;
    public float springPower = 5f;

    // AutoZoom
    public UnityEngine.Camera MainCamera;
    /// <summary>
    /// Seconds SetZoomByConer waits, once centred, before RollBackCamera restores the recorded zoom
    /// and position.
    /// </summary>
    public float autoZoom_RollBackDelay = 2.0f;
    public float autoZoom_Speed = 1.0f;
    /// <summary>
    /// SetZoomByConer changes ZoomFactor by a hundredth of this per second, 0.1 at the default.
    /// </summary>
    public float cameraMove_Speed = 10f;
    /// <summary>
    /// Kept across frames, so a follow, once started, continues until the object is inside the stop
    /// range or the view hits a limit.
    /// </summary>
    bool isStartFollow;
    /// <summary>
    /// Screen positions of the camera centre and the followed point from the last
    /// CheckCameraFollowObject pass; SetZoomByConer also reads camPos.
    /// </summary>
    Vector3 camPos;
    Vector3 objPos;
    float limit_left, limit_right, limit_top, limit_bottom;
    FollowCamera followCam;
    public UICamera mUICamera;
    public UIRoot mUIRoot;
    /// <summary>
    /// Half the camera's pixel size, taken in Awake and recomputed by OnDrawGizmos.
    /// </summary>
    float screenHalfSize_Width;
    float screenHalfSize_Hight;
    RuntimePlatform currentPlatform;

    // Farm Gather
    bool IsFarmGatherToolDragMode;
    /// <summary>
    /// True while the look-position coroutine runs; it blocks both follow checks.
    /// </summary>
    bool IsFarmGatherToolTargetPos;
    Coroutine Co_FarmGatherToolTargetPos;

    public tk2dCamera m_tk2dCamera;
    Transform m_Transform;
    Vector3 mLastPosition;
    /// <summary>
    /// Scroll limit transforms; GetScrollLimit refreshes them in MoveDelta and
    /// CheckCameraFollowObject, and ConstrainToBounds returns false while either is null.
    /// </summary>
    Transform m_ScrollAreaLeftTop = null;
    Transform m_ScrollAreaRightBottom = null;
    SpringPosition m_SpringPosition;
    /// <summary>
    /// At or below this ZoomFactor all tk2d sprite animation is paused globally; at 0 only a
    /// non-positive factor pauses.
    /// </summary>
    public float m_PauseZoomFactor = 0.0f;
    public bool m_DisableScrollArea = false;
    public bool m_UseSpringDampen = false;
    /// <summary>
    /// Raised after several zoom changes; this file only ever sets it to true.
    /// </summary>
    public bool m_ChangeZoomFactor = false;
    public bool m_Modal = false;

    // AutoZoom
    public TileCoord autoZoomArea_TopLeft;
    /// <summary>
    /// Tile corners of the area the auto zoom frames; both at (0, 0) means no area and ends the
    /// auto zoom.
    /// </summary>
    public TileCoord autoZoomArea_BottomRight;
    public bool isStartAutoZoomIn = false;
    public bool isStartFocusConer = false;
    /// <summary>
    /// Used as FocusSpeed * 0.01, both as a tween time in seconds and as the per-frame zoom step in
    /// StartFocusMoveByCorners.
    /// </summary>
    public float FocusSpeed = 3.5f;
    /// <summary>
    /// Zoom, scale and position before an auto zoom, focus or follow; a zero originZoomFactor means
    /// nothing has been recorded yet.
    /// </summary>
    float originZoomFactor;
    float originScale;
    Vector3 originPosition;
    bool isRollBackCameraStarted = false;

    /// <summary>
    /// Holds followTargetZoomfactorMax while FocusTarget replaces it for one second.
    /// </summary>
    float OrignfollowTargetZoomfactorMax = 0.0f;
    public float followFocusTargetZoomfactorMax = 1.0f;
    /// <summary>
    /// Upper ZoomFactor that CheckFollowTarget zooms toward while following.
    /// </summary>
    public float followTargetZoomfactorMax = 0.77f;
    public float followTargetSpeed = 10.0f;
    /// <summary>
    /// True while MoveTweenToTarget's tween runs; drags and boundary corrections stop the tween and
    /// clear this flag.
    /// </summary>
    bool onTweenToTarget = false;
    bool startRollBackZoom_Craft = false;
    /// <summary>
    /// Corners passed to FocusMoveByCorners; elements 1 and 3 are used as opposite corners, and
    /// elements 0 and 2 give the width.
    /// </summary>
    Vector3[] TargetCorners;
    /// <summary>
    /// ZoomFactor computed by FocusMoveByCorners and approached by StartFocusMoveByCorners.
    /// </summary>
    float FocusZoomfactor = 0.0f;

    // Filed Follow
    public bool startFollowTarget;
    public GameObject followTarget;
    /// <summary>
    /// Offset passed to every FollowCamera.StartFollow call.
    /// </summary>
    public Vector3 mOffset;

    // EditSkin
    public float ZoomSpeed_EditSkin = 2.0f;
    /// <summary>
    /// True while the zoom sits below the normal minimum, so the farm animation swap fires once per
    /// crossing.
    /// </summary>
    bool OnZoomSpringMode;
    bool startZoomMax_EditSkin;
    bool startRollBackZoom;
    /// <summary>
    /// Snapshot of the zoom and camera position taken in Awake, restored by Reset and RollBackZoom.
    /// </summary>
    float tempZoomfactor;
    float tempZoomScale;
    Vector2 tempZoomVector;
    public Vector3 tempCamPos;
    ZoomMaxType CurrentZoommaxType;

    // Gizmo
    public bool showCameraGizmo = true;
    public Color gizmoColor = Color.blue;

    void Awake()
    {
        instance = this;
        m_Transform = transform;
        m_tk2dCamera = GetComponent<tk2dCamera>();
        MainCamera = m_tk2dCamera.GetComponent<Camera>();

        currentPlatform = Application.platform;

        GameObject pGrid = (GameObject)Instantiate(Resources.Load(Constants.PREFABS + "GridMaker"));
        pGrid.GetComponent<RsRoomGridMaker>().init();

        // A ZoomFactor of 0.5 gives a scale of 2, so each drag unit moves twice as far in world
        // space.
        m_ZoomScale = 1.0f / m_tk2dCamera.ZoomFactor;
        m_ZoomVector.Set(m_ZoomScale, m_ZoomScale);

        // Camera.main is read here and in CheckScreenComparePercent, so a main camera must exist
        // by Awake.
        screenHalfSize_Width	= Camera.main.pixelWidth * 0.5f;
        screenHalfSize_Hight	= Camera.main.pixelHeight * 0.5f;

        tempCamPos				= transform.localPosition;
        tempZoomfactor			= m_tk2dCamera.ZoomFactor;
        tempZoomScale			= m_ZoomScale;
        tempZoomVector			= m_ZoomVector;

        CheckScreenComparePercent();

        // NGUI forwards events that no widget handles to the fallThrough object, so unhandled
        // events such as OnScroll reach this component.
        if (Application.isPlaying)
        {
            UICamera uiCam = gameObject.GetComponent<UICamera>();
            if (uiCam != null)
                UICamera.fallThrough = uiCam.gameObject;
        }
    }

    public void initZoomScale()
    {
        // Most zoom code changes ZoomFactor without touching m_ZoomScale, so MoveDelta calls this
        // before every pan.
        m_ZoomScale = 1.0f / m_tk2dCamera.ZoomFactor;
        m_ZoomVector.Set(m_ZoomScale, m_ZoomScale);
    }

    void CheckScreenComparePercent()
    {
        // Averages the width and height ratios against 800x1280: a 1080x1920 screen gives (1.35 +
        // 1.5) / 2 = 1.425, which slows panning and speeds zooming by that factor.
        float wNow = Camera.main.pixelWidth / baseScreenSize_W;
        float hNow = Camera.main.pixelHeight / baseScreenSize_H;
        screenComparePercent = (wNow + hNow) * 0.5f;
    }

    void OnEnable()
    {
        UpdatePixelSize();

        // Runs after Awake; the Android values overwrite whatever the inspector set.
        if (currentPlatform == RuntimePlatform.Android)
        {
            MoveSpeed = 7.5f;
            m_ZoomSpeed = 6.5f;
        }
    }

    public void UpdatePixelSize()
    {
        // Publishes world size per pixel and NGUI's pixel adjustment through tk2dCamera statics;
        // MoveDelta and OnZoom scale input by PIXEL_SIZE.
        tk2dCamera.PIXEL_SIZE = m_tk2dCamera.GetSizeAtDistance(0f);

        if (mUIRoot != null)
            tk2dCamera.UI_PIXELSIZE = mUIRoot.pixelSizeAdjustment;
        else
        {
            // With no UIRoot assigned, it is looked up through the global window manager along
            // with its child UICamera.
            mUIRoot = RsUIGlobalWindowMgr.Get.gameObject.GetComponent<UIRoot>();
            tk2dCamera.UI_PIXELSIZE = mUIRoot.pixelSizeAdjustment;
            mUICamera = mUIRoot.GetComponentInChildren<UICamera>();
        }
    }

    public void Reset()
    {
        // Restores only scale and vector, not ZoomFactor. Unity also calls a method with this name
        // in the editor when the component is added or reset.
        m_ZoomScale = tempZoomScale;
        m_ZoomVector = tempZoomVector;
    }

    void Update()
    {
        // Unscaled time, so momentum keeps decaying when the game's time scale changes.
        float delta = RealTime.deltaTime;

        if (m_Momentum.magnitude > 0.01f)
        {
            // Bounds are checked before momentum is applied; if the view had to be snapped back,
            // the glide stops at once.
            bool constrained = ConstrainToBounds(true);

            if (constrained)
            {
                m_Momentum = Vector2.zero;
            }
            else
            {
                // SpringDampen returns this frame's step and shrinks m_Momentum in place, so the
                // glide fades until its magnitude falls to 0.01.
                SetOffset(NGUIMath.SpringDampen(ref m_Momentum, 9.0f, delta));

                if (mLastPosition != m_Transform.localPosition)
                {
                    mLastPosition = m_Transform.localPosition;
                }
            }
        }

        // Pinch may cancel the gather-tool tween and clear its flag before the follow checks read
        // it.
        CheckPinchZoom();
        CheckCameraFollowObject();
		
        CheckFollowTarget();
 
        // At most one timed animation runs per frame, in this priority; a lower flag waits until
        // every higher one clears.
        if (isStartAutoZoomIn)
            SetZoomByTargetCenter(Time.deltaTime, autoZoomArea_TopLeft, autoZoomArea_BottomRight);
        else if (isStartFocusConer)
        {
            if(TargetCorners!= null)
                StartFocusMoveByCorners(Time.deltaTime, TargetCorners[1], TargetCorners[3], ref isStartFocusConer, false);
        }
        else if (startZoomMax_EditSkin)
            UpdateZoomMax();
        else if (startRollBackZoom)
            UpdateRollBackZoom();
        else if (startRollBackZoom_Craft)
            UpdateRollBackZoom_Craft();
        else if (startRollbackBuffer)
            RollbackBuffer();
    }


    float GetDeltaMagnitudeDiff(Vector2 touchZero, Vector2 touchOne, Vector2 touchZeroPrevPos, Vector2 touchOnePrevPos)
    {
        // Find the magnitude of the vector (the distance) between the touches in each frame.
        float touchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
        float touchDeltaMagNow = (touchZero - touchOne).magnitude;

        // Previous span minus current span: positive when the fingers move together.
        return touchDeltaMag - touchDeltaMagNow;
    }

    void CheckPinchZoom()
    {
		// do not zoom if tutorial
		if (Constants.IsStartTutorial) return;
		
        // In the Windows editor the wheel only marks the start and end of zooming, while the zoom
        // itself arrives through OnScroll; other platforms pinch here.
        if (currentPlatform == RuntimePlatform.WindowsEditor)
        {
            if (Input.GetAxis("Mouse ScrollWheel") == 0)
            {
                if (nowZooming)
                {
                    nowZooming = false;
                    // When a zoom ends outside skin edit, RollbackBuffer pulls the factor back out
                    // of the buffer zone.
                    if (RsFieldSkinManager.instance == null || !RsFieldSkinManager.instance.isShowSkinEdit)
                    {
                        startRollbackBuffer = true;
                    }
                }
            }
            else
            {
                nowZooming = true;
                startRollbackBuffer = false;
            }
        }
        else
        {
            // Requiring lastTouchCount other than 1 skips the first two-finger frame after a
            // one-finger frame; pinches over UI are ignored.
            if (lastTouchCount != 1 && Input.touchCount == 2 && RsInputManager.instance.IsOverUI() == false)
            {
                nowZooming = true;
                startRollbackBuffer = false;
                ClearFarmGatherToolCameraLookPos();

                // Store both touches.
                Touch touchZero = Input.GetTouch(0);
                Touch touchOne = Input.GetTouch(1);

                // Find the position in the previous frame of each touch.
                Vector2 touchZeroPrevPos = touchZero.deltaPosition;
                Vector2 touchOnePrevPos = touchOne.deltaPosition;

                // The PrevPos variables hold this frame's movement and the Now variables the
                // previous positions, so spanDiff is previous span minus current span. Fingers
                // spreading from 200 to 220 pixels give -20, and OnZoom(20) raises ZoomFactor.
                Vector2 touchZeroNow = touchZero.position - touchZeroPrevPos;
                Vector2 touchOneNow = touchOne.position - touchOnePrevPos;

                float spanDiff = GetDeltaMagnitudeDiff(touchZero.position, touchOne.position, touchZeroNow, touchOneNow);

                // iPhone input is scaled by 0.0005, so the 20-pixel spread above becomes 0.01.
                if (currentPlatform == RuntimePlatform.IPhonePlayer)
                    spanDiff = spanDiff * 0.0005f;

                OnZoom(-spanDiff);
            }
            else if (nowZooming)
            {
                nowZooming = false;
                if (RsFieldSkinManager.instance == null || !RsFieldSkinManager.instance.isShowSkinEdit)
                {
                    startRollbackBuffer = true;
                }
            }
            // Stored on each frame that reaches the touch branch, including frames with no zoom.
            lastTouchCount = Input.touchCount;
        }
    }

    protected void RollbackBuffer()
    {
        // Each frame closes Time.deltaTime times the speed of the remaining gap; the flag clears
        // in the first frame the factor is found inside the range.
        if (m_tk2dCamera.ZoomFactor < m_ConvertZoomFactor.x)
        {
            m_tk2dCamera.ZoomFactor = Mathf.Lerp(m_tk2dCamera.ZoomFactor, m_ConvertZoomFactor.x, Time.deltaTime * ZoomSpeed_Buffer_Out);
        }
        else if (m_tk2dCamera.ZoomFactor > m_ConvertZoomFactor.y)
        {
            m_tk2dCamera.ZoomFactor = Mathf.Lerp(m_tk2dCamera.ZoomFactor, m_ConvertZoomFactor.y, Time.deltaTime * ZoomSpeed_Buffer_In);
        }
        else
        {
            startRollbackBuffer = false;
        }
    }

    public void OnDragCamera(Vector2 delta)
    {
		// do nothing if tutorial
		if (Constants.TUTO_LOCK_CAMERADRAG)
			return;
			
        // Any drag cancels the look-position tween, the target tween and target following before
        // acting.
        ClearFarmGatherToolCameraLookPos();

        if (onTweenToTarget == true)
        {
            iTween.Stop();
            onTweenToTarget = false;
        }

        if (startFollowTarget == true)
        {
            startFollowTarget = false;
            followTarget = null;
        }

        // Furniture moves only when an attached object is clicked, edit mode is on and furniture
        // is selected; otherwise the drag pans.
        if (ObjectManager.instance.attachObject != null && ObjectManager.instance.attachObject.isClickThisItem && ObjectManager.instance.isEditMode && ObjectManager.instance.selectedFurniture)
        {
            ObjectManager.instance.OnDrag(-delta);
        }
        else
        {
            MoveCamera(-delta);
        }
    }

    void MoveCamera(Vector2 delta)
    {
        MoveDelta(delta);
    }

    public bool MoveDelta(Vector2 delta)
    {
        // Converts a drag step to world units by PIXEL_SIZE, by MoveSpeed / 10 /
        // screenComparePercent and by 1 / ZoomFactor. The -delta from OnDragCamera and the negated
        // m_ZoomVector cancel, so the camera moves along the original drag direction. With
        // PIXEL_SIZE 0.01, MoveSpeed 10, ratio 1 and ZoomFactor 0.5, a drag of 10 moves 0.2.
        initZoomScale();

		RsFieldTileMgr.Get.GetScrollLimit(ref m_ScrollAreaLeftTop, ref m_ScrollAreaRightBottom);
		
        delta *= tk2dCamera.PIXEL_SIZE;

        delta *= MoveSpeed * 0.1f / screenComparePercent;
        Vector2 result = Vector2.Scale(delta, -m_ZoomVector);

        if (result.Equals(Vector2.zero)) return false;
        SetOffset(result);

        if (mLastPosition != m_Transform.localPosition)
        {
            mLastPosition = m_Transform.localPosition;
        }

        // We want to constrain the UI to be within bounds
        m_Momentum = Vector2.Lerp(m_Momentum, m_Momentum + result * (0.01f * momentumAmount), 0.67f);
        // With MomentumAndSpring, bounds are left to Update's momentum step; other effects clamp
        // at once, and a clamp drops momentum and returns false.
        if (dragEffect != UIDragObject.DragEffect.MomentumAndSpring)
        {
            bool constrained = ConstrainToBounds(true);
            if (constrained)
            {
                m_Momentum = Vector2.zero;
                return false;
            }
        }
        return true;
    }

    void SetOffset(Vector3 offset)
    {
        m_Transform.localPosition += offset;
    }

    public bool ConstrainToBounds(bool immediate, float springPower = 13.0f)
    {
        // Returns true whenever the view lies outside the limits, whether it snaps (immediate) or
        // starts a SpringPosition toward the corrected world position.
        if (m_Transform != null && m_ScrollAreaLeftTop != null && m_ScrollAreaRightBottom != null)
        {
            Vector3 constraint = CalculateConstrainOffset(m_ScrollAreaLeftTop.position, m_ScrollAreaRightBottom.position);

            if (constraint.magnitude > 0f)
            {
                // Calls iTween.Stop so the MoveTweenToTarget tween does not fight the correction.
                if (onTweenToTarget == true)
                {
                    iTween.Stop();
                    onTweenToTarget = false;
                }

                if (immediate)
                {
                    SetOffset(-constraint);
                }
                else 
                {
                    m_SpringPosition = SpringPosition.Begin(gameObject, m_Transform.position - constraint, springPower);
                    m_SpringPosition.ignoreTimeScale = true;
                    m_SpringPosition.worldSpace = true;
                }
                return true;
            }
        }
        return false;
    }

    Vector3 CalculateConstrainOffset(Vector3 topLeftPos, Vector3 bottomRightPos)
    {
        // Takes the world corners of the camera's viewport rect and asks NGUIMath.ConstrainRect
        // how far that rectangle must shift to stay within the limit corners; only x and y of the
        // limits are used.
        Camera cam = m_tk2dCamera.ScreenCamera;
        Rect cameraRect = m_tk2dCamera.ScreenCamera.rect;

        Vector3 topLeftCameraBoundsPos = new Vector3(cameraRect.xMin * Screen.width,
                                                     cameraRect.yMax * Screen.height,
                                                     0f);

        Vector3 bottomRightCameraBoundsPos = new Vector3(cameraRect.xMax * Screen.width,
                                                         cameraRect.yMin * Screen.height,
                                                         0f);

        topLeftCameraBoundsPos = cam.ScreenToWorldPoint(topLeftCameraBoundsPos);
        bottomRightCameraBoundsPos = cam.ScreenToWorldPoint(bottomRightCameraBoundsPos);

        Vector2 tltmp = new Vector2(topLeftPos.x,
                                    topLeftPos.y);
		
        Vector2 brtmp = new Vector2(bottomRightPos.x,
                                    bottomRightPos.y);

        return NGUIMath.ConstrainRect(tltmp, brtmp, topLeftCameraBoundsPos, bottomRightCameraBoundsPos);
    }


    public void SetScrollLimitPoint(Transform leftLimit, Transform rightLimit)
    {
        m_ScrollAreaLeftTop = leftLimit;
        m_ScrollAreaRightBottom = rightLimit;
    }

    void CheckCameraFollowObject()
    {
        // do not focus objects if tutorial
        if (Constants.IsStartTutorial) return;
		
		RsFieldTileMgr.Get.GetScrollLimit(ref m_ScrollAreaLeftTop, ref m_ScrollAreaRightBottom);

        if (followCam == null)
        {
            followCam = new FollowCamera();
        }

        if (ObjectManager.instance.attachObject != null && isStartAutoZoomIn==false && !IsFarmGatherToolTargetPos)
        {
            // Both points are compared in screen pixels, so the percentage ranges apply directly.
            camPos = m_tk2dCamera.ScreenCamera.WorldToScreenPoint(m_tk2dCamera.transform.position);
            objPos = m_tk2dCamera.ScreenCamera.WorldToScreenPoint(ObjectManager.instance.attachObject.GetColliderCenter());

			float  anchor_distX = Mathf.Abs(camPos.x - objPos.x);

			float  anchor_distY  = Mathf.Abs(camPos.y - objPos.y);

			float  anchor_dist  = Vector2.Distance((Vector2)camPos, (Vector2)objPos);

			float  stopRange  = screenHalfSize_Width * (followStopRangePX * 0.01f);

			// Called with strength 0 mainly to learn whether the view is outside the limits.
			bool  isOnScrollArea  = ConstrainToBounds(false, 0.0f);

			float  camToLimitLDist  = Vector2.Distance(new Vector2(m_tk2dCamera.transform.position.x,	0.0f), new Vector2(m_ScrollAreaLeftTop.position.x,	0.0f));

			float  camToLimitRDist  = Vector2.Distance(new Vector2(m_tk2dCamera.transform.position.x,	0.0f), new Vector2(m_ScrollAreaRightBottom.position.x,	0.0f));

			if(isOnScrollArea)
			{
				// Near the left limit with the object to the right, or near the right limit with
				// it to the left, following moves away from the limit, so it is allowed despite
				// the bounds hit.
				if((camToLimitLDist < camToLimitRDist	&& objPos.x > camPos.x) || (camToLimitLDist >camToLimitRDist	&& objPos.x < camPos.x))
				{
					isOnScrollArea = false;
                }
			}

			// start to follow
			if(isOnScrollArea)
			{
				isStartFollow = false;
			}
			else
			{
				float  startRangeX  = screenHalfSize_Width	* (followStartRangeX	* 0.01f);
				float  startRangeY  = screenHalfSize_Hight	* (followStartRangeY	* 0.01f);

				if(anchor_distX > startRangeX	|| anchor_distY > startRangeY)
                {
					isStartFollow = true;
                }
			}

			// Stopping tests straight-line distance against a radius while starting tests a
			// per-axis rectangle, leaving a gap between the two.
			if(isStartFollow && Mathf.Abs(anchor_dist) < stopRange)
			{
				isStartFollow = false;
			}


            if (isStartFollow)
			{
				followCam.StartFollow(ObjectManager.instance.attachObject.GetColliderCenter(), m_tk2dCamera.transform, followSpeed, mOffset);

				// While the item is not being dragged, the edit arrows move along with the follow.
				if (!ObjectManager.instance.attachObject.isClickThisItem)                                   
				{
					EditAreaCtrl.instance.SetArrrowsPosition(ObjectManager.instance.attachObject.GetTransformForArrow());  
				}
            }
        }
        else if (IsFarmGatherToolDragMode && isStartAutoZoomIn == false)
        {
            // Follows the pointer's world position; this branch clamps immediately and makes no
            // exception for moving away from a limit.
            Vector3 worldObject = m_tk2dCamera.ScreenCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0f));

            camPos = m_tk2dCamera.ScreenCamera.WorldToScreenPoint(m_tk2dCamera.transform.position);
            objPos = m_tk2dCamera.ScreenCamera.WorldToScreenPoint(worldObject);

            float dist_screen_x = Mathf.Abs(camPos.x - Input.mousePosition.x);
            float dist_screen_y = Mathf.Abs(camPos.y - Input.mousePosition.y);
            float dist_screen = Vector2.Distance(camPos, objPos);


            bool isOnScrollArea = false;
            isOnScrollArea = ConstrainToBounds(true);

            if (isOnScrollArea)
            {
                isStartFollow = false;
            }
            else
            {
                float startRangeX = screenHalfSize_Width * (followStartRangeX * 0.01f);
                float startRangeY = screenHalfSize_Hight * (followStartRangeY * 0.01f);
                if (dist_screen_x > startRangeX || dist_screen_y > startRangeY)
                    isStartFollow = true;
            }

            float stopRange = screenHalfSize_Width * (followStopRangePX * 0.01f);

            if (isStartFollow && Mathf.Abs(dist_screen) < stopRange)
                isStartFollow = false;

            if (isStartFollow)
                followCam.StartFollow(worldObject, m_tk2dCamera.transform, followSpeed, mOffset);
        }
    }

    public void SetFarmGatherToolDragMode(bool mode)
    {
        // Switching the mode either way also cancels a running look-position tween.
        IsFarmGatherToolDragMode = mode;
        ClearFarmGatherToolCameraLookPos();
    }

    public void ClearFarmGatherToolCameraLookPos()
    {
        // Stops the tween only when both the flag and the coroutine handle are set.
        if (IsFarmGatherToolTargetPos == true)
        {
            if (Co_FarmGatherToolTargetPos != null)
            {
                StopCoroutine(Co_FarmGatherToolTargetPos);
                IsFarmGatherToolTargetPos = false;
                Co_FarmGatherToolTargetPos = null;
            }
        }
    }

    public void SetFarmGatherToolCameraLookPos(Vector3 adjustPos, float speed = 1.0f)
    {
        // The target is relative to the current position. StartCoroutine runs the body up to its
        // first yield, so IsFarmGatherToolTargetPos is already true when this returns.
        ClearFarmGatherToolCameraLookPos();
        Co_FarmGatherToolTargetPos = StartCoroutine(_SetFarmGatherToolCameraLookPos(transform.position + adjustPos, speed));
    }

    IEnumerator _SetFarmGatherToolCameraLookPos(Vector3 targetPos, float speed)
    {
        IsFarmGatherToolTargetPos = true;
        while (true)
        {
            // Each frame closes RealTime.deltaTime * speed of the remaining gap, about 1.7% at 60
            // fps and speed 1, until x and y are within 0.001. One more frame passes before the
            // flag clears.
            if (Mathf.Abs(targetPos.x - transform.position.x) > 0.001f || Mathf.Abs(targetPos.y - transform.position.y) > 0.001f)
            {
                transform.position = Vector3.Lerp(transform.position, targetPos, RealTime.deltaTime * speed);
                yield return null;
            }
            else
            {
                break;
            }
        }

        yield return null;
        IsFarmGatherToolTargetPos = false;
    }

    void SetZoomByTargetCenter(float delta, TileCoord topLeftCoord, TileCoord bottomRightCoord)
    {
        // Tile coords both at (0, 0) stop the auto zoom; otherwise they become world positions
        // that SetZoomByConer frames, with a roll back afterwards.
        if (topLeftCoord.Equals(new TileCoord(0, 0)) && bottomRightCoord.Equals(new TileCoord(0, 0)))
        {
            isStartAutoZoomIn = false;
            return;
        }

        Vector3 topLeftPos = RsFieldTileMgr.Get.GetWorldPosByTileCoord(topLeftCoord, eRsFieldZValue.Zero);
        Vector3 bottomRightPos = RsFieldTileMgr.Get.GetWorldPosByTileCoord(bottomRightCoord, eRsFieldZValue.Zero);

        SetZoomByConer(delta, topLeftPos, bottomRightPos, ref isStartAutoZoomIn, true);
    }


    public void FocusMoveByCorners(GameObject target, Vector3[] TargetCorners		)
    {
        // Zoom 값 구한다.
        float targetWidth = Mathf.Max(0.00001f, Mathf.Abs(TargetCorners[2].x - TargetCorners[0].x));
        
        // The Max calls guard the divisions: widths and factors below 0.00001 are raised to it.
        float origin_Zf = 1.0f / Mathf.Max(0.00001f, m_tk2dCamera.ZoomFactor);
        float camera_width = m_tk2dCamera.ScreenExtents.width;

        if(origin_Zf*targetWidth > 0.0f){

            // Equals extents width * ZoomFactor / target width, so a 5-unit target with 10 units
            // of extents at ZoomFactor 1 gives 2.
            float newZoomFactor = camera_width / (origin_Zf * targetWidth);
            FocusZoomfactor = newZoomFactor;

            RsDebug.LogError("FocusMoveByCorners [ newZoomFactor = {0} ]", newZoomFactor);
        }

        this.TargetCorners = TargetCorners;
        isStartFocusConer = true;

        // Crafting mode stays on until UpdateRollBackZoom_Craft ends it; the tween reaches the
        // corners' midpoint in FocusSpeed / 100 seconds while Update's focus branch changes the
        // zoom.
        RsUIMode.WindowCraftingDetail.isCraftingMode = true;

        Vector3 camCenterPos = (TargetCorners[1] + TargetCorners[3]) * 0.5f ; 
        camCenterPos.z = this.transform.localPosition.z;

        iTween.MoveTo(gameObject, camCenterPos, FocusSpeed*0.01f);

    }

    void StartFocusMoveByCorners(float delta, Vector3 topLeftPos, Vector3 bottomRightPos, ref bool flag, bool needRollBack, float targetZoomFactor = 0)
    {
		// A per-frame step, not per second, toward FocusZoomfactor; MoveTowards lands exactly on
		// the target, so the equality test ends it.
		float actionSpeed = FocusSpeed * 0.01f;
        if (originZoomFactor == 0.0f)
        {
            originZoomFactor = m_tk2dCamera.ZoomFactor;
            originScale = m_ZoomScale;
            originPosition = m_Transform.position;
        }

        // Same pause rule as OnZoom, checked on the factor before this frame's change.
        if (m_tk2dCamera.ZoomFactor <= m_PauseZoomFactor && tk2dSpriteAnimator.g_Paused == false)
        {
            tk2dSpriteAnimator.g_Paused = true;
        }
        else if (m_tk2dCamera.ZoomFactor > m_PauseZoomFactor && tk2dSpriteAnimator.g_Paused == true)
        {
            tk2dSpriteAnimator.g_Paused = false;
        }

        m_tk2dCamera.ZoomFactor = Mathf.MoveTowards(m_tk2dCamera.ZoomFactor, FocusZoomfactor, actionSpeed);
        if (m_tk2dCamera.ZoomFactor == FocusZoomfactor)
        {
            flag = false;
        }
    }



    void SetZoomByConer(float delta, Vector3 topLeftPos, Vector3 bottomRightPos, ref bool flag, bool needRollBack, float targetZoomFactor = 0)
    {
        // Per-second rate, 0.1 factor per second at the default speed.
        float actionSpeed = cameraMove_Speed * 0.01f * delta;
		
        if (originZoomFactor == 0.0f)
        {
            originZoomFactor = m_tk2dCamera.ZoomFactor;
            originScale = m_ZoomScale;
            originPosition = m_Transform.localPosition;
        }

        if (m_tk2dCamera.ZoomFactor <= m_PauseZoomFactor && tk2dSpriteAnimator.g_Paused == false)
        {
            tk2dSpriteAnimator.g_Paused = true;
        }
        else if (m_tk2dCamera.ZoomFactor > m_PauseZoomFactor && tk2dSpriteAnimator.g_Paused == true)
        {
            tk2dSpriteAnimator.g_Paused = false;
        }

        // get current camera screen coordinates
        Vector2 screenLeftTop = Camera.main.ScreenToWorldPoint(new Vector2(camPos.x - screenHalfSize_Width, camPos.y + screenHalfSize_Hight));
        Vector2 screenRightBottom = Camera.main.ScreenToWorldPoint(new Vector2(camPos.x + screenHalfSize_Width, camPos.y - screenHalfSize_Hight));

        //compare screen width / height by target width.height

        float sizeDist = Vector2.Distance(topLeftPos, bottomRightPos);
        float screenSizeDist = Vector2.Distance(screenLeftTop, screenRightBottom);

        // Compared as truncated integers, so diagonals of 12.3 and 12.9 count as equal. A larger
        // area zooms toward the lower range limit, a smaller one toward the upper.
        if ((int)sizeDist > (int)screenSizeDist)
        {
            m_tk2dCamera.ZoomFactor = Mathf.MoveTowards(m_tk2dCamera.ZoomFactor, m_ConvertZoomFactor.x, actionSpeed);
        }
        else
        {
            m_tk2dCamera.ZoomFactor = Mathf.MoveTowards(m_tk2dCamera.ZoomFactor, m_ConvertZoomFactor.y, actionSpeed);
        }

        // Springs the view inside the target area, treating that area as the scroll limits.
        bool isConstrined = ConstrainToCustomBounds(false, topLeftPos, bottomRightPos);
        if (isConstrined)
        {
            m_Momentum = Vector2.zero;
        }

        Vector3 middlePos = (topLeftPos + bottomRightPos) * 0.5f;
        middlePos.z = this.transform.localPosition.z;
        float distToMiddle = Vector3.Distance(middlePos, this.transform.localPosition);

        // move to target
        if(distToMiddle > 0.1f)
        {
            // Jumps straight to the centre; the next frame then sees it centred and can finish.
            this.transform.localPosition = middlePos;
        }
        else
        {
            if ((int)sizeDist == (int)screenSizeDist)
            {
                flag = false;
            }

            // The started guard stops later frames from queuing more roll backs while one waits.
            if (needRollBack && isRollBackCameraStarted == false)
                StartCoroutine(RollBackCamera(autoZoom_RollBackDelay, originZoomFactor, originScale, originPosition));
        }
    }

    private IEnumerator RollBackCamera(float delay, float factor, float scale, Vector3 offset)
    {
        // After the delay, restores zoom and local position at once and clears the recorded zoom
        // and scale so the next auto zoom records afresh.
        isRollBackCameraStarted = true;

        yield return new WaitForSeconds(delay);

        m_tk2dCamera.ZoomFactor = factor;
        m_ChangeZoomFactor = true;
        m_Transform.localPosition = offset;
        originZoomFactor = 0.0f;
        originScale = 0.0f;

        isRollBackCameraStarted = false;
    }

    public bool ConstrainToCustomBounds(bool immediate, Vector3 topLeftPos, Vector3 bottomRightPos)
    {
        // Like ConstrainToBounds but against given corners, with fixed spring strength 13, and
        // without stopping a running tween.
        if (m_Transform != null)
        {
            Vector3 constraint = CalculateConstrainOffset(topLeftPos, bottomRightPos);

            if (constraint.magnitude > 0f)
            {
                if (immediate)
                {
                    SetOffset(-constraint);
                }
                else 
                {
                    m_SpringPosition = SpringPosition.Begin(gameObject, m_Transform.position - constraint, 13.0f);
                    m_SpringPosition.ignoreTimeScale = true;
                    m_SpringPosition.worldSpace = true;
                }
                return true;
            }
        }
        return false;
    }

    //when the camera begins to focus on a target
	public void FocusTarget(GameObject target)
	{
        // Follows the target for one second with followTargetZoomfactorMax raised to
        // followFocusTargetZoomfactorMax, or to the current factor when that is 0; nothing happens
        // until followCam exists.
        if (Constants.IsStartTutorial)
        {
            RsTutorialManager.GET.OnCameraMoving = true;
        }
        if (followCam != null)
		{
			OrignfollowTargetZoomfactorMax = followTargetZoomfactorMax;

			if(followFocusTargetZoomfactorMax != 0.0f)
			{
				followTargetZoomfactorMax = followFocusTargetZoomfactorMax;
			}
			else if (m_tk2dCamera != null)
			{
				followTargetZoomfactorMax = m_tk2dCamera.ZoomFactor;
			}

			followTarget = target;
			startFollowTarget = true;

			//for 1 second only
			Invoke ("CancelFocusTarget", 1.0f);

		}
	}


    void CancelFocusTarget()
    {
		// Invoked one second after FocusTarget to restore the zoom limit and end the follow.
		followTargetZoomfactorMax = OrignfollowTargetZoomfactorMax;
		startFollowTarget = false;
        if (Constants.IsStartTutorial)
        {
            RsTutorialManager.GET.OnCameraMoving = false;
        }

    }

    public void MoveTweenToTarget(GameObject target, float moveTime = 0.4f)
    {
        // Skipped during the tutorial. The tween moves x and y to the target in moveTime seconds
        // and keeps the camera's z; each step clamps to the limits, and a clamp that moves the
        // view stops the tween.
        if (Constants.IsStartTutorial)
            return;

        onTweenToTarget = true;

        Vector3 targetPos =  new Vector3(target.transform.position.x, target.transform.position.y, this.transform.position.z);

		iTween.MoveTo(gameObject, iTween.Hash("position", targetPos, "time", moveTime, "easeType", "EaseOutuQuad", "onUpdate", "MoveTweenToUpdate", "onComplete", "MoveTweenToComplete"));
    }

    void MoveTweenToUpdate()
    {
		ConstrainToBounds(true, 13.0f);
    }

    void MoveTweenToComplete()
    {
        onTweenToTarget = false;
    }



    void CheckFollowTarget()
    {

		// While following, steps toward the target, clamps to the limits, and raises ZoomFactor by
		// Time.deltaTime per frame up to followTargetZoomfactorMax, never below
		// m_ConvertZoomFactor.x. From 0.8 with max 1.0 that takes 0.2 seconds; a factor above the
		// max is pulled down to it at once.
		if (startFollowTarget && followTarget != null && !IsFarmGatherToolTargetPos)
		{
			if (followCam == null)
			{
				followCam = new FollowCamera();
			}

			followCam.StartFollow(followTarget.transform.position, m_Transform, followTargetSpeed, mOffset);

			ConstrainToBounds(true, 13.0f);

			if (originZoomFactor == 0.0f)
			{
				originZoomFactor = m_tk2dCamera.ZoomFactor;
				originScale = m_ZoomScale;
				originPosition = m_Transform.position;
			}

			if (m_tk2dCamera.ZoomFactor <= m_PauseZoomFactor && tk2dSpriteAnimator.g_Paused == false)
			{
				tk2dSpriteAnimator.g_Paused = true;
			}
			else if (m_tk2dCamera.ZoomFactor > m_PauseZoomFactor && tk2dSpriteAnimator.g_Paused == true)
			{
				tk2dSpriteAnimator.g_Paused = false;
			}

			float updateZoomfactorLimit = Mathf.Clamp(m_tk2dCamera.ZoomFactor + Time.deltaTime, m_ConvertZoomFactor.x, followTargetZoomfactorMax);

			if (m_tk2dCamera.ZoomFactor != updateZoomfactorLimit)
			{
				m_tk2dCamera.ZoomFactor = updateZoomfactorLimit;
				m_ChangeZoomFactor = true;
			}
			else
			{
				// Once the zoom sits at its limit, leftover pan momentum is dropped each frame.
				m_Momentum = Vector2.zero;
			}
		}

    }




    public void OnScroll(float delta)
    {
		// do not zoom if tutorial
		if (Constants.IsStartTutorial) return;
		
        // Acts only while the component is enabled and its object active.
        if (base.enabled && gameObject.activeInHierarchy)
        {
                OnZoom(delta * scrollWheelFactor);
        }
    }

    public void OnZoom(float delta)
    {
        // Applies a zoom delta, clamps ZoomFactor to the mode's range plus buffer, swaps farm
        // animations when crossing the normal minimum, then clamps the view.
        if (currentPlatform == RuntimePlatform.Android)
            delta *= tk2dCamera.PIXEL_SIZE;

        // A higher screenComparePercent zooms faster, the reverse of MoveDelta's pan scaling.
        delta *= m_ZoomSpeed * 0.1f * screenComparePercent;

        if (m_tk2dCamera.ZoomFactor <= m_PauseZoomFactor && tk2dSpriteAnimator.g_Paused == false)
        {
                tk2dSpriteAnimator.g_Paused = true;
        }
        else if (m_tk2dCamera.ZoomFactor > m_PauseZoomFactor && tk2dSpriteAnimator.g_Paused == true)
        {
                tk2dSpriteAnimator.g_Paused = false;
        }

        // With default ranges (1, 1) and buffer (0.2, 0.5), normal play allows 0.8 to 1.5; skin
        // edit and screenshot use their own pairs with no lower buffer.
        float tf = Mathf.Clamp(m_tk2dCamera.ZoomFactor + delta, Mathf.Max(m_ConvertZoomFactor.x - ZoomBuffer.x, 0.125f), m_ConvertZoomFactor.y + ZoomBuffer.y);

        if (ObjectManager.instance.isSkinEditMode)
        {
            tf = Mathf.Clamp(m_tk2dCamera.ZoomFactor + delta, m_ConvertZoomFactor_Skin.x, m_ConvertZoomFactor_Skin.y + ZoomBuffer.y);
        }
        else
        {
            if (RsUIMode.Current == eRsUIMode.Screenshot)
            {
                tf = Mathf.Clamp(m_tk2dCamera.ZoomFactor + delta, m_ConvertZoomFactor_Capture.x, m_ConvertZoomFactor_Capture.y + ZoomBuffer.y);
            }
        }


        if (m_tk2dCamera.ZoomFactor != tf)
        {
            m_tk2dCamera.ZoomFactor = tf;
            m_ChangeZoomFactor = true;
        }

        // The animation swap applies only in normal play, and OnZoomSpringMode makes each crossing
        // fire once.
        if (ObjectManager.instance.isSkinEditMode == false && RsUIMode.Current != eRsUIMode.Screenshot)
        {
            if (m_tk2dCamera.ZoomFactor < m_ConvertZoomFactor.x)
            {
                if (OnZoomSpringMode == false)
                {
                    OnZoomSpringMode = true;
                    ObjectManager.instance.SetFarmingCompleteObjAnimation(ZenteDex.GameData.Ref_AnimationLists.farm_idle03);
                }
            }
            else
            {
                if (OnZoomSpringMode == true)
                {
                    OnZoomSpringMode = false;
                    ObjectManager.instance.SetFarmingCompleteObjAnimation(ZenteDex.GameData.Ref_AnimationLists.farm_stand03);
                }
            }
        }

        // Zooming changes the visible area, so the view is clamped again unless dragEffect is
        // None.
        if (dragEffect != UIDragObject.DragEffect.None)
        {
            bool constrained = ConstrainToBounds(true);

            if (constrained)
            {
                m_Momentum = Vector2.zero;
            }
        }
    }

    public Vector3 GetCenterPosition()
    {
        // Uses the fixed pixel (400, 240) whatever the real screen size is.
        return m_tk2dCamera.ScreenCamera.ScreenToWorldPoint(new Vector3(400.0f, 240.0f, 0.0f));
    }

    public void ConvertWorldToUI(Transform target, Vector2 dest)
    {
        ConvertWorldToUI(target, dest, Vector2.zero);
    }

    public void ConvertWorldToUI(Transform target, Transform dest, Vector2 offset)
    {
        ConvertWorldToUI(target, dest.position, offset);
    }

    public void ConvertWorldToUI(Transform target, Vector3 dest, Vector2 offset)
    {
        // Maps the target's world position into the viewport of its layer's camera, then into
        // world space of this object's layer camera, and moves this object there with z 0.
        Camera camF = NGUITools.FindCameraForLayer(target.gameObject.layer);
        Camera camT = NGUITools.FindCameraForLayer(gameObject.layer);

        Vector3 viewportPoint = camT.ViewportToWorldPoint(camF.WorldToViewportPoint(target.transform.position));
        viewportPoint.z = 0.0f;
        transform.position = viewportPoint;
    }

    public Vector3 GetPositionUIToWorld()
    {
        return m_tk2dCamera.ScreenCamera.ScreenToWorldPoint(UICamera.currentTouch.pos);
    }

    public Vector3 GetPositionUIToWorld(Vector2 postion)
    {
        return m_tk2dCamera.ScreenCamera.ScreenToWorldPoint(postion);
    }

    public Bounds OrthographicBounds(Camera camera)
    {
        // Size along z is 0; orthographicSize 5 on a 1080x1920 screen gives a 5.625 by 10 box
        // centred on the camera.
        float screenAspect = (float)Screen.width / (float)Screen.height;
        float cameraHeight = camera.orthographicSize * 2;
        Bounds bounds = new Bounds(camera.transform.position, new Vector3(cameraHeight * screenAspect, cameraHeight, 0));
        return bounds;
    }

    public bool IsContainCameraBound(Vector3 pos)
    {
        Vector3 screenPos = Camera.main.WorldToScreenPoint(pos);
        // Edges count as inside; a negative screen z means the point lies behind the camera.
        if (screenPos.x < 0 || screenPos.y < 0 || screenPos.z < 0 || screenPos.x > Camera.main.pixelWidth || screenPos.y > Camera.main.pixelHeight)
        {
            return false;
        }
        return true;
    }

    //timer based rolling back method for skin edit
    public void SetCameraZoomMax(ZoomMaxType type)
    {
        // Places the camera at a fixed local position for the mode, shared by BASIC and EDIT_SKIN,
        // and hands the zoom to UpdateZoomMax through startZoomMax_EditSkin.
        CurrentZoommaxType = type;

        if (type == ZoomMaxType.BASIC)
        {
            m_Transform.localPosition = new Vector3(0, 4.7f, -100);
        }
        else if (type == ZoomMaxType.CAPTURE)
        {
            m_Transform.localPosition = new Vector3(0, -7.7f, -100);
        }

        startZoomMax_EditSkin = true;
    }

    void UpdateZoomMax()
    {
        // Moves toward the skin or capture minimum at ZoomSpeed_EditSkin per second (2 by default)
        // and ends on exact arrival.
        if (CurrentZoommaxType == ZoomMaxType.BASIC)
        {
            m_tk2dCamera.ZoomFactor = Mathf.MoveTowards(m_tk2dCamera.ZoomFactor, m_ConvertZoomFactor_Skin.x, Time.deltaTime * ZoomSpeed_EditSkin);

            if (m_tk2dCamera.ZoomFactor == m_ConvertZoomFactor_Skin.x)
            {
                startZoomMax_EditSkin = false;
            }

        }
        else if (CurrentZoommaxType == ZoomMaxType.CAPTURE)
        {

            m_tk2dCamera.ZoomFactor = Mathf.MoveTowards(m_tk2dCamera.ZoomFactor, m_ConvertZoomFactor_Capture.x, Time.deltaTime * ZoomSpeed_EditSkin);

            if (m_tk2dCamera.ZoomFactor == m_ConvertZoomFactor_Capture.x)
            {
                startZoomMax_EditSkin = false;
            }
        }
    }


    public void RollBackZoom() {
        // Does nothing unless Awake recorded a positive zoom; otherwise tweens toward tempCamPos
        // and lets UpdateRollBackZoom restore the zoom.
        if (tempZoomfactor > 0)
        {
            iTween.MoveTo(gameObject, tempCamPos, FocusSpeed*0.01f);
            startRollBackZoom = true;
        }
    }

    void UpdateRollBackZoom()
    {
        m_tk2dCamera.ZoomFactor = Mathf.MoveTowards(m_tk2dCamera.ZoomFactor, tempZoomfactor, Time.deltaTime * ZoomSpeed_EditSkin);

        // Because of >=, a roll back that starts above tempZoomfactor finishes on its first frame
        // and snaps to it; from below it eases up at ZoomSpeed_EditSkin per second.
        if (m_tk2dCamera.ZoomFactor >= tempZoomfactor)
        {
            startRollBackZoom = false;

            m_tk2dCamera.ZoomFactor = tempZoomfactor;
            m_ZoomScale = tempZoomScale;
            m_ZoomVector = tempZoomVector;

            m_ChangeZoomFactor = true;
        }

    }

    void UpdateRollBackZoom_Craft()
    {
        m_tk2dCamera.ZoomFactor = Mathf.MoveTowards(m_tk2dCamera.ZoomFactor, originZoomFactor, Time.deltaTime * ZoomSpeed_EditSkin);

        // From above it eases down; from below it snaps on the first frame. Clearing the recorded
        // state lets the next focus record again.
        if (m_tk2dCamera.ZoomFactor <= originZoomFactor)
        {
            startRollBackZoom_Craft = false;
            m_ChangeZoomFactor = true;

            originZoomFactor = 0.0f;
            originScale = 0.0f;
            originPosition = Vector3.zero;


            RsUIMode.WindowCraftingDetail.isCraftingMode = false;
        }

    }



    public void RollBackZoom_Craft(Vector3 pos){

        // The tween lasts FocusSpeed / 100 seconds while Update's craft branch restores the zoom.
        iTween.MoveTo(gameObject, pos, FocusSpeed*0.01f);

        startRollBackZoom_Craft = true;
    }

    public void RollBackCamera_Carft()
    {
        // Reads originPosition now, before UpdateRollBackZoom_Craft resets it to zero.
        RollBackZoom_Craft(originPosition);

    }

    //Gizmos
    //gizmo for Dynamic Camera
    void OnDrawGizmos()
    {
        // Draws the follow stop circle, the start rectangle, a line to any attached object and the
        // focus corners in red; it also rewrites the shared half-screen fields the follow checks
        // use.
        if (showCameraGizmo == true)
        {
            screenHalfSize_Width = Camera.main.pixelWidth * 0.5f;
            screenHalfSize_Hight = Camera.main.pixelHeight * 0.5f;

            float startRangeX = screenHalfSize_Width * (followStartRangeX * 0.01f);
            float startRangeY = screenHalfSize_Hight * (followStartRangeY * 0.01f);
            float stopRange = screenHalfSize_Width * (followStopRangePX * 0.01f);

            // Half width minus the stop distance gives a pixel whose world x lies the stop
            // distance from a centred camera, which sets the circle radius.
            stopRange = screenHalfSize_Width - stopRange;

            Gizmos.color = gizmoColor;
            Vector2 _screenStopArea = Camera.main.ScreenToWorldPoint(new Vector2(stopRange, stopRange));
            Vector3 _transpos = transform.position;
            _transpos.z = 0;
            Gizmos.DrawWireSphere(_transpos, Mathf.Abs(_transpos.x - _screenStopArea.x));

            Vector2 _screenCam = Camera.main.WorldToScreenPoint(transform.position);
            Vector2 screenLeftTop = Camera.main.ScreenToWorldPoint(new Vector2(_screenCam.x - startRangeX, _screenCam.y + startRangeY));
            Vector2 screenRightBottom = Camera.main.ScreenToWorldPoint(new Vector2(_screenCam.x + startRangeX, _screenCam.y - startRangeY));

            //0, 2
            // 1, 3
            Gizmos.DrawLine(screenLeftTop, new Vector2(screenRightBottom.x, screenLeftTop.y));
            Gizmos.DrawLine(screenLeftTop, new Vector2(screenLeftTop.x, screenRightBottom.y));

            Gizmos.DrawLine(screenRightBottom, new Vector2(screenLeftTop.x, screenRightBottom.y));
            Gizmos.DrawLine(screenRightBottom, new Vector2(screenRightBottom.x, screenLeftTop.y));

            if (ObjectManager.instance != null && ObjectManager.instance.attachObject != null)
            {
                Gizmos.DrawWireSphere(ObjectManager.instance.attachObject.GetColliderCenter(), 0.2f);
                Gizmos.DrawLine(transform.position, ObjectManager.instance.attachObject.GetColliderCenter());
                Gizmos.DrawWireSphere(transform.position, 0.2f);
            }


            if (TargetCorners != null && TargetCorners.Length > 0)
            {
                Gizmos.color = Color.red;
                Vector2 _targetCorner_0 = TargetCorners[1];
                Vector2 _targetCorner_2 = TargetCorners[3];

                Gizmos.DrawLine(_targetCorner_0, new Vector2(_targetCorner_2.x, _targetCorner_0.y));
                Gizmos.DrawLine(_targetCorner_0, new Vector2(_targetCorner_0.x, _targetCorner_2.y));

                Gizmos.DrawLine(_targetCorner_2, new Vector2(_targetCorner_0.x, _targetCorner_2.y));
                Gizmos.DrawLine(_targetCorner_2, new Vector2(_targetCorner_2.x, _targetCorner_0.y));
            }

        }
    }
}
