/*
 * Plays a looping sequence of dialog balloons above this object. Start launches the coroutine only
 * when TextList has entries. Each round waits for the field balloon panel to exist, waits
 * StartWaitSeconds, then shows each line for its DisplaySeconds, closes it and pauses WaitSeconds.
 * It repeats forever.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class RsUIDialogBalloonHandler : MonoBehaviour
{
    public float StartWaitSeconds = 10f;
    public List<RsUIDialogData> TextList = new List<RsUIDialogData>();

    public void Start()
    {
        if (TextList.Count > 0)
        {
            StartCoroutine(_PlayDialog());
        }
    }

    private IEnumerator _PlayDialog()
    {
        while (true)
        {
            if (RsUIPanelFieldBalloon.Get != null)
            {
                yield return new WaitForSeconds(StartWaitSeconds);

                foreach (var data in TextList)
                {
                    var BalloonInfo = RsUIPanelFieldBalloon.Get.AddDialogBalloon(this, data.DisplayText);
                    
                    // If the panel returns no balloon, the line is skipped with no display or wait
                    // time.
                    if(BalloonInfo != null)
                    {
                        yield return new WaitForSeconds(data.DisplaySeconds);

                        RsUIPanelFieldBalloon.Get.CloseBalloon(BalloonInfo);

                        yield return new WaitForSeconds(data.WaitSeconds);
                    }
                }
            }
            else
            {
                // Waits a frame and checks again until the balloon panel exists.
                yield return null;
            }
        }
    }
}

/// <summary>
/// Serializable so each line's text and timings can be edited in the inspector.
/// </summary>
[System.Serializable]
public class RsUIDialogData
{
    public string DisplayText = string.Empty;
    public float DisplaySeconds = 5f;
    public float WaitSeconds = 1f;
}
