/*
 * Runs a list of Enumerator_Func coroutines one after another and passes each one a progress
 * printer. When there are several functions, the printer is split so that function i reports into
 * slice i of N. Null entries are skipped, and the first function's ToString is kept for
 * DebugString.
 */
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 특정 함수를 실행시키는 Task
/// </summary>
public class RsTask_EnumeratorFunc : RsTask_Base
{
    private Enumerator_Func[] m_EnumeratorFunc = null;
    private string m_FuncName = null;

    public RsTask_EnumeratorFunc( params Enumerator_Func[] funcs )
    {
        // The weight is one unit per function, so three functions give 3.
        m_MyTaskAmount = funcs.Length * 1;
        m_EnumeratorFunc = funcs;

        // funcs must have at least one element, because an empty array throws here.
        if( null != funcs[0] )
            m_FuncName = funcs[0].ToString();
        else
            m_FuncName = string.Empty;
    }

    public RsTask_EnumeratorFunc( int myAmount, params Enumerator_Func[] funcs )
    {
        m_MyTaskAmount = myAmount;
        m_EnumeratorFunc = funcs;

        if( null != funcs[0] )
            m_FuncName = funcs[0].ToString();
        else
            m_FuncName = string.Empty;
    }

    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        for( int i = 0; i < m_EnumeratorFunc.Length; ++i )
        {
            if( null != m_EnumeratorFunc[i] )
            {
                RsProgressPrint childPrint = print;
                // With a single function, or with no printer, the parent printer is passed on
                // unsplit.
                if( null != print && 1 < m_EnumeratorFunc.Length )
                    childPrint = print.Split( i, i + 1, m_EnumeratorFunc.Length );

                yield return StartCoroutine( m_EnumeratorFunc[i]( childPrint ) );
            }
        }

        yield return null;
    }

    public override string DebugString()
    {
        return string.Format( "RsTask_EnumeratorFunc(), FuncName={0}", m_FuncName );
    }
}
