/*
 * Dress tab button that sends its skin type to the dress room window if shown, otherwise to the
 * dye window, else nothing.
 */
using ZenteDex.GameData;
using UnityEngine;

public class RsUIDressTabHandler : MonoBehaviour
{
    public Type_ItemCharSkinType SelectSkin;

    public void SelectSkinType()
    {
        if(RsUIMode.WindowDressRoom.IsShowWindow == true)
            RsUIMode.WindowDressRoom.SelectSkinType(SelectSkin);
        else if(RsUIMode.WindowDyeMain.IsShowWindow == true)
            RsUIMode.WindowDyeMain.SelectSkinType(SelectSkin);
    }
}
