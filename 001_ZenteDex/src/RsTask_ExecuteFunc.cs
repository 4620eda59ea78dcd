/*
 * Calls a list of plain Void_Func callbacks in order and yields a frame after each one, which
 * spreads long lists over several frames. The given name is used only by DebugString.
 */
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 특정 함수를 실행시키는 Task
/// </summary>
public class RsTask_ExecuteFunc : RsTask_Base
{
    private string m_FuncName = null;
    private Void_Func[] m_VoidFunc = null;

    public RsTask_ExecuteFunc( int amount, string funcName, params Void_Func[] funcs )
    {
        m_MyTaskAmount = amount;
        m_FuncName = funcName;
        m_VoidFunc = funcs;
    }

    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        if( null != m_VoidFunc )
        {
            for( int i = 0; i < m_VoidFunc.Length; ++i )
            {
                // Null entries are skipped but still cost a frame, so three entries take three
                // frames plus the final one.
                if( null != m_VoidFunc[i] )
                    m_VoidFunc[i]();

                yield return null;
            }
        }

        yield return null;
    }

    public override string DebugString()
    {
        return string.Format( "RsTask_ExecuteFunc(), FuncName={0}", m_FuncName );
    }
}
