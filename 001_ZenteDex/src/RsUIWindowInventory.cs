/*
 * Inventory window that lists the stacks of the selected tab, followed by empty slots for the
 * remaining free capacity. It can highlight and scroll to items by id or by type.
 * WindowOpenProcess runs on every show: after the show action finishes the first time, and in
 * OnShowAfter afterwards. It restores the tab and keep-scroll flag saved by
 * SetCurrentInventoryTapType, syncs the tab toggles, rebuilds the slots and updates the extend
 * button. Focus settings from the FocusIndicator methods stay in place across rebuilds until
 * OnHideBefore clears them; SettingIndicator applies them after each rebuild.
 */
using UnityEngine;
using System.Collections.Generic;

using ZenteDex.GameData;
using ZenteDex.GameContext;

////////////////////////////////////////////////////////////////////////////////////////////////////
public class RsUIWindowInventory : RsUIWindow
{
	public UIButton m_InventoryExtendButton;
	public RsUILayoutScrollView InventoryLayout;
	/// <summary>
	/// Holds the layout items returned by the last AutoSettingLayout call; SettingIndicator reads
	/// their draw data.
	/// </summary>
	private List<RsUILayoutItem> LayoutItemList = new List<RsUILayoutItem>();
	private List<int> FocusItemIDList = new List<int>();
	/// <summary>
	/// Ref_ItemType.Max means there is no type focus; any other value makes SettingIndicator match
	/// by type instead of by the id list.
	/// </summary>
	private Ref_ItemType FocusItemType = Ref_ItemType.Max;
	private eRsIndicatorOption FocusIndicatorOption;
	public bool IsKeepScroll;
	private bool IsKeepScrollAfterShow;

	////////////////////////////////////////////////////////////////////////////////////////////////////
	public void UpdateLayoutScroll( List<CDInventoryStackItem> DisplayItems )
	{
		if ( InventoryLayout != null && DisplayItems != null )
		{
			List<RsUILayoutItem.DrawData> DrawDatas = new List<RsUILayoutItem.DrawData>();
			for ( int i = 0; i < DisplayItems.Count; ++i )
			{
				DrawDatas.Add( new RsUILayoutInventorySlot.ItemSlotData( DisplayItems[i], InvenType.Main_Inven, true, eRsIndicatorOption.None ) );
			}
			// Example: 12 stacks with RemainInventorySlotCount 8 give 20 draw entries, and the
			// last 8 are empty slots.
			int RemainInventorySlotCount = RsGlobalUserMgr.Get.MyData.Inventory.RemainInventorySlotCount;
			if ( RemainInventorySlotCount > 0 )
			{
				for ( int i = 0; i < RemainInventorySlotCount; ++i )
				{
					DrawDatas.Add( new RsUILayoutInventorySlot.ItemSlotData( true, InvenType.Main_Inven, true, eRsIndicatorOption.None ) );
				}
			}
			// The keep-scroll flag applies to this one rebuild only and is reset right after it.
			LayoutItemList = InventoryLayout.AutoSettingLayout( IsKeepScroll, DrawDatas.Count, DrawDatas );
			IsKeepScroll = false;
			SettingIndicator();
		}
	}

	public void FocusIndicatorByItemID( int itemID, eRsIndicatorOption option )
	{
		FocusItemIDList.Clear();
		FocusItemIDList.Add( itemID );
		FocusIndicatorOption = option;
		FocusItemType = Ref_ItemType.Max;
	}

	public void FocusIndicatorByItemID( List<int> itemIDList, eRsIndicatorOption option )
	{
		// Keeps the caller's list reference, so the Clear calls in the other focus method,
		// FocusIndicatorByItemType and OnHideBefore empty that same list.
		FocusItemIDList = itemIDList;
		FocusIndicatorOption = option;
		FocusItemType = Ref_ItemType.Max;
	}

	public void FocusIndicatorByItemType( Ref_ItemType itemType, eRsIndicatorOption option )
	{
		FocusItemIDList.Clear();
		FocusIndicatorOption = option;
		FocusItemType = itemType;
	}

	private void SettingIndicator()
	{
		// Runs only when an id list or a type focus is set.
		if ( FocusItemIDList != null && FocusItemIDList.Count > 0 ||
			FocusItemType != Ref_ItemType.Max )
		{
			List<RsUILayoutItem> FocusLayoutItems = new List<RsUILayoutItem>();
			foreach ( RsUILayoutItem LayoutItem in LayoutItemList )
			{
				RsUILayoutInventorySlot.ItemSlotData Data = LayoutItem.GetDrawData<RsUILayoutInventorySlot.ItemSlotData>();
				if ( Data != null )
				{
					// Each slot's indicator is reset first, so slots that no longer match lose an
					// earlier highlight; a type focus wins over the id list when both are set.
					Data.IndicatorOption = eRsIndicatorOption.None;
					if ( Data.ItemData != null )
					{
						if ( FocusItemType != Ref_ItemType.Max )
						{
							if ( Data.ItemData.ItemType == FocusItemType )
							{
								Data.IndicatorOption = FocusIndicatorOption;
								FocusLayoutItems.Add( LayoutItem );
							}
						}
						else if ( FocusItemIDList != null && FocusItemIDList.Count > 0 )
						{
							foreach ( int itemID in FocusItemIDList )
							{
								if ( Data.ItemData.ItemId == itemID )
								{
									Data.IndicatorOption = FocusIndicatorOption;
									FocusLayoutItems.Add( LayoutItem );
								}
							}
						}
					}
				}
			}
			
			// Redraws the indicator of every slot after the draw data has changed.
			foreach ( RsUILayoutItem layoutItem in InventoryLayout.GetLayoutItems() )
			{
				RsUILayoutInventorySlot item = layoutItem.GetDrawItem<RsUILayoutInventorySlot>();

				if ( item != null )
				{
					item.UpdateIndicator();
				}
			}

			if ( FocusLayoutItems.Count > 0 )
			{
				// Scrolls to the first match, centred when several slots matched and
				// middle-aligned when only one did.
				InventoryLayout.FocusLayoutRect( FocusLayoutItems[0], FocusLayoutItems.Count > 1 ? eRsLayoutAlign.Center : eRsLayoutAlign.Middle, 0f );
			}
		}
	}
	////////////////////////////////////////////////////////////////////////////////////////////////////

	private Type_InvenTapType m_CurrentItemTab = Type_InvenTapType.Max;

	////////////////////////////////////////////////////////////////////////////////////////////////////
	Type_InvenTapType m_AtferShowTabType = Type_InvenTapType.Max;

	public void SetCurrentInventoryTapType( bool IsKeepScroll = true )
	{
		// Saves the current tab and the keep-scroll choice for the next WindowOpenProcess, which
		// uses both and then resets them.
		m_AtferShowTabType = m_CurrentItemTab;

		IsKeepScrollAfterShow = IsKeepScroll;
	}

	////////////////////////////////////////////////////////////////////////////////////////////////////
	private bool FirstOpen = true;

	////////////////////////////////////////////////////////////////////////////////////////////////////
	private void WindowOpenProcess()
	{
		// ToolTip에서 넘어오면 m_AtferShowTabType에 이전에 마지막 값이 있음.
		m_CurrentItemTab = m_AtferShowTabType;
		// Reset to Max, so a later open that was not preceded by SetCurrentInventoryTapType gets
		// Max as its tab.
		m_AtferShowTabType = Type_InvenTapType.Max;

		//////////////////////////////////////////////////////////////////////////
		IsKeepScroll = IsKeepScrollAfterShow;
		IsKeepScrollAfterShow = false;

		UIToggle[] TabList = GetComponentsInChildren<UIToggle>();
		foreach ( var Tab in TabList )
		{
			RsUIInventoryTabHandler EventHandler = Tab.GetComponent<RsUIInventoryTabHandler>();
			if( EventHandler != null )
			{
				// Only toggles with an RsUIInventoryTabHandler are changed; the one whose tab type
				// matches is switched on and the rest off.
				if( m_CurrentItemTab == EventHandler.m_TabType )
				{
					Tab.value = true;
				}
				else
				{
					Tab.value = false;
				}
			}
		}

		CDPopupExtend.Get.SetInventoryExtendContext
		(
			RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID
		);

		UpdateSlotInfo( IsKeepScroll );
		SetExtendButtonEnable();
	}

	////////////////////////////////////////////////////////////////////////////////////////////////////
	protected override void OnShowAfter()
	{
		base.OnShowAfter();

		// The first opening is deferred to OnShowActionFinish, and later openings run here.
		if ( !FirstOpen )
		{
			WindowOpenProcess();
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////////////////
	protected override void OnShowActionFinish()
	{
		base.OnShowActionFinish();

		if ( FirstOpen )
		{
			WindowOpenProcess();
			FirstOpen = false;
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////////////////
	protected override void OnHideBefore()
	{
		base.OnHideBefore();

		FocusItemIDList.Clear();
		FocusItemType = Ref_ItemType.Max;
	}

	////////////////////////////////////////////////////////////////////////////////////////////////////
	public void UpdateInventoryTabByType( Type_InvenTapType TabType )
	{
		// Does nothing during the tutorial, while the window is not fully shown, or when the tab
		// is already selected, so the list is not rebuilt.
		if ( Constants.IsStartTutorial ) return;
		if ( CurUIState != UIState.Show ) return;

		if ( m_CurrentItemTab == TabType ) return;

		m_CurrentItemTab = TabType;
		UpdateLayoutScroll(RsGlobalUserMgr.Get.MyData.Inventory.UpdateInventoryByITemType( TabType ));
	}

	////////////////////////////////////////////////////////////////////////////////////////////////////
	public void UpdateSlotInfo(bool IsKeepScroll = false)
	{
		// Sets the field that UpdateLayoutScroll reads and then resets.
		this.IsKeepScroll = IsKeepScroll;
		UpdateLayoutScroll(RsGlobalUserMgr.Get.MyData.Inventory.UpdateInventoryByITemType( m_CurrentItemTab ));
	}

	////////////////////////////////////////////////////////////////////////////////////////////////////
	public void SetExtendButtonEnable()
	{
		if ( m_InventoryExtendButton != null )
		{
			// 인벤토리 확장이 가능한가?
			m_InventoryExtendButton.isEnabled = ( RsNetGameData.Get.IsNextInventoryExpandData( RsGlobalUserMgr.Get.MyData.Inventory.InventorySlotExpandID ) == true );
		}
	}

	////////////////////////////////////////////////////////////////////////////////////////////////////
	public void OnButton_ShowExtendWindow()
	{
		RsUIMode.WindowPopupExtend.ShowInventoryExtendWindow();
	}
}
