/*
 * Extends UIToggledObjects so that, in play mode with an RsUISwipeToggle on the same object, the
 * swipe toggle's onChange drives the activate and deactivate lists; otherwise the base behavior
 * runs. Each switch goes through the tween-player helper.
 */
using UnityEngine;

public class RsUIToggledObjects : UIToggledObjects
{
    private RsUISwipeToggle swipeToggle;

    protected override void Awake()
    {
        // In edit mode the lookup is skipped, so swipeToggle stays null and base.Awake runs.
        if (Application.isPlaying)
        {
            swipeToggle = GetComponent<RsUISwipeToggle>();
        }

        if (null != swipeToggle)
        {
            // Base Awake is not called on this path; Toggle is registered on the swipe toggle
            // instead.
            EventDelegate.Add(swipeToggle.onChange, Toggle);
        }
        else
        {
            base.Awake();
        }
    }

    public override void Toggle()
    {
        // 버튼 하고 swipe 하고 동시에 들어올 경우엔. 버튼의 토글을 막아두자.
        if (null != swipeToggle)
        {
            if (false == enabled)
                return;

            // 그러는 것이 정상이지만.. 버튼 연타할때 버벅거리므로 실제 변경된 UI에 대한 부분만 애니메이션 교체한다.
            for (int i = 0; i < activate.Count; ++i)
            {
                // Activate objects follow the swipe value, and deactivate objects follow its
                // inverse.
                this.Set(activate[i], swipeToggle.value, false);
            }

            for (int i = 0; i < deactivate.Count; ++i)
            {
                this.Set(deactivate[i], !swipeToggle.value, false);
            }
        }
        else
            base.Toggle();
    }

    protected override void Set(GameObject go, bool state, bool instant)
    {
        if (null != go)
        {
            // With a swipe toggle present, instant is forced to false, so even SetActive with
            // instant true animates.
            if(null != swipeToggle)
            {
                RsUtil.SetActiveWithTweenPlayer(go, state, false, false);
            }
            else
            {
                RsUtil.SetActiveWithTweenPlayer(go, state, instant, false);
            }
        }
    }

    public override void SetActive(bool active = true, bool instant = false)
    {
        for (int i = 0; i < activate.Count; ++i)
        {
            this.Set(activate[i], active, instant);
        }

        for (int i = 0; i < deactivate.Count; ++i)
        {
            this.Set(deactivate[i], !active, instant);
        }
    }
}
