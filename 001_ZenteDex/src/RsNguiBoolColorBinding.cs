/*
 * Sets a widget's color, and a label's effect color, from a bool value, with ColorApplyType
 * choosing which of the two values cause a change. The base class supplies the value through
 * ApplyNewValue, and Awake caches the components once.
 */
using System;
using EZData;
using UnityEngine;


public class RsNguiBoolColorBinding : NguiBooleanBinding
{
	[System.Flags]	
	public enum eApplyType
	{
		None		= 0,
		True		= (1 << 0),
		False		= (1 << 1),
		/// <summary>
		/// This is a flags enum: True is 1, False is 2 and TrueFalse is 3, so both tests in
		/// ApplyNewValue can pass for TrueFalse.
		/// </summary>
		TrueFalse	= True | False,
	};


	/**************************************************
	* Public Methods
	**************************************************/
	/** Unity Event Function */
	#region Unity Event Function
	public override void Awake()
	{
        base.Awake();

        widget = GetComponent<UIWidget>();
        if(widget != null) {
            // The label is only looked up when a widget was found on the same object.
            label = GetComponent<UILabel>();
        }
	}
	#endregion

    protected override void ApplyNewValue(bool newValue) {
        if(newValue && (ColorApplyType & eApplyType.True) == eApplyType.True) {
            if(widget != null) {
                widget.color = Color;
            }
            if(label != null) {
                label.effectColor = EffectColor;
            }
        }
        // With the default ColorApplyType of True, a false value leaves the colors as they were.
        if(newValue == false && (ColorApplyType & eApplyType.False) == eApplyType.False) {
            if(widget != null) {
                widget.color = FalseColor;
            }
            if(label != null) {
                label.effectColor = FalseEffectColor;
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
	// member
    protected UIWidget widget = null;
    protected UILabel label = null;
	#endregion
	/** public Members */
	#region public Members
	public eApplyType ColorApplyType = eApplyType.True;
	public Color Color = Color.white;
    public Color FalseColor;

	public Color EffectColor = Color.white;
    public Color FalseEffectColor;

	#endregion
}
