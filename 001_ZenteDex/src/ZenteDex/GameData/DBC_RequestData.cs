/*
 * Loads the RequestData rows from the table's SQLite database into static memory once and serves
 * lookups by RequestId from that cache. GetAll() runs InitDB, selects the columns in _ColumnNames
 * and turns each row into an object through Create. It fills a flat list plus a dictionary of
 * lists keyed by RequestId, and GetData and GetAll(key) read only that state. Clear resets
 * everything for a fresh read, and LoadByEditor fills the cache from raw database bytes. The
 * script getters choose a text column by the current language.
 */
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Row type for the RequestData table: NPC and player requests: the wanted item, the level and
	/// friendship range, scripts and up to three rewards. Rows are cached statically after the first
	/// read.
	/// </summary>
	public class DBC_RequestData : DBC_Base
	{
		/// <summary>
		/// Create reads by position in this list: RequestId is 0, the NpcScript texts are 9 to 11,
		/// AnimName is 15, ThankAnimName is 16 and the reward slots are 17 to 31. Any change here
		/// needs matching indexes there.
		/// </summary>
		public static string _ColumnNames = "RequestId,RequestType,NpcId,NpcGFMinLv,NpcGFMaxLv,RequestMinLv,RequestMaxLv,RequestItemId,RequestItemValue,NpcScript_Kor,NpcScript_Eng,NpcScript_Jpn,NpcThankScript_Kor,NpcThankScript_Eng,NpcThankScript_Jpn,AnimName,ThankAnimName,RewType1,RewStatusValue1,RewItemId1,RewItemCnt1,RewGfValue1,RewType2,RewStatusValue2,RewItemId2,RewItemCnt2,RewGfValue2,RewType3,RewStatusValue3,RewItemId3,RewItemCnt3,RewGfValue3";
		/// <summary>
		/// Serves as the manager's lookup name for the database and as the table name in the
		/// select.
		/// </summary>
		public static string _QuotedTableName = "RequestData";
		public static string _KeyName = "RequestId";
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		private static List<DBC_RequestData> ms_CashedList;
		/// <summary>
		/// Groups rows by RequestId in read order. Repeated ids share one list, and GetData answers
		/// with its first entry.
		/// </summary>
		private static Dictionary<int, List<DBC_RequestData>> ms_CashedDic;

		public int RequestId { get; set; }
		public int RequestType { get; set; }
		public int NpcId { get; set; }
		public int NpcGFMinLv { get; set; }
		public int NpcGFMaxLv { get; set; }
		public int RequestMinLv { get; set; }
		public int RequestMaxLv { get; set; }
		public int RequestItemId { get; set; }
		public int RequestItemValue { get; set; }
		public string NpcScript_Kor { get; set; }
		public string NpcScript_Eng { get; set; }
		public string NpcScript_Jpn { get; set; }
		public string NpcThankScript_Kor { get; set; }
		public string NpcThankScript_Eng { get; set; }
		public string NpcThankScript_Jpn { get; set; }
		/// <summary>
		/// Filled from the AnimName column as a string list, while ThankAnimName stays a single
		/// string.
		/// </summary>
		public string[] AnimNameArray;
		public string ThankAnimName { get; set; }
		public Ref_RewardType RewType1;
		public int RewStatusValue1 { get; set; }
		public int RewItemId1 { get; set; }
		public int RewItemCnt1 { get; set; }
		public int RewGfValue1 { get; set; }
		public Ref_RewardType RewType2;
		public int RewStatusValue2 { get; set; }
		public int RewItemId2 { get; set; }
		public int RewItemCnt2 { get; set; }
		public int RewGfValue2 { get; set; }
		public Ref_RewardType RewType3;
		public int RewStatusValue3 { get; set; }
		public int RewItemId3 { get; set; }
		public int RewItemCnt3 { get; set; }
		public int RewGfValue3 { get; set; }

		public string NpcScript
		{
			get
			{
				// Only Korean and Japanese have their own columns; any other current language gets
				// the English script.
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:	return NpcScript_Kor;
					case RsLanguage.eDefine._Jpn:	return NpcScript_Jpn;
				}
				return NpcScript_Eng;
			}
		}

		public string NpcThankScript
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:	return NpcThankScript_Kor;
					case RsLanguage.eDefine._Jpn:	return NpcThankScript_Jpn;
				}
				return NpcThankScript_Eng;
			}
		}

		public override string ToString()
		{
			return "DBC_RequestData[RequestId=" + RequestId + "]";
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
					RsSqliteDBMgr.Instance.Log("DBC_RequestData:InitDB Failed!!!");
				}
			}
		}

		public static DBC_RequestData GetData(int key_RequestId, bool IsOutputLog = true)
		{
			// Both an unknown id (an empty list) and a table that failed to load (null) end in
			// null here; only the log lines differ.
			List<DBC_RequestData> items = GetAll(key_RequestId);
			if (items != null && items.Count > 0)
			{
				return items[0];
			}

			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_RequestData::GetData(RequestId={0})  Failed!!!", key_RequestId));
			}
			return null;
		}

		/// <summary>
		/// Answers from the rows GetAll() cached; an unknown key gives an empty list.
		/// </summary>
		public static List<DBC_RequestData> GetAll(int key_RequestId)
		{
			if (GetAll() == null)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_RequestData::GetAll(RequestId={0})  Failed!!!", key_RequestId));
				return null;
			}

			List<DBC_RequestData> items;
			// A hit hands back the cached list itself, so changes to it show in later lookups.
			// Misses get a new empty list that is not kept.
			return ms_CashedDic.TryGetValue(key_RequestId, out items) ? items : new List<DBC_RequestData>();
		}

		/// <summary>
		/// Reads all rows once and indexes them by RequestId.
		/// </summary>
		public static List<DBC_RequestData> GetAll()
		{
			if (ms_CashedList != null)
			{
				return ms_CashedList;
			}

			InitDB();
			if (ms_DB != null)
			{
				// A null reader from Execute makes an empty list, which is still cached, so the
				// table then counts as loaded with no rows.
				ms_CashedList = ConvertToList(ms_DB.Execute(RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null)));
				ms_CashedDic = new Dictionary<int, List<DBC_RequestData>>();
				foreach (var item in ms_CashedList)
				{
					if (!ms_CashedDic.ContainsKey(item.RequestId))
					{
						ms_CashedDic.Add(item.RequestId, new List<DBC_RequestData>());
					}
					ms_CashedDic[item.RequestId].Add(item);
				}
				return ms_CashedList;
			}

			// Every call while ms_DB is null ends here and logs again, because nothing has been
			// cached.
			RsSqliteDBMgr.Instance.Log("DBC_RequestData::GetAll()");
			return null;
		}

		private static List<DBC_RequestData> ConvertToList(IDataReader dataReader)
		{
			var result = new List<DBC_RequestData>();
			if (dataReader == null)
				return result;

			// The using disposes the reader after the last row, and also if Create throws part way
			// through.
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
		private static DBC_RequestData Create(IDataReader dataReader)
		{
			var item = new DBC_RequestData();
			if (!dataReader.IsDBNull(0)) item.RequestId = dataReader.GetInt32(0);
			if (!dataReader.IsDBNull(1)) item.RequestType = dataReader.GetInt32(1);
			if (!dataReader.IsDBNull(2)) item.NpcId = dataReader.GetInt32(2);
			if (!dataReader.IsDBNull(3)) item.NpcGFMinLv = dataReader.GetInt32(3);
			if (!dataReader.IsDBNull(4)) item.NpcGFMaxLv = dataReader.GetInt32(4);
			if (!dataReader.IsDBNull(5)) item.RequestMinLv = dataReader.GetInt32(5);
			if (!dataReader.IsDBNull(6)) item.RequestMaxLv = dataReader.GetInt32(6);
			if (!dataReader.IsDBNull(7)) item.RequestItemId = dataReader.GetInt32(7);
			if (!dataReader.IsDBNull(8)) item.RequestItemValue = dataReader.GetInt32(8);
			item.NpcScript_Kor = RsSqliteUtil.GetString(dataReader, 9);
			item.NpcScript_Eng = RsSqliteUtil.GetString(dataReader, 10);
			item.NpcScript_Jpn = RsSqliteUtil.GetString(dataReader, 11);
			item.NpcThankScript_Kor = RsSqliteUtil.GetString(dataReader, 12);
			item.NpcThankScript_Eng = RsSqliteUtil.GetString(dataReader, 13);
			item.NpcThankScript_Jpn = RsSqliteUtil.GetString(dataReader, 14);
			item.AnimNameArray = RsSqliteUtil.GetStringArray(dataReader, 15);
			item.ThankAnimName = RsSqliteUtil.GetString(dataReader, 16);
			// Each reward slot takes five columns, starting at 17 + 5 × (slot − 1). Slot 2 starts
			// at 22, so RewGfValue2 is column 26, and slot 3 runs from 27 to 31.
			if (!dataReader.IsDBNull(17)) item.RewType1 = (Ref_RewardType)dataReader.GetInt32(17);
			if (!dataReader.IsDBNull(18)) item.RewStatusValue1 = dataReader.GetInt32(18);
			if (!dataReader.IsDBNull(19)) item.RewItemId1 = dataReader.GetInt32(19);
			if (!dataReader.IsDBNull(20)) item.RewItemCnt1 = dataReader.GetInt32(20);
			if (!dataReader.IsDBNull(21)) item.RewGfValue1 = dataReader.GetInt32(21);
			if (!dataReader.IsDBNull(22)) item.RewType2 = (Ref_RewardType)dataReader.GetInt32(22);
			if (!dataReader.IsDBNull(23)) item.RewStatusValue2 = dataReader.GetInt32(23);
			if (!dataReader.IsDBNull(24)) item.RewItemId2 = dataReader.GetInt32(24);
			if (!dataReader.IsDBNull(25)) item.RewItemCnt2 = dataReader.GetInt32(25);
			if (!dataReader.IsDBNull(26)) item.RewGfValue2 = dataReader.GetInt32(26);
			if (!dataReader.IsDBNull(27)) item.RewType3 = (Ref_RewardType)dataReader.GetInt32(27);
			if (!dataReader.IsDBNull(28)) item.RewStatusValue3 = dataReader.GetInt32(28);
			if (!dataReader.IsDBNull(29)) item.RewItemId3 = dataReader.GetInt32(29);
			if (!dataReader.IsDBNull(30)) item.RewItemCnt3 = dataReader.GetInt32(30);
			if (!dataReader.IsDBNull(31)) item.RewGfValue3 = dataReader.GetInt32(31);
			return item;
		}

		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			// Only drops the reference; the RsSqliteDB itself is not disposed here.
			ms_DB = null;
			// With the flag reset, the next GetAll() runs InitDB and asks the manager for the
			// database again.
			ms_InitDB = false;
		}

		/// <summary>
		/// force false keeps an existing cache. Otherwise the bytes are registered, all rows are
		/// cached, and the database is disposed again.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// Checks ms_CashedDic, which GetAll() fills in the same step as ms_CashedList.
			if (!force && ms_CashedDic != null)
			{
				return;
			}

			// Clear has to run before GetAll() below, or the old cache would be returned without
			// reading the new bytes.
			Clear();
			// Releases any database still registered under this table name so the new bytes can be
			// registered under it.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_RequestData ResisterDB Failed!!!");
			}
			// Runs whether or not registration worked; afterwards only the static cache answers
			// lookups.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
