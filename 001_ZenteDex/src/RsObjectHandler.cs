/*
 * Spawns and shows either a character (the player, a friend, an NPC or a custom look) or a field
 * or farm object under this GameObject, picked by DisplayType, for UI or field display. Each
 * handler adds itself to a static registry keyed by DisplayType in Awake and leaves it in
 * OnDestroy, and static helpers walk that registry to despawn, re-init or toggle titles.
 * SpawnObject resolves the ID and look and takes an object from the user manager or the prefab
 * pool. It then applies the start animation, color, layer, parenting, NGUI rect, clipping and
 * sorting order. Update keeps the spawned object's transform and the off-screen indicator in sync,
 * and LateUpdate places the balloon dialog. Movement methods use the tile manager's path finder
 * and report what happened as eMoveResult flags.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Spine;
using ZenteDex;
using ZenteDex.GameData;

// Char 캐릭터, Field오브젝트 등을 UI에 노출하기 위한 일체형 스크립트
public class RsObjectHandler : MonoBehaviour
{
	//--------------------- Delegate & Callback ---------------------

	// OnSkelAnimEvent
	public void OnSkelAnimEvent(eSkelAnimEvent animEvent, Ref_AnimationLists prevState, Ref_AnimationLists nextState)
	{
		// Runs only outside the tutorial. When a stand01 or stand02 animation completes on the
		// handler held as UniqueRoomCharHandler, it shows a random idea script in the Idea dialog,
		// using that script's own removal time.
		if( Constants.IsStartTutorial == false )
		{
			if (animEvent == eSkelAnimEvent.Complete)
			{
				if (prevState == Ref_AnimationLists.stand01 || prevState == Ref_AnimationLists.stand02)
				{
					if (this == UniqueRoomCharHandler)
					{
						List<DBC_IdeaScript> ideaScripts = DBC_IdeaScript.GetAll();
						if (ideaScripts != null && ideaScripts.Count > 0)
						{
							// Random.Range with int arguments excludes the maximum, so the index
							// is always a valid one; with 3 scripts it picks 0, 1 or 2.
							DBC_IdeaScript script = ideaScripts[UnityEngine.Random.Range(0, ideaScripts.Count)];
							if (script != null)
							{
								SetDialogText(eDialogKind.Idea, script.Desc, script.RemoveTime);
							}
						}
					}
				}
			}
		}
	}

	//--------------------- Static Enum & Class ---------------------

	public enum eDisplay
	{
		/// <summary>
		/// MyChar and CloneMyChar both read the player's own char data in ObjectID and ObjectLook.
		/// CustomCharWithID, RandomTestChar and VisitChar read CustomCharLook, which
		/// InitCustomObject sets.
		/// </summary>
		MyChar = 0,
		Friend,
		Npc,
		CloneMyChar,
		CustomCharWithID,
		FieldObject,
		FarmObject,
		RandomTestChar,
		VisitChar,
	}
	
	/// <summary>
	/// Bit flags combined into SpawnOption; each Is* property below tests one bit.
	/// </summary>
	[System.Flags]
	public enum eOption
	{
		UsePool				= 1 << 0,
		AttachToChild		= 1 << 1,
		ClippingByNGUI		= 1 << 2,
		UnDefined0			= 1 << 3,
		UnDefined1			= 1 << 4,
		AlwaysUpdateTransfromRect	= 1 << 5,
		TransformByUIRect	= 1 << 6,
		UseColor			= 1 << 7,
	}
	
	/// <summary>
	/// With the default SpawnOption of UsePool | AttachToChild, IsUsePool and IsAttachToChild start
	/// true and every other property starts false.
	/// </summary>
	public bool IsAttachToChild { get { return (SpawnOption & eOption.AttachToChild) == eOption.AttachToChild ? true : false; } }
	public bool IsUsePool { get { return (SpawnOption & eOption.UsePool) == eOption.UsePool ? true : false; } }
	public bool IsClippingByNGUI { get { return (SpawnOption & eOption.ClippingByNGUI) == eOption.ClippingByNGUI ? true : false; } }
	public bool IsTransformByUIRect { get { return (SpawnOption & eOption.TransformByUIRect) == eOption.TransformByUIRect ? true : false; } }
	public bool IsUseColor { get { return (SpawnOption & eOption.UseColor) == eOption.UseColor ? true : false; } }
	public bool IsAlwaysUpdateTransformRect { get { return (SpawnOption & eOption.AlwaysUpdateTransfromRect) == eOption.AlwaysUpdateTransfromRect; } }


	/// <summary>
	/// State of a start animation request. WaitSpawn means SettingStartAnimInfo ran before any
	/// object existed, so SpawnObject replays the stored Setting_* values. SettingComplete means
	/// the request was applied. With None, SpawnObject uses StartAniState for characters or the
	/// placement UI animation for field objects.
	/// </summary>
	protected enum eAnimSettingState
	{
		None = 0,
		WaitSpawn,
		SettingComplete,
	}

	/// <summary>
	/// Registry entry that wraps one handler inside a HandlerDic list.
	/// </summary>
	public class RegisterData
	{
		public RsObjectHandler Handler;

		//------------------------------------------------------//
		public RegisterData( RsObjectHandler handler )
		{
			Handler = handler;
		}
	}

	//------------------------------------------------------//
	protected bool IsRegistered = false;
	/// <summary>
	/// Chooses where ObjectID and ObjectLook come from and which registry bucket the handler sits
	/// in. Change it at runtime through SetDisplayType so the bucket follows the value.
	/// </summary>
	public eDisplay DisplayType = eDisplay.CloneMyChar;

	[RsBitMask(typeof(eOption))]
	public eOption SpawnOption = ( eOption.UsePool | eOption.AttachToChild );

	/// <summary>
	/// ObjectID reads DisplayNpcID, DisplayFieldObjectID or DisplayFarmObjectID only when
	/// DisplayType is Npc, FieldObject or FarmObject respectively.
	/// </summary>
	[RsDisplayAttribute("DisplayType", (int)eDisplay.Npc, RsDisplayAttribute.eOperatorKind.Equal, eRsEditorPopup.dbcNpcData, true, true)]	public int DisplayNpcID;
	[RsDisplayAttribute("DisplayType", (int)eDisplay.FieldObject, RsDisplayAttribute.eOperatorKind.Equal, eRsEditorPopup.dbcPlacementObject, true, true)]	public int DisplayFieldObjectID;
	[RsDisplayAttribute("DisplayType", (int)eDisplay.FarmObject, RsDisplayAttribute.eOperatorKind.Equal, eRsEditorPopup.dbcFarmingObject, true, true)] public int DisplayFarmObjectID;
	
	

	
	/// <summary>
	/// SpawnObject copies these rects and softness values onto each RsRendererClippingByNGUI when
	/// ClippingByNGUI is set and at least one rect is non-null. Otherwise the rects are cleared and
	/// the clipping components are disabled.
	/// </summary>
	[RsDisplayAttribute("SpawnOption", typeof(eOption), RsDisplayAttribute.eValueKind.EnumOr, true, (int)eOption.ClippingByNGUI)]
	public UIRect ClippingRectFirst;

	[RsDisplayAttribute("SpawnOption", typeof(eOption), RsDisplayAttribute.eValueKind.EnumOr, true, (int)eOption.ClippingByNGUI)]
	[RsDisplayAttribute("ClippingRectFirst", typeof(UIPanel), false)]
	public Vector2 ClippingFirstSoftness = new Vector2();

	[RsDisplayAttribute("SpawnOption", typeof(eOption), RsDisplayAttribute.eValueKind.EnumOr, true, (int)eOption.ClippingByNGUI)]
	public UIRect ClippingRectSecond;

	[RsDisplayAttribute("SpawnOption", typeof(eOption), RsDisplayAttribute.eValueKind.EnumOr, true, (int)eOption.ClippingByNGUI)]
	[RsDisplayAttribute("ClippingRectSecond", typeof(UIPanel), false)]
	public Vector2 ClippingSecondSoftness = new Vector2();
	
	/// <summary>
	/// SpawnObject passes these to SetTransformByNGUIRect, and so does every Update when
	/// AlwaysUpdateTransfromRect is also set. TargetNGUIRectKind also selects which UI animation a
	/// placement object plays.
	/// </summary>
	[RsDisplayAttribute("SpawnOption", typeof(eOption), RsDisplayAttribute.eValueKind.EnumOr, true, (int)eOption.TransformByUIRect)] public UIRect TransformRect;
	[RsDisplayAttribute("SpawnOption", typeof(eOption), RsDisplayAttribute.eValueKind.EnumOr, true, (int)eOption.TransformByUIRect)] public eNGUIRectKind TargetNGUIRectKind;
	
	/// <summary>
	/// Applied by SpawnObject through SettingVisibleColor only when UseColor is set. DespawnObject
	/// sets the spawned objects back to white.
	/// </summary>
	[RsDisplayAttribute("SpawnOption", typeof(eOption), RsDisplayAttribute.eValueKind.EnumOr, true, (int)eOption.UseColor)]
	public Color VisibleColor = new Color( 1.0f, 1.0f, 1.0f, 1.0f );

	/// <summary>
	/// The WeakReference keeps this static slot from holding the handler alive, and the getter
	/// returns null once the target is gone.
	/// </summary>
	static WeakReference mWeakUniqueRoomCharHandler = null;
	/// <summary>
	/// Setting a non-null value swaps the weak reference only when it points at a different
	/// handler, and setting null clears it. Register fills the slot for the first MyChar handler
	/// with IsUniqueRoomChar, and UnRegister empties it.
	/// </summary>
	public static RsObjectHandler UniqueRoomCharHandler { get { if( mWeakUniqueRoomCharHandler != null && mWeakUniqueRoomCharHandler.Target != null ) { return mWeakUniqueRoomCharHandler.Target as RsObjectHandler; } return null; } 
		set { if (value != null) { if (mWeakUniqueRoomCharHandler == null || mWeakUniqueRoomCharHandler.Target != value) { mWeakUniqueRoomCharHandler = new WeakReference(value); } else { RsObjectHandler temp = mWeakUniqueRoomCharHandler.Target as RsObjectHandler; if (temp != value) { mWeakUniqueRoomCharHandler = new WeakReference(value); } } } else { mWeakUniqueRoomCharHandler = null; } } }

	/// <summary>
	/// The friend counterpart of mWeakUniqueRoomCharHandler, filled by Register for a Friend
	/// handler with IsUniqueRoomChar.
	/// </summary>
	static WeakReference mWeakUniqueRoomFriendHandler = null;
	/// <summary>
	/// Same replace-or-clear rules as UniqueRoomCharHandler. A handler held here shows a FSSITCHAIR
	/// friend script when it is attached to an action controller.
	/// </summary>
	public static RsObjectHandler UniqueRoomFriendHandler { get { if( mWeakUniqueRoomFriendHandler != null && mWeakUniqueRoomFriendHandler.Target != null ) { return mWeakUniqueRoomFriendHandler.Target as RsObjectHandler; } return null; }
		set{ if(value != null){ if(mWeakUniqueRoomFriendHandler == null || mWeakUniqueRoomFriendHandler.Target != value){ mWeakUniqueRoomFriendHandler = new WeakReference(value); }else{ RsObjectHandler temp = mWeakUniqueRoomFriendHandler.Target as RsObjectHandler; if(temp != value){ mWeakUniqueRoomFriendHandler = new WeakReference(value); } } }else{ mWeakUniqueRoomFriendHandler = null; }}}

	/// <summary>
	/// Register reads this flag only when claiming the unique slot, so changing it later does not
	/// update the slot. IsDrawTitle, IsDrawOuterBalloon and GetUniqueRoomChar read it on every
	/// call.
	/// </summary>
	[RsDisplayAttribute("DisplayType", (int)eDisplay.FieldObject, RsDisplayAttribute.eOperatorKind.NotEqual)] public bool IsUniqueRoomChar = false;
	
	/// <summary>
	/// Fallback sorting values that ReSettingSortingOrder uses when this GameObject has no
	/// RsUISortingOrderSetting. SettingSortingOrder passes SortingOrder by ref, so the spawned
	/// objects may change it.
	/// </summary>
	protected int SortingOrder = 0;
	protected string SortingLayerName = "Default";
	/// <summary>
	/// When set, and when the object is not parented here, every Update sets facing from the sign
	/// of this transform's lossy scale x. A positive x gives left.
	/// </summary>
	[RsDisplayAttribute("DisplayType", (int)eDisplay.FieldObject, RsDisplayAttribute.eOperatorKind.NotEqual)] public bool ApplyMyLossyScale = false;

	/// <summary>
	/// SpawnObject copies these to the character and to its animation control on every spawn or
	/// reinit.
	/// </summary>
	[RsDisplayAttribute("DisplayType", (int)eDisplay.FieldObject, RsDisplayAttribute.eOperatorKind.NotEqual)] public bool StartDirIsLeft = true;
	[RsDisplayAttribute("DisplayType", (int)eDisplay.FieldObject, RsDisplayAttribute.eOperatorKind.NotEqual)] public bool StartDirIsFront = true;
	/// <summary>
	/// Animation name that SpawnObject plays with force on a character when no start animation is
	/// pending. SettingStartAnimInfo overwrites it.
	/// </summary>
	[RsDisplayAttribute("DisplayType", (int)eDisplay.FieldObject, RsDisplayAttribute.eOperatorKind.NotEqual, typeof(Ref_AnimationLists), true, 0, 1010)] public string StartAniState = Ref_AnimationLists.stand01.ToString();
	public string StartAttachedSkin = string.Empty;
	
	/// <summary>
	/// Cached NPC look that ObjectLook rebuilds whenever its kind or ID no longer matches
	/// DisplayNpcID.
	/// </summary>
	protected RsCharLookDefault NpcLook = null;
	protected ZenteDex.GameContext.ICharLook CustomCharLook = null;
	protected long FieldObjectUniqueKey = 0;

	/// <summary>
	/// SpawnObject fills mCharObject for character display types and mFieldObject for field or farm
	/// types. DepthChecker and SkelAnimControl prefer mCharObject when both are set.
	/// </summary>
	protected RsObjectChar mCharObject = null;
	protected RsFieldObject mFieldObject = null;

	protected bool mIsObjectActive = true;
	/// <summary>
	/// Weak link to the action controller this handler is attached to; it is read and written only
	/// through DoAttachTargetCtrl.
	/// </summary>
	protected WeakReference mWeakActionCtrl = null;
	
	/// <summary>
	/// Off-screen indicator that SpawnObject rebuilds when IsDrawOuterBalloon holds, and that
	/// DespawnObject destroys.
	/// </summary>
	public RsUICharOuterPosBalloon OuterBallon = null;
	/// <summary>
	/// Fallback anchor for the balloon dialog when the skeleton has no UI_Cinfo bone; the balloon
	/// sits 4 units above it.
	/// </summary>
	public GameObject TitlePosition = null;

	[HideInInspector] public int ItemId_IndicatorCheck = 0;
	
	/// <summary>
	/// OnEnable spawns only when SpawnAtActive is set. DespawnProcess despawns an inactive handler
	/// only when DespawnAtInActive is set.
	/// </summary>
	public bool SpawnAtActive = true;
	public bool DespawnAtInActive = true;
	
	/// <summary>
	/// Arguments of the last SettingStartAnimInfo call, kept so SpawnObject can replay them once an
	/// object exists.
	/// </summary>
	protected eAnimSettingState Setting_State = eAnimSettingState.None;
	protected string Setting_AniName = string.Empty;
	protected string Setting_AttachedSkinName = string.Empty;
	protected RsSkelAnimControl.ePlayType Setting_PlayType = RsSkelAnimControl.ePlayType.AutoSetting;
	protected bool Setting_ForceAni = false;

	/// <summary>
	/// Move stores its target and controller here when it delays the move; Invoke_Move reads them
	/// back.
	/// </summary>
	RsFieldActionCtrl InvokeActionCtrl = null;
	/// <summary>
	/// Start and target of the last path move, recorded by Invoke_Move_Param so that LastMovePlay
	/// can replay it.
	/// </summary>
	TileCoord LastMoveStartCoord = new TileCoord();
	TileCoord LastMoveTargetCoord = new TileCoord();

	/// <summary>
	/// Title text and outer-indicator profile icon for the VisitChar display type.
	/// </summary>
	[HideInInspector] public string CustomChar_NickName = string.Empty;
	[HideInInspector] public string CustomChar_ProfileUrl = string.Empty;

	/// <summary>
	/// Dialog spawned on first use by SetTitle or SetDialogText, and closed by DespawnObject and
	/// OnDestroy.
	/// </summary>
	private RsUIWindowBalloonDialog BalloonDialog = null;

	/// <summary>
	/// Kept so that a dialog replaced with another prefab in SetDialogText still shows the same
	/// name and title.
	/// </summary>
	protected string LastSettingName = null;
	protected string LastSettingTitle = null;

	/// <summary>
	/// Live handlers per DisplayType, newest first because Register inserts at index 0.
	/// GetUniqueRoomChar therefore returns the most recently registered match.
	/// </summary>
	static Dictionary<RsObjectHandler.eDisplay, List<RegisterData>> HandlerDic = new Dictionary<RsObjectHandler.eDisplay, List<RegisterData>>();
	
	TileCoord InvokeTargetCoord = new TileCoord();

	//--------------------- Mono Behaviour ---------------------

	public bool IsObjectActive
	{
		get 
		{ 
			return mIsObjectActive;
		}
		// Toggles the spawned objects' GameObjects, not this one, then shows the title or hides
		// it. Hiding also turns off the outer indicator.
		set
		{
			mIsObjectActive = value;

			if (mCharObject != null)
			{
				mCharObject.gameObject.SetActive(mIsObjectActive);
			}

			if (mFieldObject != null)
			{
				mFieldObject.gameObject.SetActive(mIsObjectActive);
			}

			if (mIsObjectActive) 
			{
				ShowTitle ();
			} 
			else if (!mIsObjectActive) 
			{
				HideTitle ();
				if( OuterBallon != null ) { OuterBallon.SetActive( false ); }
			}
		}
	}
	
	/// <summary>
	/// Returns the ID for the current DisplayType: the player's or friend's Char_ID, the inspector
	/// ID for NPC, field or farm, or the custom look's ID. It returns 0 when no custom look is set,
	/// and SpawnObject treats 0 as nothing to spawn.
	/// </summary>
	protected int ObjectID
	{
		get
		{
			if( DisplayType == eDisplay.MyChar || DisplayType == eDisplay.CloneMyChar )
			{
				return RsGlobalUserMgr.Get.MyData.Char.Char_ID;
			}
			else if( DisplayType == eDisplay.Friend )
			{
				return RsGlobalUserMgr.Get.FriendData.Char.Char_ID;
			}
			else if( DisplayType == eDisplay.Npc )
			{
				return DisplayNpcID;
			}
			else if (DisplayType == eDisplay.CustomCharWithID || DisplayType == eDisplay.RandomTestChar || DisplayType == eDisplay.VisitChar)
			{
				if (CustomCharLook != null)
				{
					return CustomCharLook.GetCharID();
				}
				return 0;
			}
			else if( DisplayType == eDisplay.FieldObject )
			{
				return DisplayFieldObjectID;
			}
			else if( DisplayType == eDisplay.FarmObject )
			{
				return DisplayFarmObjectID;
			}
			return 0;
		}
	}

	/// <summary>
	/// Both player branches return null until MyData is initialized, which keeps the character
	/// spawn in SpawnObject from running. Field and farm types fall through to null.
	/// </summary>
	protected ZenteDex.GameContext.ICharLook ObjectLook
	{
		get
		{
			if( DisplayType == eDisplay.MyChar || DisplayType == eDisplay.CloneMyChar )
			{
				if( RsGlobalUserMgr.Get.MyData != null && RsGlobalUserMgr.Get.MyData.IsInit == true )
				{
					return RsGlobalUserMgr.Get.MyData.Char;
				}
				return null;
			}
			else if( DisplayType == eDisplay.Friend )
			{
				if( RsGlobalUserMgr.Get.MyData != null && RsGlobalUserMgr.Get.MyData.IsInit == true )
				{
					return RsGlobalUserMgr.Get.FriendData.Char;
				}
				return null;
			}
			else if( DisplayType == eDisplay.Npc )
			{
				if( NpcLook == null )
				{
					NpcLook = new RsCharLookDefault(eRsCharKind.Npc, DisplayNpcID, 0);
				}
				else if( NpcLook.GetCharKind() != eRsCharKind.Npc || NpcLook.GetCharID() != DisplayNpcID )
				{
					NpcLook = new RsCharLookDefault(eRsCharKind.Npc, DisplayNpcID, 0);
				}
				return NpcLook;
			}
			else if (DisplayType == eDisplay.CustomCharWithID)
			{
				return CustomCharLook;
			}
			else if (DisplayType == eDisplay.RandomTestChar)
			{
				return CustomCharLook;
			}
			else if (DisplayType == eDisplay.VisitChar)
			{
				return CustomCharLook;
			}
			return null;
		}
	}
	
	/// <summary>
	/// Every display type except FieldObject and FarmObject counts as a character.
	/// </summary>
	public bool DisplayIsChar { get { return DisplayType != eDisplay.FieldObject && DisplayType != eDisplay.FarmObject; } }
	public bool DisplayIsFieldObject { get { return DisplayType == eDisplay.FieldObject; } }
	public bool DisplayIsFarmObject { get { return DisplayType == eDisplay.FarmObject; } }

	public RsObjectChar CharObj { get { return mCharObject; } }
	public RsFieldObject FieldObj { get { return mFieldObject; } }
	/// <summary>
	/// Prefers the character; gives null when nothing is spawned.
	/// </summary>
	public RsFieldDepthChecker DepthChecker
	{
		get
		{
			if( mCharObject != null )
			{
				return mCharObject as RsFieldDepthChecker;
			}
			else if( mFieldObject != null )
			{
				return mFieldObject as RsFieldDepthChecker;
			}
			return null;
		}
	}
	public RsSkelAnimControl SkelAnimControl
	{
		get
		{
			if( mCharObject != null )
			{
				return mCharObject.GetSkelAnimControl();
			}
			else if( mFieldObject != null )
			{
				return mFieldObject.GetSkelAnimControl();
			}
			return null;
		}
	}
	/// <summary>
	/// Holds the action controller this handler is attached to.
	/// </summary>
	public RsFieldActionCtrl DoAttachTargetCtrl
	{
		get{ 
			if( mWeakActionCtrl != null && mWeakActionCtrl.Target != null ){ 
				return mWeakActionCtrl.Target as RsFieldActionCtrl; 
			}
			return null;
		}
		// The setter links both ways: the new controller's AttachedHandler becomes this handler,
		// and the previous controller's is cleared. Assigning the current controller does nothing.
		set
		{
			RsFieldActionCtrl prevActionCtrl = DoAttachTargetCtrl;
			if( value != prevActionCtrl )
			{
				if( value != null ){
					mWeakActionCtrl = new WeakReference( value );

					if( this == UniqueRoomFriendHandler ){
						ShowFriendScript(Type_FriendScriptType.FSSITCHAIR);
					}

					value.AttachedHandler = this;
				}else{
					mWeakActionCtrl = null;
				}
				
				// Runs after the new link is made. Because prevActionCtrl is known to differ from
				// value, clearing it cannot undo the new link.
				if( prevActionCtrl != null ){
					prevActionCtrl.AttachedHandler = null;
				}
			}
		}
	}

	public bool IsDrawTitle
	{
		get
		{
			// && binds tighter than ||, so this reads (MyChar and unique) or (Friend and unique)
			// or VisitChar.
			if (DisplayType == eDisplay.MyChar && IsUniqueRoomChar || DisplayType == eDisplay.Friend && IsUniqueRoomChar || DisplayType == eDisplay.VisitChar)
			{
				return true;
			}
			return false;
		}
	}

	public bool IsDrawOuterBalloon
	{
		get
		{
			// The indicator is drawn only for handlers on the Character layer. Unlike the title,
			// NPCs qualify as well.
			if( gameObject.layer == RsGameLayer.Character )
			{
				if (DisplayType == eDisplay.MyChar && IsUniqueRoomChar || DisplayType == eDisplay.Friend && IsUniqueRoomChar || DisplayType == eDisplay.Npc || DisplayType == eDisplay.VisitChar)
				{
					return true;
				}
			}
			return false;
		}
	}
	
	//--------------------- Init ---------------------

	public void Awake()
	{
		// ReSetting General
		RsUISortingOrderSetting sortingOrderSetting = gameObject.GetComponent<RsUISortingOrderSetting>();
		// Lets the sorting setting component push sorting changes into the spawned objects and ask
		// for the GameObject whose renderers it should refresh.
		if( sortingOrderSetting != null )
		{
			sortingOrderSetting.OnChangeSortingOrder += SettingSortingOrder;
			sortingOrderSetting.GetUpdateRendererTarget += GetUpdateRendererTarget;
		}

		// Registers under the DisplayType serialized on the component. Unity runs Awake before the
		// first OnEnable, so the handler is registered before it first spawns.
		Register( this );
	}

	public void OnEnable()
	{
		// SpawnObject itself returns early while the GameObject is inactive in the hierarchy.
		if( SpawnAtActive == true )
		{
			SpawnObject();
		}
	}

	public void OnDisable()
	{
		// Only the title is hidden; the spawned object stays until DespawnProcess, DespawnObject
		// or OnDestroy releases it.
		HideTitle ();
	}
	
	public void OnDestroy()
	{
		if( BalloonDialog != null )
		{
			BalloonDialog.CloseBalloon( true );
		}

		// UnRegister also despawns the object, so destroying the handler returns its character or
		// field object.
		UnRegister( this );
	}
	
	static void Register( RsObjectHandler handler )
	{
		// A second Register for the same handler is logged and ignored, so a handler appears at
		// most once in its bucket.
		if( handler.IsRegistered == true )
		{
			RsDebug.LogError( eRsDebug.AnimObject, handler.gameObject, "RsObjectHandler.Register Error!!!< " + "Already Registered handler = {0} >", handler.name );
			return;
		}

		List<RegisterData> handlers;
		// Buckets are created on first use per DisplayType and are never removed.
		if( HandlerDic.TryGetValue( handler.DisplayType, out handlers ) == false )
		{
			handlers = new List<RegisterData>();
			HandlerDic.Add( handler.DisplayType, handlers );
		}
		
		// A second unique claimant for MyChar or Friend is logged, but it is still added to the
		// bucket without taking the slot.
		if( handler.IsUniqueRoomChar == true )
		{
			if( handler.DisplayType == eDisplay.MyChar )
			{
				if( UniqueRoomCharHandler == null )
				{
					UniqueRoomCharHandler = handler;
				}
				else
				{
					RsDebug.LogError( eRsDebug.AnimObject, handler.gameObject, "RsObjectHandler.Register Error!!!< " + "Duplication UniqueRoomCharHandler = {0}", handler.name );
				}
			}
			else if( handler.DisplayType == eDisplay.Friend )
			{
				if( UniqueRoomFriendHandler == null )
				{
					UniqueRoomFriendHandler = handler;
				}
				else
				{
					RsDebug.LogError( eRsDebug.AnimObject, handler.gameObject, "RsObjectHandler.Register Error!!!< " + "Duplication UniqueRoomFriendHandler = {0}", handler.name );
				}
			}
		}
		
		handler.IsRegistered = true;
		handlers.Insert( 0, new RegisterData( handler ) );
	}

	static void UnRegister( RsObjectHandler handler )
	{
		List<RegisterData> handlers;
		// The lookup uses the current DisplayType, so DisplayType has to change only through
		// SetDisplayType, which unregisters before the change.
		if( HandlerDic.TryGetValue( handler.DisplayType, out handlers ) == false )
		{
			RsDebug.LogError( eRsDebug.AnimObject, handler.gameObject, "RsObjectHandler.UnRegister Error!!!< " + "Find Failed DisplayType = {0}, handler = {1} >", handler.DisplayType, handler.name );
			return;
		}
		
		RegisterData foundData = null;
		// If the handler appears more than once, the last match wins; Register prevents
		// duplicates.
		foreach( RegisterData data in handlers )
		{
			if( data.Handler == handler )
			{
				foundData = data;
			}
		}
		
		if( foundData != null )
		{
			if( UniqueRoomCharHandler == foundData.Handler )
			{
				UniqueRoomCharHandler = null;
			}
			
			if( UniqueRoomFriendHandler == foundData.Handler )
			{
				UniqueRoomFriendHandler = null;
			}

			if( foundData.Handler != null )
			{
				foundData.Handler.IsRegistered = false;
			}

			// The removal happens after the foreach ends, so the list is not changed while it is
			// being enumerated.
			handlers.Remove( foundData );
			
			if( null != foundData.Handler ){
				// IDs are kept (IsSaveObjectId true), so a later Register followed by SpawnObject
				// can bring back the same object.
				foundData.Handler.DespawnObject( true );
			}
		}
		else
		{
			RsDebug.LogError( eRsDebug.AnimObject, handler.gameObject, "RsObjectHandler.Register UnRegister!!!< " + "Find Failed  = {0} >", handler.name );
		}
	}
	
	public static void DespawnAllObject()
	{
		if( HandlerDic != null )
		{
			// Despawns every registered object but keeps registrations and IDs. DespawnObject does
			// not touch HandlerDic, so enumerating it here stays valid.
			System.Collections.IDictionaryEnumerator ide = HandlerDic.GetEnumerator();
			List<RegisterData> datalist = null;
			
			while( ide.MoveNext() )
			{			
				datalist = ide.Value as List<RegisterData>;
				
				if( datalist != null )
				{											
					foreach( RegisterData data in datalist )
					{							
						if( data.Handler != null )
						{										
							data.Handler.DespawnObject( true );
						}
					}
				}
			}
		}
	}

	public void SetDisplayType( eDisplay display )
	{
		// UnRegister despawns the current object before the move, and it gives up the unique slot
		// if this handler held it.
		if( IsRegistered == true )
		{
			UnRegister( this );
		}

		DisplayType = display;

		if( IsRegistered == false )
		{
			// Register files the handler under the new DisplayType and may claim that type's
			// unique slot. It does not spawn anything; call SpawnObject to show the new type.
			Register( this );
		}
	}
	
	void Update()
	{
		UpdateObjectTransform();
		CheckOuterBallon();
	}

	void LateUpdate()
	{
		// LateUpdate runs after every Update, so the balloon follows positions that were changed
		// this frame.
		UpdateBalloonDialog();
	}

	// 인드가 화면에 들어왔는지 체크!
	void CheckOuterBallon()
	{
		// Hidden in edit mode or while on screen. Otherwise the indicator is shown and turned
		// toward the side the handler left by.
		if( OuterBallon != null && IsDrawOuterBalloon == true )
		{
			if( ObjectManager.instance.isEditMode == true )
			{
				OuterBallon.SetActive( false );
			}
			else
			{
				OuterSide outSide = CheckOutOfCamera();
				if( outSide == OuterSide.None )
				{
					OuterBallon.SetActive( false );
				}
				else
				{
					OuterBallon.SetActive( true );
					OuterBallon.SetRotation( transform.position, outSide );
				}
			}
		}
	}

	void UpdateObjectTransform()
	{
		// AttachToChild가 false일 경우 Update에서 DepthChecker의 위치 및 회전값을 강제로 동기화 시킨다.
		if( IsAttachToChild == false )
		{
			// Scale goes through the animation control from this transform's lossy scale when
			// there is one, and otherwise becomes the object's localScale directly.
			RsFieldDepthChecker obj = DepthChecker;
			if( obj != null )
			{
				obj.transform.position = transform.position;
				obj.transform.rotation = transform.rotation;
				ISkelAnimOwner skelAnimOwner = obj as ISkelAnimOwner;
				if( skelAnimOwner != null && skelAnimOwner.GetSkelAnimControl() != null )
				{
					skelAnimOwner.GetSkelAnimControl().SetLocalScaleByLossyScale(transform.lossyScale);
					if( ApplyMyLossyScale == true )
					{
						skelAnimOwner.GetSkelAnimControl().IsDirLeft = transform.lossyScale.x > 0.0f;
					}
					else
					{
						skelAnimOwner.GetSkelAnimControl().IsDirLeft = skelAnimOwner.GetSkelAnimControl().IsDirLeft;
					}
				}
				else
				{
					obj.transform.localScale = transform.lossyScale;
				}
			}
		}
		
		// Update에서 Rect사이즈 강제 동기화 시킨다.
		if( IsAlwaysUpdateTransformRect == true )
		{
			// Needs TransformByUIRect and a TransformRect as well; with AlwaysUpdateTransfromRect
			// alone, nothing happens.
			RsFieldDepthChecker obj = DepthChecker;
			if( obj != null && IsTransformByUIRect == true && TransformRect != null )
			{
				obj.SetTransformByNGUIRect( TargetNGUIRectKind, TransformRect );
			}
		}
	}
	
	//--------------------- Static ---------------------
	
	// 제거 대상들 제거
	public static void DespawnProcess()
	{
		// Despawns objects whose handler GameObject is inactive in the hierarchy and has
		// DespawnAtInActive set. IDs are kept, so OnEnable can spawn the same object again.
		System.Collections.IDictionaryEnumerator ide = HandlerDic.GetEnumerator();
		List<RegisterData> datalist = null;
		
		while( ide.MoveNext() )
		{			
			datalist = ide.Value as List<RegisterData>;
			
			if( datalist != null )
			{							
				foreach( RegisterData data in datalist )
				{							
					if( data.Handler != null && data.Handler.gameObject.activeInHierarchy == false && data.Handler.DespawnAtInActive == true )
					{										
						data.Handler.DespawnObject( true );
					}
				}
			}
		}
	}
	
	public void SpawnObject()
	{
		// While the handler is inactive nothing is spawned; OnEnable calls back once it becomes
		// active.
		if( gameObject.activeInHierarchy == false )
		{
			return;
		}

		// Set when a new object was fetched. ReSettingSortingOrder then also refreshes renderers.
		bool isSpawnNew = false;
		if( DisplayIsChar == true && ObjectLook != null )
		{
			// A new character is fetched when none exists or when the ID or kind differs;
			// otherwise the existing one is reused and only reinitialized below. With ObjectID 0
			// nothing is despawned or spawned.
			if( mCharObject == null || mCharObject.Char_ID != ObjectID || mCharObject.Char_Kind != ObjectLook.GetCharKind() )
			{
				if( ObjectID > 0 )
				{
					// Despawning with IDs kept matters here, because ObjectID is read again on the
					// next line to pick what to spawn.
					DespawnObject( true );
					if( ObjectID > 0 )
					{
						mCharObject = RsGlobalUserMgr.Get.SpawnCharacter( ObjectLook, IsUsePool );
					}
					isSpawnNew = true;
				}
			}
			
			if( mCharObject != null )
			{
				// Look, facing and start animation are applied on every call, including for a
				// reused character.
				mCharObject.OwnerHandler = this;
				mCharObject.InitObject( ObjectLook );
				mCharObject.StartDirIsFront = StartDirIsFront;
				mCharObject.SkelAnimControl.IsDirFront = StartDirIsFront;
				mCharObject.StartDirIsLeft = StartDirIsLeft;
				mCharObject.SkelAnimControl.IsDirLeft = StartDirIsLeft;

				// A start animation requested before the character existed is replayed now,
				// instead of the default StartAniState.
				if( Setting_State == eAnimSettingState.WaitSpawn )
				{
					SettingStartAnimInfo( Setting_AniName, Setting_AttachedSkinName, Setting_PlayType, Setting_ForceAni );
				}
				else
				{
					CharObj.StartAniState = StartAniState;
					CharObj.StartAttachedSkin = StartAttachedSkin;
					CharObj.SkelAnimControl.SetAttachedSkinAtAniState(StartAniState, StartAttachedSkin);
					CharObj.SkelAnimControl.SetAniState(StartAniState, RsSkelAnimControl.ePlayType.AutoSetting, true);
				}
			}


			// Title Text 세팅
			if( IsDrawTitle == true && RsGlobalLocalDBMgr.Get.GameOption.Title_Show == true )
			{
				ShowTitle();
			}

			// 외곽 인디케이터 세팅
			if (OuterBallon != null)
			{
				// The indicator is destroyed and rebuilt on each call, so a handler owns at most
				// one indicator.
				DestroyImmediate( OuterBallon.gameObject );
			}

			if( IsDrawOuterBalloon == true )
			{
                // The indicator prefab is added as a child of the field balloon panel and starts
                // hidden; CheckOuterBallon shows it once the handler leaves the camera view.
                GameObject newOuterBalloonPref = RsUtil.ResourcesLoad("Indicator_Chr_OuterPos", eBundleNameType.UI) as GameObject;
                GameObject prefOuterBalloon = NGUITools.AddChild(RsUIPanelFieldBalloon.Get.gameObject, newOuterBalloonPref);
				OuterBallon = prefOuterBalloon.GetComponent<RsUICharOuterPosBalloon>();
				OuterBallon.targetHandler = this;

				
				if( DisplayType == eDisplay.Npc )
				{
					OuterBallon.SetProfileIcon_NPC(DisplayNpcID);
				}
				else if( DisplayType == eDisplay.MyChar )
				{
					OuterBallon.SetProfileIcon( RsGlobalUserMgr.Get.MyData.Profile.MainProfileUrl );	
				}
				else if( DisplayType == eDisplay.Friend )
				{
					OuterBallon.SetProfileIcon( RsGlobalUserMgr.Get.FriendData.Profile.MainProfileUrl );
				}
				else if (DisplayType == eDisplay.VisitChar)
				{
					OuterBallon.SetProfileIcon(CustomChar_ProfileUrl);
				}
				
				OuterBallon.SetActive( false );
			}
		}
		else if( DisplayIsFieldObject == true )
		{
			// A new field object is fetched only when the item ID changes. Without a prefab pool
			// the field stays null, but isSpawnNew is still set.
			if( mFieldObject == null || mFieldObject.SpawnUI_ItemID != ObjectID )
			{
				if( ObjectID > 0 )
				{
					DespawnObject( true );
					if( RsPrefabPool.Get != null )
					{
						mFieldObject = RsPrefabPool.Get.Spawn_FieldObjectForUI( null, ObjectID );
					}
					else
					{
						mFieldObject = null;
					}
					isSpawnNew = true;
				}
			}
		}
		else if( DisplayIsFarmObject == true )
		{
			if( mFieldObject == null || mFieldObject.SpawnUI_ItemID != ObjectID )
			{
				if( ObjectID > 0 )
				{
					DespawnObject( true );
					if( RsPrefabPool.Get != null )
					{
						mFieldObject = RsPrefabPool.Get.Spawn_FarmObjectForUI( null, ObjectID );
					}
					else
					{
						mFieldObject = null;
					}
					isSpawnNew = true;
				}
			}
		}
		
		if( mFieldObject != null )
		{
			mFieldObject.OwnerHandler = this;

			// When no start animation is pending, placement objects play a UI animation chosen by
			// rect kind: Normal and Preview use UI_Inventory, Large uses UI_Shop, and Preview also
			// loops unpaused.
			if( Setting_State == eAnimSettingState.None )
			{
				RsPlacementObject placementObject = mFieldObject as RsPlacementObject;
				if( placementObject != null )
				{
					if( TargetNGUIRectKind == eNGUIRectKind.Normal )
					{
						placementObject.SetAniState( eRsPlacementAnimState.UI_Inventory, false, RsSkelAnimControl.ePlayType.Normal );
					}
					else if( TargetNGUIRectKind == eNGUIRectKind.Large )
					{
						placementObject.SetAniState( eRsPlacementAnimState.UI_Shop, false, RsSkelAnimControl.ePlayType.Normal );
					}
					else if( TargetNGUIRectKind == eNGUIRectKind.Preview )
					{
						placementObject.SetAniState( eRsPlacementAnimState.UI_Inventory, false, RsSkelAnimControl.ePlayType.Normal );
						if( placementObject.SkelAnimControl != null )
						{
							placementObject.SkelAnimControl.SetLoop( true );
							placementObject.SkelAnimControl.SetPause( false );
						}
					}
				}
			}
			else
			{
				// A pending or already applied start animation is replayed on the field object.
				SettingStartAnimInfo( Setting_AniName, Setting_AttachedSkinName, Setting_PlayType, Setting_ForceAni );
			}
		}
		
		// 컬러 처리
		if( IsUseColor == true )
		{
			SettingVisibleColor( VisibleColor );
		}
		
		// 렌더러 처리
		{
			RsFieldDepthChecker obj = DepthChecker;
			if( obj != null )
			{

				// UI-layer handlers mark the object as a UI spawn. Other handlers mark it as a
				// field spawn, stand the character, and trigger a global depth recalculation.
				if( gameObject.layer == RsGameLayer.UI )
				{
					obj.SpawnType = eRsSpawnType.UI;
				}
				else
				{
					obj.SpawnType = eRsSpawnType.Field;
					if( CharObj != null )
					{
						CharObj.CurrentStatus = RsFieldDepthTrigger.eStatus.Stand;
					}
					RsFieldDepthChecker.SettingDepth( RsFieldDepthChecker.eSettingDepthOption.Field | RsFieldDepthChecker.eSettingDepthOption.CalculateLayerKind, null );
				}

				// The spawned hierarchy takes this GameObject's layer, so it renders with the same
				// cameras.
				RsUtil.SetLayerRecursively( obj.gameObject, gameObject.layer );

				if( IsAttachToChild == true )
				{
					// Parenting makes the object inherit this transform, so position and rotation
					// are reset to local zero.
					obj.transform.parent = transform;
					obj.transform.localPosition = Vector3.zero;
					obj.transform.localRotation = Quaternion.identity;
					
					// Attach to Child일 경우 Local Scale은 항상 1.0f로 초기화!
					if( mCharObject != null )
					{
						mCharObject.SkelAnimControl.SetLocalScaleByLossyScale( Vector3.one );
					}
				}
				else
				{
					// Without parenting, the transform is copied once now so the first frame is
					// right before Update runs.
					UpdateObjectTransform();
				}
				
				if( IsTransformByUIRect == true && TransformRect != null )
				{
					obj.SetTransformByNGUIRect( TargetNGUIRectKind, TransformRect );
				}
				
				if( IsClippingByNGUI == true && ( ClippingRectFirst != null || ClippingRectSecond != null ) )
				{
					// Each clipping component is enabled and given both rects and softness, then
					// its material is rebuilt.
					RsRendererClippingByNGUI[] clippings = obj.GetClippingByNGUIs(true);
					if(clippings != null){
						for( int i = 0; i < clippings.Length; ++i )
						{
							clippings[ i ].enabled = true;
							clippings[ i ].FirstRect = ClippingRectFirst;
							clippings[ i ].FirstSoftness = ClippingFirstSoftness;
							clippings[ i ].SecondRect = ClippingRectSecond;
							clippings[ i ].SecondSoftness = ClippingSecondSoftness;
							clippings[ i ].UpdateMaterial();
						}
					}
				}
				else
				{
					// The rects are cleared and the material is rebuilt before the component is
					// disabled, so no earlier clip remains on the material.
					RsRendererClippingByNGUI[] clippings = obj.GetClippingByNGUIs(false);
					if(clippings != null){
						for( int i = 0; i < clippings.Length; ++i )
						{
							clippings[ i ].FirstRect = null;
							clippings[ i ].FirstSoftness = ClippingFirstSoftness;
							clippings[ i ].SecondRect = null;
							clippings[ i ].SecondSoftness = ClippingSecondSoftness;
							clippings[ i ].UpdateMaterial();
							clippings[ i ].enabled = false;
						}
					}
				}
				
				// Runs last, once the layer and transform are set on the spawned object.
				ReSettingSortingOrder( isSpawnNew );
			}
		}
	}
	
	//on/off for Render Clipping by NGUI
	public void SetEnable_RendererClippingByNGUI( bool enable )
	{
		// Searches this GameObject and its children, so an object that is not parented here
		// (AttachToChild off) is not found and nothing changes.
		RsFieldDepthChecker obj = gameObject.GetComponentInChildren<RsFieldDepthChecker>();
		
		if ( (IsClippingByNGUI == true) && (obj != null) ) 
		{
			RsRendererClippingByNGUI[] clippings = obj.GetClippingByNGUIs(true);
			if( clippings != null ){
				for( int i = 0; i < clippings.Length; ++i )
				{
					clippings[ i ].enabled = enable;
				}
			}
		}
	}
	
	public void SpawnFieldObjectInUI( int itemID, long itemUniqueKey = 0 )
	{
		// Stores the item ID and unique key and spawns; the call is logged and ignored when this
		// handler is not a FieldObject handler.
		if( DisplayIsFieldObject == true )
		{
			DisplayFieldObjectID = itemID;
			FieldObjectUniqueKey = itemUniqueKey;
			SpawnObject();
		}
		else
		{
			RsDebug.LogError( eRsDebug.FieldObject, this, "RsObjectHandler.SpawnFieldObject is failed !!! DisplayIsFieldObject = false." );
		}
	}

	public void SpawnFieldObjectInUI( int itemID, long itemUniqueKey, eNGUIRectKind rectKind )
	{
		if( DisplayIsFieldObject == true )
		{
			DisplayFieldObjectID = itemID;
			FieldObjectUniqueKey = itemUniqueKey;
			// Also sets the rect kind before spawning, which selects the placement UI animation
			// and the NGUI rect fit.
			TargetNGUIRectKind = rectKind;
			SpawnObject();
		}
		else
		{
			RsDebug.LogError( eRsDebug.FieldObject, this, "RsObjectHandler.SpawnFieldObject is failed !!! DisplayIsFieldObject = false." );
		}
	}

	public void SpawnFarmObjectInUI( int farmID, eNGUIRectKind rectKind )
	{
		// Unlike the field variants, a call on a handler that is not a farm handler is ignored
		// without logging.
		if( DisplayIsFarmObject == true )
		{
			DisplayFarmObjectID = farmID;
			TargetNGUIRectKind = rectKind;
			SpawnObject();
		}
	}
	
	public GameObject GetUpdateRendererTarget()
	{
		// Given to RsUISortingOrderSetting in Awake as the target whose renderers it refreshes;
		// null while nothing is spawned.
		RsFieldDepthChecker obj = DepthChecker;
		if( obj != null )
		{
			return obj.gameObject;
		}
		return null;
	}
	
	public void ReSettingSortingOrder( bool isUpdateRenderer )
	{
		// Only depth triggers carry sprite depth, so nothing happens for other depth checkers or
		// when nothing is spawned.
		RsFieldDepthTrigger obj = DepthChecker as RsFieldDepthTrigger;
		if( obj == null )
		{
			return;
		}

		RsUISortingOrderSetting sortingOrderSetting = gameObject.GetComponent<RsUISortingOrderSetting>();
		if( sortingOrderSetting != null )
		{
			// With a sorting setting component, the order is reset when that component has no
			// child renderer or when the object's depth differs from its current values.
			if( sortingOrderSetting.IsHaveChildRenderer == false || obj.IsSameSpriteDepth( sortingOrderSetting.Current_SortingLayerName, sortingOrderSetting.Current_SortingOrder ) == false )
			{
				sortingOrderSetting.SortingOrderReSet( isUpdateRenderer );
			}
		}
		else
		{
			// Without the component, the stored SortingLayerName and SortingOrder are reapplied
			// only if the object's depth differs.
			if( obj.IsSameSpriteDepth( SortingLayerName, SortingOrder ) == false )
			{
				SettingSortingOrder( SortingLayerName, SortingOrder );
			}
		}
	}
	
	public void SettingSortingOrder( string sortinglayerName, int sortingOrder )
	{
		SortingLayerName = sortinglayerName;
		SortingOrder = sortingOrder;

		if( mCharObject != null )
		{
			// SortingOrder is passed by ref, so the field object below receives whatever value the
			// character leaves in it.
			mCharObject.SetSpriteDepth( SortingLayerName, ref SortingOrder );
		}

		if( mFieldObject != null )
		{
			mFieldObject.SetSpriteDepth( SortingLayerName, ref SortingOrder );
		}
	}

	public void SettingSortingOrderOnlyValue( string sortinglayerName, int sortingOrder )
	{
		// Stores the values for a later ReSettingSortingOrder without touching the spawned
		// objects.
		SortingLayerName = sortinglayerName;
		SortingOrder = sortingOrder;
	}
	
	public void SettingVisibleColor( Color newVisibleColor )
	{
		VisibleColor = newVisibleColor;
		
		if( mCharObject != null )
		{
			mCharObject.SetSpriteVisibleColor( eVisibleColor.InGame, newVisibleColor );
		}
		
		if( mFieldObject != null )
		{
			mFieldObject.SetSpriteVisibleColor( eVisibleColor.InGame, newVisibleColor );
		}
	}
	
	public void DespawnObject( bool IsSaveObjectId = false )
	{
		if( mCharObject != null )
		{
			// Tint goes back to white and clipping is disabled before the objects are handed back
			// to the user manager or the pool.
			mCharObject.SetSpriteVisibleColor( eVisibleColor.InGame, Color.white );
		}

		if( mFieldObject != null )
		{
			mFieldObject.SetSpriteVisibleColor( eVisibleColor.InGame, Color.white );
		}

		// 렌더러 처리
		{
			RsFieldDepthChecker obj = DepthChecker;
			if( obj != null )
			{
				RsRendererClippingByNGUI[] clippings = obj.GetClippingByNGUIs(false);
				if(clippings != null){
					for( int i = 0; i < clippings.Length; ++i )
					{
						if( null != clippings[i] )
						{
							clippings[ i ].enabled = false;
						}
					}
				}
			}
		}

		if( mCharObject != null )
		{
			HideTitle();

			if( OuterBallon != null )
			{
				DestroyImmediate( OuterBallon.gameObject );
			}

			// Objects are handed back only while the managers exist. Either way the references are
			// dropped below.
			if( RsGlobalUserMgr.IsInstancing == true )
			{
				RsGlobalUserMgr.Get.DespawnCharacter( mCharObject );
			}

			// Clearing the IDs makes ObjectID or ObjectLook come out 0 or null, so the next
			// SpawnObject spawns nothing. MyChar and Friend IDs come from user data and stay
			// unaffected.
			if( IsSaveObjectId == false )
			{
				DisplayNpcID = 0;
				CustomCharLook = null;
				NpcLook = null;
			}
			mCharObject = null;
		}
		
		if( mFieldObject != null )
		{
			if( RsPrefabPool.IsInstancing == true )
			{
				RsPrefabPool.Get.Despawn_FieldObjectForUI( mFieldObject );
			}

			if( IsSaveObjectId == false )
			{
				DisplayFieldObjectID = 0;
				DisplayFarmObjectID = 0;
			}
			mFieldObject = null;
		}

		// Refreshes the sorting component's renderers now that the spawned object is gone.
		RsUISortingOrderSetting sortingOrderSetting = gameObject.GetComponent<RsUISortingOrderSetting>();
		if( sortingOrderSetting != null )
		{
			sortingOrderSetting.UpdateRenderer();
		}

		if( BalloonDialog != null )
		{
			BalloonDialog.CloseBalloon(true);
			BalloonDialog = null;
		}
	}
	
	// 프리팹이 아닌 커스텀으로 바로 세팅할 수 있도록 제공! 주의 캐릭터만이다..
	public bool InitCustomObject( ZenteDex.GameContext.ICharLook look )
	{
		// Accepts a look only for the custom display types and returns false for all the others.
		if( DisplayType == eDisplay.CustomCharWithID || DisplayType == eDisplay.RandomTestChar|| DisplayType == eDisplay.VisitChar)
		{
			CustomCharLook = look;
			return InitCharObject();
		}
		
		return false;
	}
	
	public bool InitCharObject()
	{
		if( DisplayIsChar == true )
		{
			ZenteDex.GameContext.ICharLook look = ObjectLook;
			bool reMake = false;
			TileCoord lastCoord = new TileCoord();
			// The character is respawned when none exists or when its ID or kind differs from the
			// current look. On a remake, the old tile coord is carried over to the new character.
			if( mCharObject == null || mCharObject != null && ( mCharObject.Char_ID != look.GetCharID() || mCharObject.Char_Kind != look.GetCharKind() ) )
			{
				if( mCharObject != null )
				{
					reMake = true;
					lastCoord = mCharObject.MyCoord;
				}
				// DespawnObject(true) keeps the IDs that SpawnObject needs to find the
				// replacement.
				DespawnObject( true );
				SpawnObject();
			}
			
			if( mCharObject != null )
			{
				if( reMake == true )
				{
					mCharObject.MyCoord = lastCoord;
				}
				mCharObject.InitObject( look );
			}
			
			// Returns true for any character display type, even when no character could be
			// spawned.
			return true;
		}
		return false;
	}
	
	public bool UpdateCharColor()
	{
		if( DisplayIsChar == true && mCharObject != null )
		{
			// Reapplies only the colors from the current look to the existing character, without
			// respawning it.
			mCharObject.InitObjectColor( ObjectLook );
			return true;
		}
		return false;
	}
	
	public static void InitObjectAll( eDisplay displayType )
	{
		List<RegisterData> handlers;
		// Re-inits every handler of one display type, for example after the player's look changes;
		// non-character types return false and are skipped.
		if( HandlerDic.TryGetValue( displayType, out handlers ) == true )
		{
			foreach( RegisterData handler in handlers )
			{
				RsObjectHandler obj = handler.Handler;
				if( obj != null )
				{
					obj.InitCharObject();
				}
			}
		}
	}
	
	public static RsObjectHandler GetUniqueRoomChar( eDisplay displayType )
	{
		List<RegisterData> handlers;
		// Buckets are newest first, so the most recently registered unique handler of that type is
		// returned.
		if( HandlerDic.TryGetValue( displayType, out handlers ) == true )
		{
			foreach( RegisterData handler in handlers )
			{
				RsObjectHandler obj = handler.Handler;
				if( obj != null && obj.IsUniqueRoomChar == true )
				{
					return obj;
				}
			}
		}
		return null;
	}
	
	public static List<RsObjectHandler> GetHandlers( eDisplay displayType )
	{
		// A new list is built on each call, so changes to it leave the registry untouched.
		List<RsObjectHandler> result = new List<RsObjectHandler>();
		
		List<RegisterData> handlers;
		if( HandlerDic.TryGetValue( displayType, out handlers ) == true )
		{
			foreach( RegisterData handler in handlers )
			{
				RsObjectHandler obj = handler.Handler;
				if( obj != null )
				{
					result.Add( obj );
				}
			}
		}
		return result;
	}
	
	public void SetRoomOut( RsFieldActionCtrl.eActionType actionType )
	{
		// Attaches this handler to the static room-out controller for host, guest or NPC if that
		// controller exists; other action types are ignored.
		if( actionType == RsFieldActionCtrl.eActionType.RoomOut_Host )
		{
			if( RsFieldActionCtrl.msRoomOut_Host != null )
			{
				RsFieldActionCtrl.msRoomOut_Host.DoAttach( this );
			}
		}
		else if( actionType == RsFieldActionCtrl.eActionType.RoomOut_Guest )
		{
			if( RsFieldActionCtrl.msRoomOut_Guest != null )
			{
				RsFieldActionCtrl.msRoomOut_Guest.DoAttach( this );
			}
		}
		else if( actionType == RsFieldActionCtrl.eActionType.RoomOut_Npc )
		{
			if( RsFieldActionCtrl.msRoomOut_Npc != null )
			{
				RsFieldActionCtrl.msRoomOut_Npc.DoAttach( this );
			}
		}
	}
	
	public void SettingStartAnimInfo( Ref_AnimationLists aniState, string attachedSkin = "", RsSkelAnimControl.ePlayType playType = RsSkelAnimControl.ePlayType.AutoSetting, bool forceAni = false )
	{
		// Converts the enum to its animation name and forwards to the string overload.
		SettingStartAnimInfo( RsEnum.Ref_AnimationLists_GetName( aniState ), attachedSkin, playType, forceAni );
	}
	
	public void SettingStartAnimInfo( string animName, string attachedSkin = "", RsSkelAnimControl.ePlayType playType = RsSkelAnimControl.ePlayType.AutoSetting, bool forceAni = false )
	{
		// The arguments are always stored, so a later SpawnObject can replay them.
		Setting_AniName = animName;
		Setting_AttachedSkinName = attachedSkin;
		Setting_PlayType = playType;
		Setting_ForceAni = forceAni;

		// With nothing spawned, the request waits for SpawnObject. Otherwise the character takes
		// precedence over a field object.
		if( CharObj == null && FieldObj == null )
		{
			Setting_State = eAnimSettingState.WaitSpawn;
		}
		else if( CharObj != null )
		{
			// Any running move coroutine is stopped before the animation switches. StartAniState
			// is overwritten too, so later respawns play this animation.
			CharObj.StopMoveCoroutine();
			Setting_State = eAnimSettingState.SettingComplete;
			StartAniState = animName;
			StartAttachedSkin = attachedSkin;
			CharObj.StartAniState = animName;
			CharObj.StartAttachedSkin = attachedSkin;
			CharObj.SkelAnimControl.SetAttachedSkinAtAniState(animName, attachedSkin);
			CharObj.SkelAnimControl.SetAniState(animName, playType, forceAni );
		}
		else if( FieldObj != null )
		{
			// The field object gets the animation but no attached skin, and only when it has an
			// animation control.
			FieldObj.StopMoveCoroutine();
			Setting_State = eAnimSettingState.SettingComplete;
			StartAniState = animName;
			StartAttachedSkin = attachedSkin;
			if( FieldObj.SkelAnimControl != null )
			{
				FieldObj.SkelAnimControl.SetAniState( animName, playType, forceAni );
			}
		}
	}
	
	public void Attach( RsFieldActionCtrl actionCtrl )
	{
		// The character is reset to a forced stand01 before the controller's DoAttach; nothing
		// happens without both a character and a controller.
		if( CharObj != null && actionCtrl != null )
		{
			CharObj.SkelAnimControl.SetAniState( Ref_AnimationLists.stand01, RsSkelAnimControl.ePlayType.Normal, true );
			actionCtrl.DoAttach( this );
		}
	}
	
	public void LastMovePlay()
	{
		// Teleports the character back to the recorded start and runs the same move again. A
		// character must be spawned.
		CharObj.SetPositionByTileCoord( LastMoveStartCoord, false );
		Move( LastMoveTargetCoord, null );
	}
	
	/// <summary>
	/// Outcome flags from Move. A result of 0 means nothing was done, for example when already at
	/// the target with no controller.
	/// </summary>
	[System.Flags]
	public enum eMoveResult
	{
		WaitForSeconds = 1 << 0,
		MoveByPath = 1 << 1,
		MoveImmediate = 1 << 2,
		MoveFailed = 1 << 3,
		DoAction = 1 << 4,
	}
	
	public eMoveResult Move( TileCoord targetCoord, RsFieldActionCtrl actionCtrl = null, float waitSeconds = 0.0f )
	{
		if( RsFieldTileMgr.Get == null )
		{
			return (eMoveResult)0;
		}
		
		// activeSelf checks only this GameObject, not its parents.
		if( gameObject.activeSelf == false )
		{
			return (eMoveResult)0;
		}
		
		if( waitSeconds > 0.0f )
		{
			InvokeTargetCoord = targetCoord;
			InvokeActionCtrl = actionCtrl;
			// CancelInvoke cancels every pending Invoke on this behaviour, so only the last
			// delayed move runs. Move(a, null, 1) followed by Move(b, null, 0.5) moves to b after
			// 0.5 seconds and never to a.
			CancelInvoke();
			Invoke( "Invoke_Move", waitSeconds );
			return eMoveResult.WaitForSeconds;
		}		

		return Invoke_Move_Param( targetCoord, actionCtrl );
	}
	
	public void Invoke_Move()
	{
		// Target of the delayed Invoke in Move; it uses the stored coordinate and controller.
		Invoke_Move_Param( InvokeTargetCoord, InvokeActionCtrl );
	}
	
	public eMoveResult Invoke_Move_Param( TileCoord targetCoord, RsFieldActionCtrl actionCtrl = null )
	{
		// Flags add up along the path taken. If path finding fails, the target is walkable and a
		// controller is given, the result is MoveImmediate | DoAction. If path finding fails, the
		// target is blocked and no controller is given, sad01 plays and the result is MoveFailed.
		eMoveResult result = (eMoveResult)0;
		
		if( CharObj != null )
		{
			if( IsObjectActive == true )
			{
				if( CharObj.MyCoord.Equals( targetCoord ) == false )
				{
					// SYSTEM_PLACEMENT의 펫, 농작물이 클릭된 경우 doAttach된 SYSTEM_PLACEMENT 에 대한 처리 필요!!
					// 어차피 SYSTEM_PLACEMENT는 건물 뒤편에 배치되기 때문에 캐릭터 coord가 타일 공간의 차단될 가능성이 낮음 
					if( DoAttachTargetCtrl != null )
					{                                                                   
						// A character attached to a placement object is first moved to a tile
						// around that object, so path finding starts from a real tile next to it.
						RsPlacementObject placementObject = DoAttachTargetCtrl.ParentOwner as RsPlacementObject;                          
						if( placementObject != null ) 
						{
							TileCoord coord = new TileCoord();
							bool foundNear = false;
							placementObject.FindNearSurroundCoord( CharObj.MyWalkableKind, CharObj.MyCoord, ref coord, ref foundNear );
							if( foundNear == true )
							{
								CharObj.MyCoord = coord;
								CharObj.SetPositionByTileCoord( coord, false );
							}
						}
					}

					// Recorded after any snap, so LastMovePlay starts from the corrected tile.
					LastMoveStartCoord = CharObj.MyCoord;
					LastMoveTargetCoord = targetCoord;
					
					Dictionary<int, List<int>> resultPaths;
					if( RsFieldTileMgr.Get.PathFinder.FindPath( CharObj.MyWalkableKind, CharObj.MyCoord, targetCoord, out resultPaths ) == true )
					{
						CharObj.MoveByPath( resultPaths, actionCtrl, 0.0f );
						result |= eMoveResult.MoveByPath;
					}
					else
					{
						// With no path, the character jumps straight to the target if that tile is
						// walkable, and depth is recalculated. Without a controller, it greets
						// with hi01.
						if( RsFieldTileMgr.Get.PathFinder.IsWalkable( CharObj.MyWalkableKind, targetCoord ) == true )
						{
							CharObj.SetPositionByTileCoord( targetCoord, true );
							RsFieldDepthChecker.SettingDepth( RsFieldDepthChecker.eSettingDepthOption.Field, "RsObjectHandler.Move.PathFinder.BresenhamLine Failed!." );
							if( actionCtrl == null )
							{
								SettingStartAnimInfo( Ref_AnimationLists.hi01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true );
							}
							result |= eMoveResult.MoveImmediate;
						}
						else
						{
							if( actionCtrl == null )
							{
								SettingStartAnimInfo( Ref_AnimationLists.sad01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true );
								result |= eMoveResult.MoveFailed;
							}
						}
						// The controller's action runs even when the jump failed, so callers still
						// get DoAction.
						if( actionCtrl != null )
						{
							actionCtrl.DoAction( this );
							result |= eMoveResult.DoAction;
						}
					}
				}
				else
				{
					// Already on the target: only the controller's action runs, with no movement
					// and no flags otherwise.
					if( actionCtrl != null )
					{
						actionCtrl.DoAction( this );
						result |= eMoveResult.DoAction;
					}
				}
			}
		}
		
		return result;
	}

	// Move for Amimal or Plant
	public void MoveToFieldObject(RsPlacementObject placementObject, bool instant)
	{
		// Takes the character to a tile around the placement object, either jumping there when
		// instant is set or walking through Move. It plays sad01 when no surrounding tile is
		// found.
		if( CharObj != null && placementObject != null )
		{
			TileCoord coord = new TileCoord();
			bool foundNear = false;

			placementObject.FindNearSurroundCoord( CharObj.MyWalkableKind, CharObj.MyCoord, ref coord, ref foundNear );
			if( foundNear == true )
			{				
				if( instant == true )
				{
					CharObj.SetPositionByTileCoord( coord, true );
				}
				else
				{
					Move( coord );
				}
			}
			else
			{
				SettingStartAnimInfo( Ref_AnimationLists.sad01, string.Empty, RsSkelAnimControl.ePlayType.AutoSetting, true );
			}		
		}
	}
	
	public System.Collections.IEnumerator MoveNPC( TileCoord targetCoord, bool isDirectMove = false )
	{
		// Waits once until the end of the frame when the tile manager is missing, then continues.
		if( RsFieldTileMgr.Get == null )
		{
			yield return new WaitForEndOfFrame();
		}

		if( CharObj != null )
		{
			if( CharObj.MyCoord.Equals( targetCoord ) == false )
			{
				if( isDirectMove == false )
				{
					Dictionary<int, List<int>> resultPaths;
					if( RsFieldTileMgr.Get.PathFinder.FindPath( CharObj.MyWalkableKind, CharObj.MyCoord, targetCoord, out resultPaths ) == true )
					{
						// Waits for the character's own path coroutine to finish, then one more
						// frame, so the caller resumes after arrival.
						yield return StartCoroutine( CharObj._MoveByPath( CharObj.MyTileMgr, CharObj.SkelAnimControl, resultPaths, null, true, false, 0.0f, false ) );
						yield return new WaitForEndOfFrame();
					}
					else
					{
						if( RsFieldTileMgr.Get.PathFinder.IsWalkable( CharObj.MyWalkableKind, targetCoord ) == true )
						{
							CharObj.SetPositionByTileCoord( targetCoord, true );
							RsFieldDepthChecker.SettingDepth( RsFieldDepthChecker.eSettingDepthOption.Field, "RsObjectHandler.Move.PathFinder.BresenhamLine Failed!." );
						}
						yield return new WaitForEndOfFrame();
					}
				}
				else
				{
					// A direct move teleports the character and recalculates depth without any
					// path finding.
					CharObj.SetPositionByTileCoord( targetCoord, true );
					RsFieldDepthChecker.SettingDepth( RsFieldDepthChecker.eSettingDepthOption.Field, "RsObjectHandler.Move.PathFinder.BresenhamLine Failed!." );
					yield return new WaitForEndOfFrame();
				}
			}
		}
	}
	
	public void StopMoveNPC()
	{
		// Stops MoveNPC by name and then any move coroutine on the character; a character must be
		// spawned.
		StopCoroutine( "MoveNPC" );
		CharObj.StopMoveCoroutine();
	}

	public bool MoveToActionPos( GameObject NpcObject, string aniStateName, GameObject actionPos, string sortinglayerName, int sortingorder, bool forceAni, string attachedSkin )
	{
		if( RsFieldTileMgr.Get == null ){
			return false;
		}
		
		RsObjectChar myChar = CharObj;
		if( myChar == null ){
			return false;
		}
		
		bool isLeft = true;
		
		// Moves this handler to the action point, or to the NPC when there is none. The character
		// faces left when it ends up to the right of the NPC's x.
		if( actionPos != null ){
			transform.position = actionPos.transform.position;
			isLeft = ( ( transform.position.x > NpcObject.transform.position.x ) ? true : false );
		}else{
			transform.position = NpcObject.transform.position;
		}
		
		myChar.CurrentStatus = RsFieldDepthTrigger.eStatus.Stand;
		// The tile coord is taken from the world position shifted by TileCenterDir. It is then
		// replaced by a nearby walkable tile if the lookup finds one.
		myChar.MyCoord = RsFieldTileMgr.Get.GetTileCoordByWorldPos( transform.position + RsFieldTileMgr.Get.TileCenterDir, true );
		
		TileCoord resultCoord;
		if( RsFieldTileMgr.Get.GetNearWalkableTileCoord( eRsWalkableKind.CharObject, myChar.MyCoord, myChar.MyCoord, 0, 5, out resultCoord ) == true )
		{
			myChar.MyCoord = resultCoord;
		}
		
		myChar.SkelAnimControl.IsDirLeft = isLeft;
		myChar.SkelAnimControl.IsDirFront = true;
		
		myChar.StopMoveCoroutine();
		
		// Sorting is applied before the animation, and the animation plays with CompleteNext.
		SettingSortingOrder( sortinglayerName, sortingorder );
		
		myChar.StartAniState = aniStateName;
		myChar.StartAttachedSkin = attachedSkin;
		myChar.SkelAnimControl.SetAttachedSkinAtAniState(aniStateName, attachedSkin);
		myChar.SkelAnimControl.SetAniState( aniStateName, RsSkelAnimControl.ePlayType.CompleteNext, forceAni );
		
		return true;
	}

	// 농작물 (Plant, Tree, Stone, Garbage ... )
	public bool FarmingAction( RsPlacementObject placementObject, string aniStateName, GameObject actionPos, string sortinglayerName, int sortingorder, bool forceAni, string attachedSkin, RsObjectHandler mirrorActionHandler )
	{
		if( RsFieldTileMgr.Get == null ){
			return false;
		}
		
		RsObjectChar myChar = CharObj;
		if( myChar == null ){
			return false;
		}
		
		bool isLeft = true;
		
		if( actionPos != null ){
			transform.position = actionPos.transform.position;
			// Same placement as MoveToActionPos, measured against the placement object. The
			// character is also marked as farming that object.
			isLeft = ( ( transform.position.x > placementObject.transform.position.x ) ? true : false );
		}else{
			transform.position = placementObject.transform.position;
		}
		
		myChar.CurrentStatus = RsFieldDepthTrigger.eStatus.FarmingAction;
		myChar.FarmingTargetPlacementObject = placementObject;
		myChar.MyCoord = RsFieldTileMgr.Get.GetTileCoordByWorldPos( transform.position + RsFieldTileMgr.Get.TileCenterDir, true );
		
		TileCoord resultCoord;
		if( RsFieldTileMgr.Get.GetNearWalkableTileCoord( eRsWalkableKind.CharObject, myChar.MyCoord, myChar.MyCoord, 0, 5, out resultCoord ) == true )
		{
			myChar.MyCoord = resultCoord;
		}
		
		myChar.SkelAnimControl.IsDirLeft = isLeft;
		myChar.SkelAnimControl.IsDirFront = true;
		
		myChar.StopMoveCoroutine();

		// With an empty animation name the character is placed and turned but keeps its current
		// animation.
		if( string.IsNullOrEmpty( aniStateName ) == false )
		{
			myChar.StartAniState = aniStateName;
			myChar.StartAttachedSkin = attachedSkin;
			myChar.SkelAnimControl.SetAttachedSkinAtAniState(aniStateName, attachedSkin);
			myChar.SkelAnimControl.SetAniState( aniStateName, RsSkelAnimControl.ePlayType.AutoSetting, forceAni );
		}
		
		if( mirrorActionHandler != null && mirrorActionHandler.CharObj != null )
		{
			// The partner is placed at this handler's offset from the object with x flipped. With
			// the object at x=2 and this handler at x=3, the offset 1 becomes -1 and the partner
			// stands at x=1, facing the other way.
			Vector3 distanceVector = transform.position - placementObject.transform.position;
			distanceVector.x *= -1.0f;
			mirrorActionHandler.transform.position = placementObject.transform.position + distanceVector;
			mirrorActionHandler.CharObj.CurrentStatus = RsFieldDepthTrigger.eStatus.FarmingAction;
			mirrorActionHandler.CharObj.FarmingTargetPlacementObject = placementObject;
			mirrorActionHandler.CharObj.MyCoord = RsFieldTileMgr.Get.GetTileCoordByWorldPos( mirrorActionHandler.transform.position + RsFieldTileMgr.Get.TileCenterDir, true );
			
			TileCoord mirrorResultCoord;
			if( RsFieldTileMgr.Get.GetNearWalkableTileCoord( eRsWalkableKind.CharObject, mirrorActionHandler.CharObj.MyCoord, mirrorActionHandler.CharObj.MyCoord, 0, 5, out mirrorResultCoord ) == true )
			{
				mirrorActionHandler.CharObj.MyCoord = mirrorResultCoord;
			}
			mirrorActionHandler.CharObj.SkelAnimControl.IsDirLeft = !isLeft;
			mirrorActionHandler.CharObj.SkelAnimControl.IsDirFront = true;
			
			mirrorActionHandler.CharObj.StopMoveCoroutine();
			
			if( string.IsNullOrEmpty( aniStateName ) == false )
			{
				mirrorActionHandler.CharObj.StartAniState = aniStateName;
				mirrorActionHandler.CharObj.StartAttachedSkin = attachedSkin;
				mirrorActionHandler.CharObj.SkelAnimControl.SetAttachedSkinAtAniState(aniStateName, attachedSkin);
				mirrorActionHandler.CharObj.SkelAnimControl.SetAniState( aniStateName, RsSkelAnimControl.ePlayType.AutoSetting, forceAni );
			}
			
			// The partner also shows a random FSGETHEART friend script.
			mirrorActionHandler.ShowFriendScript(Type_FriendScriptType.FSGETHEART);
		}
		
		return true;
	}
	
	// 먹이 (캔, 사료 )
	public bool FoodAction( RsPlacementObject placementObject, string aniStateName, bool forceAni, string attachedSkin, RsObjectHandler mirrorActionHandler )
	{
		if( RsFieldTileMgr.Get == null ){
			return false;
		}
		
		RsObjectChar myChar = CharObj;
		if( myChar == null ){
			return false;
		}
		
		bool isLeft = true;
		
		TileCoord findCoord = new TileCoord();
		bool foundNear = false;

		// The character moves to a tile around the food object. Failing that, it moves to a nearby
		// walkable tile if the lookup finds one.
		placementObject.FindNearSurroundCoord( CharObj.MyWalkableKind, CharObj.MyCoord, ref findCoord, ref foundNear );
		if( foundNear == true )
		{
			myChar.SetPositionByTileCoord( findCoord ,false );
			myChar.MyCoord = findCoord;
		}
		else
		{
			TileCoord resultCoord;
			if( RsFieldTileMgr.Get.GetNearWalkableTileCoord( eRsWalkableKind.CharObject, findCoord, myChar.MyCoord, 0, 5, out resultCoord ) == true )
			{
				myChar.SetPositionByTileCoord( resultCoord ,false );
				myChar.MyCoord = resultCoord;
			}
		}
		// Facing is worked out after the move: left when the character ends up to the right of the
		// object.
		isLeft = ( ( myChar.transform.position.x > placementObject.transform.position.x ) ? true : false );
		
		myChar.SkelAnimControl.IsDirLeft = isLeft;
		myChar.SkelAnimControl.IsDirFront = true;

		myChar.StopMoveCoroutine();
		myChar.SkelAnimControl.SetAttachedSkinAtAniState(aniStateName, attachedSkin);
		myChar.SkelAnimControl.SetAniState( aniStateName, RsSkelAnimControl.ePlayType.CompleteNext, forceAni );
		
		if( mirrorActionHandler != null && mirrorActionHandler.CharObj != null )
		{
			TileCoord mirrorResultCoord;
			// The partner is placed at a walkable tile near this character's tile, if one is
			// found, faces the opposite way, and plays the same animation.
			if( RsFieldTileMgr.Get.GetNearWalkableTileCoord( eRsWalkableKind.CharObject, myChar.MyCoord, mirrorActionHandler.CharObj.MyCoord, 3, 20, out mirrorResultCoord ) == true )
			{
				mirrorActionHandler.CharObj.SetPositionByTileCoord( mirrorResultCoord ,false );
				mirrorActionHandler.CharObj.MyCoord = mirrorResultCoord;
			}
			mirrorActionHandler.CharObj.SkelAnimControl.IsDirLeft = !isLeft;
			mirrorActionHandler.CharObj.SkelAnimControl.IsDirFront = true;
			
			mirrorActionHandler.CharObj.StopMoveCoroutine();
			mirrorActionHandler.CharObj.SkelAnimControl.SetAttachedSkinAtAniState(aniStateName, attachedSkin);
			mirrorActionHandler.CharObj.SkelAnimControl.SetAniState( aniStateName, RsSkelAnimControl.ePlayType.CompleteNext, forceAni );
			
			mirrorActionHandler.ShowFriendScript(Type_FriendScriptType.FSEATFOOD);
		}

		// Depth is recalculated once both characters are placed.
		RsFieldDepthChecker.SettingDepth( RsFieldDepthChecker.eSettingDepthOption.Field, "FoodAction", true );
		
		return true;
	}

	public void ShowTitle()
	{
		// Without an ObjectManager or a spawned character nothing changes. Edit mode or the
		// Title_Show option off hides the title.
		if (ObjectManager.instance == null)
		{
			return;
		}

		if (CharObj == null)
		{
			return;
		}

		if ( ObjectManager.instance.isEditMode == true )
		{
			HideTitle ();
		}
		else if ( RsGlobalLocalDBMgr.Get.GameOption.Title_Show == false )
		{
			HideTitle();
		}
		else if( DisplayType == eDisplay.MyChar && IsUniqueRoomChar == true )
		{
			// MyChar needs IsUniqueRoomChar, while any Friend handler gets the friend's profile
			// here. VisitChar gets only the nickname and no title.
			SetTitle( RsGlobalUserMgr.Get.MyData.Profile.NickName, RsGlobalUserMgr.Get.MyData.Profile.Title );
		}
		else if( DisplayType == eDisplay.Friend )
		{
			SetTitle( RsGlobalUserMgr.Get.FriendData.Profile.NickName, RsGlobalUserMgr.Get.FriendData.Profile.Title );
		}
		else if (DisplayType == eDisplay.VisitChar)
		{
			SetTitle(CustomChar_NickName, string.Empty);
		}
	}

	public void HideTitle( bool instant = false )
	{
		// Clears the name on the dialog but keeps the dialog itself, so dialog text can still
		// show.
		if( BalloonDialog != null )
		{
			BalloonDialog.SetName( null, null );
			LastSettingName = null;
			LastSettingTitle = null;
		}
	}

	public void SetTitle( string charName, string title )
	{
		// Spawns a Dialog01 balloon on first use when the global dialog manager exists.
		if( BalloonDialog == null && RsUIGlobalDialogMgr.Get != null )
		{
			BalloonDialog = RsUIGlobalDialogMgr.Get.Spawn_Dialog( RsUIGlobalDialogMgr.ePrefabKind.Dialog01 );
		}

		if( BalloonDialog != null )
		{
			BalloonDialog.SetName( charName, title );
			LastSettingName = charName;
			LastSettingTitle = title;
		}
	}
	
	public enum eDialogKind
	{
		Normal = 0,
		Visitor,
		Idea,
	}

	public void SetDialogText( eDialogKind kind, string dialogText, float dialogDuration = float.MaxValue, RsUIWindowBalloonDialog._Dialog_OnClick onClick = null )
	{
		// Normal and Visitor use the Dialog01 prefab with different sub-states, and Idea uses
		// Dialog02. The default duration of float.MaxValue keeps the text up until replaced.
		RsUIGlobalDialogMgr.ePrefabKind prefabKind = RsUIGlobalDialogMgr.ePrefabKind.Dialog01;
		eRsUISubState subState = eRsUISubState.Dialog_Normal; 

		switch( kind )
		{
			case eDialogKind.Normal:					prefabKind = RsUIGlobalDialogMgr.ePrefabKind.Dialog01; subState = eRsUISubState.Dialog_Normal;	break;
			case eDialogKind.Visitor:					prefabKind = RsUIGlobalDialogMgr.ePrefabKind.Dialog01; subState = eRsUISubState.Dialog_Visitor;	break;
			case eDialogKind.Idea:						prefabKind = RsUIGlobalDialogMgr.ePrefabKind.Dialog02; subState = eRsUISubState.Dialog_Normal;	break;
		}
		
		if( RsUIGlobalDialogMgr.Get != null )
		{
			if( BalloonDialog == null )
			{
				BalloonDialog = RsUIGlobalDialogMgr.Get.Spawn_Dialog( prefabKind );
			}
			else if( BalloonDialog.PrefabKind != prefabKind )
			{
				BalloonDialog.CloseBalloon( true );
				BalloonDialog = RsUIGlobalDialogMgr.Get.Spawn_Dialog( prefabKind );
				BalloonDialog.SetName( LastSettingName, LastSettingTitle );
			}
		}
		
		if( BalloonDialog != null )
		{
			BalloonDialog.SetDialogText( subState, dialogText, dialogDuration, onClick );
		}
	}

	// 연출할때만 사용!
	public void SetActiveTitle( bool activeTitle )
	{
		// 방에 두세명있을때 숨김 or 나타남 연출
		if (activeTitle)
		{
			ShowTitle();
		}
		else
		{
			HideTitle(false);
		}
	}

	// 연출할때만 사용!
	public static void SetActiveTitleAll( bool activeTitle )
	{
		// 방에 두세명있을때 숨김 or 나타남 연출
		System.Collections.IDictionaryEnumerator ide = HandlerDic.GetEnumerator();
		
		// Each key is looked up again to fetch its list; only handlers for which IsDrawTitle holds
		// are toggled.
		while( ide.MoveNext() )
		{
			RsObjectHandler.eDisplay eType = (RsObjectHandler.eDisplay)ide.Key;

			List<RegisterData> handlers;
			if( HandlerDic.TryGetValue( eType, out handlers ) == true )
			{
				foreach( RegisterData handler in handlers )
				{
					RsObjectHandler obj = handler.Handler;
					
					if (obj != null && obj.IsDrawTitle == true)
					{
						obj.SetActiveTitle(activeTitle);
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Scratch values shared by all handlers. UpdateBalloonDialog writes and reads them within one
	/// call.
	/// </summary>
	static Vector3 tempBalloonPos = new Vector3();
	static Quaternion tempBalloonRot = new Quaternion();
	public void UpdateBalloonDialog()
	{
		if( BalloonDialog != null )
		{
			// SpawnPoint가 있다면 Bone기준으로!
			if( CharObj != null && CharObj.SkelAnimControl != null )
			{
				// Anchors the balloon to the UI_Cinfo bone when the skeleton has it, and otherwise
				// to 4 units above TitlePosition.
				if( CharObj.SkelAnimControl.GetEffectTransform( "UI_Cinfo", Spine.Event.eAttachType.Bone | Spine.Event.eAttachType.FollowPos, ref tempBalloonPos, ref tempBalloonRot, "UpdateBalloonDialog" ) == false )
				{
					tempBalloonPos = TitlePosition.transform.position;
					tempBalloonPos.y += 4.0f;
				}
			}
			else
			{
				tempBalloonPos = TitlePosition.transform.position;
				tempBalloonPos.y += 4.0f;
			}

			// The field-space point is converted to UI space before the dialog is placed.
			BalloonDialog.transform.position = RsCamera.FieldPos_To_UIPos( tempBalloonPos );
		}
	}
	
	public void ShowFriendScript( Type_FriendScriptType scriptType )
	{
		// Shows a random friend script of the given type as a Normal dialog, using the script's
		// own removal time; nothing happens when none is returned.
		DBC_FriendScript data = RsNetGameData.Get.GetRandomFriendScript(scriptType);
		if (data != null)
		{
			SetDialogText( eDialogKind.Normal, data.FsDesc, data.FsRemoveTime);
		}
	}

	#region Implement IFieldDepthTriggerOwner

	public void OnFieldDepthTriggerStatusChanged( RsFieldDepthTrigger.eStatus prevStatus, RsFieldDepthTrigger.eStatus newStatus )
	{
		// Leaving FarmingAction drops the farming target. Leaving FurnitureAction detaches the
		// action controller through DoAttachTargetCtrl, which also clears the controller's back
		// link.
		if( newStatus != RsFieldDepthTrigger.eStatus.FarmingAction )
		{
			if( CharObj != null )
			{
				CharObj.FarmingTargetPlacementObject = null;
			}
		}
		
		if( newStatus != RsFieldDepthTrigger.eStatus.FurnitureAction )
		{
			DoAttachTargetCtrl = null;
		}
	}

	#endregion //Implemnet IFieldDepthTriggerOwner

	#region Indicator Outside Camera ( 방 밖을 나가면 화살표 UI 표시 )
	
	OuterSide CheckOutOfCamera()
	{
		// Always None during the tutorial or while no character is spawned, so no indicator shows
		// then.
		if( Constants.IsStartTutorial == true )
		{
			return OuterSide.None;
		}

		if (CharObj == null)
		{
			return OuterSide.None;
		}

		OuterSide eOuterSide = OuterSide.None;

		Vector3 viewportPoint = Camera.main.WorldToViewportPoint ( this.transform.position );

		// Viewport x inside (-0.1, 1.1) tests y: above 0.93 is TOP and below -0.1 is BOTTOM.
		// Otherwise x below -0.1 is LEFT and above 1.1 is RIGHT. A viewport point of (0.5, 0.95)
		// gives TOP, (1.2, 0.5) gives RIGHT, and (0.5, 0.5) gives None.
		if (viewportPoint.x > -0.1f && viewportPoint.x < 1.1f)
		{
			if (viewportPoint.y > 0.93f) // 사각형 UI에 걸려서 y축값 조정
			{
				eOuterSide = OuterSide.TOP;
			} 
			else if (viewportPoint.y < -0.1f)
			{
				eOuterSide = OuterSide.BOTTOM;
			}
		} 
		else if (viewportPoint.x < -0.1f) 
		{
			eOuterSide = OuterSide.LEFT;
		} 
		else if (viewportPoint.x > 1.1f) 
		{
			eOuterSide = OuterSide.RIGHT;		
		}
		else
		{
			eOuterSide = OuterSide.None;
		}
		
		return eOuterSide;
	}
	#endregion Indicator Outside Camera
}
