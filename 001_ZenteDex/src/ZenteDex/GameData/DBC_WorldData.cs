/*
 * Turns rows of the WorldData SQLite table into DBC_WorldData objects and caches them statically
 * by WorldId for the whole program. A keyed request goes through GetAll(int), which checks
 * ms_CashedDic and queries the database only for an uncached id. GetAll() reads every row once and
 * regroups the rows by WorldId. Create maps each row by column position: it casts two integer
 * columns to enums, expands three pipe-separated text columns into arrays and reads two boolean
 * flags. Clear resets the caches and the database handle, and LoadByEditor registers a database
 * from bytes, reads it fully and disposes it.
 */
using System.Collections.Generic;
using System;


namespace ZenteDex.GameData
{
    public class DBC_WorldData : DBC_Base
    {
        //private
        private static bool ms_InitDB = false;
        /// <summary>
        /// Holds the result of the GetDB call in InitDB; null means lookups that miss the caches
        /// log and return null.
        /// </summary>
        private static RsSqliteDB ms_DB = null;
        /// <summary>
        /// Full-table cache; GetAll() sets it and Clear resets it to null.
        /// </summary>
        private static List<DBC_WorldData> ms_CashedList = null;
        /// <summary>
        /// Rows grouped by WorldId; each keyed miss adds one entry, and GetAll() rebuilds the whole
        /// dictionary.
        /// </summary>
        private static Dictionary<int, List<DBC_WorldData>> ms_CashedDic = null;

        public DBC_WorldData()
        {
        }

        /// <summary>
        /// Sixteen columns whose order fixes the ordinals 0 to 15 that Create reads.
        /// </summary>
        public static string _ColumnNames = "WorldId,WorldType,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,OpenDataId,OpenValue,AnimName,IsSaveLevel,IsShow,SortIndex";
        public static string _QuotedTableName = "WorldData";
        public static string _KeyName = "WorldId";
        public int WorldId { get; set; }          // 0
        /// <summary>
        /// A field rather than a property; when the column is null, it keeps the enum's default
        /// value.
        /// </summary>
        public Type_WorldType WorldType;                                         // 1
        public string IconId { get; set; }          // 2
        public Type_AtlasType AtlasType;                                         // 3
        public string Name_Kor { get; set; }          // 4
        public string Name_Eng { get; set; }          // 5
        public string Name_Jpn { get; set; }          // 6
        /// <summary>
        /// A Korean or Japanese setting selects its own column; any other language shows the
        /// English name.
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
        public string Desc_Kor { get; set; }          // 7
        public string Desc_Eng { get; set; }          // 8
        public string Desc_Jpn { get; set; }          // 9
        /// <summary>
        /// Applies the same language rule as Name to the description columns.
        /// </summary>
        public string Desc
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor: return Desc_Kor;
                    case RsLanguage.eDefine._Jpn: return Desc_Jpn;
                    default: return Desc_Eng;
                }
            }
        }
        /// <summary>
        /// Starts empty, so a row with a null or empty OpenDataId still yields a usable zero-length
        /// array.
        /// </summary>
        public int[] OpenDataIdArray = new int[0];         // 10
        public int[] OpenValueArray = new int[0];         // 11
        /// <summary>
        /// Unlike the integer arrays, an empty AnimName string still produces one element; see
        /// Create.
        /// </summary>
        public string[] AnimNameArray = new string[0];         // 12
        public bool IsSaveLevel { get; set; }         // 13
        public bool IsShow { get; set; }         // 14
        public int SortIndex { get; set; }         // 15

        /// <summary>
        /// Shows only WorldId, WorldType by its enum name, and IconId; a null IconId prints nothing
        /// after "IconId=".
        /// </summary>
        public override string ToString()
        {
            string str = string.Empty;

            str += "DBC_WorldData[";
            str += "WorldId=";
            str += WorldId;
            str += ", ";
            str += "WorldType=";
            str += WorldType.ToString();
            str += ", ";
            str += "IconId=";
            if( null != IconId) {str += IconId;}
            str += "]"; 

            return str;
        }

        /// <summary>
        /// Marks the lookup as done even when GetDB returns null, so no retry happens until Clear.
        /// </summary>
        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;

                if (null == ms_DB)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_WorldData:InitDB Failed!!!");                 
                }
            }
        }

        /// <summary>
        /// Gives the first row stored for the id, or null after logging when IsOutputLog is true.
        /// </summary>
        public static DBC_WorldData GetData(int key_WorldId, bool IsOutputLog = true)
        {
            List<DBC_WorldData> collect = GetAll(key_WorldId);
            if (null != collect && collect.Count > 0)
            {
                return collect[0];
            }
            if (IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_WorldData::GetData(WorldId={0})  Failed!!!", key_WorldId));
            }
            return null;
        }
        
        public static List<DBC_WorldData> GetAll(int key_WorldId)
        {
            if (null == ms_CashedDic)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_WorldData>>();
            }
            // Each uncached id runs one SELECT with a condition such as "WorldId=101", and its
            // list is stored even when empty, so an unknown id is queried only once.
            if (!ms_CashedDic.ContainsKey(key_WorldId))
            {
                InitDB();
                if (null != ms_DB)
                {
                    string strStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_WorldId));

                    List<DBC_WorldData> collect = ConvertToList(ms_DB.Execute(strStatement));
                    ms_CashedDic.Add(key_WorldId, collect);
                    return collect;                    
                }
            }
            else
            {
                return ms_CashedDic[key_WorldId];
            }

            // Only reached without a database; no cache entry is made, so repeated calls log each
            // time.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_WorldData::GetAll(WorldId={0})  Failed!!!", key_WorldId));
            return null;
        }

        public static List<DBC_WorldData> GetAll()
        {
            if (null == ms_CashedList)
            {
                InitDB();
                if (null != ms_DB)
                {
                    string strStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(strStatement));

                    // Discards the groups made by keyed lookups and rebuilds every group from the
                    // full read, keeping read order within each WorldId.
                    ms_CashedDic = new Dictionary<int, List<DBC_WorldData>>();
                    int nSize = ms_CashedList.Count;
                    for(int i = 0; i < nSize; ++i)
                    {
                        DBC_WorldData data = ms_CashedList[i];
                        if (!ms_CashedDic.ContainsKey(data.WorldId))
                        {
                            ms_CashedDic.Add(data.WorldId, new List<DBC_WorldData>());
                        }
                        ms_CashedDic[data.WorldId].Add(data);
                    }

                    return ms_CashedList;                    
                }
            }
            else
            {
                // Returns the cached list instance, so callers that modify it also modify the
                // cache.
                return ms_CashedList;
            }

            RsSqliteDBMgr.Instance.Log(string.Format("DBC_WorldData::GetAll()"));
            return null;
        }

        /// <summary>
        /// Reads only the first row and disposes the reader; an empty result is logged and gives
        /// null.
        /// </summary>
        private static DBC_WorldData ConvertTo(System.Data.IDataReader dataReader)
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
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_WorldData::ConvertTo    Failed !!!"));
                    return null;
                }
            }
        }

        /// <summary>
        /// A null reader gives an empty list; otherwise one object per row is added in reader
        /// order.
        /// </summary>
        private static List<DBC_WorldData> ConvertToList(System.Data.IDataReader dataReader)
        {
            List<DBC_WorldData> list = new List<DBC_WorldData>();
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
        /// Integer, enum and boolean columns keep their defaults when null, and text columns become
        /// empty strings.
        /// </summary>
        private static DBC_WorldData Create(System.Data.IDataReader dataReader)
        {
            DBC_WorldData _WorldData = new DBC_WorldData();

            if (!dataReader.IsDBNull(0)){_WorldData.WorldId = dataReader.GetInt32(0);}
            // The cast does not check the number against the enum's defined members, so any stored
            // integer is accepted.
            if (!dataReader.IsDBNull(1)){_WorldData.WorldType = (Type_WorldType)dataReader.GetInt32(1);}
            if (dataReader.IsDBNull(2)) { _WorldData.IconId = string.Empty; }
            else{_WorldData.IconId = dataReader.GetString(2);}
            if (!dataReader.IsDBNull(3)){_WorldData.AtlasType = (Type_AtlasType)dataReader.GetInt32(3);}
            if (dataReader.IsDBNull(4)) { _WorldData.Name_Kor = string.Empty; }
            else{_WorldData.Name_Kor = dataReader.GetString(4);}
            if (dataReader.IsDBNull(5)) { _WorldData.Name_Eng = string.Empty; }
            else{_WorldData.Name_Eng = dataReader.GetString(5);}
            if (dataReader.IsDBNull(6)) { _WorldData.Name_Jpn = string.Empty; }
            else{_WorldData.Name_Jpn = dataReader.GetString(6);}
            if (dataReader.IsDBNull(7)) { _WorldData.Desc_Kor = string.Empty; }
            else{_WorldData.Desc_Kor = dataReader.GetString(7);}
            if (dataReader.IsDBNull(8)) { _WorldData.Desc_Eng = string.Empty; }
            else{_WorldData.Desc_Eng = dataReader.GetString(8);}
            if (dataReader.IsDBNull(9)) { _WorldData.Desc_Jpn = string.Empty; }
            else{_WorldData.Desc_Jpn = dataReader.GetString(9);}
            string OpenDataId = string.Empty;
            // The null test must come first: || short-circuits, so GetString is never called on a
            // null column.
            if (dataReader.IsDBNull(10) || string.IsNullOrEmpty(dataReader.GetString(10))) { OpenDataId = string.Empty; }
            else
            {
                OpenDataId = dataReader.GetString(10);
                // An empty string is handled above and leaves the array empty. Any non-numeric
                // piece, such as the empty middle of "1||2", makes int.Parse throw.
                string[] OpenDataIdSplits = OpenDataId.Split('|');
                int nSize_OpenDataIdSplits = OpenDataIdSplits.Length;
                _WorldData.OpenDataIdArray = new int[nSize_OpenDataIdSplits];
                // Each piece is parsed in order, e.g. "3|7" gives [3, 7].
                for (int k = 0; k < nSize_OpenDataIdSplits; ++k)
                {
                    int Value = int.Parse( OpenDataIdSplits[k] );
                    _WorldData.OpenDataIdArray[k] = Value;
                }
            }
            string OpenValue = string.Empty;
            // Follows the same rule as OpenDataId, e.g. "10|20|30" parses to [10, 20, 30]; an
            // exception from a bad piece propagates out of ConvertToList, so that query returns no
            // list.
            if (dataReader.IsDBNull(11) || string.IsNullOrEmpty(dataReader.GetString(11))) { OpenValue = string.Empty; }
            else
            {
                OpenValue = dataReader.GetString(11);
                string[] OpenValueSplits = OpenValue.Split('|');
                int nSize_OpenValueSplits = OpenValueSplits.Length;
                _WorldData.OpenValueArray = new int[nSize_OpenValueSplits];
                for (int k = 0; k < nSize_OpenValueSplits; ++k)
                {
                    int Value = int.Parse( OpenValueSplits[k] );
                    _WorldData.OpenValueArray[k] = Value;
                }
            }
            string AnimName = string.Empty;
            // Only null is tested here, so an empty string splits into one empty name and gives
            // AnimNameArray a length of 1, not 0, while "Walk|Idle" becomes ["Walk", "Idle"].
            if (dataReader.IsDBNull(12)) { AnimName = string.Empty; }
            else
            {
                AnimName = dataReader.GetString(12);
                string[] AnimNameSplits = AnimName.Split('|');
                int nSize_AnimNameSplits = AnimNameSplits.Length;
                _WorldData.AnimNameArray = new string[nSize_AnimNameSplits];
                for (int k = 0; k < nSize_AnimNameSplits; ++k)
                {
                    string Value = AnimNameSplits[k];
                    _WorldData.AnimNameArray[k] = Value;
                }
            }
            // A null flag stays false, and a null SortIndex stays 0.
            if (!dataReader.IsDBNull(13)){_WorldData.IsSaveLevel = dataReader.GetBoolean(13);}
            if (!dataReader.IsDBNull(14)){_WorldData.IsShow = dataReader.GetBoolean(14);}
            if (!dataReader.IsDBNull(15)){_WorldData.SortIndex = dataReader.GetInt32(15);}
            return _WorldData;
        }

        /// <summary>
        /// Also clears the open flag, so the next cache miss calls GetDB again.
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
            // With force false, any dictionary already present skips the reload, even one built
            // only by keyed lookups.
            if (!force && null != ms_CashedDic) return;

            // The old caches and database are dropped before the bytes are registered, so that
            // GetAll reads the new data.
            Clear();
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                // Fills both caches before the database is disposed below, so the loaded rows stay
                // available from memory.
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_WorldData ResisterDB Failed!!!");
            }

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }
    }
}
