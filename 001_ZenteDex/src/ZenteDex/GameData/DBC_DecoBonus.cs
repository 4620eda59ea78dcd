using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Row type for the DecoBonus table: decoration point ranges and their bonus rate. Rows are cached
	/// statically after the first read.
	/// </summary>
	public class DBC_DecoBonus : DBC_Base
	{
		public static string _ColumnNames = "MinDeco,MaxDeco,DecoRate";
		public static string _QuotedTableName = "DecoBonus";
		public static string _KeyName = "MinDeco";
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		private static List<DBC_DecoBonus> ms_CashedList;
		private static Dictionary<int, List<DBC_DecoBonus>> ms_CashedDic;

		public int MinDeco { get; set; }
		public int MaxDeco { get; set; }
		public int DecoRate { get; set; }

		public override string ToString()
		{
			return "DBC_DecoBonus[MinDeco=" + MinDeco + "]";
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
					RsSqliteDBMgr.Instance.Log("DBC_DecoBonus:InitDB Failed!!!");
				}
			}
		}

		public static DBC_DecoBonus GetData(int key_MinDeco, bool IsOutputLog = true)
		{
			List<DBC_DecoBonus> items = GetAll(key_MinDeco);
			if (items != null && items.Count > 0)
			{
				return items[0];
			}

			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_DecoBonus::GetData(MinDeco={0})  Failed!!!", key_MinDeco));
			}
			return null;
		}

		/// <summary>
		/// Answers from the rows GetAll() cached; an unknown key gives an empty list.
		/// </summary>
		public static List<DBC_DecoBonus> GetAll(int key_MinDeco)
		{
			if (GetAll() == null)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_DecoBonus::GetAll(MinDeco={0})  Failed!!!", key_MinDeco));
				return null;
			}

			List<DBC_DecoBonus> items;
			return ms_CashedDic.TryGetValue(key_MinDeco, out items) ? items : new List<DBC_DecoBonus>();
		}

		/// <summary>
		/// Reads all rows once and indexes them by MinDeco.
		/// </summary>
		public static List<DBC_DecoBonus> GetAll()
		{
			if (ms_CashedList != null)
			{
				return ms_CashedList;
			}

			InitDB();
			if (ms_DB != null)
			{
				ms_CashedList = ConvertToList(ms_DB.Execute(RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null)));
				ms_CashedDic = new Dictionary<int, List<DBC_DecoBonus>>();
				foreach (var item in ms_CashedList)
				{
					if (!ms_CashedDic.ContainsKey(item.MinDeco))
					{
						ms_CashedDic.Add(item.MinDeco, new List<DBC_DecoBonus>());
					}
					ms_CashedDic[item.MinDeco].Add(item);
				}
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log("DBC_DecoBonus::GetAll()");
			return null;
		}

		private static List<DBC_DecoBonus> ConvertToList(IDataReader dataReader)
		{
			var result = new List<DBC_DecoBonus>();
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
		private static DBC_DecoBonus Create(IDataReader dataReader)
		{
			var item = new DBC_DecoBonus();
			if (!dataReader.IsDBNull(0)) item.MinDeco = dataReader.GetInt32(0);
			if (!dataReader.IsDBNull(1)) item.MaxDeco = dataReader.GetInt32(1);
			if (!dataReader.IsDBNull(2)) item.DecoRate = dataReader.GetInt32(2);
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
				RsSqliteDBMgr.Instance.Log("DBC_DecoBonus ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
