using UnityEngine;

public class RsUIListViewHashtag : MonoBehaviour
{
    /// <summary>
    /// The label's current text is passed as-is as the search tag when the row is clicked.
    /// </summary>
    public UILabel laTag;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void OnClick()
    {
        RsUIMode.WindowTimelineHashTagResult.Open(laTag.text);
    }
}
