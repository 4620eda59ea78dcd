/*
 * Loads the QuestStepTable rows from the table's SQLite database into static memory once and
 * answers lookups by StepId from that cache. GetAll() runs InitDB, selects every column in
 * _ColumnNames and builds each row through Create. It fills both a flat list and a dictionary of
 * lists keyed by StepId, and GetData and GetAll(key) read only that state. Clear drops all four
 * static fields so the next call reads again, and LoadByEditor fills the cache from raw database
 * bytes.
 */
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Row type for the QuestStepTable table: quest steps: the quest they belong to, the step type with
	/// its values, the pass price and the step texts. Rows are cached statically after the first read.
	/// </summary>
	public class DBC_QuestStepTable : DBC_Base
	{
		/// <summary>
		/// Create reads columns by their position in this list: StepId is 0, Value4 is 6, Value5 is
		/// 7 and StepDescMale_Jpn is 19. Inserting or moving a name means renumbering Create to
		/// match.
		/// </summary>
		public static string _ColumnNames = "StepId,QuestId,StepType,Value1,Value2,Value3,Value4,Value5,Value6,IsGenderCheck,IsPass,PassPriceType,PassPriceValue,PassValueFixed,StepDesc_Kor,StepDesc_Eng,StepDesc_Jpn,StepDescMale_Kor,StepDescMale_Eng,StepDescMale_Jpn";
		/// <summary>
		/// Used both as the name the manager looks the database up under and as the table name in
		/// the select.
		/// </summary>
		public static string _QuotedTableName = "QuestStepTable";
		public static string _KeyName = "StepId";
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		private static List<DBC_QuestStepTable> ms_CashedList;
		/// <summary>
		/// Rows with the same StepId share one list, in read order. Rows with StepIds 5, 5 and 7
		/// give {5: [first, second], 7: [third]}.
		/// </summary>
		private static Dictionary<int, List<DBC_QuestStepTable>> ms_CashedDic;

		public int StepId { get; set; }
		public int QuestId { get; set; }
		public Ref_StepType StepType;
		public int Value1 { get; set; }
		public int Value2 { get; set; }
		public float Value3 { get; set; }
		public int[] Value4Array;
		public int[] Value5Array;
		public int Value6 { get; set; }
		public bool IsGenderCheck { get; set; }
		public bool IsPass { get; set; }
		public Ref_PriceType PassPriceType;
		public int PassPriceValue { get; set; }
		public bool PassValueFixed { get; set; }
		public string StepDesc_Kor { get; set; }
		public string StepDesc_Eng { get; set; }
		public string StepDesc_Jpn { get; set; }
		public string StepDescMale_Kor { get; set; }
		public string StepDescMale_Eng { get; set; }
		public string StepDescMale_Jpn { get; set; }

		public string StepDesc
		{
			get
			{
				// Only Korean and Japanese have their own columns; every other current language
				// falls back to the English text.
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:	return StepDesc_Kor;
					case RsLanguage.eDefine._Jpn:	return StepDesc_Jpn;
				}
				return StepDesc_Eng;
			}
		}

		public string StepDescMale
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:	return StepDescMale_Kor;
					case RsLanguage.eDefine._Jpn:	return StepDescMale_Jpn;
				}
				return StepDescMale_Eng;
			}
		}

		public override string ToString()
		{
			return "DBC_QuestStepTable[StepId=" + StepId + "]";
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
					RsSqliteDBMgr.Instance.Log("DBC_QuestStepTable:InitDB Failed!!!");
				}
			}
		}

		public static DBC_QuestStepTable GetData(int key_StepId, bool IsOutputLog = true)
		{
			// With the example rows, GetData(5) returns the first row read. GetData(9) gets an
			// empty list, logs if IsOutputLog is true and returns null.
			List<DBC_QuestStepTable> items = GetAll(key_StepId);
			if (items != null && items.Count > 0)
			{
				return items[0];
			}

			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_QuestStepTable::GetData(StepId={0})  Failed!!!", key_StepId));
			}
			return null;
		}

		/// <summary>
		/// Answers from the rows GetAll() cached; an unknown key gives an empty list.
		/// </summary>
		public static List<DBC_QuestStepTable> GetAll(int key_StepId)
		{
			if (GetAll() == null)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_QuestStepTable::GetAll(StepId={0})  Failed!!!", key_StepId));
				return null;
			}

			List<DBC_QuestStepTable> items;
			// A hit returns the cached list itself, so a caller that changes it changes later
			// answers. A miss gets a fresh empty list that is not stored.
			return ms_CashedDic.TryGetValue(key_StepId, out items) ? items : new List<DBC_QuestStepTable>();
		}

		/// <summary>
		/// Reads all rows once and indexes them by StepId.
		/// </summary>
		public static List<DBC_QuestStepTable> GetAll()
		{
			if (ms_CashedList != null)
			{
				return ms_CashedList;
			}

			InitDB();
			if (ms_DB != null)
			{
				// If Execute returns null, ConvertToList gives an empty list, which is still
				// cached. The table then reads as loaded with no rows rather than failing.
				ms_CashedList = ConvertToList(ms_DB.Execute(RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null)));
				ms_CashedDic = new Dictionary<int, List<DBC_QuestStepTable>>();
				foreach (var item in ms_CashedList)
				{
					if (!ms_CashedDic.ContainsKey(item.StepId))
					{
						ms_CashedDic.Add(item.StepId, new List<DBC_QuestStepTable>());
					}
					ms_CashedDic[item.StepId].Add(item);
				}
				return ms_CashedList;
			}

			// Every call while ms_DB is null ends here and logs again, because nothing has been
			// cached.
			RsSqliteDBMgr.Instance.Log("DBC_QuestStepTable::GetAll()");
			return null;
		}

		private static List<DBC_QuestStepTable> ConvertToList(IDataReader dataReader)
		{
			var result = new List<DBC_QuestStepTable>();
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
		private static DBC_QuestStepTable Create(IDataReader dataReader)
		{
			var item = new DBC_QuestStepTable();
			if (!dataReader.IsDBNull(0)) item.StepId = dataReader.GetInt32(0);
			if (!dataReader.IsDBNull(1)) item.QuestId = dataReader.GetInt32(1);
			if (!dataReader.IsDBNull(2)) item.StepType = (Ref_StepType)dataReader.GetInt32(2);
			if (!dataReader.IsDBNull(3)) item.Value1 = dataReader.GetInt32(3);
			if (!dataReader.IsDBNull(4)) item.Value2 = dataReader.GetInt32(4);
			if (!dataReader.IsDBNull(5)) item.Value3 = dataReader.GetFloat(5);
			// Columns 6 and 7 are read as integer lists through RsSqliteUtil.GetIntArray, so no
			// IsDBNull check is made here.
			item.Value4Array = RsSqliteUtil.GetIntArray(dataReader, 6);
			item.Value5Array = RsSqliteUtil.GetIntArray(dataReader, 7);
			if (!dataReader.IsDBNull(8)) item.Value6 = dataReader.GetInt32(8);
			if (!dataReader.IsDBNull(9)) item.IsGenderCheck = dataReader.GetBoolean(9);
			if (!dataReader.IsDBNull(10)) item.IsPass = dataReader.GetBoolean(10);
			if (!dataReader.IsDBNull(11)) item.PassPriceType = (Ref_PriceType)dataReader.GetInt32(11);
			if (!dataReader.IsDBNull(12)) item.PassPriceValue = dataReader.GetInt32(12);
			if (!dataReader.IsDBNull(13)) item.PassValueFixed = dataReader.GetBoolean(13);
			item.StepDesc_Kor = RsSqliteUtil.GetString(dataReader, 14);
			item.StepDesc_Eng = RsSqliteUtil.GetString(dataReader, 15);
			item.StepDesc_Jpn = RsSqliteUtil.GetString(dataReader, 16);
			item.StepDescMale_Kor = RsSqliteUtil.GetString(dataReader, 17);
			item.StepDescMale_Eng = RsSqliteUtil.GetString(dataReader, 18);
			item.StepDescMale_Jpn = RsSqliteUtil.GetString(dataReader, 19);
			return item;
		}

		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			// Resetting the flag lets the next GetAll() run InitDB and ask the manager for the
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

			// Clear must come first, or GetAll() below would return the old cache without reading
			// the new bytes.
			Clear();
			// Releases any database already registered under this table name before the new bytes
			// are registered under it.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_QuestStepTable ResisterDB Failed!!!");
			}
			// Runs whether or not registration worked; afterwards only the static cache answers
			// lookups.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
