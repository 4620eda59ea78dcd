/*
 * Kakao payment on Android, with server prepare, confirm and cancel requests. Init subscribes to
 * KakaoGS events, initializes the client and sets the platform access token, then polls
 * m_InitProcessState until OnInitSuccess or OnInitFail sets it. A purchase runs PurchaseProduct,
 * then the server prepare reply, then startPaymentActivity with the payload. After that the
 * payment success or failure event sends a confirm or cancel request, and that reply sets the
 * purchase result and closes the wait window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;

public class RsBillingMgr_Kakao : RsBillingMgr
{
	enum eInitProcessState
	{
		None = 0,
		Init_Start = 1,
		Init_Success = 2,
		Init_Fail = 3,
		Error = 4,
	}
	eInitProcessState m_InitProcessState;
	/// <summary>
	/// 결재시스템 초기화 구분
	/// </summary>
	public override IEnumerator _InitBillingProcess()
	{
		// Stays false on non-Android platforms and on init failure, and is set only once
		// OnInitSuccess fires.
		m_isInit = false;
		InitDbcData();
		
		if(Application.platform != RuntimePlatform.Android)
		{
			yield break;
		}
		
		m_InitProcessState = eInitProcessState.Init_Start;
		
		// The handlers are added each time this coroutine runs.
		KakaoGS.Get.onInitSuccess += OnInitSuccess;
		KakaoGS.Get.onInitFail += OnInitFail;
		KakaoGS.Get.onPaymentSuccess += OnPaymentSuccess;
		KakaoGS.Get.onPaymentFail += OnPaymentFail;

		string clientId = "YOUR_KAKAO_CLIENT_ID";

		string clientSecretKey = "YOUR_KAKAO_CLIENT_SECRET";
		
		KakaoGS.Get.InitKakao(clientId, clientSecretKey);
		KakaoGS.Get.setAccessToken(RsPlatformMgr.Get.IDPAccessToken);
		
		// Yields each pass until a Kakao init event sets a final state.
		while(true)
		{
			if(m_InitProcessState == eInitProcessState.Init_Success)
				break;
			if(m_InitProcessState == eInitProcessState.Init_Fail)
				break;
			yield return true;
		}
		
		if(m_InitProcessState == eInitProcessState.Init_Success)
		{
			m_isInit = true;
		}
		
		yield return true;
	}

	/// <summary>
	/// Outside Android the result is Fail; the prepare request carries only CashId and device IP,
	/// with no price, currency or shop type.
	/// </summary>
	protected override void PurchaseProduct ()
	{
		base.PurchaseProduct ();
		if(Application.platform != RuntimePlatform.Android)
		{
			SetPurchaseResult(PurhcaseResultType.Fail);
			return;
		}

		RsDebug.Log(eRsDebug.Billing, "PurchaseProduct {0}", m_productid);
		if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_PurchaseBilling", true);
			RsPlatformMgr.Get.IsPauseToReConnectCheck = false;
			IapPrepareReq req = new IapPrepareReq();
			// Uses m_selCashGoods as it stands when the purchase starts.
			req.cashId = m_selCashGoods.CashId;
			req.deviceIp = Network.player.ipAddress;
			m_payload = string.Empty;
			RsNetwork.Get.RequestValrinor<IapPrepareRes>(req, Res_PreparePurchase);
		}

	}

	/// <summary>
	/// Always returns "real", passed as the payment phase.
	/// </summary>
	private string getPhase ()
	{
		string phase = "real";
		return phase;
	}

	public eCommonResponse Res_PreparePurchase(Ref_CmdResult cmdResult, IapPrepareRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		RsDebug.Log(eRsDebug.Billing, "RsBillingMgr_Kakao.Res_PreparePurchase {0}", cmdResult);
		// Success launches Kakao payment with the server payload; failure restores the UI and
		// reports Fail.
		if(cmdResult == Ref_CmdResult.SUCCESS)
		{
			RsDebug.Log(eRsDebug.Billing, "payload = {0}", res.developerPayload);
			m_payload = res.developerPayload;
			KakaoGS.Get.startPaymentActivity(m_productid, m_payload, string.Empty, getPhase());
		}
		else
		{
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_PurchaseBilling", false);
			RsPlatformMgr.Get.IsPauseToReConnectCheck = true;
			SetPurchaseResult(PurhcaseResultType.Fail);
		}
		return eCommonResponse.PassThrough;
	}
	
	public eCommonResponse Res_CancelPurchase(Ref_CmdResult cmdResult, IapCancelRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		RsDebug.Log(eRsDebug.Billing, "RsBillingMgr_Kakao.Res_CancelPurchase {0}", cmdResult);
		SetPurchaseResult(PurhcaseResultType.Cancel);
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_PurchaseBilling", false);
		RsPlatformMgr.Get.IsPauseToReConnectCheck = true;
		return eCommonResponse.PassThrough;
	}
	
	public eCommonResponse Res_ConfirmPurchase(Ref_CmdResult cmdResult, IapConfirmRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		RsDebug.Log(eRsDebug.Billing, "RsBillingMgr_Kakao.Res_ConfirmPurchase {0}", cmdResult);
		if(cmdResult == Ref_CmdResult.SUCCESS)
		{
			RsGlobalUserMgr.Get.MyData.UpdateByBilling_Valrinor(res);
			SetPurchaseResult(PurhcaseResultType.Success);
		}
		else
		{
			SetPurchaseResult(PurhcaseResultType.Fail);
		}
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_PurchaseBilling", false);
		RsPlatformMgr.Get.IsPauseToReConnectCheck = true;
		return eCommonResponse.PassThrough;
	}

	private void OnInitSuccess() 
	{
		m_InitProcessState = eInitProcessState.Init_Success;
	}

	private void OnInitFail() 
	{
		m_InitProcessState = eInitProcessState.Init_Fail;
	}
	
	/// <summary>
	/// Looks up goods by m_productid; if they are not found it logs and returns, sending no request
	/// and setting no result.
	/// </summary>
	private void OnPaymentSuccess(string orderToken) 
	{		
		RsDebug.Log(eRsDebug.Billing, "RsBillingMgr_Kakao.OnPaymentSuccess: {0}", orderToken);

		DBC_CashGoodsInfo cashGoods = null;
		if(!m_dicDBC.TryGetValue(m_productid, out cashGoods))
		{
			RsDebug.Log(eRsDebug.Billing, "RsBillingMgr_Kakao.PurchaseConfirm_Valrinor DBC_CashGoodsInfo can't find '{0}'", m_productid);
			return;
		}

		IapConfirmReq req = new IapConfirmReq();
		req.cashId = cashGoods.CashId;
		req.deviceIp = Network.player.ipAddress;
		req.developerPayload = m_payload;
		// The Kakao order token goes to the server in place of the store receipt fields used on
		// Google.
		req.orderToken = orderToken;		
		
		RsNetwork.Get.RequestValrinor<IapConfirmRes>(req, Res_ConfirmPurchase);		
	}
	
	/// <summary>
	/// Cancels on the server with the current payload and an empty reason; the reply sets the
	/// Cancel result.
	/// </summary>
	private void OnPaymentFail() 
	{
		RsDebug.Log(eRsDebug.Billing, "RsBillingMgr_Kakao.OnPaymentFail: ");

		IapCancelReq req = new IapCancelReq();		
		req.developerPayload = m_payload;
		req.reasonMsg = string.Empty;
		
		RsNetwork.Get.RequestValrinor<IapCancelRes>(req, Res_CancelPurchase);	
	}
}
