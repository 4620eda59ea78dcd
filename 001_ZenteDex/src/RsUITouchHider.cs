using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 버튼 누를때 숨기는 것이 옳지 않은 듯하여. 백버튼 누를때 숨겨지게 수정.
/// RsUIWindow가 붙어 있으면 해당 컴포넌트를 통해서 Hide 부르게 변경하자!..
/// 궁여지책..
/// </summary>
public class RsUITouchHider : MonoBehaviour
{
    
    /// <summary>
    /// Weak references, so a destroyed hider whose OnDisable never ran does not stay alive in this
    /// list.
    /// </summary>
    private static List<System.WeakReference> msTouchHiderList = new List<System.WeakReference>();
    
    /// <summary> targetHider를 리스트에 추가한다. 이때 약한 포인터로!</summary>
    private static void AddTouchHider(RsUITouchHider hider)
    {
        msTouchHiderList.Add(new System.WeakReference(hider));
    }


    /// <summary> targetHider를 리스트에서 제거한다. 이미 해제된 약한 포인터도 함께 정리한다.</summary>
    private static void RemoveTouchHider(RsUITouchHider hider)
    {
        // Entries are collected first because removing from the list inside the foreach would
        // break the enumeration.
        List<System.WeakReference> removeList = new List<System.WeakReference>();

        foreach (var weak in msTouchHiderList)
        {
            if (null == weak)
                continue;

            // Dead references are cleaned up here as a side effect of any removal.
            if (null == weak.Target)  //이미 날아간 상태
            {
                removeList.Add(weak);
                continue;
            }

            RsUITouchHider hiderTemp = weak.Target as RsUITouchHider;

            if (hider == hiderTemp)
                removeList.Add(weak);
        }

        
        foreach(var weak in removeList)
        {
            msTouchHiderList.Remove(weak);
        }
    }



    /// <summary> 리스트 중 상태 만족하는 애들을 Hide한다. 여기서 Hide하는 요소는 단순 disable이 아니라다른 handling이 있다면 거기를 타게 된다. </summary>
    public static void HideAll()
    {
        //실행도중 추가되면 추가분에 대해서는 hiding을 처리하지 않는다.
        List<System.WeakReference> tempList = new List<System.WeakReference>();
        // A copy is iterated because closing a window disables hiders, and OnDisable removes them
        // from the list during the loop.
        tempList.AddRange(msTouchHiderList);

        
        foreach(var weak in tempList)
        {
            if (null == weak)
                continue;
            
            if (null == weak.Target)  //이미 날아간 상태
                continue;

            RsUITouchHider hider = weak.Target as RsUITouchHider;

            if (null == hider)
                continue;

            if (false == hider.enabled)
                continue;

            // activeSelf is checked, not activeInHierarchy, so a hider under an inactive parent
            // still counts.
            if (false == hider.gameObject.activeSelf)
                continue;


            // The first matching handler wins: window close, then prefab detach, then plain
            // deactivation.
            RsUIWindow window = hider.GetComponent<RsUIWindow>();
            if (null != window)
            {
                RsUIWindow.CloseWindow(window);
                continue;
            }


            RsUIPrefabAttachRoot attachRoot = hider.GetComponent<RsUIPrefabAttachRoot>();
            if (null != attachRoot)
            {
                attachRoot.SelfDisable();
                continue;
            }
            
            hider.gameObject.SetActive(false);
        }
    }


    void OnEnable()
    {
        AddTouchHider(this);
    }

    void OnDisable()
    {
        RemoveTouchHider(this);
    }
}
