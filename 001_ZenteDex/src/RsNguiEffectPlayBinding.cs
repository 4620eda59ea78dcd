/*
 * Starts or stops particle playback on this GameObject through an RsEffectControl component,
 * driven by a bool from the base binding class.
 */
using EZData;
using UnityEngine;


public class RsNguiEffectPlayBinding : NguiBooleanBinding
{

    /**************************************************
    * Public Methods
    **************************************************/
    #region Unity Event Function
    #endregion

    protected override void ApplyNewValue(bool newValue) {
        // The control is looked up on every call and added when missing, so the object need not
        // carry one beforehand.
        EffectControl = gameObject.GetComponent<RsEffectControl>();
        if(EffectControl == null) {
            EffectControl = gameObject.AddComponent<RsEffectControl>();
        }

        if (newValue)
        {
            RsUtil.SetActive(this.gameObject, true);
            // Stopping before playing restarts the effect from the beginning even if it was
            // already running.
            EffectControl.StopParticles();
            EffectControl.PlayParticles();
        }
        else
        {
            // On false only looping effects are stopped; others are left to finish.
            if (EffectControl.IsLoopEffect)
            {
                EffectControl.StopParticles();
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
    private RsEffectControl EffectControl = null;

    #endregion
    /** public Members */
    #region public Members
    #endregion
}
