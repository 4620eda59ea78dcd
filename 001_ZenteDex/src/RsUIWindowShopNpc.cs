/*
 * Drives the NPC shop window. On show it either asks the server for a fresh goods list or redraws
 * from the goods already held in CDShopNpc. A redraw fills the scroll view with one slot per goods
 * entry, links the window context and plays a random NPC animation. IsUpdateList records whether a
 * list request was sent on show; if one was, WindowOpenProcess skips the redraw. A focus request
 * stored by FocusSlotByShopGoodsId waits for the next layout rebuild and is cleared there. The
 * shop NPC object on the field switches animation depending on whether new goods are stocked.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;

[ContextLink(typeof(CDShopNpc))]
public class RsUIWindowShopNpc : RsUIWindow 
{
	public	RsUILayoutScrollView	ShopItemLayout;
	public	RsObjectHandler			m_ObjectHandler;
	private RsObjectChar			m_Character;
	public	RsPlacementObject		ShopNpcObject = null;
	/// <summary>
	/// True when a goods-list request was sent during OnShowBefore, in which case WindowOpenProcess
	/// leaves out the redraw.
	/// </summary>
	public	bool					IsUpdateList = false;

    private List<RsUILayoutItem>	ItemDatas = new List<RsUILayoutItem>();
	/// <summary>
	/// Stays true until the first OnShowActionFinish, so the first opening waits for the show
	/// action to finish and later openings run in OnShowAfter instead.
	/// </summary>
	private	bool					FirstOpen = true;
	
	/// <summary>
	/// Pending focus target, where 0 means none; CheckFocusShopId consumes it and resets it
	/// together with FocusIndicatorOption.
	/// </summary>
	private	int						FocusShopID = 0;
	private	eRsIndicatorOption		FocusIndicatorOption = 0;

	private	RsObjectChar			Character
	{
		get
		{
			// Searches the handler's children only while nothing is cached and a handler is set; a
			// null result is searched again on the next get.
			if(m_Character == null && m_ObjectHandler != null)
			{
				m_Character = m_ObjectHandler.GetComponentInChildren<RsObjectChar>();
			}
			return m_Character;
		}
		set
		{
			m_Character = value;
		}
	}

	protected override void OnAwakeUI()
	{
		if (m_ObjectHandler != null)
		{
			m_ObjectHandler.DisplayType = RsObjectHandler.eDisplay.CustomCharWithID;
		}

		CDShopNpc.Get.SetForceUpdateGoodsInfo();		//강갱신 할 수 있는 Price정보를 셋팅함
	}

	protected override void OnShowBefore()
	{
		base.OnShowBefore();

		// On Client network kind a list request is sent on every show; otherwise one is sent only
		// when CDShopNpc reports an update is due, and IsUpdateList records which happened.
		if ( RsNetwork.Get.Kind == eRsNetworkKind.Client )
		{
			RsTask.Get.Request( RsRequest._GetShopNpc_GoodsList() );
			IsUpdateList = true;
		}
		else
		{
			IsUpdateList = CheckShopNpcGoodsList();		//reset된 시간값으로 Check하기 위해서는 OnShowBefore에서 Check해야함
		}
	}

	void    WindowOpenProcess()
	{
		// While a request is outstanding the redraw is left out here.
		if ( !IsUpdateList )
		{
			UpdateShopNpcWindow();
		}

		// Opening the window clears the local shop record and turns off the new-goods state, which
		// also sets the field NPC back to its state 01 stand animation.
		RsGlobalLocalDBMgr.Get.ShopNpcLocal.ClearShopNpcLocal();
		SetNewGoodsStocked(false);
	}

    protected override void OnShowAfter()
    {
        base.OnShowAfter();

		if (!FirstOpen )
		{
			WindowOpenProcess();
		}
    }

    protected override void OnShowActionFinish()
    {
        base.OnShowActionFinish();

		if ( FirstOpen )
		{
			WindowOpenProcess();
			FirstOpen = false;
		}
    }

	//외부에서 ShopGoodsID로 특정 Slot Focus
	public	void	FocusSlotByShopGoodsId(int ShopID, eRsIndicatorOption option)
	{
		FocusShopID = ShopID;
		FocusIndicatorOption = option;
	}

	//업데이트 여부 셋팅
	public	void	SetNewGoodsStocked(bool IsNewGoodsStocked)
	{
		CDShopNpc.Get.IsNewGoodsStocked = IsNewGoodsStocked;			//False로 셋팅됨
		SetShopNpcAnimObject();
	}

	public	void	SetShopNpcAnimObject(RsPlacementObject rsPlacementObject = null)
	{	
		if (rsPlacementObject != null)
		{
			ShopNpcObject = rsPlacementObject;
		}

		// In a friend's home the NPC always uses the state 01 stand; at home state 02 shows that
		// new goods are stocked.
		if(ObjectManager.instance.isFriendHome)
		{
			ChangeAnimObject(Ref_AnimationLists.so_state01_stand01);
		}
		else
		{
			if (CDShopNpc.Get.IsNewGoodsStocked)
			{
				ChangeAnimObject(Ref_AnimationLists.so_state02_stand01);
			}
			else
			{
				ChangeAnimObject(Ref_AnimationLists.so_state01_stand01);
			}
		}

	}

    public void ChangeAnimObject(Ref_AnimationLists anim)
    {
        // Finds the NPC on first use: the first furniture whose child RsFieldActionCtrl begins UI
        // mode Shop_NPC, matched by name, is kept in ShopNpcObject. With no match no animation is
        // set.
        if (null == ShopNpcObject)
        {
            foreach (RsPlacementObject obj in ObjectManager.instance.furnitures)
            {
                RsFieldActionCtrl rsFieldActionCtrl = obj.GetComponentInChildren<RsFieldActionCtrl>();
                if (rsFieldActionCtrl != null && rsFieldActionCtrl.ActionType == RsFieldActionCtrl.eActionType.UI_BeginMode && rsFieldActionCtrl.UIMode == eRsUIMode.Shop_NPC.ToString())
                {
                    ShopNpcObject = obj;
                    break;
                }
            }
        }

        if (ShopNpcObject != null)
            ShopNpcObject.SetAniState(anim);
    }
	
	protected override void OnUpdateUI()
    {
		base.OnUpdateUI();

		if ( RsNetwork.Get.Kind == eRsNetworkKind.Client )
		{
			// Runs on every UI update on Client network kind, so a due refresh is requested while
			// the window stays open; the return value is not needed here.
			CheckShopNpcGoodsList();				//리스트 갱신 체크
		}
    }

	//Update List Check
	private bool CheckShopNpcGoodsList()
	{
		// Returns true only when a request was actually sent.
		if ( CDShopNpc.Get.CheckIsUpdateNow() )
		{
			RsTask.Get.Request( RsRequest._GetShopNpc_GoodsList() );
			return true;
		}
		return false;
	}
	
	//Shop NPC windows UI Update
	public	void	UpdateShopNpcWindow()
	{
		UpdateLayoutScroll();
		UpdateShopNpcScript();
	}
	
	//Shop NPC windows Script Update
	//Context linking
	public	void	UpdateShopNpcScript()
	{
		// CDShopNpc is prepared first, then linked as the window context, then the character is
		// animated from its NPC and script data.
		CDShopNpc.Get.SetShopNpc();
		SetContext( CDShopNpc.Get );
		SetNpcCharacter();
	}
	
	//////////////////////////////////////////Widget Event///////////////////////
	
	//강제갱신버튼(캐쉬결제)
	public void OnButton_ForceUpdateGoods()
	{
		// The confirm box is shown only when the player can pay the fixed immediate-update price
		// in the configured price type; confirming requests the goods list with the force flag
		// set.
		bool IsPayment = RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice(CDShopNpc.Get.ForceUpdateGoodsPriceType, RsServerConstants.Get.SHOPNPC_GOODSLIST_IMMEDIATELY_UPDATE_PRICE, true);
		if ( IsPayment != false )
		{
			RsString.MsgBox(Ref_MessageBox.Npcshop_Refresh_Ask, Res_ForceUpdateGoods);
		}
		else
		{
			RsUtil.ShowNotEnoughValueMsgBox( CDShopNpc.Get.ForceUpdateGoodsPriceType );
		}
	}
	
	private void Res_ForceUpdateGoods(RsUIMessageBox msgBox, Type_MessageBoxResult result)
	{
		switch( result )
		{
			case Type_MessageBoxResult.OK:
				RsTask.Get.Request( RsRequest._GetShopNpc_GoodsList(true) );
				break;
			default:
				break;
		}
	}

	//Character Set Animation
	public	void	SetNpcCharacter()
	{
		if (m_ObjectHandler != null
			&& CDShopNpc.Get.NpcData != null
			&& CDShopNpc.Get.ShopScriptData != null)
		{
			// Picks one animation name at random from NpcAnimArray; the length check keeps the
			// index inside the array whatever the random call returns.
			int pos = RsNetRandom.CreateRandomNumber(0, CDShopNpc.Get.ShopScriptData.NpcAnimArray.Length);

			if (CDShopNpc.Get.ShopScriptData.NpcAnimArray.Length > pos )
			{
				string anim = CDShopNpc.Get.ShopScriptData.NpcAnimArray[pos];
				RsUtil.SetCharacterAnim(m_ObjectHandler,
				                        eRsCharKind.Npc,
				                        CDShopNpc.Get.NpcData.NpcId,
				                        anim);
			}
		}
	}

	//LayoutScroll 배치함수
	public	void	UpdateLayoutScroll()
	{
		if ( ShopItemLayout != null )
		{
			Dictionary<int, CDShopNpcItem>	ItemDics = CDShopNpc.Get.GetShopNpcGoods();
			if (ItemDics == null)
			{
				RsDebug.LogError("RsUIWindowShop.UpdateLayoutScroll() CDShopNpc.Get.GetShopNpcGoods() is Null!");
				return;
			}
			List<RsUILayoutShopNpcSlot.ItemSlotData>	ItemSlots = new List<RsUILayoutShopNpcSlot.ItemSlotData>();

			foreach ( KeyValuePair<int, CDShopNpcItem> node in ItemDics )
			{
				// One slot data per goods entry, in dictionary order, each given the layout's
				// items-per-line count.
				ItemSlots.Add( new RsUILayoutShopNpcSlot.ItemSlotData (node.Value, ShopItemLayout.AutoLayoutItemCountForLine, 10));
			}

			ItemDatas = ShopItemLayout.SetBlockLayoutView<RsUILayoutShopNpcSlot.ItemSlotData>( typeof(RsUILayoutShopNpcSlot),
				                                                                               ItemSlots,
				                                                                               ShopItemLayout.AutoLayoutItemCountForLine, //layout SetBlockLayout에서 Index로 사용됨.
				                                                                               eRsLayoutDir.Vertical, //layout방향 
				                                                                               eRsLayoutAlign.TopLeft, //Align은 streach함수를 사용할때 활성화됨.
				                                                                               -1); //밀도 Spacing을 셋팅할 수 있음. Padding을 사용할때 활성화됨.
			// Focus is applied after the slots exist so the pending ShopID can be matched against
			// them.
			CheckFocusShopId( ShopItemLayout );
		}
	}
	
	private	void	CheckFocusShopId(RsUILayoutScrollView LayoutScrollView)
	{
		// Each slot matching the target gets the stored indicator option and every other slot is
		// reset to 0; then every drawn slot refreshes its indicator.
		if ( FocusShopID > 0 )
		{
			List<RsUILayoutItem> FocusDatas = new List<RsUILayoutItem>();
			
			foreach( RsUILayoutItem item in LayoutScrollView.GetLayoutItems() )
			{
				RsUILayoutShopNpcSlot.ItemSlotData data = item.mDrawData as RsUILayoutShopNpcSlot.ItemSlotData;
				if (data != null )
				{
					if ( data.ShopGoodsData.ShopID == FocusShopID )
					{
						data.IndicatorOption = FocusIndicatorOption;
						FocusDatas.Add(item);
					}
					else
					{
						data.IndicatorOption = 0;
					}
				}
			}

			foreach( RsUILayoutItem item in LayoutScrollView.GetLayoutItems() )
			{
				RsUILayoutShopNpcSlot	windowPlant = item.GetDrawItem<RsUILayoutShopNpcSlot>();
				if ( windowPlant != null )
				{
					windowPlant.UpdateIndicator();
				}
			}
			
			if ( FocusDatas.Count > 0 )
			{
				// A single match is centred, while several matches scroll to the first with Right
				// alignment; e.g. a ShopID matching two slots scrolls to the first of them right
				// aligned.
				LayoutScrollView.FocusLayoutRect(FocusDatas[0], FocusDatas.Count == 1 ? eRsLayoutAlign.Center : eRsLayoutAlign.Right, 0);
			}
			
			// The focus is one-shot and is cleared even when no slot matched.
			FocusShopID = 0;
			FocusIndicatorOption = 0;
		}
	}
}
