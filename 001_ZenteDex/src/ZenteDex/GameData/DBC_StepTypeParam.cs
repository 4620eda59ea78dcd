/*
 * Reads the StepTypeParam table (step type, icon type and icon name) into DBC_StepTypeParam
 * objects. It caches them in a full-table list and in a dictionary keyed by StepType. GetData and
 * GetAll(key) query one key on demand and cache each result, even an empty one. GetAll() loads
 * every row and regroups the dictionary from it. Clear and LoadByEditor reset the caches and
 * reload them from raw database bytes.
 */
using System.Data;
using System.Collections.Generic;

namespace ZenteDex.GameData
{
	public class DBC_StepTypeParam : DBC_Base
	{
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		private	static  List<DBC_StepTypeParam>							ms_CashedList;
		/// <summary>
		/// Each key maps to every row with that StepType, kept in read order.
		/// </summary>
		private	static  Dictionary<int, List<DBC_StepTypeParam> >		    ms_CashedDic;
		
		public DBC_StepTypeParam(){}
		
		#region type  
		/// <summary>
		/// Create reads these three columns by position 0 to 2, so their order here must not
		/// change.
		/// </summary>
		public	static string		_ColumnNames    = "StepType,StepTypeIconType,StepTypeIcon";
		public	static string		_QuotedTableName = "StepTypeParam";
		public	static string		_KeyName		 = "StepType";
		#endregion  
		
		public	int		StepType { get; set; }
		public	int		StepTypeIconType { get; set; }
		public	string		StepTypeIcon { get; set; }
		
		public override	string	ToString()
		{
			string _str = "DBC_StepTypeParam[";
			_str += "StepType=";
			_str += StepType.ToString();
			_str += ", ";
			_str += "StepTypeIconType=";
			_str += StepTypeIconType.ToString();
			_str += ", ";
			_str += "StepTypeIcon=";
			// Objects built only through the constructor can still have a null icon, so the null
			// case is skipped rather than appended.
			if( StepTypeIcon != null ){
				_str += StepTypeIcon;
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
				// Runs once per Clear cycle; a null result is logged but not retried.
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				
				if( ms_DB == null ){
					RsSqliteDBMgr.Instance.Log("DBC_StepTypeParam:InitDB Failed!!!");
				}
			}
		}
		/// <summary>
		/// Get data by key.
		/// </summary>
		public static DBC_StepTypeParam GetData(int key_StepType, bool IsOutputLog = true)
		{
			// When several rows share the key, the first one read is returned. A miss gives null,
			// and the log entry is written only when IsOutputLog is true.
			List<DBC_StepTypeParam> _DBCList = GetAll(key_StepType);
			if( _DBCList != null 
			 && _DBCList.Count > 0 ){
				return _DBCList[ 0 ];
			}
			else if(IsOutputLog == true){
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_StepTypeParam::GetData(StepType={0})  Failed!!!", key_StepType));
			}
			return null;
		}
		/// <summary>
		/// Get all data by key_s.
		/// </summary>
		public static List<DBC_StepTypeParam> GetAll(int key_StepType)
		{
			if( ms_CashedDic == null ){
				ms_CashedDic = new Dictionary<int, List<DBC_StepTypeParam> >();
			}
			
			if( ms_CashedDic.ContainsKey(key_StepType) == false )
			{
				InitDB();
				if( ms_DB != null ){
					// Key 7 produces the filter "StepType=7". The result, possibly empty, is
					// stored under 7 so the next call skips the database.
					string _SQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, 
						string.Format("{0}={1}", _KeyName, key_StepType) );
					List<DBC_StepTypeParam> _DBCList = ConvertToList(ms_DB.Execute(_SQL));
					ms_CashedDic.Add(key_StepType, _DBCList);
					
					return _DBCList;
				}
			}
			else
			{
				return ms_CashedDic[key_StepType];
			}	
			// Only a missing database leads here; nothing is cached, so the next call for this key
			// tries the query path again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_StepTypeParam::GetAll(StepType={0})  Failed!!!", key_StepType));
			return null;
		}
		/// <summary>
		/// Get all data.
		/// </summary>
		public static List<DBC_StepTypeParam> GetAll()
		{
			if( ms_CashedList == null ){
				InitDB();			
				if( ms_DB != null ){
					string _SQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(_SQL));
					
					// Rebuilt from the full list, which discards any entries cached earlier by
					// single-key queries.
					ms_CashedDic = new Dictionary<int, List<DBC_StepTypeParam> >();
					foreach( var _Data in ms_CashedList )
					{
						if( ms_CashedDic.ContainsKey(_Data.StepType) == false ){
							ms_CashedDic.Add(_Data.StepType, new List<DBC_StepTypeParam>());
						}
						ms_CashedDic[_Data.StepType].Add(_Data);
					}

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_StepTypeParam::GetAll()"));
			return null;
		}
		
		private static DBC_StepTypeParam ConvertTo(IDataReader dataReader)
		{
			if( dataReader == null ){
				return null;
			}
			
			using( dataReader )
			{	
				if( dataReader.Read() ){
					return Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_StepTypeParam::ConvertTo    Failed !!!"));
			}
			return null;
		}
		
		/// <summary>
		/// A null reader yields an empty list, never null; the reader is disposed once every row
		/// has been read.
		/// </summary>
		private static List<DBC_StepTypeParam> ConvertToList(IDataReader dataReader)
		{
			List<DBC_StepTypeParam> _DBCList = new List<DBC_StepTypeParam>();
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
		/// NULL numeric columns stay 0. A NULL icon becomes an empty string.
		/// </summary>
		private static DBC_StepTypeParam Create(IDataReader dataReader)
		{;
			DBC_StepTypeParam _DBC = new DBC_StepTypeParam();
			//.StepType : DBC_StepTypeParam.StepType
			if( dataReader.IsDBNull(0) == false ) {
				_DBC.StepType = dataReader.GetInt32(0);
			}
			//.StepTypeIconType : DBC_StepTypeParam.StepTypeIconType
			if( dataReader.IsDBNull(1) == false ) {
				_DBC.StepTypeIconType = dataReader.GetInt32(1);
			}
			//.StepTypeIcon : DBC_StepTypeParam.StepTypeIcon
			if( dataReader.IsDBNull(2) ) {
				_DBC.StepTypeIcon = string.Empty;
			}else{
				_DBC.StepTypeIcon = dataReader.GetString(2);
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
			// Clearing the flag lets InitDB fetch the database again on the next lookup.
			ms_InitDB = false;
		}
		
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if( force == false 
			 && ms_CashedDic != null ){
				return;
			}
			
			Clear();
			
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if( RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) )
			{
				// The full load happens between registering and disposing the database, so the
				// caches hold the data after the database is released.
				GetAll();
			}else{
				RsSqliteDBMgr.Instance.Log("DBC_StepTypeParam ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
		
		#endregion
	}
}
