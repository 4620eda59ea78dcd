/*
 * Switches the field into a panorama view by hiding all UI once the player has not pressed for
 * PanoramaDelay seconds, and leaves it on the next press. Update drives this only while
 * StartPanorama is set, no tutorial runs and the game status is playing; entry also needs the
 * default UI mode and no open window outside the default set. Entering records the view mode,
 * hides the balloon and indicator panels and begins HideAll mode. PanoramaOff reverses each step
 * and queues a task to reapply the view mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class RsPanoramaManager: MonoBehaviour
{
	static RsPanoramaManager instance = null;
	public static RsPanoramaManager GET { get { return instance; } }

	/// <summary>
	/// Idle seconds before Update tries to enter panorama, compared against Time.time -
	/// lastTouchTime.
	/// </summary>
	public float						PanoramaDelay;
	public bool							StartPanorama		= false;
	public Camera						CaptureCamera		= null;

	/// <summary>
	/// Window types shown by default in Default mode; entry is refused if any open window is not in
	/// this list.
	/// </summary>
	List<eRsWindowType> defaultWindows						 = new List<eRsWindowType>();
	eRsWindowType defaultWindowType							 = eRsWindowType.None;
	bool onPanorama											 = false;
	/// <summary>
	/// When set, presses within 0.1 s after lastTouchTime do not end the panorama.
	/// </summary>
	bool isDobleClick										 = false;
	/// <summary>
	/// Time of the last press or mode change; while it is 0, the idle timer cannot fire.
	/// </summary>
	float lastTouchTime										 = 0.0f;
	ViewModeType lastViewMode								 = ViewModeType.FIELD;

	void Awake()
	{
		instance											 = this;
		// The idle panorama starts enabled for every network kind except Valrinor.
		if(RsNetwork.Get.Kind != eRsNetworkKind.Valrinor)
		{
			StartPanorama									 = true;
			lastTouchTime									 = Time.time;
		}
	}

	void OnDestroy()
	{
		// Clears the singleton only if it still points here, so a newer instance keeps its
		// reference.
		if (instance == this)
		{
			instance = null;
		}
	}

	public void SetStartPanorama()
	{
		StartPanorama										 = true;
		lastTouchTime										 = Time.time;
	}

	public void StopPanrama()
	{
		StartPanorama										 = false;
		lastTouchTime										 = Time.time;
	}

	void Update()
	{
		if(true == StartPanorama && false == Constants.IsStartTutorial && RsGlobalGameStatusMgr.Get.CurrentStatusIsPlaying)
		{
			if(false == onPanorama) 
			{
				// Holding the button keeps resetting the idle timer, so the delay counts from
				// release.
				if(true == Input.GetMouseButton(0)) 
				{
					lastTouchTime							 = Time.time;
				}

				float interval								 = Time.time - lastTouchTime;
				// E.g. with PanoramaDelay 30 and the last touch at t=100, the first attempt
				// happens on the first frame after t=130.
				if(lastTouchTime > 0 && interval > PanoramaDelay)
				{
					PanoramaOn(false);
				}
			} 
			else if(true == Input.GetMouseButton(0))
			{
				if(false == isDobleClick)
				{
					PanoramaOff();
				}
				else
				{
					// PanoramaOn(true) sets lastTouchTime to now, so entering at t=10 ignores
					// presses until t=10.1 and the entering press does not exit at once.
					if(Time.time - lastTouchTime > 0.1f)
					{
						PanoramaOff();
					}
				}
			}
		}
	}

	public void PanoramaOn(bool isDobleClick)
	{
		this.isDobleClick = isDobleClick;
		// The else branch resets the idle timer, so a refused attempt waits another PanoramaDelay.
		if(false == Constants.IsStartTutorial && RsUIMode.Default == RsUIMode.Current && false == onPanorama && RsGlobalGameStatusMgr.Get.CurrentStatusIsPlaying) 
		{
			RsUIModeData m_ModeData								 = RsUIGlobalWindowMgr.Get.GetModeData(RsUIMode.Default, false);
			defaultWindows.Clear();
			// Rebuilds the default window list on every call, skipping duplicates.
			for(int aa = 0; aa < m_ModeData.ShowWindowInfos.Length; ++aa)
			{
				if(false == defaultWindows.Contains(m_ModeData.ShowWindowInfos[aa].WindowType) && m_ModeData.ShowWindowInfos[aa].IsDefaultShow)
				{
					defaultWindows.Add(m_ModeData.ShowWindowInfos[aa].WindowType);
				}
			}

			bool activeWindow									 = true;
            List<eRsWindowType> m_ShowWindows                    = RsUIGlobalWindowMgr.Get.GetShowWindowList(); 
			// A single open window outside the default set cancels entry, and the idle timer is
			// left as it was.
			for(int aa = 0; aa < m_ShowWindows.Count; ++aa)
			{
				if(false == defaultWindows.Contains(m_ShowWindows[aa]))
				{
					activeWindow								 = false;
				}
			}
			if(false == activeWindow)
			{
				return;
			}

			lastTouchTime										 = Time.time;
			onPanorama											 = true;
			// Saved so PanoramaOff can put the same view mode back.
			lastViewMode										 = ObjectManager.instance.CurrentViewMode;

			if(null != RsUIPanelFieldBalloon.Get)
			{
				RsUIPanelFieldBalloon.Get.gameObject.SetActive(false);
			}
			if(null != RsUIPanelIndicatorMgr.Get)
			{
				RsUIPanelIndicatorMgr.Get.gameObject.SetActive(false);
			}
			RsUIMode.Begin(eRsUIMode.HideAll, RsUIMode.eOption.useWindowTask);
			RsDebug.Log(eRsDebug.ByTed, "Panorama Mode : On");
		}
		else
		{
			lastTouchTime										 = Time.time;
		}
	}

	public void PanoramaOff()
	{
		// Acts only while HideAll is the current UI mode, so calls outside panorama do nothing.
		if(RsUIMode.Current == eRsUIMode.HideAll)
		{
			if(null != RsUIPanelFieldBalloon.Get)
			{
				RsUIPanelFieldBalloon.Get.gameObject.SetActive(true);
			}
			if(null != RsUIPanelIndicatorMgr.Get)
			{
				RsUIPanelIndicatorMgr.Get.gameObject.SetActive(true);
			}

			lastTouchTime										 = Time.time;
			onPanorama											 = false;
			RsUIMode.End(eRsUIMode.HideAll, RsUIMode.eOption.useWindowTask);
			ObjectManager.instance.CurrentViewMode				 = lastViewMode;
			// Queues RsTask_SetLastViewmode for the next task step after the mode ends.
			RsTask.Get.AddTaskAtNext(new RsTask_SetLastViewmode());
			RsDebug.Log(eRsDebug.ByTed, "Panorama Mode : Off");
		}
	}

	public void PanoramaOn_DoubleClick()
	{
		if(false == Constants.IsStartTutorial && RsUIMode.Default == RsUIMode.Current && false == onPanorama && RsGlobalGameStatusMgr.Get.CurrentStatusIsPlaying) 
		{
			if(null != RsUIPanelFieldBalloon.Get)
			{
				RsUIPanelFieldBalloon.Get.gameObject.SetActive(false);
			}
			if(null != RsUIPanelIndicatorMgr.Get)
			{
				RsUIPanelIndicatorMgr.Get.gameObject.SetActive(false);
			}

			// 기본모드에서 보이는 윈도우 리스트 체크 //
			RsUIModeData m_ModeData								 = RsUIGlobalWindowMgr.Get.GetModeData(RsUIMode.Default, false);
			// Reuses the list built by an earlier PanoramaOn and builds it only when empty.
			if(defaultWindows.Count < 1)
			{
				for(int aa = 0; aa < m_ModeData.ShowWindowInfos.Length; ++aa)
				{
					if(false == defaultWindows.Contains(m_ModeData.ShowWindowInfos[aa].WindowType) && m_ModeData.ShowWindowInfos[aa].IsDefaultShow)
					{
						defaultWindows.Add(m_ModeData.ShowWindowInfos[aa].WindowType);
					}
				}
			}

			// 현재 윈도우리스트가 기본 윈도우리스트와 다르면 파노라마 비활성화 //
			bool activeWindow									 = true;
            List<eRsWindowType> m_ShowWindows                    = RsUIGlobalWindowMgr.Get.GetShowWindowList(); 
			for(int aa = 0; aa < m_ShowWindows.Count; ++aa)
			{
				if(false == defaultWindows.Contains(m_ShowWindows[aa]))
				{
					activeWindow								 = false;
				}
			}
			if(false == activeWindow)
			{
				return;
			}

			// Sets lastTouchTime half a second ahead, which lengthens the span in which
			// isDobleClick ignores presses, e.g. entering at t=10 blocks exit until t=10.6 when
			// that flag is set.
			lastTouchTime										 = Time.time + 0.5f;
			onPanorama											 = true;
			lastViewMode										 = ObjectManager.instance.CurrentViewMode;
			RsUIMode.Begin(eRsUIMode.HideAll, RsUIMode.eOption.useWindowTask);
			RsDebug.Log(eRsDebug.ByTed, "PanoramaOn_DoubleClick Mode : On");
		}
		else
		{
			lastTouchTime										 = Time.time;
		}
	}

	/// <summary>
	/// Exits panorama if it is active and stops the idle trigger until SetStartPanorama is called.
	/// </summary>
	public void SetDisable()
	{
		PanoramaOff();
		StartPanorama = false;
	}
}
