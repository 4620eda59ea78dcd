/*
 * Prepares account creation. It loads the prologue, builds each window listed for the
 * AccountCreate UI mode, and then spawns a character for the account-create context and despawns
 * it at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RsTask_LoadingPrologue : RsTask_Base
{
    public RsTask_LoadingPrologue()
    {
    }

    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        RsPrologueMgr.Get.LoadPrologue();

        RsUIModeData modeData = RsUIGlobalWindowMgr.Get.GetModeData( eRsUIMode.AccountCreate, false );
        if ( modeData != null )
        {
            int nMax = modeData.ShowWindowInfos.Length;
            int n = 0;

            foreach ( RsUIModeWindowInfo info in modeData.ShowWindowInfos )
            {
                RsUIGlobalWindowMgr.Get.MakeWindow( info.WindowType );

                n++;

                // Window creation fills 0 to 80 percent of progress, so 2 of 5 windows gives 0.32.
                // The last 20 percent is set only after the character step.
                if ( null != print )
                    print.Output( (float)n / (float)nMax * 0.8f );

                yield return true;
            }
        }

        RsObjectChar objChar = RsGlobalUserMgr.Get.SpawnCharacter( ZenteDex.GameContext.CDAccountCreate.Get, true );
        RsGlobalUserMgr.Get.DespawnCharacter( objChar );

        if ( null != print )
            print.Output( 1f );

        yield return new WaitForEndOfFrame();
    }
}
