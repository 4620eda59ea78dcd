/*
 * Loads a scene by name through SceneManager.LoadSceneAsync, either replacing the open scenes or
 * adding to them. The async operation and the printer are kept in fields, so ProgressOutput, which
 * is called separately, can report load progress while _DoTask waits on the operation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 레벨을 로딩하는 Task
/// Resources / Scene 안에 있어야 한다.
/// </summary>
public class RsTask_LoadingScene : RsTask_Base
{
    /// <summary>
    /// This protected parameterless constructor lets subclasses set the fields themselves.
    /// </summary>
    protected RsTask_LoadingScene()
    {
    }

    public RsTask_LoadingScene( string levelname, bool bAddtive, int myAmount, int childAmount )
    {
        m_MyTaskAmount = myAmount;
        m_ChildTaskAmount = childAmount;
        m_LevelName = levelname;
        m_Additive = bAddtive;
    }

    public override IEnumerator _DoTask( RsProgressPrint print )
    {
        m_ProgressPrint = print;
        m_Async = null;

        if ( !m_Additive )
            m_Async = SceneManager.LoadSceneAsync( m_LevelName, LoadSceneMode.Single );
        else
            m_Async = SceneManager.LoadSceneAsync( m_LevelName, LoadSceneMode.Additive );

        // A null operation is only logged. Yielding null then just waits one frame and the task
        // goes on.
        if ( null == m_Async )
            Debug.LogError( "RsTask_LoadingSceneWithAssetBundle() -> LoadLevelAsync Error!!!" );

        yield return m_Async;
        yield return new WaitForEndOfFrame();
        yield return null;
    }

    public override void ProgressOutput()
    {
        // Before _DoTask starts, m_Async is null and nothing is reported. Clamp01 keeps the value
        // within 0 to 1.
        if ( null != m_Async && null != m_ProgressPrint )
            m_ProgressPrint.Output( Mathf.Clamp01( m_Async.progress ) );
    }

    public override string DebugString()
    {
        return string.Format( "RsTask_LoadingScene(), LevelName={0}", m_LevelName );
    }

    protected string m_LevelName;
    protected AsyncOperation m_Async;
    protected RsProgressPrint m_ProgressPrint;
    protected bool m_Additive;
}
