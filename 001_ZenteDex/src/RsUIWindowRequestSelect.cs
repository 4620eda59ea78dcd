/*
 * Shows the items that can be requested, split into tabs by item type and drawn in a layout scroll
 * view. Tab handlers found under the window call back into UpdateRequestSelectTabByType, which
 * rebuilds the list only for a different tab while the window is shown. Each showing resets to the
 * material tab. If the main request window flagged an item to open, the ready window opens for it
 * and the flag is cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink(typeof(CDRequestSelect))]
public class RsUIWindowRequestSelect : RsUIWindow
{
	public RsUILayoutScrollView RequestSelectLayoutScrollView = null;

	protected override void OnAwakeUI()
	{
		base.OnAwakeUI();

		// Every child toggle that carries a tab handler gets this window's tab callback, so tab
		// clicks route here.
		UIToggle[] toggles = GetComponentsInChildren<UIToggle>();
		foreach (UIToggle toggle in toggles)
		{
			RsUISelectTabHandler TagSelecter = toggle.GetComponent<RsUISelectTabHandler>();
			if(TagSelecter != null)
				TagSelecter.SetUpdateFunc(new RsUISelectTabHandler._UpdateTabByItemType(UpdateRequestSelectTabByType));
		}
	}
	
	protected override void OnShowAfter()
	{
		base.OnShowAfter();

		UIToggle[] toggles = GetComponentsInChildren<UIToggle>();
		foreach (UIToggle toggle in toggles)
		{
			RsUISelectTabHandler TabCtrl = toggle.GetComponent<RsUISelectTabHandler>();
			if(TabCtrl != null)
			{
				if(TabCtrl.m_TabType == Ref_ItemType.MATERIALITEM)
				{
					toggle.value = true;
				}
				else
				{
					toggle.value = false;
				}
			}
		}
		
		if(RsUIMode.WindowRequestMain.IsOpenGetItem)
		{
			if( RsUIGlobalWindowMgr.Get.IsCheckLimitOption(eRsWindowType.Request_Ready) == false)
				RsUIMode.WindowRequestReady.ShowRequestReadyWindow(RsUIMode.WindowRequestMain.GetItemData);
			// The flag is cleared even when the limit option check keeps the ready window from
			// opening.
			RsUIMode.WindowRequestMain.IsOpenGetItem = false;
		}
	}
	
	public void ShowRequestSelectWindow()
	{
		m_CurrentTabType = Ref_ItemType.MATERIALITEM;
		UpdateLayoutScrollView();
		
		RsUIMode.Begin(eRsUIMode.Request_Select, RsUIMode.eOption.useWindowTask);
	}

	private Ref_ItemType m_CurrentTabType = Ref_ItemType.MATERIALITEM;
	public void UpdateRequestSelectTabByType(Ref_ItemType ItemType)
	{
		if(CurUIState != UIState.Show)
			return;
			
		if(m_CurrentTabType == ItemType)
		{
			return;
		}
			
		m_CurrentTabType = ItemType;
		UpdateLayoutScrollView();
	}
	
	public void UpdateLayoutScrollView()
	{
		if(RequestSelectLayoutScrollView != null)
		{
			// A tab type missing from the returned list logs a warning, and an empty list is laid
			// out.
			Dictionary<Ref_ItemType, List<DBC_ItemData>> items = RsNetGameData.Get.GetRequestSelectItemList();
			
			List<RsUILayoutItem.DrawData> itemList = new List<RsUILayoutItem.DrawData>();
			if(items.ContainsKey(m_CurrentTabType))
			{
				foreach(DBC_ItemData ItemData in items[m_CurrentTabType])
				{
					itemList.Add( new RsUILayoutRequestSelectItemSlot.RequestSelectSlotData(ItemData));
				}
			}
			else
			{
				RsDebug.LogWarning("RsNetGameData.Get.GetRequestSelectItemList() ItemType: {0} TypeItemCount Is Zero!", m_CurrentTabType);
			}
			
			RequestSelectLayoutScrollView.AutoSettingLayout(false, itemList.Count, itemList);
		}
	}
	
	public void OnButton_Close()
	{
		// Closing ends both the select mode and the main request mode.
		RsUIMode.EndList( default(RsUIMode.eOption), eRsUIMode.Request_Select, eRsUIMode.Request);
	}
}
