using UnityEngine;

// UIButton Component 를 사용해서 만들 수 있도록 한 클래스
public class RsUICheatHandler : MonoBehaviour
{
    /// <summary>
    /// A cheat command string set per button in the inspector.
    /// </summary>
    public string cheatMessage;

    public void OnClick()
    {
        RsUIMode.WindowCheatConsole.RequestCheatCommand(cheatMessage);
    }
}
