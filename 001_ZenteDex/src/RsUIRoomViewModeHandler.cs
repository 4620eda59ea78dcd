/*
 * Sets the object manager's view mode to this button's type when clicked, but ignores clicks while
 * a tutorial is running.
 */
using UnityEngine;

using ZenteDex;
using ZenteDex.GameData;

//RoomEdit창에 있는 버튼의 핸들러
public class RsUIRoomViewModeHandler : MonoBehaviour
{
    public RoomViewModeButtonType type;

    public void OnClick()
    {
        if (!Constants.IsStartTutorial)
        { 
            ObjectManager.instance.SetViewMode(type);
        }
    }
}
