using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Row type for the MinigameData table: minigames: world, level, energy cost and open conditions.
	/// Rows are cached statically after the first read.
	/// </summary>
	public class DBC_MinigameData : DBC_Base
	{
		public static string _ColumnNames = "MinigameId,WorldId,Name_Kor,Name_Eng,Name_Jpn,MinigameLevel,EnergyCost,OpenDataId,OpenValue,IsShow,SortIndex";
		public static string _QuotedTableName = "MinigameData";
		public static string _KeyName = "MinigameId";
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		private static List<DBC_MinigameData> ms_CashedList;
		private static Dictionary<int, List<DBC_MinigameData>> ms_CashedDic;

		public int MinigameId { get; set; }
		public int WorldId { get; set; }
		public string Name_Kor { get; set; }
		public string Name_Eng { get; set; }
		public string Name_Jpn { get; set; }
		public int MinigameLevel { get; set; }
		public int EnergyCost { get; set; }
		public int[] OpenDataIdArray;
		public int[] OpenValueArray;
		public bool IsShow { get; set; }
		public int SortIndex { get; set; }

		public string Name
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:	return Name_Kor;
					case RsLanguage.eDefine._Jpn:	return Name_Jpn;
				}
				return Name_Eng;
			}
		}

		public override string ToString()
		{
			return "DBC_MinigameData[MinigameId=" + MinigameId + "]";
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
					RsSqliteDBMgr.Instance.Log("DBC_MinigameData:InitDB Failed!!!");
				}
			}
		}

		public static DBC_MinigameData GetData(int key_MinigameId, bool IsOutputLog = true)
		{
			List<DBC_MinigameData> items = GetAll(key_MinigameId);
			if (items != null && items.Count > 0)
			{
				return items[0];
			}

			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_MinigameData::GetData(MinigameId={0})  Failed!!!", key_MinigameId));
			}
			return null;
		}

		/// <summary>
		/// Answers from the rows GetAll() cached; an unknown key gives an empty list.
		/// </summary>
		public static List<DBC_MinigameData> GetAll(int key_MinigameId)
		{
			if (GetAll() == null)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_MinigameData::GetAll(MinigameId={0})  Failed!!!", key_MinigameId));
				return null;
			}

			List<DBC_MinigameData> items;
			return ms_CashedDic.TryGetValue(key_MinigameId, out items) ? items : new List<DBC_MinigameData>();
		}

		/// <summary>
		/// Reads all rows once and indexes them by MinigameId.
		/// </summary>
		public static List<DBC_MinigameData> GetAll()
		{
			if (ms_CashedList != null)
			{
				return ms_CashedList;
			}

			InitDB();
			if (ms_DB != null)
			{
				ms_CashedList = ConvertToList(ms_DB.Execute(RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null)));
				ms_CashedDic = new Dictionary<int, List<DBC_MinigameData>>();
				foreach (var item in ms_CashedList)
				{
					if (!ms_CashedDic.ContainsKey(item.MinigameId))
					{
						ms_CashedDic.Add(item.MinigameId, new List<DBC_MinigameData>());
					}
					ms_CashedDic[item.MinigameId].Add(item);
				}
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log("DBC_MinigameData::GetAll()");
			return null;
		}

		private static List<DBC_MinigameData> ConvertToList(IDataReader dataReader)
		{
			var result = new List<DBC_MinigameData>();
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
		private static DBC_MinigameData Create(IDataReader dataReader)
		{
			var item = new DBC_MinigameData();
			if (!dataReader.IsDBNull(0)) item.MinigameId = dataReader.GetInt32(0);
			if (!dataReader.IsDBNull(1)) item.WorldId = dataReader.GetInt32(1);
			item.Name_Kor = RsSqliteUtil.GetString(dataReader, 2);
			item.Name_Eng = RsSqliteUtil.GetString(dataReader, 3);
			item.Name_Jpn = RsSqliteUtil.GetString(dataReader, 4);
			if (!dataReader.IsDBNull(5)) item.MinigameLevel = dataReader.GetInt32(5);
			if (!dataReader.IsDBNull(6)) item.EnergyCost = dataReader.GetInt32(6);
			item.OpenDataIdArray = RsSqliteUtil.GetIntArray(dataReader, 7);
			item.OpenValueArray = RsSqliteUtil.GetIntArray(dataReader, 8);
			if (!dataReader.IsDBNull(9)) item.IsShow = dataReader.GetBoolean(9);
			if (!dataReader.IsDBNull(10)) item.SortIndex = dataReader.GetInt32(10);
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
				RsSqliteDBMgr.Instance.Log("DBC_MinigameData ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
