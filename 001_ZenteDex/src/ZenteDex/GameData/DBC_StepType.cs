/*
 * Maps rows of the StepType SQLite table to DBC_StepType objects and keeps them in two static
 * caches: one list of every row, and one dictionary that groups rows by their StepType value. A
 * key lookup runs GetData → GetAll(key) → InitDB → a SELECT built by RsSqliteUtil → ConvertToList
 * → Create. Each result is cached, even an empty one, so the same key is queried only once.
 * GetAll() loads the whole table and rebuilds the dictionary from it. Clear drops the caches and
 * the database handle, and LoadByEditor uses it before reloading the table from raw bytes.
 */
using System.Data;
using System.Collections.Generic;

namespace ZenteDex.GameData
{
	public class DBC_StepType : DBC_Base
	{
		/// <summary>
		/// Set by the first InitDB call even if no database came back, so a missing database is not
		/// requested again until Clear resets this flag.
		/// </summary>
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		/// <summary>
		/// Filled only by GetAll(); while it is null, the full table has not been loaded.
		/// </summary>
		private	static  List<DBC_StepType>							ms_CashedList;
		/// <summary>
		/// Maps a StepType value to every row with that value, in read order. Entries come either
		/// from single-key queries or from the full load in GetAll().
		/// </summary>
		private	static  Dictionary<int, List<DBC_StepType>>		    ms_CashedDic;
		
		public DBC_StepType(){}
		
		#region type  
		/// <summary>
		/// The column order must match the indices Create reads: column 0 is StepType and column 18
		/// is CheckType.
		/// </summary>
		public	static string		_ColumnNames    = "StepType,StepTypeIconType,AtlasType,StepTypeIcon,IsGuest,ShortcutType,ToInven,ToInvenParent,ToFarming,ToCrafting,ToShop,ToNpcShop,ToCashShop,ToMarket,ToRequestBoard,ToField,ToDressroom,UILink,CheckType";
		public	static string		_QuotedTableName = "StepType";
		public	static string		_KeyName		 = "StepType";
		#endregion  
		
		public	int		StepType { get; set; }
		public	int		StepTypeIconType { get; set; }
		public	Type_AtlasType		AtlasType;
		public	string		StepTypeIcon { get; set; }
		public	bool		IsGuest { get; set; }
		public	Type_ShortcutType		ShortcutType;
		public	bool		ToInven { get; set; }
		public	bool		ToInvenParent { get; set; }
		public	bool		ToFarming { get; set; }
		public	bool		ToCrafting { get; set; }
		public	bool		ToShop { get; set; }
		public	bool		ToNpcShop { get; set; }
		public	bool		ToCashShop { get; set; }
		public	bool		ToMarket { get; set; }
		public	bool		ToRequestBoard { get; set; }
		public	bool		ToField { get; set; }
		public	bool		ToDressroom { get; set; }
		public	Ref_UiLinkType		UILink;
		public	int		CheckType { get; set; }
		
		/// <summary>
		/// Prints only the key, the icon type and the atlas type; the other columns do not appear
		/// in the text.
		/// </summary>
		public override	string	ToString()
		{
			string _str = "DBC_StepType[";
			_str += "StepType=";
			_str += StepType.ToString();
			_str += ", ";
			_str += "StepTypeIconType=";
			_str += StepTypeIconType.ToString();
			_str += ", ";
			_str += "AtlasType=";
			_str += AtlasType.ToString();
			_str += "]";
			return _str;
		}
		
		#region user_script_area

		#endregion
		
		#region base_method_area

		/// <summary>
		/// Asks RsSqliteDBMgr for this table's database on the first call only; later calls return
		/// at once, whether or not that request succeeded.
		/// </summary>
		protected static void InitDB()
		{
			if(!ms_InitDB)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				
				if( ms_DB == null ){
					RsSqliteDBMgr.Instance.Log("DBC_StepType:InitDB Failed!!!");
				}
			}
		}
		/// <summary>
		/// Get data by key.
		/// </summary>
		public static DBC_StepType GetData(int key_StepType, bool IsOutputLog = true)
		{
			// Returns the first cached row for the key, so when several rows share a StepType the
			// one read first wins. A null or empty list gives null, logged only when IsOutputLog
			// is true.
			List<DBC_StepType> _DBCList = GetAll(key_StepType);
			if( _DBCList != null 
			 && _DBCList.Count > 0 ){
				return _DBCList[ 0 ];
			}
			else if(IsOutputLog == true){
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_StepType::GetData(StepType={0})  Failed!!!", key_StepType));
			}
			return null;
		}
		/// <summary>
		/// Get all data by key_s.
		/// </summary>
		public static List<DBC_StepType> GetAll(int key_StepType)
		{
			// Created lazily, so key lookups work before any full load has run.
			if( ms_CashedDic == null ){
				ms_CashedDic = new Dictionary<int, List<DBC_StepType> >();
			}
			
			if( ms_CashedDic.ContainsKey(key_StepType) == false )
			{
				InitDB();
				if( ms_DB != null ){
					// For StepType 5 the WHERE text is "StepType=5". The list is cached even when
					// empty, so a key with no rows later returns the same empty list without a new
					// query.
					string _SQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, 
						string.Format("{0}={1}", _KeyName, key_StepType) );
					List<DBC_StepType> _DBCList = ConvertToList(ms_DB.Execute(_SQL));
					ms_CashedDic.Add(key_StepType, _DBCList);
					
					return _DBCList;
				}
			}
			else
			{
				return ms_CashedDic[key_StepType];
			}	
			// Reached only when the key is not cached and no database is available. Nothing is
			// cached, and this log is written whatever GetData's IsOutputLog says.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_StepType::GetAll(StepType={0})  Failed!!!", key_StepType));
			return null;
		}
		/// <summary>
		/// Get all data.
		/// </summary>
		public static List<DBC_StepType> GetAll()
		{
			if( ms_CashedList == null ){
				InitDB();			
				if( ms_DB != null ){
					string _SQL = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(_SQL));
					
					// Replaces any per-key entries with groups built from the full load. For
					// example, two rows with StepType 3 end up in one list under key 3, in the
					// order they were read.
					ms_CashedDic = new Dictionary<int, List<DBC_StepType> >();
					foreach( var _Data in ms_CashedList )
					{
						if( ms_CashedDic.ContainsKey(_Data.StepType) == false ){
							ms_CashedDic.Add(_Data.StepType, new List<DBC_StepType>());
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
			
			// Reached only when no database is available; the list stays null, so a later call
			// goes through this path again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_StepType::GetAll()"));
			return null;
		}
		
		/// <summary>
		/// Builds one object from the first row only, then disposes the reader. A reader with no
		/// rows gives null plus a log entry.
		/// </summary>
		private static DBC_StepType ConvertTo(IDataReader dataReader)
		{
			if( dataReader == null ){
				return null;
			}
			
			using( dataReader )
			{	
				if( dataReader.Read() ){
					return Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_StepType::ConvertTo    Failed !!!"));
			}
			return null;
		}
		
		/// <summary>
		/// Reads every row into a new list and disposes the reader. A null reader gives an empty
		/// list rather than null, and GetAll(key) caches that list like any other.
		/// </summary>
		private static List<DBC_StepType> ConvertToList(IDataReader dataReader)
		{
			List<DBC_StepType> _DBCList = new List<DBC_StepType>();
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
		/// A NULL in a number, boolean or enum column leaves that field at its default (0, false or
		/// the enum's zero value). A NULL in the icon column becomes an empty string, so
		/// StepTypeIcon is never null here.
		/// </summary>
		private static DBC_StepType Create(IDataReader dataReader)
		{;
			DBC_StepType _DBC = new DBC_StepType();
			//.StepType : DBC_StepType.StepType
			if( dataReader.IsDBNull(0) == false ) {
				_DBC.StepType = dataReader.GetInt32(0);
			}
			//.StepTypeIconType : DBC_StepType.StepTypeIconType
			if( dataReader.IsDBNull(1) == false ) {
				_DBC.StepTypeIconType = dataReader.GetInt32(1);
			}
			//.AtlasType : DBC_StepType.AtlasType
			if( dataReader.IsDBNull(2) == false ) {
				_DBC.AtlasType = (Type_AtlasType)dataReader.GetInt32(2);
			}
			//.StepTypeIcon : DBC_StepType.StepTypeIcon
			if( dataReader.IsDBNull(3) ) {
				_DBC.StepTypeIcon = string.Empty;
			}else{
				_DBC.StepTypeIcon = dataReader.GetString(3);
			}
			//.IsGuest : DBC_StepType.IsGuest
			if( dataReader.IsDBNull(4) == false ) {
				_DBC.IsGuest = dataReader.GetBoolean(4);
			}
			//.ShortcutType : DBC_StepType.ShortcutType
			if( dataReader.IsDBNull(5) == false ) {
				_DBC.ShortcutType = (Type_ShortcutType)dataReader.GetInt32(5);
			}
			//.ToInven : DBC_StepType.ToInven
			if( dataReader.IsDBNull(6) == false ) {
				_DBC.ToInven = dataReader.GetBoolean(6);
			}
			//.ToInvenParent : DBC_StepType.ToInvenParent
			if( dataReader.IsDBNull(7) == false ) {
				_DBC.ToInvenParent = dataReader.GetBoolean(7);
			}
			//.ToFarming : DBC_StepType.ToFarming
			if( dataReader.IsDBNull(8) == false ) {
				_DBC.ToFarming = dataReader.GetBoolean(8);
			}
			//.ToCrafting : DBC_StepType.ToCrafting
			if( dataReader.IsDBNull(9) == false ) {
				_DBC.ToCrafting = dataReader.GetBoolean(9);
			}
			//.ToShop : DBC_StepType.ToShop
			if( dataReader.IsDBNull(10) == false ) {
				_DBC.ToShop = dataReader.GetBoolean(10);
			}
			//.ToNpcShop : DBC_StepType.ToNpcShop
			if( dataReader.IsDBNull(11) == false ) {
				_DBC.ToNpcShop = dataReader.GetBoolean(11);
			}
			//.ToCashShop : DBC_StepType.ToCashShop
			if( dataReader.IsDBNull(12) == false ) {
				_DBC.ToCashShop = dataReader.GetBoolean(12);
			}
			//.ToMarket : DBC_StepType.ToMarket
			if( dataReader.IsDBNull(13) == false ) {
				_DBC.ToMarket = dataReader.GetBoolean(13);
			}
			//.ToRequestBoard : DBC_StepType.ToRequestBoard
			if( dataReader.IsDBNull(14) == false ) {
				_DBC.ToRequestBoard = dataReader.GetBoolean(14);
			}
			//.ToField : DBC_StepType.ToField
			if( dataReader.IsDBNull(15) == false ) {
				_DBC.ToField = dataReader.GetBoolean(15);
			}
			//.ToDressroom : DBC_StepType.ToDressroom
			if( dataReader.IsDBNull(16) == false ) {
				_DBC.ToDressroom = dataReader.GetBoolean(16);
			}
			//.UILink : DBC_StepType.UILink
			if( dataReader.IsDBNull(17) == false ) {
				_DBC.UILink = (Ref_UiLinkType)dataReader.GetInt32(17);
			}
			//.CheckType : DBC_StepType.CheckType
			if( dataReader.IsDBNull(18) == false ) {
				_DBC.CheckType = dataReader.GetInt32(18);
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
			// Resetting this flag lets the next lookup ask RsSqliteDBMgr for the database again.
			ms_InitDB = false;
		}
		
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// With force set to false, an existing dictionary cache makes this call return without
			// reloading anything.
			if( force == false 
			 && ms_CashedDic != null ){
				return;
			}
			
			Clear();
			
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if( RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes) )
			{
				// Fills both caches while the newly registered database is open. The database is
				// disposed right after, so later lookups of keys loaded here are served from the
				// caches.
				GetAll();
			}else{
				RsSqliteDBMgr.Instance.Log("DBC_StepType ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
		
		#endregion
	}
}
