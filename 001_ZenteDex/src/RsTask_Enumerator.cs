/*
 * Wraps an existing IEnumerator as a task: the routine runs to completion as a nested coroutine,
 * and then the progress printer, if one is given, is set to full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// yield 구문을 실행시키는 Task
/// </summary>
public class RsTask_Enumerator : RsTask_Base
{
    private IEnumerator m_Routine = null;
    private string m_Name = string.Empty;

    public RsTask_Enumerator(IEnumerator routine, int amount = 100, int childAmount = 0)
    {
        // The routine's ToString is kept only for DebugString. A null routine throws here, in the
        // constructor.
        m_Name = routine.ToString();
        m_MyTaskAmount = amount;
        m_ChildTaskAmount = childAmount;

        m_Routine = routine;
    }

    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        yield return StartCoroutine( m_Routine );

        if( null != print )
            print.Output( 1f );
    }

    public override string DebugString()
    {
        return string.Format( "RsTask_Enumerator() = {0}", m_Name );
    }
}
