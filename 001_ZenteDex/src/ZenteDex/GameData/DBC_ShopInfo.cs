using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Row type for the ShopInfo table: shop tabs and the shop each belongs to. Rows are cached
	/// statically after the first read.
	/// </summary>
	public class DBC_ShopInfo : DBC_Base
	{
		public static string _ColumnNames = "TabID,ShopType";
		public static string _QuotedTableName = "ShopInfo";
		public static string _KeyName = "TabID";
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		private static List<DBC_ShopInfo> ms_CashedList;
		private static Dictionary<int, List<DBC_ShopInfo>> ms_CashedDic;

		public int TabID { get; set; }
		public Type_ShopType ShopType;

		public override string ToString()
		{
			return "DBC_ShopInfo[TabID=" + TabID + "]";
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
					RsSqliteDBMgr.Instance.Log("DBC_ShopInfo:InitDB Failed!!!");
				}
			}
		}

		public static DBC_ShopInfo GetData(int key_TabID, bool IsOutputLog = true)
		{
			List<DBC_ShopInfo> items = GetAll(key_TabID);
			if (items != null && items.Count > 0)
			{
				return items[0];
			}

			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_ShopInfo::GetData(TabID={0})  Failed!!!", key_TabID));
			}
			return null;
		}

		/// <summary>
		/// Answers from the rows GetAll() cached; an unknown key gives an empty list.
		/// </summary>
		public static List<DBC_ShopInfo> GetAll(int key_TabID)
		{
			if (GetAll() == null)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_ShopInfo::GetAll(TabID={0})  Failed!!!", key_TabID));
				return null;
			}

			List<DBC_ShopInfo> items;
			return ms_CashedDic.TryGetValue(key_TabID, out items) ? items : new List<DBC_ShopInfo>();
		}

		/// <summary>
		/// Reads all rows once and indexes them by TabID.
		/// </summary>
		public static List<DBC_ShopInfo> GetAll()
		{
			if (ms_CashedList != null)
			{
				return ms_CashedList;
			}

			InitDB();
			if (ms_DB != null)
			{
				ms_CashedList = ConvertToList(ms_DB.Execute(RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null)));
				ms_CashedDic = new Dictionary<int, List<DBC_ShopInfo>>();
				foreach (var item in ms_CashedList)
				{
					if (!ms_CashedDic.ContainsKey(item.TabID))
					{
						ms_CashedDic.Add(item.TabID, new List<DBC_ShopInfo>());
					}
					ms_CashedDic[item.TabID].Add(item);
				}
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log("DBC_ShopInfo::GetAll()");
			return null;
		}

		private static List<DBC_ShopInfo> ConvertToList(IDataReader dataReader)
		{
			var result = new List<DBC_ShopInfo>();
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
		private static DBC_ShopInfo Create(IDataReader dataReader)
		{
			var item = new DBC_ShopInfo();
			if (!dataReader.IsDBNull(0)) item.TabID = dataReader.GetInt32(0);
			if (!dataReader.IsDBNull(1)) item.ShopType = (Type_ShopType)dataReader.GetInt32(1);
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
				RsSqliteDBMgr.Instance.Log("DBC_ShopInfo ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
