/*
 * Drives Android in-app billing through the native AN_BillingProxy, with a game server confirming
 * each purchase. _InitBillingProcess builds the SKU list from m_dicDBC, connects, and polls
 * m_InitProcessState, which the string callbacks below advance. On success it confirms any pending
 * purchases that OnPurchasesRecive stored. A purchase runs PurchaseProduct, then the server
 * prepare reply, then AN_BillingProxy.Purchase, then OnPurchaseFinishedCallback, then a confirm or
 * cancel request whose reply sets the purchase result. The wait window and the reconnect-check
 * flag are switched on before each server round trip and restored in every reply handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;
using sample_visual_c_sharp_aes256_alrino_net;

public class RsBillingMgr_AndroidNP : RsBillingMgr
{
	/// <summary>
	/// The init coroutine stops waiting once the state reaches Init_Fail, ProductDetail_Fail or
	/// ProductDetail_Success.
	/// </summary>
	enum eInitProcessState
	{
		None = 0,
		Init_Start = 1,
		Init_Success = 2,
		Init_Fail = 3,
		ProductDetail_Success = 4,
		ProductDetail_Fail = 5,
		FinishAll = 6,
		Error = 7,
	}
	eInitProcessState m_InitProcessState;
	/// <summary>
	/// Store product details keyed by SKU, filled by OnProducttDetailsRecive and read for prices
	/// and for the prepare request.
	/// </summary>
	private Dictionary<string, GoogleProductTemplate> m_dicProduct = new Dictionary<string, GoogleProductTemplate>();
	/// <summary>
	/// Purchases the store reported during init, keyed by SKU, confirmed and then cleared once
	/// product details succeed.
	/// </summary>
	private Dictionary<string, GooglePurchaseTemplate> m_dicPurchase = new Dictionary<string, GooglePurchaseTemplate>();
	/// <summary>
	/// Uses the store's localized price string when the SKU has loaded details, otherwise the base
	/// class value.
	/// </summary>
	public override double GetProductPrice(string id)
	{
		GoogleProductTemplate product = null;
		if(m_dicProduct.TryGetValue(id, out product))
		{
			return RsBillingMgr.ConvertPriceToDouble(product.LocalizedPrice, product.PriceCurrencyCode);
		}
		return base.GetProductPrice(id);
	}
	/// <summary>
	/// Store currency when details for the SKU exist, otherwise the base class answer.
	/// </summary>
	public override string GetCurrencyCode(string id)
	{
		GoogleProductTemplate product = null;
		if(m_dicProduct.TryGetValue(id, out product))
		{
			return product.PriceCurrencyCode;
		}
		return base.GetCurrencyCode(id);
	}
	/// <summary>
	/// 결재시스템 초기화 구분
	/// </summary>
	public override IEnumerator _InitBillingProcess()
	{
		// Reset so that GetValrinor_IAPConfirmReq looks up goods by SKU while pending purchases
		// are being confirmed.
		m_isInit = false;
		InitDbcData();

		// On other platforms the state becomes Error and m_isInit stays false.
		if(Application.platform != RuntimePlatform.Android)
		{
			SetProcessState(eInitProcessState.Error);
			yield break;
		}

		gameObject.name = "AndroidInAppPurchaseManager";

		string aeskey = "YOUR_AES_KEY";

		string encrypt = "YOUR_ENCRYPTED_PUBLIC_KEY";

		// The decrypted key is passed to Connect along with the SKU list.
		string publickey = AES256Cipher.AES_decrypt(encrypt, aeskey);

		// Joins the m_dicDBC keys with commas, e.g. keys "a" and "b" give "a,b".
		string ids = string.Empty;

		foreach(KeyValuePair<string, DBC_CashGoodsInfo> pair in m_dicDBC)
		{
			if(!string.IsNullOrEmpty(ids))
				ids += ",";
			ids += pair.Key;
		}
		// Cleared so that entries from an earlier run cannot be confirmed twice.
		m_dicProduct.Clear();
		m_dicPurchase.Clear();

		SetProcessState(eInitProcessState.Init_Start);
		AN_BillingProxy.Connect(ids, publickey);

		// Yields once per pass until one of the three end states arrives from a callback.
		while(true)
		{
			if(m_InitProcessState == eInitProcessState.Init_Fail)
				break;
			if(m_InitProcessState == eInitProcessState.ProductDetail_Fail)
				break;
			if(m_InitProcessState == eInitProcessState.ProductDetail_Success)
				break;
			yield return true;
		}
		
		// Only the full-success path confirms pending purchases and sets m_isInit; the fail states
		// end the coroutine with m_isInit false.
		if(m_InitProcessState == eInitProcessState.ProductDetail_Success)
		{
			foreach(KeyValuePair<string, GooglePurchaseTemplate> pair in m_dicPurchase)
			{
				RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_PurchaseBilling", true);
				RsPlatformMgr.Get.IsPauseToReConnectCheck = false;
				// A null request, when the SKU has no goods entry, skips that purchase without a
				// server call.
				IapConfirmReq reqConfirm = GetValrinor_IAPConfirmReq(pair.Value);
				if(reqConfirm != null)
				{
					yield return RsNetwork.Get.RequestValrinor<IapConfirmRes>(reqConfirm, Res_ConfirmPurchase);
				}
			}
			m_dicPurchase.Clear();

			SetProcessState(eInitProcessState.FinishAll);
			// m_isInit stays false on any failure path, and GetValrinor_IAPConfirmReq uses that flag
			// to decide whether to look up the goods by SKU.
			m_isInit = true;
		}
		yield return true;
	}

	/// <summary>
	/// Outside Android the result is Fail at once; on Android only the Valrinor network kind sends
	/// a prepare request.
	/// </summary>
	protected override void PurchaseProduct()
	{
		base.PurchaseProduct();

		if(Application.platform != RuntimePlatform.Android)
		{
			SetPurchaseResult(PurhcaseResultType.Fail);
			return;
		}

		RsDebug.Log(eRsDebug.Billing, "PurchaseProduct {0}", m_productid);
		if(RsNetwork.Get.Kind == eRsNetworkKind.Valrinor)
		{
			GoogleProductTemplate product = null;
			// A SKU without loaded store details cannot be priced, so the purchase ends as
			// Fail_DataNotFound.
			if(!m_dicProduct.TryGetValue(m_productid, out product))
			{
				RsDebug.Log(eRsDebug.Billing, "PurchaseProduct product data can't find '{0}'", m_productid);
				SetPurchaseResult(PurhcaseResultType.Fail_DataNotFound);
				return;
			}
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_PurchaseBilling", true);
			RsPlatformMgr.Get.IsPauseToReConnectCheck = false;
			IapPrepareReq req = new IapPrepareReq();
			req.currency = product.PriceCurrencyCode;
			req.price = ConvertPriceToDouble(product.LocalizedPrice, product.PriceCurrencyCode);
			req.deviceIp = Network.player.ipAddress;
			// Promotion purchases send m_PromotionID with shopType 0; regular ones send the
			// selected goods' CashId with shopType 2.
			if(m_isPromotion)
			{				
				req.cashId = m_PromotionID;
				req.shopType = 0;
			}
			else
			{
				req.cashId = m_selCashGoods.CashId;
				req.shopType = 2;
			}

			// Cleared here and filled from the server's prepare reply before the native purchase
			// starts.
			m_payload = string.Empty;
			RsNetwork.Get.RequestValrinor<IapPrepareRes>(req, Res_PreparePurchase);
		}
	}


	/// <summary>
	/// Result codes read from the first '|'-separated field of native callback strings.
	/// </summary>
	enum NPBillingResultType
	{
		OK = 0,
		USER_CANCELED = 1,
		BILLING_UNAVAILABLE = 3,
		ITEM_UNAVAILABLE = 4,
		DEVELOPER_ERROR = 5,
		ERROR = 6,
		ITEM_ALREADY_OWNED = 7,
		ITEM_NOT_OWNED = 8,
		ERROR_BASE = -1000,
		REMOTE_EXCEPTION = -1001,
		BAD_RESPONSE = -1002,
		VERIFICATION_FAILED = -1003,
		SEND_INTENT_FAILED = -1004,
		_USER_CANCELLED = -1005,
		UNKNOWN_PURCHASE_RESPONSE = -1006,
		MISSING_TOKEN = -1007,
		UNKNOWN_ERROR = -1008,
		SUBSCRIPTIONS_NOT_AVAILABLE = -1009,
		INVALID_CONSUMPTION = -1010,

		UnKnown = -1009,
	};
	/// <summary>
	/// Parses "code|message" strings; when data is null or empty, m_resType keeps its initial
	/// non-OK value and the message stays empty.
	/// </summary>
	class NPBillingResult
	{
		public NPBillingResultType m_resType;
		public string m_message;
		public NPBillingResult(string data)
		{
			m_resType = NPBillingResultType.SUBSCRIPTIONS_NOT_AVAILABLE;
			m_message = string.Empty;
			if(!string.IsNullOrEmpty(data))
			{
				string[] temp = data.Split('|');
				if(temp != null)
				{
					if(0 < temp.Length)
					{
						// Convert.ToInt32 throws FormatException if the first field is not
						// numeric.
						m_resType = (NPBillingResultType)Convert.ToInt32(temp[0]);
					}
					if(1 < temp.Length)
					{
						m_message = temp[1];
					}
				}
			}

		}
		public string toString()
		{
			return string.Format("{0} {1}", m_resType, m_message);
		}
	}

	/// <summary>
	/// Fields are '|'-separated: index 0 is the result code, and on OK, indices 2 to 10 hold the
	/// purchase, so at least 11 fields are required.
	/// </summary>
	public void OnPurchaseFinishedCallback(string data)
	{
		string[] values = data.Split('|');

		NPBillingResultType resType = (NPBillingResultType)Convert.ToInt32(values[0]);
		RsDebug.Log(eRsDebug.Billing, "OnPurchaseFinishedCallback {0}", resType);
		if(resType == NPBillingResultType.OK)
		{
			GooglePurchaseTemplate purchase = new GooglePurchaseTemplate();

			purchase.SKU = values[2];
			purchase.packageName = values[3];
			purchase.developerPayload = values[4];
			purchase.orderId = values[5];
			purchase.SetState(values[6]);
			purchase.token = values[7];
			purchase.signature = values[8];
			purchase.time = Convert.ToInt64(values[9]);
			purchase.originalJson = values[10];

			// A null request, meaning the SKU is not in m_dicDBC before init, turns into a cancel
			// with a fixed reason.
			IapConfirmReq reqConfirm = GetValrinor_IAPConfirmReq(purchase);
			if(reqConfirm != null)
			{
				RsNetwork.Get.RequestValrinor<IapConfirmRes>(reqConfirm, Res_ConfirmPurchase);
			}
			else
			{
				IapCancelReq reqCancel = new IapCancelReq();
				reqCancel.developerPayload = m_payload;
				reqCancel.reasonMsg = "dbc data not found";
				RsNetwork.Get.RequestValrinor<IapCancelRes>(reqCancel, Res_CancelPurchase);
			}
		}
		else
		{
			// Any non-OK code cancels on the server, sending the code's enum name as the reason.
			IapCancelReq reqCancel = new IapCancelReq();
			reqCancel.developerPayload = m_payload;
			reqCancel.reasonMsg = resType.ToString();
			RsNetwork.Get.RequestValrinor<IapCancelRes>(reqCancel, Res_CancelPurchase);
		}

	}

	/// <summary>
	/// Consume completion is only logged; the result string is not read.
	/// </summary>
	public void OnConsumeFinishedCallBack(string data)
	{
		RsDebug.Log(eRsDebug.Billing, "OnConsumeFinishedCallBack");
	}

	/// <summary>
	/// Setup OK moves to Init_Success and asks for product details; any other code sets Init_Fail,
	/// which ends the init loop.
	/// </summary>
	public void OnBillingSetupFinishedCallback(string data)
	{
		NPBillingResult rs = new NPBillingResult(data);
		RsDebug.Log(eRsDebug.Billing, "OnBillingSetupFinishedCallback {0}", rs.toString());
		if(rs.m_resType == NPBillingResultType.OK)
		{
			SetProcessState(eInitProcessState.Init_Success);
			m_dicProduct.Clear();
			m_dicPurchase.Clear();
			AN_BillingProxy.RetrieveProducDetails();
		}
		else
		{
			SetProcessState(eInitProcessState.Init_Fail);
		}
	}

	/// <summary>
	/// This state change is what releases the init coroutine's wait loop.
	/// </summary>
	public void OnQueryInventoryFinishedCallBack(string data)
	{
		NPBillingResult rs = new NPBillingResult(data);
		
		RsDebug.Log(eRsDebug.Billing, "OnQueryInventoryFinishedCallBack {0}", rs.toString());
		if(rs.m_resType == NPBillingResultType.OK)
		{
			SetProcessState(eInitProcessState.ProductDetail_Success);
		}
		else
		{
			SetProcessState(eInitProcessState.ProductDetail_Fail);
		}
	}

	/// <summary>
	/// Nine fields per purchase, e.g. 18 fields give two purchases; the count must be a multiple of
	/// nine. A repeated SKU overwrites the existing entry.
	/// </summary>
	public void OnPurchasesRecive(string data)
	{
		if(!string.IsNullOrEmpty(data))
		{
			string[] values = data.Split('|');

			for(int i=0; i<values.Length; i+=9)
			{
				string SKU = values[i];

				GooglePurchaseTemplate purchase = null;
				if(!m_dicPurchase.TryGetValue(SKU, out purchase))
				{
					purchase = new GooglePurchaseTemplate();
					m_dicPurchase.Add(SKU, purchase);
				}
				purchase.SKU = values[i + 0];
				purchase.packageName = values[i + 1];
				purchase.developerPayload = values[i + 2];
				purchase.orderId = values[i + 3];
				purchase.SetState(values[i + 4]);
				purchase.token = values[i + 5];
				purchase.signature = values[i + 6];
				purchase.time = Convert.ToInt64(values[i + 7]);
				purchase.originalJson = values[i + 8];
				RsDebug.Log(eRsDebug.Billing, "OnPurchasesRecive. purchases {0}", purchase.SKU);
			}

		}

	}

	/// <summary>
	/// Seven fields per product: SKU, localized price, title, description, price micros, currency,
	/// JSON. The count must be a multiple of seven.
	/// </summary>
	public void OnProducttDetailsRecive(string data)
	{
		RsDebug.Log(eRsDebug.Billing, "OnProducttDetailsRecive");
		if(!string.IsNullOrEmpty(data))
		{
			string[] values = data.Split('|');

			for(int i=0; i<values.Length; i+=7)
			{
				string SKU = values[i];

				GoogleProductTemplate product = null;
				if(!m_dicProduct.TryGetValue(SKU, out product))
				{
					product = new GoogleProductTemplate();
					m_dicProduct.Add(SKU, product);
				}

				product.SKU = SKU;
				product.LocalizedPrice = values[i + 1];
				product.Title = values[i + 2];
				product.Description = values[i + 3];
				product.PriceAmountMicros = Convert.ToInt64(values[i + 4]);
				product.PriceCurrencyCode = values[i + 5];
				product.OriginalJson = values[i + 6];
				RsDebug.Log(eRsDebug.Billing, "product {0} {1}", product.SKU, product.Title);
			}

		}
	}

	/// <summary>
	/// Success stores the server payload and starts the native purchase with it; failure closes the
	/// wait window and reports Fail.
	/// </summary>
	public eCommonResponse Res_PreparePurchase(Ref_CmdResult cmdResult, IapPrepareRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		RsDebug.Log(eRsDebug.Billing, "Res_PreparePurchase {0}", cmdResult);
		if(cmdResult == Ref_CmdResult.SUCCESS)
		{
			RsDebug.Log(eRsDebug.Billing, "payload = {0}", res.developerPayload);
			m_payload = res.developerPayload;
			AN_BillingProxy.Purchase(m_productid, m_payload);
		}
		else
		{
			RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_PurchaseBilling", false);
			RsPlatformMgr.Get.IsPauseToReConnectCheck = true;
			SetPurchaseResult(PurhcaseResultType.Fail);
		}
		return eCommonResponse.PassThrough;
	}

	/// <summary>
	/// Reports Cancel whatever the server answered.
	/// </summary>
	public eCommonResponse Res_CancelPurchase(Ref_CmdResult cmdResult, IapCancelRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		RsDebug.Log(eRsDebug.Billing, "RsBillingMgr_Android.Res_CancelPurchase {0}", cmdResult);
		SetPurchaseResult(PurhcaseResultType.Cancel);
		RsUIGlobalCommon.Get.SetActivePacketWaitWindow("_PurchaseBilling", false);
		RsPlatformMgr.Get.IsPauseToReConnectCheck = true;
		return eCommonResponse.PassThrough;
	}

	public eCommonResponse Res_ConfirmPurchase(Ref_CmdResult cmdResult, IapConfirmRes res, EventArgs args, Res_ValrinorSubInfo subInfo)
	{
		RsDebug.Log(eRsDebug.Billing, "Res_ConfirmPurchase {0}", cmdResult);
		// Consume is called before the server result is checked, for both success and failure.
		AN_BillingProxy.Consume(m_productid);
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

	/// <summary>
	/// IAP 구입확인 통신 내용
	/// </summary>
	/// <returns>The valrinor_ IAP confirm req.</returns>
	/// <param name="purchase">Purchase.</param>
	private IapConfirmReq GetValrinor_IAPConfirmReq(GooglePurchaseTemplate purchase)
	{
		if(purchase == null)
			return null;

		if(!m_isInit)
		{
			m_selCashGoods = null;
			if(!m_dicDBC.TryGetValue(purchase.SKU, out m_selCashGoods))
			{
				RsDebug.Log(eRsDebug.Billing, "GetValrinor_IAPConfirmReq can't find '{0}'", purchase.SKU);
				return null;
			}

			m_itemid = m_selCashGoods.ItemId;
		}
		// Overwritten so the later Consume call and any cancel use this purchase's SKU and
		// payload.
		m_productid = purchase.SKU;
		m_payload = purchase.developerPayload;

		IapConfirmReq reqConfirm = new IapConfirmReq();
		reqConfirm.deviceIp = Network.player.ipAddress;
		reqConfirm.storeTxId = purchase.orderId;
		reqConfirm.storeTxTime = purchase.time;
		reqConfirm.developerPayload = purchase.developerPayload;
		reqConfirm.purchaseData = purchase.originalJson;
		reqConfirm.dataSignature = purchase.signature;
		if(m_isPromotion)
		{			
			reqConfirm.cashId = m_PromotionID;
			reqConfirm.shopType = 0;
		}
		else
		{
			reqConfirm.cashId = m_selCashGoods.CashId;
			reqConfirm.shopType = 2;
		}
		return reqConfirm;
	}

	/// <summary>
	/// Every transition is logged with its previous state.
	/// </summary>
	void SetProcessState(eInitProcessState state)
	{
		eInitProcessState prev = m_InitProcessState;
		m_InitProcessState = state;
		RsDebug.Log(eRsDebug.Billing, "prev:{0} -> {1}", prev, state);
	}

}
