/*
 * Field balloon that sets its label text and then, if an align component is assigned, realigns the
 * child widgets.
 */
using UnityEngine;

public class RsUIDialogFieldBalloon : RsUIFieldBalloon
{
    public UILabel text;

    public RsUIChildWidgetAlign Align;

    public void SetText(string str)
    {
        RsUtil.SetLabelText(text, str);

        if(Align != null)
        {
            Align.ReAlign();
        }
    }
}
