using UnityEngine;

using ZenteDex;
using ZenteDex.GameData;

public class RsUISkinSlotHandler : MonoBehaviour
{
    public RsUIRoomSkinSlot roomSkinSlot;
    public UISprite mSprite;
    /// <summary>
    /// Never assigned here, so ResetSprite sets an empty sprite name.
    /// </summary>
    private string defaultIconName = string.Empty;
    public Type_ItemPlaceSkinType skinType;
    [HideInInspector] public bool isItemInstalled;

    public void OnClick()
    {
    }

    public bool SetSprite(string spriteName)
    {
        if (mSprite != null)
        {
            mSprite.spriteName = spriteName;
            // Marks an item as installed only when a sprite exists; without one it returns false
            // and the flag is unchanged.
            isItemInstalled = true;
            return true;
        }
        return false;
    }

    public bool ResetSprite()
    {
        // Cleared after SetSprite, which sets it whenever a sprite exists, so a reset slot
        // reports no item installed.
        bool result = SetSprite(defaultIconName);
        isItemInstalled = false;
        return result;
    }
}
