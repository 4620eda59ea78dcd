/*
 * Creates every window that belongs to the given groups, one per frame. A first pass asks the
 * window manager for each group's type list only to count the total, and it logs how long that
 * took. A second pass asks again and makes each window, reporting progress and logging the time
 * spent per window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 윈도우 그룹을 만들어 주는 Task
/// </summary>
public class RsTask_MakeWindowGroup : RsTask_Base
{
    private eRsWindowGroup[] m_MakeWindowGroups = null;

    public RsTask_MakeWindowGroup( int amountForGroup, params eRsWindowGroup[] groups )
    {
        // The weight is counted per group, so 10 per group with 3 groups gives 30. A null array
        // gives 0.
        if( null != groups )
            m_MyTaskAmount = amountForGroup * groups.Length;
        else
            m_MyTaskAmount = 0;

        m_MakeWindowGroups = groups;
    }

    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        if ( null != m_MakeWindowGroups )
        {
            int totalWindowCount = 0;
            System.DateTime startTime = System.DateTime.UtcNow;
            for ( int i = 0; i < m_MakeWindowGroups.Length; ++i )
            {
                List<eRsWindowType> windowTypeList = RsUIGlobalWindowMgr.Get.GetWindowTypeList( m_MakeWindowGroups[i] );
                totalWindowCount += windowTypeList.Count;
            }
            System.TimeSpan span = System.DateTime.UtcNow - startTime;
            RsDebug.Log( eRsDebug.Task, string.Format( "#####                 GetWindowTypeList = {0}", span.TotalSeconds ) );

            int currentWindowCount = 0;

            for( int i = 0; i < m_MakeWindowGroups.Length; ++i )
            {
                // The list is fetched again rather than kept from the first pass, so the total
                // matches the created windows only if the manager returns the same lists both
                // times.
                List<eRsWindowType> windowTypeList = RsUIGlobalWindowMgr.Get.GetWindowTypeList( m_MakeWindowGroups[i] );

                foreach( eRsWindowType winType in windowTypeList )
                {
                    startTime = System.DateTime.UtcNow;
                    RsUIGlobalWindowMgr.Get.MakeWindow( winType );

                    // Progress is reported before the count goes up, so it runs from 0 to
                    // (total-1)/total and never reaches 1 here. For example, 4 windows give 0,
                    // 0.25, 0.5 and 0.75.
                    if( null != print )
                        print.Output( (float)currentWindowCount / (float)totalWindowCount );

                    currentWindowCount++;
                    yield return new WaitForEndOfFrame();
                    // The measured span includes the end-of-frame wait, not only MakeWindow.
                    span = System.DateTime.UtcNow - startTime;
                    RsDebug.Log( eRsDebug.Task, string.Format( "#####                 MakeWindow = {0}, time = {1}", winType.ToString(), span.TotalSeconds ) );
                }
            }
        }

        yield return null;
    }

    public override string DebugString()
    {
        string groups = string.Empty;

        foreach ( eRsWindowGroup group in m_MakeWindowGroups )
        {
            if ( groups.Length > 0 )
                groups += ", ";

            groups += group.ToString();
        }

        return string.Format( "RsTask_MakeWindowGroup(), WindowGroup={0}", groups );
    }
}
