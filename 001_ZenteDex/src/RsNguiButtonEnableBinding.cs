/*
 * Enables or disables the UIButton on the same GameObject from a bool supplied by the base binding
 * class; the value is copied straight to isEnabled.
 */
using EZData;
using UnityEngine;


public class RsNguiButtonEnableBinding : NguiBooleanBinding
{
    /**************************************************
    * Public Methods
    **************************************************/
    /** Unity Event Function */
    #region Unity Event Function
    public override void Awake()
    {
        base.Awake();

        button = GetComponent<UIButton>();
    }
    #endregion

    protected override void ApplyNewValue(bool newValue) {
        // The button is fetched once in Awake; without one, value changes are ignored.
        if(button != null) {
            button.isEnabled = newValue;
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
    protected UIButton button = null;
    #endregion
    /** public Members */
    #region public Members
    #endregion
}
