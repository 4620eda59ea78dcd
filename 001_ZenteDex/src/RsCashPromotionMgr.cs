/*
 * Queues cash-shop promotion popups and shows them one at a time through a single promotion
 * window. The queue is filled either from server responses, where each ID becomes a promotion
 * entry, or from a cached GmPopUpInducingPurchase list. That list is filtered at login (viewPoint
 * 1) and at level-up (viewPoint 2) by time window, random rate and user level. The first-buy
 * promotion keeps its own flag and expiry, and ShowFirstBuyPromotion replaces the queue with it.
 * SetByValrinor must run before SetLogin_Valrinor or SetLvUp_Valrinor for them to see any entries.
 */
using ZenteDex.Network;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RsCashPromotionMgr : MonoBehaviour
{
    #region Singleton
    /// <summary>
    /// Creates a persistent GameObject hosting this component on first access. Both statics are
    /// reset only in OnDestroy, so the next access after that builds a fresh instance.
    /// </summary>
    public static RsCashPromotionMgr Get
    {
        get
        {
            if (null == m_instance && false == m_Instancing)
            {
                GameObject obj = new GameObject("RsCashPromotionMgr");
                DontDestroyOnLoad(obj);
                m_instance = obj.AddComponent<RsCashPromotionMgr>();
                m_Instancing = true;
            }

            return m_instance;
        }
    }

    static bool m_Instancing = false;
    public static bool IsInstancing { get { return m_Instancing; } }

    static RsCashPromotionMgr m_instance = null;
    #endregion

    #region Unity
    private void Awake()
    {
        // If the window is not registered at this point, the visibility flag is never updated and
        // _ShowCashPromotion exits at once.
        m_CashPromotionWindow = RsUIGlobalWindowMgr.Get.GetWindow<RsUIWindowCashPromotion>(eRsWindowType.Popup_Event_sale);
        if (null != m_CashPromotionWindow)
        {
            EventDelegate.Add(m_CashPromotionWindow.eventShowBefore, OnShow_CashPromotionWindow);
            EventDelegate.Add(m_CashPromotionWindow.eventHideAfter, OnHide_CashPromotionWindow);
        }
    }

    private void OnDestroy()
    {
        if (null != m_CashPromotionWindow)
        {
            EventDelegate.Remove(m_CashPromotionWindow.eventShowBefore, OnShow_CashPromotionWindow);
            EventDelegate.Remove(m_CashPromotionWindow.eventHideAfter, OnHide_CashPromotionWindow);
            m_CashPromotionWindow = null;
        }

        // Only the active instance clears the statics, so destroying a second copy does not reset
        // the singleton.
        if (m_instance == this)
        {
            m_instance = null;
            m_Instancing = false;
        }
    }

    private void OnShow_CashPromotionWindow()
    {
        m_isShowCashPromotionWindow = true;
    }

    private void OnHide_CashPromotionWindow()
    {
        m_isShowCashPromotionWindow = false;
    }
    #endregion

    #region Ready For BuyCash 
    private bool m_hasFirstBuyPromotion; // 첫구매 프로모션 가능여부
    /// <summary>
    /// Expiry is checked lazily on each read. Once the expiry has passed, the flag stays false
    /// until a setter raises it again.
    /// </summary>
    public bool hasFirstBuyPromotion
    {
        get
        {
            if (false == m_hasFirstBuyPromotion) return false;

            if (m_FirstBuyPromotionExpireDate <= RsTimeSystem.UtcNow)
            {
                m_hasFirstBuyPromotion = false;
                return false;
            }

            return true;
        }
    }

    DateTime m_FirstBuyPromotionExpireDate = DateTime.UtcNow;
    public DateTime FirstBuyExpireDate
    {
        get { return m_FirstBuyPromotionExpireDate; }
    }


    bool m_isShowCashPromotionWindow = false;
    RsCashPromotionData m_FirstBuyPromotion = null;
    List<GmPopUpInducingPurchase> m_ValrinorDataList = new List<GmPopUpInducingPurchase>();
    List<RsCashPromotionData> m_CashPromotionList = new List<RsCashPromotionData>();

    /// <summary>
    /// 서버에서 이벤트 리스트 받기
    /// </summary>
    public void SetLogin_Client(RES_CASHPROMOTION_LOGIN res)
    {
        m_hasFirstBuyPromotion = res.m_HasFirstBuyPromotion;
        // The expiry is the current synced time plus the remaining seconds, so 3600 means one hour
        // from now.
        m_FirstBuyPromotionExpireDate = RsTimeSystem.UtcNow.AddSeconds(res.m_FirstBuyPromotionRemainSec);

        if (true == m_hasFirstBuyPromotion)
        {
            m_FirstBuyPromotion = new RsCashPromotionData(res.m_FirstBuyPromotionID);
        }

        // Entries are appended to whatever is already queued; the list is not cleared first.
        foreach (var id in res.m_ShowPromotionList)
        {
            m_CashPromotionList.Add(new RsCashPromotionData(id));
        }
    }

    public void SetLvUp_Client(RES_CASHPROMOTION_LVUP res)
    {
        foreach (var id in res.m_ShowPromotionList)
        {
            m_CashPromotionList.Add(new RsCashPromotionData(id));
        }
    }

    public void SetByValrinor(List<GmPopUpInducingPurchase> list)
    {
        // The given list is kept by reference; null clears the current list instead.
        if (null != list)
            m_ValrinorDataList = list;
        else
            m_ValrinorDataList.Clear();
    }

    public void SetLogin_Valrinor()
    {
        //  첫구매
        m_hasFirstBuyPromotion = false;
        m_FirstBuyPromotion = null;

        // 일반프로모션
        foreach (var data in m_ValrinorDataList)
        {
            if (1 != data.viewPoint) continue;
            if (false == data.isShow) continue;

            bool isShowPromotion = false;

            // With criteriaRate 30, values 0–29 pass, about a 30% chance. A rate of 100 or more
            // always passes, and 0 or less never does.
            int randomValue = UnityEngine.Random.Range(0, 100); // 0~99

            if (randomValue < data.criteriaRate)
            {
                isShowPromotion = true;
            }

            DateTime startTime = RsUtil.UnixTimeStampToDateTime(data.startTime);
            DateTime endTime = RsUtil.UnixTimeStampToDateTime(data.endTime);

            // Start is inclusive and end is exclusive.
            if (startTime <= RsTimeSystem.UtcNow && RsTimeSystem.UtcNow < endTime)
            {
                RsCashPromotionData PromotionData = new RsCashPromotionData(data);

                if (2 == data.purchaseType) // 첫구매
                {
                    DateTime expireTime = GetExpireDate(data.id, data.displayTime);

                    // Takes the earlier of the event end and the per-user expiry. For example, an
                    // end in 2h and an expiry in 30m give 30m.
                    m_FirstBuyPromotionExpireDate = endTime < expireTime ? endTime : expireTime;
                    m_hasFirstBuyPromotion = true;
                    m_FirstBuyPromotion = PromotionData;

                    // An already expired first-buy entry is still stored but not queued, and
                    // hasFirstBuyPromotion will then report false.
                    if (m_FirstBuyPromotionExpireDate <= RsTimeSystem.UtcNow)
                        isShowPromotion = false;
                }
                {
                    if (true == isShowPromotion)
                    {
                        m_CashPromotionList.Add(PromotionData);
                    }
                }
            }
        }

        // Lower m_sort values show first. List.Sort is unstable, so entries with equal m_sort have
        // no guaranteed order.
        m_CashPromotionList.Sort((RsCashPromotionData lhs, RsCashPromotionData rhs) =>
        {
            return lhs.m_sort.CompareTo(rhs.m_sort);
        });
    }

    public void SetLvUp_Valrinor()
    {
        foreach (var data in m_ValrinorDataList)
        {
            if (2 != data.viewPoint) continue;
            if (false == data.isShow) continue;

            DateTime startTime = RsUtil.UnixTimeStampToDateTime(data.startTime);
            DateTime endTime = RsUtil.UnixTimeStampToDateTime(data.endTime);

            if (startTime <= RsTimeSystem.UtcNow && RsTimeSystem.UtcNow < endTime)
            {
                // Level-up entries use the current user level and have no random roll, unlike
                // login entries.
                if (data.criteriaLevel <= RsGlobalUserMgr.Get.MyData.LevelInfo.UserLevel)
                {
                    RsCashPromotionData PromotionData = new RsCashPromotionData(data);
                    m_CashPromotionList.Add(PromotionData);
                }
            }
        }

        m_CashPromotionList.Sort((RsCashPromotionData lhs, RsCashPromotionData rhs) =>
        {
            return lhs.m_sort.CompareTo(rhs.m_sort);
        });
    }


    public void ShowFirstBuyPromotion()
    {
        // Goes through the property so the expiry is rechecked before showing.
        if (false == hasFirstBuyPromotion) return;

        // Drops any pending promotions so only the first-buy one is shown.
        m_CashPromotionList.Clear();
        m_CashPromotionList.Add(m_FirstBuyPromotion);
        StartCoroutine(_ShowCashPromotion());
    }

    static string PREF_KEY_CashPromotion = "_PREF_KEY_RsCashPromotion_";
    /// <summary>
    /// The first call for an id stores now plus displayTime in PlayerPrefs, and later calls return
    /// that stored value. The countdown therefore carries across sessions instead of restarting.
    /// The value is written with ToString and read with DateTime.Parse, both using the current
    /// culture.
    /// </summary>
    private DateTime GetExpireDate(long id, int displayTime)
    {
        string key = PREF_KEY_CashPromotion + id;

        bool isExist = PlayerPrefs.HasKey(key);
        DateTime expireTime = RsTimeSystem.UtcNow;

        if (false == isExist)
        {
            // 표시시간을 기준으로 유저마다 첫구매 프로모션 종료시간 설정
            expireTime = RsTimeSystem.UtcNow.AddSeconds(displayTime);
            PlayerPrefs.SetString(key, expireTime.ToString());
        }
        else
        {
            string time = PlayerPrefs.GetString(key);
            expireTime = DateTime.Parse(time);
        }

        return expireTime;
    }


    private RsUIWindowCashPromotion m_CashPromotionWindow = null;
    public IEnumerator _ShowCashPromotion()
    {
        // Without a window, nothing is shown and the queue is left untouched.
        if (null == m_CashPromotionWindow) yield break;

        while (0 < m_CashPromotionList.Count)
        {
            yield return StartCoroutine(m_CashPromotionWindow.ShowCashPromotion(m_CashPromotionList[0]));

            // Polls once per frame while the flag, set by eventShowBefore and cleared by
            // eventHideAfter, says the window is still open.
            while (true == m_isShowCashPromotionWindow)
            {
                yield return true;
            }

            // The head is removed only after it has been shown. Count is rechecked on each pass,
            // so entries added meanwhile are shown as well.
            m_CashPromotionList.RemoveAt(0);
        }

        yield return new WaitForEndOfFrame();
    }

    #endregion
}

/** 오름차순 정렬 */
public class Int_Comparer : IComparer<int>
{
    /// <summary>
    /// Shared stateless instance, so callers need not allocate a comparer.
    /// </summary>
    static internal readonly Int_Comparer Instance = new Int_Comparer();
    public int Compare(int x, int y)
    {
        return x.CompareTo(y);
    }
}

/** 내림차순 정렬 */
public class Int_Reverse_Comparer : IComparer<int>
{
    static internal readonly Int_Reverse_Comparer Instance = new Int_Reverse_Comparer();
    public int Compare(int x, int y)
    {
        // Negating the ascending comparison reverses the order. For example, Compare(3, 5) returns
        // 1, which sorts 5 before 3.
        return -x.CompareTo(y);
    }
}
