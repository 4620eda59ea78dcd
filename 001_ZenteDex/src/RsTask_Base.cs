/*
 * Base of every queued task. Subclasses implement _DoTask, and RsTaskGroup calls DoTaskBefore,
 * _DoTask and DoTaskAfter in that order. The class carries the amounts used to split progress, the
 * IsWaitComplete and CompleteFlag options that RsTaskGroup reads, and a weak link to the owning
 * group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex;

[Serializable]
public abstract class RsTask_Base
{
    public delegate IEnumerator Enumerator_Func(RsProgressPrint print);
    public delegate void Void_Func();

    /// 완료될때까지 대기할지 여부
    public bool IsWaitComplete = true;

    /// 완료시 TaskGroup에 남기는 플래그
    public string CompleteFlag = string.Empty;

    protected float doStartTime;
    protected int m_MyTaskAmount = 1000;
    protected int m_ChildTaskAmount;

    private RsProgressPrint mMyPrint;
    private RsProgressPrint mChildAllPrint;
    private List<RsTaskInfo> m_ChildTaskInfo;
    private RsTask_Base CurrentChildTask;

    /// 소속된 TaskGroup
    private WeakReference m_OwnerGroup;

    public int MyTaskAmount { get { return m_MyTaskAmount; } }
    public int ChildTaskAmount { get { return m_ChildTaskAmount; } }
    /// <summary>
    /// The task's own work plus the range kept for tasks it adds; RsTaskGroup splits progress by
    /// these numbers.
    /// </summary>
    public int TotalTaskAmount { get { return m_MyTaskAmount + m_ChildTaskAmount; } }

    public RsTaskGroup OwnerGroup
    {
        protected get
        {
            if (m_OwnerGroup != null && m_OwnerGroup.Target != null)
                return m_OwnerGroup.Target as RsTaskGroup;

            return null;
        }
        // A new weak reference is made only when the group differs, so adding to the same group
        // again keeps the existing reference.
        set
        {
            if (m_OwnerGroup == null || m_OwnerGroup.Target != (object)value)
                m_OwnerGroup = new WeakReference(value);
        }
    }

    public abstract IEnumerator _DoTask(RsProgressPrint print);

    public virtual void DoTaskBefore()
    {
        doStartTime = RealTime.time;
    }

    public virtual void DoTaskAfter()
    {
        float elapsedTime = RealTime.time - doStartTime;
        RsDebug.Log(eRsDebug.Task, "    TaskEnd [ {0} = {1} ]", DebugString(), elapsedTime);
    }

    public virtual void ProgressOutput()
    {
    }

    public virtual string DebugString()
    {
        return ToString();
    }

    /// <summary>
    /// Coroutines run on the owning group while it is alive, so that group's Clear stops them;
    /// otherwise they run on the manager.
    /// </summary>
    protected Coroutine StartCoroutine(IEnumerator routine)
    {
        if (OwnerGroup != null)
            return OwnerGroup.StartCoroutine(routine);

        return RsTaskGroupManager.Get.StartCoroutine(routine);
    }
}
