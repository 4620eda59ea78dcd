/*
 * Shows the activate objects and hides the deactivate objects when a bool from the base binding
 * class is true, and does the reverse when it is false.
 */
using System.Collections.Generic;
using EZData;
using UnityEngine;
public class RsNguiToggleBinding : NguiBooleanBinding
{
    /**************************************************
    * Public Methods
    **************************************************/
    /** Unity Event Function */
    #region Unity Event Function
    #endregion

    protected override void ApplyNewValue(bool newValue) {
        // Each entry in activate follows the value and each in deactivate takes its opposite, so
        // an object in both lists ends in the deactivate state.
        for(int i = 0; i < this.activate.Count; i++) {
            RsUtil.SetActiveWithTweenPlayer(this.activate[i], newValue);
        }
        for(int i = 0; i < this.deactivate.Count; i++) {
            RsUtil.SetActiveWithTweenPlayer(this.deactivate[i], !newValue);
        }
    }
    /** public Members */
    #region public Members
    public List<GameObject> activate;
    public List<GameObject> deactivate;
    #endregion
    public bool SetToggleByEditor(bool newValue)
    {
        return true;
    }
}
