/*
 * Maps rows of the LoadingData table, fetched through RsSqliteDBMgr, onto DBC_LoadingData objects
 * keyed by LoadingStringId and holds them in static caches shared by all callers. GetData and
 * GetAll(int) return the rows for one id and hit the database only when that id is not yet cached.
 * GetAll() reads every row once and regroups them by id into the same dictionary. Each query calls
 * InitDB for the handle, then ConvertToList and Create build the objects. Clear resets the caches
 * and handle, and LoadByEditor uses it to swap in a database from raw bytes and preload
 * everything.
 */
using System.Collections.Generic;
using ZenteDex.GameData;
using System.Data;


namespace ZenteDex.GameData
{
    public class DBC_LoadingData : DBC_Base
    {
        //Property
        public int LoadingStringId { get; set; }
        public string Desc_Kor { get; set; }
        public string Desc_Eng { get; set; }
        public string Desc_Jpn { get; set; }
        /// <summary>
        /// A public field rather than a property; Create sets it by casting the stored integer to
        /// Type_LoadingType.
        /// </summary>
        public Type_LoadingType LoadingType;
        public int ProcessMax { get; set; }
        public bool IsShow { get; set; }
        /// <summary>
        /// Returns the text for RsLanguage.CurrentLanguage, with English for any language not
        /// listed.
        /// </summary>
        public string Desc
        {
            get
            {
        switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor: return Desc_Kor;
                    case RsLanguage.eDefine._Eng: return Desc_Eng;
                    case RsLanguage.eDefine._Jpn: return Desc_Jpn;
                    default: return Desc_Eng;
                }
            }
        }

        /// <summary>
        /// Set after the first InitDB whether or not a database was found, so a missing one is not
        /// looked up again until Clear.
        /// </summary>
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB = null;
        /// <summary>
        /// Non-null only after GetAll() has read the whole table.
        /// </summary>
        private static List<DBC_LoadingData> ms_CashedList = null;
        /// <summary>
        /// Ids mapped to empty lists were queried and had no rows.
        /// </summary>
        private static Dictionary<int, List<DBC_LoadingData>> ms_CashedDic = null;

        public DBC_LoadingData()
        {

        }

        /// <summary>
        /// Create reads columns by these positions, LoadingStringId at 0 through IsShow at 6.
        /// </summary>
        public static string _ColumnNames = "LoadingStringId,Desc_Kor,Desc_Eng,Desc_Jpn,LoadingType,ProcessMax,IsShow";
        public static string _QuotedTableName = "LoadingData";

        #region Help methods
        /// <summary>
        /// Shows only the id and the Korean and English texts; a null text prints nothing after its
        /// "=".
        /// </summary>
        public override string ToString()
        {
            string s = "DBC_LoadingData[";
            s += "LoadingStringId=" + LoadingStringId;
            s += ", ";
            s += "Desc_Kor=";
            if (Desc_Kor != null)
            {
                s += Desc_Kor;
            }
            s += ", ";
            s += "Desc_Eng=";
            if (Desc_Eng != null)
            {
                s += Desc_Eng;
            }
            s += "]";
            return s;
        }

        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB = true;
                if (ms_DB == null)
                {
                    RsSqliteDBMgr.Instance.Log("DBC_LoadingData:InitDB Failed!!!");
                }
            }
        }

        public static string _KeyName = "LoadingStringId";



        #endregion

        #region Data access methods

        /// <summary>
        /// Gives the first row read for the id, so with two rows sharing an id only the earlier one
        /// is returned; no row gives null, logged unless IsOutputLog is false.
        /// </summary>
        public static DBC_LoadingData GetData(int key_LoadingStringId, bool IsOutputLog = true)
        {
			List<DBC_LoadingData> AllList = GetAll(key_LoadingStringId);
			if (AllList != null && AllList.Count > 0)
			{
				return AllList[0];
			}
			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_LoadingData::GetData(LoadingStringId={0})  Failed!!!", key_LoadingStringId));
			}
			return null;
        }

        public static List<DBC_LoadingData> GetAll(int key_LoadingStringId)
        {
			// Created on demand so single-id lookups work before GetAll().
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_LoadingData>>();
			}
			if (!ms_CashedDic.ContainsKey(key_LoadingStringId))
			{
				InitDB();

				if (ms_DB != null)
				{
                    // For id 12 the condition text is "LoadingStringId=12".
                    string selectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_LoadingStringId));
					List<DBC_LoadingData> retList = ConvertToList(ms_DB.Execute(selectStatement));
					// Cached even when the list is empty, so an unknown id is queried only once
					// until Clear.
					ms_CashedDic.Add(key_LoadingStringId, retList);
					return retList;
				}
			}
            else
            {
				return ms_CashedDic[key_LoadingStringId];
			}

			// Reached only for an uncached id with no database handle; nothing is cached for the
			// id.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_LoadingData::GetAll(LoadingStringId={0})  Failed!!!", key_LoadingStringId));
			return null;
        }

        public static List<DBC_LoadingData> GetAll()
        {
			if (ms_CashedList == null)
			{
				InitDB();

				if (ms_DB != null)
				{
                    string selectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(selectStatement));

					// Replaces the dictionary built by earlier single-id lookups; every id in the
					// table then resolves from memory.
					ms_CashedDic = new Dictionary<int, List<DBC_LoadingData>>();
					foreach (DBC_LoadingData data in ms_CashedList)
					{
                        if (!ms_CashedDic.ContainsKey(data.LoadingStringId))
						{
							ms_CashedDic.Add(data.LoadingStringId, new List<DBC_LoadingData>());
						}
						ms_CashedDic[data.LoadingStringId].Add(data);
					}
					return ms_CashedList;
				}
			}
            else
            {
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_LoadingData::GetAll()"));
			return null;
        }


        /// <summary>
        /// Builds an object from the first row only and disposes the reader; null when there is no
        /// reader or no row.
        /// </summary>
        static DBC_LoadingData ConvertTo(IDataReader dataReader)
        {
            if (dataReader == null)
            {
                return null;
            }

            using (dataReader)
            {
                if (dataReader.Read())
                {
                    return Create(dataReader);
                }

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_LoadingData::ConvertTo    Failed !!!"));
                return null;
            }
        }

        /// <summary>
        /// Returns an empty list for a null reader, so callers get no null from here.
        /// </summary>
        static List<DBC_LoadingData> ConvertToList(IDataReader dataReader)
        {
            List<DBC_LoadingData> ret = new List<DBC_LoadingData>();
            if (dataReader == null)
            {
                return ret;
            }

            using (dataReader)
            {
                while (dataReader.Read())
                {
                    ret.Add(Create(dataReader));
                }
            }

            return ret;
        }

        /// <summary>
        /// Null text columns become string.Empty; null LoadingType, ProcessMax or IsShow keep their
        /// defaults, so LoadingType is then whatever the enum's zero value is and IsShow is false.
        /// </summary>
        static DBC_LoadingData Create(IDataReader dataReader)
        {
			DBC_LoadingData data = new DBC_LoadingData();
			if (!dataReader.IsDBNull(0))
			{
				data.LoadingStringId = dataReader.GetInt32(0);
			}
			if (dataReader.IsDBNull(1))
			{
				data.Desc_Kor = string.Empty;
			}
			else
			{
				data.Desc_Kor = dataReader.GetString(1);
			}
			if (dataReader.IsDBNull(2))
			{
				data.Desc_Eng = string.Empty;
			}
			else
			{
				data.Desc_Eng = dataReader.GetString(2);
			}
			if (dataReader.IsDBNull(3))
			{
				data.Desc_Jpn = string.Empty;
			}
			else
			{
				data.Desc_Jpn = dataReader.GetString(3);
			}

			if (!dataReader.IsDBNull(4))
			{
				// The integer is cast without range checking, so a value outside the enum's
				// members still ends up in the field.
				data.LoadingType = (Type_LoadingType)dataReader.GetInt32(4);
			}
			if (!dataReader.IsDBNull(5))
			{
				data.ProcessMax = dataReader.GetInt32(5);
			}
			if (!dataReader.IsDBNull(6))
			{
				data.IsShow = dataReader.GetBoolean(6);
			}
			return data;
        }

        #endregion

        #region Call from ED only

        /// <summary>
        /// The next access runs InitDB again and re-queries.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// With force false, an existing dictionary, even from one single-id lookup, makes this
        /// return without using the bytes.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
			if (!force && ms_CashedDic != null)
			{
				return;
			}
			Clear();

			// Frees any database already registered under the table name before registering the
			// new bytes.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			bool result = RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes);
			if (result)
			{
				// Reads the full table so both caches are filled before the database is disposed
				// below.
				GetAll();
			}
            else
            {
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_LoadingData ResisterDB Failed!!!"));
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }
        #endregion
    }
}
