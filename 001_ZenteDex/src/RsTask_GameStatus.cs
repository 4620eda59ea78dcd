/*
 * Switches the global game status to the value given at construction and then ends at once,
 * without yielding a frame.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 게임의 상태(Login, MainRoom 등)를 바꾸어주는 Task
/// </summary>
public class RsTask_GameStatus : RsTask_Base
{
    private eRsGameStatus m_GameStatus;

    public RsTask_GameStatus( eRsGameStatus status, int myAmount = 1, int childAmount = 1000 )
    {
        m_MyTaskAmount = myAmount;
        m_ChildTaskAmount = childAmount;
        m_GameStatus = status;
    }

    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        // The assignment goes through the manager's CurrentStatus setter. The yield break that
        // follows ends the coroutine in the same step.
        RsGlobalGameStatusMgr.Get.CurrentStatus = m_GameStatus;

        yield break;
    }

    public override string DebugString()
    {
        return string.Format( "RsTask_GameStatus = {0}", m_GameStatus );
    }
}
