/*
 * Gives UI events a method that calls RsUtil.ApplicationPasue.
 */
using UnityEngine;

public class RsUIEditorPauseHandler : MonoBehaviour
{
    public void OnEditorPause()
    {
        RsUtil.ApplicationPasue();
    }
}
