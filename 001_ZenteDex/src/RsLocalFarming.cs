/*
 * Runs farming on a placed field object on the client alone for the tutorial. Selecting a farm
 * pays its price, rebuilds the visual if needed and starts the farm paused. Completing sets it
 * finished, and harvesting plays the animations, clears the farm and shows item and experience
 * rewards. LocalFarmingDic links the steps: only objects registered by a select can be completed
 * or harvested, and the harvest coroutine unregisters them at its end.
 */
using ZenteDex.GameContext;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class RsLocalFarming
{
    ///////////////////////////////////////////////////////////////////////////////////////////////////
    // variables

    static Dictionary<long, CDFieldObject> LocalFarmingDic = new Dictionary<long, CDFieldObject>();

    public static bool Do_Farming_Select( RsPlacementObject placementObject, int farmID, int TargetItemID )
    {
        if ( placementObject == null )
            return false;

        CDFieldObject cdFieldObject = placementObject.contextData;
        if ( cdFieldObject == null )
            return false;

        // Only a base-farming object with no farm assigned (Farm_ID 0) and an idle status can
        // start; anything else returns false without charging.
        if ( cdFieldObject.FarmingKind == CDFieldObject.eFarmingKind.BaseFarming && cdFieldObject.CurrentFarm.Farm_ID == 0 && cdFieldObject.CurrentFarm.CurrentStatus == CDFarm.eStatus.None )
        {
            if ( RsTutorialManager.GET != null )
                RsTutorialManager.GET.CheckTutorialItemFarming( farmID );

            // The tutorial check above runs before this item match, so it is reported even when
            // TargetItemID differs and false is returned.
            if ( cdFieldObject.Item_ID == TargetItemID )
            {
                ZenteDex.GameData.DBC_FarmData dbcFarmData = ZenteDex.GameData.DBC_FarmData.GetData( farmID, true );
                if ( dbcFarmData != null )
                {
                    // The price is checked first with CheckOnly true and charged only once that
                    // succeeds, so a failed check deducts nothing.
                    if ( CDEditMode.Get.EditProfile.PaymentPrice( dbcFarmData.BuyPriceType, dbcFarmData.BuyPriceValue, CheckOnly: true ) )
                    {
                        CDEditMode.Get.EditProfile.PaymentPrice( dbcFarmData.BuyPriceType, dbcFarmData.BuyPriceValue, CheckOnly: false );

                        cdFieldObject.CurrentFarm.Farm_ID = farmID;

                        // When the farm's resource differs from the current visual, the placement
                        // object is rebuilt; its sorting layer and start order are saved first and
                        // reapplied so the new object keeps the same draw depth.
                        if (!placementObject.IsSameResourceName(cdFieldObject))
                        {
                            string sortingLayerName = placementObject.MyLastSortingLayerName;
                            int sortingOrder = placementObject.MyStartSortingOrder;

                            ObjectManager.instance.RemoveFurniture(placementObject, false);
                            ObjectManager.instance.AddFurniture(cdFieldObject, false, false);
                            // The local variable is rebound to the replacement object so the
                            // animation below plays on it.
                            placementObject = ObjectManager.instance.GetFurnitureByClientKey(cdFieldObject.FieldObject_ClientKey, true);

                            placementObject.SetSpriteDepth(sortingLayerName, ref sortingOrder);
                            RsFieldDepthChecker.AddToSettingDepthDic(placementObject);
                        }

                        placementObject.SetAniState( eRsPlacementAnimState.Char_Farming_Start, force : true,  playType : RsSkelAnimControl.ePlayType.AutoSetting );
                        
                        // The farm starts paused and free of charge, since the price was already
                        // paid above.
                        cdFieldObject.CurrentFarm.InitFarmingByTutorial( dbcFarmData, isPause : true, isPayFree : true );

                        LocalFarmingDic[ cdFieldObject.FieldObject_UniqueKey ] = cdFieldObject;

                        return true;
                    }
                     else
                        RsUtil.ShowNotEnoughValueMsgBox( dbcFarmData.BuyPriceType );

                        // Reached only when the payment check fails, because the success path
                        // returns; the message box is shown and End_Farming_Select is called with
                        // 0.
                        RsRequest.End_Farming_Select( 0.0f );
                }
            }
        }

        return false;
    }
    

    public static bool Do_Farming_Complete( RsPlacementObject placementObject )
    {
        if ( placementObject == null )
            return false;

        CDFieldObject cdFieldObject = placementObject.contextData;
        if ( cdFieldObject == null )
            return false;
        
        if ( ! LocalFarmingDic.ContainsKey( cdFieldObject.FieldObject_UniqueKey ) )
        {
            RsDebug.LogError( eRsDebug.Tutorial, "RsTutorialmanager.Do_Farming_Complete Error [ Not Tutorial FarmingObject.]" );
            return false;
        }

        if ( RsTutorialManager.GET != null )
            RsTutorialManager.GET.CheckTutorialItemHarvestNow( cdFieldObject.Item_ID );

        cdFieldObject.CurrentFarm.CurrentStatus = CDFarm.eStatus.Complete;
        cdFieldObject.CurrentFarm.FarmState     = eRsFarmState.Complete;

        return true;
    }
    

    public static bool Do_Farming_Harvest( RsPlacementObject placementObject )
    {
        if ( placementObject == null )
            return false;

        CDFieldObject cdFieldObject = placementObject.contextData;
        if ( cdFieldObject == null )
            return false;
        
        if ( ! LocalFarmingDic.ContainsKey( cdFieldObject.FieldObject_UniqueKey ) )
        {
            RsDebug.LogError( eRsDebug.Tutorial, "RsTutorialmanager.Do_Farming_Complete Error [ Not Tutorial FarmingObject.]" );
            return false;
        }

        // The harvest runs as a coroutine, so true only means it was started, not that the rewards
        // were shown.
        RsTask.StartCoroutine( _Harvest_One( placementObject, cdFieldObject.CurrentFarm ) );

        return true;
    }
    

    public static IEnumerator _Harvest_One( RsPlacementObject placementObject, CDFarm cdFarm )
    {
        if ( RsTutorialManager.GET != null )
            RsTutorialManager.GET.CheckTutorialItemHarvestOne( cdFarm.Farm_ID );

        // Status becomes HarvestByClientStart now and HarvestByClientEnd after the animation wait,
        // just before the farm is cleared.
        cdFarm.CurrentStatus = CDFarm.eStatus.HarvestByClientStart;

        CDFieldObject cdFieldObject = placementObject.contextData;
        long          furnitureKey  = placementObject.contextData.FieldObject_UniqueKey;
        
        placementObject.SetAniState( eRsPlacementAnimState.Char_Farming_Complete, force: true, playType: RsSkelAnimControl.ePlayType.AutoSetting );

        
        // A consume-type farm with at most one use left, e.g. RemainCount 1, plays the remove
        // animation; every other case plays the normal completion one.
        eRsPlacementAnimState placementAnimState = ( cdFarm.FarmData.FarmType == ZenteDex.GameData.Type_FarmType.CONSUMETYPE && cdFieldObject.RemainCount <= 1 )? eRsPlacementAnimState.Produce_Select_Remove : eRsPlacementAnimState.Produce_Select_Complete;
        placementObject.SetAniState( placementAnimState, force: false, playType: RsSkelAnimControl.ePlayType.AutoSetting );
        float duration = placementObject.GetAniDuration( placementAnimState );

        // Waits for the animation's length; a zero or negative duration skips the wait.
        if ( duration > 0.0f )
            yield return new WaitForSeconds( duration );


        cdFarm.CurrentStatus = CDFarm.eStatus.HarvestByClientEnd;
        cdFarm.Clear();

        
        // change char animation if changed
        if (!placementObject.IsSameResourceName(cdFieldObject))
        {
            // Saves the sorting layer and start order before the rebuild and reapplies them to the
            // replacement object, keeping its draw depth.
            string sortingLayerName = placementObject.MyLastSortingLayerName;
            int sortingOrder = placementObject.MyStartSortingOrder;

            ObjectManager.instance.RemoveFurniture(placementObject, false);
            ObjectManager.instance.AddFurniture(cdFieldObject, false, false);

            placementObject = ObjectManager.instance.GetFurnitureByClientKey(cdFieldObject.FieldObject_ClientKey, true);

            placementObject.SetSpriteDepth(sortingLayerName, ref sortingOrder);
            RsFieldDepthChecker.AddToSettingDepthDic(placementObject);
        }
        

        placementObject.SetAniState( eRsPlacementAnimState.Produce_Normal_Ready, force: true, playType: RsSkelAnimControl.ePlayType.AutoSetting );

        // createIndex is shared by ref across all the AddItem and AddExp calls below.
        RsTargetPos[]   arrTargetPos = RsTargetPos.GetTargetPosList( RsTargetPos.eKind.FarmingResultObject_Goal ).ToArray();
        int             createIndex  = 0;

        IDictionaryEnumerator enumerator;

        enumerator = cdFarm.BaseItemDic.GetEnumerator();
        // BaseItemDic maps item ID to count; entries with a count of zero or less are skipped, and
        // nothing is shown when RsUIPanelResultObjMgr is absent.
        while ( enumerator.MoveNext() )
        {
            int itemID   = ( int )enumerator.Key;
            int itemCount= ( int )enumerator.Value;
                        
            if ( itemCount > 0 && RsUIPanelResultObjMgr.Get != null )
                RsUIPanelResultObjMgr.Get.AddItem( itemID, itemCount, ref createIndex, isFieldWorldPos: true, worldPos: placementObject.GridCenterPosition );
        }
        
        // Passes the reward and the user's current experience plus that reward, e.g. 120 current
        // and 30 reward gives 30 and 150.
        if ( RsUIPanelResultObjMgr.Get != null )
            RsUIPanelResultObjMgr.Get.AddExp( cdFarm.RewardUserExp, RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp + cdFarm.RewardUserExp, ref createIndex, isFieldWorldPos : true, worldPos : placementObject.GridCenterPosition );

        if(placementObject.contextData != null && placementObject.contextData.CurrentFarm != null)
        {
            ZenteDex.GameData.DBC_FarmData cur_farm = placementObject.contextData.CurrentFarm.FarmData;

            if (cur_farm != null)
            {
                // For collect or consume farms, or a Produce_Dynamic object, the player's room
                // character recomputes its tile from its current position.
                if (  cur_farm.FarmType == ZenteDex.GameData.Type_FarmType.COLLECTTYPE
                   || cur_farm.FarmType == ZenteDex.GameData.Type_FarmType.CONSUMETYPE
                   || placementObject.ObjectKind == eRsFieldObjectKind.Produce_Dynamic)
                {
                    RsObjectHandler roomCharHandler = RsObjectHandler.GetUniqueRoomChar(RsObjectHandler.eDisplay.MyChar);
                    if (roomCharHandler != null && roomCharHandler.CharObj != null)
                    {
                        roomCharHandler.CharObj.SetTileCoordByPosition();
                    }
                }
            }

        }

        
        // Unregisters the object only after the rewards are shown, ending its local farming cycle.
        LocalFarmingDic.Remove( cdFieldObject.FieldObject_UniqueKey );

        yield return null;
    }

} // end of RsLocalFarming
