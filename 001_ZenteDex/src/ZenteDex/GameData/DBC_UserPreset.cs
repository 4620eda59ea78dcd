using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Row type for the UserPreset table: the starting values of a new user. Rows are cached statically
	/// after the first read.
	/// </summary>
	public class DBC_UserPreset : DBC_Base
	{
		public static string _ColumnNames = "PresetId,CharId,UserLevel,UserExp,Gold,Heart,CashFree,CashPay,GFExp,DecoPoint";
		public static string _QuotedTableName = "UserPreset";
		public static string _KeyName = "PresetId";
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		private static List<DBC_UserPreset> ms_CashedList;
		private static Dictionary<int, List<DBC_UserPreset>> ms_CashedDic;

		public int PresetId { get; set; }
		public int CharId { get; set; }
		public int UserLevel { get; set; }
		public int UserExp { get; set; }
		public int Gold { get; set; }
		public int Heart { get; set; }
		public int CashFree { get; set; }
		public int CashPay { get; set; }
		public int GFExp { get; set; }
		public int DecoPoint { get; set; }

		public override string ToString()
		{
			return "DBC_UserPreset[PresetId=" + PresetId + "]";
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
					RsSqliteDBMgr.Instance.Log("DBC_UserPreset:InitDB Failed!!!");
				}
			}
		}

		public static DBC_UserPreset GetData(int key_PresetId, bool IsOutputLog = true)
		{
			List<DBC_UserPreset> items = GetAll(key_PresetId);
			if (items != null && items.Count > 0)
			{
				return items[0];
			}

			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_UserPreset::GetData(PresetId={0})  Failed!!!", key_PresetId));
			}
			return null;
		}

		/// <summary>
		/// Answers from the rows GetAll() cached; an unknown key gives an empty list.
		/// </summary>
		public static List<DBC_UserPreset> GetAll(int key_PresetId)
		{
			if (GetAll() == null)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_UserPreset::GetAll(PresetId={0})  Failed!!!", key_PresetId));
				return null;
			}

			List<DBC_UserPreset> items;
			return ms_CashedDic.TryGetValue(key_PresetId, out items) ? items : new List<DBC_UserPreset>();
		}

		/// <summary>
		/// Reads all rows once and indexes them by PresetId.
		/// </summary>
		public static List<DBC_UserPreset> GetAll()
		{
			if (ms_CashedList != null)
			{
				return ms_CashedList;
			}

			InitDB();
			if (ms_DB != null)
			{
				ms_CashedList = ConvertToList(ms_DB.Execute(RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null)));
				ms_CashedDic = new Dictionary<int, List<DBC_UserPreset>>();
				foreach (var item in ms_CashedList)
				{
					if (!ms_CashedDic.ContainsKey(item.PresetId))
					{
						ms_CashedDic.Add(item.PresetId, new List<DBC_UserPreset>());
					}
					ms_CashedDic[item.PresetId].Add(item);
				}
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log("DBC_UserPreset::GetAll()");
			return null;
		}

		private static List<DBC_UserPreset> ConvertToList(IDataReader dataReader)
		{
			var result = new List<DBC_UserPreset>();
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
		private static DBC_UserPreset Create(IDataReader dataReader)
		{
			var item = new DBC_UserPreset();
			if (!dataReader.IsDBNull(0)) item.PresetId = dataReader.GetInt32(0);
			if (!dataReader.IsDBNull(1)) item.CharId = dataReader.GetInt32(1);
			if (!dataReader.IsDBNull(2)) item.UserLevel = dataReader.GetInt32(2);
			if (!dataReader.IsDBNull(3)) item.UserExp = dataReader.GetInt32(3);
			if (!dataReader.IsDBNull(4)) item.Gold = dataReader.GetInt32(4);
			if (!dataReader.IsDBNull(5)) item.Heart = dataReader.GetInt32(5);
			if (!dataReader.IsDBNull(6)) item.CashFree = dataReader.GetInt32(6);
			if (!dataReader.IsDBNull(7)) item.CashPay = dataReader.GetInt32(7);
			if (!dataReader.IsDBNull(8)) item.GFExp = dataReader.GetInt32(8);
			if (!dataReader.IsDBNull(9)) item.DecoPoint = dataReader.GetInt32(9);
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
				RsSqliteDBMgr.Instance.Log("DBC_UserPreset ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
