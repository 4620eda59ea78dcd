using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Row type for the NPCAIDataGroup table: NPC AI groups: owner NPC, friendship range, zone
	/// conditions and the AI entries. Rows are cached statically after the first read.
	/// </summary>
	public class DBC_NPCAIDataGroup : DBC_Base
	{
		public static string _ColumnNames = "AIGroupId,AITargetType,NPCId,NpcGFMinLv,NpcGFMaxLv,AICondition_ZoneOpenList,NPCAIDataId_List";
		public static string _QuotedTableName = "NPCAIDataGroup";
		public static string _KeyName = "AIGroupId";
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		private static List<DBC_NPCAIDataGroup> ms_CashedList;
		private static Dictionary<int, List<DBC_NPCAIDataGroup>> ms_CashedDic;

		public int AIGroupId { get; set; }
		public int AITargetType { get; set; }
		public int NPCId { get; set; }
		public int NpcGFMinLv { get; set; }
		public int NpcGFMaxLv { get; set; }
		public int[] AICondition_ZoneOpenListArray;
		public int[] NPCAIDataId_ListArray;

		public override string ToString()
		{
			return "DBC_NPCAIDataGroup[AIGroupId=" + AIGroupId + "]";
		}

		/// <summary>
		/// Sets ms_InitDB even on failure, so a missing database is not looked up again until Clear
		/// runs.
		/// </summary>
		protected static void InitDB()
		{
			if (!ms_InitDB)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_NPCAIDataGroup:InitDB Failed!!!");
				}
			}
		}

		public static DBC_NPCAIDataGroup GetData(int key_AIGroupId, bool IsOutputLog = true)
		{
			List<DBC_NPCAIDataGroup> items = GetAll(key_AIGroupId);
			if (items != null && items.Count > 0)
			{
				return items[0];
			}

			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_NPCAIDataGroup::GetData(AIGroupId={0})  Failed!!!", key_AIGroupId));
			}
			return null;
		}

		/// <summary>
		/// Answers from the rows GetAll() cached; an unknown key gives an empty list.
		/// </summary>
		public static List<DBC_NPCAIDataGroup> GetAll(int key_AIGroupId)
		{
			if (GetAll() == null)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_NPCAIDataGroup::GetAll(AIGroupId={0})  Failed!!!", key_AIGroupId));
				return null;
			}

			List<DBC_NPCAIDataGroup> items;
			return ms_CashedDic.TryGetValue(key_AIGroupId, out items) ? items : new List<DBC_NPCAIDataGroup>();
		}

		/// <summary>
		/// Reads all rows once and indexes them by AIGroupId.
		/// </summary>
		public static List<DBC_NPCAIDataGroup> GetAll()
		{
			if (ms_CashedList != null)
			{
				return ms_CashedList;
			}

			InitDB();
			if (ms_DB != null)
			{
				ms_CashedList = ConvertToList(ms_DB.Execute(RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null)));
				ms_CashedDic = new Dictionary<int, List<DBC_NPCAIDataGroup>>();
				foreach (var item in ms_CashedList)
				{
					if (!ms_CashedDic.ContainsKey(item.AIGroupId))
					{
						ms_CashedDic.Add(item.AIGroupId, new List<DBC_NPCAIDataGroup>());
					}
					ms_CashedDic[item.AIGroupId].Add(item);
				}
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log("DBC_NPCAIDataGroup::GetAll()");
			return null;
		}

		private static List<DBC_NPCAIDataGroup> ConvertToList(IDataReader dataReader)
		{
			var result = new List<DBC_NPCAIDataGroup>();
			if (dataReader == null)
				return result;

			using (dataReader)
			while (dataReader.Read())
			{
				result.Add(Create(dataReader));
			}
			return result;
		}

		/// <summary>
		/// NULL number columns keep zero, NULL text becomes string.Empty and NULL lists empty arrays.
		/// </summary>
		private static DBC_NPCAIDataGroup Create(IDataReader dataReader)
		{
			var item = new DBC_NPCAIDataGroup();
			if (!dataReader.IsDBNull(0)) item.AIGroupId = dataReader.GetInt32(0);
			if (!dataReader.IsDBNull(1)) item.AITargetType = dataReader.GetInt32(1);
			if (!dataReader.IsDBNull(2)) item.NPCId = dataReader.GetInt32(2);
			if (!dataReader.IsDBNull(3)) item.NpcGFMinLv = dataReader.GetInt32(3);
			if (!dataReader.IsDBNull(4)) item.NpcGFMaxLv = dataReader.GetInt32(4);
			item.AICondition_ZoneOpenListArray = RsSqliteUtil.GetIntArray(dataReader, 5);
			item.NPCAIDataId_ListArray = RsSqliteUtil.GetIntArray(dataReader, 6);
			return item;
		}

		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// force false keeps an existing cache. Otherwise the bytes are registered, all rows are
		/// cached, and the database is disposed again.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if (!force && ms_CashedDic != null)
			{
				return;
			}

			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_NPCAIDataGroup ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
