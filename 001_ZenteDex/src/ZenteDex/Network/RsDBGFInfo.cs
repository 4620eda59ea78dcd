using System;
using System.Collections.Generic;

namespace ZenteDex.Network
{
	//	깃프 경험치 테이블
	[Version(1)]
	public class RsDBGFInfo : RsDBVersion, ICloneable
	{
		/// <summary>
		/// Holds the last preset experience read; every new entry reads the preset again.
		/// </summary>
		private int baseEXP = 1;
		
		public Dictionary<int, int> GF_Dic = new Dictionary<int, int>();
		
		private SortedDictionary<int, int> levelTable = new SortedDictionary<int, int>();
		private List<int> lvls = new List<int>();
		
		public RsDBGFInfo()
		{}

		public object Clone()
		{
			RsDBGFInfo cloneObj = (RsDBGFInfo)this.MemberwiseClone();
			// The clone gets its own copy of the dictionary, so experience changes made
			// through either one do not show in the other.
			cloneObj.GF_Dic = new Dictionary<int, int>(this.GF_Dic);
			return cloneObj;
		}
		
		public void InitByServer()
		{}
		
		//	캐릭터 경험치 테이블
		public int GetGFExp(int npcId)
		{
			// Experience is tracked only for NPCs whose data marks a GF table; others read as zero
			// and get no entry.
			if (GameData.DBC_NpcData.GetData(npcId, true).IsGFTable)
			{
				if (GF_Dic.ContainsKey(npcId))
				{
					return GF_Dic[npcId];
				}
				else
				{
					// The first read for an NPC stores the preset starting experience.
					baseEXP = RsNetGameData.Get.UserPreset.GFExp;
					GF_Dic.Add(npcId, baseEXP);
					return baseEXP;
				}
			}
			return 0;
		}
		
		//	캐릭터 경험치 +
		public int AddGFExp(int npcId, int amount)
		{
			if (GF_Dic.ContainsKey(npcId))
			{
				GF_Dic[npcId] += amount;
			}
			else
			{
				// An NPC without an entry starts from the preset experience plus the amount given.
				baseEXP = RsNetGameData.Get.UserPreset.GFExp;
				GF_Dic.Add(npcId, baseEXP + amount);
			}
			return GF_Dic[npcId];
		}
		
		//	캐릭터 경험치로 레벨 가져오기
		public  int GetGFLevel(int exp)
		{
			int result = 0;
			// The level table is loaded once on first use and kept for later calls.
			if (levelTable.Count < 1)
			{
				levelTable = RsNetGameData.Get.GetGFTableDic();
				lvls = new List<int>(levelTable.Keys);
			}
			for (int i = 0; i < lvls.Count-1; i++)
			{
				int min = levelTable[lvls[i]];
				// The upper bound is looked up as level plus one, so levels must be consecutive
				// keys or this lookup fails.
				int max = levelTable[lvls[i]+1];
				
				// A level covers experience from its own threshold up to the next one's; with
				// thresholds 1:0, 2:100, 3:250, an exp of 150 gives level 2 and 300 gives level 3.
				if (exp >= min && exp < max)
				{
					result = lvls[i];
					break;
				}
				// 제일 마지막
				else if (exp >= levelTable[lvls[lvls.Count - 1]])
				{
					result = lvls[lvls.Count - 1];
					break;
				}
			}
			// Experience below the first threshold, or a table with fewer than two levels, gives
			// 0.
			return result;
		}

		//	캐릭터 ID로 레벨 가져오기
		//	IsGFTable = false(캐릭터X - 경험치 없음)일 경우 0 반환
		public int GetGFLevelByNPCId(int id)
		{
			if (!GameData.DBC_NpcData.GetData(id, true).IsGFTable)
			{
				return 0;
			}
			return GetGFLevel(GetGFExp(id));
		}
	}
}
