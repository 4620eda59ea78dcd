/*
 * Tooltip that shows a name and a colour swatch. ShowTooltip shows one colour entry and follows
 * its target. ShowTooltipColor shows an item's name, places the window once without following, and
 * starts a coroutine that cycles the swatch through the item's dye colour ids every ChangeTime
 * seconds. Both fill the shared CDTooltipString context before showing, OnShowAfter binds that
 * context, and hiding stops the cycle.
 */
using UnityEngine;
using System.Collections;

using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink(typeof(CDTooltipString))]
public class RsUIWindowTooltipDyeColor : RsUIWindowToolTip
{
    #region public field

    public RsUIChildWidgetAlign WidgetAlign;

    public UISprite DyeColor;  

    #endregion

    private int[] DyeColorIds;
    /// <summary>
    /// Seconds between swatch changes in UpdateDyeColor.
    /// </summary>
    public float ChangeTime = 0.5f;


    protected override void OnShowAfter()
    {
        base.OnShowAfter();

        SetContext(CDTooltipString.Get);

        SetRestrictInCamera();
    }

    protected override void OnHideBefore()
    {
        base.OnHideBefore();

        // Stops the UpdateDyeColor loop, which has no exit of its own.
        StopAllCoroutines();
    }

    public void ShowTooltip(DBC_ColorListData dbcColorData, Vector3 pos, Transform TooltipTrans, bool enableTouchHider = true)
    {
        var option = eRsUITooltipOption.Follow | eRsUITooltipOption.Pivot | eRsUITooltipOption.RestrictInCamera;
        if (enableTouchHider) option |= eRsUITooltipOption.TouchHider;
        // The Bottom pivot puts the tooltip at the bottom centre of the target's widget bounds.
        SetFollowTrans(TooltipTrans, option, UIWidget.Pivot.Bottom);
    
        CDTooltipString.Get.InitString(dbcColorData.Name);

        // Sets a single fixed colour; nothing cycles on this path.
        DyeColor.color = RsUtil.GetColorById(dbcColorData.ColorId);


        ShowWindow();

        if (WidgetAlign != null)
        {
            WidgetAlign.ReAlign();
        }

    }

    public void ShowTooltipColor(DBC_ItemData ItemData, Vector3 pos, Transform TooltipTrans, bool enableTouchHider = true)
    {
        var option = eRsUITooltipOption.Pivot | eRsUITooltipOption.RestrictInCamera;
        if (enableTouchHider) option |= eRsUITooltipOption.TouchHider;
        SetFollowTrans(TooltipTrans, option, UIWidget.Pivot.Bottom);
        
        // The coroutine reads this array at each step. It needs at least one id, because the first
        // step indexes element 0 and the wrap divides by the length.
        DyeColorIds = ItemData.DyeColorIdListArray;
        CDTooltipString.Get.InitString(ItemData.Name);

        this.ShowWindow();


        // Started after ShowWindow, so the coroutine runs on an active object.
        StartCoroutine(UpdateDyeColor());

        if (WidgetAlign != null)
        {
            WidgetAlign.ReAlign();
        }
    }

    IEnumerator UpdateDyeColor()
    {
        int n = 0;
        while (true)
        {
            DBC_ColorListData ColorData = DBC_ColorListData.GetData(DyeColorIds[n], true);
            DyeColor.color = RsUtil.GetColorById(ColorData.ColorId);
            // Wraps the index. With three ids the order is 0, 1, 2, 0 and so on.
            n++; n %= DyeColorIds.Length;

            if (WidgetAlign != null)
            {
                WidgetAlign.ReAlign();
            }

            yield return new WaitForSeconds(ChangeTime);
            
        }
    }
}
