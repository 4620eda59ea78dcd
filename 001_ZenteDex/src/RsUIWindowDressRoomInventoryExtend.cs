/*
 * Drives the dress-room inventory expansion popup: SetInventoryExtendWindow picks the next
 * expansion step (current DressRoomExpandDataID + 1) and passes it to the
 * CDDressRoomInventoryExtend context, which supplies the price type and amount. The expand button
 * checks payment, and for cash prices first asks for confirmation through a message box. The
 * request then runs as a coroutine. The response handler writes the server's new expansion ID into
 * both the player inventory and the edit-mode inventory and hides the popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using ZenteDex;
using ZenteDex.GameContext;
using ZenteDex.GameData;
using ZenteDex.Network;
using System;

[ContextLinkAttribute(typeof(CDDressRoomInventoryExtend))]
public class RsUIWindowDressRoomInventoryExtend : RsUIWindow
{
	protected override void OnAwakeUI() 
	{
		SetContext( CDDressRoomInventoryExtend.Get );
	}
	
	//보이기 전에 호출할 함수
	protected override void OnShowBefore()
	{
		base.OnShowBefore();
	}
	
	//보이고 나서 처리할 함수
	protected override void OnShowAfter()
	{
		base.OnShowAfter();
		
		// If the context reports that no expansion has been set up, the window closes as soon as
		// it appears.
		if( CDDressRoomInventoryExtend.Get.IsSetExtend == false )
			CloseWindow();
	}
	
	/// <summary>
	/// Expansion step to request; kept one above the inventory's current DressRoomExpandDataID.
	/// </summary>
	private int ExpandDataID = 0;
	
	public void SetInventoryExtendWindow()
	{
		ExpandDataID = RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID + 1;
		
		if( CDDressRoomInventoryExtend.Get != null )
		{
			CDDressRoomInventoryExtend.Get.SetDressRoomExtendContext( ExpandDataID );
		}
	}
	
	//확장하기 버튼
	public void OnButton_DressRoomInventoryExtend()
	{
		Ref_PriceType priceType = CDDressRoomInventoryExtend.Get.CurrPriceType;
		// This call passes true. A false result stops here with the shortage message and sends
		// nothing. The response handler calls PaymentPrice again with false, using the server's
		// price type and value.
		bool isSuccessPayment = RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice( priceType, CDDressRoomInventoryExtend.Get.ExtendPrice , true );
		
		if( isSuccessPayment == false )
		{
			RsUtil.ShowNotEnoughValueMsgBox( priceType );
			return ;
		}
		
		// Cash purchases wait for the Yes answer in Res_Inven_Extend; every other price type sends
		// the request at once.
		if( priceType == Ref_PriceType.CASH )
		{
			DBC_PriceType priceTypeData = DBC_PriceType.GetData( (int)priceType );
						
			if( priceTypeData == null )
			{
				RsDebug.LogError( "OnButton_InventoryExtend() DBC_PriceType.GetData({0}) is null", priceType );
				return ;
			}
			
			RsString.MsgBox( Ref_MessageBox.Cash_Pay_Ask,  Res_Inven_Extend, CDDressRoomInventoryExtend.Get.ExtendPrice, priceTypeData.Name );
			return;
		}	
		
		RsTask.Get.Request( _DressRoom_Inven_Extend(), 100, 0 );
	}
	
	/// <summary>
	/// 옷장 인벤토리 확장 응답
	/// </summary>
	/// <param name="msgBox">Message box.</param>
	/// <param name="result">Result.</param>
	void Res_Inven_Extend( RsUIMessageBox msgBox, Type_MessageBoxResult result )
	{
		switch( result )
		{
			// Confirmed cash purchase: send the same request the non-cash path sends.
			case Type_MessageBoxResult.Yes :
				
				RsTask.Get.Request( _DressRoom_Inven_Extend(), 100, 0 );
				
				break;
				
			case Type_MessageBoxResult.No :
				
				
				break;
		}	
	}
	
	/// <summary>
	/// 옷장 인벤토리 확장 요청
	/// </summary>
	IEnumerator _DressRoom_Inven_Extend()
	{
		// The wait overlay stays up until the network request yields back.
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow( true );

		Req_DressroomInvenExpand req = new Req_DressroomInvenExpand();
		
		// Recomputed from the live inventory, so the request targets the step after the current
		// one even if the window's cached value is stale, e.g. current 3 always sends 4.
		if(ExpandDataID != RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID + 1 ){
			ExpandDataID = RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID + 1 ;
		}
		
		req.expandId = ExpandDataID;
		
		yield return RsNetwork.Get.Request<Res_DressroomInvenExpand>( req , new RsCommandEvent<Res_DressroomInvenExpand,EventArgs>(Res_DressRoomInventoryExtend) );
		
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow( false );
	}	
	
	/// <summary>
	/// 옷장 인벤토리 확장 응답
	/// </summary>
	/// <param name="cmdResult">Cmd result.</param>
	/// <param name="res">Res.</param>
	/// <param name="args">Arguments.</param>
	public eCommonResponse Res_DressRoomInventoryExtend(Ref_CmdResult cmdResult , Res_DressroomInvenExpand res, EventArgs args )
	{
		switch( cmdResult )
		{
			// Connection-level failures return PassThrough, while any other non-success result
			// returns NextExecute; neither changes inventory or price.
			case Ref_CmdResult.SERVER_TIMEOUT:
			case Ref_CmdResult.SERVER_CONNECT_FAILED:
			case Ref_CmdResult.CONNECT_ERROR:
				return eCommonResponse.PassThrough;
		}
		
		if( cmdResult != Ref_CmdResult.SUCCESS )
		{
			// 요청 실패
			return eCommonResponse.NextExecute;
		}

		// The new ID is written to both the live inventory and the edit-mode copy, so the two
		// agree before slot counts are recalculated.
		RsGlobalUserMgr.Get.MyData.Inventory.DressRoomExpandDataID = res.expandId;
		
		CDEditMode.Get.EditInventory.DressRoomExpandDataID = res.expandId;
		
		RsGlobalUserMgr.Get.MyData.Inventory.UpdateUniqueSlotCountInfo();
		
		RsGlobalUserMgr.Get.MyData.Profile.PaymentPrice( res.priceType, res.priceValue, false );
		
		// Passing false hides the expansion popup once the purchase is applied.
		RsUIGlobalWindowMgr.Get.ShowWindow( eRsWindowType.DressRoom_invenroty_popup_expand, false );
		
		return eCommonResponse.PassThrough;
	}
}
