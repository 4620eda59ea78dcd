/*
 * Loads rows of the FriendScript table from a SQLite database obtained by table name and keeps
 * them in static caches. Lookups go from GetData to GetAll(key), which checks a per-id dictionary
 * and queries the database only on a miss. GetAll() instead reads the whole table once and
 * rebuilds that dictionary by grouping rows on FsId. Both paths call InitDB lazily and turn reader
 * rows into objects through ConvertToList and Create. Clear resets all static state, and
 * LoadByEditor uses it to refill the caches from a byte array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Data;
namespace ZenteDex.GameData
{
    public class DBC_FriendScript : DBC_Base
    {
        /// <summary>
        /// Set once InitDB has run, even when no database was returned, so the database is not
        /// fetched again until Clear resets it.
        /// </summary>
        static bool ms_InitDB = false;
        static RsSqliteDB ms_DB = null;

        /// <summary>
        /// Whole-table result of GetAll(); null means the full table has not been loaded yet.
        /// </summary>
        static List<DBC_FriendScript> ms_CashedList = null;
        /// <summary>
        /// Rows grouped by FsId; each id maps to a list, possibly empty, so duplicate ids and ids
        /// with no rows are both cached.
        /// </summary>
        static Dictionary<int, List<DBC_FriendScript>> ms_CashedDic = null;
        /// <summary>
        /// Create reads columns by position, so this order must match its ordinals: FsId 0, FsType
        /// 1, the three descriptions 2 to 4, FsRemoveTime 5.
        /// </summary>
        public static string _ColumnNames = "FsId,FsType,FsDesc_Kor,FsDesc_Eng,FsDesc_Jpn,FsRemoveTime";
        public static string _QuotedTableName = "FriendScript";
        public static string _KeyName = "FsId";
        [ReadOnlyFieldAttribute( "FsId",  true)]
        public int       FsId { get; set; } // int key
        [ReadOnlyFieldAttribute( "FsDesc_Kor",  false)]
        public string   FsDesc_Kor { get; set; } // string
        [ReadOnlyFieldAttribute( "FsDesc_Eng",  false)]
        public string   FsDesc_Eng { get; set; } // string
        [ReadOnlyFieldAttribute( "FsDesc_Jpn",  false)]
        public string   FsDesc_Jpn { get; set; } // string
        public Type_FriendScriptType   FsType;
        [ReadOnlyFieldAttribute( "FsRemoveTime",  false)]
        public int      FsRemoveTime { get; set; }
        /// <summary>
        /// Picks the text for RsLanguage.CurrentLanguage; any language other than Korean, English
        /// or Japanese falls back to the English text.
        /// </summary>
        public string FsDesc{ 
            get{
                switch( RsLanguage.CurrentLanguage )
                    {
                    case RsLanguage.eDefine._Kor: 	return FsDesc_Kor;
                    case RsLanguage.eDefine._Eng: 	return FsDesc_Eng;
                    case RsLanguage.eDefine._Jpn: 	return FsDesc_Jpn;
                    default:							return FsDesc_Eng;
                    }
            }
        }
        
        /// <summary>
        /// Shows only the id, the type and the Korean text; a null Korean text is left out, giving
        /// for id 12 "DBC_FriendScript[FsId=12, FsType=..., FsDesc_Kor=]".
        /// </summary>
        public override String ToString()
        {
            string innerText = "DBC_FriendScript[";
            innerText += "FsId=";
            innerText += FsId.ToString();
            innerText += ", ";
            innerText += "FsType=";
            innerText += FsType.ToString();
            innerText += ", ";
            innerText += "FsDesc_Kor=";
            if( FsDesc_Kor != null )
                innerText += FsDesc_Kor;
            innerText += "]";
            return innerText;
        }
        
        /// <summary>
        /// Every query method calls this before using ms_DB; the database is fetched at most once
        /// per lifetime of the static state.
        /// </summary>
        protected static void InitDB() {
            if( !ms_InitDB )
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );

                ms_InitDB = true;

                if( ms_DB == null )
                    RsSqliteDBMgr.Instance.Log( "DBC_FriendScript:InitDB Failed!!!" );
            }
        }
        
        /// <summary>
        /// Returns the first cached row for the id, or null when no database is available or no row
        /// matches; IsOutputLog only decides whether that miss is logged.
        /// </summary>
        public static DBC_FriendScript GetData(int key_FsId, bool IsOutputLog = true)
        {
            List<DBC_FriendScript> ds = GetAll( key_FsId );
            if( ds != null && ds.Count > 0 )
                return ds[0];


            if( IsOutputLog )
                RsSqliteDBMgr.Instance.Log( string.Format("DBC_FriendScript::GetData(FsId={0})  Failed!!!", key_FsId ) );

            return null;
        }
        
        public static List<DBC_FriendScript> GetAll( int key_FsId ) {
            if( ms_CashedDic == null )
                ms_CashedDic = new Dictionary<int, List<DBC_FriendScript>>();
            
            // On a hit the cached list is returned without a query, including an empty list stored
            // by an earlier miss.
            if( !ms_CashedDic.ContainsKey( key_FsId ) ) {
                InitDB();
                
                if( ms_DB != null ) {
                    // For key 12 the filter text passed to the statement builder is "FsId=12".
                    string stmt = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_FsId) );
                    
                    List<DBC_FriendScript> list = ConvertToList( ms_DB.Execute( stmt ) );
                    
                    // The list is cached even when empty, so a missing id costs one query only.
                    ms_CashedDic.Add( key_FsId, list);
                    return list;
                }
            }
            else
                return ms_CashedDic[ key_FsId ];
            
            // Reached only when no database is available; nothing is cached, and since InitDB will
            // not fetch again, later calls end here too until Clear.
            RsSqliteDBMgr.Instance.Log( string.Format("DBC_FriendScript::GetAll(FsId={0})  Failed!!!", key_FsId) );
            
            return null;
        }
        
        /// <summary>
        /// Loads every row once; later calls return the same list instance.
        /// </summary>
        public static List<DBC_FriendScript> GetAll() {
            if( ms_CashedList == null )
                {
                InitDB();
                
                if( ms_DB != null ) {
                    string stmt = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, null );
                    
                    ms_CashedList = ConvertToList( ms_DB.Execute( stmt ) );
                    
                    // Replaces any dictionary built by per-key lookups; rows with FsId 5, 5 and 9
                    // give 5 mapped to two rows and 9 to one.
                    ms_CashedDic = new Dictionary<int, List<DBC_FriendScript>>();
                    foreach( DBC_FriendScript value in ms_CashedList )
                        {
                        if( false == ms_CashedDic.ContainsKey( value.FsId ) )
                            {								
                            ms_CashedDic.Add( value.FsId, new List<DBC_FriendScript>());
                            }
                        
                        ms_CashedDic[value.FsId].Add(value);
                        }
                    
                    return ms_CashedList;
                }
            }
            else
                return ms_CashedList;
            
            // Only reached when ms_DB is null; ms_CashedList stays null.
            RsSqliteDBMgr.Instance.Log( string.Format("DBC_FriendScript::GetAll()") );
            
            return null;
        }
        
        /// <summary>
        /// Reads just the first row, then disposes the reader; logs and returns null when there is
        /// no row.
        /// </summary>
        static private DBC_FriendScript ConvertTo(IDataReader dataReader) {
            if( dataReader == null )
                return null;
            using( dataReader )
            {
                if( dataReader.Read())
                    return Create( dataReader );
                RsSqliteDBMgr.Instance.Log( string.Format("DBC_FriendScript::ConvertTo    Failed !!!") );
                return null;
            }
        }
        
        static private List<DBC_FriendScript> ConvertToList(IDataReader dataReader) {
            List<DBC_FriendScript> list = new List<DBC_FriendScript>();
            
            // A null reader yields an empty list rather than null, which GetAll(key) then caches.
            if( dataReader == null )
                return list;
            using( dataReader )
            {
                while( dataReader.Read())
                    list.Add( Create( dataReader ) );
            }
            
            return list;
        }
        static private DBC_FriendScript Create(IDataReader dataReader) {
            DBC_FriendScript result = new DBC_FriendScript();
            // A NULL integer column leaves the default 0, and a NULL FsType leaves the enum's zero
            // value.
            if( !dataReader.IsDBNull(0) )
                result.FsId = dataReader.GetInt32(0);
            if( !dataReader.IsDBNull(1) )
                result.FsType = (Type_FriendScriptType)dataReader.GetInt32(1);
            // NULL text columns become string.Empty, so the description properties never return
            // null for rows built here.
            if( dataReader.IsDBNull(2) ) result.FsDesc_Kor = string.Empty; else
                result.FsDesc_Kor = dataReader.GetString(2);
            if( dataReader.IsDBNull(3) ) result.FsDesc_Eng = string.Empty; else
                result.FsDesc_Eng = dataReader.GetString(3);
            if( dataReader.IsDBNull(4) ) result.FsDesc_Jpn = string.Empty; else
                result.FsDesc_Jpn = dataReader.GetString(4);
            if( !dataReader.IsDBNull(5) )
                result.FsRemoveTime = dataReader.GetInt32(5);
            return result;
        }

        #region ..Clear
        /// <summary>
        /// After this the next lookup fetches the database again and queries afresh.
        /// </summary>
        static public void Clear() {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }
        #endregion // ..Clear
        
        #region ..by Editor
        static public void LoadByEditor( byte[] bytes, bool force = true ) {

            
            // With force false, any existing dictionary, even one created by a single key lookup,
            // skips the reload.
            if( force == false
                && ms_CashedDic != null )
                return;
            
            Clear();
            
            // The table's database is disposed before the bytes are registered under the same name
            // and again after GetAll has filled the caches; the loaded rows stay in the static
            // list and dictionary.
            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
            if(RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ))
                GetAll();
            else
                RsSqliteDBMgr.Instance.Log( "DBC_FriendScript ResisterDB Failed!!!" );
            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
        }
        #endregion // ..by Editor   
    }
}
