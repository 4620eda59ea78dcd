/*
 * Shows an open-condition tooltip at a given UI world position. One of four anchor roots is
 * picked, either from the caller's explicit position or from where the point falls across the base
 * panel's width; that root is moved to the point and activated, and every other root is hidden.
 * The tooltip type's table row then supplies the description, atlas and icon for the context
 * before the window is shown. OnAwakeUI must have filled the root list before SetOpenCondition
 * runs.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;

[ContextLink(typeof(CDUIOpenConditionRoot))]
public class RsUIWindowOpenCondition : RsUIWindow
{
    public  enum OpenConditionPosition
    {
        None = 0,
        Center,
        Left,
        Right,
        RightSide
    }
    public RsUIOpenConditionRoot Center;
    public RsUIOpenConditionRoot Left;
    public RsUIOpenConditionRoot Right;
    public RsUIOpenConditionRoot RightSide;
    
    /// <summary>
    /// Filled once in OnAwakeUI in a fixed order; SetOpenCondition walks it to activate the chosen
    /// root and hide the rest.
    /// </summary>
    List<RsUIOpenConditionRoot> OpenConditionRoots = new List<RsUIOpenConditionRoot>();
    protected override void OnAwakeUI()
    {
        base.OnAwakeUI();
        OpenConditionRoots.Clear();
        OpenConditionRoots.Add(Center);
        OpenConditionRoots.Add(Left);
        OpenConditionRoots.Add(Right);
        OpenConditionRoots.Add(RightSide);
    }
    
    protected Vector3 mUIWorldPos = new Vector3();
    /// <summary>
    /// Any ePos other than None bypasses the width-based choice, and this is the only way RightSide
    /// can be picked.
    /// </summary>
    public void SetOpenCondition(Vector3 uiWorldPos, CDUIOpenConditionRoot openConditionContext, Ref_OpenTooltipType OpenTooltipType = Ref_OpenTooltipType.OPENCONDITION, OpenConditionPosition ePos = OpenConditionPosition.None)
    {
        gameObject.SetActive(true);

        OnTweenPlayShowAction(true);
        mUIWorldPos = uiWorldPos;
        if (null != basePanel)
        {
            // locX below is the point's horizontal fraction across the panel area, 0 at AreaMin.x
            // and 1 at AreaMax.x. Example: AreaMin.x -400 and AreaMax.x 400 give len 800, and a
            // local x of 100 gives (100+400)/800 = 0.625, which picks Center.
            float len = basePanel.AreaMax.x - basePanel.AreaMin.x; 
            Vector3 locPos = basePanel.transform.worldToLocalMatrix.MultiplyPoint3x4(uiWorldPos);
            float locX = (locPos.x - basePanel.AreaMin.x)/len;
            RsUIOpenConditionRoot Target = null; 
            if (OpenConditionPosition.None != ePos)
            {
                Target = GetOpenConditionRootByType(ePos);
            }
            else
            {
                // Below a third picks Left and below two thirds picks Center; otherwise Right is
                // picked. A missing Left or Center falls through to the next branch, so Right can
                // be picked even for a point on the left.
                if (locX < 0.33f && null != Left)
                {
                    Target = Left;
                }
                else if (locX < 0.66f && null != Center)
                {
                    Target = Center;
                }
                else
                {
                    Target = Right;
                }
            }

            // If Target is null, every root in the list ends up hidden.
            for (int i=0; i< OpenConditionRoots.Count; ++i)
            {
                if(Target == OpenConditionRoots[i])
                {
                    OpenConditionRoots[i].transform.position = mUIWorldPos;
                    OpenConditionRoots[i].gameObject.SetActive(true);
                }
                else
                {
                    OpenConditionRoots[i].gameObject.SetActive(false);
                }
            }
        }

        // With no row, the method returns after the window object was activated and the show tween
        // started, but before the context is set or ShowWindow runs.
        DBC_OpenTooltipType OpenTooltip = DBC_OpenTooltipType.GetData((int)OpenTooltipType);
        if(null == OpenTooltip)
        {
            RsDebug.LogError("RsUIWindowOpenCondition.SetOpenCondition() DBC_OpenTooltipType.GetData({0}) is Null!", OpenTooltipType);
            return;
        }
        // These fields are filled before SetContext so the window binds the table values rather
        // than whatever the caller left in them.
        openConditionContext.OpenDesc = OpenTooltip.Desc;
        openConditionContext.AtlasType = OpenTooltip.AtlasType;
        openConditionContext.IconName = OpenTooltip.MediumIcon;

        SetContext(openConditionContext);

        OnTweenPlayHideAction(true);
        ShowWindow();
    }

    /// <summary>
    /// Maps a position to its public root; None gives null.
    /// </summary>
    RsUIOpenConditionRoot GetOpenConditionRootByType(OpenConditionPosition ePos)
    {
        switch (ePos)
        {
            case OpenConditionPosition.Center: 
                return Center;
            case OpenConditionPosition.Right:
                return Right;
            case OpenConditionPosition.Left:
                return Left;
            case OpenConditionPosition.RightSide:
                return RightSide;
        }
        return null;
    }

}
