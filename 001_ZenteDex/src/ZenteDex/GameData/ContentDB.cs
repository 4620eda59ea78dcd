/*
 * Loads rows of four SQLite tables (BuffData, BuffDesc, CashGoodsInfo and CashPromotion) into
 * typed objects and caches them in static fields, which each class keeps separately. A lookup by
 * key goes through GetAll(key). On first use it opens the table's database via InitDB, runs a
 * select filtered on the key column, turns each row into an object with Create and stores the list
 * in a per-key dictionary. GetAll() without a key reads the whole table once and rebuilds that
 * dictionary from the result, grouping rows by key. Clear drops every cache and the database
 * handle. LoadByEditor registers database bytes, preloads the full table and then disposes the
 * database again.
 */
using ZenteDex.GameData;
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	/// <summary>
	/// @brief Table명 : BuffData.
	/// </summary>
	public class DBC_BuffData : DBC_Base
	{
		/// <summary>
		/// Cloumns string
		/// </summary>
		public static string _ColumnNames = "BuffID,BuffType,Desc_Kor,Desc_Eng,Desc_Jpn,CraftlistId,ItemGrade";
		/// <summary>
		/// BuffData
		/// </summary>
		public static string _QuotedTableName = "BuffData";
		/// <summary>
		/// BuffID
		/// </summary>
		public static string _KeyName = "BuffID";
		/// <summary>
		/// Buff 개별 아이디
		/// </summary>
		public int BuffID { get; set; }
		/// <summary>
		/// Buff 속성 종류
		/// </summary>
		public Type_BuffType BuffType;
		/// <summary>
		/// Buff 설명문_한글
		/// </summary>
		public string Desc_Kor { get; set; }
		/// <summary>
		/// Buff 설명문_영어
		/// </summary>
		public string Desc_Eng { get; set; }
		/// <summary>
		/// Buff 설명문_일본어
		/// </summary>
		public string Desc_Jpn { get; set; }
		/// <summary>
		/// 해당 능력에 대한 제작 리스트들. 
		/// </summary>
		public int CraftlistId { get; set; }
		/// <summary>
		/// 장비 능력 부여 시 장비 등급에 따른 가중치
		/// </summary>
		public Type_ItemGradeType ItemGrade;
		/// <summary>
		/// Picks the text for RsLanguage.CurrentLanguage, and any language other than the three
		/// handled cases falls back to Desc_Eng.
		/// </summary>
		public string Desc
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:
						return Desc_Kor;
					case RsLanguage.eDefine._Eng:
						return Desc_Eng;
					case RsLanguage.eDefine._Jpn:
						return Desc_Jpn;
				}
				return Desc_Eng;
			}
		}
		/// <summary>
		/// Builds a short debug string from BuffID, BuffType and Desc_Kor only, leaving the other
		/// columns out. A null Desc_Kor adds nothing after its equals sign, so a row with BuffID 7
		/// and no Korean text ends in "Desc_Kor=]".
		/// </summary>
		public override string ToString()
		{
			string a = "DBC_BuffData[";
			a += "BuffID=";
			a += BuffID.ToString();
			a += ", ";
			a += "BuffType=";
			a += this.BuffType.ToString();
			a += ", ";
			a += "Desc_Kor=";
			if (Desc_Kor != null)
			{
				a += Desc_Kor;
			}
			a += "]";
			return a;
		}
		/// <summary>
		/// Static cache state for this table. ms_InitDB records that a database lookup was
		/// attempted and ms_DB is the handle it returned. ms_CashedList holds the full table once
		/// GetAll() has run, and ms_CashedDic maps each key to its rows, filled either one key at a
		/// time or all at once.
		/// </summary>
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;
		private static List<DBC_BuffData> ms_CashedList = null;
		private static Dictionary<int, List<DBC_BuffData>> ms_CashedDic = null;
		/// <summary>
		/// Init Database.
		/// </summary>
		protected static void InitDB()
		{
			if (!ms_InitDB)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				// The flag is set before the null check, so a failed GetDB is not retried on later
				// calls. ms_DB stays null, and every uncached lookup logs failure until Clear
				// resets the flag.
				ms_InitDB = true;
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_BuffData:InitDB Failed!!!");
				}
			}
		}
		/// <summary>
		/// Returns instance of DBC_BuffData.
		/// </summary>
		/// <returns>DBC_BuffData.</returns>
		public static DBC_BuffData GetData(int key_BuffID, bool IsOutputLog = true)
		{
			// Delegates to the keyed GetAll and returns only the first row. If several rows share
			// the key, the others are reachable only through GetAll(key).
			List<DBC_BuffData> lt = GetAll(key_BuffID);
			if (lt != null && lt.Count > 0)
			{
				return lt[0];
			}
			// IsOutputLog silences only this message; GetAll still logs its own failure when the
			// database is unavailable.
			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_BuffData::GetData(BuffID={0})  Failed!!!", key_BuffID));
			}
			return null;
		}
		/// <summary>
		/// Returns instance of DBC_BuffData.
		/// </summary>
		/// <returns>DBC_BuffData.</returns>
		public static List<DBC_BuffData> GetAll(int key_BuffID)
		{
			// The dictionary is created lazily here so a single-key lookup works without a prior
			// full load.
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_BuffData>>();
			}
			// A key already present returns the cached list, including an empty list stored by an
			// earlier miss, so a missing ID is queried only once.
			if (!ms_CashedDic.ContainsKey(key_BuffID))
			{
				InitDB();
				if (ms_DB != null)
				{
					// Builds the filter from the key column and the integer key, so key 1001 gives
					// the condition "BuffID=1001".
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_BuffID));
					List<DBC_BuffData> data = ConvertToList(ms_DB.Execute(sql));
					// The list is cached even when empty. The same list object is returned here
					// and on later hits, so a caller that modifies it changes the cache.
					ms_CashedDic.Add(key_BuffID, data);
					return data;
				}
			}
			else
			{
				return ms_CashedDic[key_BuffID];
			}
			// Reached only when the key is uncached and no database handle exists. Null here
			// differs from the empty list returned for a key that has no rows.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_BuffData::GetAll(BuffID={0})  Failed!!!", key_BuffID));
			return null;
		}
		/// <summary>
		/// Returns instance of DBC_BuffData.
		/// </summary>
		/// <returns>DBC_BuffData.</returns>
		public static List<DBC_BuffData> GetAll()
		{
			// ms_CashedList serves as the full-load marker. Rows cached earlier by GetAll(key) do
			// not set it, so the first call here always runs the full query.
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(sql));
					// Dictionary 추가.
					ms_CashedDic = new Dictionary<int, List<DBC_BuffData>>();
					// The dictionary is replaced, not merged, so per-key entries cached earlier
					// are dropped, including empty lists for missing keys, which will be queried
					// again. Rows sharing a BuffID are grouped in read order, so two rows with
					// BuffID 5 become a two-item list under key 5.
					foreach (DBC_BuffData data in ms_CashedList)
					{
						if (!ms_CashedDic.ContainsKey(data.BuffID))
						{
							ms_CashedDic.Add(data.BuffID, new List<DBC_BuffData>());
						}
						ms_CashedDic[data.BuffID].Add(data);
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			// Reached when the full load cannot open the database, and callers get null rather
			// than an empty list.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_BuffData::GetAll()"));
			return null;
		}
		/// <summary>
		/// Reads only the first row and returns null for a null reader or an empty result. The
		/// reader is disposed in both the row and no-row cases.
		/// </summary>
		private static DBC_BuffData ConvertTo(IDataReader dataReader)
		{
			if (dataReader == null)
			{
				return null;
			}
			using (dataReader)
			{
				if (dataReader.Read())
				{
					return Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_BuffData::ConvertTo    Failed !!!"));
			}
			return null;
		}
		private static List<DBC_BuffData> ConvertToList(IDataReader dataReader)
		{
			// A null reader yields an empty list, so a failed Execute looks the same as a query
			// with no rows, and GetAll(key) caches it as such.
			List<DBC_BuffData> dataList = new List<DBC_BuffData>();
			if (dataReader == null)
			{
				return dataList;
			}
			// The using block disposes the reader after the last row, or earlier if Create throws.
			using (dataReader)
			{
				while (dataReader.Read())
				{
					dataList.Add(Create(dataReader));
				}
			}
			return dataList;
		}
		/// <summary>
		/// Reads columns by position, so these indexes must follow the order in _ColumnNames: 0 is
		/// BuffID and 1 is BuffType, up to 6 for ItemGrade.
		/// </summary>
		private static DBC_BuffData Create(IDataReader dataReader)
		{
			DBC_BuffData _table = new DBC_BuffData();
			// NULL numeric columns are skipped, leaving the field at its default. A NULL BuffID
			// becomes 0, and a NULL enum column becomes the enum's zero value.
			if (!dataReader.IsDBNull(0))
			{
				_table.BuffID = (dataReader.GetInt32(0));
			}
			if (!dataReader.IsDBNull(1))
			{
				// The integer is cast to the enum without a range check, so a stored number with
				// no matching member is kept as that number.
				_table.BuffType = (Type_BuffType)(dataReader.GetInt32(1));
			}
			// NULL text columns become string.Empty rather than null, so Desc never returns null
			// for a row built here.
			if (dataReader.IsDBNull(2))
			{
				_table.Desc_Kor = (string.Empty);
			}
			else
			{
				_table.Desc_Kor = (dataReader.GetString(2));
			}
			if (dataReader.IsDBNull(3))
			{
				_table.Desc_Eng = (string.Empty);
			}
			else
			{
				_table.Desc_Eng = (dataReader.GetString(3));
			}
			if (dataReader.IsDBNull(4))
			{
				_table.Desc_Jpn = (string.Empty);
			}
			else
			{
				_table.Desc_Jpn = (dataReader.GetString(4));
			}
			if (!dataReader.IsDBNull(5))
			{
				_table.CraftlistId = (dataReader.GetInt32(5));
			}
			if (!dataReader.IsDBNull(6))
			{
				_table.ItemGrade = (Type_ItemGradeType)(dataReader.GetInt32(6));
			}
			return _table;
		}
		/// <summary>
		/// Clear
		/// </summary>
		public static void Clear()
		{
			// Resetting ms_InitDB makes the next lookup call GetDB again. The caches are dropped,
			// but lists already handed to callers stay in their hands.
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		/// <summary>
		/// Load By Editor
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// With force false, any existing dictionary skips the reload, even one holding only a
			// few keys from GetAll(key) calls.
			if (force == false && ms_CashedDic != null)
			{
				return;
			}
			// Clear must come first; otherwise GetAll below would return the old ms_CashedList
			// instead of reading the newly registered bytes.
			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			// On success GetAll fills both caches. On failure the caches stay null after Clear,
			// and the next lookup goes through InitDB again.
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_BuffData ResisterDB Failed!!!");
			}
			// The database is disposed after preloading, while the rows already read stay
			// available from ms_CashedList and ms_CashedDic.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
	/// <summary>
	/// @brief Table명 : BuffDesc.
	/// </summary>
	public class DBC_BuffDesc : DBC_Base
	{
		/// <summary>
		/// Cloumns string
		/// </summary>
		public static string _ColumnNames = "Value,Desc_Kor,Desc_Eng,Desc_Jpn,ValueFormat";
		/// <summary>
		/// BuffDesc
		/// </summary>
		public static string _QuotedTableName = "BuffDesc";
		/// <summary>
		/// Value
		/// </summary>
		public static string _KeyName = "Value";
		/// <summary>
		/// 상위데이터 개별 수치 값
		/// </summary>
		public int Value { get; set; }
		/// <summary>
		/// TID_BUFT_VALPER 데이터 str
		/// </summary>
		public string Desc_Kor { get; set; }
		/// <summary>
		/// TID_BUFT_VALPER 데이터 str
		/// </summary>
		public string Desc_Eng { get; set; }
		/// <summary>
		/// TID_BUFT_VALPER 데이터 str
		/// </summary>
		public string Desc_Jpn { get; set; }
		/// <summary>
		/// Value에 대한 표시값 타입 enum 
		/// </summary>
		public Ref_ValueFormatType ValueFormat;
		/// <summary>
		/// Same language rule as DBC_BuffData.Desc: Korean or Japanese only when that language is
		/// current, English otherwise.
		/// </summary>
		public string Desc
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:
						return Desc_Kor;
					case RsLanguage.eDefine._Eng:
						return Desc_Eng;
					case RsLanguage.eDefine._Jpn:
						return Desc_Jpn;
				}
				return Desc_Eng;
			}
		}
		/// <summary>
		/// Unlike the BuffData version, this also appends Desc_Eng, and each null description adds
		/// nothing after its equals sign.
		/// </summary>
		public override string ToString()
		{
			string a = "DBC_BuffDesc[";
			a += "Value=";
			a += Value.ToString();
			a += ", ";
			a += "Desc_Kor=";
			if (Desc_Kor != null)
			{
				a += Desc_Kor;
			}
			a += ", ";
			a += "Desc_Eng=";
			if (Desc_Eng != null)
			{
				a += Desc_Eng;
			}
			a += "]";
			return a;
		}
		/// <summary>
		/// BuffDesc has its own static cache, so clearing or loading this table leaves the other
		/// tables' caches untouched.
		/// </summary>
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;
		private static List<DBC_BuffDesc> ms_CashedList = null;
		private static Dictionary<int, List<DBC_BuffDesc>> ms_CashedDic = null;
		/// <summary>
		/// Init Database.
		/// </summary>
		protected static void InitDB()
		{
			if (!ms_InitDB)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				// As in BuffData, a null handle is remembered through the flag and not retried
				// before Clear.
				ms_InitDB = true;
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_BuffDesc:InitDB Failed!!!");
				}
			}
		}
		/// <summary>
		/// Returns instance of DBC_BuffDesc.
		/// </summary>
		/// <returns>DBC_BuffDesc.</returns>
		public static DBC_BuffDesc GetData(int key_Value, bool IsOutputLog = true)
		{
			// The key is the Value column, so GetData(30) returns the first row whose Value is 30.
			List<DBC_BuffDesc> lt = GetAll(key_Value);
			if (lt != null && lt.Count > 0)
			{
				return lt[0];
			}
			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_BuffDesc::GetData(Value={0})  Failed!!!", key_Value));
			}
			return null;
		}
		/// <summary>
		/// Returns instance of DBC_BuffDesc.
		/// </summary>
		/// <returns>DBC_BuffDesc.</returns>
		public static List<DBC_BuffDesc> GetAll(int key_Value)
		{
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_BuffDesc>>();
			}
			if (!ms_CashedDic.ContainsKey(key_Value))
			{
				InitDB();
				if (ms_DB != null)
				{
					// The filter names the Value column, so key 30 gives "Value=30".
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value));
					List<DBC_BuffDesc> data = ConvertToList(ms_DB.Execute(sql));
					// Misses are cached as empty lists, so a Value absent from the table is not
					// queried again until Clear or a full reload replaces the dictionary.
					ms_CashedDic.Add(key_Value, data);
					return data;
				}
			}
			else
			{
				return ms_CashedDic[key_Value];
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_BuffDesc::GetAll(Value={0})  Failed!!!", key_Value));
			return null;
		}
		/// <summary>
		/// Returns instance of DBC_BuffDesc.
		/// </summary>
		/// <returns>DBC_BuffDesc.</returns>
		public static List<DBC_BuffDesc> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(sql));
					// Dictionary 추가.
					ms_CashedDic = new Dictionary<int, List<DBC_BuffDesc>>();
					// Groups all rows by Value into a fresh dictionary that replaces any entries
					// left from keyed lookups.
					foreach (DBC_BuffDesc data in ms_CashedList)
					{
						if (!ms_CashedDic.ContainsKey(data.Value))
						{
							ms_CashedDic.Add(data.Value, new List<DBC_BuffDesc>());
						}
						ms_CashedDic[data.Value].Add(data);
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_BuffDesc::GetAll()"));
			return null;
		}
		/// <summary>
		/// Returns the first row only, or null when the reader is null or has no rows, and disposes
		/// the reader either way.
		/// </summary>
		private static DBC_BuffDesc ConvertTo(IDataReader dataReader)
		{
			if (dataReader == null)
			{
				return null;
			}
			using (dataReader)
			{
				if (dataReader.Read())
				{
					return Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_BuffDesc::ConvertTo    Failed !!!"));
			}
			return null;
		}
		private static List<DBC_BuffDesc> ConvertToList(IDataReader dataReader)
		{
			// Starts empty, so a null reader or an empty result both come back as a list with no
			// items.
			List<DBC_BuffDesc> dataList = new List<DBC_BuffDesc>();
			if (dataReader == null)
			{
				return dataList;
			}
			using (dataReader)
			{
				while (dataReader.Read())
				{
					dataList.Add(Create(dataReader));
				}
			}
			return dataList;
		}
		/// <summary>
		/// Column positions follow "Value,Desc_Kor,Desc_Eng,Desc_Jpn,ValueFormat": 0 is Value and 4
		/// is ValueFormat.
		/// </summary>
		private static DBC_BuffDesc Create(IDataReader dataReader)
		{
			DBC_BuffDesc _table = new DBC_BuffDesc();
			if (!dataReader.IsDBNull(0))
			{
				_table.Value = (dataReader.GetInt32(0));
			}
			if (dataReader.IsDBNull(1))
			{
				_table.Desc_Kor = (string.Empty);
			}
			else
			{
				_table.Desc_Kor = (dataReader.GetString(1));
			}
			if (dataReader.IsDBNull(2))
			{
				_table.Desc_Eng = (string.Empty);
			}
			else
			{
				_table.Desc_Eng = (dataReader.GetString(2));
			}
			if (dataReader.IsDBNull(3))
			{
				_table.Desc_Jpn = (string.Empty);
			}
			else
			{
				_table.Desc_Jpn = (dataReader.GetString(3));
			}
			// A NULL ValueFormat leaves the enum at its zero value; other integers are cast
			// without checking.
			if (!dataReader.IsDBNull(4))
			{
				_table.ValueFormat = (Ref_ValueFormatType)(dataReader.GetInt32(4));
			}
			return _table;
		}
		/// <summary>
		/// Clear
		/// </summary>
		public static void Clear()
		{
			// Dropping the handle and the flag forces the next lookup back through GetDB.
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		/// <summary>
		/// Load By Editor
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// An existing dictionary blocks a non-forced reload, even if it holds only keys
			// fetched one at a time.
			if (force == false && ms_CashedDic != null)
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
				RsSqliteDBMgr.Instance.Log("DBC_BuffDesc ResisterDB Failed!!!");
			}
			// The rows preloaded by GetAll stay cached after the database is disposed here.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
	/// <summary>
	/// @brief Table명 : CashGoodsInfo.
	/// </summary>
	public class DBC_CashGoodsInfo : DBC_Base
	{
		/// <summary>
		/// Cloumns string
		/// </summary>
		public static string _ColumnNames = "CashId,ItemId,MarketType,ProductId";
		/// <summary>
		/// CashGoodsInfo
		/// </summary>
		public static string _QuotedTableName = "CashGoodsInfo";
		/// <summary>
		/// CashId
		/// </summary>
		public static string _KeyName = "CashId";
		/// <summary>
		/// 아이템 서버 아이디
		/// </summary>
		public int CashId { get; set; }
		/// <summary>
		/// 아이템의 로비 노출용 아이디
		/// </summary>
		public int ItemId { get; set; }
		/// <summary>
		/// 마켓타입
		/// </summary>
		public Type_MarketType MarketType;
		/// <summary>
		/// 마켓별 프로덕트 Id (Stoer가 별도로 있는 경우 필수)
		/// </summary>
		public string ProductId { get; set; }
		/// <summary>
		/// This table has no localized Desc property. ToString prints CashId, ItemId and MarketType
		/// but leaves out ProductId.
		/// </summary>
		public override string ToString()
		{
			string a = "DBC_CashGoodsInfo[";
			a += "CashId=";
			a += CashId.ToString();
			a += ", ";
			a += "ItemId=";
			a += ItemId.ToString();
			a += ", ";
			a += "MarketType=";
			a += MarketType.ToString();
			a += "]";
			return a;
		}
		/// <summary>
		/// Static cache for CashGoodsInfo, keyed by CashId and shared by every caller of this
		/// class.
		/// </summary>
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;
		private static List<DBC_CashGoodsInfo> ms_CashedList = null;
		private static Dictionary<int, List<DBC_CashGoodsInfo>> ms_CashedDic = null;
		/// <summary>
		/// Init Database.
		/// </summary>
		protected static void InitDB()
		{
			if (!ms_InitDB)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				// The flag is set before the null check, so a failed GetDB stays failed until
				// Clear.
				ms_InitDB = true;
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_CashGoodsInfo:InitDB Failed!!!");
				}
			}
		}
		/// <summary>
		/// Returns instance of DBC_CashGoodsInfo.
		/// </summary>
		/// <returns>DBC_CashGoodsInfo.</returns>
		public static DBC_CashGoodsInfo GetData(int key_CashId, bool IsOutputLog = true)
		{
			// Returns the first row with this CashId; rows sharing the CashId are only reachable
			// through GetAll(key).
			List<DBC_CashGoodsInfo> lt = GetAll(key_CashId);
			if (lt != null && lt.Count > 0)
			{
				return lt[0];
			}
			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_CashGoodsInfo::GetData(CashId={0})  Failed!!!", key_CashId));
			}
			return null;
		}
		/// <summary>
		/// Returns instance of DBC_CashGoodsInfo.
		/// </summary>
		/// <returns>DBC_CashGoodsInfo.</returns>
		public static List<DBC_CashGoodsInfo> GetAll(int key_CashId)
		{
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_CashGoodsInfo>>();
			}
			if (!ms_CashedDic.ContainsKey(key_CashId))
			{
				InitDB();
				if (ms_DB != null)
				{
					// The filter pairs the CashId column with the key, so key 12 gives
					// "CashId=12".
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_CashId));
					List<DBC_CashGoodsInfo> data = ConvertToList(ms_DB.Execute(sql));
					// The result is cached even when empty, so a missing CashId is not queried
					// again.
					ms_CashedDic.Add(key_CashId, data);
					return data;
				}
			}
			else
			{
				return ms_CashedDic[key_CashId];
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_CashGoodsInfo::GetAll(CashId={0})  Failed!!!", key_CashId));
			return null;
		}
		/// <summary>
		/// Returns instance of DBC_CashGoodsInfo.
		/// </summary>
		/// <returns>DBC_CashGoodsInfo.</returns>
		public static List<DBC_CashGoodsInfo> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(sql));
					// Dictionary 추가.
					ms_CashedDic = new Dictionary<int, List<DBC_CashGoodsInfo>>();
					// Rows that share a CashId are collected into one list in read order.
					foreach (DBC_CashGoodsInfo data in ms_CashedList)
					{
						if (!ms_CashedDic.ContainsKey(data.CashId))
						{
							ms_CashedDic.Add(data.CashId, new List<DBC_CashGoodsInfo>());
						}
						ms_CashedDic[data.CashId].Add(data);
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_CashGoodsInfo::GetAll()"));
			return null;
		}
		private static DBC_CashGoodsInfo ConvertTo(IDataReader dataReader)
		{
			if (dataReader == null)
			{
				return null;
			}
			using (dataReader)
			{
				if (dataReader.Read())
				{
					return Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_CashGoodsInfo::ConvertTo    Failed !!!"));
			}
			return null;
		}
		private static List<DBC_CashGoodsInfo> ConvertToList(IDataReader dataReader)
		{
			List<DBC_CashGoodsInfo> dataList = new List<DBC_CashGoodsInfo>();
			if (dataReader == null)
			{
				return dataList;
			}
			using (dataReader)
			{
				while (dataReader.Read())
				{
					dataList.Add(Create(dataReader));
				}
			}
			return dataList;
		}
		/// <summary>
		/// Column positions follow "CashId,ItemId,MarketType,ProductId": 0 is CashId and 3 is
		/// ProductId.
		/// </summary>
		private static DBC_CashGoodsInfo Create(IDataReader dataReader)
		{
			DBC_CashGoodsInfo _table = new DBC_CashGoodsInfo();
			if (!dataReader.IsDBNull(0))
			{
				_table.CashId = (dataReader.GetInt32(0));
			}
			if (!dataReader.IsDBNull(1))
			{
				_table.ItemId = (dataReader.GetInt32(1));
			}
			if (!dataReader.IsDBNull(2))
			{
				// The stored integer is cast to Type_MarketType as is; a NULL leaves the enum's
				// zero value.
				_table.MarketType = (Type_MarketType)(dataReader.GetInt32(2));
			}
			// A NULL ProductId becomes string.Empty, so callers can compare or print it without a
			// null check.
			if (dataReader.IsDBNull(3))
			{
				_table.ProductId = (string.Empty);
			}
			else
			{
				_table.ProductId = (dataReader.GetString(3));
			}
			return _table;
		}
		/// <summary>
		/// Clear
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		/// <summary>
		/// Load By Editor
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// A non-forced load is skipped whenever the dictionary exists, whether it came from a
			// full or a keyed load.
			if (force == false && ms_CashedDic != null)
			{
				return;
			}
			// Clearing first makes GetAll below read the newly registered bytes instead of
			// returning the old list.
			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_CashGoodsInfo ResisterDB Failed!!!");
			}
			// The database is disposed after preloading, while the cached rows remain in memory.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
	/// <summary>
	/// @brief Table명 : CashPromotion.
	/// </summary>
	public class DBC_CashPromotion : DBC_Base
	{
		/// <summary>
		/// Cloumns string
		/// </summary>
		public static string _ColumnNames = "CashPromotionId,CashPromotionResName,ShowType,CashPromotionType,ItemId,PriceDescAos,PriceDescIos,ExpireTime,ShowRate,UserLevel,SortIndex,IsShow";
		/// <summary>
		/// CashPromotion
		/// </summary>
		public static string _QuotedTableName = "CashPromotion";
		/// <summary>
		/// CashPromotionId
		/// </summary>
		public static string _KeyName = "CashPromotionId";
		/// <summary>
		/// 해당 디비의 고유 아이디
		/// </summary>
		public int CashPromotionId { get; set; }
		/// <summary>
		/// 홍보상품의 구분 기준용 데이터(상품 데이터가 아님)
		/// </summary>
		public string CashPromotionResName { get; set; }
		/// <summary>
		/// 홍보상품 표시 타입
		/// </summary>
		public int ShowType { get; set; }
		/// <summary>
		/// 홍보상품 타입(별도로계산,판매리스트에같이넣기)
		/// </summary>
		public int CashPromotionType { get; set; }
		/// <summary>
		/// 상타 당 지급될 아이템 아이디
		/// </summary>
		public int ItemId { get; set; }
		/// <summary>
		/// Aos의 경우 100% 일치해야 하므로 별도 제공
		/// </summary>
		public string PriceDescAos { get; set; }
		/// <summary>
		/// Aos 데이터 참고하여 입력
		/// </summary>
		public string PriceDescIos { get; set; }
		/// <summary>
		/// 상태 변환 시간 (분단위를 초로 변환하여 사용)
		/// </summary>
		public int ExpireTime { get; set; }
		/// <summary>
		/// 노출 체크를 위한 계산용  데이터 (key 생성 시  Guid식별 ID(GetUTCMilliSeconds)값(Int64값)을 Random.toInt해서 생성한 임시값을 해쉬화하여 활용함)
		/// </summary>
		public int ShowRate { get; set; }
		/// <summary>
		/// 유저 레벨 적용 체크용(0은 미적용 크면 큰만큼 적용)
		/// </summary>
		public int UserLevel { get; set; }
		/// <summary>
		/// 로비 표시 정렬 제공 수치(클수록 왼쪽 우선)
		/// </summary>
		public int SortIndex { get; set; }
		/// <summary>
		/// 리소스 노출 여부
		/// </summary>
		public bool IsShow { get; set; }
		/// <summary>
		/// Prints only CashPromotionId, CashPromotionResName and ShowType; a null resource name
		/// adds nothing after its equals sign.
		/// </summary>
		public override string ToString()
		{
			string a = "DBC_CashPromotion[";
			a += "CashPromotionId=";
			a += CashPromotionId.ToString();
			a += ", ";
			a += "CashPromotionResName=";
			if (CashPromotionResName != null)
			{
				a += CashPromotionResName;
			}
			a += ", ";
			a += "ShowType=";
			a += ShowType.ToString();
			a += "]";
			return a;
		}
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;
		/// <summary>
		/// Static cache for CashPromotion, keyed by CashPromotionId.
		/// </summary>
		private static List<DBC_CashPromotion> ms_CashedList = null;
		private static Dictionary<int, List<DBC_CashPromotion>> ms_CashedDic = null;
		/// <summary>
		/// Init Database.
		/// </summary>
		protected static void InitDB()
		{
			if (!ms_InitDB)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				// As in the other tables, one failed GetDB is remembered and not retried before
				// Clear.
				ms_InitDB = true;
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_CashPromotion:InitDB Failed!!!");
				}
			}
		}
		/// <summary>
		/// Returns instance of DBC_CashPromotion.
		/// </summary>
		/// <returns>DBC_CashPromotion.</returns>
		public static DBC_CashPromotion GetData(int key_CashPromotionId, bool IsOutputLog = true)
		{
			// Returns the first promotion with this id and null when none exists or the database
			// is unavailable.
			List<DBC_CashPromotion> lt = GetAll(key_CashPromotionId);
			if (lt != null && lt.Count > 0)
			{
				return lt[0];
			}
			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_CashPromotion::GetData(CashPromotionId={0})  Failed!!!", key_CashPromotionId));
			}
			return null;
		}
		/// <summary>
		/// Returns instance of DBC_CashPromotion.
		/// </summary>
		/// <returns>DBC_CashPromotion.</returns>
		public static List<DBC_CashPromotion> GetAll(int key_CashPromotionId)
		{
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_CashPromotion>>();
			}
			if (!ms_CashedDic.ContainsKey(key_CashPromotionId))
			{
				InitDB();
				if (ms_DB != null)
				{
					// With key 3 the filter becomes "CashPromotionId=3".
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_CashPromotionId));
					List<DBC_CashPromotion> data = ConvertToList(ms_DB.Execute(sql));
					ms_CashedDic.Add(key_CashPromotionId, data);
					return data;
				}
			}
			else
			{
				return ms_CashedDic[key_CashPromotionId];
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_CashPromotion::GetAll(CashPromotionId={0})  Failed!!!", key_CashPromotionId));
			return null;
		}
		/// <summary>
		/// Returns instance of DBC_CashPromotion.
		/// </summary>
		/// <returns>DBC_CashPromotion.</returns>
		public static List<DBC_CashPromotion> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					// The full read also marks the table as loaded, so later GetAll() calls return
					// this same list without querying.
					ms_CashedList = ConvertToList(ms_DB.Execute(sql));
					// Dictionary 추가.
					ms_CashedDic = new Dictionary<int, List<DBC_CashPromotion>>();
					// Rebuilds the per-key dictionary from the full list, replacing any entries
					// left from keyed lookups.
					foreach (DBC_CashPromotion data in ms_CashedList)
					{
						if (!ms_CashedDic.ContainsKey(data.CashPromotionId))
						{
							ms_CashedDic.Add(data.CashPromotionId, new List<DBC_CashPromotion>());
						}
						ms_CashedDic[data.CashPromotionId].Add(data);
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_CashPromotion::GetAll()"));
			return null;
		}
		private static DBC_CashPromotion ConvertTo(IDataReader dataReader)
		{
			if (dataReader == null)
			{
				return null;
			}
			using (dataReader)
			{
				if (dataReader.Read())
				{
					return Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_CashPromotion::ConvertTo    Failed !!!"));
			}
			return null;
		}
		private static List<DBC_CashPromotion> ConvertToList(IDataReader dataReader)
		{
			List<DBC_CashPromotion> dataList = new List<DBC_CashPromotion>();
			if (dataReader == null)
			{
				return dataList;
			}
			using (dataReader)
			{
				while (dataReader.Read())
				{
					dataList.Add(Create(dataReader));
				}
			}
			return dataList;
		}
		/// <summary>
		/// Reads twelve columns by position in the order of _ColumnNames: 0 is CashPromotionId, 5
		/// and 6 are the two price texts, and 11 is IsShow.
		/// </summary>
		private static DBC_CashPromotion Create(IDataReader dataReader)
		{
			DBC_CashPromotion _table = new DBC_CashPromotion();
			if (!dataReader.IsDBNull(0))
			{
				_table.CashPromotionId = (dataReader.GetInt32(0));
			}
			// NULL text columns such as the resource name and price texts become string.Empty.
			if (dataReader.IsDBNull(1))
			{
				_table.CashPromotionResName = (string.Empty);
			}
			else
			{
				_table.CashPromotionResName = (dataReader.GetString(1));
			}
			if (!dataReader.IsDBNull(2))
			{
				_table.ShowType = (dataReader.GetInt32(2));
			}
			if (!dataReader.IsDBNull(3))
			{
				_table.CashPromotionType = (dataReader.GetInt32(3));
			}
			if (!dataReader.IsDBNull(4))
			{
				_table.ItemId = (dataReader.GetInt32(4));
			}
			if (dataReader.IsDBNull(5))
			{
				_table.PriceDescAos = (string.Empty);
			}
			else
			{
				_table.PriceDescAos = (dataReader.GetString(5));
			}
			if (dataReader.IsDBNull(6))
			{
				_table.PriceDescIos = (string.Empty);
			}
			else
			{
				_table.PriceDescIos = (dataReader.GetString(6));
			}
			// NULL integer columns from ExpireTime to SortIndex are skipped and stay 0.
			if (!dataReader.IsDBNull(7))
			{
				_table.ExpireTime = (dataReader.GetInt32(7));
			}
			if (!dataReader.IsDBNull(8))
			{
				_table.ShowRate = (dataReader.GetInt32(8));
			}
			if (!dataReader.IsDBNull(9))
			{
				_table.UserLevel = (dataReader.GetInt32(9));
			}
			if (!dataReader.IsDBNull(10))
			{
				_table.SortIndex = (dataReader.GetInt32(10));
			}
			// Column 11 is read with GetBoolean, and a NULL leaves IsShow false.
			if (!dataReader.IsDBNull(11))
			{
				_table.IsShow = (dataReader.GetBoolean(11));
			}
			return _table;
		}
		/// <summary>
		/// Clear
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		/// <summary>
		/// Load By Editor
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// A non-forced load is skipped once any dictionary exists for this table.
			if (force == false && ms_CashedDic != null)
			{
				return;
			}
			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			// On a failed registration the caches stay empty, and the next lookup goes through
			// InitDB again.
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_CashPromotion ResisterDB Failed!!!");
			}
			// The rows already read stay cached after the database is disposed.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
