using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Row type for the MarketExpandData table: market sale slot expansion steps and their price. Rows
	/// are cached statically after the first read.
	/// </summary>
	public class DBC_MarketExpandData : DBC_Base
	{
		public static string _ColumnNames = "MarketId,MaxCnt,AddCnt,BuyPriceType,BuyPriceValue";
		public static string _QuotedTableName = "MarketExpandData";
		public static string _KeyName = "MarketId";
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		private static List<DBC_MarketExpandData> ms_CashedList;
		private static Dictionary<int, List<DBC_MarketExpandData>> ms_CashedDic;

		public int MarketId { get; set; }
		public int MaxCnt { get; set; }
		public int AddCnt { get; set; }
		public Ref_PriceType BuyPriceType;
		public int BuyPriceValue { get; set; }

		public override string ToString()
		{
			return "DBC_MarketExpandData[MarketId=" + MarketId + "]";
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
					RsSqliteDBMgr.Instance.Log("DBC_MarketExpandData:InitDB Failed!!!");
				}
			}
		}

		public static DBC_MarketExpandData GetData(int key_MarketId, bool IsOutputLog = true)
		{
			List<DBC_MarketExpandData> items = GetAll(key_MarketId);
			if (items != null && items.Count > 0)
			{
				return items[0];
			}

			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_MarketExpandData::GetData(MarketId={0})  Failed!!!", key_MarketId));
			}
			return null;
		}

		/// <summary>
		/// Answers from the rows GetAll() cached; an unknown key gives an empty list.
		/// </summary>
		public static List<DBC_MarketExpandData> GetAll(int key_MarketId)
		{
			if (GetAll() == null)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_MarketExpandData::GetAll(MarketId={0})  Failed!!!", key_MarketId));
				return null;
			}

			List<DBC_MarketExpandData> items;
			return ms_CashedDic.TryGetValue(key_MarketId, out items) ? items : new List<DBC_MarketExpandData>();
		}

		/// <summary>
		/// Reads all rows once and indexes them by MarketId.
		/// </summary>
		public static List<DBC_MarketExpandData> GetAll()
		{
			if (ms_CashedList != null)
			{
				return ms_CashedList;
			}

			InitDB();
			if (ms_DB != null)
			{
				ms_CashedList = ConvertToList(ms_DB.Execute(RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null)));
				ms_CashedDic = new Dictionary<int, List<DBC_MarketExpandData>>();
				foreach (var item in ms_CashedList)
				{
					if (!ms_CashedDic.ContainsKey(item.MarketId))
					{
						ms_CashedDic.Add(item.MarketId, new List<DBC_MarketExpandData>());
					}
					ms_CashedDic[item.MarketId].Add(item);
				}
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log("DBC_MarketExpandData::GetAll()");
			return null;
		}

		private static List<DBC_MarketExpandData> ConvertToList(IDataReader dataReader)
		{
			var result = new List<DBC_MarketExpandData>();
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
		private static DBC_MarketExpandData Create(IDataReader dataReader)
		{
			var item = new DBC_MarketExpandData();
			if (!dataReader.IsDBNull(0)) item.MarketId = dataReader.GetInt32(0);
			if (!dataReader.IsDBNull(1)) item.MaxCnt = dataReader.GetInt32(1);
			if (!dataReader.IsDBNull(2)) item.AddCnt = dataReader.GetInt32(2);
			if (!dataReader.IsDBNull(3)) item.BuyPriceType = (Ref_PriceType)dataReader.GetInt32(3);
			if (!dataReader.IsDBNull(4)) item.BuyPriceValue = dataReader.GetInt32(4);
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
				RsSqliteDBMgr.Instance.Log("DBC_MarketExpandData ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
