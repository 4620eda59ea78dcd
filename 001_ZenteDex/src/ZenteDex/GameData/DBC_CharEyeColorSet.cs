/*
 * Reads rows of the CharEyeColorSet SQLite table into DBC_CharEyeColorSet objects and keeps them
 * in static caches shared by every caller. InitDB fetches the table's database handle from
 * RsSqliteDBMgr on first use. GetAll(key) and GetAll() build SELECT statements from _ColumnNames
 * and pass the reader to ConvertToList, which calls Create once per row. GetAll(key) fills
 * ms_CashedDic one ID at a time, while GetAll() loads the whole table and rebuilds that dictionary
 * from it. Clear drops all static state, and LoadByEditor uses Clear before registering a database
 * from a byte array and preloading all rows.
 */
using System;
using System.Data;
using System.Collections.Generic;


namespace ZenteDex.GameData
{
    //---------------------------------------------------------------.
    // Query
    //---------------------------------------------------------------.
    // SELECT 
    //     EyeColorID, ColorName_Kor, ColorName_Eng, ColorName_Jpn, ColorId, IconTagType, SortIndex, ColorR, ColorG, ColorB, ColorA 
    // FROM CharEyeColorSet 
    // WHERE {EyeColorID} = key_value
    //---------------------------------------------------------------.
    public class DBC_CharEyeColorSet : DBC_Base
    {

        /// <summary>
        /// The order here fixes the ordinals Create reads: 0 is EyeColorID, 1–3 the three names, 4
        /// ColorId, 5 IconTagType, 6 SortIndex and 7–10 ColorR to ColorA. Adding or reordering a
        /// name needs a matching change in Create.
        /// </summary>
        public static string _ColumnNames = "EyeColorID,ColorName_Kor,ColorName_Eng,ColorName_Jpn,ColorId,IconTagType,SortIndex,ColorR,ColorG,ColorB,ColorA";
        /// <summary>
        /// Used as the FROM target of generated queries and as the name under which RsSqliteDBMgr
        /// looks up, registers and disposes the database.
        /// </summary>
        public static string _QuotedTableName = "CharEyeColorSet";
        public static string _KeyName = "EyeColorID";

        public int EyeColorID { get; set; }
        public string ColorName_Kor { get; set; }
        public string ColorName_Eng { get; set; }
        public string ColorName_Jpn { get; set; }
        public int ColorId { get; set; }
        /// <summary>
        /// This is a field rather than a property. Create fills it by casting the stored integer,
        /// and a NULL column leaves it at the default value 0.
        /// </summary>
        public Ref_IconTagType IconTagType;
        public int SortIndex { get; set; }
        public int ColorR { get; set; }
        public int ColorG { get; set; }
        public int ColorB { get; set; }
        public int ColorA { get; set; }
        

        /// <summary>
        /// Picks the column for RsLanguage.CurrentLanguage on every read, with no caching. Any
        /// language other than the three listed falls back to ColorName_Eng. Because Create turns
        /// NULL names into empty strings, a loaded row gives an empty string, not null, for a
        /// missing translation.
        /// </summary>
        public string ColorName
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor:
                        return ColorName_Kor;
                    case RsLanguage.eDefine._Eng:
                        return ColorName_Eng;
                    case RsLanguage.eDefine._Jpn:
                        return ColorName_Jpn;
                    default:
                        return ColorName_Eng;
                }
            }
        }

        /// <summary>
        /// Prints only the ID and the Korean and English names, and a null name prints nothing
        /// after its '='. For example, ID 3 with Kor null and Eng "Blue" gives
        /// DBC_CharEyeColorSet[EyeColorID=3, ColorName_Kor=, ColorName_Eng=Blue].
        /// </summary>
        public override string ToString()
        {
            String result = "DBC_CharEyeColorSet[";
            result += "EyeColorID="; result += EyeColorID.ToString(); result += ", ";
            result += "ColorName_Kor="; if (ColorName_Kor != null) { result += ColorName_Kor; } result += ", ";
            result += "ColorName_Eng="; if (ColorName_Eng != null) { result += ColorName_Eng; } result += "]";
            return result;
        }

         
        //----------------------------------------------
        // DB.
        //----------------------------------------------
        private static bool ms_InitDB = false;
        /// <summary>
        /// Shared handle for this table, set by InitDB and nulled by Clear. Null means either that
        /// the lookup has not run yet or that it returned nothing.
        /// </summary>
        private static RsSqliteDB ms_DB = null;

        protected static void InitDB()
        {
            if (ms_InitDB == false)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                // The flag is set before the null check, so a failed GetDB is not retried on later
                // calls. Only Clear resets the flag and allows another attempt.
                ms_InitDB = true;

                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_CharEyeColorSet:InitDB Failed!!!");
                }
            }
        }

        //----------------------------------------------
        // Search
        //----------------------------------------------
        private static List<DBC_CharEyeColorSet> ms_CashedList = null;
        // Key: EyeColorID
        private static Dictionary<int, List<DBC_CharEyeColorSet>> ms_CashedDic = null;

        /// <summary>
        /// Returns the first row of the cached or queried list for the key, or null when that list
        /// is null or empty. If several rows share the ID, only the first in query order is
        /// returned. Passing IsOutputLog = false lets a caller probe for an ID without writing a
        /// log entry.
        /// </summary>
        public static DBC_CharEyeColorSet GetData(int key_EyeColorID, bool IsOutputLog = true)
        {
            List<DBC_CharEyeColorSet> result_list = GetAll(key_EyeColorID);
            if (result_list != null && result_list.Count > 0)
            {
                return result_list[0];
            }
            if (IsOutputLog == true) RsSqliteDBMgr.Instance.Log(String.Format("DBC_CharEyeColorSet::GetData(EyeColorID={0})  Failed!!!", key_EyeColorID));
            return null;
        }

        // Key: EyeColorID
        public static List<DBC_CharEyeColorSet> GetAll(int key_EyeColorID)
        {
            // The dictionary is created lazily so GetAll(key) works before GetAll(). A later
            // GetAll() replaces it with one built from the full table.
            if (ms_CashedDic == null) ms_CashedDic = new Dictionary<int, List<DBC_CharEyeColorSet>>();

            // A cached key returns its stored list, which may be empty. An ID absent from the
            // table is cached as an empty list, so it is not queried again until Clear.
            if (ms_CashedDic.ContainsKey(key_EyeColorID) == false)
            {
                InitDB();
                if (ms_DB != null)
                {
                    // SELECT column,... FROM CharEyeColorSet WHERE EyeColorID = key
                    String query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, String.Format("{0}={1}", _KeyName, key_EyeColorID));
                    // For key 5, the where clause given to ToSelectStatement is "EyeColorID=5". A
                    // null reader from Execute becomes an empty list, which is cached in the same
                    // way as a real miss.
                    List<DBC_CharEyeColorSet> result_list = ConvertToList(ms_DB.Execute(query));
                    ms_CashedDic.Add(key_EyeColorID, result_list);
                    return result_list;
                }
            }
            else
            {
                return ms_CashedDic[key_EyeColorID];
            }
            // Reached only when the key is uncached and there is no handle. Nothing is stored, so
            // a later call checks again, but InitDB will not fetch the handle anew before Clear.
            RsSqliteDBMgr.Instance.Log(String.Format("DBC_CharEyeColorSet::GetAll(EyeColorID={0})  Failed!!!", key_EyeColorID));
            return null;
        }

        /// <summary>
        /// Loads the whole table once. Later calls return the same list instance, so a caller that
        /// changes it changes the shared cache.
        /// </summary>
        public static List<DBC_CharEyeColorSet> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {
                    // SELECT column,... FROM TABLE
                    String query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(query));

                    // Rebuilding the dictionary from the full list discards entries left by
                    // earlier GetAll(key) calls. Rows are grouped by ID: IDs 1, 1, 2 give {1:
                    // [first, second], 2: [third]}, and GetData(1) then returns the first.
                    ms_CashedDic = new Dictionary<int, List<DBC_CharEyeColorSet>>();
                    foreach (DBC_CharEyeColorSet row_data in ms_CashedList)
                    {
                        if (ms_CashedDic.ContainsKey(row_data.EyeColorID) == false) ms_CashedDic.Add(row_data.EyeColorID, new List<DBC_CharEyeColorSet>());
                        ms_CashedDic[row_data.EyeColorID].Add(row_data);
                    }

                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            // Without a handle, this returns null and ms_CashedList stays null, so the next call
            // tries again.
            RsSqliteDBMgr.Instance.Log(String.Format("DBC_CharEyeColorSet::GetAll()"));
            return null;
        }

        /// <summary>
        /// Reads only the first row and disposes the reader on return. An empty result logs and
        /// yields null.
        /// </summary>
        private static DBC_CharEyeColorSet ConvertTo(IDataReader dataReader)
        {
            if (dataReader == null) return null;

            using (dataReader)
            {
                if (dataReader.Read())
                {
                    return Create(dataReader);
                }
                else
                {
                    RsSqliteDBMgr.Instance.Log(String.Format("DBC_CharEyeColorSet::ConvertTo    Failed !!!"));
                }
                return null;
            }
        }

        private static List<DBC_CharEyeColorSet> ConvertToList(IDataReader dataReader)
        {
            List<DBC_CharEyeColorSet> result_list = new List<DBC_CharEyeColorSet>();
            // A null reader yields an empty list rather than null, so a caller cannot tell a
            // failed Execute from a query that matched no rows.
            if (dataReader == null) return result_list;

            // The using block disposes the reader after the loop, and also when Create throws.
            using (dataReader)
            {
                while (dataReader.Read())
                {
                    result_list.Add(Create(dataReader));
                }
            }
            return result_list;
        }

        /// <summary>
        /// Maps one row by ordinal in the order of _ColumnNames. NULL text columns become
        /// string.Empty, while NULL numeric and enum columns are skipped and keep their default of
        /// 0.
        /// </summary>
        private static DBC_CharEyeColorSet Create(IDataReader dataReader)
        {
            DBC_CharEyeColorSet data = new DBC_CharEyeColorSet();

            if (!dataReader.IsDBNull(0))
                data.EyeColorID = dataReader.GetInt32(0);

            if (dataReader.IsDBNull(1)) data.ColorName_Kor = string.Empty;
            else data.ColorName_Kor = dataReader.GetString(1);

            if (dataReader.IsDBNull(2)) data.ColorName_Eng = string.Empty;
            else data.ColorName_Eng = dataReader.GetString(2);

            if (dataReader.IsDBNull(3)) data.ColorName_Jpn = string.Empty;
            else data.ColorName_Jpn = dataReader.GetString(3);

            if (!dataReader.IsDBNull(4))
                data.ColorId = dataReader.GetInt32(4);

            // The integer is cast without a range check, so a value with no named Ref_IconTagType
            // member is still stored.
            if (!dataReader.IsDBNull(5))
            data.IconTagType = (Ref_IconTagType)dataReader.GetInt32(5);

            if (!dataReader.IsDBNull(6))
                data.SortIndex = dataReader.GetInt32(6);

            if (!dataReader.IsDBNull(7))
                data.ColorR = dataReader.GetInt32(7);

            if (!dataReader.IsDBNull(8))
                data.ColorG = dataReader.GetInt32(8);

            if (!dataReader.IsDBNull(9))
                data.ColorB = dataReader.GetInt32(9);

            if (!dataReader.IsDBNull(10))
                data.ColorA = dataReader.GetInt32(10);

            
            return data;
        }

        /// <summary>
        /// Resets all static state, so the next lookup fetches the handle from RsSqliteDBMgr again
        /// and reruns its queries. Lists handed out earlier stay usable but are no longer part of
        /// the cache.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        //------------------------------------------------------------------------------------
        // Editor Only.
        //------------------------------------------------------------------------------------
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            // With force false, the load is skipped whenever the dictionary exists. That is also
            // true after a single GetAll(key) call, not only after a full load.
            if ((force == false) && (ms_CashedDic != null)) return;

            Clear();

            // Disposes any database already registered under the table name before ResisterDBFile
            // registers the new bytes under it.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

            bool bRet = RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes);
            if (bRet == true)
            {
                // While the new data is registered, this fills ms_CashedList and ms_CashedDic with
                // every row of the table.
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_CharEyeColorSet ResisterDB Failed!!!");
            }

            // The database is disposed after the preload, and IDs loaded above are then answered
            // from the caches.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }
    }
}	//< end of namespace.
