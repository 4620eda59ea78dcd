/*
 * Loads rows of the CraftingData SQLite table into DBC_CraftingData objects and keeps them in
 * static in-memory caches. A lookup first checks the cache. On a miss it opens the database once
 * through InitDB, builds a SELECT from the column list, and turns each reader row into an object
 * in Create. GetAll(key) caches the rows for one CraftId, while GetAll() loads the whole table and
 * regroups it by CraftId. Clear resets all static state so that the next lookup reconnects.
 * LoadByEditor registers raw database bytes, fills the caches, and then disposes the database
 * again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using UnityEngine;

// <summary>
// CraftingData  CraftingDataテーブル
// </summary>
namespace ZenteDex.GameData
{
    public class DBC_CraftingData : DBC_Base
    {
        #region DBColumnList
        /// <summary>
        /// Create reads columns by position, so this order must match the ordinals used there;
        /// inserting a name here shifts every later index.
        /// </summary>
        public static string _ColumnNames = "CraftId,CraftObjItemId,CraftObjGroupId,CraftType,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,CraftCount,OpenDataId,OpenValue,ReqItemId,ReqItemValue,UserExp,GetItemId,GetItemValue,RareItemCnt,RareItemId,RareItemValue,RareItemRate,RareItemRateMax,CraftPriceType,CraftPriceValue,CraftMax,MultiStart,MultiValue,AnimName,AnimAttachedSkin,TouchAnimNames,AnimTime,IsShow,SortIndex"; // ColumnNames
        public static string _QuotedTableName = "CraftingData"; // QuotedTableName
        /// <summary>
        /// Used as the left side of the WHERE clause in GetAll(key), for example CraftId=5.
        /// </summary>
        public static string _KeyName = "CraftId"; // KeyName
        public int CraftId { get; set; } // CraftId
        public int CraftObjItemId { get; set; } // CraftObjItemId
        public int CraftObjGroupId { get; set; } // CraftObjGroupId
        public Ref_CraftType CraftType; // CraftType
        public string IconId { get; set; } // IconId
        public Type_AtlasType AtlasType; // AtlasType
        public string Name_Kor { get; set; } // Name_Kor
        public string Name_Eng { get; set; } // Name_Eng
        public string Name_Jpn { get; set; } // Name_Jpn
        public string Desc_Kor { get; set; } // Desc_Kor
        public string Desc_Eng { get; set; } // Desc_Eng
        public string Desc_Jpn { get; set; } // Desc_Jpn
        public int CraftCount { get; set; } // CraftCount
        /// <summary>
        /// The array fields start as zero-length arrays, so a NULL column leaves an empty array
        /// rather than null.
        /// </summary>
        public int[] OpenDataIdArray = new int[] { }; // OpenDataId
        public int[] OpenValueArray = new int[] { }; // OpenValue
        public int[] ReqItemIdArray = new int[] { }; // ReqItemId
        public int[] ReqItemValueArray = new int[] { }; // ReqItemValue
        public int UserExp { get; set; } // UserExp
        public int[] GetItemIdArray = new int[] { }; // GetItemId
        public int[] GetItemValueArray = new int[] { }; // GetItemValue
        public int RareItemCnt { get; set; } // RareItemCnt
        public int[] RareItemIdArray = new int[] { }; // RareItemId
        public int[] RareItemValueArray = new int[] { }; // RareItemValue
        public int[] RareItemRateArray = new int[] { }; // RareItemRate
        public int RareItemRateMax { get; set; } // RareItemRateMax
        public Ref_PriceType CraftPriceType; // CraftPriceType
        public int CraftPriceValue { get; set; } // CraftPriceValue
        public int CraftMax { get; set; } // CraftMax
        public int MultiStart { get; set; } // MultiStart
        public int MultiValue { get; set; } // MultiValue
        public string AnimName { get; set; } // AnimName
        public string AnimAttachedSkin { get; set; } // AnimAttachedSkin
        public string[] TouchAnimNamesArray = new string[] { }; // TouchAnimNames
        public int AnimTime { get; set; } // AnimTime
        public bool IsShow { get; set; } // IsShow
        public int SortIndex { get; set; } // SortIndex
        #endregion

        #region Override
        /// <summary>
        /// Picks the name text for RsLanguage.CurrentLanguage; any language other than the three
        /// listed falls back to Name_Eng.
        /// </summary>
        public string Name
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor:
                        {
                            return Name_Kor;
                        }
                    case RsLanguage.eDefine._Eng:
                        {
                            return Name_Eng;
                        }
                    case RsLanguage.eDefine._Jpn:
                        {
                            return Name_Jpn;
                        }
                    default:
                        {
                            return Name_Eng;
                        }
                }
            }
        }

        /// <summary>
        /// Follows the same language switch as Name, also falling back to the English text.
        /// </summary>
        public string Desc
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor:
                        {
                            return Desc_Kor;
                        }
                    case RsLanguage.eDefine._Eng:
                        {
                            return Desc_Eng;
                        }
                    case RsLanguage.eDefine._Jpn:
                        {
                            return Desc_Jpn;
                        }
                    default:
                        {
                            return Desc_Eng;
                        }
                }
            }
        }
        #endregion

        #region ToString
        /// <summary>
        /// Only the three id fields are included, so two rows that differ only in other columns
        /// print the same.
        /// </summary>
        public override string ToString()
        {
            string str = "DBC_CraftingData[";
            str += "CraftId=";
            str += CraftId.ToString();
            str += ", ";
            str += "CraftObjItemId=";
            str += CraftObjItemId.ToString();
            str += ", ";
            str += "CraftObjGroupId=";
            str += CraftObjGroupId.ToString();
            str += "]";
            return str;
        }
        #endregion

        #region GetAll
        #region CacheList
        /// <summary>
        /// Set to true after the first connection attempt even if it fails, so a failed GetDB is
        /// not retried until Clear runs.
        /// </summary>
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB = null;
        /// <summary>
        /// Holds the result of GetAll(); it stays null until a full load succeeds.
        /// </summary>
        private static List<DBC_CraftingData> ms_CashedList = null;
        /// <summary>
        /// Maps CraftId to its rows. Both GetAll overloads write here, and the full load replaces
        /// the whole dictionary.
        /// </summary>
        private static Dictionary<int, List<DBC_CraftingData>> ms_CashedDic = null;

        /// <summary>
        /// Fetches the table's database from RsSqliteDBMgr at most once per Clear cycle; on failure
        /// ms_DB stays null and callers log and return null.
        /// </summary>
        protected static void InitDB()
        {
            if (ms_InitDB == false)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_CraftingData:InitDB Failed!!!");
                }
            }
        }

        /// <summary>
        /// 指定されたCraftIdの先頭のDBC_CraftingDataを返します。
        /// </summary>
        public static DBC_CraftingData GetData(int key_CraftId, bool IsOutputLog = true)
        {
            // Returns only the first row for the key; an empty or null list logs (unless
            // IsOutputLog is false) and yields null.
            var list = GetAll(key_CraftId);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            if (IsOutputLog == true)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftingData::GetData(CraftId={0})  Failed!!!", key_CraftId));
            }
            return null;
        }

        /// <summary>
        /// 指定されたCraftIdのDBC_CraftingDataのリストを返します。
        /// </summary>
        public static List<DBC_CraftingData> GetAll(int key_CraftId)
        {
            // The dictionary is created lazily, so a key lookup works without a prior full load.
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_CraftingData>>();
            }
            // A cached entry, even an empty list for a key with no rows, is returned without
            // querying again.
            if (ms_CashedDic.ContainsKey(key_CraftId) == false)
            {
                InitDB();
                if (ms_DB != null)
                {
                    // The key is formatted straight into the condition, for example key 12 gives
                    // "CraftId=12" passed as the WHERE part.
                    string selectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName,
                        string.Format("{0}={1}", _KeyName, key_CraftId));

                    List<DBC_CraftingData> list = ConvertToList(ms_DB.Execute(selectStatement));
                    // The list is cached before it is returned, so every later call for this key
                    // gets the same list object, and changes a caller makes to it are seen by
                    // others.
                    ms_CashedDic.Add(key_CraftId, list);
                    return list;
                }
            }
            else
            {
                return ms_CashedDic[key_CraftId];
            }
            // Reached only when the database is unavailable; nothing is cached, so a later call
            // after a successful Clear and reconnect can still query.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftingData::GetAll(CraftId={0})  Failed!!!", key_CraftId));
            return null;
        }


        /// <summary>
        /// DBC_CraftingDataのリストを返します。
        /// </summary>
        public static List<DBC_CraftingData> GetAll()
        {
            // The full table is read only once; later calls return the same cached list object.
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {
                    string selectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);

                    ms_CashedList = ConvertToList(ms_DB.Execute(selectStatement));

                    // A new dictionary replaces any per-key entries cached earlier, then every row
                    // is grouped under its CraftId in read order, so duplicate CraftIds end up in
                    // one list.
                    ms_CashedDic = new Dictionary<int, List<DBC_CraftingData>>();
                    foreach (var data in ms_CashedList)
                    {
                        if (ms_CashedDic.ContainsKey(data.CraftId) == false)
                        {
                            ms_CashedDic.Add(data.CraftId, new List<DBC_CraftingData>());
                        }
                        ms_CashedDic[data.CraftId].Add(data);
                    }

                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            // Reached only when no database could be obtained; returns null without caching.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftingData::GetAll()"));
            return null;
        }
        #endregion

        #region Convert
        /// <summary>
        /// Reads just the first row of the reader and disposes it; if there is no row, it logs and
        /// returns null.
        /// </summary>
        private static DBC_CraftingData ConvertTo(IDataReader dataReader)
        {
            if (dataReader == null) return null;

            // The using block disposes the reader once conversion ends, so the caller must not
            // read from it afterwards.
            using (IDataReader reader = dataReader)
            {
                if (reader.Read())
                {
                    return Create(reader);
                }
                else
                {
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftingData::ConvertTo    Failed !!!"));
                    return null;
                }
            }
        }

        /// <summary>
        /// A null reader yields an empty list, not null, which GetAll(key) then caches as "no
        /// rows".
        /// </summary>
        private static List<DBC_CraftingData> ConvertToList(IDataReader dataReader)
        {
            List<DBC_CraftingData> list = new List<DBC_CraftingData>();
            if (dataReader == null) return list;

            using (IDataReader reader = dataReader)
            {
                while (reader.Read())
                {
                    list.Add(Create(reader));
                }
                return list;
            }
        }

        /// <summary>
        /// Builds one object from the reader's current row. NULL integer columns keep their default
        /// of 0, NULL text columns become string.Empty, and NULL list columns keep their empty
        /// array.
        /// </summary>
        private static DBC_CraftingData Create(IDataReader dataReader)
        {
            DBC_CraftingData data = new DBC_CraftingData();
            if (dataReader.IsDBNull(0) == false) data.CraftId = dataReader.GetInt32(0);
            if (dataReader.IsDBNull(1) == false) data.CraftObjItemId = dataReader.GetInt32(1);
            if (dataReader.IsDBNull(2) == false) data.CraftObjGroupId = dataReader.GetInt32(2);
            // The cast does not check the value, so a number with no matching Ref_CraftType member
            // is kept as it is.
            if (dataReader.IsDBNull(3) == false) data.CraftType = (Ref_CraftType)dataReader.GetInt32(3);
            if (dataReader.IsDBNull(4) == true) data.IconId = string.Empty; else data.IconId = dataReader.GetString(4);
            if (dataReader.IsDBNull(5) == false) data.AtlasType = (Type_AtlasType)dataReader.GetInt32(5);
            if (dataReader.IsDBNull(6) == true) data.Name_Kor = string.Empty; else data.Name_Kor = dataReader.GetString(6);
            if (dataReader.IsDBNull(7) == true) data.Name_Eng = string.Empty; else data.Name_Eng = dataReader.GetString(7);
            if (dataReader.IsDBNull(8) == true) data.Name_Jpn = string.Empty; else data.Name_Jpn = dataReader.GetString(8);
            if (dataReader.IsDBNull(9) == true) data.Desc_Kor = string.Empty; else data.Desc_Kor = dataReader.GetString(9);
            if (dataReader.IsDBNull(10) == true) data.Desc_Eng = string.Empty; else data.Desc_Eng = dataReader.GetString(10);
            if (dataReader.IsDBNull(11) == true) data.Desc_Jpn = string.Empty; else data.Desc_Jpn = dataReader.GetString(11);
            if (dataReader.IsDBNull(12) == false) data.CraftCount = dataReader.GetInt32(12);
            string OpenDataId = string.Empty;
            if (dataReader.IsDBNull(13) == true) OpenDataId = string.Empty;
            else
            {
                OpenDataId = dataReader.GetString(13);
                // List columns hold pipe-separated integers, for example "101|205" becomes {101,
                // 205}. Each piece goes through int.Parse, so a piece that is not an integer
                // throws and aborts the whole load.
                string[] arrayOpenDataId = OpenDataId.Split(new char[] { '|' });
                int Cnt = arrayOpenDataId.Length;
                data.OpenDataIdArray = new int[Cnt];
                for (var i = 0; i < Cnt; i++)
                {
                    int value = int.Parse(arrayOpenDataId[i]);
                    data.OpenDataIdArray[i] = value;
                }
            }
            string OpenValue = string.Empty;
            if (dataReader.IsDBNull(14) == true) OpenValue = string.Empty;
            else
            {
                OpenValue = dataReader.GetString(14);
                string[] arrayOpenValue = OpenValue.Split(new char[] { '|' });
                int Cnt = arrayOpenValue.Length;
                data.OpenValueArray = new int[Cnt];
                for (var i = 0; i < Cnt; i++)
                {
                    int value = int.Parse(arrayOpenValue[i]);
                    data.OpenValueArray[i] = value;
                }
            }
            string ReqItemId = string.Empty;
            if (dataReader.IsDBNull(15) == true) ReqItemId = string.Empty;
            else
            {
                ReqItemId = dataReader.GetString(15);
                string[] arrayReqItemId = ReqItemId.Split(new char[] { '|' });
                int Cnt = arrayReqItemId.Length;
                data.ReqItemIdArray = new int[Cnt];
                for (var i = 0; i < Cnt; i++)
                {
                    int value = int.Parse(arrayReqItemId[i]);
                    data.ReqItemIdArray[i] = value;
                }
            }
            string ReqItemValue = string.Empty;
            if (dataReader.IsDBNull(16) == true) ReqItemValue = string.Empty;
            else
            {
                ReqItemValue = dataReader.GetString(16);
                string[] arrayReqItemValue = ReqItemValue.Split(new char[] { '|' });
                int Cnt = arrayReqItemValue.Length;
                data.ReqItemValueArray = new int[Cnt];
                for (var i = 0; i < Cnt; i++)
                {
                    int value = int.Parse(arrayReqItemValue[i]);
                    data.ReqItemValueArray[i] = value;
                }
            }
            if (dataReader.IsDBNull(17) == false) data.UserExp = dataReader.GetInt32(17);
            string GetItemId = string.Empty;
            if (dataReader.IsDBNull(18) == true) GetItemId = string.Empty;
            else
            {
                GetItemId = dataReader.GetString(18);
                string[] arrayGetItemId = GetItemId.Split(new char[] { '|' });
                int Cnt = arrayGetItemId.Length;
                data.GetItemIdArray = new int[Cnt];
                for (var i = 0; i < Cnt; i++)
                {
                    int value = int.Parse(arrayGetItemId[i]);
                    data.GetItemIdArray[i] = value;
                }
            }
            string GetItemValue = string.Empty;
            if (dataReader.IsDBNull(19) == true) GetItemValue = string.Empty;
            else
            {
                GetItemValue = dataReader.GetString(19);
                string[] arrayGetItemValue = GetItemValue.Split(new char[] { '|' });
                int Cnt = arrayGetItemValue.Length;
                data.GetItemValueArray = new int[Cnt];
                for (var i = 0; i < Cnt; i++)
                {
                    int value = int.Parse(arrayGetItemValue[i]);
                    data.GetItemValueArray[i] = value;
                }
            }
            // Each list column is split on its own; nothing checks that the id, value and rate
            // arrays have equal lengths.
            if (dataReader.IsDBNull(20) == false) data.RareItemCnt = dataReader.GetInt32(20);
            string RareItemId = string.Empty;
            if (dataReader.IsDBNull(21) == true) RareItemId = string.Empty;
            else
            {
                RareItemId = dataReader.GetString(21);
                string[] arrayRareItemId = RareItemId.Split(new char[] { '|' });
                int Cnt = arrayRareItemId.Length;
                data.RareItemIdArray = new int[Cnt];
                for (var i = 0; i < Cnt; i++)
                {
                    int value = int.Parse(arrayRareItemId[i]);
                    data.RareItemIdArray[i] = value;
                }
            }
            string RareItemValue = string.Empty;
            if (dataReader.IsDBNull(22) == true) RareItemValue = string.Empty;
            else
            {
                RareItemValue = dataReader.GetString(22);
                string[] arrayRareItemValue = RareItemValue.Split(new char[] { '|' });
                int Cnt = arrayRareItemValue.Length;
                data.RareItemValueArray = new int[Cnt];
                for (var i = 0; i < Cnt; i++)
                {
                    int value = int.Parse(arrayRareItemValue[i]);
                    data.RareItemValueArray[i] = value;
                }
            }
            string RareItemRate = string.Empty;
            if (dataReader.IsDBNull(23) == true) RareItemRate = string.Empty;
            else
            {
                RareItemRate = dataReader.GetString(23);
                string[] arrayRareItemRate = RareItemRate.Split(new char[] { '|' });
                int Cnt = arrayRareItemRate.Length;
                data.RareItemRateArray = new int[Cnt];
                for (var i = 0; i < Cnt; i++)
                {
                    int value = int.Parse(arrayRareItemRate[i]);
                    data.RareItemRateArray[i] = value;
                }
            }
            if (dataReader.IsDBNull(24) == false) data.RareItemRateMax = dataReader.GetInt32(24);
            if (dataReader.IsDBNull(25) == false) data.CraftPriceType = (Ref_PriceType)dataReader.GetInt32(25);
            if (dataReader.IsDBNull(26) == false) data.CraftPriceValue = dataReader.GetInt32(26);
            if (dataReader.IsDBNull(27) == false) data.CraftMax = dataReader.GetInt32(27);
            if (dataReader.IsDBNull(28) == false) data.MultiStart = dataReader.GetInt32(28);
            if (dataReader.IsDBNull(29) == false) data.MultiValue = dataReader.GetInt32(29);
            if (dataReader.IsDBNull(30) == true) data.AnimName = string.Empty; else data.AnimName = dataReader.GetString(30);
            if (dataReader.IsDBNull(31) == true) data.AnimAttachedSkin = string.Empty; else data.AnimAttachedSkin = dataReader.GetString(31);
            string TouchAnimNames = string.Empty;
            if (dataReader.IsDBNull(32) == true) TouchAnimNames = string.Empty;
            else
            {
                TouchAnimNames = dataReader.GetString(32);
                // Same pipe split as the integer lists, but the pieces are stored as text without
                // parsing.
                string[] arrayTouchAnimNames = TouchAnimNames.Split(new char[] { '|' });
                int Cnt = arrayTouchAnimNames.Length;
                data.TouchAnimNamesArray = new string[Cnt];
                for (var i = 0; i < Cnt; i++)
                {
                    string value = arrayTouchAnimNames[i];
                    data.TouchAnimNamesArray[i] = value;
                }
            }
            if (dataReader.IsDBNull(33) == false) data.AnimTime = dataReader.GetInt32(33);
            // Read with GetBoolean, so the column must hold a value the reader can convert to
            // bool.
            if (dataReader.IsDBNull(34) == false) data.IsShow = dataReader.GetBoolean(34);
            if (dataReader.IsDBNull(35) == false) data.SortIndex = dataReader.GetInt32(35);
            return data;
        }
        #endregion

        /// <summary>
        /// Drops both caches and the database reference and re-enables InitDB, so the next lookup
        /// queries afresh.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// With force false, this skips loading when ms_CashedDic already exists; that includes the
        /// case where only a single GetAll(key) call has created it.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            if (force == false && ms_CashedDic != null)
            {
                return;
            }
            // Clear and the first DisposeDB come before registration, so no stale cache or open
            // handle survives a reload.
            Clear();
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                // The full load fills both caches while the registered database is open. After the
                // final DisposeDB, rows for the loaded keys are served from memory.
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_CraftingData ResisterDB Failed!!!");
            }
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }
        #endregion
    }
}
