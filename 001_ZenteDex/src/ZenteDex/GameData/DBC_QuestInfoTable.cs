/*
 * Loads rows of the QuestInfoTable SQLite table into quest records and keeps them in static
 * caches. GetAll(int) queries one QuestId on demand and caches the result per key, GetAll() loads
 * the whole table once and rebuilds the per-key dictionary from it, and GetData returns the first
 * row for a key through GetAll(int). InitDB fetches the database handle from RsSqliteDBMgr once,
 * and Clear resets every cache and the handle so the next lookup starts over. LoadByEditor
 * registers a database from bytes, fills both caches with GetAll(), then disposes the database.
 * The localized getters pick a text column by RsLanguage.CurrentLanguage, falling back to English.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Data;


using ZenteDex.GameData;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Quest Info Table
	/// </summary>

	public class DBC_QuestInfoTable : DBC_Base
	{
		#region IDataBaseContainer
		
		
		// static values
		private static bool          ms_InitDB = false;
		/// <summary>
		/// Handle set once by InitDB. If the manager returns null, lookups that reach the database
		/// log a failure and return null.
		/// </summary>
		private static RsSqliteDB	 ms_DB;
		/// <summary>
		/// Whole-table list, assigned only by GetAll(). Null means the full table has not been
		/// loaded since the last Clear.
		/// </summary>
		private static List<DBC_QuestInfoTable> ms_CashedList = null;
		/// <summary>
		/// Maps a QuestId to every row with that id. GetAll(int) fills it one key at a time, and
		/// that includes empty lists for ids with no rows. GetAll() replaces it with a dictionary
		/// built from the full table.
		/// </summary>
		private static Dictionary<int, List<DBC_QuestInfoTable>> ms_CashedDic = null;

		/// <summary>
		/// Create reads by column ordinal in exactly this order, from 0 for QuestId to 49 for
		/// RewDesc_Jpn. Adding or reordering a name here means changing the indices in Create too.
		/// </summary>
		public static string _ColumnNames = "QuestId,QuestTitle_Kor,QuestTitle_Eng,QuestTitle_Jpn,QuestType,ReqQuestId,ReqMinLv,ReqMaxLv,ReqNpcId,ReqNpcAnim,ReqNpcGFMinLv,ReqNpcGFMaxLv,QuestNpcScript_Kor,QuestNpcScript_Eng,QuestNpcScript_Jpn,IsVisitNpc,UsePeriod,LimitTimeStart,LimitTimeEnd,RewType1,RewStatusValue1,RewItemId1,RewItemCnt1,RewGfNpcId1,RewGfValue1,RewZoneId1,RewItemId1_Male,IsGenderCheck1,RewType2,RewStatusValue2,RewItemId2,RewItemCnt2,RewGfNpcId2,RewGfValue2,RewZoneId2,RewItemId2_Male,IsGenderCheck2,RewType3,RewStatusValue3,RewItemId3,RewItemCnt3,RewGfNpcId3,RewGfValue3,RewZoneId3,RewItemId3_Male,IsGenderCheck3,RewNpcAnim,RewDesc_Kor,RewDesc_Eng,RewDesc_Jpn";
		/// <summary>
		/// Also used as the name under which RsSqliteDBMgr gets, registers and disposes the
		/// database.
		/// </summary>
		public static string _QuotedTableName = "QuestInfoTable";
		/// <summary>
		/// Key column placed in the WHERE clause that GetAll(int) builds.
		/// </summary>
		public static string _KeyName = "QuestId";
		
		// instance value
		public int QuestId { get; set; }
		public string QuestTitle_Kor { get; set; }
		public string QuestTitle_Eng { get; set; }
		public string QuestTitle_Jpn { get; set; }
		/// <summary>
		/// A public field rather than a property. Create reads it from column 4 as an int and casts
		/// it to the enum.
		/// </summary>
		public Type_QuestType QuestType;
		public int ReqQuestId { get; set; }
		public int ReqMinLv { get; set; }
		public int ReqMaxLv { get; set; }
		public int ReqNpcId { get; set; }
		public string ReqNpcAnim { get; set; }
		public int ReqNpcGFMinLv { get; set; }
		public int ReqNpcGFMaxLv { get; set; }
		public string QuestNpcScript_Kor { get; set; }
		public string QuestNpcScript_Eng { get; set; }
		public string QuestNpcScript_Jpn { get; set; }
		public bool IsVisitNpc { get; set; }
		public bool UsePeriod { get; set; }
		public string LimitTimeStart { get; set; }
		public string LimitTimeEnd { get; set; }
		/// <summary>
		/// The three reward slots share one layout. Slot 1 is read from columns 19 to 27, slot 2
		/// from 28 to 36 and slot 3 from 37 to 45.
		/// </summary>
		public Ref_RewardType RewType1;
		public int RewStatusValue1 { get; set; }
		public int RewItemId1 { get; set; }
		public int RewItemCnt1 { get; set; }
		public int RewGfNpcId1 { get; set; }
		public int RewGfValue1 { get; set; }
		public int RewZoneId1 { get; set; }
		public int RewItemId1_Male { get; set; }
		public bool IsGenderCheck1 { get; set; }
		public Ref_RewardType RewType2;
		public int RewStatusValue2 { get; set; }
		public int RewItemId2 { get; set; }
		public int RewItemCnt2 { get; set; }
		public int RewGfNpcId2 { get; set; }
		public int RewGfValue2 { get; set; }
		public int RewZoneId2 { get; set; }
		public int RewItemId2_Male { get; set; }
		public bool IsGenderCheck2 { get; set; }
		public Ref_RewardType RewType3;
		public int RewStatusValue3 { get; set; }
		public int RewItemId3 { get; set; }
		public int RewItemCnt3 { get; set; }
		public int RewGfNpcId3 { get; set; }
		public int RewGfValue3 { get; set; }
		public int RewZoneId3 { get; set; }
		public int RewItemId3_Male { get; set; }
		public bool IsGenderCheck3 { get; set; }
		public string RewNpcAnim { get; set; }
		public string RewDesc_Kor { get; set; }
		public string RewDesc_Eng { get; set; }
		public string RewDesc_Jpn { get; set; }
		

		/// <summary>
		/// Gets the quest title.
		/// </summary>
		/// <value>The quest title.</value>
		public string QuestTitle
		{
			// Any language value not listed, such as one added later, falls back to the English
			// title.
			get
			{
				switch(RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor://Korean
					return QuestTitle_Kor;
				case RsLanguage.eDefine._Eng://English
					return QuestTitle_Eng;
				case RsLanguage.eDefine._Jpn://Japanese
					return QuestTitle_Jpn;
				default:
					return QuestTitle_Eng;
				}
			}
		}

		/// <summary>
		/// Gets the quest npc script.
		/// </summary>
		/// <value>The quest npc script.</value>
		public string QuestNpcScript
		{
			// Same selection rule as QuestTitle: unlisted languages get the English script.
			get
			{
				switch(RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor://Korean
					return QuestNpcScript_Kor;
				case RsLanguage.eDefine._Eng://English
					return QuestNpcScript_Eng;
				case RsLanguage.eDefine._Jpn://Japanese
					return QuestNpcScript_Jpn;
				default:
					return QuestNpcScript_Eng;
				}
			}
		}

		/// <summary>
		/// Gets the rew desc.
		/// </summary>
		/// <value>The rew desc.</value>
		public string RewDesc
		{
			// Same selection rule as QuestTitle: unlisted languages get the English reward
			// description.
			get
			{
				switch(RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor://Korean
					return RewDesc_Kor;
				case RsLanguage.eDefine._Eng://English
					return RewDesc_Eng;
				case RsLanguage.eDefine._Jpn://Japanese
					return RewDesc_Jpn;
				default:
					return RewDesc_Eng;
				}
			}
		}
		

		/// <summary>
		/// Gets the string.
		/// </summary>
		/// <returns>The string.</returns>
		public override string ToString()
		{
			// Only QuestId and the Korean and English titles are printed. A null title leaves
			// nothing after its "=".
			string Str = "DBC_QuestInfoTable[";

			Str += "QuestId="; Str += QuestId.ToString();
			Str += ", ";		
			Str += "QuestTitle_Kor="; if(QuestTitle_Kor != null) Str += QuestTitle_Kor;
			Str += ", ";		
			Str += "QuestTitle_Eng="; if(QuestTitle_Eng != null) Str += QuestTitle_Eng;
			Str += "]";
		
			return Str;
		}
		
		
		/// <summary>
		/// Inits the DB.
		/// </summary>
		protected static void InitDB()
		{
			// The flag is set even when the handle comes back null. The lookup is therefore not
			// retried until Clear resets it.
			if(ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				
				ms_InitDB = true;
				
				if(ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_QuestInfoTable:InitDB Failed!!!");
				}
			}
		}
		
		/// <summary>
		/// Gets the data.
		/// </summary>
		/// <returns>The data.</returns>
		/// <param name="key_QuestId">key.</param>
		/// <param name="IsOutputLog">IsOutputLog.</param>
		public static DBC_QuestInfoTable GetData(int key_QuestId, bool IsOutputLog = true)
		{
			// Shares the per-key cache with GetAll(int). When several rows have the same QuestId,
			// the first in reader order is returned.
			List<DBC_QuestInfoTable> dataList = GetAll(key_QuestId);
			
			if(dataList != null && dataList.Count > 0) 
			{
				return dataList[0];
			}

			// When the database is unavailable, GetAll has already logged, so that case produces
			// two log lines.
			if(IsOutputLog) RsSqliteDBMgr.Instance.Log(string.Format("DBC_QuestInfoTable::GetData(QuestId={0})  Failed!!!", key_QuestId));
			return null;
		}
		
		/// <summary>
		/// Gets all data.
		/// </summary>
		/// <returns>The all data list.</returns>
		/// <param name="key_QuestId">QuestId.</param>
		public static List<DBC_QuestInfoTable> GetAll(int key_QuestId)
		{
			// Created lazily, so GetAll(int) works before or without GetAll().
			if(ms_CashedDic == null) ms_CashedDic = new Dictionary<int, List<DBC_QuestInfoTable>>();
			
			// Example: the first GetAll(5) runs a query with the condition "QuestId=5" and caches
			// the resulting list, even when it is empty. A second GetAll(5) returns that same list
			// instance without touching the database.
			if(ms_CashedDic.ContainsKey(key_QuestId) == false)
			{
				InitDB();
				
				if(ms_DB != null)
				{
					// The integer key is formatted straight into the condition string.
					string     statement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_QuestId));
					List<DBC_QuestInfoTable> dataList  = ConvertToList(ms_DB.Execute(statement));
				
					// Add is safe against duplicates here because ContainsKey was just false for
					// this key.
					ms_CashedDic.Add(key_QuestId, dataList);
				
					return dataList;
				}
			}
			else
			{
				return ms_CashedDic[key_QuestId];
			}
			
			// Reached only when the handle is null. Nothing is cached, and InitDB will not fetch
			// again, so every uncached key logs and returns null until Clear.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_QuestInfoTable::GetAll(QuestId={0})  Failed!!!", key_QuestId));
			return null;
		}

		/// <summary>
		/// Gets the all data.
		/// </summary>
		/// <returns>The all data.</returns>
		public static List<DBC_QuestInfoTable> GetAll()
		{
			// A non-null list is returned as is, so the table is read at most once between calls
			// to Clear.
			if(ms_CashedList == null)
			{
				InitDB();
				
				if(ms_DB != null)
				{
					string     statement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList        = ConvertToList(ms_DB.Execute(statement));

					// Replaces any dictionary built by earlier GetAll(int) calls. Empty entries
					// cached for ids with no rows are dropped, and each id present in the table
					// now maps to a list holding all of its rows.
					ms_CashedDic = new Dictionary<int, List<DBC_QuestInfoTable>>();
					foreach(DBC_QuestInfoTable data in ms_CashedList)
					{
						// Groups rows by QuestId. Example: two rows with QuestId 7 end up in one
						// list, in reader order.
						if(ms_CashedDic.ContainsKey(data.QuestId) == false) ms_CashedDic.Add(data.QuestId, new List<DBC_QuestInfoTable>());

						ms_CashedDic[data.QuestId].Add(data);
					}	

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			
			// Reached when the handle is null. The full-table cache stays null, so later calls
			// return here too until Clear.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_QuestInfoTable::GetAll()")); return null;
		}

		/// <summary>
		/// Converts to.
		/// </summary>
		/// <returns>The to.</returns>
		/// <param name="dataReader">data reader.</param>
		private static DBC_QuestInfoTable ConvertTo(IDataReader dataReader)
		{
			// Reads at most the first row of the reader. Returns null and logs when the reader has
			// no rows, and disposes the reader in both cases.
			if(dataReader ==  null) return null;
			
			using (dataReader)
			{
				if (dataReader.Read())
				{
					return Create(dataReader);
				}
		
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_QuestInfoTable::ConvertTo    Failed !!!"));
				return null;
			}
		}

		/// <summary>
		/// Converts to list.
		/// </summary>
		/// <returns>The to list.</returns>
		/// <param name="dataReader">Data reader.</param>
		private static List<DBC_QuestInfoTable> ConvertToList(IDataReader dataReader)
		{
			// A null reader yields an empty list rather than null, so GetAll(int) caches an empty
			// result in that case.
			List<DBC_QuestInfoTable> dataList = new List<DBC_QuestInfoTable>();
			if(dataReader ==  null) return dataList;

			// The using block disposes the reader after every row has been read.
			using (dataReader)
			{
				while (dataReader.Read())
				{
					dataList.Add(Create(dataReader));
				}	
			}
			
			return dataList;
		}

		/// <summary>
		/// Create the specified dataReader.
		/// </summary>
		/// <param name="dataReader">data reader.</param>
		private static DBC_QuestInfoTable Create(IDataReader dataReader)
		{
			// A null integer, bool or enum column leaves the default value 0, false or the enum's
			// zero value. A null text column becomes string.Empty, so the localized getters never
			// return null for rows built here.
			DBC_QuestInfoTable data = new DBC_QuestInfoTable();
			
			if(dataReader.IsDBNull(0) == false) data.QuestId = dataReader.GetInt32(0);
            if(dataReader.IsDBNull(1)) data.QuestTitle_Kor = string.Empty;
            else data.QuestTitle_Kor = dataReader.GetString(1);
            if(dataReader.IsDBNull(2)) data.QuestTitle_Eng = string.Empty;
            else data.QuestTitle_Eng = dataReader.GetString(2);
            if(dataReader.IsDBNull(3)) data.QuestTitle_Jpn = string.Empty;
            else data.QuestTitle_Jpn = dataReader.GetString(3);
            // The cast does no range check, so an integer with no matching enum member is kept as
            // an undeclared enum value.
            if(dataReader.IsDBNull(4) == false) data.QuestType = (Type_QuestType)dataReader.GetInt32(4);
            if(dataReader.IsDBNull(5) == false) data.ReqQuestId = dataReader.GetInt32(5);
            if(dataReader.IsDBNull(6) == false) data.ReqMinLv = dataReader.GetInt32(6);
            if(dataReader.IsDBNull(7) == false) data.ReqMaxLv = dataReader.GetInt32(7);
            if(dataReader.IsDBNull(8) == false) data.ReqNpcId = dataReader.GetInt32(8);
            if(dataReader.IsDBNull(9)) data.ReqNpcAnim = string.Empty;
            else data.ReqNpcAnim = dataReader.GetString(9);
            if(dataReader.IsDBNull(10) == false) data.ReqNpcGFMinLv = dataReader.GetInt32(10);
            if(dataReader.IsDBNull(11) == false) data.ReqNpcGFMaxLv = dataReader.GetInt32(11);
            if(dataReader.IsDBNull(12)) data.QuestNpcScript_Kor = string.Empty;
            else data.QuestNpcScript_Kor = dataReader.GetString(12);
            if(dataReader.IsDBNull(13)) data.QuestNpcScript_Eng = string.Empty;
            else data.QuestNpcScript_Eng = dataReader.GetString(13);
            if(dataReader.IsDBNull(14)) data.QuestNpcScript_Jpn = string.Empty;
            else data.QuestNpcScript_Jpn = dataReader.GetString(14);
            if(dataReader.IsDBNull(15) == false) data.IsVisitNpc = dataReader.GetBoolean(15);
            if(dataReader.IsDBNull(16) == false) data.UsePeriod = dataReader.GetBoolean(16);
            if(dataReader.IsDBNull(17)) data.LimitTimeStart = string.Empty;
            else data.LimitTimeStart = dataReader.GetString(17);
            if(dataReader.IsDBNull(18)) data.LimitTimeEnd = string.Empty;
            else data.LimitTimeEnd = dataReader.GetString(18);
            // Reward type casts behave like the QuestType cast: values are not validated.
            if(dataReader.IsDBNull(19) == false) data.RewType1 = (Ref_RewardType)dataReader.GetInt32(19);
            if(dataReader.IsDBNull(20) == false) data.RewStatusValue1 = dataReader.GetInt32(20);
            if(dataReader.IsDBNull(21) == false) data.RewItemId1 = dataReader.GetInt32(21);
            if(dataReader.IsDBNull(22) == false) data.RewItemCnt1 = dataReader.GetInt32(22);
            if(dataReader.IsDBNull(23) == false) data.RewGfNpcId1 = dataReader.GetInt32(23);
            if(dataReader.IsDBNull(24) == false) data.RewGfValue1 = dataReader.GetInt32(24);
            if(dataReader.IsDBNull(25) == false) data.RewZoneId1 = dataReader.GetInt32(25);
            if(dataReader.IsDBNull(26) == false) data.RewItemId1_Male = dataReader.GetInt32(26);
            if(dataReader.IsDBNull(27) == false) data.IsGenderCheck1 = dataReader.GetBoolean(27);
            if(dataReader.IsDBNull(28) == false) data.RewType2 = (Ref_RewardType)dataReader.GetInt32(28);
            if(dataReader.IsDBNull(29) == false) data.RewStatusValue2 = dataReader.GetInt32(29);
            if(dataReader.IsDBNull(30) == false) data.RewItemId2 = dataReader.GetInt32(30);
            if(dataReader.IsDBNull(31) == false) data.RewItemCnt2 = dataReader.GetInt32(31);
            if(dataReader.IsDBNull(32) == false) data.RewGfNpcId2 = dataReader.GetInt32(32);
            if(dataReader.IsDBNull(33) == false) data.RewGfValue2 = dataReader.GetInt32(33);
            if(dataReader.IsDBNull(34) == false) data.RewZoneId2 = dataReader.GetInt32(34);
            if(dataReader.IsDBNull(35) == false) data.RewItemId2_Male = dataReader.GetInt32(35);
            if(dataReader.IsDBNull(36) == false) data.IsGenderCheck2 = dataReader.GetBoolean(36);
            if(dataReader.IsDBNull(37) == false) data.RewType3 = (Ref_RewardType)dataReader.GetInt32(37);
            if(dataReader.IsDBNull(38) == false) data.RewStatusValue3 = dataReader.GetInt32(38);
            if(dataReader.IsDBNull(39) == false) data.RewItemId3 = dataReader.GetInt32(39);
            if(dataReader.IsDBNull(40) == false) data.RewItemCnt3 = dataReader.GetInt32(40);
            if(dataReader.IsDBNull(41) == false) data.RewGfNpcId3 = dataReader.GetInt32(41);
            if(dataReader.IsDBNull(42) == false) data.RewGfValue3 = dataReader.GetInt32(42);
            if(dataReader.IsDBNull(43) == false) data.RewZoneId3 = dataReader.GetInt32(43);
            if(dataReader.IsDBNull(44) == false) data.RewItemId3_Male = dataReader.GetInt32(44);
            if(dataReader.IsDBNull(45) == false) data.IsGenderCheck3 = dataReader.GetBoolean(45);
            if(dataReader.IsDBNull(46)) data.RewNpcAnim = string.Empty;
            else data.RewNpcAnim = dataReader.GetString(46);
            if(dataReader.IsDBNull(47)) data.RewDesc_Kor = string.Empty;
            else data.RewDesc_Kor = dataReader.GetString(47);
            if(dataReader.IsDBNull(48)) data.RewDesc_Eng = string.Empty;
            else data.RewDesc_Eng = dataReader.GetString(48);
            if(dataReader.IsDBNull(49)) data.RewDesc_Jpn = string.Empty;
            else data.RewDesc_Jpn = dataReader.GetString(49);
            
			return data;
		}
		#endregion
		
		
		#region IDataBaseListner
		/// <summary>
		/// Clear this instance.
		/// </summary>
		public static void Clear()
		{
			// Drops the cached lists and the handle without disposing anything. The next lookup
			// calls InitDB again and re-reads from the manager.
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}
		
		/// <summary>
		/// Loads the by editor.
		/// </summary>
		/// <param name="bytes">Bytes.</param>
		/// <param name="force">force.</param>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// With force false, an already loaded per-key cache is kept and nothing is reloaded.
			// The default of true always reloads.
			if(!force && ms_CashedDic != null) return;
			
			Clear();
			
			// Any database already registered under this name is disposed before the new bytes are
			// registered.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			
			if( RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) )
			{
				// Loads the whole table into both caches while the newly registered database is
				// open.
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_QuestInfoTable ResisterDB Failed!!!");
			}
			
			// Disposed after loading whether or not registration succeeded. Rows already read stay
			// in the static caches.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
		#endregion
	}
}
