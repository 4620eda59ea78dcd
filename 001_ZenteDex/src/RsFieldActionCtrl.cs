/*
 * Decides what happens when a character handler reaches a field object: DoActionStart chooses from
 * MoveType whether to act at once, teleport first or walk there, and DoAction then branches on
 * ActionType to attach the character, play an animation, start crafting, or begin, end, show or
 * hide UI modes and windows. The attached character is held through a weak reference, and the
 * AttachedHandler setter links and unlinks the handler's DoAttachTargetCtrl. Room-out controls
 * register themselves in static slots during Awake and leave them in OnDestroy. Update polls the
 * parent placement's upgrade state each frame, and SetSpriteDepth passes the depth chain on to an
 * attached character.
 */
using UnityEngine;
using System;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameContext;
using ZenteDex.GameData;


/// <summary>
///	Rs Field Action Control.
/// </summary>
public class RsFieldActionCtrl : MonoBehaviour
{
	//------------------------------------------------------------------------
	// Inner class, Inner enum
	//------------------------------------------------------------------------
	public enum eActionType
	{
        TargetToAttach = 0,         // Move -> Attach Target.
        Only_Animation,             // Move -> Only Animation Play.
        /// <summary>
        /// The three RoomOut values also put this instance into a static slot in Awake; in DoAction
        /// they behave exactly like TargetToAttach.
        /// </summary>
        RoomOut_Host,               // Move -> Attach Target(Host RoomOut).
        RoomOut_Guest,              // Move -> Attach Target(Guest RoomOut).
        RoomOut_Npc,                // Move -> Attach Target(Npc RoomOut).
        Play_Crafting,              // Move -> Crafting.
        UI_BeginMode,               // Move -> Ui Mode Begin.
        UI_EndMode,                 // Move -> Ui Mode End.
        UI_ShowWindow,              // Move -> UI Window Show.
        UI_HideWindow,              // Move -> UI Window Hide.
	}

	/// <summary>
	/// None acts in place, Instant teleports to a valid target tile before acting, and Walk hands
	/// this control to handler.Move so the action runs after the walk.
	/// </summary>
	public enum eMoveType
	{
		None = 0,
		Instant,
        Walk,
	}


    //------------------------------------------------------------------------
    // Delegate.
    //------------------------------------------------------------------------
    public delegate void DoActionResultFunc( CDFieldObject fieldObject );


	//------------------------------------------------------------------------
	// Field & Property declaration.
	//------------------------------------------------------------------------
    protected RsFieldDepthChecker mParentOwner = null;              // Parent owner.
    public RsFieldDepthChecker ParentOwner { get { return mParentOwner; } }                     // Property. Parent owner.

    /// <summary>
    /// Read in Awake for the static room-out registration, so changing it later does not move that
    /// registration.
    /// </summary>
    public eActionType  ActionType = eActionType.TargetToAttach;   // Action type.
    public eMoveType    MoveType = eMoveType.Walk;                  // Move type.

    /// <summary>
    ///  Ui mode. 이 값은 변경 될 수 있다. 변경 시 사용하지 않는 항목은 제거한다.
    /// </summary>
    [RsEnumString( typeof(eRsUIMode), true, 0 )]
    public string                           UIMode = "";
    [RsEnumString( typeof(eRsWindowType), true, 0 )]
    public string                           UIWindowType = "";        // Ui window type.

    /// <summary>
    /// Max means "not set": DoCrafting logs an error and returns without doing anything while this
    /// stays at Max.
    /// </summary>
    public Ref_CraftType                    CraftingType = Ref_CraftType.Max;

    /// <summary>
    /// A weak reference, so this control does not keep the handler alive; once it is collected
    /// AttachedHandler reads null and the spot counts as free in DoAttach.
    /// </summary>
    protected System.WeakReference mWeakAttachedHandler = null;         // Weak reference(attached handler).

    /// <summary>
    /// Each slot holds only the most recently awakened control of that room-out type.
    /// </summary>
    public static RsFieldActionCtrl         msRoomOut_Host = null;      // Host Room out action control.
    public static RsFieldActionCtrl         msRoomOut_Guest = null;     // Guest Room out action control.
    public static RsFieldActionCtrl         msRoomOut_Npc = null;       // Npc Room out action control.

    /// <summary>
    /// Stored by DoActionStart and consumed only by DoCrafting, which calls it once and clears it;
    /// other action types leave it waiting for a later crafting call.
    /// </summary>
    private DoActionResultFunc m_ResultFunc = null;



    /// <summary>
    /// Sorting layer name.
    /// </summary>
    protected string    mSortingLayerName = "Field";                            // Sorting layer name.
    /// <summary>
    /// Written by SetSpriteDepth and read by DoAttach to place an attached character's sprite just
    /// after this control in the sorting order.
    /// </summary>
    public string SortingLayerName { get { return mSortingLayerName; } set { mSortingLayerName = value; } }

    /// <summary>
    /// Depth index value.
    /// </summary>
    public int                  SortingOrder { get; set; }                      // Depth index value.

    /// <summary>
    /// Animation state name.
    /// </summary>
    [RsEnumString( typeof(Ref_AnimationLists), true, 0, null, 1010 )]
    public string animStateName = string.Empty;                                 // Animation state name.

    /// <summary>
    /// Object controller Owner.
    /// </summary>
    public RsObjectHandler AttachedHandler
    {
        get
        {
            if (mWeakAttachedHandler != null && mWeakAttachedHandler.Target != null)
            {
                return mWeakAttachedHandler.Target as RsObjectHandler;
            }

            return null;
        }
        // The old handler is read before anything changes so it can be unlinked after the new one
        // is linked; assigning the current handler again does nothing, and null clears the
        // reference and unlinks the old handler.
        set	
        {
            RsObjectHandler preAttachHandler = AttachedHandler;
            if (value != preAttachHandler)
            {
                if (value != null) { 
                    mWeakAttachedHandler = new System.WeakReference(value);
                    value.DoAttachTargetCtrl = this;
                } else {
                    mWeakAttachedHandler = null;
                }

                if (preAttachHandler != null) {
                    preAttachHandler.DoAttachTargetCtrl = null;
                }
            }
        }
    }

    /// <summary>
    /// Is uprooted sprite dir left.
    /// </summary>
    public bool IsDirLeft_AtRoomOut = true;


    //------------------------------------------------------------------------
    // Methods.
    //------------------------------------------------------------------------

	/// <summary>
	///  Awake callback function.
	/// </summary>
	void Awake()
	{
        // GetComponentInParent also searches this GameObject itself; the result is later cast to
        // RsPlacementObject for upgrades and crafting and to RsFieldObject for facing in DoAttach.
        mParentOwner = gameObject.GetComponentInParent<RsFieldDepthChecker>();

        if (ActionType == eActionType.RoomOut_Host) {
		    msRoomOut_Host = this;
        } else if (ActionType == eActionType.RoomOut_Guest) {
            msRoomOut_Guest = this;
        } else if (ActionType == eActionType.RoomOut_Npc) {
            msRoomOut_Npc = this;
        }
    }

    /// <summary>
    /// Raises the destroy event.
    /// </summary>
    void OnDestroy()
	{
		// A slot is cleared only if it still points at this instance, so a newer control that
		// registered later is not wiped.
		if (msRoomOut_Host == this) {
			msRoomOut_Host = null;
		}

        if (msRoomOut_Guest == this) {
            msRoomOut_Guest = null;
        }

        if (msRoomOut_Npc == this) {
            msRoomOut_Npc = null;
        }
    }


    /// <summary>
    /// A non-null resultFunc replaces the stored callback, while null keeps any callback stored by
    /// an earlier call.
    /// </summary>
    public void DoActionStart( RsObjectHandler handler, TileCoord targetCoord, bool isValidTargetCoord, DoActionResultFunc resultFunc = null  )
    {
        if (resultFunc != null) {
            m_ResultFunc = resultFunc;
        }

        if (MoveType == eMoveType.None) {
            DoAction( handler );
        } else if (MoveType == eMoveType.Instant) {
            // Friend home.
            if (DoActionByFriendHome()) {
                // In a friend's home the action is not run here; the handler moves to the tile
                // with no action control passed.
                handler.Move( targetCoord, null );       // Teleport + action was attached to character.
            }
            // Target point.
            else if (isValidTargetCoord) {
                // Teleport.
                if (handler.CharObj != null) {
                    // Without a CharObj the teleport is skipped, but the action still runs.
                    handler.CharObj.SetPositionByTileCoord( targetCoord );
                }

                DoAction( handler );

                //角色傳送去那裡, 那裏就需要重新設定深度
                RsFieldDepthChecker.SettingDepth( RsFieldDepthChecker.eSettingDepthOption.Field, "RsFieldActionCtrl.DoActionStart" );
            }
            // None.
            else {
                DoAction( handler );
            }
        } else if (MoveType == eMoveType.Walk) {
            // Move target coord.
            if (isValidTargetCoord) {
                // Walking hands this control to Move; DoAction is not called here.
                handler.Move( targetCoord, this );
            }
            else {
                // With no valid tile to walk to, the action runs where the character stands.
                DoAction( handler );
            }
        }
    }


    // Do action.
    public void DoAction( RsObjectHandler handler )
    {
        // Stops any running move so the character does not keep walking while the action plays.
        if (handler.CharObj != null) {
            handler.CharObj.StopMoveCoroutine();
        }

        // During the tutorial an action whose UIMode is Post_main does nothing at all, not even
        // its animation.
        if (Constants.IsStartTutorial && UIMode == eRsUIMode.Post_main.ToString()) {
           
        }
        else {
            switch (ActionType) {
                // Target to attach.
                case eActionType.TargetToAttach: {
                        DoAttach( handler );
                    }
                    break;

                case eActionType.Only_Animation:
                    {
                        if (handler != null)
                        {
                            handler.SettingStartAnimInfo(animStateName);
                        }
                    }
                    break;

                // RoomOut action.
                case eActionType.RoomOut_Host: {
                    DoAttach( handler );
                }
                break;

                // RoomOut action.
                case eActionType.RoomOut_Guest: {
                    DoAttach( handler );
                }
                break;

                // RoomOut action. Npc.
                case eActionType.RoomOut_Npc: {
                    DoAttach( handler );
                }
                break;

                // Crafting.
                case eActionType.Play_Crafting: {
                        DoCrafting( handler );
                    }
                    break;

                // Ui mode begin.
                case eActionType.UI_BeginMode: {
                        // In a friend's home the Market mode opens the friend's market variant
                        // instead.
                        if(ObjectManager.instance.isFriendHome &&  UIMode == eRsUIMode.Market.ToString() ){
                            RsUIMode.Begin( eRsUIMode.Market_Friend, RsUIMode.eOption.useWindowTask );
                        } else {
                            RsUIMode.Begin( UIMode, RsUIMode.eOption.useWindowTask );
                        }

                        if (handler != null) {
                            handler.SettingStartAnimInfo( animStateName );
                        }
                    }
                    break;

                // Ui mode end.
                case eActionType.UI_EndMode: {
                        RsUIMode.End( UIMode, RsUIMode.eOption.useWindowTask );

                        if (handler != null) {
                            handler.SettingStartAnimInfo( animStateName );
                        }
                    }
                    break;

                // Ui window show.
                case eActionType.UI_ShowWindow: {
                        RsUIGlobalWindowMgr.Get.ShowWindow( UIWindowType, true );

                        if (handler != null) {
                            handler.SettingStartAnimInfo( animStateName );
                        }
                    }
                    break;
                
                // Ui window hide.
                case eActionType.UI_HideWindow: {
                        // Passing false to ShowWindow hides the window.
                        RsUIGlobalWindowMgr.Get.ShowWindow( UIWindowType, false );

                        if (handler != null) { 
                            handler.SettingStartAnimInfo( animStateName );
                        }                    
                    }
                    break;
            }
        }
    }


    // Update.
    void Update()
    {
        // Polled every frame, so a finished upgrade is noticed without any event.
        CheckFinishUpgrade();
    }


    // CheckFinishUpgrade.
    public void CheckFinishUpgrade()
    {
		// Null when the parent is not an RsPlacementObject; the check below then skips the upgrade
		// and CheckUpgradeEffect returns early.
		RsPlacementObject parentPlacement = mParentOwner as RsPlacementObject;

        // Only checked while the state equals UpgradeProgress; contextData.CheckFinishUpgrade
        // decides whether the upgrade is done.
        if (parentPlacement != null && parentPlacement.contextData != null && parentPlacement.contextData.UpgradeState == eFieldObjectState.UpgradeProgress)
        {
            // Upgrade.
            if (parentPlacement.contextData.CheckFinishUpgrade())
            {
                // The finish state is written to the field object found by client key in the
                // current home field, and its balloon is swapped for the finished one.
                CDFieldObject fieldObject = RsGlobalUserMgr.Get.MyData.Home.CurrentField.GetFieldObjectByClientKey( parentPlacement.contextData.FieldObject_ClientKey );

                if (fieldObject != null) {
                    fieldObject.UpgradeState = eFieldObjectState.UpgradeFinish;

                    // Change Upgrade progress ballon to upgrade finish balloon.
                    if (RsUIPanelFieldBalloon.Get) {
                        RsUIPanelFieldBalloon.Get.ChangeUpgradeProgressToFinish( fieldObject );
                    }
				}
            }
        }

        CheckUpgradeEffect( parentPlacement );
    }

    private void CheckUpgradeEffect( RsPlacementObject parentPlacement )
    {
        if (parentPlacement == null || parentPlacement.UpgradeEffectObject == null || parentPlacement.contextData == null) {
            return;
        }

        // The effect is shown exactly while the state equals UpgradeProgress, and SetActive is
        // only called when the active flag differs, not every frame.
        bool uOnOff = parentPlacement.contextData.UpgradeState == eFieldObjectState.UpgradeProgress;
        if (uOnOff != parentPlacement.UpgradeEffectObject.gameObject.activeSelf)
        {
            RsUtil.SetActive( parentPlacement.UpgradeEffectObject, uOnOff );
        }
    }

    // DoActionByFriendHome.
    public bool DoActionByFriendHome()
    {
        // Friend home.
        if (ObjectManager.instance.isFriendHome)
        {
            switch (ActionType)
            {
                // Ui mode.
                case eActionType.UI_BeginMode:
                    {
                        // Friend request.
                        if (UIMode == eRsUIMode.Request.ToString())
                        {
                            if (RsGlobalUserMgr.Get.FriendData != null && RsGlobalUserMgr.Get.FriendData.IsFriend)
                            {
                                return false;
                            }
                        }

                        // Friend market.
                        if(UIMode == eRsUIMode.Market.ToString()){
                            if(RsGlobalUserMgr.Get.FriendData != null){
								return false;
                            }
                        }

                        return true;
                    }

                // Other actions.
                default: {
                        return true;
                    }
            }
        }

        return false;
    }


    // DoCrafting.
    public void DoCrafting( RsObjectHandler handler )
    {
        // Each of the three checks returns before the result callback, so a failed check leaves
        // the callback stored.
        if (CraftingType == Ref_CraftType.Max) {
            RsDebug.LogError( eRsDebug.FieldObject, "RsFieldActionCtrl.DoCrafting() Ref_CraftType is Not Setting!" );
            return;
        }

        RsPlacementObject parentPlacement = mParentOwner as RsPlacementObject;
        if (parentPlacement == null) {
            RsDebug.LogError( eRsDebug.FieldObject, "RsFieldActionCtrl.DoCrafting() placementObject is null!" );
            return;
        }
        if (parentPlacement.contextData == null) {
            RsDebug.LogError( eRsDebug.FieldObject, "RsFieldActionCtrl.DoCrafting() parentPlacement.contextData is null!" );
            return;
        }

        // Upgrade progress.
        if ((parentPlacement.contextData.UpgradeState & eFieldObjectState.UpgradeProgress) == eFieldObjectState.UpgradeProgress) {
            if (RsUIPanelFieldBalloon.Get != null) {
                // During an upgrade the progress balloon is shown and the character just stands.
                RsUIPanelFieldBalloon.Get.SettingUpgradeProgressBalloon( parentPlacement.contextData, false, false );
            }

            if (handler.CharObj != null) {
                handler.CharObj.SkelAnimControl.SetAniState( Ref_AnimationLists.stand01 );
            }
        }
        // Upgrade finish.
        else if ((parentPlacement.contextData.UpgradeState & eFieldObjectState.UpgradeFinish) == eFieldObjectState.UpgradeFinish) {
            // After an upgrade the result is requested for this placement and crafting type
            // instead of opening crafting.
            RsUIMode.WindowItemUpgradeResult.Request_ItemUpgradeResult( parentPlacement, CraftingType );
            if (handler.CharObj != null) {
                handler.CharObj.SkelAnimControl.SetAniState( Ref_AnimationLists.stand01 );
            }
        }
        // Crafting.
        else {
            if (handler.CharObj != null) {
                if (parentPlacement != null) {
                    // The character faces the placement's front side before the crafting animation
                    // starts.
                    handler.CharObj.SkelAnimControl.IsDirLeft = (parentPlacement.FrontSide == eRsFrontSide.LEFT ? true : false);
                    handler.CharObj.SkelAnimControl.IsDirFront = true;
                }

                handler.CharObj.SkelAnimControl.SetAniState( animStateName, RsSkelAnimControl.ePlayType.CompleteNext );
            }

            // Opens the crafting detail for this craft type and the placement's item.
            RsUIMode.WindowCraftingDetail.SetCraftingDetail( CraftingType, parentPlacement.contextData.Item_ID, parentPlacement.contextData );
        }

        // Result callback.
        if (m_ResultFunc != null) {
            // The callback receives the placement's context data and is cleared so it fires only
            // once.
            m_ResultFunc( parentPlacement.contextData );
            m_ResultFunc = null;
        }
    }


    // DoAttach.
    public void DoAttach( RsObjectHandler handler )
    {
        // Without a CharObj nothing happens.
        if (handler.CharObj != null) {
            // Only one target attach.
            if (AttachedHandler == null) {
                // Get Target point & Target placement reset.
                handler.CharObj.FarmingTargetPlacementObject = null;

                // Do attach.
                handler.DoAttachTargetCtrl = this;
                handler.CharObj.CurrentStatus = RsFieldDepthTrigger.eStatus.FurnitureAction;

                // Face the front side of the parent field object.
                RsFieldObject tickFieldObj = mParentOwner as RsFieldObject;
                if (tickFieldObj != null) {
                    handler.CharObj.SkelAnimControl.IsDirLeft = (tickFieldObj.FrontSide == eRsFrontSide.LEFT ? true : false);
                    handler.CharObj.SkelAnimControl.IsDirFront = true;
                }

                // Attach target position reset.
                handler.transform.position = transform.position;

                // Animation setting.
                handler.CharObj.SkelAnimControl.SetAniState( animStateName, RsSkelAnimControl.ePlayType.CompleteNext );

                // SortingOrder is a property and cannot be passed by ref, so a local copy is used;
                // how far the character advances it is discarded.
                int depth = SortingOrder;
                handler.CharObj.SetSpriteDepth( SortingLayerName, ref depth );
            }
            else {
                handler.SettingStartAnimInfo( Ref_AnimationLists.sad01 );
            }
        }
    }


    // SetSpriteDepth.
    public void SetSpriteDepth( string sortinglayerName, ref int depth )
    {
        // Example: depth 10 with nobody attached stores 10 and the caller continues at 11; with an
        // attached character, the character's own SetSpriteDepth advances depth instead, drawing
        // it just after this object.
        SortingLayerName = sortinglayerName;
        SortingOrder = depth;

        // Example. Character on Pot.
        if (AttachedHandler != null)
        {
            if (AttachedHandler.CharObj != null)
            {
                AttachedHandler.CharObj.SetSpriteDepth(SortingLayerName, ref depth);
            }
            else {
                ++depth;
            }
        }
        else {
            ++depth;
        }
    }
}
