/*
 * Maps rows of the ItemType table in an SQLite database, fetched through RsSqliteDBMgr, onto
 * DBC_ItemType objects and keeps them in static caches shared by all callers. GetData and
 * GetAll(int) look rows up by Value and query the database only on a cache miss. GetAll() reads
 * the whole table once and rebuilds the per-Value dictionary from it. Each query first calls
 * InitDB for the database handle, then ConvertToList and Create turn the reader's rows into
 * objects. Clear resets all static state, and LoadByEditor uses it to register a database from raw
 * bytes, fill the caches and dispose the database again.
 */
using System.Collections.Generic;
using ZenteDex.GameData;
using System.Data;


namespace ZenteDex.GameData
{
    public class DBC_ItemType : DBC_Base
    {
        //Property
        public int Value { get; set; }
        public string Name_Kor { get; set; }
        public string Name_Eng { get; set; }
        public string Name_Jpn { get; set; }
        public string MediumIcon { get; set; }
        public int SortIndex { get; set; }
        /// <summary>
        /// Picks the name for RsLanguage.CurrentLanguage; any other language falls back to the
        /// English name.
        /// </summary>
        public string Name
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor: return Name_Kor;
                    case RsLanguage.eDefine._Eng: return Name_Eng;
                    case RsLanguage.eDefine._Jpn: return Name_Jpn;
                    default: return Name_Eng;
                }
            }
        }

        /// <summary>
        /// Set once InitDB has run, even when no database was found, so the lookup is not repeated
        /// until Clear resets it.
        /// </summary>
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB = null;
        /// <summary>
        /// Filled only by GetAll(); null means the full table has not been read yet.
        /// </summary>
        private static List<DBC_ItemType> ms_CashedList = null;
        /// <summary>
        /// Maps a Value to every row carrying it; an empty list records that the key was queried
        /// and had no rows.
        /// </summary>
        private static Dictionary<int, List<DBC_ItemType>> ms_CashedDic = null;

        public DBC_ItemType()
        {

        }

        /// <summary>
        /// Create reads columns by position in this order, so Value is at 0 and SortIndex at 5.
        /// </summary>
        public static string _ColumnNames = "Value,Name_Kor,Name_Eng,Name_Jpn,MediumIcon,SortIndex";
        public static string _QuotedTableName = "ItemType";

        #region Help methods
        /// <summary>
        /// Shows only Value and the Korean and English names; a null name prints nothing after its
        /// "=".
        /// </summary>
        public override string ToString()
        {
            string s = "DBC_ItemType[";
            s += "Value=" + Value;
            s += ", ";
            s += "Name_Kor=";
            if (Name_Kor != null)
            {
                s += Name_Kor;
            }
            s += ", ";
            s += "Name_Eng=";
            if (Name_Eng != null)
            {
                s += Name_Eng;
            }
            s += "]";
            return s;
        }

        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_ItemType:InitDB Failed!!!");
                }
            }
        }

        public static string _KeyName = "Value";



        #endregion

        #region Data access methods

        /// <summary>
        /// Returns the first row GetAll(int) yields, in reader order; if two rows have Value 3, the
        /// one read first wins. A null or empty list gives null, logged unless IsOutputLog is
        /// false.
        /// </summary>
        public static DBC_ItemType GetData(int key_Value, bool IsOutputLog = true)
        {
			List<DBC_ItemType> AllList = GetAll(key_Value);
			if (AllList != null && AllList.Count > 0)
			{
				return AllList[0];
			}
			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_ItemType::GetData(Value={0})  Failed!!!", key_Value));
			}
			return null;
        }

        public static List<DBC_ItemType> GetAll(int key_Value)
        {
			// Created lazily so a keyed lookup works before, or without, GetAll().
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_ItemType>>();
			}
			if (!ms_CashedDic.ContainsKey(key_Value))
			{
				InitDB();

				if (ms_DB != null)
				{
                    // The condition is built as text, so key 7 gives "Value=7".
                    string selectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value));
					List<DBC_ItemType> retList = ConvertToList(ms_DB.Execute(selectStatement));
					// Cached even when empty, so a missing key is queried only once until Clear.
					ms_CashedDic.Add(key_Value, retList);
					return retList;
				}
			}
            else
            {
				return ms_CashedDic[key_Value];
			}

			// Reached only for an uncached key with no database handle; nothing is cached for the
			// key.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_ItemType::GetAll(Value={0})  Failed!!!", key_Value));
			return null;
        }

        public static List<DBC_ItemType> GetAll()
        {
			if (ms_CashedList == null)
			{
				InitDB();

				if (ms_DB != null)
				{
                    string selectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(selectStatement));

					// Replaces any dictionary built by earlier keyed lookups, grouping every row
					// by Value so later keyed calls for keys in the table need no query.
					ms_CashedDic = new Dictionary<int, List<DBC_ItemType>>();
					foreach (DBC_ItemType data in ms_CashedList)
					{
                        if (!ms_CashedDic.ContainsKey(data.Value))
						{
							ms_CashedDic.Add(data.Value, new List<DBC_ItemType>());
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

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_ItemType::GetAll()"));
			return null;
        }


        /// <summary>
        /// Builds an object from the first row only and disposes the reader; gives null for a null
        /// reader or no rows.
        /// </summary>
        static DBC_ItemType ConvertTo(IDataReader dataReader)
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

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_ItemType::ConvertTo    Failed !!!"));
                return null;
            }
        }

        /// <summary>
        /// Gives an empty list, not null, for a null reader.
        /// </summary>
        static List<DBC_ItemType> ConvertToList(IDataReader dataReader)
        {
            List<DBC_ItemType> ret = new List<DBC_ItemType>();
            if (dataReader == null)
            {
                return ret;
            }

            using (dataReader)
            {
                while (dataReader.Read())
                {
                    ret.Add(Create(dataReader));
                }
            }

            return ret;
        }

        /// <summary>
        /// Null text columns become string.Empty, while null Value or SortIndex keep the default 0.
        /// </summary>
        static DBC_ItemType Create(IDataReader dataReader)
        {
			DBC_ItemType data = new DBC_ItemType();
			if (!dataReader.IsDBNull(0))
			{
				data.Value = dataReader.GetInt32(0);
			}
			if (dataReader.IsDBNull(1))
			{
				data.Name_Kor = string.Empty;
			}
			else
			{
				data.Name_Kor = dataReader.GetString(1);
			}
			if (dataReader.IsDBNull(2))
			{
				data.Name_Eng = string.Empty;
			}
			else
			{
				data.Name_Eng = dataReader.GetString(2);
			}
			if (dataReader.IsDBNull(3))
			{
				data.Name_Jpn = string.Empty;
			}
			else
			{
				data.Name_Jpn = dataReader.GetString(3);
			}
			if (dataReader.IsDBNull(4))
			{
				data.MediumIcon = string.Empty;
			}
			else
			{
				data.MediumIcon = dataReader.GetString(4);
			}
			if (!dataReader.IsDBNull(5))
			{
				data.SortIndex = dataReader.GetInt32(5);
			}
			return data;
        }

        #endregion

        #region Call from ED only

        /// <summary>
        /// The next access calls InitDB again and re-queries.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// With force false, any existing dictionary, even one made by a single keyed lookup,
        /// counts as loaded and the bytes are ignored.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
			if (!force && ms_CashedDic != null)
			{
				return;
			}
			Clear();

			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			bool result = RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes);
			if (result)
			{
				// Reads the whole table so both caches are filled before the database is disposed
				// below.
				GetAll();
			}
            else
            {
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_ItemType ResisterDB Failed!!!"));
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }
        #endregion
    }
}
