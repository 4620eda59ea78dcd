/*
 * Runs a queue of RsTask_Base objects one after another on a Unity GameObject, drives each task's
 * coroutine and reports progress. A caller creates the group with MakeTaskGroup, calls Begin with
 * a key, adds tasks with the AddTask/InsertTask methods, then calls Play with the same key.
 * _PlayTaskGroup then moves tasks from AddTaskList to FinishTaskList until the queue is empty.
 * Tasks may add more tasks while they run, and AddTaskAtNext uses CurrentTaskDepth so that these
 * run before the rest of the queue. Progress ranges are split by each task's amounts, and
 * completion flags gathered during a run feed IsCheckFlag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex;

/// <summary>
/// Begin sets the state to Begin and _PlayTaskGroup sets it to Doing. At the end of a run it
/// becomes Finish, then None; Clear also returns it to None.
/// </summary>
public class RsTaskGroup : MonoBehaviour
{
    ///=============================================================================
    //	TaskGrogup 상태
    ///=============================================================================
    public enum eState { None, Begin, Doing, Finish };
    private eState m_CurrentState = eState.None;
    public eState CurrentState { get { return m_CurrentState; } }
    public bool CanAddTask { get { return (CurrentState == eState.Begin || CurrentState == eState.Doing) ? true : false; } }

    public RsProgressPrint ProgressPrint { get; set; }
    /// <summary>
    /// When true, the group asks the manager to destroy its GameObject after a run ends without
    /// being superseded by a new Begin.
    /// </summary>
    public bool UseOnce { get; set; }

    /// 실행을 시작한 검색 키.
    [NonSerialized]
    public string BeginKey = string.Empty;

    /// 해당 TaskGroup에서 완료된 Task의 CompleteFlag 캐싱데이터.
    private Dictionary<string, bool> CompleteFlagDic = new Dictionary<string, bool>();

    // 실행할 Task 리스트
    private List<RsTaskInfo> AddTaskList = new List<RsTaskInfo>();

    // 실행한 Task 리스트
    private List<RsTaskInfo> FinishTaskList = new List<RsTaskInfo>();

    /// 현재 실행중인 Task
    protected RsTask_Base CurrentTask;
    /// <summary>
    /// Info for the task most recently taken from the queue. It is set at the start of each loop
    /// step and cleared by Begin, by Clear and at the end of a run.
    /// </summary>
    protected RsTaskInfo CurrentTaskInfo;
    /// <summary>
    /// Depth of the running task. It is 0 for tasks queued normally and one more than the adder's
    /// depth for tasks added by AddTaskAtNext while a task runs.
    /// </summary>
    protected int CurrentTaskDepth;


    ///=============================================================================
    public static RsTaskGroup MakeTaskGroup(string name, RsProgressPrint print = null, bool useOnce = false)
    {
        RsTaskGroup Temp = null;

        // Each group gets a fresh GameObject. Register then parents it under the manager's
        // persistent object and records a weak reference to it.
        GameObject TaskObj = new GameObject();
        if (name != null) TaskObj.name = name;

        TaskObj.AddComponent<RsTaskGroup>();
        Temp = TaskObj.GetComponent<RsTaskGroup>();
        Temp.UseOnce = useOnce;
        Temp.ProgressPrint = print;

        RsTaskGroupManager.Get.Register(Temp);
        return Temp;
    }


    /// <summary>
    /// Stops every coroutine started on this component, including task coroutines started through
    /// RsTask_Base.StartCoroutine while this group owns them, and empties queues, flags and key.
    /// Returns true only if the group was not already in None.
    /// </summary>
    public bool Clear()
    {
        RsDebug.LogWarning(eRsDebug.Task, "RsTaskGroup.Clear < name = {0} >", gameObject.name);

        StopAllCoroutines();

        AddTaskList.Clear();
        FinishTaskList.Clear();
        CurrentTask = null;
        CurrentTaskInfo = null;
        BeginKey = null;
        CompleteFlagDic.Clear();

        if (m_CurrentState != eState.None)
        {
            m_CurrentState = eState.None;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Prepares a new run. It returns false while a run is Doing; otherwise it resets queues and
    /// flags, stores the key that Play must match and replaces ProgressPrint, even with null. An
    /// empty key is logged but not refused.
    /// </summary>
    public bool Begin(string beginKey, RsProgressPrint print = null)
    {
        if(string.IsNullOrEmpty(beginKey)) RsDebug.LogError(eRsDebug.Critical | eRsDebug.PopUp, "RsTaskGroup.Begin < name = {0}, beginKey is null or empty. >", gameObject.name);

        if (m_CurrentState != eState.Doing)
        {
            BeginKey = beginKey;
            AddTaskList.Clear();
            FinishTaskList.Clear();
            CompleteFlagDic.Clear();

            CurrentTask = null;
            CurrentTaskInfo = null;

            m_CurrentState = eState.Begin;
            ProgressPrint = print;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Appends at the end of the queue at depth 0 and is refused only in the Finish state. Setting
    /// OwnerGroup lets the task start coroutines on this group and read its flags.
    /// </summary>
    public bool AddTaskAtLast(RsTask_Base func)
    {
        switch (m_CurrentState)
        {
            case eState.None:
            case eState.Begin:
            case eState.Doing:
                break;
            default:
                RsDebug.LogError(eRsDebug.Task, string.Format("RsTaskGroup::AddTaskAtLast <  m_CurrentState is {0}!!!! >", m_CurrentState.ToString()));
                return false;
        }

        func.OwnerGroup = this;

        AddTaskList.Add(new RsTaskInfo(func));
        return true;
    }

    /// <summary>
    /// Puts the task at the head, so it runs next, even ahead of children added with AddTaskAtNext.
    /// </summary>
    public bool AddTaskAtFirst(RsTask_Base func)
    {
        switch (m_CurrentState)
        {
            case eState.None:
            case eState.Begin:
            case eState.Doing:
                break;
            default:
                RsDebug.LogError(eRsDebug.Task, string.Format("RsTaskGroup::AddTaskAtFirst <  m_CurrentState is {0}!!!! >", m_CurrentState.ToString()));
                return false;
        }

        func.OwnerGroup = this;

        AddTaskList.Insert(0, new RsTaskInfo(func));
        return true;
    }

    public bool AddTaskAtNext(RsTask_Base func)
    {
        switch (m_CurrentState)
        {
            case eState.None:
            case eState.Begin:
            case eState.Doing:
                break;
            default:
                RsDebug.LogError(eRsDebug.Task, string.Format("RsTaskGroup::AddTaskAtNext <  m_CurrentState is {0}!!!! >", m_CurrentState.ToString()));
                return false;
        }

        func.OwnerGroup = this;

        // A new task added while another runs goes after any queued tasks deeper than the current
        // one, which are the ones the current task already added, so children keep their call
        // order and run before the rest. Example: current depth 0 and queue [X(0)]; a first call
        // gives [A(1), X(0)], and a second call passes A because 1 > 0, giving [A(1), B(1), X(0)].
        if (CurrentTask != null)
        {
            int currentDepth = CurrentTaskDepth;

            int insertIndex = 0;
            foreach (var item in AddTaskList)
            {
                if (item.mTask == CurrentTask)  // 이전 실행 함수는 패스.
                    continue;

                if (item.mAddDepth > currentDepth)
                    insertIndex++;
                else break;
            }

            AddTaskList.Insert(insertIndex, new RsTaskInfo(func, currentDepth + 1));
        }
        else
        {
            AddTaskList.Add(new RsTaskInfo(func));
        }

        return true;
    }

    public bool InsertTaskAtNext(RsTask_Base targetTask, RsTask_Base func)
    {
        switch (m_CurrentState)
        {
            case eState.None:
            case eState.Begin:
            case eState.Doing:
                break;
            default:
                RsDebug.LogError(eRsDebug.Task, string.Format("RsTaskGroup::InsertTaskAtNext <  m_CurrentState is {0}!!!! >", m_CurrentState.ToString()));
                return false;
        }

        func.OwnerGroup = this;

        // The running task has already left the queue, so index 0 is the slot right after it. Any
        // other target must still be queued, or the call logs and returns false. The new task
        // always gets depth 0.
        if (CurrentTask == targetTask)
        {
            // 실행중인 노드일 경우 가장 앞에 넣어준다.
            AddTaskList.Insert(0, new RsTaskInfo(func));
        }
        else
        {
            RsTaskInfo targetTaskInfo = null;
            foreach (var item in AddTaskList)
            {
                if (targetTask == item.mTask)
                {
                    targetTaskInfo = item;
                    break;
                }
            }

            if (targetTaskInfo != null)
            {
                int targetIndex = AddTaskList.IndexOf(targetTaskInfo);
                if (targetIndex >= 0)
                {
                    AddTaskList.Insert(targetIndex + 1, new RsTaskInfo(func));
                }
                else
                {
                    RsDebug.LogError(eRsDebug.Task, string.Format("RsTaskGroup::InsertTaskAtNext <  targetTask find failed!!! m_CurrentState = {0}, InsertTask = {1}>", m_CurrentState.ToString(), func.DebugString()));
                    return false;
                }
            }
            else
            {
                RsDebug.LogError(eRsDebug.Task, string.Format("RsTaskGroup::InsertTaskAtNext <  targetTaskInfo find failed!!! m_CurrentState = {0}, InsertTask = {1}>", m_CurrentState.ToString(), func.DebugString()));
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Starts the run only if beginKey equals the key stored by Begin and no run is Doing.
    /// StartCoroutine runs _PlayTaskGroup up to its first yield at once, so the state is already
    /// Doing when Play returns. BeginKey is nulled after a run, so each Play needs a fresh Begin.
    /// </summary>
    public bool Play(string beginKey)
    {
        if(string.IsNullOrEmpty(beginKey)) RsDebug.LogError(eRsDebug.Critical | eRsDebug.PopUp, "RsTaskGroup.Play < name = {0}, beginKey is null or empty. >", gameObject.name);

        if (BeginKey == beginKey)
        {
            if (m_CurrentState != eState.Doing)
            {
                StartCoroutine(_PlayTaskGroup());
                return true;
            }

            RsDebug.LogError(eRsDebug.Task, string.Format("RsTaskGroup::Play <  m_CurrentState is {0}!!!! >", m_CurrentState.ToString()));
        }

        return false;
    }

    /// <summary>
    /// Takes effect only when no print is set yet, and then splits the print over the tasks queued
    /// so far.
    /// </summary>
    public void ApplyProgressPrint(RsProgressPrint print)
    {
        if (ProgressPrint == null)
        {
            ProgressPrint = print;
            SettingProgressPrint(ProgressPrint, AddTaskList);
        }
    }

    /// <summary>
    /// Divides print over the listed tasks in proportion to TotalTaskAmount; each Split takes
    /// (start, end, total) amounts. A task with a child amount gets its range split again into its
    /// own part (mPrint) and a part kept for the tasks it adds (mChildPrint). Example: A has total
    /// 1000 and no child, and B has 1000 own plus 1000 child, so all is 3000. A gets
    /// Split(0,1000,3000); B's range Split(1000,3000,3000) gives mPrint Split(0,1000,2000) and
    /// mChildPrint Split(1000,2000,2000). A null print or an empty list does nothing.
    /// </summary>
    private void SettingProgressPrint(RsProgressPrint print, List<RsTaskInfo> taskInfoList)
    {
        if (print != null && taskInfoList != null && taskInfoList.Count > 0)
        {
            // 전체 양을 구하고
            int AllAmount = 0;
            foreach (var item in taskInfoList)
            {
                AllAmount += item.mTask.TotalTaskAmount;
            }

            int CurAmount = 0;
            foreach (var item in taskInfoList)
            {
                if (item.mTask.ChildTaskAmount <= 0)
                {
                    item.mPrint = print.Split(CurAmount, CurAmount + item.mTask.TotalTaskAmount, AllAmount);
                    item.mChildPrint = null;
                }
                else
                {
                    RsProgressPrint splitPrint = print.Split(CurAmount, CurAmount + item.mTask.TotalTaskAmount, AllAmount);
                    item.mPrint = splitPrint.Split(0f, item.mTask.MyTaskAmount, item.mTask.TotalTaskAmount);
                    item.mChildPrint = splitPrint.Split(item.mTask.MyTaskAmount, item.mTask.TotalTaskAmount, item.mTask.TotalTaskAmount);
                }
                CurAmount += item.mTask.TotalTaskAmount;
            }
        }
    }


    /// <summary>
    /// Coroutine body of a run, started by Play. Each step takes the head of AddTaskList and moves
    /// it to FinishTaskList before running it, so that tasks it inserts at the front land ahead of
    /// the remaining queue. It then either waits for _DoTask (IsWaitComplete) or only starts it and
    /// goes on.
    /// </summary>
    public IEnumerator _PlayTaskGroup()
    {
        m_CurrentState = eState.Doing;

        CurrentTask = null;
        CurrentTaskInfo = null;

        if (ProgressPrint != null) ProgressPrint.Output(0f);
        // Only tasks queued before the run get ranges here; tasks added later get theirs from
        // their parent's child print after the parent ends.
        SettingProgressPrint(ProgressPrint, AddTaskList);

        FinishTaskList.Clear();

        RsTask_Base TempCurrentTask = null;
        RsTaskInfo TempCurrentTaskInfo = null;
        // 실행할 Sequence 리스트를 순차적으로 실행한다.
        while (AddTaskList.Count > 0)
        {
            float startTime = Time.realtimeSinceStartup; // debug start~end time

            CurrentTaskInfo = AddTaskList[0];
            CurrentTask = CurrentTaskInfo.mTask;
            CurrentTaskDepth = CurrentTaskInfo.mAddDepth;

            TempCurrentTask = CurrentTask;
            TempCurrentTaskInfo = CurrentTaskInfo;

            string debugString = TempCurrentTask.DebugString();

            FinishTaskList.Add(TempCurrentTaskInfo);
            if (!AddTaskList.Remove(TempCurrentTaskInfo)) RsDebug.LogError(eRsDebug.Editor | eRsDebug.Task, string.Format("TaskGroup = {0}, Task = {1}, AddTaskList.Remove Failed!!!", name, debugString));
            TempCurrentTask.DoTaskBefore();

            int playCount = FinishTaskList.Count;
            if (RsDebug.IsDraw(eRsDebug.Task)) RsDebug.Log(eRsDebug.Editor | eRsDebug.Task, string.Format("TaskGroup = {0}, PlayCount = {1}, TaskName = {2}", name, playCount, CurrentTask.ToString()));

            if (TempCurrentTaskInfo.mPrint != null)
                TempCurrentTaskInfo.mPrint.Output(0.0f);

            // A non-waiting task is only started here. The 1.0 output, the flag and DoTaskAfter
            // below then follow at once while its coroutine keeps running on this group.
            if (TempCurrentTask.IsWaitComplete)
            {
                yield return StartCoroutine(TempCurrentTask._DoTask(TempCurrentTaskInfo.mPrint));
            }
            else
            {
                StartCoroutine(TempCurrentTask._DoTask(TempCurrentTaskInfo.mPrint));
            }

            // 비동기용 Task가 이미 다음으로 넘어간 경우를 대비
            if (TempCurrentTask != null && TempCurrentTaskInfo != null)
            {
                if (TempCurrentTaskInfo.mPrint != null)
                    TempCurrentTaskInfo.mPrint.Output(1.0f);

                // Only tasks with a non-empty CompleteFlag leave a flag, which RsTask_CheckFlag
                // tests through IsCheckFlag.
                if (!string.IsNullOrEmpty(TempCurrentTask.CompleteFlag))
                    CompleteFlagDic[TempCurrentTask.CompleteFlag] = true;

                TempCurrentTask.DoTaskAfter();

                // Waits one frame before handing out child prints.
                yield return null;

                // Queued tasks without a print are those added after the last split; they share
                // the finished task's child range. If the finished task has no child print, they
                // stay without one and get no progress output.
                List<RsTaskInfo> noPrintList = new List<RsTaskInfo>();
                foreach (var item in AddTaskList)
                {
                    if (item.mPrint == null)
                        noPrintList.Add(item);
                }

                SettingProgressPrint(TempCurrentTaskInfo.mChildPrint, noPrintList);

                if (CurrentTask != null)
                {
                    RsDebug.LogWarning(eRsDebug.Task, string.Format("TaskGroup = {0}, TaskName = {1}, Seconds = {2}", name, CurrentTask.DebugString(), Time.realtimeSinceStartup - startTime));
                }
            }
            else
            {
                RsDebug.LogError(eRsDebug.Task, "TempCurrentTask is null. [ name = {0} ]", debugString);
                yield return null;
            }
        }

        if (ProgressPrint != null)
            ProgressPrint.Output(1.0f);

        m_CurrentState = eState.Finish;

        // With the key cleared, a finished group cannot be replayed until Begin is called again.
        BeginKey = null;

        yield return null;

        // A new run was begun during the held frame; it now owns the queue and state.
        if (m_CurrentState != eState.Finish)
            yield break;

        AddTaskList.Clear();
        FinishTaskList.Clear();
        CurrentTask = null;
        CurrentTaskInfo = null;

        m_CurrentState = eState.None;

        // By this point the state is None and the queues are empty when the group is destroyed
        // through the manager.
        if (UseOnce)
        {
            RsTaskGroupManager.Get.Remove(this);
        }
    }

    /// <summary>
    /// Each frame lets CurrentTask push its own progress. For a non-waiting task this lasts only
    /// until the loop picks up the next task.
    /// </summary>
    void Update()
    {
        RsTask_Base curTask = CurrentTask;
        if (curTask != null)
        {
            curTask.ProgressOutput();
        }
    }

    /// <summary>
    /// Tests the flags recorded in this run. And needs every listed flag, so an empty list passes;
    /// any other kind needs at least one, so an empty list fails. A flag stays set until Begin or
    /// Clear.
    /// </summary>
    public bool IsCheckFlag(eTaskCheckFlag calculateKind, List<string> flagList)
    {
        if (calculateKind == eTaskCheckFlag.And)
        {
            foreach (var item in flagList)
            {
                if (!CompleteFlagDic.ContainsKey(item))
                    return false;

            }
            return true;
        }

        foreach (var item in flagList)
        {
            if (CompleteFlagDic.ContainsKey(item))
                return true;
        }

        return false;
    }
}

/// <summary>
/// Queue entry that pairs a task with its progress ranges and the depth used by AddTaskAtNext. The
/// prints are filled by SettingProgressPrint, not by the constructor.
/// </summary>
public class RsTaskInfo
{
    public RsTask_Base mTask;
    public RsProgressPrint mPrint;
    public RsProgressPrint mChildPrint;
    public int mAddDepth;

    public RsTaskInfo(RsTask_Base task, int depth = 0)
    {
        mTask = task;
        mAddDepth = depth;
    }
}
