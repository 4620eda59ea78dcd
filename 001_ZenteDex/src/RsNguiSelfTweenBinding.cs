using EZData;
using UnityEngine;


public class RsNguiSelfTweenBinding : NguiBooleanBinding
{
    /**************************************************
    * Public Methods
    **************************************************/
    /** Unity Event Function */
    #region Unity Event Function
    #endregion
    protected override void ApplyNewValue(bool newValue) {
        // Shows or hides this object through its tween player rather than setting it active
        // directly.
        RsUtil.SetActiveWithTweenPlayer(gameObject, newValue);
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
