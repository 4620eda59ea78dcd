// NPC 관리
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ZenteDex.GameData;
using ZenteDex.GameContext;
using ZenteDex.Network;

/***********************************************************************************************************
 		DataFile 초기화 Task
***********************************************************************************************************/
public class RsTask_NPCManagerInit : RsTask_Base
{
	public override IEnumerator _DoTask(RsProgressPrint print)
	{
        // Reading Get can also create the manager from its prefab, so the check succeeds whenever
        // that load works.
        if (RsNPCManager.Get != null)
            yield return StartCoroutine(RsNPCManager.Get.Init());

        yield return new WaitForEndOfFrame();
    }
}

/// <summary>
/// Owns every NPC AI group in the scene as child objects, spawns visiting and quest NPCs from them,
/// and relays GF experience changes to the server and the user data.
/// </summary>
public class RsNPCManager : MonoBehaviour
{
    public static string PrefabPath = "Prefabs/NPC/NPCManager";

    private static RsNPCManager m_instance = null;
    public static bool m_Instancing = false;

    [HideInInspector]
    public float AutoSpwanDelay;
    public bool StopAutoSpwan = false;
    [HideInInspector]
	public RsObjectHandler.eDisplay DisplayType = RsObjectHandler.eDisplay.Npc;
    [RsDisplayAttribute("DisplayType", 2, RsDisplayAttribute.eOperatorKind.Equal, eRsEditorPopup.dbcNpcData, true, true)]
    public int DisplayNpcID;

	[HideInInspector]
	public Dictionary<int, RsNPCAIDataGroup> NpcAIDataGroupDic = new Dictionary<int,RsNPCAIDataGroup>();
	public RsNPCAIDataGroup SelectNPCAIDataGroup;

    RsObjectHandler currentNPCHandler = null;
    List<RsObjectHandler> SpawnedNPCHandlers = new List<RsObjectHandler>();
    public GameObject SpawnedTalkBtn;

    DateTime LastSpwanTime;

    // Quest에 의해 등장한 NPC
    public SortedList<int, RsNPCAICtrl> SpwanedQuestNPCList = new SortedList<int, RsNPCAICtrl>();
    int SpwanQuestNPCKey = 0;
    public List<RsNPCAICtrl> SpwanedNPCList = new List<RsNPCAICtrl>();

    /// <summary>
    /// m_Instancing allows only one prefab load. If that load fails, the flag stays set and Get
    /// keeps returning null; OnDestroy clears it so a later Get can create the manager again.
    /// </summary>
    public static RsNPCManager Get
    {
        get
        {
            if (m_instance == null)
            {
                if (!m_Instancing)
                {
                    m_Instancing = true;

                    GameObject CenterPrefab = (GameObject)RsUtil.ResourcesLoad(RsNPCManager.PrefabPath, eBundleNameType.Singleton_NPCManager);

                    if (CenterPrefab != null)
                    {
                        GameObject go = (GameObject)Instantiate(CenterPrefab);
                        m_instance = go.GetComponent<RsNPCManager>();
                    }
                }
            }
            return m_instance;
        }
    }
    void OnEnable()
    {
        m_instance = this;
        // Resets the auto spawn delay from the server constants each time the component is
        // enabled.
        AutoSpwanDelay = RsServerConstants.Get.NPC_VISIT_WAIT_TIME_SECOND;
    }
    void Awake() {
        m_instance = this;
    }

    int Current_QuestId = 0;
    
    public IEnumerator Init()
    {
        // The groups must be loaded before SpawnTempNpc, which needs the quest group in
        // NpcAIDataGroupDic.
        yield return StartCoroutine(LoadDBCNPCAIData());

        // After login, the GF timer and start panorama are set only once the main room tutorial is
        // complete; entering any other way always sets them.
        if (RsGlobalGameStatusMgr.Get.IsStartFromLogin)
        {
            if (RsGlobalUserMgr.Get.MyData.Tutorial.isTutorialComplete_MainRoom)
            {
                RsGlobalUserMgr.Get.MyData.GFInfo.SetTimer();
                if (RsPanoramaManager.GET != null)
                    RsPanoramaManager.GET.SetStartPanorama();

                yield return new WaitForEndOfFrame();
            }
        }
        else
        {
            RsGlobalUserMgr.Get.MyData.GFInfo.SetTimer();
            if (RsPanoramaManager.GET != null)
                RsPanoramaManager.GET.SetStartPanorama();

            yield return new WaitForEndOfFrame();
        }
        
        // Spawns quest NPCs that were requested before the groups had loaded.
        SpawnTempNpc();
    }

    private void Update()
    {

    }
    void OnApplicationQuit()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
            m_Instancing = false;
        }

    }

    public void initNpcDatas()
    {
        StartCoroutine(LoadDBCNPCAIData());
    }

    public void StartAutoSpwan()
    {
        // Auto spawn starts only when StopAutoSpwan is false when this is called.
        RsDebug.Log(eRsDebug.ByTed, " StartAutoSpwan {0}", StopAutoSpwan);
        if (!StopAutoSpwan)
            StartCoroutine(AutoSpwanNPC());
    }

    IEnumerator AutoSpwanNPC()
    {
        yield return new WaitForSeconds(1);
        RsNPCAIDataGroup NPCAIDataGroup = null;
        LastSpwanTime = DateTime.UtcNow;
        RsDebug.Log(eRsDebug.ByTed, "======== AutoSpwanNPC =========== LastSpwanTime : {0}", LastSpwanTime);

        var npcIds = new List<int>();
        // Collects each distinct owner NPC that has at least one visit group allowed by its
        // current GF level.
        foreach (var group in NpcAIDataGroupDic.Values)
        {
            if (group.AITargetType == Type_AITargetType.NPCVISIT)
            {
                int GFLevel = RsGlobalUserMgr.Get.MyData.GFInfo.GetGFLevelByNPCId(group.OwnerNPCId);
                bool isProper = CheckGFLevelProper(GFLevel, group.NpcGFMinLv, group.NpcGFMaxLv);

                RsDebug.Log(eRsDebug.ByTed, "group.AIGroupId = {0}, isProper = {1} [ lvl {2}, min {3}, max {4} ]",
                    group.AIGroupId, isProper, GFLevel, group.NpcGFMinLv, group.NpcGFMaxLv);
                if (isProper && !npcIds.Contains(group.OwnerNPCId))
                {
                    npcIds.Add(group.OwnerNPCId);
                }
            }  
        }

        var cnt = npcIds.Count;
        if (cnt > 0)
        {
            // Picks a random NPC first, then a random visit group of that NPC, so an NPC with many
            // groups is not chosen more often.
            DisplayNpcID = npcIds[RsNetRandom.CreateRandomNumber(0, cnt)];

            var npcGrpIds = new List<int>();
            foreach (var group in NpcAIDataGroupDic.Values)
            {
                if (group.OwnerNPCId == DisplayNpcID && group.AITargetType == Type_AITargetType.NPCVISIT)
                {
                    npcGrpIds.Add(group.AIGroupId);
                }
            }

            var grpId = npcGrpIds[RsNetRandom.CreateRandomNumber(0, npcGrpIds.Count)];
            NPCAIDataGroup = NpcAIDataGroupDic[grpId];

            SpwanNPC(NPCAIDataGroup);
        }
        else
        {
            // With no eligible NPC, DisplayNpcID is cleared, so a later SpwanNPC call does nothing
            // until it is set again.
            DisplayNpcID = 0;
            RsDebug.LogWarning(eRsDebug.ByTed, "실행할 수 잇는 NPC AI가 없습니다.");
        }
    }

    /// <summary>
    /// Inclusive at both ends: with min 1 and max 10, levels 1 and 10 pass and 0 and 11 fail.
    /// </summary>
    bool CheckGFLevelProper(int current, int min, int max)
    {
        if (current >= min && current <= max)
            return true;

        return false;
    }

    public GameObject GetCurrentNPC()
    {
        if (currentNPCHandler != null)
           return currentNPCHandler.gameObject;

        return null;
    }

    /// <summary>
    /// Reads DisplayNpcID and Current_QuestId set by the caller, so those must be set first.
    /// </summary>
    public void SpwanNPC(RsNPCAIDataGroup NpcAIDataGroup)
    {
        if (DisplayNpcID != 0 && NpcAIDataGroup != null)
        {
            NpcAIDataGroup.LoadAIData();
            RsObjectHandler npcHandler = ObjectPoolManager.instance.SpawnNPCHandler(transform.root.parent, Vector3.zero);
            npcHandler.DisplayType = DisplayType;
            npcHandler.DisplayNpcID = DisplayNpcID;
            npcHandler.SpawnObject();
            
            TileCoord tile = new TileCoord();

            RsNPCAICtrl aiCtrl = npcHandler.GetComponent<RsNPCAICtrl>();
            if (NpcAIDataGroup.AITargetType == Type_AITargetType.NPCQUEST)
            {
                aiCtrl.isSpwanByQuest = true;
                aiCtrl.mQuestId = Current_QuestId;
                RsDebug.Log(eRsDebug.ByTed, " ADD : aiCtrl.StartAIID = " + aiCtrl.StartAIID);
                // Quest NPCs start at the group's first AI ID, matching the first ID GetNewAIID
                // produces, e.g. group 1000 starts at 1001.
                aiCtrl.StartAIID = NpcAIDataGroup.AIGroupId + 1;
                // SpwanQuestNPCKey only grows, so SortedList keys stay unique and keep spawn
                // order.
                SpwanedQuestNPCList.Add(SpwanQuestNPCKey++, aiCtrl);
            }
            else
            {
                aiCtrl.isSpwanByQuest = false;
                aiCtrl.mQuestId = 0;
            }

            bool isQuestNPC = false;
            if (NpcAIDataGroup.AITargetType == Type_AITargetType.NPCQUEST && SpwanedQuestNPCList.IndexOfValue(aiCtrl) > 0)
            {
                aiCtrl.cAIDataGroup = NpcAIDataGroup;
                StartNPCWandering(aiCtrl);
                isQuestNPC = true;
            }

            if (!isQuestNPC)
            {
                // Uses the first step marked as a start step for both the AI start and the spawn
                // tile; with none, the NPC is placed at a default TileCoord and no AI starts.
                foreach (RsNPCAIData aiData in NpcAIDataGroup.NpcAIDataDic.Values)
                {
                    if (aiData.IsStartType)
                    {
                        tile = aiData.Move_Point_TileCoord;
                        aiCtrl.StartAIID = aiData.AIID;
                        aiCtrl.StartNPCAI(NpcAIDataGroup, aiData.AIID);
                        break;
                    }
                }
            }

            npcHandler.CharObj.OnClickNPC = null;
            // Clearing first leaves exactly one click handler, the AI controller's.
            npcHandler.CharObj.OnClickNPC = new RsObjectChar._OnClickNPC(aiCtrl.OnClickNPC);

            npcHandler.CharObj.SetPositionByTileCoord(tile, false);

            currentNPCHandler = npcHandler;
            SpawnedNPCHandlers.Add(npcHandler);
            SpwanedNPCList.Add(aiCtrl);
        }
    }

    public void StartNPCWandering(RsNPCAICtrl aiCtrl)
    {
        RsObjectHandler npcHandler = aiCtrl.objHandler;

        // Picks a random walkable node for the NPC's starting wander position.
        int node_id = RsFieldTileMgr.Get.PathFinder.FindWalkableNodeID(eRsWalkableKind.CharObject, RsNetRandom.CreateRandomNumber(0, 50));

        if (npcHandler.CharObj != null)
        {
            RsSkelAnimWanderInfo Swandering = npcHandler.CharObj.gameObject.AddComponent<RsSkelAnimWanderInfo>();
            aiCtrl.WanderInfo = Swandering;

            TileCoord walkTile = RsFieldTileMgr.Get.PathFinder.MakeTileCoordByID(node_id);

            npcHandler.CharObj.SetPositionByTileCoord(walkTile, false);
            
            RsDebug.Log(eRsDebug.ByTed, " StartWandering : {0}", npcHandler.DisplayNpcID);
            Swandering.StartWandering(true);
            RsUtil.SetLayerRecursively(npcHandler.gameObject, RsGameLayer.Character);
        }
        else
        {
            // Without a character object the NPC cannot wander, so its handler object is
            // destroyed.
            Destroy(npcHandler.gameObject);
        }
    }

    public void DespawnEveryNPC()
    {
        if (SelectNPCAIDataGroup != null)
            SelectNPCAIDataGroup.ResetAIGroup();

        if (SpawnedTalkBtn != null)
            NGUITools.DestroyImmediate(SpawnedTalkBtn);

        for(int i=0;i<SpwanedNPCList.Count;i++)
        {
            if (SpwanedNPCList[i] != null)
            {
                // Entries that are null are skipped; the lists are cleared afterwards whatever
                // each despawn does.
                SpwanedNPCList[i].DeSpwanSelf();
            }
        }

        SpawnedNPCHandlers.Clear();

        SpwanedNPCList.Clear();
        SpwanedQuestNPCList.Clear();
    }



	/// <summary>
	/// The parameter is used as an AI group key, not an AI step ID.
	/// </summary>
	public void SetNPCAIDataGroup(int aiId)
	{
        if (NpcAIDataGroupDic.ContainsKey(aiId))
        {
            SelectNPCAIDataGroup = NpcAIDataGroupDic[aiId];
        }
        else
        {
            SelectNPCAIDataGroup = null;
        }
    }

	public void AddAIDataGroup(int npcId)
    {
        var newAIGroup = new GameObject();
        var aiGroup = newAIGroup.AddComponent<RsNPCAIDataGroup>();
        // Parenting under the manager lets ClearAllData remove the group with the other children.
        newAIGroup.transform.parent = transform;

        aiGroup.OwnerNPCId = npcId;
        aiGroup.AIGroupId = GetNewAIGroupId();
        newAIGroup.name = "AIGroup_" + aiGroup.AIGroupId;

        NpcAIDataGroupDic.Add(aiGroup.AIGroupId, aiGroup);
    }

	public void AddAIDataGroup(DBC_NPCAIDataGroup dbData)
    {
        var newAIGroup = new GameObject();
        var aiGroup = newAIGroup.AddComponent<RsNPCAIDataGroup>();
        // With a duplicate group ID, the new object is neither registered, named nor parented
        // under the manager.
        aiGroup.SetByDB(dbData);

        if (!NpcAIDataGroupDic.ContainsKey(aiGroup.AIGroupId))
        {
            NpcAIDataGroupDic.Add(aiGroup.AIGroupId, aiGroup);
            newAIGroup.name = "AIGroup_" + aiGroup.AIGroupId;
            newAIGroup.transform.parent = transform;
        }
    }


    public int GetNewAIGroupId()
    {
        // Group IDs go up in steps of 100 from 1000: if 1000 and 1100 exist, 1200 is returned.
        var newAIGroupId = 1000;

        while (true)
        {
            if (!NpcAIDataGroupDic.ContainsKey(newAIGroupId))
            {
                break;
            }
            newAIGroupId += 100;
        }

        return newAIGroupId;
    }
    /// <summary>
    /// Returns the lowest unused ID above the group ID: with 1101 and 1102 present in group 1100,
    /// returns 1103. Throws if the group is not registered.
    /// </summary>
    public int GetNewAIID(int AIGroupId)
    {
        var intNum = 1;

        while (true)
        {
            int newAIId=AIGroupId + intNum;

            if (!NpcAIDataGroupDic[AIGroupId].NpcAIDataDic.ContainsKey(newAIId))
            {
                return newAIId;
            }
            intNum++;
        }
    }
    
    
    IEnumerator LoadDBCNPCAIData()
    {
        // Waits half a second, then reloads only if every child group was removed.
        yield return new WaitForSeconds(0.5f);
		if (ClearAllData())
		{
			LoadDBC_NPCAIData();
		}
        
		yield return new WaitForEndOfFrame();
    }

    public bool ClearAllData()
    {
        NGUITools.DestroyChildren(transform);
        NpcAIDataGroupDic.Clear();
		
		// The reload is skipped when children still remain after the destroy call.
		if (transform.childCount == 0)
        {
			return true;
        }		
        return false;
    }

    /// <summary>
    /// npc Ai Group과 DataGroup 들을 초기화해준다
    /// </summary>
    public void LoadDBC_NPCAIData()
    {
        // Loads only into an empty dictionary, so calling this twice does not create duplicate
        // groups.
        if (NpcAIDataGroupDic.Count < 1)
        {
            var NpcAIDataGroups = DBC_NPCAIDataGroup.GetAll();
            if (NpcAIDataGroups != null)
            {
                for (int i = 0; i < NpcAIDataGroups.Count; i++)
                {
                    DBC_NPCAIDataGroup NpcAIGroup = NpcAIDataGroups[i];
                    int AIGroupId = NpcAIGroup.AIGroupId;
                    if (!NpcAIDataGroupDic.ContainsKey(AIGroupId))
                    {
                        AddAIDataGroup(NpcAIGroup);
                    }
				}
            }
            else
            {
                RsDebug.LogError("NPCManager : DBC_NPCAIData.GetAll() is Null");
            }
        }
    }



    #region GF info
    public void SetGFExp(int npcId, int exp)
    {
        RsGlobalUserMgr.Get.MyData.GFInfo.SetGFExp(npcId, exp);
    }

    public CDGFInfo GetGFInfo()
    {
        return RsGlobalUserMgr.Get.MyData.GFInfo;        
    }

    public void AddGFExp(int npcId, int exp)
    {
        // Queues the request as a task instead of sending it at once.
        RsTask.Get.Request(_AddGFExp(npcId,exp), 100, 0);
    }

    IEnumerator _AddGFExp(int npcId, int exp)
    {
        // The server request is skipped when the network kind is Valrinor, in which case the local
        // experience is left unchanged.
        if (RsNetwork.Get.Kind != eRsNetworkKind.Valrinor)
        {
            ZenteDex.Network.REQ_GFInfo req = new ZenteDex.Network.REQ_GFInfo(npcId, exp);
            yield return RsNetwork.Get.Request<RES_GFInfo>(req, OnRes_AddGFExp_Client, 0f);
        }
        yield return null;
    }

    public eCommonResponse OnRes_AddGFExp_Client(Ref_CmdResult cmdResult, RES_GFInfo data, EventArgs args)
    {
        // On failure the local experience is left unchanged and the error is logged.
        if (cmdResult != Ref_CmdResult.SUCCESS)
        {
            Debug.LogError(cmdResult);
            return eCommonResponse.NextExecute;
        }

        // Stores the experience value the server sends back, not the requested amount.
        RsGlobalUserMgr.Get.MyData.GFInfo.SetGFExp(data.NpcId, data.GFExp);
        return eCommonResponse.PassThrough;
    }

    public void SpwanQuestNPC(int npcId, int questId)
    {
        DisplayNpcID = npcId;
        Current_QuestId = questId;

        // Before any groups are loaded, the request is queued by quest ID; the first NPC queued
        // for a quest wins.
        if (NpcAIDataGroupDic == null || NpcAIDataGroupDic.Count == 0)
        {
            if (!tempSpawnNPCList.ContainsKey(questId))
            {
                tempSpawnNPCList.Add(questId, npcId);
            }
        }
        else
        {
            RsNPCAIDataGroup mQuestNpcAiDataGroup = null;

            // Quest NPCs always use the fixed quest group; if it is missing, nothing spawns.
            if (NpcAIDataGroupDic.TryGetValue(Constants.NPC_QUEST_AIGRPID, out mQuestNpcAiDataGroup))
			{
				SpwanNPC(mQuestNpcAiDataGroup);

			}
        }
    }

    void SpawnTempNpc()
    {
        foreach (var key in tempSpawnNPCList.Keys)
        {
            var npcId = 0;
            var valueExists = tempSpawnNPCList.TryGetValue(key, out npcId);
            if (valueExists)
            {
                // Sets the shared state SpwanNPC reads before each spawn.
                DisplayNpcID = npcId;
                Current_QuestId = key;

                RsNPCAIDataGroup mQuestNpcAiDataGroup = null;
                if (NpcAIDataGroupDic.TryGetValue(Constants.NPC_QUEST_AIGRPID, out mQuestNpcAiDataGroup))
                {
                    SpwanNPC(mQuestNpcAiDataGroup);
                }          
            }
            
        }
        // Cleared after the loop, since removing entries while enumerating the dictionary would
        // throw.
        tempSpawnNPCList.Clear();
    }

    Dictionary<int, int> tempSpawnNPCList = new Dictionary<int, int>();

    /// <summary>
    /// 퀘스트가 퇴장하면 호출됨
    /// </summary>
    /// <param name="mQuestID"></param>
    public void OutQuestNPC(int mQuestID)
    {
        // Only the first controller with this quest ID is handled; its end step is the first one
        // with no next AI.
        foreach (var ctrl in SpwanedQuestNPCList.Values)
        {
            if (ctrl.mQuestId == mQuestID)
            {
                foreach (var val in ctrl.cAIDataGroup.NpcAIDataDic.Values)
                {
                    if (val.Move_NextAIID==0)
                    {
                        ctrl.PlayQuestNPCOutAI(val);
                        break;
                    }
                }
                break;
            }
        }
    }

    public IEnumerator PlayNextQuestNPCAI()
    {
        if (SpwanedQuestNPCList.Count > 0)
        {
            // Only the quest NPC with the lowest key, the earliest spawned still tracked, is
            // advanced.
            RsNPCAICtrl ctrl = SpwanedQuestNPCList.Values[0];
            // 배회 상태면 잠시 정지, 아니라면 연출 Aidatagroup를 찾아서 다음 AI 플레이.
            if (ctrl.WanderInfo != null && ctrl.WanderInfo.IsWanderMode)
            {
                ctrl.WanderInfo.StopWandering();
                // The quest AI is started only if it is not already running, from the StartAIID
                // set at spawn.
                if (!ctrl.isStart)
                {
                    RsNPCAIDataGroup mQuestNpcAiDataGroup = null;

                    if (NpcAIDataGroupDic.TryGetValue(Constants.NPC_QUEST_AIGRPID, out mQuestNpcAiDataGroup))
                    {
                        ctrl.StartNPCAI(mQuestNpcAiDataGroup, ctrl.StartAIID);
                    }
                }

            }
        }
        yield return new WaitForEndOfFrame();
    }

    public IEnumerator PlayTutorialAI(int aiId)
    {

        yield return new WaitForEndOfFrame();
    }
    #endregion


}
