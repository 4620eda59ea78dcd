/*
 * Runs one tutorial step that waits until the player performs a configured action, then optionally
 * waits for a server response and saves the tutorial save point. _DoTask prepares shared
 * RsTutorialManager state for the chosen completeType, such as unlocking item drag or choosing a
 * cloth id by gender, and hides the click mask. It then runs CheckComplete, which polls once per
 * frame until manager fields written elsewhere match the serialized targets. After that the mask
 * is shown again and init resets those manager fields, so the next step starts from zeroed ids and
 * counts with item drag locked. When ignoreUntilNextSavePoint is set, the setup and the polling
 * are skipped, but the network wait and the save still run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using ZenteDex.Network;
using ZenteDex.GameContext;

[System.Serializable]
[RsTaskTitleAttribute("스텝 완료 조건 확인")]
public class RsTask_TutorialStep_CompleteCheck : RsTask_TutorialStep
{
    /// <summary>
    /// Selects both the setup branch in _DoTask and the condition that CheckComplete polls.
    /// </summary>
    public TCompleteType completeType;
    /// <summary>
    /// Compared against whichever manager id the complete type uses. For DROP_CLOTH, _DoTask
    /// overwrites it with the cloth id for the player's gender when the gender is 1 or 2.
    /// </summary>
    public int Target_ObjectId;
    /// <summary>
    /// Start corner of the inclusive tile rectangle tested by CheckTileCoord. It is also the single
    /// exact tile that MOVE_OBJECT requires, through TargetTileCoord.
    /// </summary>
    public int Target_TileCoord_X;
    public int Target_TileCoord_Y;

    /// <summary>
    /// End corner of the rectangle, which must be at least the start on each axis for any tile to
    /// match. For example, start (3,4) and end (5,4) accept tiles x 3 to 5 on row 4.
    /// </summary>
    public int Target_TileCoordEnd_X;
    public int Target_TileCoordEnd_Y;
    /// <summary>
    /// Must equal the manager's count exactly, not merely be reached or passed, for PLANT_CROPS,
    /// HARVEST and BUY_FARM.
    /// </summary>
    public int Target_Amount;
    /// <summary>
    /// Chooses whether UI_OPEN and UI_CLOSE compare a mode name (Target_UI_Mode_Str) or check the
    /// visibility of the window named by Target_UI_Window_Str.
    /// </summary>
    public TUIType Target_UI_Type;
    public int Target_ClothId_Male;
    public int Target_ClothId_Female;
    /// <summary>
    /// When true, CheckComplete waits in CheckNetworkSucess for the response type selected by
    /// CheckResType before it saves.
    /// </summary>
    public bool NeedCheck_Network_Sucess;
    public TChechResType CheckResType;


    public string Target_UI_Mode_Str = string.Empty;
    public string Target_UI_Window_Str = string.Empty;
    /// <summary>
    /// Published to the manager for BUTTON_CLICK and later compared with the manager's
    /// Click_Button_Name.
    /// </summary>
    public string TargetButtonName =string.Empty;

    string TargetSubStateName = string.Empty;
    /// <summary>
    /// Seconds to wait before the click mask is hidden.
    /// </summary>
    private float HideClickMask_Delay = 0.3f;

    override public IEnumerator _DoTask(RsProgressPrint print)
    {
        // In ignore mode only a frame is waited here. Execution still falls through to the mask
        // handling and CheckComplete below, which skips the polling but still performs the network
        // wait and the save.
        if (RsTutorialManager.GET.ignoreUntilNextSavePoint)
        {
            RsDebug.Log(eRsDebug.ByTed, "{0} / ignoreUntilNextSavePoint : {1}", GuiTitle(), RsTutorialManager.GET.ignoreUntilNextSavePoint);
            yield return new WaitForEndOfFrame();
        }
        else
        {
            RsDebug.Log(eRsDebug.ByTed, "Tutorial Step {0} : {1}", TutorialStepId, GuiTitle());
            // init sets this back to None after the step.
            RsTutorialManager.GET.CurrentCompleteType = completeType;
            if (completeType == TCompleteType.BUTTON_CLICK)
            {
                // Lock_UI_Open stays cleared while the step waits for the click. The BUTTON_CLICK
                // completion branch sets it back to true.
                RsTutorialManager.GET.Click_Target_Button_Name = TargetButtonName;
                RsTutorialManager.GET.Lock_UI_Open = false;
            }
            else if (completeType == TCompleteType.PLANT_CROPS)
            {
                if (ObjectManager.instance != null)
                {
                    // Set only for planting; init restores it to false.
                    ObjectManager.instance.IgnoreTimer = true;
                }
                // Item drag is unlocked for the drag-based actions. init locks it again once the
                // step finishes.
                RsTutorialManager.GET.LockItemDrag = false;
            }
            else if (completeType == TCompleteType.DROP_ITEM)
            {
                RsTutorialManager.GET.LockItemDrag = false;
            
            }
            else if (completeType == TCompleteType.DROP_CLOTH)
            {
                RsTutorialManager.GET.LockItemDrag = false;

                // Gender 1 takes the female cloth id and gender 2 takes the male one. Any other
                // value leaves Target_ObjectId as serialized.
                if (RsGlobalUserMgr.Get.MyData.Profile.Gender == 1)
                    Target_ObjectId = Target_ClothId_Female;
                else if (RsGlobalUserMgr.Get.MyData.Profile.Gender == 2)
                    Target_ObjectId = Target_ClothId_Male;
            }
            else if (completeType == TCompleteType.MOVE_OBJECT)
            {
                RsTutorialManager.GET.LockItemDrag = false;
            }
		    else if (completeType == TCompleteType.HARVEST)
		    {
			    RsTutorialManager.GET.LockItemDrag = false;
		    }
		    else if (completeType == TCompleteType.BUY_FARM)
		    {
			    RsTutorialManager.GET.LockItemDrag = false;
		    }
        }

		// The mask is hidden only for the time spent in CheckComplete and is shown again right
		// after it returns.
		yield return new WaitForSeconds(HideClickMask_Delay);
        RsTutorialManager.GET.HideClickMask();

        yield return StartCoroutine(CheckComplete());

        RsTutorialManager.GET.ShowClickMask();
        
        // Runs after the mask is restored, so every per-step field touched by this step is cleared
        // before the next step reads it.
        init();
        yield return new WaitForFixedUpdate();
    }

    /// <summary>
    /// Resets every per-step input field on RsTutorialManager to zero or empty, sets the complete
    /// type to None, locks item drag again and clears IgnoreTimer. CheckComplete compares these
    /// fields for equality, so without the reset a later step with the same target id would
    /// complete at once from a stale value.
    /// </summary>
    private void init()
    {
        RsTutorialManager.GET.CurrentCompleteType = TCompleteType.None;
        RsTutorialManager.GET.TouchedItemId = 0;
        RsTutorialManager.GET.LongTouchedItemId = 0;
        RsTutorialManager.GET.BuyItemId = 0;
        RsTutorialManager.GET.SellItemId = 0;
        RsTutorialManager.GET.Farm_ItemId = 0;
        RsTutorialManager.GET.HarvestOne_ItemId = 0;
        RsTutorialManager.GET.Harvest_Now_ItemId = 0;
        RsTutorialManager.GET.BuyFarmCount = 0;
		RsTutorialManager.GET.Crops_Plants_Count = 0;
        RsTutorialManager.GET.Click_Button_Name = string.Empty;
        RsTutorialManager.GET.Drop_TargetId = 0;
        RsTutorialManager.GET.Click_Target_Button_Name = string.Empty;
        RsTutorialManager.GET.Harvest_Item_Count = 0;
        RsTutorialManager.GET.LockItemDrag = true;

        if (ObjectManager.instance != null)
        {
            ObjectManager.instance.IgnoreTimer = false;
        }
    }


    /// <summary>
    /// Both axes are inclusive at both ends. With start (2,2) and end (4,3), the tile (4,3) passes,
    /// while (5,3) fails on x.
    /// </summary>
    private bool CheckTileCoord(TileCoord coord)
    {
        bool result_x = false;
        bool result_y = false;

        if (coord.x >= Target_TileCoord_X && coord.x <= Target_TileCoordEnd_X)
            result_x = true;

        if (coord.y >= Target_TileCoord_Y && coord.y <= Target_TileCoordEnd_Y)
            result_y = true;

        if (result_x && result_y)
            return true;
        else
            return false;
    }


    /// <summary>
    /// Polls the condition for completeType once per frame until it holds, then optionally waits
    /// for the network response and saves the save point. There is no timeout, so the step stays
    /// here until the player's action satisfies the condition.
    /// </summary>
    private IEnumerator CheckComplete()
    {
        if (!RsTutorialManager.GET.ignoreUntilNextSavePoint)
        {
            // MOVE_OBJECT compares the attached object's tile with this TargetTileCoord. It
            // therefore needs the exact start tile, not any tile in the rectangle.
            RsTutorialManager.GET.TargetItemId = Target_ObjectId;
            RsTutorialManager.GET.TargetTileCoord = new TileCoord(Target_TileCoord_X, Target_TileCoord_Y);

            bool loop = true;
            // Each pass checks once and then yields until the end of the frame, so a condition met
            // mid-frame is seen on the next check.
            while (loop)
            {
                switch (completeType)
                {
                    case TCompleteType.TOUCH_OBJECT:
                        if (Target_ObjectId == RsTutorialManager.GET.TouchedItemId)
                            loop = false;
                        break;

                    case TCompleteType.LONG_TOUCH:
                        if (Target_ObjectId == RsTutorialManager.GET.LongTouchedItemId)
                            loop = false;
                        break;

                    case TCompleteType.MOVE_CHAR:
                        // Tests the player character's current tile against the target rectangle.
                        if (CheckTileCoord(RsObjectHandler.UniqueRoomCharHandler.CharObj.MyCoord))
                            loop = false;
                        break;

                    case TCompleteType.MOVE_OBJECT:
                        // Checked only while an object is attached, that is, while it is being
                        // carried.
                        if (ObjectManager.instance.attachObject != null)
                        {
                            if (RsTutorialManager.GET.TargetTileCoord.Equals(ObjectManager.instance.attachObject.MyCoord))
                                loop = false;
                        }
                        break;

                    case TCompleteType.BUY_ITEM:
                        if (Target_ObjectId == RsTutorialManager.GET.BuyItemId)
                            loop = false;
                        break;

                    case TCompleteType.SELL_ITEM:
                        if (Target_ObjectId == RsTutorialManager.GET.SellItemId)
                            loop = false;
                        break;

                    case TCompleteType.PLANT_CROPS:
                        RsDebug.Log(eRsDebug.ByTed, "Farm_ItemId =" + RsTutorialManager.GET.Farm_ItemId + "  Count : " + RsTutorialManager.GET.Crops_Plants_Count);

                        // Both the crop item id and the planted count must match. For example,
                        // with Target_Amount 3 the step completes when the count is exactly 3.
                        if (Target_ObjectId == RsTutorialManager.GET.Farm_ItemId && Target_Amount == RsTutorialManager.GET.Crops_Plants_Count)
                        {
                            // On completion, the user's profile money is replaced with the cash,
                            // heart and gold values from CDEditMode's edit profile, passed through
                            // SetByDB.
                            UserMoney money = new UserMoney();
                            money.cashFree = CDEditMode.Get.EditProfile.Cash_Free;
                            money.cashPay  = CDEditMode.Get.EditProfile.Cash_Pay;
                            money.heart    = CDEditMode.Get.EditProfile.Heart;
                            money.gold     = CDEditMode.Get.EditProfile.Gold;
                            RsGlobalUserMgr.Get.MyData.Profile.SetByDB(money);

                            loop = false;
                        }
                        break;

                    case TCompleteType.HARVEST:
						if (Target_ObjectId == RsTutorialManager.GET.HarvestOne_ItemId && Target_Amount == RsTutorialManager.GET.Harvest_Item_Count)
                            loop = false;
                        break;

                    case TCompleteType.HARVEST_NOW:
                        if (Target_ObjectId == RsTutorialManager.GET.Harvest_Now_ItemId)
                            loop = false;
                        break;

                    case TCompleteType.CRAFTING_SLIDER_AMOUNT:
                        if (RsUIMode.WindowCraftingMake != null)
                        {
                            // The slider value must equal exactly 1.
                            if (RsUIMode.WindowCraftingMake.m_CountSlider.value == 1)
                            {
                                loop = false;
                            }
                        }
                        break;

                    case TCompleteType.INVEN_SELL_SLIDER_AMOUNT:
                        {
                            if (RsUIMode.WindowItemSell != null)
                            {
                                if (RsUIMode.WindowItemSell.m_CountSlider.value == 1)
                                {
                                    loop = false;
                                }
                            }
                        }
                        break;

                    case TCompleteType.UI_OPEN:
                        if (Target_UI_Type == TUIType.UIMODE)
                        {
                            // UI_OPEN matches the name of the current mode, while UI_CLOSE below
                            // compares against RsUIMode.EndMode instead.
                            if (Target_UI_Mode_Str == RsUIUtils.eRsUIMode_GetName(RsUIMode.Current))
                            {
                                loop = false;
                            }
                        }
                        else if (Target_UI_Type == TUIType.UIWINDOW)
                        {
                            // The window type is parsed from its name string on every frame.
                            bool windowShow = RsUIGlobalWindowMgr.Get.IsShowWindow(RsUIUtils.eRsWindowType_GetValue(Target_UI_Window_Str));
                            RsDebug.Log(eRsDebug.ByTed, "Target_UI_WindowType =" + Target_UI_Window_Str +
                                                              "  is Show?" + windowShow);
                            if (windowShow)
                            {
                                loop = false;
                            }
                        }
                        break;

                    case TCompleteType.UI_CLOSE:
                        if (Target_UI_Type == TUIType.UIMODE)
                        {
                            if (Target_UI_Mode_Str == RsUIUtils.eRsUIMode_GetName(RsUIMode.EndMode))
                            {
                                loop = false;
                            }
                        }
                        else if (Target_UI_Type == TUIType.UIWINDOW)
                        {
                            bool windowShow = RsUIGlobalWindowMgr.Get.IsShowWindow(RsUIUtils.eRsWindowType_GetValue(Target_UI_Window_Str));
                            RsDebug.Log(eRsDebug.ByTed, "Target_UI_WindowType =" + Target_UI_Window_Str +
                                                              "  is Show?" + windowShow);
                            // Completes whenever the window is not shown, including when it was
                            // never opened.
                            if (!windowShow)
                            {
                                loop = false;
                            }
                        }
                        break;

				case TCompleteType.BUY_FARM:
					if(Target_Amount == RsTutorialManager.GET.BuyFarmCount)
						loop = false;
						break;

                    case TCompleteType.CHAR_SEAT:
                        // Completes once the player character's animation control reports a seat.
                        if (RsObjectHandler.UniqueRoomCharHandler.CharObj.SkelAnimControl.hasSeat)
                            loop = false;
                        break;

                    case TCompleteType.BUTTON_CLICK:
                        if (TargetButtonName == RsTutorialManager.GET.Click_Button_Name)
                        {
                            loop = false;
                            RsTutorialManager.GET.LockItemDrag = false;
                            // A successful click unlocks item drag and locks UI opening again.
                            RsTutorialManager.GET.Lock_UI_Open = true;
                        }
                        break;

                    case TCompleteType.TOUCH_FIELD_COORD:
                        // Returns null when no tile is selected, in which case the step keeps
                        // waiting.
                        RsFieldTileInfo tile = RsInputManager.instance.GetSelectTileInfo();
                        if (tile != null)
                        {
                            if (CheckTileCoord(tile.coordinate))
                            {
                                loop = false;
                            }
                        }
                        break;

                    case TCompleteType.DROP_ITEM:
                        // The zero check keeps an unset target from matching Drop_TargetId, which
                        // init resets to 0.
                        if (Target_ObjectId != 0 && Target_ObjectId == RsTutorialManager.GET.Drop_TargetId)
                        {
                            loop = false;
                            RsTutorialManager.GET.LockItemDrag = false;
                        }
                        break;

                    case TCompleteType.DROP_CLOTH:
                        if ((Target_ObjectId != 0 && Target_ClothId_Male == RsTutorialManager.GET.Drop_TargetId) ||
                            (Target_ClothId_Female == RsTutorialManager.GET.Drop_TargetId))
                        {
                            loop = false;
                            RsTutorialManager.GET.LockItemDrag = false;
                        }
                        break;

                }

                yield return new WaitForEndOfFrame();
            }
        }

        // This also runs in ignore mode, because only the polling above is skipped.
        if (NeedCheck_Network_Sucess)
        {
            yield return StartCoroutine(CheckNetworkSucess());
        }

        if (IsNeedSave())
        {
            // The request is sent only when the save point is not already recorded as complete in
            // the user's tutorial data.
            if (!RsGlobalUserMgr.Get.MyData.Tutorial.CheckSavePointComplete(SavePointId))
            {
                if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
                {
                    // On the Valrinor network kind, the save is confirmed by polling IsSaveComplete
                    // rather than by the request alone.
                    yield return RsTask.Get.Request(RsRequest.Req_TutorialSave(SavePointId), 100, 0);

                    while (!RsTutorialManager.GET.IsSaveComplete)
                    {
                        yield return new WaitForEndOfFrame();
                    }
                }
                else
                {
                    // Other network kinds send the request built by SaveTutorial, with false as
                    // its last argument, and do not poll IsSaveComplete.
                    yield return RsTask.Get.Request(
                        RsTutorialManager.GET.SaveTutorial(TutorialBaseId, SavePointId, false), 100);
                }

                // After saving in ignore mode, IgnoreNextSteps decides whether skipping continues
                // past this save point or stops here.
                if (RsTutorialManager.GET.ignoreUntilNextSavePoint)
                {
                    if (IgnoreNextSteps)
                    {
                        RsTutorialManager.GET.ignoreUntilNextSavePoint = true;
                    }
                    else
                    {
                        RsTutorialManager.GET.ignoreUntilNextSavePoint = false;
                    }
                }
            }

            yield return new WaitForFixedUpdate();
        }

        RsDebug.Log(eRsDebug.ByTed, completeType.ToString() + " is Complete.");
    }


    /// <summary>
    /// On Valrinor, this waits until the manager has recorded the response type chosen by
    /// CheckResType. Other network kinds wait one frame.
    /// </summary>
    private IEnumerator CheckNetworkSucess()
    {
        if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
        {
            bool loop = true;
            while (loop)
            {
                // A null type means that no response has been recorded yet. A response of a
                // different type also keeps the loop waiting.
                if (RsTutorialManager.GET.CheckResType != null)
                {
                    switch (CheckResType)
                    {
                        case TChechResType.BUY_ITEM:
                            if (RsTutorialManager.GET.CheckResType == typeof (BuyGoodsRes))
                            {
                                loop = false;
                            }
                            break;
                        case TChechResType.SELL_ITEM:
                            if (RsTutorialManager.GET.CheckResType == typeof (SellItemRes))
                            {
                                loop = false;
                            }
                            break;

                        case TChechResType.EDIT_COMPLETE:
                            if (RsTutorialManager.GET.CheckResType == typeof (FieldEditRes))
                            {
                                loop = false;
                            }
                            break;

                        case TChechResType.REWARD_ITEM:
                            if (RsTutorialManager.GET.CheckResType == typeof(RewardTutorialRes))
                            {
                                loop = false;
                            }
                            break;
                        case TChechResType.CRAFT_COMPLETE:
                            if (RsTutorialManager.GET.CheckResType == typeof(CraftItemRes))
                            {
                                loop = false;
                            }
                            break;
                    }
                }

                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            yield return new WaitForEndOfFrame();
        }
    }

    /// <summary>
    /// Enables every active RsUIButton that NGUITools.FindActive returns.
    /// </summary>
    void SetButtonsEnable()
    {
        RsUIButton[] btnArray = NGUITools.FindActive<RsUIButton>();
        for (int i = 0; i < btnArray.Length; i++)
        {
            btnArray[i].isEnabled = true;
        }
    }

    #region GuiFunctions

    /// <summary>
    /// Returns the inherited NeedSave flag.
    /// </summary>
    public bool IsNeedSave()
    {
        return NeedSave;
    }


    public string GuiTitle()
    {
        return "스텝 완료 조건 확인";
    }
    public override string GuiDesc()
    {
        return string.Format("{0}", " ");
    }
    #endregion
}
