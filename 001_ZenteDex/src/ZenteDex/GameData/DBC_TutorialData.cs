/*
 * Reads the TutorialData table (a tutorial id, a start type and a start value) into
 * DBC_TutorialData objects. It caches them both as a full list and grouped by TutorialId. GetData
 * and GetAll(key) run a single-key query on first use and cache the result, empty or not. GetAll()
 * loads every row and rebuilds the grouping. Clear resets all of this, and LoadByEditor reloads it
 * from raw database bytes.
 */
using System.Data;
using System.Collections.Generic;

namespace ZenteDex.GameData
{
	public class DBC_TutorialData : DBC_Base
	{
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		private	static  List<DBC_TutorialData>							ms_CashedList;
		/// <summary>
		/// Each TutorialId maps to all rows with that id, in read order.
		/// </summary>
		private	static  Dictionary<int, List<DBC_TutorialData> >		    ms_CashedDic;
		
		public DBC_TutorialData(){}
		
		#region type  
		/// <summary>
		/// These names are read by index in Create (0 is TutorialId, 2 is TutorialStartValue), so
		/// their order matters.
		/// </summary>
		public	static string		_ColumnNames    = "TutorialId,TutorialStartType,TutorialStartValue";
		public	static string		_QuotedTableName = "TutorialData";
		public	static string		_KeyName		 = "TutorialId";
		#endregion  
		
		public	int		TutorialId { get; set; }
		public	int		TutorialStartType { get; set; }
		public	string		TutorialStartValue { get; set; }
		
		public override	string	ToString()
		{
			string _str = "DBC_TutorialData[";
			_str += "TutorialId=";
			_str += TutorialId.ToString();
			_str += ", ";
			_str += "TutorialStartType=";
			_str += TutorialStartType.ToString();
			_str += ", ";
			_str += "TutorialStartValue=";
			// A null start value is skipped; objects made by Create always have at least an empty
			// string.
			if( TutorialStartValue != null ){
				_str += TutorialStartValue;
			}
			_str += "]";
			return _str;
		}
		
		#region user_script_area

		#endregion
		
		#region base_method_area

		protected static void InitDB()
		{
			if(!ms_InitDB)
			{
				// Fetched only on the first call after a Clear; a null result is logged and kept
				// until the next Clear.
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				
				if( ms_DB == null ){
					RsSqliteDBMgr.Instance.Log("DBC_TutorialData:InitDB Failed!!!");
				}
			}
		}
		/// <summary>
		/// Get data by key.
		/// </summary>
		public static DBC_TutorialData GetData(int key_TutorialId, bool IsOutputLog = true)
		{
			// Gives the first row read for this id, or null on a miss. The log entry depends on
			// IsOutputLog.
			List<DBC_TutorialData> _DBCList = GetAll(key_TutorialId);
			if( _DBCList != null 
			 && _DBCList.Count > 0 ){
				return _DBCList[ 0 ];
			}
			else if(IsOutputLog == true){
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_TutorialData::GetData(TutorialId={0})  Failed!!!", key_TutorialId));
			}
			return null;
		}
		/// <summary>
		/// Get all data by key_s.
		/// </summary>
		public static List<DBC_TutorialData> GetAll(int key_TutorialId)
		{
			if( ms_CashedDic == null ){
				ms_CashedDic = new Dictionary<int, List<DBC_TutorialData> >();
			}
			
			if( ms_CashedDic.ContainsKey(key_TutorialId) == false )
			{
				InitDB();
				if( ms_DB != null ){
					// Id 12 gives the filter "TutorialId=12". The list is cached even when no rows
					// match, so a repeated miss costs no query.
					string _SQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, 
						string.Format("{0}={1}", _KeyName, key_TutorialId) );
					List<DBC_TutorialData> _DBCList = ConvertToList(ms_DB.Execute(_SQL));
					ms_CashedDic.Add(key_TutorialId, _DBCList);
					
					return _DBCList;
				}
			}
			else
			{
				return ms_CashedDic[key_TutorialId];
			}	
			// Only reached without a database; nothing is cached for the id.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_TutorialData::GetAll(TutorialId={0})  Failed!!!", key_TutorialId));
			return null;
		}
		/// <summary>
		/// Get all data.
		/// </summary>
		public static List<DBC_TutorialData> GetAll()
		{
			if( ms_CashedList == null ){
				InitDB();			
				if( ms_DB != null ){
					string _SQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(_SQL));
					
					// The new dictionary replaces earlier single-key entries with groups taken
					// from the full list.
					ms_CashedDic = new Dictionary<int, List<DBC_TutorialData> >();
					foreach( var _Data in ms_CashedList )
					{
						if( ms_CashedDic.ContainsKey(_Data.TutorialId) == false ){
							ms_CashedDic.Add(_Data.TutorialId, new List<DBC_TutorialData>());
						}
						ms_CashedDic[_Data.TutorialId].Add(_Data);
					}

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_TutorialData::GetAll()"));
			return null;
		}
		
		/// <summary>
		/// Reads at most one row, then disposes the reader; an empty result gives null and is
		/// logged.
		/// </summary>
		private static DBC_TutorialData ConvertTo(IDataReader dataReader)
		{
			if( dataReader == null ){
				return null;
			}
			
			using( dataReader )
			{	
				if( dataReader.Read() ){
					return Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_TutorialData::ConvertTo    Failed !!!"));
			}
			return null;
		}
		
		/// <summary>
		/// Returns an empty list instead of null for a null reader, and disposes the reader after
		/// the last row.
		/// </summary>
		private static List<DBC_TutorialData> ConvertToList(IDataReader dataReader)
		{
			List<DBC_TutorialData> _DBCList = new List<DBC_TutorialData>();
			if( dataReader == null ){
				return _DBCList;
			}
			
			using( dataReader )
			{	
				while( dataReader.Read() ){
					_DBCList.Add(Create(dataReader));
				}
			}
			return _DBCList;
		}
		
		/// <summary>
		/// A NULL id or start type stays 0. A NULL start value becomes an empty string.
		/// </summary>
		private static DBC_TutorialData Create(IDataReader dataReader)
		{;
			DBC_TutorialData _DBC = new DBC_TutorialData();
			//.TutorialId : DBC_TutorialData.TutorialId
			if( dataReader.IsDBNull(0) == false ) {
				_DBC.TutorialId = dataReader.GetInt32(0);
			}
			//.TutorialStartType : DBC_TutorialData.TutorialStartType
			if( dataReader.IsDBNull(1) == false ) {
				_DBC.TutorialStartType = dataReader.GetInt32(1);
			}
			//.TutorialStartValue : DBC_TutorialData.TutorialStartValue
			if( dataReader.IsDBNull(2) ) {
				_DBC.TutorialStartValue = string.Empty;
			}else{
				_DBC.TutorialStartValue = dataReader.GetString(2);
			}
			return _DBC;
		}
		
		/// <summary>
		/// Clear cashed data.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			// Resetting the flag lets InitDB request the database again.
			ms_InitDB = false;
		}
		
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// With force set to false, an existing dictionary cache means nothing is reloaded.
			if( force == false 
			 && ms_CashedDic != null ){
				return;
			}
			
			Clear();
			
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if( RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) )
			{
				// Loads every row while the registered database is open; after it is disposed,
				// lookups of loaded ids come from the caches.
				GetAll();
			}else{
				RsSqliteDBMgr.Instance.Log("DBC_TutorialData ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
		
		#endregion
	}
}
