/*
 * Loads iOS store product data through IOSNativeMarketBridge. The init coroutine sends the
 * comma-joined SKUs from m_dicDBC and then polls m_InitProcessState. The string callbacks set that
 * state: one on store failure, one after parsing product data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameData;

public class RsBillingMgr_IOSNP : RsBillingMgr
{
	enum eInitProcessState
	{
		None = 0,
		Init_Start = 1,
		Init_Success = 2,
		Init_Fail = 3,
		FinishAll = 4,
		Error = 5,
	}
	eInitProcessState m_InitProcessState;
	private Dictionary<string, IOSProductTemplate> m_dicProduct = new Dictionary<string, IOSProductTemplate>();
	/// <summary>
	/// 결재시스템 초기화 구분
	/// </summary>
	public override IEnumerator _InitBillingProcess()
	{
		InitDbcData();

		// Other platforms end with the Error state.
		if(Application.platform != RuntimePlatform.IPhonePlayer)
		{
			SetProcessState(eInitProcessState.Error);
			yield break;
		}

		gameObject.name = "IOSInAppPurchaseManager";

		string ids = string.Empty;

		foreach(KeyValuePair<string, DBC_CashGoodsInfo> pair in m_dicDBC)
		{
			if(!string.IsNullOrEmpty(ids))
				ids += ",";
			ids += pair.Key;
		}
		m_dicProduct.Clear();

		SetProcessState(eInitProcessState.Init_Start);
		IOSNativeMarketBridge.loadStore(ids);

		// Yields each pass until a callback sets Init_Success or Init_Fail.
		while(true)
		{
			if(m_InitProcessState == eInitProcessState.Init_Fail)
				break;
			if(m_InitProcessState == eInitProcessState.Init_Success)
				break;
			yield return true;
		}
		
		yield return true;
	}

	void SetProcessState(eInitProcessState state)
	{
		eInitProcessState prev = m_InitProcessState;
		m_InitProcessState = state;
		RsDebug.Log(eRsDebug.Billing, "prev:{0} -> {1}", prev, state);
	}
	void OnStoreKitInitFailed(string data)
	{
		RsDebug.Log(eRsDebug.Billing, "OnStoreKitInitFailed");
		SetProcessState(eInitProcessState.Init_Fail);
	}

	/// <summary>
	/// Empty data sets Init_Fail; otherwise records of seven '|'-separated fields fill m_dicProduct
	/// keyed by SKU.
	/// </summary>
	void onStoreDataReceived(string data)
	{
		if(string.IsNullOrEmpty(data))
		{
			RsDebug.Log(eRsDebug.Billing, "onStoreDataReceived no product");
			SetProcessState(eInitProcessState.Init_Fail);
			return;
		}
		else
		{
			string[] values = data.Split('|');

			for(int i=0; i<values.Length; i+=7)
			{
				// With fewer than seven fields in total, parsing stops after logging, and the
				// method still reaches Init_Success below.
				if(values.Length < 7)
				{
					RsDebug.Log(eRsDebug.Billing, "onStoreDataReceived data error");
					break;
				}
				string SKU = values[i];

				IOSProductTemplate product = null;
				if(!m_dicProduct.TryGetValue(SKU, out product))
				{
					product = new IOSProductTemplate();
					m_dicProduct.Add(SKU, product);
				}
				product.DisplayName = values[i + 1];
				product.Description = values[i + 2];
				product.LocalizedPrice = values[i + 3];
				// Convert.ToSingle throws FormatException on a non-numeric price field.
				product.Price = Convert.ToSingle(values[i + 4]);
				product.CurrencyCode = values[i + 5];
				product.CurrencySymbol = values[i + 6];
				product.IsAvaliable = true;
			}

		}
		SetProcessState(eInitProcessState.Init_Success);
	}

}
