/*
 * Extends the NGUI UIButton with three additions: click gating during tutorials, tweening of the
 * label's effect color, and grayscale and shine atlas swapping when the button is disabled. It
 * also plays a transform tween and sound for each state, looked up by name. OnInit caches three
 * things: the tween target's label, that label's starting effect color, and every RsUIButtonColor
 * on the same object. SetState passes each state change to those RsUIButtonColor components, and
 * UpdateColor tweens the label and plays the state's transform animation. Clicks arrive in
 * OnClick, which lets through only the buttons the tutorial allows while one is running. Every
 * accepted click goes through OnClickEvent, which runs the onClick delegates, the sound and the
 * click tween.
 */
using UnityEngine;
using System;

#region DataField
[ExecuteInEditMode]
public partial class RsUIButton : UIButton
{
    /// <summary>
    /// Set in OnInit only when tweenTarget has a UILabel; while it is null, UpdateColor falls back
    /// to the base class color update.
    /// </summary>
    [NonSerialized]
    protected UILabel mLabel;
    /// <summary>
    /// Copy of the label's effect color taken at init and restored by ResetDefaultColor; it stays
    /// the zero color when no label was found.
    /// </summary>
    [NonSerialized]
    protected Color mStartingEffectColor;
    /// <summary>
    /// Effect color that UpdateColor uses for Normal and for any state that has no case of its own.
    /// </summary>
    [NonSerialized]
    protected Color mDefaultEffectColor;
    /// <summary>
    /// Every RsUIButtonColor on this GameObject, collected in OnInit; SetState drives each one with
    /// the same state, duration and immediate flag.
    /// </summary>
    protected RsUIButtonColor[] mButtonColors;

    /// <summary>
    /// When this and useShineAtlasByEnable are both set, SetState swaps shine and grayscale in a
    /// fixed order; when only one is set, it toggles just its own effect.
    /// </summary>
    public bool useGrayScaleAtlasByDisable = false;
    public bool useShineAtlasByEnable = false;

    /// <summary>
    /// Takes effect only when a UILabel was found; otherwise UpdateColor uses the base class
    /// colors.
    /// </summary>
    public bool useTweenEffectColor = true;

    /// <summary>
    /// Effect colors tweened together with the hover, pressed and disabled text colors.
    /// </summary>
    public Color hoverEffectColor = Color.black;
    public Color pressedEffectColor = Color.black;
    public Color disableEffectColor = Color.black;

    public bool clearOtherButtonTouch = true;

    /// <summary>
    /// Stored as the enum member's name and passed to the sound manager on each accepted click.
    /// </summary>
    [RsEnumString(typeof(eRsUISound))]
    public string soundTypeName = eRsUISound.Default.ToString();

    /// <summary>
    /// Key given to RsUITweenAnimManager.GetButtonData to find the click data and the per-state
    /// tween data.
    /// </summary>
    [RsEnumString(typeof(eRsUITweenButton), true, 1)]
    public string buttonTypeName = eRsUITweenButton.Default.ToString();
}
#endregion DataField


#region Property
public partial class RsUIButton
{
    /// <summary>
    /// Runs OnInit first if it has not run yet, so a value set here is applied after the label's
    /// effect color has been captured, not before it.
    /// </summary>
    public Color defaultEffectColor
    {
        get
        {
            if (!mInitDone)
            {
                OnInit();
            }
            return mDefaultEffectColor;
        }
        set
        {
            if (!mInitDone)
            {
                OnInit();
            }
            mDefaultEffectColor = value;
        }
    }
}
#endregion Property


#region OverrideFunc
public partial class RsUIButton
{
    /// <summary>
    /// Drag hover is ignored while a tutorial is running, so dragging across a button cannot change
    /// its visual state.
    /// </summary>
    protected override void OnDragOver()
    {
        if (Constants.IsStartTutorial)
        {
            return;
        }

        base.OnDragOver();
    }


    /// <summary>
    /// Same tutorial guard as OnDragOver, applied when the drag leaves the button.
    /// </summary>
    protected override void OnDragOut()
    {
        if (Constants.IsStartTutorial)
        {
            return;
        }

        base.OnDragOut();
    }


    /// <summary>
    /// Restores both the text color and the effect color to the values captured at init; the
    /// property setter runs OnInit if it has not run yet.
    /// </summary>
    public override void ResetDefaultColor()
    {
        defaultColor = mStartingColor;
        defaultEffectColor = mStartingEffectColor;
    }


    protected override void OnInit()
    {
        base.OnInit();

        // 컴포넌트 캐싱
        if (tweenTarget != null)
        {
            mLabel = tweenTarget.GetComponent<UILabel>();
        }

        // Effect colors are captured only when there is a label; without one, both stay the
        // default zero color.
        if (mLabel != null)
        {
            mDefaultEffectColor = mLabel.effectColor;
            mStartingEffectColor = mDefaultEffectColor;
        }

        // Read only here, so any RsUIButtonColor added later is not driven by SetState.
        mButtonColors = gameObject.GetComponents<RsUIButtonColor>();
    }
    /// <summary>
    /// During a tutorial with its manager present, a click passes only through the checks below,
    /// taken in order, and a click that matches none of them is dropped. Outside a tutorial, or
    /// when the tutorial manager is not instanced, every click goes straight to OnClickEvent.
    /// </summary>
    protected override void OnClick()
    {
        RsDebug.Log(eRsDebug.ByTed, "OnClick :" + gameObject.name);

        if (Constants.IsStartTutorial && RsTutorialManager.IsInstancing)
        {
            // Clicks are ignored while the tutorial camera is moving.
            if (RsTutorialManager.GET.OnCameraMoving)
                return;

            // 튜토리얼 진행중 버튼 클릭
            RsDebug.Log(eRsDebug.ByTed, "Button Name : " + gameObject.name);

            // Buttons on the UI_Common layer always pass, and so does any button while the login
            // bonus result window is open, whatever the tutorial step.
            if (gameObject.layer == LayerMask.NameToLayer("UI_Common") ||
                RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.LoginBonus_Result))
            {
                // 튜토리얼 무적 버튼 --> 지우지 말것
                isEnabled = true;
                OnClickEvent();

                return;
            }
            // While the main cut scene window is shown, only objects named Btn_Next or
            // Sprite_btn_bg pass.
            if (RsUIGlobalWindowMgr.Get.IsShowWindow(eRsWindowType.Cut_Scene_main))
            {
                if (gameObject.name == "Btn_Next" || gameObject.name == "Sprite_btn_bg")
                {
                    isEnabled = true;
                    OnClickEvent();

                    return;
                }
            }

            // When the tutorial is not stopping clicks, any button passes and the tutorial is told
            // which one was pressed.
            if (!RsTutorialManager.GET.IsStopClick)
            {
                isEnabled = true;
                OnClickEvent();
                RsTutorialManager.GET.CheckTutorial_ButtonClick(gameObject.name);
                return;
            }


            // Works out the item this button stands for. It takes the field or farm object id from
            // RsObjectHandler, falling back to ItemId_IndicatorCheck when that id is 0, or else
            // the FarmId of a RsUILayoutFarmingSlot. For example, a FarmObject handler with
            // DisplayFarmObjectID 0 and ItemId_IndicatorCheck 12 resolves to 12.
            int ItemId = 0;

            {
                RsObjectHandler tmpObjectHandler = GetComponent<RsObjectHandler>();

                if (tmpObjectHandler != null)
                {
                    if (tmpObjectHandler.DisplayType == RsObjectHandler.eDisplay.FieldObject)
                    {
                        ItemId = tmpObjectHandler.DisplayFieldObjectID;
                    }
                    else if (tmpObjectHandler.DisplayType == RsObjectHandler.eDisplay.FarmObject)
                    {
                        ItemId = tmpObjectHandler.DisplayFarmObjectID;
                    }

                    if (ItemId == 0)
                    {
                        ItemId = tmpObjectHandler.ItemId_IndicatorCheck;
                    }
                }
                else
                {
                    RsUILayoutFarmingSlot tmpFarmSlot = GetComponent<RsUILayoutFarmingSlot>();
                    if (tmpFarmSlot != null)
                    {
                        RsUILayoutFarmingSlot.SlotData tmpFarmData = tmpFarmSlot.GetDrawData<RsUILayoutFarmingSlot.SlotData>();
                        ItemId = tmpFarmData.FarmData.FarmId;
                    }
                }
            }

            // A positive id equal to the tutorial's target item passes; an id of 0 never matches
            // here.
            if (ItemId > 0 && Constants.TUTO_TargetItemId == ItemId)
            {
                isEnabled = true;
                OnClickEvent();
                RsTutorialManager.GET.CheckTutorial_ButtonClick(gameObject.name);

                return;
            }

            RsDebug.Log(eRsDebug.ByTed, "TUTO_Target : {0} / Click_Target : {1} / Button : {2}", Constants.TUTO_Target_ButtonName, RsTutorialManager.GET.Click_Target_Button_Name, gameObject.name);

            // Otherwise the object's name must equal one of the two target button names.
            if (Constants.TUTO_Target_ButtonName.Equals(gameObject.name) ||
                RsTutorialManager.GET.Click_Target_Button_Name.Equals(gameObject.name))
            {
                isEnabled = true;
                OnClickEvent();
                RsTutorialManager.GET.CheckTutorial_ButtonClick(gameObject.name);

                // 양 옆으로 화살표, 혹은 단순 토글로 세부 탭 전환되는 경우는 TUTO_Target_ButtonName을 유지
                RsUISubStateHandler subHandler = gameObject.GetComponent<RsUISubStateHandler>();
                RsUIRoomEditHandler roomEditHandler = gameObject.GetComponent<RsUIRoomEditHandler>();
                UIToggle toggle = gameObject.GetComponent<UIToggle>();
                // After this click both target names are cleared. They are kept when the button
                // has a sub-state handler, a room-edit handler or a toggle, or when the current
                // completion type is None or one of the two slider-amount types.
                if (subHandler == null && roomEditHandler == null && toggle == null &&
                    RsTutorialManager.GET.CurrentCompleteType != TCompleteType.None &&
                    RsTutorialManager.GET.CurrentCompleteType != TCompleteType.CRAFTING_SLIDER_AMOUNT &&
                    RsTutorialManager.GET.CurrentCompleteType != TCompleteType.INVEN_SELL_SLIDER_AMOUNT)
                {
                    Constants.TUTO_Target_ButtonName = string.Empty;
                    RsTutorialManager.GET.Click_Target_Button_Name = string.Empty;
                }

                return;
            }
        }
        else
        {
            OnClickEvent();
        }
    }


    /// <summary>
    /// Runs only when the button is enabled and UIButton.current is null, meaning no other click is
    /// in progress. UIButton.current points at this button while the onClick delegates run, so
    /// handlers can read it. It is set back to null on success and on exception alike, because a
    /// leftover value would block every later click through this method.
    /// </summary>
    private void OnClickEvent()
    {
        if (UIButton.current == null && isEnabled)
        {
            try
            {
                UIButton.current = this;
                EventDelegate.Execute( onClick );

                // The sound and the click tween play after the delegates, each only if its manager
                // exists; the tween also needs clickData with UseData set.
                if (RsUISoundManager.IsInstancing)
                {
                    RsUISoundManager.Get.PlaySound( soundTypeName );
                }


                if (RsUITweenAnimManager.IsInstancing)
                {
                    RsUITweenButtonData tmpButtonData = RsUITweenAnimManager.Get.GetButtonData( buttonTypeName );
                    if (tmpButtonData != null &&
                        tmpButtonData.clickData != null &&
                        tmpButtonData.clickData.UseData)
                    {
                        tmpButtonData.clickData.PlaySound();
                        RsUITweenTransform.Begin( gameObject, tmpButtonData.clickData );
                    }
                }



                UIButton.current = null;
            }
            catch (Exception e)
            {

                UIButton.current = null;
                // Exceptions thrown by handlers are logged here and not passed on.
                RsDebug.LogError( eRsDebug.Critical | eRsDebug.PopUp, e.ToString() );
            }
        }
    }


    /// <summary>
    /// Atlas effects change only when the state actually changes, or immediate is set, and Disabled
    /// is one side of the change. For example, Normal to Hover does nothing here, while Hover to
    /// Disabled does. base.SetState runs afterwards in every case, and then each RsUIButtonColor is
    /// updated with this button's duration.
    /// </summary>
    public override void SetState( UIButtonColor.State state, bool immediate )
    {
        if (mState != state || immediate)
        {
            if (mState == State.Disabled || state == State.Disabled)
            {
                // With both effects on, the one being switched off goes first: entering Disabled
                // removes shine before adding grayscale, and leaving Disabled removes grayscale
                // before restoring shine.
                if (useGrayScaleAtlasByDisable && useShineAtlasByEnable)
                {
                    if (state == State.Disabled)
                    {
                        RsUtil.SetShineAtlas( gameObject, false );
                        RsUtil.SetGrayScale( gameObject, true );
                    }
                    else
                    {
                        RsUtil.SetGrayScale( gameObject, false );
                        RsUtil.SetShineAtlas( gameObject, true );
                    }
                }
                else
                {
                    if (useGrayScaleAtlasByDisable)
                        RsUtil.SetGrayScale( gameObject, state == State.Disabled ? true : false );

                    if (useShineAtlasByEnable)
                        RsUtil.SetShineAtlas( gameObject, state == State.Disabled ? false : true );
                }
            }
        }

        base.SetState( state, immediate );

        if (mButtonColors != null)
        {
            for (int i = 0; i < mButtonColors.Length; ++i)
            {
                mButtonColors[i].SetState( state, duration, immediate );
            }
        }
    }


    /// <summary>
    /// With effect tweening enabled and a label present, tweens the text and effect colors together
    /// for the current state; otherwise the base color update runs. When instant is set, the tween
    /// jumps to its end values and is disabled; if Begin returned no tweener, the label is set
    /// directly. The default case covers Normal and any other state.
    /// </summary>
    public override void UpdateColor( bool instant )
    {
        if (useTweenEffectColor && mLabel != null)
        {
            //  컬러
            RsUITweenLabelColor tweenColor;
            switch (mState)
            {
                case State.Hover:
                tweenColor = RsUITweenLabelColor.Begin( tweenTarget, duration, hover, hoverEffectColor );
                break;

                case State.Pressed:
                tweenColor = RsUITweenLabelColor.Begin( tweenTarget, duration, pressed, pressedEffectColor );
                break;

                case State.Disabled:
                tweenColor = RsUITweenLabelColor.Begin( tweenTarget, duration, disabledColor, disableEffectColor );
                break;

                default:
                tweenColor = RsUITweenLabelColor.Begin( tweenTarget, duration, mDefaultColor, mDefaultEffectColor );
                break;
            }

            if (instant)
            {
                if (tweenColor != null)
                {
                    tweenColor.value = tweenColor.to;
                    tweenColor.effectColor = tweenColor.toEffect;
                    tweenColor.enabled = false;
                }
                else
                {
                    switch (mState)
                    {
                        case State.Hover:
                        mLabel.color = hover;
                        mLabel.effectColor = hoverEffectColor;
                        break;

                        case State.Pressed:
                        mLabel.color = pressed;
                        mLabel.effectColor = pressedEffectColor;
                        break;

                        case State.Disabled:
                        mLabel.color = disabledColor;
                        mLabel.effectColor = disableEffectColor;
                        break;

                        default:
                        mLabel.color = mDefaultColor;
                        mLabel.effectColor = mDefaultEffectColor;
                        break;
                    }
                }
            }
        }
        else
        {
            base.UpdateColor( instant );
        }

        // Transform tweens and state sounds run only in play mode, on tweenTarget, or on this
        // object when there is none.
        if (Application.isPlaying)
        {
            GameObject tmpTweenObj = (tweenTarget != null) ? tweenTarget : gameObject;
            if (RsUITweenAnimManager.IsInstancing)
            {
                RsUITweenButtonData tmpButtonData = RsUITweenAnimManager.Get.GetButtonData( buttonTypeName );
                if (tmpButtonData != null)
                {
                    switch (mState)
                    {
                        case State.Normal:
                        {
                            if (tmpButtonData.normalData != null &&
                                tmpButtonData.normalData.UseData)
                            {
                                tmpButtonData.normalData.PlaySound();
                                RsUITweenTransform.Begin( tmpTweenObj, tmpButtonData.normalData, instant );
                            }
                        }
                        break;

                        // Hover falls back to the normal data when no hover data is in use;
                        // Pressed and Disabled have no such fallback.
                        case State.Hover:
                        {
                            if (tmpButtonData.hoverData != null &&
                                tmpButtonData.hoverData.UseData)
                            {
                                tmpButtonData.hoverData.PlaySound();
                                RsUITweenTransform.Begin( tmpTweenObj, tmpButtonData.hoverData, instant );
                            }
                            else if (tmpButtonData.normalData != null &&
                                     tmpButtonData.normalData.UseData)
                            {
                                tmpButtonData.normalData.PlaySound();
                                RsUITweenTransform.Begin( tmpTweenObj, tmpButtonData.normalData, instant );
                            }
                        }
                        break;

                        case State.Pressed:
                        {
                            if (tmpButtonData.pressedData != null &&
                                tmpButtonData.pressedData.UseData)
                            {
                                tmpButtonData.pressedData.PlaySound();
                                RsUITweenTransform.Begin( tmpTweenObj, tmpButtonData.pressedData, instant );
                            }
                        }
                        break;

                        case State.Disabled:
                        {
                            if (tmpButtonData.disableData != null &&
                                tmpButtonData.disableData.UseData)
                            {
                                tmpButtonData.disableData.PlaySound();
                                RsUITweenTransform.Begin( tmpTweenObj, tmpButtonData.disableData, instant );
                            }
                        }
                        break;
                    }
                }
            }
        }
    }
}
#endregion OverrideFunc
