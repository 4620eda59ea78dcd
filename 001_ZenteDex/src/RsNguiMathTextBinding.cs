/*
 * Writes the number computed by RsNguiMathBinding into the UILabel on the same GameObject. The
 * value is optionally rounded first, as chosen by Output, and formatted through
 * RsString.GetWithFormat with the localized Format string.
 */
using System;
using EZData;
using UnityEngine;

[Serializable]
public class RsNguiMathTextBinding : RsNguiMathBinding{
    public enum eOutput {
        None,
        Ceiling,
        Round,
        Floor,
        Truncate,
    }

	/**************************************************
	* Public Methods
	**************************************************/
	/** Unity Event Function */
	#region Unity Event Function
	public override void Awake()
	{
        base.Awake();
        _UiLabelReceiver = base.gameObject.GetComponent<UILabel>();
	}
	#endregion


    protected override void ApplyNewValue(double val)
    {
        // Without a label, found once in Awake, results are dropped.
        if (_UiLabelReceiver != null)
        {
            switch (Output)
            {
                case eOutput.Ceiling:
                    _UiLabelReceiver.text = RsString.GetWithFormat(this.gameObject, LocalizedFormat, Math.Ceiling(val));
                    break;
                // Math.Round uses the default midpoint rounding to even: 2.5 gives 2 and 3.5 gives
                // 4.
                case eOutput.Round:
                    _UiLabelReceiver.text = RsString.GetWithFormat(this.gameObject, LocalizedFormat, Math.Round(val));
                    break;
                case eOutput.Floor:
                    // Floor and Truncate differ for negatives: -2.7 floors to -3 but truncates to
                    // -2.
                    _UiLabelReceiver.text = RsString.GetWithFormat(this.gameObject, LocalizedFormat, Math.Floor(val));
                    break;
                case eOutput.Truncate:
                    _UiLabelReceiver.text = RsString.GetWithFormat(this.gameObject, LocalizedFormat, Math.Truncate(val));
                    break;
                default:
                    // None, or any other value, formats the raw double.
                    _UiLabelReceiver.text = RsString.GetWithFormat(this.gameObject, LocalizedFormat, val);
                    break;
            }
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
    protected virtual string LocalizedFormat
    {
        // Runs NguiUtils.LocalizeFormat on Format every time it is read; subclasses may override
        // this.
        get { return NguiUtils.LocalizeFormat(Format); }
    }

    // member
    #endregion
    /** public Members */
    #region public Members
    public eOutput Output;
    private UILabel _UiLabelReceiver = null;
    /// <summary>
    /// The default of {0} places the value alone.
    /// </summary>
    public string Format = "{0}";
    #endregion
}
