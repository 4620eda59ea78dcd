/*
 * Keeps a speech-balloon widget pinned over a world object every frame and shows a shortened
 * message in it.
 */
using UnityEngine;

public class BallonDialogCtrl : MonoBehaviour
{
    public UILabel Label_Content;
    public RsUIChildWidgetAlign Align;
    [HideInInspector]
    public GameObject BallonTransform;

    void Start () {
    }
	
	void LateUpdate () {
        if (BallonTransform != null)
        {
            this.transform.position = RsUtil.CalcWorldToNgui(BallonTransform);
        }
	}

    public void SetContent(string msg)
    {
        string text = string.Empty;
        // A 25-character message shows as its first 17 characters plus "...", 20 characters in
        // all, while 20 or fewer stay whole.
        if (msg.Length > 20)
        {
            text = msg.Substring(0, 17) + "...";
        }
        else
        {
            text = msg;
        }
        Label_Content.text = text;
        Align.ReAlign();
    }

    public void DespawnSelf()
    {
        NGUITools.DestroyImmediate(this.gameObject);
    }
}
