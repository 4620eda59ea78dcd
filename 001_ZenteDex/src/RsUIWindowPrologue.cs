/*
 * Controls the prologue window's touch prompt, character and NPC objects, and starts the move to
 * the main room. The objects can be hidden together, dressed from the account-creation context, or
 * shown and placed when loading begins. BeginLoading then hands the loading call a list of setup
 * tasks and a second list holding the prologue-ending task.
 */
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameContext;

/// <summary>
/// 프롤로그 창: 다음으로 넘어가라는 터치 표시와, 로딩 단계에서 보여주는 새 캐릭터와 NPC.
/// 로딩 단계가 시작되면 방(MainRoom)으로 넘어가는 로딩을 시작하고, 방 씬의 RsStartRoom이 PlayingStart로 이어간다.
/// </summary>
public class RsUIWindowPrologue : RsUIWindow
{
    public GameObject TouchObject;
    public RsObjectHandler CharacterObject;
    public RsObjectHandler NpcObject;

    public void ResetEventObject()
    {
        SetActiveTouchObject(false);
        RsUtil.SetActive(CharacterObject, false);
        RsUtil.SetActive(NpcObject, false);
    }

    public void SetActiveTouchObject(bool active)
    {
        RsUtil.SetActive(TouchObject, active);
    }

    /// <summary>
    /// 계정 생성에서 만든 캐릭터 모습을 캐릭터 오브젝트에 입힌다.
    /// </summary>
    public void SetCharacterObjectHandler()
    {
        if (CharacterObject != null)
            CharacterObject.InitCustomObject(CDAccountCreate.Get);
    }

    public void BeginLoading(RsPrologueStep step, Vector3 posChar, Vector3 posNpc)
    {
        // A missing character or NPC object is skipped, and loading still starts.
        if (CharacterObject != null)
        {
            RsUtil.SetActive(CharacterObject, true);
            CharacterObject.transform.position = posChar;
        }

        if (NpcObject != null)
        {
            RsUtil.SetActive(NpcObject, true);
            // The NPC shown comes from the prologue step passed in, not from this window.
            NpcObject.DisplayNpcID = step.m_NpcID;
            NpcObject.transform.position = posNpc;
        }

        // Tasks for the load: game data preloading first, then one window group per entry, each
        // with the number given here.
        List<RsTask_Base> taskList = new List<RsTask_Base>();
        taskList.Add(new RsTask_PreLoadingGameData(10000));
        taskList.Add(new RsTask_MakeWindowGroup(3000, eRsWindowGroup.Room));
        taskList.Add(new RsTask_MakeWindowGroup(1000, eRsWindowGroup.Craft));
        taskList.Add(new RsTask_MakeWindowGroup(1000, eRsWindowGroup.Farming));
        taskList.Add(new RsTask_MakeWindowGroup(1000, eRsWindowGroup.Popup));
        taskList.Add(new RsTask_MakeWindowGroup(1000, eRsWindowGroup.Dye));
        taskList.Add(new RsTask_MakeWindowGroup(1000, eRsWindowGroup.ZoneOpen));
        taskList.Add(new RsTask_MakeWindowGroup(1000, eRsWindowGroup.Request));
        taskList.Add(new RsTask_MakeWindowGroup(1000, eRsWindowGroup.Quest));

        // RsTask_EndPrologue goes in the second list, which the loading call receives separately
        // from the load tasks.
        List<RsTask_Base> nextTasks = new List<RsTask_Base>();
        nextTasks.Add(new RsTask_EndPrologue());

        RsUIGlobalCommon.Get.Loading(eRsSceneType.MainRoom, eRsLoadingOption.LoadLevel, taskList, nextTasks);
    }
}
