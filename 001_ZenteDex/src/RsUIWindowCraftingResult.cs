/*
 * Shows the result of a crafting request. Either SetCraftingResultWindow overload opens the
 * Craft_Result UI mode and may open a level-up window. It then stores the response in the shared
 * CDCraftingResult context and binds the window to that context. Each time the window is shown,
 * the per-frame update runs the slot, background and main aligners, one per frame. When hiding
 * starts, the main item, the experience and the bonus items are sent to the result-object manager
 * as reward effects.
 */
using UnityEngine;
using System.Collections.Generic;

using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

[ContextLink(typeof(CDCraftingResult))]
public class RsUIWindowCraftingResult : RsUIWindow {
    /// <summary>
    /// Its world position is the start point for every reward effect on hide; when it is null, the
    /// window's own position is used.
    /// </summary>
    public RsUICommonItemInfo m_MainGetItemSlot = null;
    public UIWidget m_RareGetItemWidget = null;
    /// <summary>
    /// Filled in OnAwakeUI from all child item slots, including inactive ones. It stays null when
    /// m_RareGetItemWidget is not assigned.
    /// </summary>
    RsUICommonItemInfo[] m_RareGetItemSlots = null;

    public RsUIChildWidgetAlign m_MainAlign = null;
    public RsUIChildWidgetAlign m_BGAlign = null;
    public RsUIChildWidgetAlign m_SlotAlign = null;

    [System.FlagsAttribute]
    public enum eAlignState {
        Slot = 1,
        BG = 2,
        Main = 4,
        End = 8
    }
    /// <summary>
    /// Only one value is held at a time. End means no alignment is pending, so nothing is aligned
    /// before the first show.
    /// </summary>
    eAlignState m_AlignState = eAlignState.End;

    protected override void OnAwakeUI() {
        base.OnAwakeUI();
        if(m_RareGetItemWidget != null) {
            m_RareGetItemSlots = m_RareGetItemWidget.GetComponentsInChildren<RsUICommonItemInfo>(true);
        }
    }

    protected override void OnShowAfter() {
        base.OnShowAfter();
        // Restarts the alignment sequence on every show.
        m_AlignState = eAlignState.Slot;
    }

    /// <summary>
    /// Advances one step per call. If the aligner for the current state is unassigned, no branch
    /// runs and the state stays where it is.
    /// </summary>
    void ReAlign() {
        if(m_SlotAlign != null && m_AlignState == eAlignState.Slot) {
            m_SlotAlign.ReAlign();
            m_AlignState = eAlignState.BG;
        } else if(m_BGAlign != null && m_AlignState == eAlignState.BG) {
            m_BGAlign.ReAlign();
            m_AlignState = eAlignState.Main;
        } else if(m_MainAlign != null && m_AlignState == eAlignState.Main) {
            m_MainAlign.ReAlign();
            m_AlignState = eAlignState.End;
        }
    }

    protected override void OnHideBefore() {
        base.OnHideBefore();
    }

    protected override void OnHideActionStart() {
        base.OnHideActionStart();

        if(RsUIPanelResultObjMgr.Get != null) {
            // Passed by ref to every Add call, so the manager can count rewards across the main
            // item, the experience and the bonus items.
            int nAccItemCount = 0;

            // 메인 보상
            if(CDCraftingResult.Get.GetMainItemId != 0) {
                int nMainItemId = CDCraftingResult.Get.GetMainItemId;
                int nMainItemCount = CDCraftingResult.Get.GetMainItemCount;
                RsUIPanelResultObjMgr.Get.AddItem(nMainItemId, nMainItemCount, ref nAccItemCount, false, m_MainGetItemSlot != null ? m_MainGetItemSlot.transform.position : transform.position);
            }

            // 경험치
            if(CDCraftingResult.Get.GetCurrentAddExp != 0) {
                int nCurrentAddExp = CDCraftingResult.Get.GetCurrentAddExp;
                RsUIPanelResultObjMgr.Get.AddExp(nCurrentAddExp, RsGlobalUserMgr.Get.MyData.LevelInfo.UserExp, ref nAccItemCount, false, m_MainGetItemSlot != null ? m_MainGetItemSlot.transform.position : transform.position);
            }

            // 보너스 보상
            if(CDCraftingResult.Get.RareGetItemInfoList != null && CDCraftingResult.Get.RareGetItemInfoList.Count > 0) {
                foreach(var item in CDCraftingResult.Get.RareGetItemInfoList) {
                    RsUIPanelResultObjMgr.Get.AddItem(item.ItemId, item.ItemCount, ref nAccItemCount, false, m_MainGetItemSlot != null ? m_MainGetItemSlot.transform.position : transform.position);
                }
            }
        }

        // Runs whether or not the result-object manager exists.
        CDHudDisplay.SettingEnd();
    }

    protected override void OnUpdateUI() {
        base.OnUpdateUI();

        // After a show: frame 1 aligns the slots, frame 2 the background and frame 3 the main
        // widget. The state is then End and the calls stop.
        if(m_AlignState != eAlignState.End) {
            ReAlign();
        }
    }

    public void SetCraftingResultWindow(RES_CRAFTING_MAKEITEM res_client, ResLevelUpInfo res_levelupInfo) {
        // The result mode begins before any level-up window is opened.
        RsUIMode.Begin(eRsUIMode.Craft_Result, RsUIMode.eOption.useWindowTask);

        if(res_levelupInfo != null) {
            if(res_levelupInfo.IsLevelUp == true) {
                CDLevelUpResult.Get.ShowWindowByCraftingResult_Client(res_levelupInfo);
            }
        }

        CDCraftingResult.Get.IsBtnShare = true; // 공유버튼 표시

        if(res_client != null) {
            // The quantity is read from the crafting-make window. That window must be available
            // when this runs.
            int nMakeCount = RsUIMode.WindowCraftingMake.GetCurrentMakeCount(); //CraftingMake에서 수량 뽑아서 CraftingResult에 저장
            CDCraftingResult.Get.SetCraftingResultContext(res_client, m_MainGetItemSlot, m_RareGetItemSlots, nMakeCount);
        }
        SetContext(CDCraftingResult.Get);
    }

    public void SetCraftingResultWindow(CraftItemRes res_Valrinor, List<LevelUpInfo> res_levelupInfos) {
        RsUIMode.Begin(eRsUIMode.Craft_Result, RsUIMode.eOption.useWindowTask);

        if(res_levelupInfos != null) {
            // Unlike the other overload, this runs for any non-null list, without checking for an
            // actual level-up.
            CDLevelUpResult.Get.ShowWindowByCraftingResult_Valrinor(res_levelupInfos);
        }

        CDCraftingResult.Get.IsBtnShare = true; // 공유버튼 표시

        if(res_Valrinor != null) {
            int nMakeCount = RsUIMode.WindowCraftingMake.GetCurrentMakeCount(); //CraftingMake에서 수량 뽑아서 CraftingResult에 저장
            CDCraftingResult.Get.SetCraftingResultContext(res_Valrinor, m_MainGetItemSlot, m_RareGetItemSlots, nMakeCount);
        }
        // Called even when res_Valrinor is null, as in the other overload.
        SetContext(CDCraftingResult.Get);
    }

    public void OnButton_Close() {
        RsUIMode.EndList(RsUIMode.eOption.None,
            new eRsUIMode[] {
                eRsUIMode.Craft_Result
            }
        );
    }

    public void OnButton_Share() {
        List<ContentInfo> listContentInfo = new List<ContentInfo>();
        // Each bonus item becomes one CRAFTING content entry. The main item ID is passed
        // separately to the feed writer.
        foreach(var item in CDCraftingResult.Get.RareGetItemInfoList) {
            ContentInfo _info = new ContentInfo();

            _info.Type = Ref_OpenContentType.CRAFTING;
            _info.ID = item.ItemId;

            listContentInfo.Add(_info);
        }

        RsUIMode.WindowTimelineWrite.SetGameFeedWrite_Craft(Ref_GameFeed.CRAFT, CDCraftingResult.Get.MainGetItemInfo.ItemId, listContentInfo);
    }
}
