/*
 * Writes a name and a title into two optional labels and logs both values; a null label is left
 * alone.
 */
using UnityEngine;

public class RsUIAchieveTitleCtrl : MonoBehaviour {

    public UILabel name;
    public UILabel title;
	
    public void SetData(string _name, string _title)
    {
        RsDebug.Log(eRsDebug.ByTed, "_name : {0} / title : {1}", _name, _title);
        if (name != null)
        {
            name.text = _name;
        }
        if (title != null)
        {
            title.text = _title;
        }
    }
}
