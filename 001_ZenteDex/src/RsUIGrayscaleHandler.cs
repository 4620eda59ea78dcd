/*
 * Methods for UI events that turn grayscale on, turn it off or toggle it on this object. The Self_
 * methods pass false and the All_ methods pass true as the last argument of RsUtil.SetGrayScale.
 * Each public method runs its matching protected Invoke_ method at once when WaitSeconds is zero
 * or less. Otherwise it schedules that method through Unity's Invoke after WaitSeconds. Invoke
 * finds the method by its name string, so renaming an Invoke_ method breaks only the delayed path,
 * and only at run time.
 */
using UnityEngine;

using ZenteDex;

public class RsUIGrayscaleHandler : MonoBehaviour
{
    /// <summary>
    /// Delay in seconds. A value of zero or below means the change happens immediately.
    /// </summary>
    public float WaitSeconds = 0;

    public void Self_GrayScale_Toggle ()
    {
        if (WaitSeconds <= 0) {
            Invoke_Self_GrayScale_Toggle();
        }
        else {
            Invoke( "Invoke_Self_GrayScale_Toggle", WaitSeconds );
        }
    }
    
    /// <summary>
    /// The current state is read when this runs, not when the toggle was requested. If the object
    /// was on at the request but turned off before a delayed call ran, the toggle turns it back on.
    /// </summary>
    protected void Invoke_Self_GrayScale_Toggle ()
    {
        RsUtil.SetGrayScale( gameObject, ! RsUtil.IsGrayScale( gameObject ), false );
    }
    
    public void Self_GrayScale_On ()
    {
        if (WaitSeconds <= 0) {
            Invoke_Self_GrayScale_On();
        }
        else {
            Invoke( "Invoke_Self_GrayScale_On", WaitSeconds );
        }
    }
    
    protected void Invoke_Self_GrayScale_On ()
    {
        RsUtil.SetGrayScale( gameObject, true, false );
    }
    
    public void Self_GrayScale_Off ()
    {
        if (WaitSeconds <= 0) {
            Invoke_Self_GrayScale_Off();
        }
        else {
            Invoke( "Invoke_Self_GrayScale_Off", WaitSeconds );
        }
    }
    
    protected void Invoke_Self_GrayScale_Off ()
    {
        RsUtil.SetGrayScale( gameObject, false, false );
    }
    
    public void All_GrayScale_Toggle ()
    {
        if (WaitSeconds <= 0) {
            Invoke_All_GrayScale_Toggle();
        }
        else {
            Invoke( "Invoke_All_GrayScale_Toggle", WaitSeconds );
        }
    }
    
    /// <summary>
    /// The state to invert is read from this object alone, even though the change is applied with
    /// the All_ flag.
    /// </summary>
    protected void Invoke_All_GrayScale_Toggle ()
    {
        RsUtil.SetGrayScale( gameObject, ! RsUtil.IsGrayScale( gameObject ), true );
    }
    
    public void All_GrayScale_On ()
    {
        if (WaitSeconds <= 0) {
            Invoke_All_GrayScale_On();
        }
        else {
            Invoke( "Invoke_All_GrayScale_On", WaitSeconds );
        }
    }
    
    protected void Invoke_All_GrayScale_On ()
    {
        RsUtil.SetGrayScale( gameObject, true, true );
    }
    
    public void All_GrayScale_Off ()
    {
        if (WaitSeconds <= 0) {
            Invoke_All_GrayScale_Off();
        }
        else {
            Invoke( "Invoke_All_GrayScale_Off", WaitSeconds );
        }
    }
    
    protected void Invoke_All_GrayScale_Off ()
    {
        RsUtil.SetGrayScale( gameObject, false, true );
    }
}
