/*
 * Maps rows of the MailBox table, fetched through RsSqliteDBMgr, onto DBC_MailBox objects keyed by
 * Value and caches them in static fields shared by every caller. GetData and GetAll(int) look up
 * one Value and query only when it is not cached. GetAll() loads the whole table once and rebuilds
 * the per-Value dictionary from it. InitDB supplies the handle, ConvertToList walks the reader and
 * Create maps each row. Clear resets this state, and LoadByEditor registers a database from raw
 * bytes, preloads both caches and disposes it.
 */
using System.Collections.Generic;
using ZenteDex.GameData;
using System.Data;


namespace ZenteDex.GameData
{
    public class DBC_MailBox : DBC_Base
    {
        //Property
        public int Value { get; set; }
        /// <summary>
        /// Read straight from its column with no per-language variants, unlike Name.
        /// </summary>
        public string Desc { get; set; }
        public string Name_Kor { get; set; }
        public string Name_Eng { get; set; }
        public string Name_Jpn { get; set; }
        public bool IsExpire { get; set; }
        public int ExpireTime { get; set; }
        public int NpcId { get; set; }
        /// <summary>
        /// Chooses the name for RsLanguage.CurrentLanguage, falling back to Name_Eng for any other
        /// language.
        /// </summary>
        public string Name
        {
            get
            {
        switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor: return Name_Kor;
                    case RsLanguage.eDefine._Eng: return Name_Eng;
                    case RsLanguage.eDefine._Jpn: return Name_Jpn;
                    default: return Name_Eng;
                }
            }
        }

        /// <summary>
        /// Stays true even if GetDB returned null, so a missing database is not looked up again
        /// until Clear.
        /// </summary>
        private static bool ms_InitDB = false;
        private static RsSqliteDB ms_DB = null;
        /// <summary>
        /// Only GetAll() fills this; null means the table has not been read in full.
        /// </summary>
        private static List<DBC_MailBox> ms_CashedList = null;
        /// <summary>
        /// Holds every row per Value; an empty list marks a Value that was queried and had no rows.
        /// </summary>
        private static Dictionary<int, List<DBC_MailBox>> ms_CashedDic = null;

        public DBC_MailBox()
        {

        }

        /// <summary>
        /// Create reads by these positions: Value 0, Desc 1, the three names 2 to 4, IsExpire 5,
        /// ExpireTime 6, NpcId 7.
        /// </summary>
        public static string _ColumnNames = "Value,Desc,Name_Kor,Name_Eng,Name_Jpn,IsExpire,ExpireTime,NpcId";
        public static string _QuotedTableName = "MailBox";

        #region Help methods
        /// <summary>
        /// Shows only Value, Desc and the Korean name; a null text prints nothing after its "=".
        /// </summary>
        public override string ToString()
        {
            string s = "DBC_MailBox[";
            s += "Value=" + Value;
            s += ", ";
            s += "Desc=";
            if (Desc != null)
            {
                s += Desc;
            }
            s += ", ";
            s += "Name_Kor=";
            if (Name_Kor != null)
            {
                s += Name_Kor;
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
                    RsSqliteDBMgr.Instance.Log("DBC_MailBox:InitDB Failed!!!");
                }
            }
        }

        public static string _KeyName = "Value";



        #endregion

        #region Data access methods

        /// <summary>
        /// Returns the first row read for the Value, so duplicates after it are ignored; no row
        /// gives null, logged unless IsOutputLog is false.
        /// </summary>
        public static DBC_MailBox GetData(int key_Value, bool IsOutputLog = true)
        {
			List<DBC_MailBox> AllList = GetAll(key_Value);
			if (AllList != null && AllList.Count > 0)
			{
				return AllList[0];
			}
			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_MailBox::GetData(Value={0})  Failed!!!", key_Value));
			}
			return null;
        }

        public static List<DBC_MailBox> GetAll(int key_Value)
        {
			// Created on first use so single lookups work without GetAll().
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_MailBox>>();
			}
			if (!ms_CashedDic.ContainsKey(key_Value))
			{
				InitDB();

				if (ms_DB != null)
				{
                    // For Value 4 the condition text is "Value=4".
                    string selectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value));
					List<DBC_MailBox> retList = ConvertToList(ms_DB.Execute(selectStatement));
					// Stored even when empty, so a Value with no rows costs one query until Clear.
					ms_CashedDic.Add(key_Value, retList);
					return retList;
				}
			}
            else
            {
				return ms_CashedDic[key_Value];
			}

			// Only an uncached Value with no database handle reaches this; nothing is stored for
			// it.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_MailBox::GetAll(Value={0})  Failed!!!", key_Value));
			return null;
        }

        public static List<DBC_MailBox> GetAll()
        {
			if (ms_CashedList == null)
			{
				InitDB();

				if (ms_DB != null)
				{
                    string selectStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(selectStatement));

					// Replaces entries from earlier single lookups with a grouping of the full
					// table, so every Value present is then answered from memory.
					ms_CashedDic = new Dictionary<int, List<DBC_MailBox>>();
					foreach (DBC_MailBox data in ms_CashedList)
					{
                        if (!ms_CashedDic.ContainsKey(data.Value))
						{
							ms_CashedDic.Add(data.Value, new List<DBC_MailBox>());
						}
						ms_CashedDic[data.Value].Add(data);
					}
					return ms_CashedList;
				}
			}
            else
            {
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_MailBox::GetAll()"));
			return null;
        }


        /// <summary>
        /// Uses only the first row and disposes the reader; null for a null reader or no rows.
        /// </summary>
        static DBC_MailBox ConvertTo(IDataReader dataReader)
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

                RsSqliteDBMgr.Instance.Log(string.Format("DBC_MailBox::ConvertTo    Failed !!!"));
                return null;
            }
        }

        /// <summary>
        /// An empty list comes back for a null reader.
        /// </summary>
        static List<DBC_MailBox> ConvertToList(IDataReader dataReader)
        {
            List<DBC_MailBox> ret = new List<DBC_MailBox>();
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
        /// Null text columns become string.Empty; null IsExpire, ExpireTime or NpcId keep false or
        /// 0.
        /// </summary>
        static DBC_MailBox Create(IDataReader dataReader)
        {
			DBC_MailBox data = new DBC_MailBox();
			if (!dataReader.IsDBNull(0))
			{
				data.Value = dataReader.GetInt32(0);
			}
			if (dataReader.IsDBNull(1))
			{
				data.Desc = string.Empty;
			}
			else
			{
				data.Desc = dataReader.GetString(1);
			}
			if (dataReader.IsDBNull(2))
			{
				data.Name_Kor = string.Empty;
			}
			else
			{
				data.Name_Kor = dataReader.GetString(2);
			}
			if (dataReader.IsDBNull(3))
			{
				data.Name_Eng = string.Empty;
			}
			else
			{
				data.Name_Eng = dataReader.GetString(3);
			}
			if (dataReader.IsDBNull(4))
			{
				data.Name_Jpn = string.Empty;
			}
			else
			{
				data.Name_Jpn = dataReader.GetString(4);
			}
			if (!dataReader.IsDBNull(5))
			{
				data.IsExpire = dataReader.GetBoolean(5);
			}
			if (!dataReader.IsDBNull(6))
			{
				data.ExpireTime = dataReader.GetInt32(6);
			}
			if (!dataReader.IsDBNull(7))
			{
				data.NpcId = dataReader.GetInt32(7);
			}
			return data;
        }

        #endregion

        #region Call from ED only

        /// <summary>
        /// The next access fetches the handle and queries again.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }

        /// <summary>
        /// With force false, an existing dictionary, even from one keyed lookup, makes this return
        /// without loading the bytes.
        /// </summary>
        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
			if (!force && ms_CashedDic != null)
			{
				return;
			}
			Clear();

			// Disposes any database registered under the table name before registering the new
			// bytes.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			bool result = RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes);
			if (result)
			{
				// Fills both caches while the new database is open, before the disposal below.
				GetAll();
			}
            else
            {
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_MailBox ResisterDB Failed!!!"));
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        }
        #endregion
    }
}
