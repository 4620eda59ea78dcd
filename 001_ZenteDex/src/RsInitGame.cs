/*
 * Moves the global game status from None to InitGame when this component wakes. A status that is
 * already set is left as it is, and Start does nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class RsInitGame : MonoBehaviour
{
    ///////////////////////////////////////////////////////////////////////////////////////////////////
    // ctor & dtor

    void Awake()
    {
        //Application Init & BG Loading
        if (RsGlobalGameStatusMgr.Get.CurrentStatus == eRsGameStatus.None)
        {
            RsGlobalGameStatusMgr.Get.CurrentStatus = eRsGameStatus.InitGame;
        }
    }

    void Start()
    {

    }

} // end of RsInitGame
