/*
 * Turns grayscale on or off for this GameObject through RsUtil.SetGrayScale, driven by a bool from
 * the base binding class.
 */
using EZData;
using UnityEngine;
public class RsNguiGrayscaleBinding : NguiBooleanBinding
{
    /**************************************************
    * Public Methods
    **************************************************/
    /** Unity Event Function */
    #region Unity Event Function
    #endregion

    protected override void ApplyNewValue(bool newValue) {
        // The third argument is the negation of ApplyChildAll, so leaving ApplyChildAll false
        // passes true.
        RsUtil.SetGrayScale(gameObject, newValue, !ApplyChildAll);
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
    public bool ApplyChildAll = false;
    #endregion
}
