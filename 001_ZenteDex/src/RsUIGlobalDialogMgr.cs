using UnityEngine;
using System;
using System.Collections.Generic;
using ZenteDex.GameData;

/// <summary>
/// 글로벌 다이얼로그 매니저. UIGlobalDialogMgr
/// </summary>
public class RsUIGlobalDialogMgr : MonoBehaviour
{
	private static bool m_Instancing = false;//인스턴싱 중인지
	public static bool IsInstancing { get { return m_Instancing; } }
	
	/// <summary>
	/// 프리탭 종류
	/// </summary>
	public enum ePrefabKind
	{
		Dialog01,
		Dialog02,
	}

	//UI카메라
	public Camera HudCamera;

	//다이얼로그 풀
	public PathologicalGames.SpawnPool DialogPool;

	//사용할 다이얼로그 Prefab
	//3명까지는 1인 1다이얼
	public RsUIWindowBalloonDialog Dialog_01; // 1인
	public RsUIWindowBalloonDialog Dialog_02; // 북적

	public int DialogStartDepth = 100;// 다이얼의 깊이시작은ㄴ 항상 100
	protected List<RsUIWindowBalloonDialog> UsedBalloonList = new List<RsUIWindowBalloonDialog>();

	private static RsUIGlobalDialogMgr m_instance = null;
	public static RsUIGlobalDialogMgr Get
	{
		get
		{
			// The flag is set before loading and never cleared, so a failed load leaves the getter
			// returning null on every later call instead of retrying.
			if (m_instance == null && m_Instancing == false)
			{
				m_Instancing = true;

				var TimerStart = Time.realtimeSinceStartup;

				GameObject obj = (GameObject)RsUtil.ResourcesLoad("UI_Dialog", eBundleNameType.UI);

				var TimerGap = Time.realtimeSinceStartup;

				RsDebug.Log(eRsDebug.UIWindow, "////////////////////////////////////////////////////////////////////////////////");
				RsDebug.Log(eRsDebug.UIWindow, string.Format("RsUIGlobalDialogMgr Load Seconds : {0}", TimerGap - TimerStart));
				RsDebug.Log(eRsDebug.UIWindow, "////////////////////////////////////////////////////////////////////////////////");

				if (obj != null)
				{
					GameObject goDialog = GameObject.Instantiate(obj);
					m_instance = goDialog.GetComponent<RsUIGlobalDialogMgr>();
					GameObject.DontDestroyOnLoad(goDialog);
				}
			}
			return m_instance;
		}
	}

	public void Init()
	{
	}

	/// <summary>
	/// 종류에 맞는 다이얼로그 스폰.
	/// 자동으로 풀로 관리. PrefabKind로 다시 넘겨주도록 한다.
	/// </summary>
	/// <param name="kind">프리팹 종류</param>
	/// <returns></returns>
	public RsUIWindowBalloonDialog Spawn_Dialog(ePrefabKind kind)
	{
		RsUIWindowBalloonDialog originalWindow = null;

		switch (kind)
		{
			case ePrefabKind.Dialog01: originalWindow = Dialog_01; break;
			case ePrefabKind.Dialog02: originalWindow = Dialog_02; break;
		}

		// A kind with no assigned prefab returns null without touching the pool.
		if (originalWindow == null) { return null; }

		RsUIWindowBalloonDialog spawnWindow = null;

		Transform spawnTr = DialogPool.Spawn(originalWindow.gameObject);

		if (spawnTr != null)
		{
			spawnWindow = spawnTr.gameObject.GetComponent<RsUIWindowBalloonDialog>();
			if (spawnWindow == null)
			{
				RsDebug.LogError(eRsDebug.Critical, string.Format("RsUIGlobalDialogMgr.Spawn_Dialog() RsUIWindowBalloonDialog Component is Null !!!"));
				// A spawned object without the dialog component goes straight back to the pool so
				// it is not leaked as active.
				DialogPool.Despawn(spawnTr);
				return null;
			}

			//일단은 숨겨준 상태에서 초기화
			spawnWindow.HideForAccess();
			UsedBalloonList.Add(spawnWindow);

			//prefab별 종류별 초기화 값 설정
			spawnWindow.Init(kind);

			// 활성화.
			RsUIWindow.ShowWindow(spawnWindow);
		}

		return spawnWindow;
	}

	/// <summary>
	/// 출력중인 다이얼로그 Despawn 후 오브젝트 풀로 반환.
	/// </summary>
	/// <param name="dialog">반환할 다이얼로그</param>
	public void Despawn_Dialog(RsUIWindowBalloonDialog dialog)
	{
		if (DialogPool != null)
		{
			// 사용중인 목록에서 삭제
			UsedBalloonList.Remove(dialog);

			//오브젝트 풀의 해제 구문
			if (dialog.IsSpawned == true)
			{
				DialogPool.Despawn(dialog.transform);
			}
		}
	}

	/// <summary>
	/// 사용중인 다이얼로그 Depth체크 및 소팅
	/// </summary>
	public void Update()
	{
		// Sorts top-to-bottom by world y (higher y first), then left-to-right by x, so balloons
		// lower on screen get higher depths and draw over those above them.
		UsedBalloonList.Sort(delegate (RsUIWindowBalloonDialog left, RsUIWindowBalloonDialog right)
		{
			if (left.transform.position.y != right.transform.position.y)
			{
				return -left.transform.position.y.CompareTo(right.transform.position.y);
			}
			return left.transform.position.x.CompareTo(right.transform.position.x);
		});

		// Depth restarts from DialogStartDepth each frame; SetPanelDepth advances curDepth by ref,
		// so each dialog's panels take the next free range after the previous dialog.
		int curDepth = DialogStartDepth;

		foreach (RsUIWindowBalloonDialog dialog in UsedBalloonList)
		{
			dialog.SetPanelDepth(ref curDepth);
		}

		// Panel depths were just changed, so NGUI's panel order is re-sorted to apply them this
		// frame.
		UIPanel.SortingPanels();
	}
}
