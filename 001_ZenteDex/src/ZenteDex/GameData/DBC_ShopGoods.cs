using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Row type for the ShopGoods table: one shop goods entry: which item, how many, the tab and shop
	/// it is sold in, and the NPC shop stock rules. Rows are cached statically after the first read.
	/// </summary>
	public class DBC_ShopGoods : DBC_Base
	{
		public static string _ColumnNames = "ShopID,ShopType,TabID,ItemId,ItemValue,BuyMethodType,StockTime,DailyRate,IsAppointed,IsPass,PassPriceType,PassPriceValue";
		public static string _QuotedTableName = "ShopGoods";
		public static string _KeyName = "ShopID";
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		private static List<DBC_ShopGoods> ms_CashedList;
		private static Dictionary<int, List<DBC_ShopGoods>> ms_CashedDic;

		public int ShopID { get; set; }
		public Type_ShopType ShopType;
		public int TabID { get; set; }
		public int ItemId { get; set; }
		public int ItemValue { get; set; }
		public Type_BuyMethodType BuyMethodType;
		public int StockTime { get; set; }
		public int[] DailyRateArray;
		public bool[] IsAppointedArray;
		public bool IsPass { get; set; }
		public int PassPriceType { get; set; }
		public int PassPriceValue { get; set; }

		public override string ToString()
		{
			return "DBC_ShopGoods[ShopID=" + ShopID + "]";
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
					RsSqliteDBMgr.Instance.Log("DBC_ShopGoods:InitDB Failed!!!");
				}
			}
		}

		public static DBC_ShopGoods GetData(int key_ShopID, bool IsOutputLog = true)
		{
			List<DBC_ShopGoods> items = GetAll(key_ShopID);
			if (items != null && items.Count > 0)
			{
				return items[0];
			}

			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_ShopGoods::GetData(ShopID={0})  Failed!!!", key_ShopID));
			}
			return null;
		}

		/// <summary>
		/// Answers from the rows GetAll() cached; an unknown key gives an empty list.
		/// </summary>
		public static List<DBC_ShopGoods> GetAll(int key_ShopID)
		{
			if (GetAll() == null)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_ShopGoods::GetAll(ShopID={0})  Failed!!!", key_ShopID));
				return null;
			}

			List<DBC_ShopGoods> items;
			return ms_CashedDic.TryGetValue(key_ShopID, out items) ? items : new List<DBC_ShopGoods>();
		}

		/// <summary>
		/// Reads all rows once and indexes them by ShopID.
		/// </summary>
		public static List<DBC_ShopGoods> GetAll()
		{
			if (ms_CashedList != null)
			{
				return ms_CashedList;
			}

			InitDB();
			if (ms_DB != null)
			{
				ms_CashedList = ConvertToList(ms_DB.Execute(RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null)));
				ms_CashedDic = new Dictionary<int, List<DBC_ShopGoods>>();
				foreach (var item in ms_CashedList)
				{
					if (!ms_CashedDic.ContainsKey(item.ShopID))
					{
						ms_CashedDic.Add(item.ShopID, new List<DBC_ShopGoods>());
					}
					ms_CashedDic[item.ShopID].Add(item);
				}
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log("DBC_ShopGoods::GetAll()");
			return null;
		}

		private static List<DBC_ShopGoods> ConvertToList(IDataReader dataReader)
		{
			var result = new List<DBC_ShopGoods>();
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
		private static DBC_ShopGoods Create(IDataReader dataReader)
		{
			var item = new DBC_ShopGoods();
			if (!dataReader.IsDBNull(0)) item.ShopID = dataReader.GetInt32(0);
			if (!dataReader.IsDBNull(1)) item.ShopType = (Type_ShopType)dataReader.GetInt32(1);
			if (!dataReader.IsDBNull(2)) item.TabID = dataReader.GetInt32(2);
			if (!dataReader.IsDBNull(3)) item.ItemId = dataReader.GetInt32(3);
			if (!dataReader.IsDBNull(4)) item.ItemValue = dataReader.GetInt32(4);
			if (!dataReader.IsDBNull(5)) item.BuyMethodType = (Type_BuyMethodType)dataReader.GetInt32(5);
			if (!dataReader.IsDBNull(6)) item.StockTime = dataReader.GetInt32(6);
			item.DailyRateArray = RsSqliteUtil.GetIntArray(dataReader, 7);
			item.IsAppointedArray = RsSqliteUtil.GetBoolArray(dataReader, 8);
			if (!dataReader.IsDBNull(9)) item.IsPass = dataReader.GetBoolean(9);
			if (!dataReader.IsDBNull(10)) item.PassPriceType = dataReader.GetInt32(10);
			if (!dataReader.IsDBNull(11)) item.PassPriceValue = dataReader.GetInt32(11);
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
				RsSqliteDBMgr.Instance.Log("DBC_ShopGoods ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
