/*
 * Reads rows of the NpcScriptData table from an SQLite database obtained through RsSqliteDBMgr and
 * keeps them in two static caches: a full list and a dictionary from NpcScriptID to the rows with
 * that id. GetData and GetAll(int) fetch one id on a cache miss, while GetAll() loads every row
 * and regroups it. Create maps each reader row to an object, splitting the select and answer text
 * columns on '|' into one array per language. The NpcScript, SelectScriptArray and
 * NpcAnswerScriptArray getters pick the array or text for the current language. Clear and
 * LoadByEditor reset or replace the shared static state.
 */
using System;
using System.Collections.Generic; // List
using System.Data; // IDataReadre
using System.Text;
namespace ZenteDex.GameData {
    public class DBC_NpcScriptData : DBC_Base
    {
        /// <summary>
        /// Becomes true on the first InitDB call even when GetDB returned null, so the database is
        /// not looked up again until Clear.
        /// </summary>
        static bool ms_InitDB;
        static RsSqliteDB ms_DB = null;
        protected static void InitDB() {
            if (ms_InitDB == false) {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null) {
                    RsSqliteDBMgr.Instance.Log("DBC_NpcScriptData:InitDB Failed!!!");	// Log
                }
            }
        }
        static List<DBC_NpcScriptData> ms_CashedList = null;
        /// <summary>
        /// Maps NpcScriptID to its rows; GetAll(int) adds one key at a time, GetAll() rebuilds it
        /// in full, and an id with no row is stored as an empty list.
        /// </summary>
        static Dictionary<int, List<DBC_NpcScriptData>> ms_CashedDic = null;

        public DBC_NpcScriptData() {
        }

        public static string _ColumnNames = "NpcScriptID,NpcId,NpcScriptType,NpcGFMinLv,NpcGFMaxLv,IsSelectScript,NpcScript_Kor,NpcScript_Eng,NpcScript_Jpn,SelectScript_Kor,SelectScript_Eng,SelectScript_Jpn,NpcAnswerScript_Kor,NpcAnswerScript_Eng,NpcAnswerScript_Jpn,DefaultSelectScriptNum";
        public static string _QuotedTableName = "NpcScriptData";
        public static string _KeyName = "NpcScriptID";
        public int NpcScriptID {get;set;}
        public int NpcId {get;set;}
        public Type_NpcScriptType NpcScriptType;
        public int NpcGFMinLv {get;set;}
        public int NpcGFMaxLv {get;set;}
        public int IsSelectScript {get;set;}
        public string NpcScript_Kor {get;set;}
        public string NpcScript_Eng {get;set;}
        public string NpcScript_Jpn {get;set;}
        /// <summary>
        /// These arrays start empty, not null, and stay empty when their column is NULL, so the
        /// language getters below return an array even for rows without choices.
        /// </summary>
        public string[] SelectScript_KorArray = new string[]{};
        public string[] SelectScript_EngArray = new string[]{};
        public string[] SelectScript_JpnArray = new string[]{};
        public string[] NpcAnswerScript_KorArray = new string[]{};
        public string[] NpcAnswerScript_EngArray = new string[]{};
        public string[] NpcAnswerScript_JpnArray = new string[]{};
        public int DefaultSelectScriptNum {get;set;}
        /// <summary>
        /// Chooses the text for RsLanguage.CurrentLanguage on each read, so switching language
        /// needs no reload; languages other than Korean, English or Japanese get the English text.
        /// </summary>
        public string NpcScript {
            get {
                switch (RsLanguage.CurrentLanguage) {
                case RsLanguage.eDefine._Kor : return NpcScript_Kor;
                case RsLanguage.eDefine._Eng : return NpcScript_Eng;
                case RsLanguage.eDefine._Jpn : return NpcScript_Jpn;
                default : return NpcScript_Eng;
                }
            }
        }
        /// <summary>
        /// Returns the stored array itself rather than a copy, so a caller that writes into it
        /// changes the cached row; the same language fallback to English applies.
        /// </summary>
        public string[] SelectScriptArray {
            get {
                switch (RsLanguage.CurrentLanguage) {
                case RsLanguage.eDefine._Kor : return SelectScript_KorArray;
                case RsLanguage.eDefine._Eng : return SelectScript_EngArray;
                case RsLanguage.eDefine._Jpn : return SelectScript_JpnArray;
                default : return SelectScript_EngArray;
                }
            }
        }
        public string[] NpcAnswerScriptArray {
            get {
                switch (RsLanguage.CurrentLanguage) {
                case RsLanguage.eDefine._Kor : return NpcAnswerScript_KorArray;
                case RsLanguage.eDefine._Eng : return NpcAnswerScript_EngArray;
                case RsLanguage.eDefine._Jpn : return NpcAnswerScript_JpnArray;
                default : return NpcAnswerScript_EngArray;
                }
            }
        }
        /// <summary>
        /// Prints only NpcScriptID, NpcId and NpcScriptType, none of the script texts.
        /// </summary>
        public override string ToString()
        {
            string ret = "DBC_NpcScriptData[";
            ret += "NpcScriptID=";
            ret += NpcScriptID.ToString();
            ret += ", ";
            ret += "NpcId=";
            ret += NpcId.ToString();
            ret += ", ";
            ret += "NpcScriptType=";
            ret += NpcScriptType.ToString();
            ret += "]";
            return ret;
        }
        /// <summary>
        /// Uses the first row cached for the id, so later duplicates are not returned here; no row
        /// gives null, logged unless IsOutputLog is false.
        /// </summary>
        public static DBC_NpcScriptData GetData(int key_NpcScriptID, bool IsOutputLog = true) {
    
            List<DBC_NpcScriptData> DBC_NpcScriptData_list = GetAll(key_NpcScriptID);
            if (DBC_NpcScriptData_list != null && DBC_NpcScriptData_list.Count > 0) {
                return DBC_NpcScriptData_list[0];
            }
            if (IsOutputLog)
                RsSqliteDBMgr.Instance.Log(String.Format("DBC_NpcScriptData::GetData(NpcScriptID={0})  Failed!!!", key_NpcScriptID));	// Log
    
            return null;
        }
        /// <summary>
        /// On a miss the id becomes a condition such as "NpcScriptID=7", and the resulting list is
        /// cached even when empty, so the same missing id is not queried twice. Without a database
        /// nothing is cached, a log line is written and null is returned.
        /// </summary>
        public static List<DBC_NpcScriptData> GetAll(int key_NpcScriptID) {
            if (ms_CashedDic == null) {
                ms_CashedDic = new Dictionary<int, List<DBC_NpcScriptData>>();
            }
            if (ms_CashedDic.ContainsKey(key_NpcScriptID) == false) {
                InitDB();
                if (ms_DB != null) {
                    var selectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, String.Format("{0}={1}", _KeyName, key_NpcScriptID));
    
                    List<DBC_NpcScriptData> filter_list = ConvertToList(ms_DB.Execute(selectStatement));
                    ms_CashedDic.Add(key_NpcScriptID, filter_list);
                    return filter_list;
                }
            }
            else {
                return ms_CashedDic[key_NpcScriptID];
            }
            RsSqliteDBMgr.Instance.Log(String.Format("DBC_NpcScriptData::GetAll(NpcScriptID={0})  Failed!!!", key_NpcScriptID));	// Log
            return null;
        }
        public static List<DBC_NpcScriptData> GetAll() {
            if (ms_CashedList == null) {
                InitDB();
                if (ms_DB != null) {
                    var selectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
    
                    ms_CashedList = ConvertToList(ms_DB.Execute(selectStatement));
                    // The new dictionary replaces entries cached by GetAll(int); every row is
                    // filed under its NpcScriptID, and repeated ids collect in one list in query
                    // order.
                    ms_CashedDic = new Dictionary<int, List<DBC_NpcScriptData>>();
                    foreach (DBC_NpcScriptData item in ms_CashedList) {
                        if (ms_CashedDic.ContainsKey(item.NpcScriptID) == false) {
                            ms_CashedDic.Add(item.NpcScriptID, new List<DBC_NpcScriptData>());
                        }
                        ms_CashedDic[item.NpcScriptID].Add(item);
                    }
                    return ms_CashedList;
                }
            }
            else {
                return ms_CashedList;
            }
            RsSqliteDBMgr.Instance.Log(String.Format("DBC_NpcScriptData::GetAll()"));	// Log
            return null;
        }
    
        private static DBC_NpcScriptData ConvertTo(IDataReader dataReader) {
            if (dataReader == null) {
                return null;
            }
            using (dataReader) {
                if (dataReader.Read()) {
                    return Create(dataReader);
                }
                else {
                    RsSqliteDBMgr.Instance.Log(String.Format("DBC_NpcScriptData::ConvertTo    Failed !!!"));       // Log
                    return null;
                }
            }
        }
        /// <summary>
        /// Disposes the reader once every row is read; a null reader yields an empty list, which
        /// GetAll(int) then caches.
        /// </summary>
        private static List<DBC_NpcScriptData> ConvertToList(IDataReader dataReader) {
            List<DBC_NpcScriptData> rows = new List<DBC_NpcScriptData>();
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
        /// Reads columns by position 0 to 15 in the order of _ColumnNames, so that string and these
        /// reads must change together. NULL text becomes an empty string, NULL numbers keep 0, and
        /// NULL list columns keep the empty arrays set at construction.
        /// </summary>
        private static DBC_NpcScriptData Create(IDataReader dataReader) {
            DBC_NpcScriptData item = new DBC_NpcScriptData();
            if (!dataReader.IsDBNull(0)){
                item.NpcScriptID = dataReader.GetInt32(0);
            }
            if (!dataReader.IsDBNull(1)){
                item.NpcId = dataReader.GetInt32(1);
            }
            if (!dataReader.IsDBNull(2)){
                // Cast without a range check, so an integer with no enum member is kept as is; a
                // NULL column leaves the enum at value 0.
                item.NpcScriptType = (Type_NpcScriptType)dataReader.GetInt32(2);
            }
            if (!dataReader.IsDBNull(3)){
                item.NpcGFMinLv = dataReader.GetInt32(3);
            }
            if (!dataReader.IsDBNull(4)){
                item.NpcGFMaxLv = dataReader.GetInt32(4);
            }
            if (!dataReader.IsDBNull(5)){
                item.IsSelectScript = dataReader.GetInt32(5);
            }
            if (dataReader.IsDBNull(6)){
                item.NpcScript_Kor = string.Empty;
            }
            else {
                item.NpcScript_Kor = dataReader.GetString(6);
            }
            if (dataReader.IsDBNull(7)){
                item.NpcScript_Eng = string.Empty;
            }
            else {
                item.NpcScript_Eng = dataReader.GetString(7);
            }
            if (dataReader.IsDBNull(8)){
                item.NpcScript_Jpn = string.Empty;
            }
            else {
                item.NpcScript_Jpn = dataReader.GetString(8);
            }

            // A non-NULL value is split on '|' with empty pieces kept: "A|B|C" gives three
            // entries, "A||B" gives "A", "" and "B", and an empty string gives one empty entry.
            // The loop copies the pieces into a new array of the same length.
            string SelectScriptListStrKor = string.Empty;
            if (dataReader.IsDBNull(9)){SelectScriptListStrKor = string.Empty;}
            else{
                SelectScriptListStrKor = dataReader.GetString(9);
                string[] strArray = SelectScriptListStrKor.Split('|');
                int strArrayCount = strArray.Length;
                item.SelectScript_KorArray = new string[strArrayCount];
                for (int i = 0; i < strArrayCount; i++) {
                    string tmpStr = strArray[i];
                    item.SelectScript_KorArray[i] = tmpStr;
                }
            }

            // English and Japanese select columns follow the same rule; a NULL in one language
            // leaves only that language's array empty.
            string SelectScriptListStrEng = string.Empty;
            if (dataReader.IsDBNull(10)){SelectScriptListStrEng = string.Empty;}
            else{
                SelectScriptListStrEng = dataReader.GetString(10);
                string[] strArray = SelectScriptListStrEng.Split('|');
                int strArrayCount = strArray.Length;
                item.SelectScript_EngArray = new string[strArrayCount];
                for (int i = 0; i < strArrayCount; i++) {
                    string tmpStr = strArray[i];
                    item.SelectScript_EngArray[i] = tmpStr;
                }
            }

            string SelectScriptListStrJpn = string.Empty;
            if (dataReader.IsDBNull(11)){SelectScriptListStrJpn = string.Empty;}
            else{
                SelectScriptListStrJpn = dataReader.GetString(11);
                string[] strArray = SelectScriptListStrJpn.Split('|');
                int strArrayCount = strArray.Length;
                item.SelectScript_JpnArray = new string[strArrayCount];
                for (int i = 0; i < strArrayCount; i++) {
                    string tmpStr = strArray[i];
                    item.SelectScript_JpnArray[i] = tmpStr;
                }
            }

            // Answer columns are split exactly like the select columns, each language
            // independently of the others.
            string NpcAnswerScriptListStrKor = string.Empty;
            if (dataReader.IsDBNull(12)){NpcAnswerScriptListStrKor = string.Empty;}
            else{
                NpcAnswerScriptListStrKor = dataReader.GetString(12);
                string[] strArray = NpcAnswerScriptListStrKor.Split('|');
                int strArrayCount = strArray.Length;
                item.NpcAnswerScript_KorArray = new string[strArrayCount];
                for (int i = 0; i < strArrayCount; i++) {
                    string tmpStr = strArray[i];
                    item.NpcAnswerScript_KorArray[i] = tmpStr;
                }
            }

            string NpcAnswerScriptListStrEng = string.Empty;
            if (dataReader.IsDBNull(13)){NpcAnswerScriptListStrEng = string.Empty;}
            else{
                NpcAnswerScriptListStrEng = dataReader.GetString(13);
                string[] strArray = NpcAnswerScriptListStrEng.Split('|');
                int strArrayCount = strArray.Length;
                item.NpcAnswerScript_EngArray = new string[strArrayCount];
                for (int i = 0; i < strArrayCount; i++) {
                    string tmpStr = strArray[i];
                    item.NpcAnswerScript_EngArray[i] = tmpStr;
                }
            }

            string NpcAnswerScriptListStrJpn = string.Empty;
            if (dataReader.IsDBNull(14)){NpcAnswerScriptListStrJpn = string.Empty;}
            else{
                NpcAnswerScriptListStrJpn = dataReader.GetString(14);
                string[] strArray = NpcAnswerScriptListStrJpn.Split('|');
                int strArrayCount = strArray.Length;
                item.NpcAnswerScript_JpnArray = new string[strArrayCount];
                for (int i = 0; i < strArrayCount; i++) {
                    string tmpStr = strArray[i];
                    item.NpcAnswerScript_JpnArray[i] = tmpStr;
                }
            }
            if (!dataReader.IsDBNull(15)){
                item.DefaultSelectScriptNum = dataReader.GetInt32(15);
            }
            return item;
        }

        /// <summary>
        /// Drops both caches and the database handle so the next lookup calls InitDB and queries
        /// again.
        /// </summary>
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
            // GetAll runs while the registered database is open, so every row is cached before the
            // database is disposed below; later lookups of loaded ids come from those caches.
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes)) {
                GetAll();
            }
            else {
                RsSqliteDBMgr.Instance.Log("DBC_NpcScriptData ResisterDB Failed!!!");	// Log
            }
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }
    }
}
