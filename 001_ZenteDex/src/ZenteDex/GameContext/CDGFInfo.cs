/*
 * Keeps a GF experience value for each NPC id, turns that value into a level using a threshold
 * table, and runs the NPC visit timer through CDTimer. When the timer completes, it starts NPC
 * auto spawning if the player is not in a friend's home. It then stamps NPC_Visit_Time in the
 * saved game options and arms the timer again, so visits repeat every NPC_VISIT_WAIT_TIME_SECOND.
 */
using UnityEngine;
using EZData;
using System.Xml.Serialization;
using System.Collections.Generic;
using ZenteDex.Network;

namespace ZenteDex.GameContext
{
	public class CDGFInfo :CDTimer
	{
	    public Dictionary<int, int> GF_Dic = new Dictionary<int, int>();
	    public bool IsEnableTimer = false;
		
	    /// <summary>
	    /// Level to experience threshold, loaded from RsNetGameData the first time GetGFLevel is
	    /// called. lvls holds its keys in ascending order.
	    /// </summary>
	    SortedDictionary<int, int> levelTable = new SortedDictionary<int, int>();

	    List<int> lvls = new List<int>();
		
	    public CDGFInfo():base()
	    {

	    }

	    /// <summary>
	    /// A null record leaves the current values unchanged.
	    /// </summary>
	    public void SetByDB(RsDBGFInfo GFInfo)
	    {
	        if (GFInfo != null)
	        {
	            RsNetFunction.CopyTo(this, GFInfo);
	            GF_Dic = RsNetFunction.DeepCopyDictionary<int, int>(GFInfo.GF_Dic);
	        }
	    }

	    /// <summary>
	    /// Overwrites or adds each NPC's value. NPCs missing from the input keep their previous
	    /// value.
	    /// </summary>
	    public void SetByValrinor(Dictionary<int, UserGFInfo> npcGoodFeelExps)
	    {
	        foreach (UserGFInfo item in npcGoodFeelExps.Values)
	        {
	            this.SetGFExp(item.npcId, item.gfExp);
	        }
	    }

	    public override void UpdateTimer()
	    {
	        base.UpdateTimer();
	    }

	    protected override void OnCompleteTimer()
	    {
	        base.OnCompleteTimer();

	        if (RsNPCManager.Get != null && ObjectManager.instance.isFriendHome == false)
	        {
	            RsNPCManager.Get.StartAutoSpwan();
	        }

	        RsGlobalLocalDBMgr.Get.GameOption.NPC_Visit_Time = RsTimeSystem.UtcNow;
	        RsGlobalLocalDBMgr.Get.SaveOption();
	        SetTimer();
	    }

	    public void SetTimer()
	    {
	        // DateTime.MaxValue is the default in CDGameOption and means no visit time has been
	        // saved yet. It is replaced by the current time, so the first wait starts now. For
	        // example, a saved time T and a wait of 600 seconds give the next visit at T plus 600
	        // seconds.
	        if (RsGlobalLocalDBMgr.Get.GameOption.NPC_Visit_Time == System.DateTime.MaxValue)
	        {
	            RsGlobalLocalDBMgr.Get.GameOption.NPC_Visit_Time = RsTimeSystem.UtcNow;
	            RsGlobalLocalDBMgr.Get.SaveOption();
	        }

	        System.DateTime nextvisittime = RsGlobalLocalDBMgr.Get.GameOption.NPC_Visit_Time.AddSeconds(RsServerConstants.Get.NPC_VISIT_WAIT_TIME_SECOND);
	        RsDebug.Log(eRsDebug.ByTed, "CDGFInfo : SetTimer : ClientTime : {0}, nextVisitTime : {1} , NPC_VISIT_WAIT_TIME_SECOND : {2}", RsTimeSystem.UtcNow, nextvisittime, RsServerConstants.Get.NPC_VISIT_WAIT_TIME_SECOND);
	        InitTimer(RsTimeSystem.UtcNow, nextvisittime);
	    }

	    /// <summary>
	    /// Returns 1 by default when the id is 0, the NPC is unknown, the NPC has no GF table, or
	    /// no value is stored.
	    /// </summary>
	    public int GetGFExp(int npcId)
	    {
	        if (npcId == 0)
	            return 1;
	        if (ZenteDex.GameData.DBC_NpcData.GetData(npcId) == null)
	            return 1;

	        if (ZenteDex.GameData.DBC_NpcData.GetData(npcId).IsGFTable == true && GF_Dic.ContainsKey(npcId))
	            return GF_Dic[npcId];
	        else
	            return 1;
	    }

	    public int SetGFExp(int npcId, int amount)
	    {
	        if (GF_Dic.ContainsKey(npcId))
	        {
	            return GF_Dic[npcId] = amount;
	        }
	        GF_Dic.Add(npcId, amount);
	        return 1;
	    }

        /// <summary>
        /// Builds on GetGFExp, so an NPC with no stored value starts from 1. Adding 5 then stores
        /// 6, while a stored 10 becomes 15.
        /// </summary>
        public void AddGFExp(int npcId, int AddGf)
        {
            int gfExp = GetGFExp(npcId);

            SetGFExp(npcId, gfExp + AddGf);
        }

	    /// <summary>
	    /// GF 경험치에 해당하는 GF 성향도를 얻는다.
	    /// </summary>
	    /// <param name="exp">GF 경험치</param>
	    /// <returns>GF 성향도</returns>
	    public int GetGFLevel(int exp)
	    {
	        int result = 0;

	        if (levelTable.Count < 1)
	        {
	            levelTable = RsNetGameData.Get.GetGFTableDic();
	            lvls = new List<int>(levelTable.Keys);
	        }

	        // Each level is checked against its own threshold and the threshold of level plus one.
	        // With thresholds {1:0, 2:100, 3:250}, an experience of 120 gives level 2. An
	        // experience of 300 fails the first range but reaches the last threshold, so the
	        // result is 3 on the first pass. The result is 0 when the experience is below the
	        // first threshold or the table has fewer than two levels.
	        for (int i = 0; i < lvls.Count - 1; i++)
	        {
	            int leftEXP = levelTable[lvls[i]];
	            int rightEXP = levelTable[lvls[i] + 1];

	            if (exp >= leftEXP && exp < rightEXP)
	            {
	                result = lvls[i];
	                break;
	            }
	            else if (exp >= levelTable[lvls[lvls.Count - 1]])
	            {

	                result = lvls[lvls.Count - 1];
	                break;
	            }

	        }
	        return result;
	    }

	    /// <summary>
	    /// NPC의 GFEXP 의 성향도를 알아낸다.
	    /// npcId가 0 인경우는 0 , NPC가 없는 경우 0 , GF 눈금이 없는 경우  0 
	    /// </summary>
	    /// <param name="id">NPC의 고유 ID</param>
	    /// <returns></returns>
	    public int GetGFLevelByNPCId(int id)
	    {
	        // These checks run before GetGFExp so that its fallback value of 1 is never turned
	        // into a level.
	        if (id == 0)
	            return 0;

	        if (ZenteDex.GameData.DBC_NpcData.GetData(id) == null)
	            return 0;

	        if (ZenteDex.GameData.DBC_NpcData.GetData(id).IsGFTable == false)
	            return 0;

	        return GetGFLevel(GetGFExp(id));
	    }
	}
}
