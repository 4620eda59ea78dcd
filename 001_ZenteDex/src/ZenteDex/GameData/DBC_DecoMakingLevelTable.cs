/*
 * Maps rows of a SQLite table with two integer columns, a level and its experience value, to
 * objects and caches them in static fields. Lookups by level go through GetAll(int). It opens the
 * database once via InitDB, runs a filtered select, turns the reader into objects with
 * ConvertToList and Create, and remembers the list per level. GetAll() loads the whole table and
 * rebuilds the per-level dictionary from it. Clear drops every cache and the database handle, and
 * LoadByEditor calls it before registering new bytes and preloading.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	public class DBC_DecoMakingLevelTable
	{
		/// <summary>
		/// Set to true after the first GetDB attempt even when that returns null, so a failed open
		/// is not retried until Clear resets it.
		/// </summary>
		static bool ms_InitDB = false;
		static RsSqliteDB ms_DB;
		
		public DBC_DecoMakingLevelTable()
		{

		}

		public static string _ColumnNames	= "DecoMakingLevel,DecoMakingExp";
		public static string _QuotedTableName	= "DecoMakingLevelTable";
		public static string _KeyName	= "DecoMakingLevel";

		public				int				DecoMakingLevel { get; set; } // DecoMakingLevel
		public				int				DecoMakingExp { get; set; } // DecoMakingExp

		public override string ToString ()
		{
			string retString = "DBC_DecoMakingLevelTable[";
			retString += "DecoMakingLevel=";
			retString += DecoMakingLevel.ToString();

			retString += ", ";			
			retString += "DecoMakingExp=";
			retString += DecoMakingExp.ToString();

			retString += ", ";
			retString += "]";return retString;
		}

		protected static void InitDB()
		{
			if (!ms_InitDB) {
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null){
					RsSqliteDBMgr.Instance.Log("DBC_DecoMakingLevelTable:InitDB Failed!!!");
				}
			}
		}
		
		/// <summary>
		/// Returns the first row cached for the level, or null after logging when the query found
		/// nothing or the database could not be opened.
		/// </summary>
		public static DBC_DecoMakingLevelTable GetData(int key_DecoMakingLevel)
		{
			var list = GetAll(key_DecoMakingLevel);
			if (list != null && list.Count >0)
			{
				return list[0];
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_DecoMakingLevelTable::GetData(DecoMakingLevel={0})  Failed!!!",key_DecoMakingLevel));
			return null;
		}

		static Dictionary<int, List<DBC_DecoMakingLevelTable>>	ms_CashedDic = null;
		public static List<DBC_DecoMakingLevelTable> GetAll(int key_DecoMakingLevel)
		{	
			if (ms_CashedDic == null){
				ms_CashedDic = new Dictionary<int, List<DBC_DecoMakingLevelTable>>();
			}
			// A cached empty list also counts as a hit, so a level missing from the table is
			// queried only once; with no database nothing is cached and the method falls through
			// to log and return null.
			if (!ms_CashedDic.ContainsKey(key_DecoMakingLevel)){
				InitDB();
				if (ms_DB != null){
					// The key is formatted straight into the condition, so level 3 gives the
					// condition DecoMakingLevel=3.
					string selectSql = RsSqliteUtil.ToSelectStatement(_ColumnNames,_QuotedTableName,string.Format("{0}={1}", _KeyName,key_DecoMakingLevel));
					var resultList = ConvertToList(ms_DB.Execute(selectSql));
					ms_CashedDic.Add(key_DecoMakingLevel,resultList);
					return resultList;
				}
			}
			else{
				return ms_CashedDic[key_DecoMakingLevel];
			}
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_DecoMakingLevelTable::GetAll(DecoMakingLevel={0})  Failed!!!",key_DecoMakingLevel));
			return null;
		}

		static List<DBC_DecoMakingLevelTable> ms_CashedList = null;
		public static List<DBC_DecoMakingLevelTable> GetAll()
		{	
			if (ms_CashedList == null){
				InitDB();
				if (ms_DB != null){
					string selectSql = RsSqliteUtil.ToSelectStatement(_ColumnNames,_QuotedTableName);
					ms_CashedList = ConvertToList(ms_DB.Execute(selectSql));
					// The per-level dictionary is replaced, not merged: rows are grouped by level
					// in reader order, and levels with no rows get no entry, so GetAll(int) will
					// still query the database for them.
					ms_CashedDic = new Dictionary<int, List<DBC_DecoMakingLevelTable>>();
					foreach(DBC_DecoMakingLevelTable dbData in ms_CashedList){
						if (!ms_CashedDic.ContainsKey(dbData.DecoMakingLevel)){
							ms_CashedDic.Add(dbData.DecoMakingLevel,new List<DBC_DecoMakingLevelTable>());
						}
						ms_CashedDic[dbData.DecoMakingLevel].Add(dbData);
					}
					return ms_CashedList;
				}
			}
			else{
				return ms_CashedList;
			}
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_DecoMakingLevelTable::GetAll()"));
			return null;
		}

		private static DBC_DecoMakingLevelTable ConvertTo(IDataReader dataReader)
		{	
			if (dataReader == null){
				return null;
			}

			using (dataReader){
				if (dataReader.Read()){
					return Create(dataReader);
				}
				
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_DecoMakingLevelTable::ConvertTo    Failed !!!"));
				return null;
			}
		}

		private static List<DBC_DecoMakingLevelTable> ConvertToList(IDataReader dataReader)
		{
			List<DBC_DecoMakingLevelTable> ret = new List<DBC_DecoMakingLevelTable>();
			
			// A null reader yields an empty list rather than null, which GetAll(int) then caches
			// like any other result.
			if (dataReader == null){
				return ret;
			}
			
			// The using block disposes the reader once the last row has been read.
			using (dataReader){
				while (dataReader.Read()) {
					ret.Add(Create(dataReader));
				}
			}		
			return ret;
		}
		
		private static DBC_DecoMakingLevelTable Create(IDataReader dataReader)
        {
			DBC_DecoMakingLevelTable newDBC_DecoMakingLevelTable = new DBC_DecoMakingLevelTable();

			//DecoMakingLevel
			if (!dataReader.IsDBNull(0)){
				// Columns are read by position, so their order must match _ColumnNames; a NULL
				// column leaves the property at 0.
				newDBC_DecoMakingLevelTable.DecoMakingLevel = dataReader.GetInt32(0);
			}
			//DecoMakingExp
			if (!dataReader.IsDBNull(1)){
				newDBC_DecoMakingLevelTable.DecoMakingExp = dataReader.GetInt32(1);
			}
			
            return newDBC_DecoMakingLevelTable;
        }
    	
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		public static void LoadByEditor(byte[] bytes)
		{
			// Clear runs first so the following GetAll finds no cached list and reads from the
			// newly registered bytes instead of returning the old one.
			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName,bytes)){
				GetAll();
			}
			else{
				RsSqliteDBMgr.Instance.Log("DBC_DecoMakingLevelTable ResisterDB Failed!!!");
			}
			// The table handle is disposed after preloading; lookups for levels already held in
			// the caches are still answered from memory.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
