using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 켜기/끄기 스위치. 누르면 뒤집히고, 오른쪽으로 밀면 켜지고 왼쪽으로 밀면 꺼진다.
/// 사용자가 바꾼 경우에만 onChange가 실행되고, value를 코드에서 넣을 때는 실행되지 않는다.
/// </summary>
public class RsUISwipeToggle : MonoBehaviour
{
    public GameObject onObject;
    public GameObject offObject;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField]
    private bool mValue = true;

    public bool value
    {
        get { return mValue; }
        set
        {
            mValue = value;
            RsUtil.SetActive(onObject, mValue);
            RsUtil.SetActive(offObject, !mValue);
        }
    }

    void OnClick()
    {
        Change(!mValue);
    }

    void OnDrag(Vector2 delta)
    {
        if (delta.x > 0f && !mValue)
            Change(true);
        else if (delta.x < 0f && mValue)
            Change(false);
    }

    private void Change(bool newValue)
    {
        value = newValue;
        EventDelegate.Execute(onChange);
    }
}
