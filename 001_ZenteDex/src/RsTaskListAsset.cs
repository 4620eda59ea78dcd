using System;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Serialized form of one task: a type name plus the task's fields as JSON.
/// </summary>
[Serializable]
public class RsTaskSaveData
{
	/// 클래스 타입 이름
	public string TaskClassName;

	/// 클래스 필드가 담긴 Json 문자
	public string TaskJsonData;
}


/// <summary>
/// Asset that holds a named task list together with a wait and window-show step.
/// </summary>
public class RsTaskListAsset : ScriptableObject
{
	public string TaskListName = string.Empty;

	/// 시작전 대기 테스크.
	public RsTask_WaitTime WaitTime = new RsTask_WaitTime();
	
	/// 윈도우 쇼 테스크.
	public RsTask_WindowShow WindowShow = new RsTask_WindowShow();

	// 저장한 데이터
	public List<RsTaskSaveData> TaskSaveDatas = new List<RsTaskSaveData>();
	
	// 실제 실행되는 Task들
	public List<RsTask_Base> TaskList = new List<RsTask_Base>();
}
