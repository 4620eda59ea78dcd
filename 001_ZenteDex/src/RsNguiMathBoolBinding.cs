/*
 * Turns the number computed by RsNguiMathBinding into a bool by comparing it with Reference,
 * optionally inverts it, and applies it to this GameObject. ExecuteType flags choose any
 * combination of three effects: tween-driven activation, grayscale, and enabling the UIButton.
 */
using System;
using EZData;
using UnityEngine;


public class RsNguiMathBoolBinding : RsNguiMathBinding
{
	public enum CHECK_TYPE
	{
		EQUAL_TO_REFERENCE,
		GREATER_THAN_REFERENCE,
		LESS_THAN_REFERENCE,
		RANGE_IN_REFERENCE,
	}
	[System.Flags]
	public enum eExecuteType
	{
		SelfTween		= 1 << 0,
		GrayScale		= 1 << 1,
		ButtonEnable	= 1 << 2,
	}

    public CHECK_TYPE CheckType;
    public double Reference;
    public double ReferenceMax;
	/// <summary>
	/// Defaults to true, so the comparison result is flipped unless this is cleared. For example, 5
	/// against Reference 3 with GREATER_THAN_REFERENCE checks true and applies false.
	/// </summary>
	public bool Invert = true;
    /// <summary>
    /// Used only when CheckType matches none of the cases in ApplyNewValue.
    /// </summary>
    public bool DefaultValue;
    public bool GrayscaleApplyChildAll = false;
	[RsBitMask(typeof(eExecuteType))]
    public eExecuteType ExecuteType = eExecuteType.SelfTween;
	protected UIButton mbutton = null;

    /**************************************************
    * Public Methods
    **************************************************/
    /** Unity Event Function */
    #region Unity Event Function
	public override void Awake()
	{
		base.Awake ();

		// The button is looked up only when ButtonEnable is set at Awake; setting the flag later
		// leaves mbutton null and the button untouched.
		if((ExecuteType & eExecuteType.ButtonEnable) == eExecuteType.ButtonEnable)
		{
			mbutton = GetComponent<UIButton>();
		}
	}
    #endregion

    protected override void ApplyNewValue(double val) {
        base.ApplyNewValue(val);

        bool check = DefaultValue;
        switch (this.CheckType) {
            case CHECK_TYPE.EQUAL_TO_REFERENCE:
                // This is an exact double comparison, so 2.9999 and 3 are not equal.
                check = val == Reference;
                break;
            case CHECK_TYPE.GREATER_THAN_REFERENCE:
                check = val > Reference;
                break;
            case CHECK_TYPE.LESS_THAN_REFERENCE:
                check = val < Reference;
                break;
            case CHECK_TYPE.RANGE_IN_REFERENCE:
                // Inclusive at both ends: with Reference 1 and ReferenceMax 5, both 1 and 5 pass.
                check = (Reference <= val && val <= ReferenceMax);
                break;
        }
        ApplyNewBoolean(Invert ? !check : check);
    }

	/// <summary>
	/// Applies the new boolean
	/// </summary>
	/// <param name="newValue">active Value</param>
	protected virtual void ApplyNewBoolean(bool newValue)
	{
		if((ExecuteType & eExecuteType.SelfTween) == eExecuteType.SelfTween)
		{
			RsUtil.SetActiveWithTweenPlayer(gameObject, newValue);
		}

		if((ExecuteType & eExecuteType.GrayScale) == eExecuteType.GrayScale)
		{
			RsUtil.SetGrayScale(gameObject, newValue, !GrayscaleApplyChildAll);
		}

		if((ExecuteType & eExecuteType.ButtonEnable) == eExecuteType.ButtonEnable)
		{
			if(mbutton != null)
				mbutton.isEnabled = newValue;
		}
	}
    /**************************************************
    * Private Methods
    **************************************************/
    /** NguiBinding Event Function */
    #region NguiBinding Event Function
    #endregion
    /** private Members */
    #region Private & Protected Members
    // member
    #endregion
    /** public Members */
    #region public Members
    #endregion
}
