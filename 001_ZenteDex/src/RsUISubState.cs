/*
 * Switches a UI panel between named sub-states from StateList, each listing objects with a target
 * color, an activation mode and callbacks. SetState finds a state by name, and SetStateData
 * applies it in a fixed order: colors, an instant pre-pass, realignment, onStateChange, a reset of
 * objects to their starting side, the final pass, and then onStateChangeComplete, either at once
 * or after the longest self-tween. The static mCurrent names the component only while its
 * callbacks run, and invokeWaitData holds the state whose completion is still pending.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class RsUISubState : MonoBehaviour
{
#region External Value
    public List<GameObject> ChildObjects;
#endregion

#region External List
    public List<RsUISubStateData> StateList;
#endregion

#region Internal Value
    protected Dictionary<string, RsUISubStateData> StateDic = new Dictionary<string, RsUISubStateData>();

    /// <summary>
    /// Points at this component only while onStateChange or onStateChangeComplete executes and is
    /// null otherwise, so handlers can tell which sub-state component called them.
    /// </summary>
    static public RsUISubState mCurrent;
#endregion
    
    /// <summary> WindowShow 처럼 윈도우 state 전환은 무시되고 들어 가는데 윈도우에 의해 전환 되는 상태를 무시 할지 선택하는 함수. </summary>
    public bool IgnoreWindowShowHideAction = false;
    
    /// <summary> WindowShow 함수에 의해 호출 되는 state. </summary>
    public static string _strWindowShow = "Window Show";
    /// <summary> SubState의 스트링 배열로 얻어온다. 에디터에서만 씀. 미리 스트링 캐싱하기 귀찮아서 게임에서도 쓰기는 함. 이거 게임에서 쓰지 마세욤~. </summary>
    public string[] SubStateNames
    {
        // Builds a new array on each read, in StateList order, and returns null when StateList is
        // null.
        get
        {
            if (StateList != null)
            {
                string[] arry = new string[StateList.Count];
                
                for (int i = 0; i < StateList.Count; ++i)
                {
                    arry[i] = StateList[i].StateName;
                }
                
                return arry;
            }
            
            return null;
        }
    }

    /// <summary> 시스템에서 최종 SubState. </summary>
    public string LastSubStateName { get; protected set; }

    /// <summary> 최기화 함수. </summary>
    void Awake()
    {
    }
    
#region Set SubState Func
    /// <summary> WindowShow State로 세팅하는 함수. </summary>
    public void SetStateByWindowShow(bool instant = false)
    {
        string stateName = RsUIUtils.eRsUISubState_GetName(eRsUISubState.Window_Show);
        
        // Checking first keeps a panel without this state from reaching the error log in SetState.
        if (IsSubStateName(stateName))
        {
            SetState(stateName, instant);
        }
    }
    
    /// <summary> WindowHide State로 세팅하는 함수. </summary>
    public void SetStateByWindowHide(bool instant = false)
    {
        string stateName = RsUIUtils.eRsUISubState_GetName(eRsUISubState.Window_Hide);
        if (IsSubStateName(stateName))
        {
            SetState(stateName, instant);
        }
    }
    
    /// <summary>
    /// enum을 통해 SubState를 변경하는 함수.
    /// 컨텐츠단에서 권장하는 방식. 에디터에서 out of index와 같은 에러 발생 시 사용법이 잘못 되었는지 확인 필요.
    /// </summary>
    public bool SetState(eRsUISubState state, bool instant = false)
    {
        // The enum member name given by ToString must equal a StateName exactly, or the lookup
        // fails and logs an error.
        return SetState(state.ToString(), instant);
    }
    
    /// <summary> 상태 변경 함수. 최초 이거 부터 실행, 실제로 아래 보이지 않는 함수로 연결. </summary>
    public bool SetState(string stateName, bool instant = false)
    {
        // A null or empty name returns false without logging, and an unknown name logs an error
        // and returns false. With duplicate names, the first entry in StateList wins.
        if (string.IsNullOrEmpty(stateName) == false)
        {
            if (StateList != null)
            {
                foreach (var subStateData in StateList)
                {
                    if (subStateData.StateName == stateName)
                    {
                        SetStateData(subStateData, instant);
                        return true;
                    }
                }
            }
            
            RsDebug.LogError(eRsDebug.UI, this, "RsUISubState.SetState is Failed!!! < stateName = {0} >", stateName);
        }

        return false;
    }

    /// <summary> 데이터를 참고 하여 실제 처리 함수. </summary>
    private void SetStateData(RsUISubStateData stateData, bool instant)
    {
        if (stateData != null)
        {
            // Stored before any object or callback is touched, so onStateChange handlers already
            // read the new name.
            LastSubStateName = stateData.StateName;

            foreach (var stateObj in stateData.StateObjects)
            {
                if (null == stateObj)
                {
                    continue;
                }

                if (null == stateObj.mObject)
                {
                    continue;
                }

                // Only objects with the UseColor bit get a color; the activation passes below
                // ignore this bit.
                if (RsUISubStateObj.eOption.UseColor != (stateObj.mOption & RsUISubStateObj.eOption.UseColor))
                {
                    continue;
                }

                // An RsObjectHandler that reports IsUseColor takes the tint itself. Otherwise the
                // UIWidget gets the tint, and a UILabel also gets the effect color.
                RsObjectHandler handler = stateObj.mObject.GetComponent<RsObjectHandler>();
                if (null != handler && handler.IsUseColor)
                {
                    handler.SettingVisibleColor(stateObj.mTintColor);
                }
                else
                {
                    UIWidget widget = stateObj.mObject.GetComponent<UIWidget>();
                    if (null != widget)
                    {
                        widget.color = stateObj.mTintColor;
                    }

                    // When there is no widget, the cast also yields null, so neither color is set.
                    UILabel label = widget as UILabel;
                    if (null != label)
                    {
                        label.effectColor = stateObj.mEffectColor;
                    }
                }
            }

            // Animated changes first run a pre-pass with the instant flag set, before realignment
            // and onStateChange.
            if (instant == false)
            {
                foreach (var stateObj in stateData.StateObjects)
                {
                    if (null == stateObj)
                    {
                        continue;
                    }

                    if (null == stateObj.mObject)
                    {
                        continue;
                    }

                    switch (stateObj.mObjState)
                    {
                    case RsUISubStateObj.eObjState.SelfEnable:
                        RsUtil.SetActiveWithTweenPlayer(stateObj.mObject, true, true, true);
                        break;

                    case RsUISubStateObj.eObjState.SelfDisable:
                        RsUtil.SetActiveWithTweenPlayer(stateObj.mObject, false, true, true);
                        break;

                    case RsUISubStateObj.eObjState.Active:
                        RsUtil.SetActive(stateObj.mObject, true);
                        break;

                    case RsUISubStateObj.eObjState.InActive:
                        RsUtil.SetActive(stateObj.mObject, false);
                        break;
                    }
                }
            }

            if (stateData.AdjustAlign)
            {
                stateData.AdjustAlign.ReAlign();
            }

            // The callbacks run after the pre-pass and before the reset and final passes, with
            // mCurrent pointing here.
            mCurrent = this;
            EventDelegate.Execute(stateData.onStateChange);
            mCurrent = null;

            
            // Puts each object on the side opposite its target so the final pass plays a visible
            // transition: self-tween objects get their begin values, Active objects are turned off
            // and InActive ones on.
            if (instant == false)
            {
                foreach (var stateObj in stateData.StateObjects)
                {
                    if (null == stateObj)
                    {
                        continue;
                    }

                    if (null == stateObj.mObject)
                    {
                        continue;
                    }

                    // 3. 스테이트에 관련된 오브젝트 Begin value 처리
                    switch (stateObj.mObjState)
                    {
                    case RsUISubStateObj.eObjState.SelfEnable:
                        if (RsUtil.IsHaveTweenPlayer(stateObj.mObject))
                        {
                            RsUtil.ApplyBeginValueTweenPlayer(stateObj.mObject, RsUITweenAnimPlayer.eTweenSelfState.Enable);
                        }
                        break;

                    case RsUISubStateObj.eObjState.SelfDisable:
                        if (RsUtil.IsHaveTweenPlayer(stateObj.mObject))
                        {
                            RsUtil.ApplyBeginValueTweenPlayer(stateObj.mObject, RsUITweenAnimPlayer.eTweenSelfState.Disable);
                        }
                        break;

                    case RsUISubStateObj.eObjState.Active:
                        RsUtil.SetActive(stateObj.mObject, false); //켜지지 않게 시작 하기 위하여
                        break;

                    case RsUISubStateObj.eObjState.InActive:
                        RsUtil.SetActive(stateObj.mObject, true); //꺼지지 않게 시작 하기 위하여
                        break;
                    }
                }
            }

            // Holds the longest self-tween among SelfEnable and SelfDisable objects. It is
            // measured even when instant is true, so completion can still wait. Example: enable
            // tweens of 0.3 and 0.5 seconds and a disable tween of 0.2 give 0.5.
            float selfAnimDuration = 0.0f;

            foreach (var stateObj in stateData.StateObjects)
            {
                if (null == stateObj)
                {
                    continue;
                }

                if (null == stateObj.mObject)
                {
                    continue;
                }

                // NoSetting matches no case, so such objects keep their active state and only take
                // a color.
                switch (stateObj.mObjState)
                {
                case RsUISubStateObj.eObjState.SelfEnable:
                    selfAnimDuration = Mathf.Max(selfAnimDuration,
                        RsUtil.GetTweenSelfDuration(stateObj.mObject, RsUITweenAnimPlayer.eTweenSelfState.Enable));

                    // Here the caller's instant flag is passed through, so only non-instant
                    // changes animate.
                    RsUtil.SetActiveWithTweenPlayer(stateObj.mObject, true, instant, false);
                    break;

                case RsUISubStateObj.eObjState.SelfDisable:
                    selfAnimDuration = Mathf.Max(selfAnimDuration,
                        RsUtil.GetTweenSelfDuration(stateObj.mObject, RsUITweenAnimPlayer.eTweenSelfState.Disable));

                    //켜져있지만 숨기는게 목적이다..  이미 연출상에 사라지므로 렌더링 할 필요가 없음!
                    RsUtil.SetActiveWithTweenPlayer(stateObj.mObject, false, instant, false);
                    break;

                case RsUISubStateObj.eObjState.Active:
                    RsUtil.SetActive(stateObj.mObject, true);
                    break;

                case RsUISubStateObj.eObjState.InActive:
                    RsUtil.SetActive(stateObj.mObject, false);
                    break;
                }
            }

            // With no tween time, completion fires now. A delayed completion pending from an
            // earlier state is cancelled and its data dropped, so only the newest state completes.
            if(selfAnimDuration <= 0.0f)
            {
                CancelInvoke("Invoke_OnStateChangeComplete");
                invokeWaitData = null;

                mCurrent = this;
                EventDelegate.Execute(stateData.onStateChangeComplete);
                mCurrent = null;
            }
            else
            {
                // Cancels every pending Invoke on this component, then schedules completion after
                // the longest tween. A later SetState replaces invokeWaitData.
                CancelInvoke();

                invokeWaitData = stateData;

                Invoke("Invoke_OnStateChangeComplete", selfAnimDuration);
            }
        }
    }

    /// <summary>
    /// Holds the state whose onStateChangeComplete waits for the delayed Invoke, and is null when
    /// nothing is pending.
    /// </summary>
    private RsUISubStateData invokeWaitData = null;

    void Invoke_OnStateChangeComplete()
    {
        if(invokeWaitData != null)
        {
            mCurrent = this;
            EventDelegate.Execute(invokeWaitData.onStateChangeComplete);
            mCurrent = null;

            // If this hierarchy is active, objects are left as the tweens put them. If not,
            // SelfEnable and SelfDisable objects are set straight to their end values through the
            // instant flag.
            if(gameObject.activeInHierarchy)
            {
                //액티브가 켜져있다.. 완료 됬다면 그냥 손대지 않는다.
            }
            else
            {
                foreach (var stateObj in invokeWaitData.StateObjects)
                {
                    if (null == stateObj)
                    {
                        continue;
                    }

                    if (null == stateObj.mObject)
                    {
                        continue;
                    }

                    switch (stateObj.mObjState)
                    {
                    case RsUISubStateObj.eObjState.SelfEnable:
                        //end value로 셋팅한다.
                        RsUtil.SetActiveWithTweenPlayer(stateObj.mObject, true, true, false);
                        break;

                    case RsUISubStateObj.eObjState.SelfDisable:
                        //end value로 셋팅한다.
                        RsUtil.SetActiveWithTweenPlayer(stateObj.mObject, false, true, false);
                        break;
                    }
                }
            }

            invokeWaitData = null;
        }
    }
#endregion
    
#region GetSet Func
    /// <summary> SubState 이름을 통해 해당 SubState가 있는지 체크하는 함수. </summary>
    public bool IsSubStateName(string name) 
    {
        // Uses an exact, case-sensitive match; null entries are skipped, and a null StateList
        // gives false.
        if (StateList != null)
        {
            foreach (var subState in StateList)
            {
                if (subState != null && subState.StateName == name)
                {
                      return true;
                }
            }
        }

        return false;
    }
#endregion
}


#region Sub Data Class
[System.Serializable]
public class RsUISubStateData
{
    // 데이터 
    [RsEnumString(typeof(eRsUISubState))]
    public string StateName = string.Empty;
    /// <summary>
    /// Processed in list order in every pass; null entries and entries without an object are
    /// skipped.
    /// </summary>
    public List<RsUISubStateObj> StateObjects = new List<RsUISubStateObj>();

    /// <summary>
    /// Optional; when set, it is realigned after the pre-pass and before onStateChange.
    /// </summary>
    public RsUIChildWidgetAlign AdjustAlign;
    
    public List<EventDelegate> onStateChange = new List<EventDelegate>();
    public List<EventDelegate> onStateChangeComplete = new List<EventDelegate>();

    public RsUISubStateData() { }
    public RsUISubStateData(string name) { StateName = name; }
}

[System.Serializable]
public class RsUISubStateObj
{
    /// <summary>
    /// Tested with a mask, so UseColor counts whenever its bit is set, whatever other bits are
    /// present.
    /// </summary>
    [System.Flags]
    public enum eOption
    {
        UseColor = (1 << 0),
    }

    public enum eObjState
    {
        SelfEnable = 0,
        SelfDisable,
        Active,
        InActive,
        NoSetting
    }

    /// <summary>
    /// Chooses how SetStateData switches mObject: the Self values go through the tween player,
    /// while Active and InActive switch it directly.
    /// </summary>
    public eObjState mObjState;
    public GameObject mObject;
    public Color mTintColor = new Color(1, 1, 1, 1);
    public Color mEffectColor = new Color(1, 1, 1, 1);
    public eOption mOption;

    [NonSerialized]
    public bool backupActiveSelf = false;

    public RsUISubStateObj() { }
    /// <summary>
    /// Captures the object's current state: active gives SelfEnable and inactive gives SelfDisable.
    /// A null object keeps the default SelfEnable, the enum's zero value.
    /// </summary>
    public RsUISubStateObj(GameObject obj)
    {
        mObject = obj;

        if (mObject != null)
        {
            if (mObject.activeSelf)
            {
                mObjState = eObjState.SelfEnable;
            }
            else
            {
                mObjState = eObjState.SelfDisable;
            }
        }
    }
}
#endregion
