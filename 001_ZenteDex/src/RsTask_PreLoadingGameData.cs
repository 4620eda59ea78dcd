/*
 * Initialises the tween, UI sound, game data, prefab pool and net game data managers in that
 * order. It yields a frame after each one and raises progress in steps of 0.2 up to 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RsTask_PreLoadingGameData : RsTask_Base
{
    public RsTask_PreLoadingGameData( int taskamount )
    {
        m_MyTaskAmount = taskamount;
    }

    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        // Progress is written after the frame wait, so each step shows up one frame after its work
        // is done.
        RsUITweenAnimManager.Get.Init();
        yield return null;
        if ( null != print ) print.Output( 0.2f );

        RsUISoundManager.Get.Init();
        yield return null;
        if ( null != print ) print.Output( 0.4f );

        RsGameDataMgr.Get.LoadAll();
        yield return null;
        if ( null != print ) print.Output( 0.6f );

        RsPrefabPool.Get.Init();
        yield return null;
        if ( null != print ) print.Output( 0.8f );

        RsNetGameData.Get.Init();
        yield return null;
        if ( null != print ) print.Output( 1f );
    }

    public override string DebugString()
    {
        return string.Format( "RsTask_PreLoadingGameData()" );
    }
}
