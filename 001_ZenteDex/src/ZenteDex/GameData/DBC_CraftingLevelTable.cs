/*
 * Maps rows of the CraftingLevelTable SQLite table, three integer columns, into
 * DBC_CraftingLevelTable objects and caches them in static fields. It uses the same flow as the
 * crafting data class: a cache check, a one-time InitDB, a generated SELECT, and per-row
 * conversion in Create. GetAll(key) caches per CraftlistId, GetAll() loads everything and regroups
 * by CraftlistId, Clear resets the state, and LoadByEditor loads from raw bytes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;

// <summary>
// CraftingLevelTable  CraftingLevelTableテーブル
// </summary>
namespace ZenteDex.GameData
{
    public class DBC_CraftingLevelTable : DBC_Base
    {
        #region DBColumnList
        /// <summary>
        /// Create reads these columns by position 0 to 2, so the order here must match it.
        /// </summary>
        public static string _ColumnNames = "CraftlistId,CraftingLevel,CraftingExp"; // ColumnNames
        public static string _QuotedTableName = "CraftingLevelTable"; // QuotedTableName
        public static string _KeyName = "CraftlistId"; // KeyName
        public int CraftlistId { get; set; } // CraftlistId
        public int CraftingLevel { get; set; } // CraftingLevel
        public int CraftingExp { get; set; } // CraftingExp
        #endregion

        #region Override
        #endregion

        #region ToString
        public override string ToString()
        {
            string str = "DBC_CraftingLevelTable[";
            str += "CraftlistId=";
            str += CraftlistId.ToString();
            str += ", ";
            str += "CraftingLevel=";
            str += CraftingLevel.ToString();
            str += ", ";
            str += "CraftingExp=";
            str += CraftingExp.ToString();
            str += "]";
            return str;
        }
        #endregion

        #region GetAll
        #region CacheList
        /// <summary>
        /// Set even when GetDB returns null, so a failed connection is not retried until Clear.
        /// </summary>
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB = null;
        private static List<DBC_CraftingLevelTable> ms_CashedList = null;
        private static Dictionary<int, List<DBC_CraftingLevelTable>> ms_CashedDic = null;

        /// <summary>
        /// Gets the table's database from RsSqliteDBMgr once per Clear cycle and logs if none is
        /// available.
        /// </summary>
        protected static void InitDB()
        {
            if (ms_InitDB == false)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_CraftingLevelTable:InitDB Failed!!!");
                }
            }
        }

        /// <summary>
        /// 指定されたCraftlistIdの先頭のDBC_CraftingLevelTableを返します。
        /// </summary>
        public static DBC_CraftingLevelTable GetData(int key_CraftlistId, bool IsOutputLog = true)
        {
            // Returns the first matching row, or null with an optional log when the cached list is
            // empty or missing.
            var list = GetAll(key_CraftlistId);
            if (list != null && list.Count > 0)
            {
                return list[0];
            }
            if (IsOutputLog == true)
            {
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftingLevelTable::GetData(CraftlistId={0})  Failed!!!", key_CraftlistId));
            }
            return null;
        }

        /// <summary>
        /// 指定されたCraftlistIdのDBC_CraftingLevelTableのリストを返します。
        /// </summary>
        public static List<DBC_CraftingLevelTable> GetAll(int key_CraftlistId)
        {
            if (ms_CashedDic == null)
            {
                ms_CashedDic = new Dictionary<int, List<DBC_CraftingLevelTable>>();
            }
            // Misses go to the database with a condition like "CraftlistId=3"; hits, including
            // cached empty lists, return without a query.
            if (ms_CashedDic.ContainsKey(key_CraftlistId) == false)
            {
                InitDB();
                if (ms_DB != null)
                {
                    string selectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName,
                        string.Format("{0}={1}", _KeyName, key_CraftlistId));

                    List<DBC_CraftingLevelTable> list = ConvertToList(ms_DB.Execute(selectStatement));
                    // The same list instance is handed to every later caller for this key.
                    ms_CashedDic.Add(key_CraftlistId, list);
                    return list;
                }
            }
            else
            {
                return ms_CashedDic[key_CraftlistId];
            }
            // Reached only without a database; nothing is cached for the key.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftingLevelTable::GetAll(CraftlistId={0})  Failed!!!", key_CraftlistId));
            return null;
        }


        /// <summary>
        /// DBC_CraftingLevelTableのリストを返します。
        /// </summary>
        public static List<DBC_CraftingLevelTable> GetAll()
        {
            // Loads the whole table once and then always returns that same list.
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {
                    string selectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);

                    ms_CashedList = ConvertToList(ms_DB.Execute(selectStatement));

                    // Replaces earlier per-key entries and groups every row under its CraftlistId;
                    // several rows sharing an id end up in one list.
                    ms_CashedDic = new Dictionary<int, List<DBC_CraftingLevelTable>>();
                    foreach (var data in ms_CashedList)
                    {
                        if (ms_CashedDic.ContainsKey(data.CraftlistId) == false)
                        {
                            ms_CashedDic.Add(data.CraftlistId, new List<DBC_CraftingLevelTable>());
                        }
                        ms_CashedDic[data.CraftlistId].Add(data);
                    }

                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftingLevelTable::GetAll()"));
            return null;
        }
        #endregion

        #region Convert
        /// <summary>
        /// Converts only the first row and disposes the reader; it logs and returns null when there
        /// is no row.
        /// </summary>
        private static DBC_CraftingLevelTable ConvertTo(IDataReader dataReader)
        {
            if (dataReader == null) return null;

            using (IDataReader reader = dataReader)
            {
                if (reader.Read())
                {
                    return Create(reader);
                }
                else
                {
                    RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftingLevelTable::ConvertTo    Failed !!!"));
                    return null;
                }
            }
        }

        private static List<DBC_CraftingLevelTable> ConvertToList(IDataReader dataReader)
        {
            List<DBC_CraftingLevelTable> list = new List<DBC_CraftingLevelTable>();
            // A null reader gives an empty list rather than null.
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
        /// NULL columns leave the integer at 0.
        /// </summary>
        private static DBC_CraftingLevelTable Create(IDataReader dataReader)
        {
            DBC_CraftingLevelTable data = new DBC_CraftingLevelTable();
            if (dataReader.IsDBNull(0) == false) data.CraftlistId = dataReader.GetInt32(0);
            if (dataReader.IsDBNull(1) == false) data.CraftingLevel = dataReader.GetInt32(1);
            if (dataReader.IsDBNull(2) == false) data.CraftingExp = dataReader.GetInt32(2);
            return data;
        }
        #endregion

        /// <summary>
        /// Resets caches and the connection flag, so the next lookup reconnects and re-queries.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// With force false, this returns early whenever ms_CashedDic exists, even if only one key
        /// lookup created it.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            if (force == false && ms_CashedDic != null)
            {
                return;
            }
            Clear();
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                // Fills both caches before the second DisposeDB, so loaded rows stay available
                // from memory.
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_CraftingLevelTable ResisterDB Failed!!!");
            }
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }
        #endregion
    }
}
