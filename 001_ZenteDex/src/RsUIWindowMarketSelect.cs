/*
 * Lists the player's inventory items of one item type in a scroll view for the market select
 * screen, with tabs switching the type. At wake, every child tab that has a select-tab handler is
 * wired to UpdateMarketSelectTabByType. On show, the tab whose type equals the clothing start type
 * is toggled on and the others off. ShowMarketSelectWindow resets the current type, rebuilds the
 * list and then enters the Market_Select UI mode.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using ZenteDex.Network;
using ZenteDex.GameData;
using ZenteDex.GameContext;

public class RsUIWindowMarketSelect : RsUIWindow
{
    public RsUILayoutScrollView MarketSelectLayoutScrollView;

    Ref_ItemType m_CurrentTabType;
    Ref_ItemType StartTabType = Ref_ItemType.CLOTHITEM;

    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();

        var tabsComponent = GetComponentsInChildren<UIToggle>();
        foreach (var tab in tabsComponent)
        {
            var findComponent = tab.GetComponent<RsUISelectTabHandler>();
            if (findComponent != null)
            {
                findComponent.SetUpdateFunc(UpdateMarketSelectTabByType);
            }
        }
    }

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        var tabsComponent = GetComponentsInChildren<UIToggle>();
        foreach (var tab in tabsComponent)
        {
            var findComponent = tab.GetComponent<RsUISelectTabHandler>();
            if (findComponent != null)
            {
                if (StartTabType == findComponent.m_TabType)
                { tab.value = true; }
                else
                { tab.value = false; }
            }
        }
    }

    public void ShowMarketSelectWindow()
    {
        m_CurrentTabType = StartTabType;

        UpdateLayoutScrollView();

        RsUIMode.Begin(eRsUIMode.Market_Select, RsUIMode.eOption.useWindowTask);
    }

    /// <summary>
    /// Returns early while the window is not shown or when the type is already current. Tab toggles
    /// during setup or a repeat click on the same tab therefore do not rebuild the list.
    /// </summary>
    public void UpdateMarketSelectTabByType(Ref_ItemType ItemType)
    {
        if (CurUIState != UIState.Show)
            return;

        if (m_CurrentTabType == ItemType)
        {
            return;
        }

        m_CurrentTabType = ItemType;

        UpdateLayoutScrollView();
    }

    /// <summary>
    /// Builds one MarketSelectSlotData per inventory item of the current type and passes the list
    /// and its count to AutoSettingLayout. An empty list gives a layout with zero slots.
    /// </summary>
    public void UpdateLayoutScrollView()
    {
        if (MarketSelectLayoutScrollView != null)
        {
            List<CDInventoryItem> InventoryItem = RsGlobalUserMgr.Get.MyData.GetInventoryItemByItemType(m_CurrentTabType);

            List<RsUILayoutItem.DrawData> slotDataList = new List<RsUILayoutItem.DrawData>();
            foreach (CDInventoryItem inven in InventoryItem)
            {
                slotDataList.Add(new RsUILayoutMarketSelectSlot.MarketSelectSlotData(inven));
            }

            MarketSelectLayoutScrollView.AutoSettingLayout(false, slotDataList.Count, slotDataList);
        }
    }

    /// <summary>
    /// Close ends both the select mode and the market mode. Back ends only the select mode, after
    /// setting IsOpenMarket on the market main window.
    /// </summary>
    public void OnButton_Close()
    {
        RsUIMode.EndList(RsUIMode.eOption.None
			, eRsUIMode.Market_Select
            , eRsUIMode.Market);
	}

    public void OnButton_Back()
    {
        RsUIMode.WindowMarketMain.IsOpenMarket = true;

        RsUIMode.EndList(RsUIMode.eOption.None
            , eRsUIMode.Market_Select);
    }
}
