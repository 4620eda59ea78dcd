/*
 * Owns the game-data singleton that loads the SQL-backed data tables through its
 * DBC_SQL_Table_List and routes the SQLite manager's log output into RsDebug. In play mode, Get
 * creates the instance from a prefab in the Singleton_GameData bundle and keeps it across scenes.
 * The caller must then call Init, which picks the text language, installs the log callbacks and
 * reloads all tables. Clear, reached from OnDestroy and OnApplicationQuit, empties the table list
 * and the shared RsSqliteDBMgr and drops the static instance.
 */
using System;
using UnityEngine;
using ZenteDex.GameData;

/// <summary>
/// ExecuteInEditMode lets Unity call OnDestroy in the editor as well, so Clear can also run outside
/// play mode.
/// </summary>
[Serializable, ExecuteInEditMode]
public class RsGameDataMgr : MonoBehaviour
{
    //-----------------------------------------------------------------------------------------
    #region 기본 변수들
    private static RsGameDataMgr m_Instance = null;
    /// <summary>
    /// Turned off on application quit so Get stops recreating the manager while objects are torn
    /// down.
    /// </summary>
    private static bool m_IsAllowMake = true;
    private bool m_bInit = false;


	public DBC_SQL_Table_List   m_DBC_SQL_List = new DBC_SQL_Table_List(); 

    public static bool IsInstancing { get { return m_Instance != null ? true : false; } }
    #endregion

    public static RsGameDataMgr Get
    {
        get // 게임 플레이 모드.
        {
            // Outside play mode Get only logs and returns whatever m_Instance already holds, which
            // can be null.
            if (!Application.isPlaying)
            {
                RsDebug.LogError(eRsDebug.Singleton, "RsGameDataMgr.Get() Don't Use Editor Mode !!!");
            }
            else if (null == m_Instance)
            {
                if (m_IsAllowMake)
                {
					GameObject go = RsUtil.PrefabToGameObject("RsGameDataMgr", eBundleNameType.Singleton_GameData, false);
					if(go == null)
					{
						RsDebug.LogError(eRsDebug.Singleton, "RsGameDataMgr Prefab Find Failed!!!!!");
					}
					else
					{
						m_Instance = go.GetComponent<RsGameDataMgr>();

						if( m_Instance == null )
						{
							RsDebug.LogError(eRsDebug.Singleton, "RsGameDataMgr Component find Failed !!!!");
						}
						else
						{
							DontDestroyOnLoad(go);
						}
					}
					
					if (m_Instance != null)
					{
						// A freshly created instance starts uninitialised, so Init must follow Get
						// before any table is usable.
						m_Instance.m_bInit = false;
					}
                }
                else
                {
                    RsDebug.LogError(eRsDebug.Singleton, "RsGameDataMgr.Get Failed.[ IsAllowMake == false ]");
                }
            }
            return m_Instance;
        }
    }

    public void OnDestroy()
    {
        Clear();
    }

    public void OnApplicationQuit()
    {
        m_IsAllowMake = false;
        Clear();
    }

    public void Clear()
    {
        RsDebug.LogWarning( eRsDebug.GameData, "RsGameDataMgr Clear!!!!!" );

		if(m_DBC_SQL_List != null)
		{
			m_DBC_SQL_List.Clear();
		}
		
		// RsSqliteDBMgr is shared, so this also clears tables that RsFreeBundleDataManager
		// registered there.
		if(RsSqliteDBMgr.Instance != null)
		{
			RsSqliteDBMgr.Instance.Clear();
		}
		
		
        // Only the registered instance nulls the static reference, so destroying a stray copy
        // leaves the live singleton reachable.
        if (m_Instance == this)
        {
            m_Instance = null;
        }

        m_bInit = false;
    }

    public void Init()
    {
        if (!m_bInit)
        {
            RsDebug.LogWarning(eRsDebug.GameData, "RsGameDataMgr Init!!!!!");

			switch ( Application.systemLanguage )
			{
			case SystemLanguage.Korean:
				RsLanguage.CurrentLanguage = RsLanguage.eDefine._Kor;
				break;
			case SystemLanguage.Japanese:
				RsLanguage.CurrentLanguage = RsLanguage.eDefine._Jpn;
				break;
			// Any system language other than Korean or Japanese selects English.
			default:
				RsLanguage.CurrentLanguage = RsLanguage.eDefine._Eng;
				break;
			}

            RsSqliteDBMgr.m_LogFunc_Normal = new RsSqliteDBMgr.Func_Log(LogNormal);
            RsSqliteDBMgr.m_LogFunc_Warning = new RsSqliteDBMgr.Func_Log(LogWarning);
            RsSqliteDBMgr.m_LogFunc_Error = new RsSqliteDBMgr.Func_Log(LogError);
            
            // Set before loading, so a repeated Init only logs a warning even if the load is still
            // running or failed; Clear resets it.
            m_bInit = true;

            float startTime = Time.realtimeSinceStartup;
			
			// Clearing first makes a reload after Clear start from an empty table list.
			m_DBC_SQL_List.Clear();
			m_DBC_SQL_List.LoadAll();

            float endTime = Time.realtimeSinceStartup;
			
            RsDebug.Log("////////////////////////////////////////////////////////////////////////////////");
			RsDebug.Log(string.Format("SQL Load Seconds : {0}", endTime - startTime));
            RsDebug.Log("////////////////////////////////////////////////////////////////////////////////");
        }
        else
        {
            RsDebug.LogWarning(eRsDebug.GameData, "RsGameDataMgr Already Init!!!!!");
        }
    }


    public static void LogNormal(string error)
    {
        RsDebug.Log(eRsDebug.GameData, error);
    }

    public static void LogWarning(string error)
    {
        RsDebug.LogWarning(eRsDebug.GameData, error);
    }

    public static void LogError(string error)
    {
        RsDebug.LogError(eRsDebug.GameData, error);
    }

    /// <summary>
    /// Calls GetAll on the table list; unlike Init, it neither clears first nor checks m_bInit.
    /// </summary>
    public void LoadAll()
    {
		m_DBC_SQL_List.GetAll();
    }
}
