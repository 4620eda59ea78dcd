/*
 * Maps rows of a SQLite table describing dressroom expansion, keyed by an integer DressroomId, to
 * objects kept in static caches. Each row holds counts, a purchase price with its type, and Korean
 * and English labels. GetAll(int) fetches one key's rows once and stores them per key, GetAll()
 * loads the table and regroups it, and GetData returns the first row for a key. Create reads each
 * row by column position, casting the price type column to Ref_PriceType. InitDB, Clear and
 * LoadByEditor manage the single database handle and reset or preload the caches.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	public class DBC_DressroomExpandData : DBC_Base
	{
		static bool ms_InitDB = false;
		static RsSqliteDB ms_DB;
		
		public DBC_DressroomExpandData()
		{

		}

		/// <summary>
		/// Create reads these seven columns by index 0 to 6, so adding or reordering a name needs a
		/// matching change there.
		/// </summary>
		public static string _ColumnNames	= "DressroomId,MaxCnt,AddCnt,BuyPriceType,BuyPriceValue,BuyLabel_Kor,BuyLabel_Eng";
		public static string _QuotedTableName	= "DressroomExpandData";
		public static string _KeyName	= "DressroomId";

		public				int				DressroomId { get; set; } // DressroomId
		public				int				MaxCnt { get; set; } // MaxCnt
		public				int				AddCnt { get; set; } // AddCnt
		/// <summary>
		/// A public field, not a property; when its column is NULL it keeps the enum's default
		/// value, the one for 0.
		/// </summary>
		public				Ref_PriceType		BuyPriceType; // BuyPriceType
		public				int				BuyPriceValue { get; set; } // BuyPriceValue
		public				string				BuyLabel_Kor { get; set; } // BuyLabel_Kor
		public				string				BuyLabel_Eng { get; set; } // BuyLabel_Eng
		/// <summary>
		/// Korean returns BuyLabel_Kor; every other language, Japanese included, gets BuyLabel_Eng.
		/// </summary>
		public				string				BuyLabel{
			get{
				switch(RsLanguage.CurrentLanguage){
				case RsLanguage.eDefine._Kor:
					return BuyLabel_Kor;

				default:
					return BuyLabel_Eng;
					
				}				
			}	
		} // Localized BuyLabel



		public override string ToString ()
		{
			string retString = "DBC_DressroomExpandData[";
			retString += "DressroomId=";
			retString += DressroomId.ToString();

			retString += ", ";			
			retString += "MaxCnt=";
			retString += MaxCnt.ToString();

			retString += ", ";			
			retString += "AddCnt=";
			retString += AddCnt.ToString();
			retString += "]";return retString;
		}

		protected static void InitDB()
		{
			// The flag is set before the null check, so a failed GetDB is logged once and not
			// retried until Clear.
			if (!ms_InitDB) {
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null){
					RsSqliteDBMgr.Instance.Log("DBC_DressroomExpandData:InitDB Failed!!!");
				}
			}
		}
		
		/// <summary>
		/// Hands back list[0] of the cached group; when a key has several rows, the others are only
		/// reachable through GetAll(int).
		/// </summary>
		public static DBC_DressroomExpandData GetData(int key_DressroomId, bool IsOutputLog = true)
		{
			var list = GetAll(key_DressroomId);
			if (list != null && list.Count >0)
			{
				return list[0];
			}

			if (IsOutputLog){
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_DressroomExpandData::GetData(DressroomId={0})  Failed!!!",key_DressroomId));
			}
			return null;
		}

		static Dictionary<int, List<DBC_DressroomExpandData>>	ms_CashedDic = null;
		public static List<DBC_DressroomExpandData> GetAll(int key_DressroomId)
		{	
			// Created on first use; LoadByEditor with force false treats its existence as already
			// loaded.
			if (ms_CashedDic == null){
				ms_CashedDic = new Dictionary<int, List<DBC_DressroomExpandData>>();
			}
			if (!ms_CashedDic.ContainsKey(key_DressroomId)){
				InitDB();
				if (ms_DB != null){
					string selectSql = RsSqliteUtil.ToSelectStatement(_ColumnNames,_QuotedTableName,string.Format("{0}={1}", _KeyName,key_DressroomId));
					var resultList = ConvertToList(ms_DB.Execute(selectSql));
					// Caching the list even when it is empty means a DressroomId with no row is
					// looked up in the database only once.
					ms_CashedDic.Add(key_DressroomId,resultList);
					return resultList;
				}
			}
			else{
				return ms_CashedDic[key_DressroomId];
			}
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_DressroomExpandData::GetAll(DressroomId={0})  Failed!!!",key_DressroomId));
			return null;
		}

		static List<DBC_DressroomExpandData> ms_CashedList = null;
		public static List<DBC_DressroomExpandData> GetAll()
		{	
			// The full list is loaded once; after that the same instance is returned without
			// touching the database.
			if (ms_CashedList == null){
				InitDB();
				if (ms_DB != null){
					string selectSql = RsSqliteUtil.ToSelectStatement(_ColumnNames,_QuotedTableName);
					ms_CashedList = ConvertToList(ms_DB.Execute(selectSql));
					ms_CashedDic = new Dictionary<int, List<DBC_DressroomExpandData>>();
					foreach(DBC_DressroomExpandData dbData in ms_CashedList){
						// Rows are grouped by DressroomId in reader order, so duplicates share one
						// list.
						if (!ms_CashedDic.ContainsKey(dbData.DressroomId)){
							ms_CashedDic.Add(dbData.DressroomId,new List<DBC_DressroomExpandData>());
						}
						ms_CashedDic[dbData.DressroomId].Add(dbData);
					}
					return ms_CashedList;
				}
			}
			else{
				return ms_CashedList;
			}
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_DressroomExpandData::GetAll()"));
			return null;
		}

		private static DBC_DressroomExpandData ConvertTo(IDataReader dataReader)
		{	
			if (dataReader == null){
				return null;
			}

			using (dataReader){
				if (dataReader.Read()){
					return Create(dataReader);
				}
				
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_DressroomExpandData::ConvertTo    Failed !!!"));
				return null;
			}
		}

		private static List<DBC_DressroomExpandData> ConvertToList(IDataReader dataReader)
		{
			List<DBC_DressroomExpandData> ret = new List<DBC_DressroomExpandData>();
			
			// A null reader from Execute gives an empty list instead of null.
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
		
		private static DBC_DressroomExpandData Create(IDataReader dataReader)
        {
			DBC_DressroomExpandData newDBC_DressroomExpandData = new DBC_DressroomExpandData();

			//DressroomId
			if (!dataReader.IsDBNull(0)){
				newDBC_DressroomExpandData.DressroomId = dataReader.GetInt32(0);
			}
			//MaxCnt
			if (!dataReader.IsDBNull(1)){
				newDBC_DressroomExpandData.MaxCnt = dataReader.GetInt32(1);
			}
			//AddCnt
			if (!dataReader.IsDBNull(2)){
				newDBC_DressroomExpandData.AddCnt = dataReader.GetInt32(2);
			}
			//BuyPriceType
			if (!dataReader.IsDBNull(3)){
				// The stored integer is cast without a range check, so a value with no named
				// member is kept as that number.
				newDBC_DressroomExpandData.BuyPriceType = (Ref_PriceType)dataReader.GetInt32(3);
			}
			//BuyPriceValue
			if (!dataReader.IsDBNull(4)){
				newDBC_DressroomExpandData.BuyPriceValue = dataReader.GetInt32(4);
			}
			//BuyLabel_Kor
			if (dataReader.IsDBNull(5))
			{
				// A NULL label is stored as string.Empty rather than null, so BuyLabel never
				// yields null for a loaded row.
				newDBC_DressroomExpandData.BuyLabel_Kor = string.Empty;
			}
			else{
				newDBC_DressroomExpandData.BuyLabel_Kor = dataReader.GetString(5);
			}
			//BuyLabel_Eng
			if (dataReader.IsDBNull(6))
			{
				newDBC_DressroomExpandData.BuyLabel_Eng = string.Empty;
			}
			else{
				newDBC_DressroomExpandData.BuyLabel_Eng = dataReader.GetString(6);
			}
			
            return newDBC_DressroomExpandData;
        }
    	
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			// Nulling the handle with ms_InitDB false forces the next lookup to ask the manager
			// for it again.
			ms_DB = null;
			ms_InitDB = false;
		}

		public static void LoadByEditor(byte[] bytes,bool force = true)
		{
			if (!force && ms_CashedDic != null){
				return;
			}

			// Clear must precede GetAll, otherwise GetAll would return the old list without
			// reading the new bytes.
			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName,bytes)){
				GetAll();
			}
			else{
				RsSqliteDBMgr.Instance.Log("DBC_DressroomExpandData ResisterDB Failed!!!");
			}
			// Disposed after preloading; entries already cached keep serving lookups from memory.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
