/*
 * Maps rows of the LevelTable table, fetched through RsSqliteDBMgr, onto DBC_LevelTable objects
 * keyed by UserLevel and caches them in static fields. GetData and GetAll(int) serve one level
 * from the per-key dictionary and query only on a miss. GetAll() loads the whole table and
 * regroups it into that dictionary. InitDB fetches the handle once per load cycle; ConvertToList
 * and Create do the row mapping. Clear and LoadByEditor let a caller replace the table from raw
 * bytes and preload both caches.
 */
using System.Collections.Generic;
using ZenteDex.GameData;
using System.Data;


namespace ZenteDex.GameData
{
    public class DBC_LevelTable : DBC_Base
    {
        //Property
        public int UserLevel { get; set; }
        public int UserExp { get; set; }
        public int RewCashValue { get; set; }
        public int ActionPointMax { get; set; }
        public int RoomMax { get; set; }

        /// <summary>
        /// Stays true after a failed lookup, so a missing database is not looked up again until
        /// Clear.
        /// </summary>
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB = null;
        private static List<DBC_LevelTable> ms_CashedList = null;
        /// <summary>
        /// Empty lists are stored too, marking levels already queried and not found.
        /// </summary>
        private static Dictionary<int, List<DBC_LevelTable>> ms_CashedDic = null;

        public DBC_LevelTable()
        {

        }

        /// <summary>
        /// Create reads by position in this order: UserLevel 0, UserExp 1, RewCashValue 2,
        /// ActionPointMax 3, RoomMax 4.
        /// </summary>
        public static string _ColumnNames = "UserLevel,UserExp,RewCashValue,ActionPointMax,RoomMax";
        public static string _QuotedTableName = "LevelTable";

        #region Help methods
        /// <summary>
        /// Omits ActionPointMax and RoomMax.
        /// </summary>
        public override string ToString()
        {
            string s = "DBC_LevelTable[";
            s += "UserLevel=" + UserLevel;
            s += ", ";
            s += "UserExp=" + UserExp;
            s += ", ";
            s += "RewCashValue=" + RewCashValue;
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
                    RsSqliteDBMgr.Instance.Log("DBC_LevelTable:InitDB Failed!!!");
                }
            }
        }

        public static string _KeyName = "UserLevel";



        #endregion

        #region Data access methods

        /// <summary>
        /// With duplicate UserLevel rows the first one read is returned; a missing level gives null
        /// and a log line unless IsOutputLog is false.
        /// </summary>
        public static DBC_LevelTable GetData(int key_UserLevel, bool IsOutputLog = true)
        {
			List<DBC_LevelTable> AllList = GetAll(key_UserLevel);
			if (AllList != null && AllList.Count > 0)
			{
				return AllList[0];
			}
			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_LevelTable::GetData(UserLevel={0})  Failed!!!", key_UserLevel));
			}
			return null;
        }

        public static List<DBC_LevelTable> GetAll(int key_UserLevel)
        {
			// Lazily created so keyed lookups work without a prior GetAll().
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_LevelTable>>();
			}
			if (!ms_CashedDic.ContainsKey(key_UserLevel))
			{
				InitDB();

				if (ms_DB != null)
				{
                    // For level 10 the condition text is "UserLevel=10".
                    string selectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_UserLevel));
					List<DBC_LevelTable> retList = ConvertToList(ms_DB.Execute(selectStatement));
					// Stored even when empty, so an absent level is queried once per cache
					// lifetime.
					ms_CashedDic.Add(key_UserLevel, retList);
					return retList;
				}
			}
            else
            {
				return ms_CashedDic[key_UserLevel];
			}

			// Only an uncached key with no database handle gets here; nothing is stored for the
			// key.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_LevelTable::GetAll(UserLevel={0})  Failed!!!", key_UserLevel));
			return null;
        }

        public static List<DBC_LevelTable> GetAll()
        {
			if (ms_CashedList == null)
			{
				InitDB();

				if (ms_DB != null)
				{
                    string selectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(selectStatement));

					// Discards entries from earlier keyed lookups and rebuilds the dictionary from
					// the full list, so every level in the table is then served from memory.
					ms_CashedDic = new Dictionary<int, List<DBC_LevelTable>>();
					foreach (DBC_LevelTable data in ms_CashedList)
					{
                        if (!ms_CashedDic.ContainsKey(data.UserLevel))
						{
							ms_CashedDic.Add(data.UserLevel, new List<DBC_LevelTable>());
						}
						ms_CashedDic[data.UserLevel].Add(data);
					}
					return ms_CashedList;
				}
			}
            else
            {
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_LevelTable::GetAll()"));
			return null;
        }


        /// <summary>
        /// Reads at most one row and disposes the reader; null when the reader is null or empty.
        /// </summary>
        static DBC_LevelTable ConvertTo(IDataReader dataReader)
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

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_LevelTable::ConvertTo    Failed !!!"));
                return null;
            }
        }

        /// <summary>
        /// A null reader yields an empty list.
        /// </summary>
        static List<DBC_LevelTable> ConvertToList(IDataReader dataReader)
        {
            List<DBC_LevelTable> ret = new List<DBC_LevelTable>();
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
        /// Any null column leaves its property at 0.
        /// </summary>
        static DBC_LevelTable Create(IDataReader dataReader)
        {
			DBC_LevelTable data = new DBC_LevelTable();
			if (!dataReader.IsDBNull(0))
			{
				data.UserLevel = dataReader.GetInt32(0);
			}
			if (!dataReader.IsDBNull(1))
			{
				data.UserExp = dataReader.GetInt32(1);
			}
			if (!dataReader.IsDBNull(2))
			{
				data.RewCashValue = dataReader.GetInt32(2);
			}
			if (!dataReader.IsDBNull(3))
			{
				data.ActionPointMax = dataReader.GetInt32(3);
			}
			if (!dataReader.IsDBNull(4))
			{
				data.RoomMax = dataReader.GetInt32(4);
			}
			return data;
        }

        #endregion

        #region Call from ED only

        /// <summary>
        /// Forces the next access to fetch the handle and query again.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// With force false, a dictionary made by even one keyed lookup makes this return without
        /// loading the bytes.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
			if (!force && ms_CashedDic != null)
			{
				return;
			}
			Clear();

			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			bool result = RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes);
			if (result)
			{
				// Fills both caches while the newly registered database is still open, before it
				// is disposed.
				GetAll();
			}
            else
            {
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_LevelTable ResisterDB Failed!!!"));
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }
        #endregion
    }
}
