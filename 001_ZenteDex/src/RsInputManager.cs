/*
 * Each frame, while no UI window batch is running and the game status is playing, turns mouse or
 * touch input into TouchPhase values and hands them to EventControll. On Began it picks the
 * pressed depth checker and records the tile under the pointer. On Moved it cancels that selection
 * and drags the camera. On Ended it releases the selection and, when the release lands on the same
 * floor tile as the press, moves the room character there. The select* fields carry state from
 * Began to Ended and are cleared at Ended, and OnInputEvent subscribers are notified unless the
 * tutorial stop flag is set.
 */
using System;

using UnityEngine;

public class RsInputManager : MonoBehaviour
{
	public	static		RsInputManager						instance					= null;
	public	static		event		Action<eRsInputEvent, object>			OnInputEvent;
	
	public	Vector2			delta						= Vector2.zero;
	public	GameObject		selectObject				= null;
	
	public	string			infoMsg						= string.Empty;

	public	RsFieldDepthChecker	selectDepthChecker			= null;
	protected	RsFieldTileInfo		selectTileInfo				= null;
	protected	TileCoord			selectTileCoord				= new TileCoord();
	protected	TileCoord			selectFloorCoord			= new TileCoord();
	protected	bool				selectDepthCheckerCanceled	= false;
	
	public	bool			OnTouch						= false;
	public	TouchPhase		phase						= TouchPhase.Ended;
	public	float			pressTime					= 0.0f;
	public	float			moveCheckRange				= 1.0f;
	
	private	bool			isMobile					= false;
	
	private	Vector2			lastPos						= Vector2.zero;
	private	float			touchTime					= 0.0f;
	private	Vector2			currentPos					= Vector2.zero;
	private	Vector2			deltaPos					= Vector2.zero;
	private	int				lastTouchCount				= 0;
	
	private	int				Layer_UI					= 0;
	private	int				Layer_Common				= 0;
	private	int				Layer_Dialog				= 0;
	//튜토리얼 쪽에서만 쓰이는 터치 제어 플래그
	private bool StopTouch_ByTutorial = false;
	#region Unity Event
	void Awake()
	{
		instance		= this;

		// Only Android counts as mobile, so every other platform, iPhone included, is read through
		// CheckMouseInput.
		if( Application.platform == RuntimePlatform.Android )
		{
			isMobile	= true;
		}
		else
		{
			isMobile	= false;
		}
		
		Layer_UI		= LayerMask.NameToLayer("UI");
		Layer_Common	= LayerMask.NameToLayer("UI_Common");
		Layer_Dialog	= LayerMask.NameToLayer("UI_Dialog");
		}
	
	void Update()
	{
		if( RsUIWindow.mUseShowHideBatchCoroutine == false &&
			RsUIWindow.mUseShowHideBatchProcessing == false &&
			RsGlobalGameStatusMgr.Get.CurrentStatusIsPlaying == true )
		{
			if( isMobile == false )
			{
				CheckMouseInput();
			}
			else
			{
				CheckTouchInput();
			}			
		}
	}
	#endregion
	
	#region Method
	/// <summary>
	/// Field input is allowed only when UICamera's selected object is named like the room camera or
	/// a flat tile; with no selected object at all, the pointer also counts as over UI.
	/// </summary>
	public bool IsOverUI()
	{
		bool		isOverUI	= false;
		
		if( UICamera.selectedObject != null )
		{
			isOverUI	= !( UICamera.selectedObject.name.StartsWith("Room_Camera") || UICamera.selectedObject.name.StartsWith("normal_flatTile"));
		}
		else
		{
			isOverUI	= true;
		}

		return isOverUI;
	}
	
	public bool IsOverDialog()
	{
		if( UICamera.selectedObject != null )
		{
			return ( UICamera.selectedObject.layer == Layer_Dialog );			
		}
		
		return false;
	}
	
	void CheckMouseInput()
	{
		if( Input.GetMouseButton(0) )
		{
			if( Input.GetMouseButtonDown(0) )
			{
				phase		= TouchPhase.Began;
				OnTouch		= true;
				lastPos		= Input.mousePosition;				
				EventControll(phase, Vector2.zero);
			}
			else if( Input.GetMouseButtonUp(0) )
			{
				phase		= TouchPhase.Ended;
				EventControll(phase, Vector2.zero);
				OnTouch		= false;
			}

			if( OnTouch )
			{
				// The delta is last minus current, so it points opposite to the pointer's
				// movement: from (100,100) to (103,100) it gives (-3,0), which exceeds a
				// moveCheckRange of 1 and makes the phase Moved.
				delta		=  lastPos - (Vector2) Input.mousePosition;
				lastPos		= Input.mousePosition;
				pressTime	= Time.time - touchTime;
				if( Mathf.Abs( delta.x ) > moveCheckRange
					|| Mathf.Abs( delta.y ) > moveCheckRange )
				{
					phase		= TouchPhase.Moved;
					pressTime	= 0.0f;
				}
				else
				{
					phase		= TouchPhase.Stationary;			
					}					
				}
			// Sent on every held frame, including right after Began; Stationary has no case in
			// EventControll, so a still press does nothing here.
			EventControll(phase, delta);			
		}
		else
		{
			// A release is reported once, because phase stays Ended until the next press.
			if( phase != TouchPhase.Ended )
			{
				phase		= TouchPhase.Ended;
				EventControll(phase, Vector2.zero);
				OnTouch		= false;
			}
		}			
	}
		
	void CheckTouchInput()
	{
		// lastTouchCount stays at 2 after a multi-finger gesture, so a finger left on the screen
		// after a pinch is ignored until every touch lifts and the count is reset to 0.
		if( lastTouchCount < 2 && Input.touchCount == 1 )
		{
			lastTouchCount = 1;
			if( Input.GetMouseButtonDown(0) )
			{
				phase			= TouchPhase.Began;
				OnTouch			= true;
				lastPos			= Input.mousePosition;			
				EventControll(phase, Vector2.zero);
			}
			else if( Input.GetMouseButtonUp(0) )
			{
				phase			= TouchPhase.Ended;
				EventControll(phase, Vector2.zero);
				OnTouch			= false;
			}

			if( OnTouch )
			{
				delta			= lastPos - (Vector2) Input.mousePosition;
				lastPos			= Input.mousePosition;
				pressTime		= Time.time - touchTime;

				if( Mathf.Abs( delta.x ) > moveCheckRange 
					|| Mathf.Abs( delta.y ) > moveCheckRange )
				{
					phase		= TouchPhase.Moved;
					pressTime	= 0.0f;
				}
				else
				{
					phase		= TouchPhase.Stationary;			
				}
			}
			EventControll(phase, delta);

		}
		else if( Input.touchCount == 0 )
		{
			lastTouchCount = 0;
			if( phase != TouchPhase.Ended )
			{
				phase		= TouchPhase.Ended;
				EventControll(phase, Vector2.zero);
				OnTouch		= false;
			}
		}
		else if( Input.touchCount > 1 )
		{
			// Ended is repeated on every frame with two or more touches; after the first one, the
			// selection fields are already cleared.
			phase				= TouchPhase.Ended;
			lastTouchCount		= 2;
			EventControll(phase, Vector2.zero);
		}

		// Plain status text for display; it is rebuilt on every touch frame.
		infoMsg = "Touch Count = " + Input.touchCount;
		infoMsg += " / Phase =" + phase;
	}
		
	//튜토리얼 쪽에서만 쓰이는 터치 제어 함수
	public bool GetStopTouch()
	{
		return StopTouch_ByTutorial;
	}
	public void SetStopTouch(bool flag)
	{
		StopTouch_ByTutorial = flag;
	}
	void EventControll(TouchPhase mPhase, Vector2 delta)
	{
		switch( mPhase )
		{
			case TouchPhase.Began :
				// A press over UI records no touchTime and no selection, so a later Ended finds
				// nothing selected.
				if( IsOverUI() == true )
				{
					break;
				}
				
				touchTime	= Time.time;
				
				ShotRayCast(lastPos);
				
				// Whatever ShotRayCast stored in selectDepthChecker is replaced here, either by
				// the checker that was hit or by null.
				RsFieldDepthChecker		depthChecker	= RsFieldDepthChecker.ShotRayCastToDepthCheker( lastPos, eRsRayCastKind.Normal );	// 터치한 위치에 있는 depth checker 확인
				
				if( depthChecker != null )
				{
					if( null != OnInputEvent && false == StopTouch_ByTutorial )
						OnInputEvent(eRsInputEvent.OnDown_FieldDepthChecker, depthChecker);
					
					selectDepthChecker	= depthChecker;
					selectDepthChecker.OnDownObject();
				}
				else
				{
					selectDepthChecker		= null;
					if( null != OnInputEvent && false == StopTouch_ByTutorial )
						OnInputEvent(eRsInputEvent.OnDown_Ground, null);				
				}
				
				if( RsFieldTileMgr.Get != null )
				{
					// The pressed tile and floor coordinate are kept so Ended can check that the
					// release happened on the same tile.
					selectTileInfo			= RsFieldTileMgr.Get.GetTileInfoByScreenPos( lastPos, ref selectTileCoord, ref selectFloorCoord );
				}
				
				break;
				
			case TouchPhase.Moved :
				// Drags over a dialog still move the camera, even though a dialog also counts as
				// UI.
				if( IsOverUI() == true && IsOverDialog() == false )
				{
					break;
				}
				
				touchTime									= Time.time;
				// During the tutorial the checker is not released and the cancel flag stays false,
				// but the selection is still dropped.
				if( selectDepthChecker != null
					&& true != Constants.IsStartTutorial)
				{
					selectDepthChecker.OnReleaseObject(true);
					selectDepthCheckerCanceled = true;
				}
				selectDepthChecker							= null;
				
				CameraCtrl.instance.OnDragCamera(delta);	// Depth checker 위에서 떼지 않고 움직였다면 카메라 움직이기
				
				if( null != OnInputEvent && false == StopTouch_ByTutorial )
					OnInputEvent(eRsInputEvent.OnDragMove, null);
				
				break;
				
			case TouchPhase.Ended :
				touchTime																	= 0.0f;
				pressTime																	= 0.0f;
				
				bool																		isComplete	= false;
				
				if( selectDepthChecker != null )
				{
					if( null != OnInputEvent && false == StopTouch_ByTutorial )
						OnInputEvent(eRsInputEvent.OnDownUp_FieldDepthChecker, selectDepthChecker);
					
					// A true result means the checker handled the release itself, which skips the
					// ground-tap handling below.
					isComplete																= selectDepthChecker.OnReleaseObject(false);
				}
				
				// A ground drag that never selected a checker leaves the cancel flag false, so it
				// still counts as a tap if the press and release hit the same floor tile.
				if( isComplete == false && selectTileInfo != null && false == selectDepthCheckerCanceled)
				{
					if( null != OnInputEvent && false == StopTouch_ByTutorial )
						OnInputEvent(eRsInputEvent.OnDownUp_Ground, null);
					
					if (ObjectManager.instance.isEditMode == false) {
						TileCoord																tileCoord;
						tileCoord																= new TileCoord();
						TileCoord															floorTileCoord;
						floorTileCoord											= new TileCoord();
						RsFieldTileInfo										releaseTileInfo			= RsFieldTileMgr.Get.GetTileInfoByScreenPos(lastPos, ref tileCoord, ref floorTileCoord);
	
						// Compares references, so the release must resolve to the very tile object
						// found at Began as well as the same floor coordinate.
						if ((object)selectTileInfo == (object)releaseTileInfo && floorTileCoord.Equals(selectFloorCoord)) {
							RsObjectHandler objectHandler = RsObjectHandler.UniqueRoomCharHandler;
							if (objectHandler != null && StopTouch_ByTutorial == false) {
								RsDebug.Log(eRsDebug.AnimObject, "RsInputManager.EventControl.Ended [ FloorTileCoord = {0} ]", new object[] { selectFloorCoord });
								RsObjectHandler.eMoveResult result = objectHandler.Move(selectFloorCoord);
								if (ObjectManager.instance != null && ObjectManager.instance.isFriendHome == true) {
									RsObjectHandler userHandler = RsObjectHandler.UniqueRoomFriendHandler;
									// The friend character follows only when the move result
									// includes the MoveByPath flag, walking to a nearby walkable
									// tile around the target.
									if (userHandler != null && userHandler.CharObj != null && (result & RsObjectHandler.eMoveResult.MoveByPath) == RsObjectHandler.eMoveResult.MoveByPath) {
										TileCoord moveTo;
										if (RsFieldTileMgr.Get.GetNearWalkableTileCoord(eRsWalkableKind.CharObject, selectFloorCoord, userHandler.CharObj.MyCoord, 3, 30, out moveTo)) {
											userHandler.Move(moveTo, null, 1.0f);
										}
									}
								}
							}

						}
					}
				}

				selectTileInfo			= null;
				selectDepthChecker		= null;
				selectDepthCheckerCanceled = false;

				break;
		}
	}

	void ShotRayCast(Vector3 pos)
	{
		// Works only in FLAT view mode. The 2D ray follows the camera ray through the screen
		// point, and a miss leaves the selection untouched.
		if (ObjectManager.instance.CurrentViewMode != ViewModeType.FLAT)
			return;
		
		RaycastHit2D hit;
		Ray ray			= Camera.main.ScreenPointToRay(pos);
		hit				= Physics2D.Raycast(ray.origin, ray.direction, 100000000f);
		if (hit)
		{
			selectObject = hit.collider.gameObject;
			
		    if (selectObject.transform.tag == "FLAT_TILE") 
			{
				// Nothing is selected from a flat tile while an object is attached. Otherwise the
				// previously picked furniture goes back to flat mode before the new one switches
				// to normal mode and becomes the selected checker.
				if (ObjectManager.instance.attachObject == null)
				{
					if (lastSelectObject != null)
						lastSelectObject.SetFlatMode();
					
					FlatTileCtrl FT	= selectObject.GetComponent<FlatTileCtrl>();
					lastSelectObject	= FT.furniture;
					lastSelectObject.SetNormalMode();
					selectDepthChecker = lastSelectObject;
					lastSelectObject.isSelectFromFlatTile = true;
					selectDepthChecker.OnDownObject();
				}
			}
			else
			{	
				lastSelectObject = null;
				selectDepthChecker = null;
			}
		}
	}
			
	#endregion
	/// <summary>
	/// Remembers the furniture picked from a flat tile so the next pick can return it to flat mode.
	/// </summary>
	private RsPlacementObject lastSelectObject;
	
	public RsFieldTileInfo GetSelectTileInfo()
	{
		return selectTileInfo;
	}
}
