/*
 * Lets the hardware back button press the frontmost on-screen button. Each handler adds itself to
 * a static list of weak references when enabled and removes itself when disabled.
 * ExecuteBackButtonHandler keeps only the live handlers that pass IsValidHandler: active in the
 * hierarchy, with a UIButton and a parent UIPanel. It sorts them so the highest panel depth comes
 * first, sends OnClick to that one, and returns true. It returns false when no handler qualifies.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 뒤로 가기 버튼에 대한 이벤트를 처리하기 위한 클래스
/// </summary>
public class RsUIBackButtonHandler : MonoBehaviour
{
    /// <summary>
    /// Weak references keep this list from holding handlers alive. Dead entries are pruned only
    /// when some handler is removed.
    /// </summary>
    private static List<WeakReference> msBackButtonHandlerList = new List<WeakReference>();

    // UIPanel 의 depth 값 비교 함수
    private static Comparison<RsUIBackButtonHandler> PanelDepthComparison =
    (RsUIBackButtonHandler left, RsUIBackButtonHandler right) =>
    {
        // CompareTo is negated so the sort runs in descending depth order. For depths 3 and 10,
        // the handler on depth 10 ends up at index 0.
        return -(left.GetPanelDepth().CompareTo(right.GetPanelDepth()));
    };

    private static void AddBackButtonHandler(RsUIBackButtonHandler handler)
    {
        msBackButtonHandlerList.Add(new WeakReference(handler));
    }

    private static void RemoveBackButtonHandler(RsUIBackButtonHandler handler)
    {
        // Matches are collected first and removed afterwards, because removing from a List while a
        // foreach walks it throws. Entries whose target is gone are removed in the same pass.
        List<WeakReference> removeList = new List<WeakReference>();

        foreach (WeakReference weakRef in msBackButtonHandlerList)
        {
            if (weakRef != null)
            {
                if (weakRef.Target != null)
                {
                    RsUIBackButtonHandler childRef = weakRef.Target as RsUIBackButtonHandler;
                    if (handler == childRef)
                    {
                        removeList.Add(weakRef);
                    }
                }
                else if (weakRef.Target == null)
                {
                    removeList.Add(weakRef);
                }
            }
        }

        foreach (WeakReference removeRef in removeList)
        {
            msBackButtonHandlerList.Remove(removeRef);
        }
    }

    private void OnEnable()
    {
        AddBackButtonHandler(this);
    }

    private void OnDisable()
    {
        RemoveBackButtonHandler(this);
    }

    // UIPanel 의 depth 값을 리턴한다 
    private int GetPanelDepth()
    {
        if (IsValidHandler == true)
        {
            UIPanel panel = gameObject.GetComponentInParent<UIPanel>(); 

            if (panel != null)
            {
                return panel.depth;
            }
        }

        // Int32.MinValue puts a handler with no valid panel behind every real depth.
        return Int32.MinValue;
    }

    // 핸들러가 처리 가능한 상태인지 리턴한다 
    private bool IsValidHandler
    {
        get
        {
            // 이벤트를 받는 상태에 있지 않으면 처리하지 않음
            if (gameObject.activeInHierarchy == false)
                return false;

            // UIButton 컴포넌트가 없으며 처리하지 않음
            UIButton button = gameObject.GetComponent<UIButton>();

            if (button == null)
            {
                // A handler without a UIButton is logged as a setup error and skipped, not
                // clicked.
                RsDebug.LogError(eRsDebug.Editor, gameObject, "RsUIBackButtonHandler need UIButton component!!!");
                return false;
            }

            // UIPanel 이 없으면 처리하지 않음
            UIPanel panel = gameObject.GetComponentInParent<UIPanel>();

            if (panel == null)
            {
                RsDebug.LogError(eRsDebug.Editor, gameObject, "RsUIBackButtonHandler need parent UIPanel !!!");
                return false;
            }

            return true;
        }
    }

    // WeakReference의 값을 가져온다
    private static RsUIBackButtonHandler GetHandler(WeakReference weakRef)
    {
        if (weakRef != null)
        {
            if(weakRef.Target != null)
                return weakRef.Target as RsUIBackButtonHandler;
        }

        return null;
    }

    // 핸들러를 실행 한다 
    public static bool ExecuteBackButtonHandler()
    {
        // Nothing has registered yet, so there is nothing to click.
        if (msBackButtonHandlerList.Count <= 0)
            return false;

        List<RsUIBackButtonHandler> eventList = new List<RsUIBackButtonHandler>();

        foreach (WeakReference weakRef in msBackButtonHandlerList)
        {
            RsUIBackButtonHandler a11yHandler = GetHandler(weakRef);

            if (a11yHandler != null)
            {
                if(a11yHandler.IsValidHandler == true)
                    eventList.Add(a11yHandler);
            }
        }

        if(eventList.Count > 0)
        {
            // After sorting, index 0 holds the handler on the frontmost panel.
            eventList.Sort(PanelDepthComparison);

            RsUIBackButtonHandler handle = eventList[0];
            if (handle != null)
            {
                // SendMessage calls OnClick on every component of that GameObject, which is how
                // UIButton receives the click.
                handle.gameObject.SendMessage("OnClick");
                return true;
            }
        }

        return false;
    }
}
