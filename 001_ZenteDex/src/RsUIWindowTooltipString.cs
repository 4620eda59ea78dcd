/*
 * Tooltip that shows one string at a target transform, follows it with the chosen pivot and stays
 * inside the camera. ShowTooltip fills the shared CDTooltipString context and shows the window;
 * OnShowAfter binds that context and clamps the position again.
 */
using UnityEngine;

using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink(typeof(CDTooltipString))]
public class RsUIWindowTooltipString : RsUIWindowToolTip
{
    #region public field

    public RsUIChildWidgetAlign WidgetAlign;

    #endregion
    
    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        SetContext(CDTooltipString.Get);

        SetRestrictInCamera();
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();

    }

    public void ShowTooltip(string str, Vector3 pos, Transform TooltipTrans, UIWidget.Pivot pivot = UIWidget.Pivot.Center,bool enableTouchHider = true)
    {
        var option = eRsUITooltipOption.Follow | eRsUITooltipOption.Pivot | eRsUITooltipOption.RestrictInCamera ;
        if (enableTouchHider ) option |= eRsUITooltipOption.TouchHider;
        SetFollowTrans(TooltipTrans, option, pivot);
        
        CDTooltipString.Get.InitString(str);

        ShowWindow();

        // Runs after ShowWindow, so alignment uses the string that was just set.
        if (WidgetAlign != null)
        {
            WidgetAlign.ReAlign();
        }

    }


}
