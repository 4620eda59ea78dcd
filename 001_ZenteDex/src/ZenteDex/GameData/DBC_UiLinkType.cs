using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Row type for the UiLinkType table: UI link kinds by Ref_UiLinkType value: balloon icon and
	/// whether the linked object must be placed. Rows are cached statically after the first read.
	/// </summary>
	public class DBC_UiLinkType : DBC_Base
	{
		public static string _ColumnNames = "Value,BalloonIconName,FieldCheck";
		public static string _QuotedTableName = "UiLinkType";
		public static string _KeyName = "Value";
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		private static List<DBC_UiLinkType> ms_CashedList;
		private static Dictionary<int, List<DBC_UiLinkType>> ms_CashedDic;

		public int Value { get; set; }
		public string BalloonIconName { get; set; }
		public bool FieldCheck { get; set; }

		public override string ToString()
		{
			return "DBC_UiLinkType[Value=" + Value + "]";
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
					RsSqliteDBMgr.Instance.Log("DBC_UiLinkType:InitDB Failed!!!");
				}
			}
		}

		public static DBC_UiLinkType GetData(int key_Value, bool IsOutputLog = true)
		{
			List<DBC_UiLinkType> items = GetAll(key_Value);
			if (items != null && items.Count > 0)
			{
				return items[0];
			}

			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_UiLinkType::GetData(Value={0})  Failed!!!", key_Value));
			}
			return null;
		}

		/// <summary>
		/// Answers from the rows GetAll() cached; an unknown key gives an empty list.
		/// </summary>
		public static List<DBC_UiLinkType> GetAll(int key_Value)
		{
			if (GetAll() == null)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_UiLinkType::GetAll(Value={0})  Failed!!!", key_Value));
				return null;
			}

			List<DBC_UiLinkType> items;
			return ms_CashedDic.TryGetValue(key_Value, out items) ? items : new List<DBC_UiLinkType>();
		}

		/// <summary>
		/// Reads all rows once and indexes them by Value.
		/// </summary>
		public static List<DBC_UiLinkType> GetAll()
		{
			if (ms_CashedList != null)
			{
				return ms_CashedList;
			}

			InitDB();
			if (ms_DB != null)
			{
				ms_CashedList = ConvertToList(ms_DB.Execute(RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null)));
				ms_CashedDic = new Dictionary<int, List<DBC_UiLinkType>>();
				foreach (var item in ms_CashedList)
				{
					if (!ms_CashedDic.ContainsKey(item.Value))
					{
						ms_CashedDic.Add(item.Value, new List<DBC_UiLinkType>());
					}
					ms_CashedDic[item.Value].Add(item);
				}
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log("DBC_UiLinkType::GetAll()");
			return null;
		}

		private static List<DBC_UiLinkType> ConvertToList(IDataReader dataReader)
		{
			var result = new List<DBC_UiLinkType>();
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
		private static DBC_UiLinkType Create(IDataReader dataReader)
		{
			var item = new DBC_UiLinkType();
			if (!dataReader.IsDBNull(0)) item.Value = dataReader.GetInt32(0);
			item.BalloonIconName = RsSqliteUtil.GetString(dataReader, 1);
			if (!dataReader.IsDBNull(2)) item.FieldCheck = dataReader.GetBoolean(2);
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
				RsSqliteDBMgr.Instance.Log("DBC_UiLinkType ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
