using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RsTask
{
    /// <summary>
    /// 틱 프레임 만큼만 실행.
    /// </summary>
    public const int TICK_TASK_AMOUNT = 1;

    /// <summary>
    /// 최미니 프레임 만큼만.
    /// </summary>
    public const int MINI_TASK_AMOUNT = 10;

    /// <summary>
    /// 작은 프레임 만큼만.
    /// </summary>
    public const int SMALL_TASK_AMOUNT = 100;

    /// <summary>
    /// 준중형 프레임 만큼만.
    /// </summary>
    public const int MEDIUM_TASK_AMOUNT = 500;

    /// <summary>
    /// 기본 중형 프레임 만큼만.
    /// </summary>
    public const int DEFAULT_TASK_AMOUNT = 1000;
    
    /// <summary>
    /// 대형 프레임 만큼만.
    /// </summary>
    public const int LARGE_TASK_AMOUNT = 10000;

    // 전체 처리 테스크
    public RsTaskGroup TaskGroup;

    private static RsTask m_instance = null;	// static은 Application이 실행되면 자동으로 null로 초기화가 되어 다음 구문의 중복은 있으나 없을때 에러나서 추가함

    public static RsTask Get
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new RsTask();
                m_instance.InitTask();
            }

            return m_instance;
        }
    }

    public RsTaskGroup RequestTaskGroup { get { return TaskGroup; } }

    public string strRequestBeginKey = "Request";

    public bool CanAddTask { get { if (this.TaskGroup != null) return TaskGroup.CanAddTask; else return false; } }

    public void InitTask()
    {
        if (TaskGroup == null)
            TaskGroup = RsTaskGroup.MakeTaskGroup("Global.MainTaskGroup", null);
    }

    // 테스크 그룹 처리 시작
    public bool BeginTaskGroup(string beginKey, RsProgressPrint print = null)
    {
        if (TaskGroup == null)
            TaskGroup = RsTaskGroup.MakeTaskGroup("Global.MainTaskGroup", print);
        return TaskGroup.Begin(beginKey, print);
    }

    // 리스트의 작업을 순서대로 제일 먼저 수행 할 차례에 넣는다.
    public bool AddTaskAtNextList(List<RsTask_Base> taskList)
    {
        bool retResult = true;
        RsTask_Base prevTask = null;
        foreach (RsTask_Base task in taskList)
        {
            if (prevTask == null)
            {
                if (AddTaskAtNext(task) == false)
                    retResult = false;
            }
            else
            {
                if (InsertTaskAtNext(prevTask, task) == false)
                    retResult = false;
            }
            prevTask = task;
        }
        return retResult;
    }

    // 제일 먼저 수행할 작업을 넣는다.
    public bool AddTaskAtNext(RsTask_Base task)
    {
        if (TaskGroup == null)
        {
            RsDebug.Log(eRsDebug.Task, "Global.AddTaskAtNext < TaskGroup is null !!! > RsTaskGroupManager.Get.StartCoroutine task = {0}", task.DebugString());
#if UNITY_EDITOR
            if (RsTaskGroupManager.IsAwake == true && RsTaskGroupManager.IsInstancing == true)
#endif
            {
                RsTaskGroup globalTaskGroup = RsTaskGroup.MakeTaskGroup("Global.AddTaskAtNext Once", null, true);
                if (globalTaskGroup.Begin("Global.AddTaskAtNext Once", null))
                {
                    globalTaskGroup.AddTaskAtNext(task);
                    globalTaskGroup.Play("Global.AddTaskAtNext Once");
                }
            }
            return false;
        }
        if (TaskGroup.CanAddTask)
        {
            return TaskGroup.AddTaskAtNext(task);
        }
        if (TaskGroup.Begin("Global.MainTaskGroup.Once"))
        {
            TaskGroup.AddTaskAtNext(task);
            TaskGroup.Play("Global.MainTaskGroup.Once");
            return true;
        }

        RsDebug.LogError(eRsDebug.Task, "Global.AddTaskAtNext < Failed!!! > RsTaskGroupManager.Get.StartCoroutine task = {0}", task.DebugString());
        return false;
    }

    // taretTask인 다른 테스크의 다음 차례에 추가한다.
    public bool InsertTaskAtNext(RsTask_Base targetTask, RsTask_Base task)
    {
        if (TaskGroup == null || TaskGroup.CanAddTask == false)
        {
            RsDebug.LogError(eRsDebug.Task, "Global.InsertTaskAtNext < Failed!!! > TaskGroup is [null] or [can not add].", task.DebugString());
            return false;
        }

        return TaskGroup.InsertTaskAtNext(targetTask, task);
    }

    // 제일 먼저 수행할 작업을 넣는다.
    public bool AddTaskAtFirst(RsTask_Base task)
    {
        if (TaskGroup == null)
        {
            RsDebug.Log(eRsDebug.Task, "Global.AddTaskAtFirst < TaskGroup is null !!! > RsTaskGroupManager.Get.StartCoroutine task = {0}", task.DebugString());
#if UNITY_EDITOR
            if (RsTaskGroupManager.IsAwake == true && RsTaskGroupManager.IsInstancing == true)
#endif
            {
                RsTaskGroup globalTaskGroup = RsTaskGroup.MakeTaskGroup("Global.AddTaskAtFirst Once", null, true);
                if (globalTaskGroup.Begin("Global.AddTaskAtFirst Once", null))
                {
                    globalTaskGroup.AddTaskAtNext(task);
                    globalTaskGroup.Play("Global.AddTaskAtFirst Once");
                }
            }
            return false;
        }
        if (TaskGroup.CanAddTask)
        {
            return TaskGroup.AddTaskAtFirst(task);
        }
        if (TaskGroup.Begin("Global.MainTaskGroup.Once"))
        {
            TaskGroup.AddTaskAtNext(task);
            TaskGroup.Play("Global.MainTaskGroup.Once");
            return true;
        }

        RsDebug.LogError(eRsDebug.Task, "Global.AddTaskAtFirst < Failed!!! > RsTaskGroupManager.Get.StartCoroutine task = {0}", task.DebugString());
        return false;
    }

    // 리스트의 작업을 순서대로 마지막에 수행 할 차례에 넣는다.
    public bool AddTaskAtLastList(List<RsTask_Base> taskList)
    {
        bool retResult = true;
        foreach (RsTask_Base task in taskList)
        {
            if (AddTaskAtLast(task) == false)
                retResult = false;
        }
        return retResult;
    }

    // 마지막에 수행할 작업을 넣는다.
    public bool AddTaskAtLast(RsTask_Base task)
    {
        if (TaskGroup == null)
        {
            RsDebug.Log(eRsDebug.Task, "Global.AddTaskAtLast < TaskGroup is null !!! > RsTaskGroupManager.Get.StartCoroutine task = {0}", task.DebugString());
#if UNITY_EDITOR
            if (RsTaskGroupManager.IsAwake == true && RsTaskGroupManager.IsInstancing == true)
#endif
            {
                RsTaskGroup globalTaskGroup = RsTaskGroup.MakeTaskGroup("Global.AddTaskAtLast Once", null, true);
                if (globalTaskGroup.Begin("Global.AddTaskAtLast Once", null))
                {
                    globalTaskGroup.AddTaskAtNext(task);
                    globalTaskGroup.Play("Global.AddTaskAtLast Once");
                }
            }
            return false;
        }
        if (TaskGroup.CanAddTask)
        {
            return TaskGroup.AddTaskAtLast(task);
        }
        if (TaskGroup.Begin("Global.MainTaskGroup.Once"))
        {
            TaskGroup.AddTaskAtLast(task);
            TaskGroup.Play("Global.MainTaskGroup.Once");
            return true;
        }

        RsDebug.LogError(eRsDebug.Task, "Global.AddTaskAtLast < Failed!!! > RsTaskGroupManager.Get.StartCoroutine task = {0}", task.DebugString());
        return false;
    }

    // 테스크 그룹 처리 시작
    public bool PlayTaskGroup(string beginKey)
    {
        if (TaskGroup == null)
        {
            RsDebug.LogError(eRsDebug.Critical | eRsDebug.PopUp, "Global.PlayTaskGroup < TaskGroup is null !!!>");
            return false;
        }
        return TaskGroup.Play(beginKey);
    }

    public void ApplyProgressPrint(RsProgressPrint print)
    {
        if (TaskGroup != null)
            TaskGroup.ApplyProgressPrint(print);
    }

    // 통신 요청
    public bool Request(IEnumerator RequestEnumerator, int myAmount = 100, int childAmount = 0)
    {
        if (BeginTaskGroup(strRequestBeginKey))
        {
            AddTaskAtLast(new RsTask_Enumerator(RequestEnumerator, myAmount, childAmount));
            PlayTaskGroup(strRequestBeginKey);
        }
        else
        {
            AddTaskAtNext(new RsTask_Enumerator(RequestEnumerator, myAmount, childAmount));
        }
        return true;
    }

    /// <summary>
    /// Mono 의 Coroutine과 혼용하지 않아도 되게 함수 래핑
    /// </summary>
    public static Coroutine StartCoroutine(IEnumerator routine)
    {
        return RsTaskGroupManager.Get.StartCoroutine(routine);
    }

    public static Coroutine StartCoroutine(RsTask_Base task)
    {
        return RsTaskGroupManager.Get.StartCoroutine(task._DoTask(null));
    }
}
