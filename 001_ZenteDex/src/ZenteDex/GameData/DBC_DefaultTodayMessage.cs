/*
 * Turns rows of a SQLite table of message texts, keyed by an integer Id with Korean, English and
 * Japanese columns, into objects held in static caches. Keyed lookups go through GetAll(int),
 * which opens the database once, runs a filtered select and caches the list per Id. GetAll() loads
 * every row and regroups the rows by Id. Desc picks the text for the current language. Clear
 * resets the caches and handle, and LoadByEditor reloads the table from supplied bytes.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	public class DBC_DefaultTodayMessage : DBC_Base
	{
		static bool ms_InitDB = false;
		static RsSqliteDB ms_DB;
		
		public DBC_DefaultTodayMessage()
		{

		}

		public static string _ColumnNames	= "Id,Desc_Kor,Desc_Eng,Desc_Jpn";
		public static string _QuotedTableName	= "DefaultTodayMessage";
		public static string _KeyName	= "Id";

		public				int				Id { get; set; } // Id
		public				string				Desc_Kor { get; set; } // Desc_Kor
		public				string				Desc_Eng { get; set; } // Desc_Eng
		public				string				Desc_Jpn { get; set; } // Desc_Jpn
		/// <summary>
		/// Korean, English and Japanese each return their own column; any other language falls back
		/// to Desc_Eng.
		/// </summary>
		public				string				Desc{
			get{
				switch(RsLanguage.CurrentLanguage){
				case RsLanguage.eDefine._Kor:
					return Desc_Kor;

				case RsLanguage.eDefine._Eng:
					return Desc_Eng;

				case RsLanguage.eDefine._Jpn:
					return Desc_Jpn;
					
				}

				return Desc_Eng;				
			}	
		} // Localized Desc



		public override string ToString ()
		{
			string retString = "DBC_DefaultTodayMessage[";
			retString += "Id=";
			retString += Id.ToString();

			retString += ", ";			
			retString += "Desc_Kor=";
			// The null checks cover objects whose texts were never set; rows built by Create
			// always hold a string.
			if (Desc_Kor != null){
				retString += Desc_Kor;
			}

			retString += ", ";			
			retString += "Desc_Eng=";
			if (Desc_Eng != null){
				retString += Desc_Eng;
			}
			retString += "]";return retString;
		}

		protected static void InitDB()
		{
			// After the first attempt the handle is kept, null or not, until Clear resets the
			// flag.
			if (!ms_InitDB) {
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null){
					RsSqliteDBMgr.Instance.Log("DBC_DefaultTodayMessage:InitDB Failed!!!");
				}
			}
		}
		
		/// <summary>
		/// Returns the first cached row for the Id or null; IsOutputLog only controls the log line
		/// written here.
		/// </summary>
		public static DBC_DefaultTodayMessage GetData(int key_Id, bool IsOutputLog = true)
		{
			var list = GetAll(key_Id);
			if (list != null && list.Count >0)
			{
				return list[0];
			}

			if (IsOutputLog){
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_DefaultTodayMessage::GetData(Id={0})  Failed!!!",key_Id));
			}
			return null;
		}

		static Dictionary<int, List<DBC_DefaultTodayMessage>>	ms_CashedDic = null;
		public static List<DBC_DefaultTodayMessage> GetAll(int key_Id)
		{	
			if (ms_CashedDic == null){
				ms_CashedDic = new Dictionary<int, List<DBC_DefaultTodayMessage>>();
			}
			// A hit returns the cached list, which is empty when the Id has no row; a miss queries
			// the database, or logs and returns null if no handle could be opened.
			if (!ms_CashedDic.ContainsKey(key_Id)){
				InitDB();
				if (ms_DB != null){
					// With key 7 the condition passed to ToSelectStatement is Id=7.
					string selectSql = RsSqliteUtil.ToSelectStatement(_ColumnNames,_QuotedTableName,string.Format("{0}={1}", _KeyName,key_Id));
					var resultList = ConvertToList(ms_DB.Execute(selectSql));
					ms_CashedDic.Add(key_Id,resultList);
					return resultList;
				}
			}
			else{
				return ms_CashedDic[key_Id];
			}
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_DefaultTodayMessage::GetAll(Id={0})  Failed!!!",key_Id));
			return null;
		}

		static List<DBC_DefaultTodayMessage> ms_CashedList = null;
		public static List<DBC_DefaultTodayMessage> GetAll()
		{	
			if (ms_CashedList == null){
				InitDB();
				if (ms_DB != null){
					string selectSql = RsSqliteUtil.ToSelectStatement(_ColumnNames,_QuotedTableName);
					ms_CashedList = ConvertToList(ms_DB.Execute(selectSql));
					// The full load builds a fresh dictionary from all rows, discarding lists
					// cached earlier by keyed lookups; Ids not in the table get no entry.
					ms_CashedDic = new Dictionary<int, List<DBC_DefaultTodayMessage>>();
					foreach(DBC_DefaultTodayMessage dbData in ms_CashedList){
						if (!ms_CashedDic.ContainsKey(dbData.Id)){
							ms_CashedDic.Add(dbData.Id,new List<DBC_DefaultTodayMessage>());
						}
						ms_CashedDic[dbData.Id].Add(dbData);
					}
					return ms_CashedList;
				}
			}
			else{
				return ms_CashedList;
			}
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_DefaultTodayMessage::GetAll()"));
			return null;
		}

		private static DBC_DefaultTodayMessage ConvertTo(IDataReader dataReader)
		{	
			if (dataReader == null){
				return null;
			}

			using (dataReader){
				if (dataReader.Read()){
					return Create(dataReader);
				}
				
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_DefaultTodayMessage::ConvertTo    Failed !!!"));
				return null;
			}
		}

		private static List<DBC_DefaultTodayMessage> ConvertToList(IDataReader dataReader)
		{
			List<DBC_DefaultTodayMessage> ret = new List<DBC_DefaultTodayMessage>();
			
			if (dataReader == null){
				return ret;
			}
			
			// Reading stops when Read returns false, and disposing the reader ends the query.
			using (dataReader){
				while (dataReader.Read()) {
					ret.Add(Create(dataReader));
				}
			}		
			return ret;
		}
		
		private static DBC_DefaultTodayMessage Create(IDataReader dataReader)
        {
			DBC_DefaultTodayMessage newDBC_DefaultTodayMessage = new DBC_DefaultTodayMessage();

			//Id
			if (!dataReader.IsDBNull(0)){
				newDBC_DefaultTodayMessage.Id = dataReader.GetInt32(0);
			}
			//Desc_Kor
			if (dataReader.IsDBNull(1))
			{
				// NULL text columns become string.Empty, so Desc never returns null for a loaded
				// row.
				newDBC_DefaultTodayMessage.Desc_Kor = string.Empty;
			}
			else{
				newDBC_DefaultTodayMessage.Desc_Kor = dataReader.GetString(1);
			}
			//Desc_Eng
			if (dataReader.IsDBNull(2))
			{
				newDBC_DefaultTodayMessage.Desc_Eng = string.Empty;
			}
			else{
				newDBC_DefaultTodayMessage.Desc_Eng = dataReader.GetString(2);
			}
			//Desc_Jpn
			if (dataReader.IsDBNull(3))
			{
				newDBC_DefaultTodayMessage.Desc_Jpn = string.Empty;
			}
			else{
				newDBC_DefaultTodayMessage.Desc_Jpn = dataReader.GetString(3);
			}
			
            return newDBC_DefaultTodayMessage;
        }
    	
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		public static void LoadByEditor(byte[] bytes,bool force = true)
		{
			// With force false the reload is skipped whenever ms_CashedDic exists, which any
			// earlier GetAll call causes.
			if (!force && ms_CashedDic != null){
				return;
			}

			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			// If registration fails, the caches stay empty after Clear, and the next lookup
			// fetches the handle again through InitDB.
			if(RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName,bytes)){
				GetAll();
			}
			else{
				RsSqliteDBMgr.Instance.Log("DBC_DefaultTodayMessage ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
