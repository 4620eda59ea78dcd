/*
 * Keeps one persistent manager object that parents every task group and tracks the groups by
 * instance ID through weak references. RsTaskGroup.MakeTaskGroup registers new groups here,
 * UseOnce groups are destroyed through Remove, and tasks without a live owner group run their
 * coroutines on this component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex;

public class RsTaskGroupManager : MonoBehaviour
{
	///=============================================================================
	//	
	///=============================================================================
	private static RsTaskGroupManager	m_Instance = null;

	/// task그룹들을 이 맵으로 관리. WeakReference 이기 때문에 까먹어도 가비지 컬렉터가 한번 이상 지워준다.
	private Dictionary<int, WeakReference> TaskGroupDic = new Dictionary<int, WeakReference>();

	private static bool m_IsAllowMake = true;

	public static bool IsInstancing { get { return (m_Instance != null) ? true : false; } }
	/// <summary>
	/// The manager is created on first access and kept across scene loads. After OnApplicationQuit
	/// it is no longer created, so Get can return null during shutdown.
	/// </summary>
	public static RsTaskGroupManager Get
	{
		get
		{
			if ( m_Instance == null && m_IsAllowMake)
			{
				GameObject newObj = new GameObject();
				newObj.name = "RsTaskGroupManager";
				newObj.AddComponent<RsTaskGroupManager>();
				m_Instance = newObj.GetComponent<RsTaskGroupManager>();
				DontDestroyOnLoad(newObj);
			}

			return m_Instance;
		}
	}

	void OnApplicationQuit()
	{
		m_IsAllowMake = false;
		if (m_Instance == this) m_Instance = null;
	}

	public void OnDestroy()
	{
		if (m_Instance == this) m_Instance = null;
	}

	/// <summary>
	/// Rejects null and a second live group under the same instance ID, but overwrites an entry
	/// whose group has been collected. Parenting under the manager keeps the group's object across
	/// scene loads too.
	/// </summary>
	public bool Register(RsTaskGroup taskGroup)
	{
		if (taskGroup != null)
		{
			WeakReference WeakTemp = null;

			if (TaskGroupDic.TryGetValue(taskGroup.GetInstanceID(), out WeakTemp))
			{
				RsTaskGroup TempTask = WeakTemp.Target as RsTaskGroup;
				if (TempTask != null)
				{
					RsDebug.LogError(eRsDebug.Task, string.Format("RsTaskGroupManager::Resigter <  Duplication TaskGroup InstanceID !!!  name = {0}>", taskGroup.name));
					return false;
				}
			}


			taskGroup.transform.parent = transform;
			TaskGroupDic[taskGroup.GetInstanceID()] = new WeakReference(taskGroup);

			return true;
		}

		return false;
	}

	/// <summary>
	/// Destroys the group's GameObject only when the group is registered and its reference is still
	/// alive; otherwise it logs and returns false.
	/// </summary>
	public bool Remove(RsTaskGroup taskGroup)
	{
		WeakReference WeakTemp = null;

		if (TaskGroupDic.TryGetValue(taskGroup.GetInstanceID(), out WeakTemp))
		{
			RsTaskGroup TempTask = WeakTemp.Target as RsTaskGroup;
			if(TempTask != null)
			{
				GameObject.DestroyObject(taskGroup.gameObject);
				return true;
			}
		}

		RsDebug.LogError(eRsDebug.Task, string.Format("RsTaskGroupManager::Finish <  UnResistered TaskGroup!!!  name = {0}>", taskGroup.name));
		return false;
	}

	public bool ClearAllCoroutines()
	{
		StopAllCoroutines();
		return true;
	}

	/// <summary>
	/// Clears each live group, which stops that group's coroutines, then stops coroutines running
	/// on the manager itself, such as those of tasks without an owner group.
	/// </summary>
	public void StopAllTaskGroup()
	{
		IDictionaryEnumerator TaskGroupEnumer = TaskGroupDic.GetEnumerator();
		while (TaskGroupEnumer.MoveNext())
		{
			WeakReference WeakTemp = TaskGroupEnumer.Value as WeakReference;
			if (WeakTemp != null && WeakTemp.Target != null)
			{
				RsTaskGroup TempTask = WeakTemp.Target as RsTaskGroup;
				if(TempTask != null)
					TempTask.Clear();
			}
		}

		StopAllCoroutines();
	}
}
