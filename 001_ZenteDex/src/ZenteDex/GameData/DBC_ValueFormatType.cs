/*
 * Reads the ValueFormatType SQLite table into DBC_ValueFormatType objects, each holding one format
 * string per language and keyed by Value, and keeps them in static caches shared across the
 * program. GetData and GetAll(int) serve a key from ms_CashedDic and query the database only on a
 * miss, storing whatever rows come back. GetAll() loads the whole table once and regroups it into
 * that dictionary. Query readers are turned into objects by ConvertToList and Create. Clear drops
 * the caches and the database handle, and LoadByEditor swaps in a database from a byte array,
 * loads it fully, then disposes it.
 */
using System.Collections.Generic;


namespace ZenteDex.GameData
{
    public class DBC_ValueFormatType : DBC_Base
    {
        //private
        private static bool ms_InitDB = false;
        /// <summary>
        /// Null after a failed InitDB; from then on, cache misses log and return null until Clear.
        /// </summary>
        private static RsSqliteDB ms_DB = null;
        /// <summary>
        /// Whole-table list from GetAll(); it stays null until a full read succeeds.
        /// </summary>
        private static List<DBC_ValueFormatType> ms_CashedList = null;
        /// <summary>
        /// Lists of rows per Value; a key mapped to an empty list means the table had no such row.
        /// </summary>
        private static Dictionary<int, List<DBC_ValueFormatType>> ms_CashedDic = null;

        public DBC_ValueFormatType()
        {
        }

        /// <summary>
        /// Create reads these columns by position, so reordering them here needs the same change in
        /// Create.
        /// </summary>
        public static string _ColumnNames = "Value,ValueFormat_Kor,ValueFormat_Eng,ValueFormat_Jpn";
        public static string _QuotedTableName = "ValueFormatType";
        public static string _KeyName = "Value";
        public int Value { get; set; }          // 0
        public string ValueFormat_Kor { get; set; }          // 1
        public string ValueFormat_Eng { get; set; }          // 2
        public string ValueFormat_Jpn { get; set; }          // 3
        /// <summary>
        /// Returns the format for the current language: Korean and Japanese map to their own
        /// columns, and every other language maps to the English one.
        /// </summary>
        public string ValueFormat
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor: return ValueFormat_Kor;
                    case RsLanguage.eDefine._Jpn: return ValueFormat_Jpn;
                    default: return ValueFormat_Eng;
                }
            }
        }

        /// <summary>
        /// Lists Value and the Korean and English formats only; a null format prints as nothing,
        /// leaving e.g. "ValueFormat_Kor=, " in the output.
        /// </summary>
        public override string ToString()
        {
            string str = string.Empty;

            str += "DBC_ValueFormatType[";
            str += "Value=";
            str += Value;
            str += ", ";
            str += "ValueFormat_Kor=";
            if( null != ValueFormat_Kor) {str += ValueFormat_Kor;}
            str += ", ";
            str += "ValueFormat_Eng=";
            if( null != ValueFormat_Eng) {str += ValueFormat_Eng;}
            str += "]"; 

            return str;
        }

        /// <summary>
        /// The body runs once per Clear cycle, because the flag is set whether or not GetDB found
        /// the database.
        /// </summary>
        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;

                if (null == ms_DB)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_ValueFormatType:InitDB Failed!!!");                 
                }
            }
        }

        /// <summary>
        /// Takes the first row of the key's group; when there is none, it logs (unless IsOutputLog
        /// is false) and returns null.
        /// </summary>
        public static DBC_ValueFormatType GetData(int key_Value, bool IsOutputLog = true)
        {
            List<DBC_ValueFormatType> collect = GetAll(key_Value);
            if (null != collect && collect.Count > 0)
            {
                return collect[0];
            }
            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_ValueFormatType::GetData(Value={0})  Failed!!!", key_Value));
            }
            return null;
        }
        
        public static List<DBC_ValueFormatType> GetAll(int key_Value)
        {
            if (null == ms_CashedDic)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_ValueFormatType>>();
            }
            // A miss runs a SELECT filtered on the key, e.g. "Value=12", and caches the result
            // list even when it is empty, so a missing key costs one query.
            if (!ms_CashedDic.ContainsKey(key_Value))
            {
                InitDB();
                if (null != ms_DB)
                {
                    string strStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value));

                    List<DBC_ValueFormatType> collect = ConvertToList(ms_DB.Execute(strStatement));
                    ms_CashedDic.Add(key_Value, collect);
                    return collect;                    
                }
            }
            else
            {
                return ms_CashedDic[key_Value];
            }

            // Only reached without a database; since nothing is cached, each later call for this
            // key logs again.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_ValueFormatType::GetAll(Value={0})  Failed!!!", key_Value));
            return null;
        }

        public static List<DBC_ValueFormatType> GetAll()
        {
            if (null == ms_CashedList)
            {
                InitDB();
                if (null != ms_DB)
                {
                    string strStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(strStatement));

                    // A fresh dictionary discards the groups built by earlier keyed lookups, and
                    // rows sharing a Value end up together in read order.
                    ms_CashedDic = new Dictionary<int, List<DBC_ValueFormatType>>();
                    int nSize = ms_CashedList.Count;
                    for(int i = 0; i < nSize; ++i)
                    {
                        DBC_ValueFormatType data = ms_CashedList[i];
                        if (!ms_CashedDic.ContainsKey(data.Value))
                        {
                            ms_CashedDic.Add(data.Value, new List<DBC_ValueFormatType>());
                        }
                        ms_CashedDic[data.Value].Add(data);
                    }

                    return ms_CashedList;                    
                }
            }
            else
            {
                // Hands out the cached instance, not a copy.
                return ms_CashedList;
            }

            RsSqliteDBMgr.Instance.Log(string.Format("DBC_ValueFormatType::GetAll()"));
            return null;
        }

        /// <summary>
        /// Consumes only the first row; no rows means a log entry and null, and the reader is
        /// disposed in both cases.
        /// </summary>
        private static DBC_ValueFormatType ConvertTo(System.Data.IDataReader dataReader)
        {
            if (null == dataReader) return null;

            using (dataReader)
            {
                if (dataReader.Read())
                {
                    return Create(dataReader);
                }
                else
                {
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_ValueFormatType::ConvertTo    Failed !!!"));
                    return null;
                }
            }
        }

        /// <summary>
        /// Never returns null: a null reader gives an empty list, and each row read becomes one
        /// object through Create.
        /// </summary>
        private static List<DBC_ValueFormatType> ConvertToList(System.Data.IDataReader dataReader)
        {
            List<DBC_ValueFormatType> list = new List<DBC_ValueFormatType>();
            if (null == dataReader) return list;

            using (dataReader)
            {
                while (dataReader.Read())
                {
                    list.Add(Create(dataReader));
                }
            }

            return list;
        }

        /// <summary>
        /// Column 0 keeps 0 when null, and the three format columns turn null into empty strings.
        /// </summary>
        private static DBC_ValueFormatType Create(System.Data.IDataReader dataReader)
        {
            DBC_ValueFormatType _ValueFormatType = new DBC_ValueFormatType();

            if (!dataReader.IsDBNull(0)){_ValueFormatType.Value = dataReader.GetInt32(0);}
            if (dataReader.IsDBNull(1)) { _ValueFormatType.ValueFormat_Kor = string.Empty; }
            else{_ValueFormatType.ValueFormat_Kor = dataReader.GetString(1);}
            if (dataReader.IsDBNull(2)) { _ValueFormatType.ValueFormat_Eng = string.Empty; }
            else{_ValueFormatType.ValueFormat_Eng = dataReader.GetString(2);}
            if (dataReader.IsDBNull(3)) { _ValueFormatType.ValueFormat_Jpn = string.Empty; }
            else{_ValueFormatType.ValueFormat_Jpn = dataReader.GetString(3);}
            return _ValueFormatType;
        }

        /// <summary>
        /// After this, the next lookup reopens the database through InitDB.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            // When force is false, a dictionary left by any earlier lookup skips the reload
            // entirely.
            if (!force && null != ms_CashedDic) return;

            Clear();
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                // Loads the whole table into the caches while the registered database is still
                // open, because it is disposed in the next step.
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_ValueFormatType ResisterDB Failed!!!");
            }

            // Called whether or not registration succeeded.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }
    }
}
