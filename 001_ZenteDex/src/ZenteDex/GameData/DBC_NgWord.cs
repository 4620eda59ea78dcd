/*
 * Reads rows of the NgWord table from an SQLite database obtained through RsSqliteDBMgr and keeps
 * them in two static caches: a full list and a dictionary from NgWordId to the rows with that id.
 * GetData and GetAll(int) query a single id on a cache miss, while GetAll() loads the whole table
 * and regroups it. Each query gets the database through InitDB and builds objects through
 * ConvertToList and Create. Clear resets this shared state, and LoadByEditor swaps in a database
 * given as bytes.
 */
using System;
using System.Collections.Generic; // List
using System.Data; // IDataReadre
using System.Text;
namespace ZenteDex.GameData {
    public class DBC_NgWord : DBC_Base
    {
        /// <summary>
        /// Set once InitDB has run, whether or not a database was found, so a failed lookup is not
        /// retried until Clear resets it.
        /// </summary>
        static bool ms_InitDB;
        static RsSqliteDB ms_DB = null;
        protected static void InitDB() {
            if (ms_InitDB == false) {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null) {
                    RsSqliteDBMgr.Instance.Log("DBC_NgWord:InitDB Failed!!!");	// Log
                }
            }
        }
        static List<DBC_NgWord> ms_CashedList = null;
        /// <summary>
        /// Rows grouped by NgWordId, filled key by key by GetAll(int) or rebuilt in full by
        /// GetAll(); a key whose query found no row is stored with an empty list.
        /// </summary>
        static Dictionary<int, List<DBC_NgWord>> ms_CashedDic = null;

        public DBC_NgWord() {
        }

        public static string _ColumnNames = "NgWordId,NgWordType,NgWord,IsNickname,IsArticle";
        public static string _QuotedTableName = "NgWord";
        public static string _KeyName = "NgWordId";
        public int NgWordId {get;set;}
        public string NgWordType {get;set;}
        public string NgWord {get;set;}
        public bool IsNickname {get;set;}
        public bool IsArticle {get;set;}
        public override string ToString()
        {
            string ret = "DBC_NgWord[";
            ret += "NgWordId=";
            ret += NgWordId.ToString();
            ret += ", ";
            ret += "NgWordType=";
            if (NgWordType != null) {
                ret += NgWordType;
            }
            ret += ", ";
            ret += "NgWord=";
            if (NgWord != null) {
                ret += NgWord;
            }
            ret += "]";
            return ret;
        }
        /// <summary>
        /// Returns the first cached row for the key, so with duplicate ids the row the query
        /// returned first wins; a key with no row gives null and, unless IsOutputLog is false, a
        /// log line.
        /// </summary>
        public static DBC_NgWord GetData(int key_NgWordId, bool IsOutputLog = true) {
    
            List<DBC_NgWord> DBC_NgWord_list = GetAll(key_NgWordId);
            if (DBC_NgWord_list != null && DBC_NgWord_list.Count > 0) {
                return DBC_NgWord_list[0];
            }
            if (IsOutputLog)
                RsSqliteDBMgr.Instance.Log(String.Format("DBC_NgWord::GetData(NgWordId={0})  Failed!!!", key_NgWordId));	// Log
    
            return null;
        }
        /// <summary>
        /// On a miss this runs a filtered query, e.g. key 5 becomes the condition "NgWordId=5", and
        /// caches the list even when it is empty, so an absent id is not queried again. With no
        /// database nothing is cached, and null is returned after logging.
        /// </summary>
        public static List<DBC_NgWord> GetAll(int key_NgWordId) {
            if (ms_CashedDic == null) {
                ms_CashedDic = new Dictionary<int, List<DBC_NgWord>>();
            }
            if (ms_CashedDic.ContainsKey(key_NgWordId) == false) {
                InitDB();
                if (ms_DB != null) {
                    var selectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, String.Format("{0}={1}", _KeyName, key_NgWordId));
    
                    List<DBC_NgWord> filter_list = ConvertToList(ms_DB.Execute(selectStatement));
                    ms_CashedDic.Add(key_NgWordId, filter_list);
                    return filter_list;
                }
            }
            else {
                return ms_CashedDic[key_NgWordId];
            }
            RsSqliteDBMgr.Instance.Log(String.Format("DBC_NgWord::GetAll(NgWordId={0})  Failed!!!", key_NgWordId));	// Log
            return null;
        }
        public static List<DBC_NgWord> GetAll() {
            if (ms_CashedList == null) {
                InitDB();
                if (ms_DB != null) {
                    var selectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
    
                    ms_CashedList = ConvertToList(ms_DB.Execute(selectStatement));
                    // The dictionary is replaced rather than merged, so lists cached earlier by
                    // GetAll(int) are dropped and every row is regrouped; duplicate ids share one
                    // list in query order.
                    ms_CashedDic = new Dictionary<int, List<DBC_NgWord>>();
                    foreach (DBC_NgWord item in ms_CashedList) {
                        if (ms_CashedDic.ContainsKey(item.NgWordId) == false) {
                            ms_CashedDic.Add(item.NgWordId, new List<DBC_NgWord>());
                        }
                        ms_CashedDic[item.NgWordId].Add(item);
                    }
                    return ms_CashedList;
                }
            }
            else {
                return ms_CashedList;
            }
            RsSqliteDBMgr.Instance.Log(String.Format("DBC_NgWord::GetAll()"));	// Log
            return null;
        }
    
        private static DBC_NgWord ConvertTo(IDataReader dataReader) {
            if (dataReader == null) {
                return null;
            }
            using (dataReader) {
                if (dataReader.Read()) {
                    return Create(dataReader);
                }
                else {
                    RsSqliteDBMgr.Instance.Log(String.Format("DBC_NgWord::ConvertTo    Failed !!!"));       // Log
                    return null;
                }
            }
        }
        private static List<DBC_NgWord> ConvertToList(IDataReader dataReader) {
            List<DBC_NgWord> rows = new List<DBC_NgWord>();
            if (dataReader == null) {
                return rows;
            }
            using (dataReader) {
                while (dataReader.Read()) {
                    rows.Add(Create(dataReader));
                }
            }
            return rows;
        }
    
        /// <summary>
        /// Reads columns by position 0 to 4, in the order given in _ColumnNames, so reordering that
        /// string alone would put values in the wrong fields. NULL text becomes an empty string,
        /// while a NULL number or flag leaves the default 0 or false.
        /// </summary>
        private static DBC_NgWord Create(IDataReader dataReader) {
            DBC_NgWord item = new DBC_NgWord();
            if (!dataReader.IsDBNull(0)){
                item.NgWordId = dataReader.GetInt32(0);
            }
            if (dataReader.IsDBNull(1)){
                item.NgWordType = string.Empty;
            }
            else {
                item.NgWordType = dataReader.GetString(1);
            }
            if (dataReader.IsDBNull(2)){
                item.NgWord = string.Empty;
            }
            else {
                item.NgWord = dataReader.GetString(2);
            }
            if (!dataReader.IsDBNull(3)){
                item.IsNickname = dataReader.GetBoolean(3);
            }
            if (!dataReader.IsDBNull(4)){
                item.IsArticle = dataReader.GetBoolean(4);
            }
            return item;
        }

        public static void Clear() {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// With force false, any earlier lookup, even a single-key one, leaves the dictionary
        /// non-null and makes this return without loading.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true) {
            if (force == false && ms_CashedDic != null) {
                return;
            }
            Clear();
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            // GetAll runs while the registered database is open, so the whole table lands in the
            // caches before the database is disposed below; later lookups of loaded ids are served
            // from those caches.
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes)) {
                GetAll();
            }
            else {
                RsSqliteDBMgr.Instance.Log("DBC_NgWord ResisterDB Failed!!!");	// Log
            }
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }
    }
}
