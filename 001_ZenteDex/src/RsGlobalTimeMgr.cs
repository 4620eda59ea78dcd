/*
 * Keeps one lazily created, scene-persistent manager that controls Unity's global Time.timeScale.
 * Each slowdown request added through AddTimeScale runs on its own Stopwatch. Every
 * UpdateTimeScale pass drops the expired requests and applies the smallest scale still active. A
 * system-menu pause forces the scale to zero. Update also ticks the field depth checker and the
 * CDTimer timers each frame, and Clear resets both the slowdown list and the timers.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;

using ZenteDex;
using ZenteDex.Network;
using ZenteDex.GameContext;

public class RsGlobalTimeMgr : MonoBehaviour
{
	static RsGlobalTimeMgr m_Instance = null;
	/// <summary>
	/// The first access creates the object and also adds RsGlobalHeapValueTick to it. Once
	/// OnApplicationQuit has cleared m_IsAllowMake, a null instance is not recreated during
	/// shutdown: Get logs an error and returns null.
	/// </summary>
	static public RsGlobalTimeMgr Get
	{
		get
		{
		    if( m_Instance == null )
		    {
		        if( m_IsAllowMake == true )
		        {
					GameObject gameObj = new GameObject();
					gameObj.name = "RsGlobalTimeMgr" ;
					
					gameObj.AddComponent<RsGlobalTimeMgr>();
					gameObj.AddComponent<RsGlobalHeapValueTick>();

					m_Instance = gameObj.GetComponent<RsGlobalTimeMgr>();
					DontDestroyOnLoad(gameObj);
		        }
				else
				{
					RsDebug.LogError( eRsDebug.Singleton, "RsGlobalTimeMgr.Get Failed.[ IsAllowMake == false ]" );
				}
			}
			return m_Instance;
		}
	}
	static public bool IsInstancing
	{
		get{ return ( m_Instance != null ? true : false ); }
	}
	

	public void Init()
	{
		PauseBySystemMenu = false;
	}
	
	static bool m_IsAllowMake = true;
	void OnApplicationQuit()
	{
		m_IsAllowMake = false;
	
		if( m_Instance == this )
			m_Instance = null;
	}
	
	public void OnDestroy()
	{
		if( m_Instance == this )
			m_Instance = null;
	}
	
	bool m_PauseBySystemMenu = false;
	public bool PauseBySystemMenu
	{
		get{ return m_PauseBySystemMenu; }
		set
		{
			if( m_PauseBySystemMenu != value )
			{
				m_PauseBySystemMenu = value;
				UpdateTimeScale();
			}
		}
	}
	
	List<RsTimeScaleInfo> m_GlobalTimeScaleList = new List<RsTimeScaleInfo>();
	List<RsTimeScaleInfo> m_GlobalTimeScaleRemoveList = new List<RsTimeScaleInfo>();
	
	public void AddTimeScale(float Seconds, float TimeScale)
	{
		// Only requests with a positive duration and a scale below 1 are kept, since a scale of 1
		// or more could never lower the minimum computed in UpdateTimeScale.
		if( Seconds > 0.0f && TimeScale < 1.0f )
		{
			m_GlobalTimeScaleList.Add(new RsTimeScaleInfo(Seconds, TimeScale));
			UpdateTimeScale();
		}
	}
	
	void UpdateTimeScale()
	{
		// A pause takes precedence over the list, and the list is not pruned on this path. Because
		// Stopwatch counts real time, entries can expire while paused and are dropped on the next
		// unpaused pass.
		if( m_PauseBySystemMenu == true )
		{
			Time.timeScale = 0;
		}
		else if( m_GlobalTimeScaleList != null && m_GlobalTimeScaleList.Count > 0 )
		{
			float fScale = 1.0f;
			bool bExistRemove = false;
			m_GlobalTimeScaleRemoveList.Clear();
			// The minimum over the requests that have not expired wins. For example, with active
			// scales 0.5 and 0.2 the game runs at 0.2. Once the 0.2 request's seconds pass, the
			// next frame gives 0.5, and with the list empty the scale returns to 1.0.
			foreach( RsTimeScaleInfo Element in m_GlobalTimeScaleList )
			{
				if( Element != null )
				{
					if( Element.IsComplete() == true )
					{
						m_GlobalTimeScaleRemoveList.Add( Element );
						bExistRemove = true;
					}
					else if( Element.m_Scale < fScale )
					{
						 fScale = Element.m_Scale;
					}
				}
			}
			
			foreach( RsTimeScaleInfo Element in m_GlobalTimeScaleRemoveList )
				m_GlobalTimeScaleList.Remove( Element );
			m_GlobalTimeScaleRemoveList.Clear();
			
			if( bExistRemove == true )
				UpdateTimeScale();
			
			Time.timeScale = fScale;
		}
		else
		{
			Time.timeScale = 1.0f;
		}
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		RsFieldDepthChecker.UpdateSettingDepth();
		
		// Timer Check
		CDTimer.UpdateTimers();
		
		UpdateTimeScale();
	}
	
	public void Clear()
	{
		m_GlobalTimeScaleList.Clear();
		UpdateTimeScale();
		
		CDTimer.ClearTimers();
	}
}

/// <summary>
/// A single slowdown request. Its Stopwatch starts in the constructor, so the duration counts from
/// the AddTimeScale call in real time and is not stretched by the slowed Time.timeScale itself.
/// </summary>
public class RsTimeScaleInfo
{
	public float m_Seconds;
	public  Stopwatch m_Stopwatch;
	public  float m_Scale = 1.0f;
	public RsTimeScaleInfo(float seconds, float scale)
	{
		m_Seconds = seconds;
		m_Scale = scale;
		m_Stopwatch = Stopwatch.StartNew();
	}
	
	public bool IsComplete()
	{
		// Elapsed milliseconds are converted to seconds and must strictly exceed the limit: 1500
		// ms gives 1.5 > 1.0, so a 1-second request is complete.
		if( (m_Stopwatch.ElapsedMilliseconds / 1000.0f) > m_Seconds )
			return true;
		return false;
	}
}
