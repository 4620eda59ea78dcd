/*
 * Reads rows of the NpcData table from an SQLite database obtained through RsSqliteDBMgr and keeps
 * them in two static caches: a full list and a dictionary from NpcId to the rows with that id.
 * GetData and GetAll(int) query one id on a cache miss, and GetAll() loads every row and regroups
 * it by id. InitDB supplies the database on first use, and ConvertToList with Create maps reader
 * rows to objects. The NpcName and NpcDesc getters pick the Korean, English or Japanese column
 * from the current language. Clear and LoadByEditor reset or replace the shared static state.
 */
using System;
using System.Collections.Generic; // List
using System.Data; // IDataReadre
using System.Text;
namespace ZenteDex.GameData {
    public class DBC_NpcData : DBC_Base
    {
        /// <summary>
        /// True after the first InitDB call even if GetDB returned null, so the database is looked
        /// up only once until Clear.
        /// </summary>
        static bool ms_InitDB;
        static RsSqliteDB ms_DB = null;
        protected static void InitDB() {
            if (ms_InitDB == false) {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null) {
                    RsSqliteDBMgr.Instance.Log("DBC_NpcData:InitDB Failed!!!");	// Log
                }
            }
        }
        static List<DBC_NpcData> ms_CashedList = null;
        /// <summary>
        /// Maps NpcId to its rows; per-key lookups add entries one at a time, GetAll() rebuilds it,
        /// and an id with no row is kept as an empty list.
        /// </summary>
        static Dictionary<int, List<DBC_NpcData>> ms_CashedDic = null;

        public DBC_NpcData() {
        }

        public static string _ColumnNames = "NpcId,NpcIcon,AtlasType,NpcName_Kor,NpcName_Eng,NpcName_Jpn,NpcDesc_Kor,NpcDesc_Eng,NpcDesc_Jpn,NpcObjName,WorldId,IsGFTable";
        public static string _QuotedTableName = "NpcData";
        public static string _KeyName = "NpcId";
        public int NpcId {get;set;}
        public string NpcIcon {get;set;}
        public Type_AtlasType AtlasType;
        public string NpcName_Kor {get;set;}
        public string NpcName_Eng {get;set;}
        public string NpcName_Jpn {get;set;}
        public string NpcDesc_Kor {get;set;}
        public string NpcDesc_Eng {get;set;}
        public string NpcDesc_Jpn {get;set;}
        public string NpcObjName {get;set;}
        public int WorldId {get;set;}
        public bool IsGFTable {get;set;}
        /// <summary>
        /// Chooses the column for RsLanguage.CurrentLanguage on every read, so a language change
        /// takes effect without reloading; any language other than Korean, English or Japanese
        /// falls back to the English text.
        /// </summary>
        public string NpcName {
            get {
                switch (RsLanguage.CurrentLanguage) {
                case RsLanguage.eDefine._Kor : return NpcName_Kor;
                case RsLanguage.eDefine._Eng : return NpcName_Eng;
                case RsLanguage.eDefine._Jpn : return NpcName_Jpn;
                default : return NpcName_Eng;
                }
            }
        }
        public string NpcDesc {
            get {
                switch (RsLanguage.CurrentLanguage) {
                case RsLanguage.eDefine._Kor : return NpcDesc_Kor;
                case RsLanguage.eDefine._Eng : return NpcDesc_Eng;
                case RsLanguage.eDefine._Jpn : return NpcDesc_Jpn;
                default : return NpcDesc_Eng;
                }
            }
        }
        /// <summary>
        /// Prints only NpcId, NpcIcon and AtlasType; a null NpcIcon adds nothing after its label.
        /// </summary>
        public override string ToString()
        {
            string ret = "DBC_NpcData[";
            ret += "NpcId=";
            ret += NpcId.ToString();
            ret += ", ";
            ret += "NpcIcon=";
            if (NpcIcon != null) {
                ret += NpcIcon;
            }
            ret += ", ";
            ret += "AtlasType=";
            ret += AtlasType.ToString();
            ret += "]";
            return ret;
        }
        /// <summary>
        /// Takes the first row in the cached list for the id, so duplicates after it are never
        /// returned here; an empty or null list gives null, logged unless IsOutputLog is false.
        /// </summary>
        public static DBC_NpcData GetData(int key_NpcId, bool IsOutputLog = true) {
    
            List<DBC_NpcData> DBC_NpcData_list = GetAll(key_NpcId);
            if (DBC_NpcData_list != null && DBC_NpcData_list.Count > 0) {
                return DBC_NpcData_list[0];
            }
            if (IsOutputLog)
                RsSqliteDBMgr.Instance.Log(String.Format("DBC_NpcData::GetData(NpcId={0})  Failed!!!", key_NpcId));	// Log
    
            return null;
        }
        /// <summary>
        /// On a miss the key is formatted into the condition, e.g. 12 gives "NpcId=12", and the
        /// resulting list is cached even if empty, so a missing NPC is not queried again. If no
        /// database is available nothing is cached, a log line is written and null is returned.
        /// </summary>
        public static List<DBC_NpcData> GetAll(int key_NpcId) {
            if (ms_CashedDic == null) {
                ms_CashedDic = new Dictionary<int, List<DBC_NpcData>>();
            }
            if (ms_CashedDic.ContainsKey(key_NpcId) == false) {
                InitDB();
                if (ms_DB != null) {
                    var selectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, String.Format("{0}={1}", _KeyName, key_NpcId));
    
                    List<DBC_NpcData> filter_list = ConvertToList(ms_DB.Execute(selectStatement));
                    ms_CashedDic.Add(key_NpcId, filter_list);
                    return filter_list;
                }
            }
            else {
                return ms_CashedDic[key_NpcId];
            }
            RsSqliteDBMgr.Instance.Log(String.Format("DBC_NpcData::GetAll(NpcId={0})  Failed!!!", key_NpcId));	// Log
            return null;
        }
        public static List<DBC_NpcData> GetAll() {
            if (ms_CashedList == null) {
                InitDB();
                if (ms_DB != null) {
                    var selectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
    
                    ms_CashedList = ConvertToList(ms_DB.Execute(selectStatement));
                    // Replacing the dictionary discards entries cached earlier by GetAll(int);
                    // each row is then filed under its NpcId, with repeated ids appended to one
                    // list in query order.
                    ms_CashedDic = new Dictionary<int, List<DBC_NpcData>>();
                    foreach (DBC_NpcData item in ms_CashedList) {
                        if (ms_CashedDic.ContainsKey(item.NpcId) == false) {
                            ms_CashedDic.Add(item.NpcId, new List<DBC_NpcData>());
                        }
                        ms_CashedDic[item.NpcId].Add(item);
                    }
                    return ms_CashedList;
                }
            }
            else {
                return ms_CashedList;
            }
            RsSqliteDBMgr.Instance.Log(String.Format("DBC_NpcData::GetAll()"));	// Log
            return null;
        }
    
        private static DBC_NpcData ConvertTo(IDataReader dataReader) {
            if (dataReader == null) {
                return null;
            }
            using (dataReader) {
                if (dataReader.Read()) {
                    return Create(dataReader);
                }
                else {
                    RsSqliteDBMgr.Instance.Log(String.Format("DBC_NpcData::ConvertTo    Failed !!!"));       // Log
                    return null;
                }
            }
        }
        /// <summary>
        /// Disposes the reader after reading every row; a null reader gives an empty list, which
        /// GetAll(int) caches like a real empty result.
        /// </summary>
        private static List<DBC_NpcData> ConvertToList(IDataReader dataReader) {
            List<DBC_NpcData> rows = new List<DBC_NpcData>();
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
        /// Reads columns by position 0 to 11 in the order listed in _ColumnNames, so that string
        /// and these reads must change together. NULL text becomes an empty string; NULL numbers
        /// and flags keep their defaults of 0 or false.
        /// </summary>
        private static DBC_NpcData Create(IDataReader dataReader) {
            DBC_NpcData item = new DBC_NpcData();
            if (!dataReader.IsDBNull(0)){
                item.NpcId = dataReader.GetInt32(0);
            }
            if (dataReader.IsDBNull(1)){
                item.NpcIcon = string.Empty;
            }
            else {
                item.NpcIcon = dataReader.GetString(1);
            }
            if (!dataReader.IsDBNull(2)){
                // The integer is cast without a range check, so a value with no matching enum
                // member is stored as is; a NULL column leaves the enum at value 0.
                item.AtlasType = (Type_AtlasType)dataReader.GetInt32(2);
            }
            if (dataReader.IsDBNull(3)){
                item.NpcName_Kor = string.Empty;
            }
            else {
                item.NpcName_Kor = dataReader.GetString(3);
            }
            if (dataReader.IsDBNull(4)){
                item.NpcName_Eng = string.Empty;
            }
            else {
                item.NpcName_Eng = dataReader.GetString(4);
            }
            if (dataReader.IsDBNull(5)){
                item.NpcName_Jpn = string.Empty;
            }
            else {
                item.NpcName_Jpn = dataReader.GetString(5);
            }
            if (dataReader.IsDBNull(6)){
                item.NpcDesc_Kor = string.Empty;
            }
            else {
                item.NpcDesc_Kor = dataReader.GetString(6);
            }
            if (dataReader.IsDBNull(7)){
                item.NpcDesc_Eng = string.Empty;
            }
            else {
                item.NpcDesc_Eng = dataReader.GetString(7);
            }
            if (dataReader.IsDBNull(8)){
                item.NpcDesc_Jpn = string.Empty;
            }
            else {
                item.NpcDesc_Jpn = dataReader.GetString(8);
            }
            if (dataReader.IsDBNull(9)){
                item.NpcObjName = string.Empty;
            }
            else {
                item.NpcObjName = dataReader.GetString(9);
            }
            if (!dataReader.IsDBNull(10)){
                item.WorldId = dataReader.GetInt32(10);
            }
            if (!dataReader.IsDBNull(11)){
                item.IsGFTable = dataReader.GetBoolean(11);
            }
            return item;
        }

        /// <summary>
        /// Drops both caches and the database handle so the next lookup runs InitDB and queries
        /// again.
        /// </summary>
        public static void Clear() {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// With force false, any earlier lookup, including a single-key one, leaves the dictionary
        /// non-null and makes this return without loading.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true) {
            if (force == false && ms_CashedDic != null) {
                return;
            }
            Clear();
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            // GetAll runs while the registered database is open, so every row is cached before the
            // database is disposed below; later lookups of those ids are answered from memory.
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes)) {
                GetAll();
            }
            else {
                RsSqliteDBMgr.Instance.Log("DBC_NpcData ResisterDB Failed!!!");	// Log
            }
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }
    }
}
