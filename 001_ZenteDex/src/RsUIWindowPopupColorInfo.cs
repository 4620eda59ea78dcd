/*
 * Shows a colour info popup: builds a new CDPopupColorInfo from one or two colour ids, moves the
 * tooltip widget to the given UI world position, then binds the context and shows the window.
 */
using UnityEngine;

using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink(typeof(CDPopupColorInfo))]
public class RsUIWindowPopupColorInfo : RsUIWindow
{
    public UIWidget m_TooltipWidget;

    public void SetPopupColorInfo(Vector3 uiWorldPos, int colorId, int colorId_B = 0)
    {
        gameObject.SetActive(true);
        OnTweenPlayShowAction(true);
        CDPopupColorInfo Context = new CDPopupColorInfo(colorId, colorId_B);
        
        m_TooltipWidget.transform.position = uiWorldPos;

        SetContext(Context);

        OnTweenPlayHideAction(true);
        ShowWindow();       
    }
}
