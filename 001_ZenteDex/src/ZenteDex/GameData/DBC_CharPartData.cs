/*
 * Reads rows of the CharPartData SQLite table into DBC_CharPartData objects and keeps them in
 * static caches shared across the program. InitDB resolves the table's handle from RsSqliteDBMgr
 * once. GetAll(key) and GetAll() generate SELECT statements from _ColumnNames and convert the
 * reader through ConvertToList and Create. The keyed overload caches one CharPartId per miss, and
 * the full overload caches the table and regroups ms_CashedDic from it. Clear resets this shared
 * state, and LoadByEditor relies on it to register a database from bytes and preload it.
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
    //     CharPartId, CharPartType, Name_Kor, Name_Eng, Name_Jpn, IconId, IconId_ColorA, IconId_ColorB, ReqBodyType, DefaultCharId, DefaultEyeColorId, DefaultHairSkin, DefaultHairColorId, DefaultClothSkin, DefaultClothSkinColorAMeterialType, DefaultClothSkinColorAId, DefaultClothSkinColorBMeterialType, DefaultClothSkinColorBId, DefaultBodyColorId, DefaultFaceSkin, IconTagType, IsCreate, IsDressroom, SortIndex 
    // FROM CharPartData 
    // WHERE {CharPartId} = key_value
    //---------------------------------------------------------------.
    public class DBC_CharPartData : DBC_Base
    {

        /// <summary>
        /// There are 24 columns, and Create reads them by position in exactly this order, from 0
        /// CharPartId to 23 SortIndex. Inserting or moving a name shifts every later ordinal in
        /// Create.
        /// </summary>
        public static string _ColumnNames = "CharPartId,CharPartType,Name_Kor,Name_Eng,Name_Jpn,IconId,IconId_ColorA,IconId_ColorB,ReqBodyType,DefaultCharId,DefaultEyeColorId,DefaultHairSkin,DefaultHairColorId,DefaultClothSkin,DefaultClothSkinColorAMeterialType,DefaultClothSkinColorAId,DefaultClothSkinColorBMeterialType,DefaultClothSkinColorBId,DefaultBodyColorId,DefaultFaceSkin,IconTagType,IsCreate,IsDressroom,SortIndex";
        /// <summary>
        /// Used as the FROM table in generated queries and as the name RsSqliteDBMgr uses to find,
        /// register and dispose the database.
        /// </summary>
        public static string _QuotedTableName = "CharPartData";
        public static string _KeyName = "CharPartId";

        public int CharPartId { get; set; }
        /// <summary>
        /// This is a field, not a property. Create sets it from column 1 by an integer cast, and a
        /// NULL column leaves it at 0.
        /// </summary>
        public Type_CharPartType CharPartType;
        public string Name_Kor { get; set; }
        public string Name_Eng { get; set; }
        public string Name_Jpn { get; set; }
        public string IconId { get; set; }
        public string IconId_ColorA { get; set; }
        public string IconId_ColorB { get; set; }
        /// <summary>
        /// Although it is named like a body type, it holds a Ref_CharData value cast from column 8,
        /// and it stays 0 when that column is NULL.
        /// </summary>
        public Ref_CharData ReqBodyType;
        public int DefaultCharId { get; set; }
        public int DefaultEyeColorId { get; set; }
        public string DefaultHairSkin { get; set; }
        public int DefaultHairColorId { get; set; }
        public string DefaultClothSkin { get; set; }
        /// <summary>
        /// Filled from column 14 by a cast to Type_ColorKindType. The B counterpart below comes
        /// from column 16, with the IDs in 15 and 17 in between.
        /// </summary>
        public Type_ColorKindType DefaultClothSkinColorAMeterialType;
        public int DefaultClothSkinColorAId { get; set; }
        public Type_ColorKindType DefaultClothSkinColorBMeterialType;
        public int DefaultClothSkinColorBId { get; set; }
        public int DefaultBodyColorId { get; set; }
        public string DefaultFaceSkin { get; set; }
        public Ref_IconTagType IconTagType;
        /// <summary>
        /// Read with GetBoolean. A NULL column leaves IsCreate and IsDressroom at false.
        /// </summary>
        public bool IsCreate { get; set; }
        public bool IsDressroom { get; set; }
        public int SortIndex { get; set; }
        

        /// <summary>
        /// Selects the name column for RsLanguage.CurrentLanguage on each read. Any other language
        /// returns Name_Eng. Loaded rows hold empty strings, not null, where a name column is NULL.
        /// </summary>
        public string Name
        {
            get
            {
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor:
                        return Name_Kor;
                    case RsLanguage.eDefine._Eng:
                        return Name_Eng;
                    case RsLanguage.eDefine._Jpn:
                        return Name_Jpn;
                    default:
                        return Name_Eng;
                }
            }
        }

        /// <summary>
        /// Prints the ID, the CharPartType enum name and Name_Kor only. For example, ID 10 of a
        /// type member named Hair with Name_Kor null prints DBC_CharPartData[CharPartId=10,
        /// CharPartType=Hair, Name_Kor=].
        /// </summary>
        public override string ToString()
        {
            String result = "DBC_CharPartData[";
            result += "CharPartId="; result += CharPartId.ToString(); result += ", ";
            result += "CharPartType="; result += CharPartType.ToString(); result += ", ";
            result += "Name_Kor="; if (Name_Kor != null) { result += Name_Kor; } result += "]";
            return result;
        }

         
        //----------------------------------------------
        // DB.
        //----------------------------------------------
        private static bool ms_InitDB = false;
        /// <summary>
        /// Shared table handle, set once by InitDB and nulled by Clear.
        /// </summary>
        private static RsSqliteDB ms_DB = null;

        protected static void InitDB()
        {
            if (ms_InitDB == false)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                // The flag is set even when GetDB returns null, so no further attempt is made
                // until Clear resets it.
                ms_InitDB = true;

                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_CharPartData:InitDB Failed!!!");
                }
            }
        }

        //----------------------------------------------
        // Search
        //----------------------------------------------
        private static List<DBC_CharPartData> ms_CashedList = null;
        // Key: CharPartId
        private static Dictionary<int, List<DBC_CharPartData>> ms_CashedDic = null;

        /// <summary>
        /// Returns the first row of GetAll(key), or null when that result is null or empty, and
        /// logs only if IsOutputLog is true. Duplicate IDs beyond the first are visible only
        /// through GetAll(key).
        /// </summary>
        public static DBC_CharPartData GetData(int key_CharPartId, bool IsOutputLog = true)
        {
            List<DBC_CharPartData> result_list = GetAll(key_CharPartId);
            if (result_list != null && result_list.Count > 0)
            {
                return result_list[0];
            }
            if (IsOutputLog == true) RsSqliteDBMgr.Instance.Log(String.Format("DBC_CharPartData::GetData(CharPartId={0})  Failed!!!", key_CharPartId));
            return null;
        }

        // Key: CharPartId
        public static List<DBC_CharPartData> GetAll(int key_CharPartId)
        {
            // Created on demand so keyed lookups work on their own. GetAll() later replaces it
            // with a dictionary of the whole table.
            if (ms_CashedDic == null) ms_CashedDic = new Dictionary<int, List<DBC_CharPartData>>();

            // An ID already cached returns its list, possibly empty. A miss caches whatever the
            // query returns, so an unknown ID is stored as an empty list and not queried again
            // until Clear.
            if (ms_CashedDic.ContainsKey(key_CharPartId) == false)
            {
                InitDB();
                if (ms_DB != null)
                {
                    // SELECT column,... FROM CharPartData WHERE CharPartId = key
                    String query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, String.Format("{0}={1}", _KeyName, key_CharPartId));
                    // For key 101 the where clause is "CharPartId=101". A null reader from Execute
                    // produces an empty list, which is cached.
                    List<DBC_CharPartData> result_list = ConvertToList(ms_DB.Execute(query));
                    ms_CashedDic.Add(key_CharPartId, result_list);
                    return result_list;
                }
            }
            else
            {
                return ms_CashedDic[key_CharPartId];
            }
            // Only an uncached ID without a handle arrives here, and it is not cached.
            RsSqliteDBMgr.Instance.Log(String.Format("DBC_CharPartData::GetAll(CharPartId={0})  Failed!!!", key_CharPartId));
            return null;
        }

        /// <summary>
        /// Queries the whole table on the first call and returns the same list instance afterwards.
        /// The list is shared, so changes made by one caller are seen by the next.
        /// </summary>
        public static List<DBC_CharPartData> GetAll()
        {
            if (ms_CashedList == null)
            {
                InitDB();
                if (ms_DB != null)
                {
                    // SELECT column,... FROM TABLE
                    String query = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
                    ms_CashedList = ConvertToList(ms_DB.Execute(query));

                    // Regrouping replaces any dictionary filled by earlier keyed calls. IDs 3, 3,
                    // 8 in query order give {3: [first, second], 8: [third]}, so GetData(3)
                    // returns the first.
                    ms_CashedDic = new Dictionary<int, List<DBC_CharPartData>>();
                    foreach (DBC_CharPartData row_data in ms_CashedList)
                    {
                        if (ms_CashedDic.ContainsKey(row_data.CharPartId) == false) ms_CashedDic.Add(row_data.CharPartId, new List<DBC_CharPartData>());
                        ms_CashedDic[row_data.CharPartId].Add(row_data);
                    }

                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            // Without a handle, this returns null and leaves ms_CashedList null for a later retry.
            RsSqliteDBMgr.Instance.Log(String.Format("DBC_CharPartData::GetAll()"));
            return null;
        }

        /// <summary>
        /// Consumes one row at most and disposes the reader. If no row exists, it logs and returns
        /// null.
        /// </summary>
        private static DBC_CharPartData ConvertTo(IDataReader dataReader)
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
                    RsSqliteDBMgr.Instance.Log(String.Format("DBC_CharPartData::ConvertTo    Failed !!!"));
                }
                return null;
            }
        }

        private static List<DBC_CharPartData> ConvertToList(IDataReader dataReader)
        {
            List<DBC_CharPartData> result_list = new List<DBC_CharPartData>();
            // A null reader returns an empty list, the same result as a query with no matches.
            if (dataReader == null) return result_list;

            // The reader is disposed after the last row or if Create throws.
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
        /// Builds an object by column ordinal in _ColumnNames order. NULL text columns become
        /// string.Empty, while NULL integer, enum and boolean columns are left at 0 or false.
        /// </summary>
        private static DBC_CharPartData Create(IDataReader dataReader)
        {
            DBC_CharPartData data = new DBC_CharPartData();

            if (!dataReader.IsDBNull(0))
                data.CharPartId = dataReader.GetInt32(0);

            // The enum casts here and at ordinals 8, 14, 16 and 20 do not check the range, so an
            // integer with no named member is stored unchanged.
            if (!dataReader.IsDBNull(1))
            data.CharPartType = (Type_CharPartType)dataReader.GetInt32(1);

            if (dataReader.IsDBNull(2)) data.Name_Kor = string.Empty;
            else data.Name_Kor = dataReader.GetString(2);

            if (dataReader.IsDBNull(3)) data.Name_Eng = string.Empty;
            else data.Name_Eng = dataReader.GetString(3);

            if (dataReader.IsDBNull(4)) data.Name_Jpn = string.Empty;
            else data.Name_Jpn = dataReader.GetString(4);

            if (dataReader.IsDBNull(5)) data.IconId = string.Empty;
            else data.IconId = dataReader.GetString(5);

            if (dataReader.IsDBNull(6)) data.IconId_ColorA = string.Empty;
            else data.IconId_ColorA = dataReader.GetString(6);

            if (dataReader.IsDBNull(7)) data.IconId_ColorB = string.Empty;
            else data.IconId_ColorB = dataReader.GetString(7);

            if (!dataReader.IsDBNull(8))
            data.ReqBodyType = (Ref_CharData)dataReader.GetInt32(8);

            if (!dataReader.IsDBNull(9))
                data.DefaultCharId = dataReader.GetInt32(9);

            if (!dataReader.IsDBNull(10))
                data.DefaultEyeColorId = dataReader.GetInt32(10);

            if (dataReader.IsDBNull(11)) data.DefaultHairSkin = string.Empty;
            else data.DefaultHairSkin = dataReader.GetString(11);

            if (!dataReader.IsDBNull(12))
                data.DefaultHairColorId = dataReader.GetInt32(12);

            if (dataReader.IsDBNull(13)) data.DefaultClothSkin = string.Empty;
            else data.DefaultClothSkin = dataReader.GetString(13);

            if (!dataReader.IsDBNull(14))
            data.DefaultClothSkinColorAMeterialType = (Type_ColorKindType)dataReader.GetInt32(14);

            if (!dataReader.IsDBNull(15))
                data.DefaultClothSkinColorAId = dataReader.GetInt32(15);

            if (!dataReader.IsDBNull(16))
            data.DefaultClothSkinColorBMeterialType = (Type_ColorKindType)dataReader.GetInt32(16);

            if (!dataReader.IsDBNull(17))
                data.DefaultClothSkinColorBId = dataReader.GetInt32(17);

            if (!dataReader.IsDBNull(18))
                data.DefaultBodyColorId = dataReader.GetInt32(18);

            if (dataReader.IsDBNull(19)) data.DefaultFaceSkin = string.Empty;
            else data.DefaultFaceSkin = dataReader.GetString(19);

            if (!dataReader.IsDBNull(20))
            data.IconTagType = (Ref_IconTagType)dataReader.GetInt32(20);

            // GetBoolean reads the value through the provider's own conversion, so the stored
            // column must be one that provider can return as a boolean.
            if (!dataReader.IsDBNull(21))
                data.IsCreate = dataReader.GetBoolean(21);

            if (!dataReader.IsDBNull(22))
                data.IsDressroom = dataReader.GetBoolean(22);

            if (!dataReader.IsDBNull(23))
                data.SortIndex = dataReader.GetInt32(23);

            
            return data;
        }

        /// <summary>
        /// Empties both caches, drops the handle and clears the init flag, so the next lookup
        /// re-resolves the database. Lists already returned to callers are left as they are.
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
            // With force false, the reload is skipped whenever the dictionary is non-null, and one
            // keyed lookup is enough to make it non-null.
            if ((force == false) && (ms_CashedDic != null)) return;

            Clear();

            // Removes any database under this table name before ResisterDBFile registers the
            // supplied bytes under the same name.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

            bool bRet = RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes);
            if (bRet == true)
            {
                // Preloads all rows into ms_CashedList and ms_CashedDic while the new database is
                // registered.
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log("DBC_CharPartData ResisterDB Failed!!!");
            }

            // After the database is disposed, IDs preloaded above are answered from the caches.
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }
    }
}	//< end of namespace.
