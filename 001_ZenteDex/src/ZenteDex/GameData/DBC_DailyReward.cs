using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Row type for the DailyReward table: login bonus rewards by day. Rows are cached statically after
	/// the first read.
	/// </summary>
	public class DBC_DailyReward : DBC_Base
	{
		public static string _ColumnNames = "DailyRewDay,RewType,RewStatusValue,RewItemId,RewItemCnt,RewGfNpcId,RewGfValue,NpcId,IconId,RewDesc_Kor,RewDesc_Eng,RewDesc_Jpn";
		public static string _QuotedTableName = "DailyReward";
		public static string _KeyName = "DailyRewDay";
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		private static List<DBC_DailyReward> ms_CashedList;
		private static Dictionary<int, List<DBC_DailyReward>> ms_CashedDic;

		public int DailyRewDay { get; set; }
		public Ref_RewardType RewType;
		public int RewStatusValue { get; set; }
		public int[] RewItemIdArray;
		public int[] RewItemCntArray;
		public int[] RewGfNpcIdArray;
		public int[] RewGfValueArray;
		public int NpcId { get; set; }
		public string IconId { get; set; }
		public string RewDesc_Kor { get; set; }
		public string RewDesc_Eng { get; set; }
		public string RewDesc_Jpn { get; set; }

		public string RewDesc
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:	return RewDesc_Kor;
					case RsLanguage.eDefine._Jpn:	return RewDesc_Jpn;
				}
				return RewDesc_Eng;
			}
		}

		public override string ToString()
		{
			return "DBC_DailyReward[DailyRewDay=" + DailyRewDay + "]";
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
					RsSqliteDBMgr.Instance.Log("DBC_DailyReward:InitDB Failed!!!");
				}
			}
		}

		public static DBC_DailyReward GetData(int key_DailyRewDay, bool IsOutputLog = true)
		{
			List<DBC_DailyReward> items = GetAll(key_DailyRewDay);
			if (items != null && items.Count > 0)
			{
				return items[0];
			}

			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_DailyReward::GetData(DailyRewDay={0})  Failed!!!", key_DailyRewDay));
			}
			return null;
		}

		/// <summary>
		/// Answers from the rows GetAll() cached; an unknown key gives an empty list.
		/// </summary>
		public static List<DBC_DailyReward> GetAll(int key_DailyRewDay)
		{
			if (GetAll() == null)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_DailyReward::GetAll(DailyRewDay={0})  Failed!!!", key_DailyRewDay));
				return null;
			}

			List<DBC_DailyReward> items;
			return ms_CashedDic.TryGetValue(key_DailyRewDay, out items) ? items : new List<DBC_DailyReward>();
		}

		/// <summary>
		/// Reads all rows once and indexes them by DailyRewDay.
		/// </summary>
		public static List<DBC_DailyReward> GetAll()
		{
			if (ms_CashedList != null)
			{
				return ms_CashedList;
			}

			InitDB();
			if (ms_DB != null)
			{
				ms_CashedList = ConvertToList(ms_DB.Execute(RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null)));
				ms_CashedDic = new Dictionary<int, List<DBC_DailyReward>>();
				foreach (var item in ms_CashedList)
				{
					if (!ms_CashedDic.ContainsKey(item.DailyRewDay))
					{
						ms_CashedDic.Add(item.DailyRewDay, new List<DBC_DailyReward>());
					}
					ms_CashedDic[item.DailyRewDay].Add(item);
				}
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log("DBC_DailyReward::GetAll()");
			return null;
		}

		private static List<DBC_DailyReward> ConvertToList(IDataReader dataReader)
		{
			var result = new List<DBC_DailyReward>();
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
		private static DBC_DailyReward Create(IDataReader dataReader)
		{
			var item = new DBC_DailyReward();
			if (!dataReader.IsDBNull(0)) item.DailyRewDay = dataReader.GetInt32(0);
			if (!dataReader.IsDBNull(1)) item.RewType = (Ref_RewardType)dataReader.GetInt32(1);
			if (!dataReader.IsDBNull(2)) item.RewStatusValue = dataReader.GetInt32(2);
			item.RewItemIdArray = RsSqliteUtil.GetIntArray(dataReader, 3);
			item.RewItemCntArray = RsSqliteUtil.GetIntArray(dataReader, 4);
			item.RewGfNpcIdArray = RsSqliteUtil.GetIntArray(dataReader, 5);
			item.RewGfValueArray = RsSqliteUtil.GetIntArray(dataReader, 6);
			if (!dataReader.IsDBNull(7)) item.NpcId = dataReader.GetInt32(7);
			item.IconId = RsSqliteUtil.GetString(dataReader, 8);
			item.RewDesc_Kor = RsSqliteUtil.GetString(dataReader, 9);
			item.RewDesc_Eng = RsSqliteUtil.GetString(dataReader, 10);
			item.RewDesc_Jpn = RsSqliteUtil.GetString(dataReader, 11);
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
				RsSqliteDBMgr.Instance.Log("DBC_DailyReward ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
