/*
 * Loads rows of a SQLite table keyed by an integer empty-tile rate, each with two integer penalty
 * columns, into objects kept in static caches. GetAll(int) queries one rate and stores the
 * resulting list in a dictionary. GetAll() reads the whole table and regroups it by rate, and
 * GetData takes the first row of a group. InitDB fetches the database handle once, and every query
 * path calls it first. Clear and LoadByEditor reset the caches and reload them from bytes
 * registered with the database manager.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	public class DBC_DecoPenalty : DBC_Base
	{
		static bool ms_InitDB = false;
		static RsSqliteDB ms_DB;
		
		public DBC_DecoPenalty()
		{

		}

		/// <summary>
		/// The three names are in the order Create reads them by index: 0, 1 and 2.
		/// </summary>
		public static string _ColumnNames	= "EmptyTileRate,DecoPenaltyValue,DecoPenaltyVaule";
		public static string _QuotedTableName	= "DecoPenalty";
		public static string _KeyName	= "EmptyTileRate";

		public				int				EmptyTileRate { get; set; } // EmptyTileRate
		public				int				DecoPenaltyValue { get; set; } // DecoPenaltyValue
		public				int				DecoPenaltyVaule { get; set; } // DecoPenaltyVaule

		public override string ToString ()
		{
			string retString = "DBC_DecoPenalty[";
			retString += "EmptyTileRate=";
			retString += EmptyTileRate.ToString();

			retString += ", ";			
			retString += "DecoPenaltyValue=";
			retString += DecoPenaltyValue.ToString();

			retString += ", ";			
			retString += "DecoPenaltyVaule=";
			retString += DecoPenaltyVaule.ToString();
			retString += "]";return retString;
		}

		protected static void InitDB()
		{
			if (!ms_InitDB) {
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null){
					RsSqliteDBMgr.Instance.Log("DBC_DecoPenalty:InitDB Failed!!!");
				}
			}
		}
		
		/// <summary>
		/// With IsOutputLog false a missing rate returns null without this log line; GetAll(int)
		/// still writes its own log when the database cannot be opened.
		/// </summary>
		public static DBC_DecoPenalty GetData(int key_EmptyTileRate, bool IsOutputLog = true)
		{
			var list = GetAll(key_EmptyTileRate);
			if (list != null && list.Count >0)
			{
				return list[0];
			}

			if (IsOutputLog){
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_DecoPenalty::GetData(EmptyTileRate={0})  Failed!!!",key_EmptyTileRate));
			}
			return null;
		}

		static Dictionary<int, List<DBC_DecoPenalty>>	ms_CashedDic = null;
		public static List<DBC_DecoPenalty> GetAll(int key_EmptyTileRate)
		{	
			// The dictionary is created lazily, so any keyed lookup makes ms_CashedDic non-null,
			// which LoadByEditor checks when force is false.
			if (ms_CashedDic == null){
				ms_CashedDic = new Dictionary<int, List<DBC_DecoPenalty>>();
			}
			if (!ms_CashedDic.ContainsKey(key_EmptyTileRate)){
				InitDB();
				if (ms_DB != null){
					string selectSql = RsSqliteUtil.ToSelectStatement(_ColumnNames,_QuotedTableName,string.Format("{0}={1}", _KeyName,key_EmptyTileRate));
					var resultList = ConvertToList(ms_DB.Execute(selectSql));
					// An empty result is cached too, so a rate absent from the table does not
					// trigger another query.
					ms_CashedDic.Add(key_EmptyTileRate,resultList);
					return resultList;
				}
			}
			else{
				return ms_CashedDic[key_EmptyTileRate];
			}
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_DecoPenalty::GetAll(EmptyTileRate={0})  Failed!!!",key_EmptyTileRate));
			return null;
		}

		static List<DBC_DecoPenalty> ms_CashedList = null;
		public static List<DBC_DecoPenalty> GetAll()
		{	
			// Only a null list triggers a load; once filled, later calls return the same list
			// instance, so a caller that changes it changes the cache.
			if (ms_CashedList == null){
				InitDB();
				if (ms_DB != null){
					string selectSql = RsSqliteUtil.ToSelectStatement(_ColumnNames,_QuotedTableName);
					ms_CashedList = ConvertToList(ms_DB.Execute(selectSql));
					ms_CashedDic = new Dictionary<int, List<DBC_DecoPenalty>>();
					foreach(DBC_DecoPenalty dbData in ms_CashedList){
						// Several rows sharing a rate end up in one list, in reader order, and
						// GetData returns the first of them.
						if (!ms_CashedDic.ContainsKey(dbData.EmptyTileRate)){
							ms_CashedDic.Add(dbData.EmptyTileRate,new List<DBC_DecoPenalty>());
						}
						ms_CashedDic[dbData.EmptyTileRate].Add(dbData);
					}
					return ms_CashedList;
				}
			}
			else{
				return ms_CashedList;
			}
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_DecoPenalty::GetAll()"));
			return null;
		}

		private static DBC_DecoPenalty ConvertTo(IDataReader dataReader)
		{	
			if (dataReader == null){
				return null;
			}

			using (dataReader){
				if (dataReader.Read()){
					return Create(dataReader);
				}
				
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_DecoPenalty::ConvertTo    Failed !!!"));
				return null;
			}
		}

		private static List<DBC_DecoPenalty> ConvertToList(IDataReader dataReader)
		{
			List<DBC_DecoPenalty> ret = new List<DBC_DecoPenalty>();
			
			// A null reader becomes an empty list.
			if (dataReader == null){
				return ret;
			}
			
			using (dataReader){
				while (dataReader.Read()) {
					ret.Add(Create(dataReader));
				}
			}		
			return ret;
		}
		
		private static DBC_DecoPenalty Create(IDataReader dataReader)
        {
			DBC_DecoPenalty newDBC_DecoPenalty = new DBC_DecoPenalty();

			//EmptyTileRate
			if (!dataReader.IsDBNull(0)){
				// An integer column that is NULL is skipped, leaving the property at 0.
				newDBC_DecoPenalty.EmptyTileRate = dataReader.GetInt32(0);
			}
			//DecoPenaltyValue
			if (!dataReader.IsDBNull(1)){
				newDBC_DecoPenalty.DecoPenaltyValue = dataReader.GetInt32(1);
			}
			//DecoPenaltyVaule
			if (!dataReader.IsDBNull(2)){
				newDBC_DecoPenalty.DecoPenaltyVaule = dataReader.GetInt32(2);
			}
			
            return newDBC_DecoPenalty;
        }
    	
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			// Dropping the handle and resetting ms_InitDB makes the next lookup call GetDB again.
			ms_DB = null;
			ms_InitDB = false;
		}

		public static void LoadByEditor(byte[] bytes,bool force = true)
		{
			// Without force, an existing cache is kept and nothing is reloaded, even if that cache
			// was built only by single-rate lookups.
			if (!force && ms_CashedDic != null){
				return;
			}

			Clear();
			// Any database open under this table name is disposed before the new bytes are
			// registered, and again after GetAll has filled the caches.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName,bytes)){
				GetAll();
			}
			else{
				RsSqliteDBMgr.Instance.Log("DBC_DecoPenalty ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
