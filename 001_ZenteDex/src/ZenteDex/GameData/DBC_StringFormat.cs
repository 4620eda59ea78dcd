/*
 * Loads format entries keyed by a string Enum from the StringFormat table. Each entry has a string
 * id, a flag and Korean and English parameter pairs. Lookups go through the same lazy caches as
 * the other data classes: a list of every row, and a dictionary from Enum text to the rows with
 * that text. Param0 and Param1 choose the parameter column from RsLanguage.CurrentLanguage at the
 * moment they are read, so a language switch needs no reload.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace ZenteDex.GameData
{
	public class DBC_StringFormat : DBC_Base
	{
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		private	static  List<DBC_StringFormat>							ms_CashedList;
		/// <summary>
		/// Keyed by text. Create turns a NULL Enum into an empty string, so entries built by
		/// GetAll() never have a null key.
		/// </summary>
		private	static  Dictionary<string, List<DBC_StringFormat>>		    ms_CashedDic;
		
		public DBC_StringFormat(){}
		
		#region type  
		/// <summary>
		/// Create reads these seven columns by position 0 to 6, in this order.
		/// </summary>
		public	static string		_ColumnNames    = "Enum,String_ID,IsJongCheck,Param0_Kor,Param1_Kor,Param0_Eng,Param1_Eng";
		public	static string		_QuotedTableName = "StringFormat";
		public	static string		_KeyName		 = "Enum";
		#endregion  
		
		public	string		Enum { get; set; }
		public	Ref_StringFormat		String_ID;
		public	bool		IsJongCheck { get; set; }
		public	string		Param0_Kor { get; set; }
		public	string		Param1_Kor { get; set; }
		public	string		Param0_Eng { get; set; }
		public	string		Param1_Eng { get; set; }
		/// <summary>
		/// Korean gives the _Kor column and English the _Eng column. Any other language falls
		/// through to the English column.
		/// </summary>
		public	string		Param0 { get { switch(RsLanguage.CurrentLanguage) {
				case RsLanguage.eDefine._Kor:
					return Param0_Kor;
				case RsLanguage.eDefine._Eng:
					return Param0_Eng;
			} return Param0_Eng;} }
		/// <summary>
		/// Chooses between Param1_Kor and Param1_Eng in the same way as Param0, with English as the
		/// fallback.
		/// </summary>
		public	string		Param1 { get { switch(RsLanguage.CurrentLanguage) {
				case RsLanguage.eDefine._Kor:
					return Param1_Kor;
				case RsLanguage.eDefine._Eng:
					return Param1_Eng;
			} return Param1_Eng;} }
		
		public override	string	ToString()
		{
			string _str = "DBC_StringFormat[";
			_str += "Enum=";
			// Skips the Enum when it is null, which can only happen on objects that did not come
			// from Create.
			if( Enum != null ){
				_str += Enum;
			}
			_str += ", ";
			_str += "String_ID=";
			_str += String_ID.ToString();
			_str += ", ";
			_str += "IsJongCheck=";
			_str += IsJongCheck.ToString();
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
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				
				if( ms_DB == null ){
					RsSqliteDBMgr.Instance.Log("DBC_StringFormat:InitDB Failed!!!");
				}
			}
		}
		/// <summary>
		/// Get data by key.
		/// </summary>
		public static DBC_StringFormat GetData(string key_Enum, bool IsOutputLog = true)
		{
			// Returns the first row cached for the text key. A miss returns null, logged only when
			// IsOutputLog is true.
			List<DBC_StringFormat> _DBCList = GetAll(key_Enum);
			if( _DBCList != null 
			 && _DBCList.Count > 0 ){
				return _DBCList[ 0 ];
			}
			else if(IsOutputLog == true){
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_StringFormat::GetData(Enum={0})  Failed!!!", key_Enum));
			}
			return null;
		}
		/// <summary>
		/// Get all data by key_s.
		/// </summary>
		public static List<DBC_StringFormat> GetAll(string key_Enum)
		{
			if( ms_CashedDic == null ){
				ms_CashedDic = new Dictionary<string, List<DBC_StringFormat> >();
			}
			
			// The key must not be null: Dictionary.ContainsKey throws ArgumentNullException on a
			// null key, before any query is made.
			if( ms_CashedDic.ContainsKey(key_Enum) == false )
			{
				InitDB();
				if( ms_DB != null ){
					// Single quotes are doubled to form an SQL string literal. For example, the
					// key a'b produces the filter Enum='a''b'. The result, even when empty, is
					// cached under the original key a'b.
					string _SQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, 
						string.Format("{0}='{1}'", _KeyName, key_Enum.Replace("'", "''")) );
					List<DBC_StringFormat> _DBCList = ConvertToList(ms_DB.Execute(_SQL));
					ms_CashedDic.Add(key_Enum, _DBCList);
					
					return _DBCList;
				}
			}
			else
			{
				return ms_CashedDic[key_Enum];
			}	
			// Reached only without a database; the key stays uncached and this log is written
			// regardless of IsOutputLog.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_StringFormat::GetAll(Enum={0})  Failed!!!", key_Enum));
			return null;
		}
		/// <summary>
		/// Get all data.
		/// </summary>
		public static List<DBC_StringFormat> GetAll()
		{
			if( ms_CashedList == null ){
				InitDB();			
				if( ms_DB != null ){
					string _SQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(_SQL));
					
					// The rebuilt dictionary replaces earlier single-key entries. Rows with the
					// same Enum text share one list, in read order.
					ms_CashedDic = new Dictionary<string, List<DBC_StringFormat> >();
					foreach( var _Data in ms_CashedList )
					{
						if( ms_CashedDic.ContainsKey(_Data.Enum) == false ){
							ms_CashedDic.Add(_Data.Enum, new List<DBC_StringFormat>());
						}
						ms_CashedDic[_Data.Enum].Add(_Data);
					}

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_StringFormat::GetAll()"));
			return null;
		}
		
		/// <summary>
		/// Reads only the first row and disposes the reader; a reader with no rows gives null and a
		/// log entry.
		/// </summary>
		private static DBC_StringFormat ConvertTo(IDataReader dataReader)
		{
			if( dataReader == null ){
				return null;
			}
			
			using( dataReader )
			{	
				if( dataReader.Read() ){
					return Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_StringFormat::ConvertTo    Failed !!!"));
			}
			return null;
		}
		
		private static List<DBC_StringFormat> ConvertToList(IDataReader dataReader)
		{
			List<DBC_StringFormat> _DBCList = new List<DBC_StringFormat>();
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
		/// Every text column, the Enum key included, turns NULL into an empty string. The number
		/// and boolean columns keep their defaults on NULL.
		/// </summary>
		private static DBC_StringFormat Create(IDataReader dataReader)
		{;
			DBC_StringFormat _DBC = new DBC_StringFormat();
			//.Enum : DBC_StringFormat.Enum
			if( dataReader.IsDBNull(0) ) {
				_DBC.Enum = string.Empty;
			}else{
				_DBC.Enum = dataReader.GetString(0);
			}
			//.String_ID : DBC_StringFormat.String_ID
			if( dataReader.IsDBNull(1) == false ) {
				_DBC.String_ID = (Ref_StringFormat)dataReader.GetInt32(1);
			}
			//.IsJongCheck : DBC_StringFormat.IsJongCheck
			if( dataReader.IsDBNull(2) == false ) {
				_DBC.IsJongCheck = dataReader.GetBoolean(2);
			}
			//.Param0_Kor : DBC_StringFormat.Param0_Kor
			if( dataReader.IsDBNull(3) ) {
				_DBC.Param0_Kor = string.Empty;
			}else{
				_DBC.Param0_Kor = dataReader.GetString(3);
			}
			//.Param1_Kor : DBC_StringFormat.Param1_Kor
			if( dataReader.IsDBNull(4) ) {
				_DBC.Param1_Kor = string.Empty;
			}else{
				_DBC.Param1_Kor = dataReader.GetString(4);
			}
			//.Param0_Eng : DBC_StringFormat.Param0_Eng
			if( dataReader.IsDBNull(5) ) {
				_DBC.Param0_Eng = string.Empty;
			}else{
				_DBC.Param0_Eng = dataReader.GetString(5);
			}
			//.Param1_Eng : DBC_StringFormat.Param1_Eng
			if( dataReader.IsDBNull(6) ) {
				_DBC.Param1_Eng = string.Empty;
			}else{
				_DBC.Param1_Eng = dataReader.GetString(6);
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
			// With the flag cleared, the next lookup fetches the database again.
			ms_InitDB = false;
		}
		
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// With force set to false, an existing dictionary cache makes this call skip the
			// reload.
			if( force == false 
			 && ms_CashedDic != null ){
				return;
			}
			
			Clear();
			
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if( RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) )
			{
				// The caches are filled before the database is disposed below, so loaded keys stay
				// available from the caches afterwards.
				GetAll();
			}else{
				RsSqliteDBMgr.Instance.Log("DBC_StringFormat ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
		
		#endregion
	}
}
