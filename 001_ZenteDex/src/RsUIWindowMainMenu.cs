/*
 * Main menu window bound to the CDMainMenu context. It requests a goods update on awake and
 * listens to global input only while enabled. When the window or the field depth checker is
 * touched, it reopens the menu and hides the friends shortcut. Sub-state changes are made only
 * when the new state's name differs from the last one.
 */
using UnityEngine;
using System;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink(typeof(CDMainMenu))]
public class RsUIWindowMainMenu : RsUIWindow
{
    public RsUISubState MenuSubState;
    public RsUISubState SocialSubState;
    public RsUISubState InventorySubState;

    protected RsUISubStateHandler SocialSubStateHandler;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        if (SocialSubState != null)
            SocialSubStateHandler = SocialSubState.gameObject.GetComponent<RsUISubStateHandler>();

        // Sent once when the window wakes, not on each show.
        RsTask.Get.Request(RsRequest._TagUpdate_Get_SetGoods());

		SetContext(CDMainMenu.Get);
    }

    /// <summary>
    /// Subscribing on enable and unsubscribing on disable keeps the static event from calling a
    /// disabled or destroyed window.
    /// </summary>
    protected void OnEnable()
    {
        RsInputManager.OnInputEvent += OnInputEvent;
    }

    protected void OnDisable()
    {
        RsInputManager.OnInputEvent -= OnInputEvent;
    }

    public void OnInputEvent(eRsInputEvent inputEvent, object obj)
    {
        switch (inputEvent)
        {
            case eRsInputEvent.OnDown_Window:
                {
                    // 메뉴 창이 닫혀 있으면 메뉴를 보여준다.
                    if (MenuSubState.LastSubStateName != eRsUISubState.Window_Show.ToString())
                        MenuSubState.SetState(eRsUISubState.Window_Show);

                    // Comparing against the last state's name skips setting a state that is
                    // already current.
                    String subStateName = eRsUISubState.Friends_Shortcut_Hide.ToString();
                    if(SocialSubState.LastSubStateName != subStateName)
                        SocialSubState.SetState(eRsUISubState.Friends_Shortcut_Hide);
                }
                break;
            case eRsInputEvent.OnDown_FieldDepthChecker:
                {
                    // 메뉴 창이 닫혀 있으면 메뉴를 보여준다.
                    if (MenuSubState.LastSubStateName != eRsUISubState.Window_Show.ToString())
                        MenuSubState.SetState(eRsUISubState.Window_Show);

                    String subStateName = eRsUISubState.Friends_Shortcut_Hide.ToString();
                    if (SocialSubState.LastSubStateName != subStateName)
                        SocialSubState.SetState(eRsUISubState.Friends_Shortcut_Hide);
                }
                break;
        }
    }

    public void SetMenuSubState(eRsUISubState subState)
    {
        // Uses the same guard as OnInputEvent: a state equal to the last one is not set again.
        if (MenuSubState.LastSubStateName != subState.ToString())
        {
            MenuSubState.SetState(subState);
        }
    }

    /// <summary>
    /// True shows the inventory tooltip state and the default false hides it; without
    /// InventorySubState, nothing happens.
    /// </summary>
    public void InventoryTooltipSubState(bool IsActive = false)
    {
        if (InventorySubState != null)
        {
            if (IsActive == true)
            {
                InventorySubState.SetState(eRsUISubState.Menu_Inven_Tooltip_Show);
            }
            else
            {
                InventorySubState.SetState(eRsUISubState.Menu_Inven_Tooltip_Hide);
            }
        }
    }

    public void OnButton_FriendNewsSummaryLog()
    {
        //상태로그 - > 메인메뉴 친구 뉴스피드보기버튼 소셜액션)
        RsPlatformMgr.Get.Write_SummaryLog(RsPlatformMgr.eSummaryLog.socialAction_clickFriendNews);
    }
}
