/*
 * On first use, builds lookup tables of every type assignable to RsTask_Base found by reflection
 * over the loaded assemblies. Each type gets an RsTaskAssemInfo keyed by its full name. Subclasses
 * of RsTask_TutorialStep that carry RsTaskTitleAttribute are also indexed by class name and by
 * title. The three properties call InitTaskAssemInfo first, so callers never get null tables, and
 * the scan repeats only if a table is null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using ZenteDex;

/// <summary>
/// Describes one reflected task type: the name from Type.ToString, the Type itself, and a title
/// that stays empty unless it comes from RsTaskTitleAttribute.
/// </summary>
public class RsTaskAssemInfo
{
    // TaskClass 풀 네임
    public string TaskClassName;

    // TaskClass 타입
    public Type TaskType;

    // TaskClass 타이틀
    public string TaskTitle;
}

// Task Class에 대해 Title을 표시하는 Attribute 클래스
[AttributeUsage(AttributeTargets.Class)]
public class RsTaskTitleAttribute : Attribute
{
    /// <summary>
    /// The title is the key a tutorial step type is listed under in TutorialTaskTitleDic, and every
    /// RsTask_TutorialStep subclass needs one.
    /// </summary>
    public RsTaskTitleAttribute(string title)
    {
        this.Title = title;
    }
    public string Title { get; private set; }
}

public static class RsTaskUtils
{
    // 전체 Task Assemply 정보
    private static Dictionary<string, RsTaskAssemInfo> mAllTaskTypeDic = null;

    public static Dictionary<string, RsTaskAssemInfo> AllTaskDic
    {
        get
        {
            InitTaskAssemInfo();
            return mAllTaskTypeDic;
        }
    }

    // 튜토리얼 Task Assemply 정보
    private static Dictionary<string, RsTaskAssemInfo> mTutorialTaskClassNameDic;
	private static Dictionary<string, RsTaskAssemInfo> mTutorialTaskTitleDic;

    public static Dictionary<string, RsTaskAssemInfo> TutorialTaskClassNameDic
    {
        get
        {
            InitTaskAssemInfo();
            return mTutorialTaskClassNameDic;
        }
    }

    public static Dictionary<string, RsTaskAssemInfo> TutorialTaskTitleDic
    {
        get
        {
            InitTaskAssemInfo();
            return mTutorialTaskTitleDic;
        }
    }
    
    // Task 클래스에 대한 Assemply 정보를 초기화하는 함수
    public static void InitTaskAssemInfo()
    {
        // All three tables are rebuilt together, so one null table causes a full rescan.
        if (mAllTaskTypeDic == null || mTutorialTaskClassNameDic == null || mTutorialTaskTitleDic == null)
        {
            mAllTaskTypeDic = new Dictionary<string, RsTaskAssemInfo>();
            mTutorialTaskClassNameDic = new Dictionary<string, RsTaskAssemInfo>();
			mTutorialTaskTitleDic = new Dictionary<string, RsTaskAssemInfo>();

            foreach (Assembly tempAssembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                try
                {
                    // If GetTypes throws, the empty catch skips that assembly whole, so none of
                    // its task types are listed.
                    Type[] asmTypes = tempAssembly.GetTypes();

                    foreach (Type tempType in asmTypes)
                    {
                        // RsTask_Base 를 상속한 클래스만 검사.
                        if (typeof(RsTask_Base).IsAssignableFrom(tempType))
                        {
                            RsTaskAssemInfo tempInfo = new RsTaskAssemInfo();
                            tempInfo.TaskClassName = tempType.ToString();
                            tempInfo.TaskType = tempType;
                            tempInfo.TaskTitle = string.Empty;

                            // 튜토리얼 타입을 분류
                            if (tempType.IsSubclassOf(typeof(RsTask_TutorialStep)))
                            {
                                RsTaskTitleAttribute[] attrs = tempType.GetCustomAttributes(typeof(RsTaskTitleAttribute), true) as RsTaskTitleAttribute[];
                                // A tutorial step without the attribute is logged and left out of
                                // both tutorial tables, but it is still added to the full one. If
                                // two types share a title, the one scanned last stays in the title
                                // table.
                                if (attrs == null || attrs.Length <= 0)
                                {
                                    UnityEngine.Debug.LogError(string.Format("Need RsTaskTitle Attribute!!! [ {0} ]", tempType));
                                }
                                else
                                {
                                    tempInfo.TaskTitle = attrs[0].Title;

                                    mTutorialTaskClassNameDic[tempInfo.TaskClassName] = tempInfo;
                                    mTutorialTaskTitleDic[tempInfo.TaskTitle] = tempInfo;
                                }
                            }

                            mAllTaskTypeDic[tempInfo.TaskClassName] = tempInfo;
                        }
                    }
                }
                catch
                {
                }
            }
        }
    }
}
