/*
 * Wraps in-app purchasing behind one persistent singleton: the first access to Get creates a
 * hidden object with an RsBillingMgr_Beta component. The init coroutine fills two lookup tables
 * from the cash-goods data for the Google Play market. A purchase keeps the item id, product id
 * and callback in fields until the one shared SetPurchaseResult reports the outcome, fires the
 * callback once and clears them. Subclasses override the virtual product, price, currency and
 * purchase hooks; the base PurchaseProduct succeeds at once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using ZenteDex.GameData;

public class RsBillingMgr : MonoBehaviour
{
    /// <summary>
    /// Set while the instance is being created, and left set after OnApplicationQuit, so Get cannot
    /// make a new manager during shutdown; only OnDestroy clears it.
    /// </summary>
    private static bool m_Instancing = false;
    /// <summary>
    /// Stays Max until InitDbcData picks the market whose rows are loaded.
    /// </summary>
    private ZenteDex.GameData.Type_MarketType m_MarketType = ZenteDex.GameData.Type_MarketType.Max;

    protected bool m_isPromotion = false;
    protected int m_PromotionID = 0;

    protected DBC_CashGoodsInfo m_selCashGoods = null;
    protected int m_itemid = 0;

    /// <summary>
    /// Keyed by store product id; the two maps let callers go from item id to product id to
    /// cash-goods row.
    /// </summary>
    protected Dictionary<string, DBC_CashGoodsInfo> m_dicDBC = new Dictionary<string, DBC_CashGoodsInfo>();
    protected Dictionary<int, string> m_dicProductID = new Dictionary<int, string>();
    protected string m_productid = string.Empty;
    protected string m_payload = string.Empty;

    protected bool m_isInit = false;

    private static RsBillingMgr m_Instance = null;

    private event System.Action<PurhcaseResultType> m_OnPurchaseFinish = null;

    //--------------------------------------------------------
    // 프로퍼티
    //--------------------------------------------------------
    public static bool IsInstancing
    {
        get
        {
            return m_Instance != null ? true : false;
        }
    }

    public static RsBillingMgr Get
    {
        get
        {
            if ((m_Instance == null) && Application.isPlaying && !m_Instancing)
            {
                m_Instancing = true;

                var _Object = new GameObject();

                _Object.name = "RsBillingMgr";
                
                m_Instance = _Object.AddComponent<RsBillingMgr_Beta>();
                DontDestroyOnLoad(_Object);
            }
            return m_Instance;
        }
    }

    public void OnApplicationQuit()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
        }
    }

    /// <summary>
    /// This function is called when the object is destroyed.
    /// </summary>
    public virtual void OnDestroy()
    {
        if (m_Instance == this)
        {
            m_Instance = null;
            m_Instancing = false;
        }
    }
    //--------------------------------------------------------
    // 초기화
    //--------------------------------------------------------
    protected void InitDbcData()
    {
        // Only GOOGLEPLAY rows are kept; if two rows share a product or item id, the later one
        // wins.
        m_MarketType = Type_MarketType.GOOGLEPLAY;
        m_dicDBC.Clear();

        var _list = DBC_CashGoodsInfo.GetAll();
        if (_list != null)
        {
            foreach (var data in _list)
            {
                if (data.MarketType != m_MarketType)
                    continue;

                m_dicDBC[data.ProductId] = data;
                m_dicProductID[data.ItemId] = data.ProductId;
            }
        }
    }

    //--------------------------------------------------------
    // 제품 정보
    //--------------------------------------------------------

    // 인앱 상품 스토어에 등록된 고유한 ID를 가져온다.
    public string GetProductID(int itemid)
    {
        // Never returns null: unknown item ids give an empty string, which the dictionary lookups
        // below accept and simply fail to find.
        string productid = string.Empty;
        if (m_dicProductID.TryGetValue(itemid, out productid))
        {
            return productid;
        }
        return string.Empty;
    }

    // 인앱 상품의 가격을 가져온다.
    public double GetProductPrice(int itemid)
    {
        return GetProductPrice(GetProductID(itemid));
    }
    public virtual double GetProductPrice(string id)
    {
        DBC_CashGoodsInfo data = null;
        // A price of 0 means either the product id or its item row is missing.
        if (!m_dicDBC.TryGetValue(id, out data))
            return 0;

        DBC_ItemData item = DBC_ItemData.GetData(data.ItemId, true);
        return item != null ? item.BuyPriceValue : 0;
    }

    //--------------------------------------------------------
    // 인앱 결제
    //--------------------------------------------------------
    public string GetCurrencyCode(int itemid)
    {
        return GetCurrencyCode(GetProductID(itemid));
    }

    public virtual string GetCurrencyCode(string id)
    {
        // The base version ignores the id and always answers KRW.
        return "KRW";
    }

    /// <summary>
    /// Run as a coroutine; the tables are filled before its first yield, so purchases are only
    /// valid after it has started.
    /// </summary>
    public virtual System.Collections.IEnumerator _InitBillingProcess()
    {
        InitDbcData();
        yield return true;
    }

    public void SetPromotion(bool bUse, int promotionid = 0)
    {
        m_isPromotion = bUse;
        m_PromotionID = promotionid;
    }

    public void PurchaseProduct(int itemid)
    {
        PurchaseProduct(itemid, null);
    }

    /// <summary>
    /// 결제 처리
    /// </summary>
    /// <param name="itemid"></param>
    public void PurchaseProduct(int itemid, System.Action<PurhcaseResultType> onPurchaseFinish)
    {
        // One purchase at a time: a new call replaces any pending callback, which is then never
        // called.
        m_OnPurchaseFinish = onPurchaseFinish;
        m_itemid = itemid;
        m_productid = GetProductID(itemid);
        m_payload = string.Empty;

        m_selCashGoods = null;
        if (m_dicDBC.TryGetValue(m_productid, out m_selCashGoods))
        {
            PurchaseProduct();
        }
        else
        {
            RsDebug.Log(eRsDebug.Billing, "PurchaseProduct dbc data can't find... 'itemid ={0}, product={1}'", m_itemid, m_productid);
            SetPurchaseResult(PurhcaseResultType.Fail_DataNotFound);
        }
    }

    protected virtual void PurchaseProduct()
    {
        // Immediate success with no store involved; store-specific subclasses replace this step.
        SetPurchaseResult(PurhcaseResultType.Success);
    }

    public static double ConvertPriceToDouble(string price, string currencyCode)
    {
        Regex reg = new Regex(@"([\d,.]+)");
        var match = reg.Match(price);
        if (match.Success)
        {
            return System.Convert.ToDouble(match.Groups[1].Value);
        }
        return 0;
    }

    //--------------------------------------------------------
    // 결과 처리.
    //--------------------------------------------------------

    protected void SetPurchaseResult(PurhcaseResultType res)
    {
        RsDebug.Log(eRsDebug.Billing, "SetPurchaseResult {0} {1}", res, m_productid);

        // Message boxes appear only after m_isInit is true; the callback below still fires either
        // way.
        if (m_isInit)
        {
            if (res == PurhcaseResultType.Success)
            {
                string name = string.Empty;
                DBC_ItemData data = DBC_ItemData.GetData(m_itemid, true);
                if (data != null)
                {
                    name = data.Name;
                }
                // Missing item data leaves the name empty in the success message.
                RsString.MsgBox(Ref_MessageBox.Shop_Money_Buy_Success, null, name);
            }
            else if (res != PurhcaseResultType.Cancel)
            {
                // A cancel shows nothing; every other failure offers the support view through
                // OnPurchaseFail.
                RsString.MsgBox(Ref_MessageBox.Shop_Cash_Buy_Failed, OnPurchaseFail);
            }
        }

        if (m_OnPurchaseFinish != null)
        {
            // The callback runs before the purchase fields are cleared, so it can still read them,
            // and is nulled so it fires only once.
            m_OnPurchaseFinish(res);
            m_OnPurchaseFinish = null;
        }

        m_selCashGoods = null;
        m_productid = string.Empty;
        m_payload = string.Empty;
        m_itemid = 0;
    }

    void OnPurchaseFail(RsUIMessageBox msgbox, Type_MessageBoxResult msgres)
    {
        if (msgres == Type_MessageBoxResult.Confirm_Or_Yes)
        {
            RsPlatformMgr.Get.ShowCSView();
        }
    }
}
