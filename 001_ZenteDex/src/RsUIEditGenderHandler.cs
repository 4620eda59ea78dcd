/*
 * Sends its configured gender tab type to the profile edit window when invoked.
 */
using ZenteDex.GameData;
using ZenteDex.Network;
using UnityEngine;

public class RsUIEditGenderHandler : MonoBehaviour
{
    public RsFriendInfo.eGender m_TabType;

    public void UpdateTabByType()
    {
        RsUIMode.WindowProfileEdit.UpdateGenderTabByType(m_TabType);
    }    
}
