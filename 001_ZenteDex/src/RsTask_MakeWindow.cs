/*
 * Creates a fixed list of window types through the global window manager, one per frame. After
 * each window it reports i+1 over the total, so 2 of 4 windows made gives 0.5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 윈도우를 만들어 주는 Task
/// </summary>
public class RsTask_MakeWindow : RsTask_Base
{
    private eRsWindowType[] m_MakeWindowTypes = null;

    public RsTask_MakeWindow( int amount, bool editorPause, params eRsWindowType[] winTypes )
    {
        m_MyTaskAmount = amount;
        m_MakeWindowTypes = winTypes;
    }

    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        if ( null != m_MakeWindowTypes )
        {
            for ( int i = 0; i < m_MakeWindowTypes.Length; ++i )
            {
                RsUIGlobalWindowMgr.Get.MakeWindow( m_MakeWindowTypes[i] );

                if ( null != print )
                    print.Output( (float)(i + 1) / (float)m_MakeWindowTypes.Length );

                // Waiting for the end of the frame between windows spreads the creation cost
                // across frames.
                yield return new WaitForEndOfFrame();
            }
        }

        yield return null;
    }

    public override string DebugString()
    {
        // Joins the window type names with commas, so two types give "X, Y".
        string types = string.Empty;

        foreach ( eRsWindowType type in m_MakeWindowTypes )
        {
            if ( types.Length > 0 )
                types += ", ";

            types += type.ToString();
        }

        return string.Format( "RsTask_MakeWindow(), WindowType={0}", types );
    }
}
