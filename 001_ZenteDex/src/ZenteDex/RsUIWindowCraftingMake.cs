/*
 * Shows one crafting recipe. It fills the material slots, the dye colour slots and a count slider
 * from a crafting detail slot through the CDCraftingMake context, then runs the craft request.
 * SetCraftingMakeWindow must run first, because it stores m_detailInfo and CraftingObject, which
 * the refresh, make and result steps read later. A make press checks possession limits, inventory
 * space and price. Only then does _MakeItem send the request to one of two network backends. The
 * response handlers stash the reply in fields, and Res_MakeItemProcess applies it after the
 * loading window finishes. A comparison target and a current target can also be tracked so the
 * user can jump between them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

namespace ZenteDex
{
    /// <summary>
    /// Linked to the CDCraftingMake context; SetCraftingMakeWindow hands that same singleton to
    /// SetContext after each fill.
    /// </summary>
    [ContextLink(typeof(CDCraftingMake))]
    public class RsUIWindowCraftingMake : RsUIWindow
    {
        /// <summary>
        /// Passed with the material slots to CDCraftingMake.Get.SetCraftingMakeWindow, which fills
        /// them from the recipe data.
        /// </summary>
        public RsUICommonItemInfo m_TopDataInfo;
        /// <summary>
        /// Parent of the dye colour slots; when it is unassigned, m_DyeingColorSlots stays null and
        /// dye info is never filled.
        /// </summary>
        public UIWidget m_DyeingColorInfoWidget;

        /// <summary>
        /// numberOfSteps holds the largest makeable count and the 0..1 value is mapped to a count
        /// by GetCurrentMakeCount; both the plus/minus buttons and dragging move it.
        /// </summary>
        public UISlider m_CountSlider;        

        /// <summary>
        /// Collected once in OnAwakeUI and reused for every recipe shown in this window.
        /// </summary>
        RsUIItemMaterialSlot[] m_ItemMaterialSlots;
        RsUIDyeingColorSlot[] m_DyeingColorSlots;


        /// <summary>
        /// The recipe last passed to SetCraftingMakeWindow; UpdateCraftingMakeWindow,
        /// OnButton_MakeItem, _MakeItem and Res_MakeItemProcess all read it, so a make before the
        /// first fill only logs an error.
        /// </summary>
        CDCraftingDetailSlot m_detailInfo;
        /// <summary>
        /// Field object the recipe is crafted on; its FieldObject_UniqueKey goes into the Valrinor
        /// request, and the SetCraftingMakeWindow parameter of the same name is copied into it with
        /// this.
        /// </summary>
        CDFieldObject CraftingObject;

        protected override void OnAwakeUI()
        {
            base.OnAwakeUI();

            // The true argument includes inactive children, so slots that are hidden at awake time
            // are still found.
            m_ItemMaterialSlots = GetComponentsInChildren<RsUIItemMaterialSlot>(true);

            if (m_DyeingColorInfoWidget != null)
            {
                m_DyeingColorSlots = m_DyeingColorInfoWidget.GetComponentsInChildren<RsUIDyeingColorSlot>(true);
            }
        }


        /// <summary>
        /// Re-aligned at the end of every fill so the visible slots are laid out again for the new
        /// recipe.
        /// </summary>
        public RsUIChildWidgetAlign m_Align;
        public GameObject[] OddPosition;
        public GameObject[] EvenPosition;

        protected override void OnShowAfter()
        {
            base.OnShowAfter();
            // In the tutorial the thumb's collider is turned off so the count cannot be dragged;
            // it is switched back on otherwise because the window is reused after the tutorial.
            if (Constants.IsStartTutorial)
            {
                m_CountSlider.thumb.GetComponent<Collider2D>().enabled = false;
            }
            else
            {
                m_CountSlider.thumb.GetComponent<Collider2D>().enabled = true;
            }
            
        }

        protected override void OnHideBefore()
        {
            // Resets the dye panel flag and deselects the slot in the detail window, so the next
            // open starts without either.
            CDCraftingMake.Get.IsShowDyeingColorWidget = false;

            RsUIMode.WindowCraftingDetail.OffCurrentSlot();
        }

        protected override void OnHideAfter()
        {
            // When neither Craft_Select nor Craft_Ready is still active, the crafting flow has
            // ended. The targets are then cleared through their setters, which hide the labels and
            // zero the 3D displays. The room character that SetCraftingMakeWindow hid is shown
            // again, along with friend avatars. If the flow is still active and has stepped back
            // to Craft_Select, the detail window is flagged instead, and OnButton_Close reads that
            // flag.
            if (RsUtil.IsExistModeNow(eRsUIMode.Craft_Select, eRsUIMode.Craft_Ready) == false)
            {
                OrignTargetCrafting = null;
                CurrentTargetCrafting = null;

                OrignTargetCraftingObject = null;
                CurrentTargetCraftingObject = null;


                RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = true;

                if (RsFriendAvatarManager.GET != null)
                {
                    RsFriendAvatarManager.GET.SetActiveAll(true);
                }
            }
            else
            {
                if (RsUIMode.Current == eRsUIMode.Craft_Select)
                {
                    RsUIMode.WindowCraftingDetail.IsMoveAterEnd = true;
                }
            }
        }

        #region [ 비교 제작대상 표시 ]

        /// <summary>
        /// 비교 + 현재 제작대상 위치표시 라벨
        /// </summary>
        public UIWidget m_OrignTargetWidget;
        public UIWidget m_CurrentTargetWidget;
        /// <summary>
        /// 비교 + 현재 제작대상 표시 3D 
        /// </summary>
        public RsObjectHandler m_OrignTargetHandler;
        public RsObjectHandler m_CurrentTargetHandler;
        /// <summary>
        /// 비교 + 현재 제작대상 아이템 슬롯
        /// </summary>
        public RsUIBaseItemSlotInfo m_OrignItemSlotInfo;
        public RsUIBaseItemSlotInfo m_CurrentTargetItemSlotInfo;

        /// <summary>
        /// 현재 허공에 표시되는 비교제작대상 오브젝트
        /// </summary>        
        public CDFieldObject OrignTargetCraftingObject;
        /// <summary>
        /// 현재 허공에 표시되는 제작대상 오브젝트
        /// </summary>
        public CDFieldObject CurrentTargetCraftingObject;

        /// <summary>
        /// Backing fields; assign through the properties so the labels and 3D handlers follow the
        /// value.
        /// </summary>
        CDCraftingDetailSlot m_OrignTargetCrafting;              // 이전 아이템
        CDCraftingDetailSlot m_CurrentTargetCrafting;            // 현재 아이템

        /// <summary>
        /// 비교제작 대상
        /// </summary>
        public CDCraftingDetailSlot OrignTargetCrafting
        {
            get { return m_OrignTargetCrafting; }
            set
            {
                // Null clears the target, hides its label and sets the handler's display id to 0.
                // Any other value shows the item that the recipe produces, found via
                // GetCraftingGetItemData, on the handler and in the slot info.
                if (value == null)
                {
                    m_OrignTargetCrafting = value;
                    RsUtil.SetActive(m_OrignTargetWidget, false);

                    if( m_OrignTargetHandler != null )
                        m_OrignTargetHandler.DisplayFieldObjectID = 0;
                }
                else
                {
                    m_OrignTargetCrafting = value;                    
                    RsUtil.SetItemInfo(m_OrignTargetHandler, m_OrignItemSlotInfo, RsUtil.GetCraftingGetItemData(m_OrignTargetCrafting.dbcCraftingData));
                }
            }
        }
        /// <summary>
        /// 제작대상
        /// </summary>        
        public CDCraftingDetailSlot CurrentTargetCrafting
        {
            get { return m_CurrentTargetCrafting; }
            set
            {                
                // Mirrors OrignTargetCrafting: null hides the current label and clears its 3D
                // display, while a value shows the item that recipe produces.
                if (value == null)
                {
                    m_CurrentTargetCrafting = value;
                    RsUtil.SetActive(m_CurrentTargetWidget, false);

                    if (m_CurrentTargetHandler != null)
                        m_CurrentTargetHandler.DisplayFieldObjectID = 0;
                }
                else
                {
                    m_CurrentTargetCrafting = value;                    
                    RsUtil.SetItemInfo(m_CurrentTargetHandler, m_CurrentTargetItemSlotInfo, RsUtil.GetCraftingGetItemData(m_CurrentTargetCrafting.dbcCraftingData));
                }
            }
        }

        /// <summary>
        /// Decides which of the two target labels shows. With SetFirstTarget and no origin yet, a
        /// recipe opened from Quest or Request mode becomes the origin and the current target is
        /// cleared; outside those modes nothing changes. With an origin set, a different CraftId
        /// becomes the current target, and the origin label appears as a way back. The same CraftId
        /// hides the origin label. Without SetFirstTarget and with no origin, all four target
        /// fields are cleared.
        /// </summary>
        void SetCraftingTargetButton(CDCraftingDetailSlot detailInfo, CDFieldObject CraftingObject, bool SetFirstTarget)
        {
            if (SetFirstTarget)
            {
                if (OrignTargetCrafting == null)
                {
                    // Only quest or request modes set up a comparison origin; other first opens
                    // leave both targets untouched.
                    if (RsUtil.IsExistModeNow(eRsUIMode.Quest, eRsUIMode.Request))
                    {
                        OrignTargetCrafting = detailInfo;
                        OrignTargetCraftingObject = CraftingObject;

                        CurrentTargetCrafting = null;
                    }
                }
                else if (OrignTargetCrafting != null)
                {
                    if (OrignTargetCrafting.dbcCraftingData.CraftId != detailInfo.dbcCraftingData.CraftId)
                    {
                        // Example: origin CraftId 10 and a newly opened recipe 12. The origin
                        // label is shown so the user can return to 10, and 12 becomes the current
                        // target.
                        RsUtil.SetActive(m_OrignTargetWidget, true);
                        RsUtil.SetActive(m_CurrentTargetWidget, false);

                        CurrentTargetCrafting = detailInfo;
                        CurrentTargetCraftingObject = CraftingObject;
                    }
                    else
                    {
                        // Reopening the origin recipe itself shows the current label and hides the
                        // origin label, since the user is already on the origin.
                        RsUtil.SetActive(m_OrignTargetWidget, false);
                        RsUtil.SetActive(m_CurrentTargetWidget, true);
                    }
                }
            }
            else
            {
                if (OrignTargetCrafting != null)
                {
                    // A null detailInfo takes the else branch, which only hides the origin label
                    // and shows the current label if a current target exists.
                    if (detailInfo != null && OrignTargetCrafting.dbcCraftingData.CraftId != detailInfo.dbcCraftingData.CraftId)
                    {
                        RsUtil.SetActive(m_OrignTargetWidget, true);
                        RsUtil.SetActive(m_CurrentTargetWidget, false);

                        CurrentTargetCrafting = detailInfo;
                        CurrentTargetCraftingObject = CraftingObject;
                    }
                    else
                    {
                        RsUtil.SetActive(m_OrignTargetWidget, false);

                        if (CurrentTargetCrafting != null)
                        {
                            RsUtil.SetActive(m_CurrentTargetWidget, true);
                        }
                    }
                }
                else
                {
                    // Without an origin there is nothing to compare, so the setters clear both
                    // labels and displays and the field objects are dropped.
                    OrignTargetCrafting = null;
                    CurrentTargetCrafting = null;

                    OrignTargetCraftingObject = null;
                    CurrentTargetCraftingObject = null;
                }
            }
        }

        /// <summary>
        /// Returns to the origin recipe. IsUpdateOnly keeps the UI mode unchanged, and because the
        /// CraftId matches the origin, the origin label is hidden. Then the detail window is
        /// reloaded for that craft type and object item, and its slot is focused by CraftId. Both
        /// the origin recipe and its object must be set, as they are dereferenced here.
        /// </summary>
        public void OnButton_MoveOrignCrafting()
        {
            SetCraftingMakeWindow(OrignTargetCrafting, OrignTargetCraftingObject, false, true);

            RsUIMode.WindowCraftingDetail.SetCraftingDetail(OrignTargetCrafting.dbcCraftingData.CraftType, OrignTargetCraftingObject.Item_ID, OrignTargetCraftingObject, true, true);

            RsUIMode.WindowCraftingDetail.FocusSlotByItemId(OrignTargetCrafting.dbcCraftingData.CraftId);
        }

        /// <summary>
        /// Same as OnButton_MoveOrignCrafting for the current target. Its CraftId differs from the
        /// origin, so SetCraftingTargetButton keeps the origin label visible and reassigns the
        /// current target to itself.
        /// </summary>
        public void OnButton_MoveCurrentCrafting()
        {
            SetCraftingMakeWindow(CurrentTargetCrafting, CurrentTargetCraftingObject, false, true);

            RsUIMode.WindowCraftingDetail.SetCraftingDetail(CurrentTargetCrafting.dbcCraftingData.CraftType, CurrentTargetCraftingObject.Item_ID, CurrentTargetCraftingObject, true, true);

            RsUIMode.WindowCraftingDetail.FocusSlotByItemId(CurrentTargetCrafting.dbcCraftingData.CraftId);  // 제작 아이템 이동
        }

        #endregion [ 비교 제작대상 표시 ]

        /// <summary>
        /// Refills the last recipe without changing modes, so possible counts and prices are
        /// recomputed; does nothing before the first fill.
        /// </summary>
        public void UpdateCraftingMakeWindow()
        {
            if (m_detailInfo != null)
                SetCraftingMakeWindow(m_detailInfo, CraftingObject, false, true);
        }

        /// <summary>
        /// Main fill, in this order: hide the room character and update the target labels, which
        /// also happens when detailInfo is null. Next it validates and stores the recipe and
        /// object, fills the dye info, materials and object info, and refreshes the detail slot and
        /// slider. It then binds the context, enters the crafting modes on first open and realigns
        /// the layout.
        /// </summary>
        public void SetCraftingMakeWindow(CDCraftingDetailSlot detailInfo, CDFieldObject CraftingObject, bool SetFirstTarget = false, bool IsUpdateOnly = false)
        {
            if (RsObjectHandler.UniqueRoomCharHandler.IsObjectActive)
            {
                RsObjectHandler.UniqueRoomCharHandler.IsObjectActive = false;
            }

            SetCraftingTargetButton(detailInfo, CraftingObject, SetFirstTarget);

            if (detailInfo == null)
            {
                RsDebug.LogError("RsUIWindowCraftingMake.SetCraftingMakeWindow( CraftingDetailInfo is null!");
                return;
            }

            if (CraftingObject == null)
            {
                RsDebug.LogError("RsUIWindowCraftingMake.SetCraftingMakeWindow() CDFieldObject is null!");
                return;
            }

            this.CraftingObject = CraftingObject;

            m_detailInfo = detailInfo;
            DBC_CraftingData dbcData = detailInfo.dbcCraftingData;
            if (dbcData == null)
            {
                dbcData = DBC_CraftingData.GetData(detailInfo.dbcCraftingData.CraftId);
            }

            if (dbcData == null)
            {
                RsDebug.LogError("RsUIWindowCraftingMake.SetCraftingMakeWindow( DBC_CraftingData({0}) is null!", detailInfo.dbcCraftingData.CraftId);
                return;
            }

            // Cleared before each fill so a previous recipe's dye state does not stay set when
            // this recipe yields no item or has no dye slots; the info panel buttons read it.
            CDCraftingMake.Get.IsHaveDyeingColor = false;
            if (dbcData.GetItemIdArray.Length > 0)
            {
                DBC_ItemData item = RsUtil.GetCraftingGetItemData(dbcData);

                if (item == null)
                {
                    // GetItemIdArray[0] is the first item the recipe produces, which is the id the
                    // lookup above is based on.
                    RsDebug.LogError("RsUIWindowCraftingMake.SetCraftingMakeWindow() DBC_ItemData.GetData({0}) is Null!", dbcData.GetItemIdArray[0]);
                    return;
                }

                if (m_DyeingColorSlots != null)
                {
                    CDCraftingMake.Get.SetDyeingColorInfo(m_DyeingColorSlots, item);
                }
            }

            CDCraftingMake.Get.SetCraftingMakeWindow(m_TopDataInfo, m_ItemMaterialSlots, dbcData);

            CDCraftingMake.Get.SetCraftingObjectInfo(CraftingObject.ItemData);

            // Refreshed before SetMakeValueInfo so the possible make count it reads is current.
            detailInfo.UpdateCraftingDetailSlotInfo();

            SetMakeValueInfo(detailInfo);

            SetContext(CDCraftingMake.Get);
            
            // Modes are entered only on a real open. If Craft_Select is already active, only
            // Craft_Ready is pushed. Otherwise both Craft_Select and Craft_Ready begin together,
            // so closing can unwind them as a pair.
            if( IsUpdateOnly == false && RsUIMode.WindowCraftingMake.IsShowWindow == false )
            {
                if( RsUtil.IsExistModeNow( eRsUIMode.Craft_Select ) )
                {
                    RsUIMode.Begin( eRsUIMode.Craft_Ready, RsUIMode.eOption.useWindowTask );
                }
                else
                {
                    RsUIMode.BeginList( RsUIMode.eOption.useModeTask, eRsUIMode.Craft_Select, eRsUIMode.Craft_Ready );
                }
            }

            if (m_Align != null)
            {
                m_Align.ReAlign();
            }


            EventExecuteUpdateInfo();
        }

        /// <summary>
        /// Sets the slider range to the smaller of the makeable count and the recipe's CraftMax.
        /// For example, 7 makeable with CraftMax 5 gives 5 steps. The context gets a starting make
        /// value of 1 when crafting is possible, else 0. The slider is placed at 1.0 for a single
        /// step, otherwise at 0, and both positions map to a count of 1.
        /// </summary>
        public void SetMakeValueInfo(CDCraftingDetailSlot detailInfo)
        {
            if (null == m_CountSlider)
            {
                return;
            }

            // 최대갯수 시스템이 슬라이드 인원수
            int maxCount = detailInfo.CraftingMakePossibleCount >= detailInfo.dbcCraftingData.CraftMax ?
                             detailInfo.dbcCraftingData.CraftMax :  detailInfo.CraftingMakePossibleCount;


            m_CountSlider.numberOfSteps = maxCount;

            // IsCraftingMakePossible decides whether the context starts at one item or at zero.
            int makeValue = (detailInfo.IsCraftingMakePossible != true) ? 0 : 1;
            CDCraftingMake.Get.UpdateContextData(detailInfo, (int)maxCount, makeValue);

            // A single-step slider sits at its end so GetCurrentMakeCount returns numberOfSteps,
            // which is 1; with more steps it starts at 0, which also means a count of 1.
            m_CountSlider.value = (m_CountSlider.numberOfSteps == 1) ? 1.0f : 0.0f;

            m_CountSlider.ForceUpdate();
        }

        /// <summary>
        /// 재료수 증가
        /// </summary>
        public void OnButton_AddMakeCount()
        {
            if (null == m_CountSlider)
            {
                return;
            }
            
            // One step is 1/(numberOfSteps-1) of the slider. With 5 steps that is 0.25, and the
            // sum is clamped so the value never exceeds 1.0.
            float value = 1.0f / (float)(m_CountSlider.numberOfSteps - 1);
            m_CountSlider.value = Mathf.Min(1.0f, m_CountSlider.value + value);
        }

        /// <summary>
        /// 재료수 감소
        /// </summary>
        public void OnButton_MinusMakeCount()
        {
            if (null == m_CountSlider)
            {
                return;
            }
                      
            // Same step size as OnButton_AddMakeCount, clamped so the value never drops below 0.
            float value = 1.0f / ((float)(m_CountSlider.numberOfSteps - 1));
            m_CountSlider.value = Mathf.Max(0.0f, m_CountSlider.value - value);
        }

        /// <summary>
        /// 슬라이드 값 변경시 실행 함수
        /// </summary>
        public void OnChanged_SetMakeCountValue()
        {
            // Keeps the slider consistent with the context. When materials are insufficient it
            // snaps to 0. A single-step slider is pinned to 1. With more steps, the mapped count
            // is reported to CDCraftingMake so its totals follow the slider.
            if (null == m_CountSlider)
            {
                return;
            }

            // 만들수 있는 개수가 없는데 슬라이더 값 변경된 경우 값을 초기화 시켜준다.
            if (CDCraftingMake.Get.IsMakePossibleUseMaterial == false)
            {
                m_CountSlider.value = 0;
            }

            if (m_CountSlider.numberOfSteps == 1)
            {
                m_CountSlider.value = 1;
            }
            else if (m_CountSlider.numberOfSteps > 1)
            {
                CDCraftingMake.Get.ChangedCurrentSetMakeCount(GetCurrentMakeCount());
            }
        }

        /// <summary>
        /// Maps the slider value to a count from 1 to numberOfSteps. 0 gives 1 and 1.0 gives
        /// numberOfSteps; other values give floor(value*steps)+1. With 5 steps, 0.25 gives 2, 0.5
        /// gives 3 and 0.75 gives 4. A missing slider counts as 1.
        /// </summary>
        public int GetCurrentMakeCount()
        {
            if (null == m_CountSlider)
            {
                return 1;
            }

            if (m_CountSlider.value == 0.0f)
            {
                return 1;
            }
            else if( m_CountSlider.value == 1.0f )
            {
                return m_CountSlider.numberOfSteps;
            }

            int value = (int)(m_CountSlider.value * (float)m_CountSlider.numberOfSteps);            
            return (value + 1);
        }

        #region [ Making Button ]

        /// <summary>
        /// 재료가 부족하여 제작할 수 없을 때
        /// </summary>
        public void OnButton_LackMatertal()
        {
            RsString.MsgBox(Ref_MessageBox.Craft_Failed, null);
        }

        /// <summary>
        /// Runs the checks in order before requesting the craft. First, each produced item must
        /// stay within the possession limit for its amount times the chosen count; for example, 2
        /// per craft at count 3 checks 6. Next, the inventory must have room for the same amounts.
        /// Last, the price must be payable. A cash price opens a confirmation box first; other
        /// price types request at once.
        /// </summary>
        public void OnButton_MakeItem()
        {
            if (m_detailInfo == null)
            {
                RsDebug.LogError("RsUIWindowCraftingMake CraftingDetailInfo is Null!");
                return;
            }

            bool IsToped = true;
            for (int i = 0; i < m_detailInfo.dbcCraftingData.GetItemIdArray.Length; ++i)
            {
                IsToped = RsGlobalUserMgr.Get.MyData.IsEnoughLimitCount(m_detailInfo.dbcCraftingData.GetItemIdArray[i], 
                                                                                    m_detailInfo.dbcCraftingData.GetItemValueArray[i] * GetCurrentMakeCount());
                if (!IsToped)
                {
                    DBC_ItemData item = DBC_ItemData.GetData(m_detailInfo.dbcCraftingData.GetItemIdArray[i]);
                    if (item == null)
                    {
                        RsDebug.LogError("RsUIWindowCraftingMake.OnButton_MakeItem() DBC_ItemData.GetData({0}) is Null!", m_detailInfo.dbcCraftingData.GetItemIdArray[i]);
                        return;
                    }
                    
                    // Shows the player's possession limit for the first produced item that would
                    // exceed it, then stops.
                    RsString.MsgBox(Ref_MessageBox.Item_Make_Failed_Possession_Limit, null, RsGlobalUserMgr.Get.MyData.GetItemLimitCount(item.LimitCntLevelArray, item.LimitCntArray));
                    return;
                }
            }

            // 용적 오버로 인한 획득 불가한 상태
            bool IsEnoughInventorySlot = true;
            for (int i = 0; i < m_detailInfo.dbcCraftingData.GetItemIdArray.Length; ++i)
            {
                IsEnoughInventorySlot = RsUtil.IsEnoghInventorySlot(m_detailInfo.dbcCraftingData.GetItemIdArray[i], m_detailInfo.dbcCraftingData.GetItemValueArray[i] * GetCurrentMakeCount());
                if (!IsEnoughInventorySlot)
                {                    
                    // A lack of inventory space also stops here; any message for it would come
                    // from IsEnoghInventorySlot, since none is shown in this method.
                    return;
                }
            }

            Ref_PriceType type = m_detailInfo.dbcCraftingData.CraftPriceType;
            // TotalPriceValue comes from the context, so it follows the count last reported by
            // OnChanged_SetMakeCountValue.
            bool IsPossible = RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(type, CDCraftingMake.Get.TotalPriceValue, true);

            if (IsPossible)
            {
                // 유료 아이템 구매시 확인창 표시                
                if (type == Ref_PriceType.CASH)
                {
                    var priceType = DBC_PriceType.GetData((int)type);
                    if (priceType == null)
                    {
                        RsDebug.LogError("OnButton_MakeItem() DBC_PriceType.GetData({0}) is null", type);
                        return;
                    }

                    RsString.MsgBox(Ref_MessageBox.Cash_Pay_Ask, Res_MakeItem, CDCraftingMake.Get.TotalPriceValue, priceType.Name);
                }
                else
                {
                    // 제작요청
                    RsTask.Get.Request(_MakeItem(), 100);
                }
            }
            else
            {
                RsUtil.ShowNotEnoughValueMsgBox(type);
            }
        }

        /// <summary>
        /// Only an Ok answer sends the request; any other answer just leaves the box closed without
        /// crafting.
        /// </summary>
        void Res_MakeItem(RsUIMessageBox msgBox, Type_MessageBoxResult result)
        {
            switch (result)
            {
                case Type_MessageBoxResult.Ok:

                        // 제작요청
                        RsTask.Get.Request(_MakeItem(), 100);
                        break;
            }
        }

        /// <summary>
        /// Shows the loading window, then sends one request: Valrinor when that network kind is
        /// active, otherwise the client request. Next it waits frame by frame until the loading
        /// window reports completion. Finally it ends Craft_Loading and lets the crafting make
        /// window apply whatever response was stored.
        /// </summary>
        IEnumerator _MakeItem()
        {
            if (m_detailInfo == null)
            {
                RsDebug.LogError("RsUIWindowCraftingMake CraftingDetailInfo is Null!");
                yield break;
            }

            RsUIMode.WindowCraftingLoading.ShowCraftingLoadingWindow(m_detailInfo.dbcCraftingData);

            if (RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
            {
                CraftItemReq req = new CraftItemReq();

                req.fieldObjectId = CraftingObject.FieldObject_UniqueKey;
                req.craftingId = m_detailInfo.dbcCraftingData.CraftId;
                // The count is capped at the makeable count; for example, a slider count of 5 with
                // only 3 makeable sends 3.
                req.count = Mathf.Min(GetCurrentMakeCount(), m_detailInfo.CraftingMakePossibleCount);

                yield return RsNetwork.Get.RequestValrinor<CraftItemRes>(req, Res_MakeItem_Valrinor);
            }
            else
            {
                REQ_CRAFTING_MAKEITEM reqCraftingMakeItem = new REQ_CRAFTING_MAKEITEM();

                reqCraftingMakeItem.MakeCraftingID = m_detailInfo.dbcCraftingData.CraftId;
                reqCraftingMakeItem.MakeItemCount = Mathf.Min(GetCurrentMakeCount(), m_detailInfo.CraftingMakePossibleCount);

                yield return RsNetwork.Get.Request<RES_CRAFTING_MAKEITEM>(reqCraftingMakeItem, Res_MakeItem_Client);
            }


            // Checked once per frame so the result is applied only after the loading animation has
            // finished.
            while (RsUIMode.WindowCraftingLoading.IsComplete == false)
            {
                yield return null;
            }

            RsUIMode.End(eRsUIMode.Craft_Loading, 0);

            RsUIMode.WindowCraftingMake.Res_MakeItemProcess();
        }

        /// <summary>
        /// Connection failures and timeouts return PassThrough without storing anything, and other
        /// failures return NextExecute. On success it marks the loading as processed and stores the
        /// response. A real level-up is copied into _resLevelUpInfo and removed from the response,
        /// so it is kept only in that field.
        /// </summary>
        public eCommonResponse Res_MakeItem_Client(Ref_CmdResult cmdResult, RES_CRAFTING_MAKEITEM res, System.EventArgs args)
        {
            if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
            {
                return eCommonResponse.PassThrough;
            }

            if (cmdResult != Ref_CmdResult.SUCCESS)
            {
                return eCommonResponse.NextExecute;
            }

            RsUIMode.WindowCraftingLoading.IsProcessEnd = true;

            _resClient = res;
            if (res.LevelUpInfo != null && res.LevelUpInfo.IsLevelUp)
            {
                _resLevelUpInfo = new ResLevelUpInfo(res.LevelUpInfo);
                res.LevelUpInfo = null;
            }
            else
            {
                _resLevelUpInfo = null;
            }

            return eCommonResponse.PassThrough;
        }

        /// <summary>
        /// Same handling as Res_MakeItem_Client for the Valrinor reply. Its level-up list is taken
        /// from subInfo when present and then cleared there.
        /// </summary>
        public eCommonResponse Res_MakeItem_Valrinor(Ref_CmdResult cmdResult, CraftItemRes res, System.EventArgs args, Res_ValrinorSubInfo subInfo)
        {
            if (cmdResult == Ref_CmdResult.SERVER_CONNECT_FAILED || cmdResult == Ref_CmdResult.SERVER_TIMEOUT || cmdResult == Ref_CmdResult.CONNECT_ERROR)
            {
                return eCommonResponse.PassThrough;
            }

            if (cmdResult != Ref_CmdResult.SUCCESS)
            {
                return eCommonResponse.NextExecute;
            }

            RsUIMode.WindowCraftingLoading.IsProcessEnd = true;

            _resValrinor = res;
            if (subInfo.levelUpInfos != null)
            {
                _resValrinorLevelUpInfo = subInfo.levelUpInfos;
                subInfo.levelUpInfos = null;
            }
            else
            {
                _resValrinorLevelUpInfo = null;
            }

            return eCommonResponse.PassThrough;
        }
        /// <summary>
        /// Filled by the response handlers and read by Res_MakeItemProcess. The two response fields
        /// are reset after use, while the level-up fields are only replaced by the next successful
        /// response.
        /// </summary>
        RES_CRAFTING_MAKEITEM _resClient = null;
        CraftItemRes _resValrinor = null;
        List<LevelUpInfo> _resValrinorLevelUpInfo = null;
        ResLevelUpInfo _resLevelUpInfo = null;

        /// <summary>
        /// Applies a stored response; when both are set, the client response is used. It first
        /// updates the HUD money, opens the result window and updates the user's data. Then it
        /// reloads the detail slot from fresh DBC data for the crafted id and refreshes the UI and
        /// detail list. The responses are cleared at the end, so a second call without a new
        /// response returns at once.
        /// </summary>
        public void Res_MakeItemProcess()
        {
            int CraftingId = 0;

            if (_resClient != null)
            {
                CraftingId = _resClient.CraftingID;

                UserMoney money = RsGlobalUserMgr.Get.MyData.Profile.GetAdjustValue(_resClient.Profile);
                CDHudDisplay.SettingBegin(true, money);

                RsUIMode.WindowCraftingResult.SetCraftingResultWindow(_resClient, _resLevelUpInfo);

                RsGlobalUserMgr.Get.MyData.UpdateByCraftingMakeItem_Client(_resClient);
            }
            else if (_resValrinor != null)
            {
                CraftingId = _resValrinor.craftingId;

                UserMoney money = RsGlobalUserMgr.Get.MyData.Profile.GetAdjustValue(_resValrinor.money);
                CDHudDisplay.SettingBegin(true, money);

                RsUIMode.WindowCraftingResult.SetCraftingResultWindow(_resValrinor, _resValrinorLevelUpInfo);

                RsGlobalUserMgr.Get.MyData.UpdateByCraftingMakeItem_Valrinor(_resValrinor);
            }
            else
            {
                return;
            }

            if (m_detailInfo != null)
            {
                DBC_CraftingData data = DBC_CraftingData.GetData(CraftingId);
                if (data != null)
                {
                    m_detailInfo.SetCraftingDetailSlot(data);
                }
            }

            RsUtil.UpdateUIByChange();
            RsUIMode.WindowCraftingDetail.UpdateCraftingDetailList();
            RsUIMode.WindowCraftingDetail.UpdateByCrafting(m_detailInfo);

            _resClient = null;
            _resValrinor = null;
        }
        #endregion [ Making Button ]

        public void OnButton_ShowItemInfo()
        {
            // A current item id of 0 means nothing is selected, so no item info is opened.
            if (CDCraftingMake.Get.GetCurrentItemId != 0)
            {
                RsUIMode.WindowItemInfo.ShowItemInfo(CDCraftingMake.Get.GetCurrentItemId);
            }
        }

        public void OnButton_HideInfoPanel()
        {
            // 염색약 정보 사용이 가능하면 정보창도 숨긴다.
            if (CDCraftingMake.Get.IsHaveDyeingColor)
            {
                // Only hidden when the recipe has dye info, as the panel can only be shown in that
                // case.
                CDCraftingMake.Get.IsShowDyeingColorWidget = false;
            }
        }

        public void OnButton_ShowDyeingColorPanel()
        {
            // 염색약 정보 사용이 가능하면 정보창을 표시한다.
            if (CDCraftingMake.Get.IsHaveDyeingColor)
            {
                CDCraftingMake.Get.IsShowDyeingColorWidget = true;
            }
        }        

        /// <summary>
        /// When Craft_Select is active, both crafting modes end together. The camera rolls back
        /// only if the detail window is not flagged to handle the move itself. Otherwise only
        /// Craft_Ready ends, leaving the outer mode in place.
        /// </summary>
        public void OnButton_Close()
        {
            if( RsUtil.IsExistModeNow( eRsUIMode.Craft_Select ) )
            {
                RsUIMode.EndList( 0, eRsUIMode.Craft_Ready, eRsUIMode.Craft_Select );

                if (RsUIMode.WindowCraftingDetail.IsMoveAterEnd == false)
                {
                    CameraCtrl.instance.RollBackCamera_Carft();
                }
               
            }
            else
            {
                RsUIMode.End(eRsUIMode.Craft_Ready, RsUIMode.eOption.useWindowTask);
            }
        }
    }
}
