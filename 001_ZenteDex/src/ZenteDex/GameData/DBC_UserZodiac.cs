/*
 * Loads rows of the UserZodiac SQLite table into DBC_UserZodiac objects and serves them from
 * static caches that every caller shares. A lookup first checks ms_CashedDic, which groups rows by
 * Value. On a miss it opens the database through InitDB, runs a SELECT on that key and stores the
 * resulting list. GetAll() reads the whole table once and rebuilds that dictionary from it, and
 * every query result passes through ConvertToList, which calls Create for each row. Clear empties
 * the caches and the database handle, and LoadByEditor registers a database from bytes, fills the
 * caches, then disposes the database.
 */
using System.Collections.Generic;


namespace ZenteDex.GameData
{
    public class DBC_UserZodiac : DBC_Base
    {
        //private
        private static bool ms_InitDB = false;
        /// <summary>
        /// Set once by InitDB; it stays null when the lookup failed, and then every later cache
        /// miss logs and returns null.
        /// </summary>
        private static RsSqliteDB ms_DB = null;
        /// <summary>
        /// Full-table snapshot from GetAll(); null means the table has not been read since the last
        /// Clear.
        /// </summary>
        private static List<DBC_UserZodiac> ms_CashedList = null;
        /// <summary>
        /// Rows grouped by Value; GetAll(int) fills it one key at a time, and GetAll() rebuilds it
        /// entirely.
        /// </summary>
        private static Dictionary<int, List<DBC_UserZodiac>> ms_CashedDic = null;

        public DBC_UserZodiac()
        {
        }

        /// <summary>
        /// The column order here must match the ordinals 0 through 6 that Create reads.
        /// </summary>
        public static string _ColumnNames = "Value,Month,Day,Name_Kor,Name_Eng,Name_Jpn,MediumIcon";
        public static string _QuotedTableName = "UserZodiac";
        public static string _KeyName = "Value";
        public int Value { get; set; }          // 0
        public int Month { get; set; }          // 1
        public int Day { get; set; }          // 2
        public string Name_Kor { get; set; }          // 3
        public string Name_Eng { get; set; }          // 4
        public string Name_Jpn { get; set; }          // 5
        public string MediumIcon { get; set; }          // 6
        /// <summary>
        /// Picks the localized name for the current language; any language other than Korean or
        /// Japanese falls back to the English column.
        /// </summary>
        public string Name
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor: return Name_Kor;
                    case RsLanguage.eDefine._Jpn: return Name_Jpn;
                    default: return Name_Eng;
                }
            }
        }

        /// <summary>
        /// Prints only the key and the date, e.g. "DBC_UserZodiac[Value=3, Month=4, Day=20]"; the
        /// names and the icon are left out.
        /// </summary>
        public override string ToString()
        {
            string str = string.Empty;

            str += "DBC_UserZodiac[";
            str += "Value=";
            str += Value;
            str += ", ";
            str += "Month=";
            str += Month;
            str += ", ";
            str += "Day=";
            str += Day;
            str += "]"; 

            return str;
        }

        /// <summary>
        /// ms_InitDB is set even when GetDB returns null, so a failed lookup is not retried until
        /// Clear resets the flag.
        /// </summary>
        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;

                if (null == ms_DB)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_UserZodiac:InitDB Failed!!!");                 
                }
            }
        }

        /// <summary>
        /// Returns the first row cached for the key, or null; a key with no rows logs on every call
        /// unless IsOutputLog is false.
        /// </summary>
        public static DBC_UserZodiac GetData(int key_Value, bool IsOutputLog = true)
        {
            List<DBC_UserZodiac> collect = GetAll(key_Value);
            if (null != collect && collect.Count > 0)
            {
                return collect[0];
            }
            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_UserZodiac::GetData(Value={0})  Failed!!!", key_Value));
            }
            return null;
        }
        
        public static List<DBC_UserZodiac> GetAll(int key_Value)
        {
            if (null == ms_CashedDic)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_UserZodiac>>();
            }
            // A missed key is queried once and its list is cached, even when empty, so later calls
            // for that key never touch the database.
            if (!ms_CashedDic.ContainsKey(key_Value))
            {
                InitDB();
                if (null != ms_DB)
                {
                    // The filter is built from the integer key, e.g. key 5 gives the condition
                    // "Value=5".
                    string strStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value));

                    List<DBC_UserZodiac> collect = ConvertToList(ms_DB.Execute(strStatement));
                    ms_CashedDic.Add(key_Value, collect);
                    return collect;                    
                }
            }
            else
            {
                return ms_CashedDic[key_Value];
            }

            // Reached only when no database is available; nothing is cached here, so the next call
            // for the same key takes this path again.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_UserZodiac::GetAll(Value={0})  Failed!!!", key_Value));
            return null;
        }

        public static List<DBC_UserZodiac> GetAll()
        {
            if (null == ms_CashedList)
            {
                InitDB();
                if (null != ms_DB)
                {
                    string strStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(strStatement));

                    // Replaces any dictionary built by keyed lookups, so every group now comes
                    // from the full read, and rows sharing a Value land in one list in table
                    // order.
                    ms_CashedDic = new Dictionary<int, List<DBC_UserZodiac>>();
                    int nSize = ms_CashedList.Count;
                    for(int i = 0; i < nSize; ++i)
                    {
                        DBC_UserZodiac data = ms_CashedList[i];
                        if (!ms_CashedDic.ContainsKey(data.Value))
                        {
                            ms_CashedDic.Add(data.Value, new List<DBC_UserZodiac>());
                        }
                        ms_CashedDic[data.Value].Add(data);
                    }

                    return ms_CashedList;                    
                }
            }
            else
            {
                // Callers receive the cached list itself, not a copy, so any change they make to
                // it is seen by later callers.
                return ms_CashedList;
            }

            RsSqliteDBMgr.Instance.Log(string.Format("DBC_UserZodiac::GetAll()"));
            return null;
        }

        /// <summary>
        /// Reads at most one row and disposes the reader either way; an empty result logs and
        /// returns null.
        /// </summary>
        private static DBC_UserZodiac ConvertTo(System.Data.IDataReader dataReader)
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
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_UserZodiac::ConvertTo    Failed !!!"));
                    return null;
                }
            }
        }

        /// <summary>
        /// A null reader yields an empty list rather than null; the using block disposes the reader
        /// after the last row.
        /// </summary>
        private static List<DBC_UserZodiac> ConvertToList(System.Data.IDataReader dataReader)
        {
            List<DBC_UserZodiac> list = new List<DBC_UserZodiac>();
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
        /// Null integer columns keep the default 0, while null text columns become empty strings,
        /// so rows read here never carry null text.
        /// </summary>
        private static DBC_UserZodiac Create(System.Data.IDataReader dataReader)
        {
            DBC_UserZodiac _UserZodiac = new DBC_UserZodiac();

            if (!dataReader.IsDBNull(0)){_UserZodiac.Value = dataReader.GetInt32(0);}
            if (!dataReader.IsDBNull(1)){_UserZodiac.Month = dataReader.GetInt32(1);}
            if (!dataReader.IsDBNull(2)){_UserZodiac.Day = dataReader.GetInt32(2);}
            if (dataReader.IsDBNull(3)) { _UserZodiac.Name_Kor = string.Empty; }
            else{_UserZodiac.Name_Kor = dataReader.GetString(3);}
            if (dataReader.IsDBNull(4)) { _UserZodiac.Name_Eng = string.Empty; }
            else{_UserZodiac.Name_Eng = dataReader.GetString(4);}
            if (dataReader.IsDBNull(5)) { _UserZodiac.Name_Jpn = string.Empty; }
            else{_UserZodiac.Name_Jpn = dataReader.GetString(5);}
            if (dataReader.IsDBNull(6)) { _UserZodiac.MediumIcon = string.Empty; }
            else{_UserZodiac.MediumIcon = dataReader.GetString(6);}
            return _UserZodiac;
        }

        /// <summary>
        /// Also resets the open flag, so the next lookup calls GetDB again.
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
            // With force false, any existing dictionary stops the reload, even one that holds only
            // keyed lookups.
            if (!force && null != ms_CashedDic) return;

            // The caches are cleared and the old database disposed before the bytes are
            // registered, so that GetAll reads the new data.
            Clear();
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                // Fills both caches now, because the database is disposed right after and later
                // reads of loaded keys come from the caches.
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_UserZodiac ResisterDB Failed!!!");
            }

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }
    }
}
