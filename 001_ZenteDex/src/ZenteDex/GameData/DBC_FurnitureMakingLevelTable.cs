/*
 * Loads the FurnitureMakingLevelTable rows, each pairing a level with an experience value, from a
 * SQLite database found by table name and keeps them in static caches. GetData and GetAll(level)
 * look in a per-level dictionary and query only on a miss, while GetAll() reads the whole table
 * once and regroups the dictionary by level. InitDB fetches the database lazily, and ConvertToList
 * with Create turns reader rows into objects. Clear empties all static state, which LoadByEditor
 * relies on before refilling the caches from a byte array. The class has no base type, GetData
 * always logs a miss, and LoadByEditor always reloads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Data;
namespace ZenteDex.GameData
{
    public class DBC_FurnitureMakingLevelTable
    {
        /// <summary>
        /// Set after the first InitDB call whether or not a database came back, so a missing
        /// database is not looked up again until Clear.
        /// </summary>
        static bool ms_InitDB = false;
        static RsSqliteDB ms_DB = null;

        /// <summary>
        /// Whole-table result of GetAll(); null until the full table has been read.
        /// </summary>
        static List<DBC_FurnitureMakingLevelTable> ms_CashedList = null;
        /// <summary>
        /// Level to rows; an empty list records a level already queried with no match, so it is not
        /// queried again.
        /// </summary>
        static Dictionary<int, List<DBC_FurnitureMakingLevelTable>> ms_CashedDic = null;
        /// <summary>
        /// Create reads by position, so the level must stay at ordinal 0 and the experience at
        /// ordinal 1.
        /// </summary>
        public static string _ColumnNames = "FurnitureMakingLevel,FurnitureMakingExp";
        public static string _QuotedTableName = "FurnitureMakingLevelTable";
        public static string _KeyName = "FurnitureMakingLevel";
        [ReadOnlyFieldAttribute( "FurnitureMakingLevel",  true)]
        public int       FurnitureMakingLevel { get; set; } // int key
        [ReadOnlyFieldAttribute( "FurnitureMakingExp",  false)]
        public int      FurnitureMakingExp { get; set; }
        
        /// <summary>
        /// Level 3 with experience 120 gives "DBC_FurnitureMakingLevelTable[FurnitureMakingLevel=3,
        /// FurnitureMakingExp=120, ]", with a separator before the closing bracket.
        /// </summary>
        public override String ToString()
        {
            string innerText = "DBC_FurnitureMakingLevelTable[";
            innerText += "FurnitureMakingLevel=";
            innerText += FurnitureMakingLevel.ToString();
            innerText += ", ";
            innerText += "FurnitureMakingExp=";
            innerText += FurnitureMakingExp.ToString();
            innerText += ", ";
            innerText += "]";
            return innerText;
        }
        
        /// <summary>
        /// Called by both GetAll overloads before they read ms_DB.
        /// </summary>
        protected static void InitDB() {
            if( !ms_InitDB )
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );

                ms_InitDB = true;

                if( ms_DB == null )
                    RsSqliteDBMgr.Instance.Log( "DBC_FurnitureMakingLevelTable:InitDB Failed!!!" );
            }
        }
        
        /// <summary>
        /// Returns the first row for the level; there is no switch to silence the log, so every
        /// miss is logged.
        /// </summary>
        public static DBC_FurnitureMakingLevelTable GetData(int key_FurnitureMakingLevel)
        {
            List<DBC_FurnitureMakingLevelTable> ds = GetAll( key_FurnitureMakingLevel );
            if( ds != null && ds.Count > 0 )
                return ds[0];

            RsSqliteDBMgr.Instance.Log( string.Format("DBC_FurnitureMakingLevelTable::GetData(FurnitureMakingLevel={0})  Failed!!!", key_FurnitureMakingLevel ) );

            return null;
        }
        
        public static List<DBC_FurnitureMakingLevelTable> GetAll( int key_FurnitureMakingLevel ) {
            if( ms_CashedDic == null )
                ms_CashedDic = new Dictionary<int, List<DBC_FurnitureMakingLevelTable>>();
            
            // A cached list is returned as is, even an empty one, without touching the database.
            if( !ms_CashedDic.ContainsKey( key_FurnitureMakingLevel ) ) {
                InitDB();
                
                if( ms_DB != null ) {
                    // For level 7 the filter text is "FurnitureMakingLevel=7".
                    string stmt = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_FurnitureMakingLevel) );
                    
                    List<DBC_FurnitureMakingLevelTable> list = ConvertToList( ms_DB.Execute( stmt ) );
                    
                    // Caching the possibly empty result means each level is queried at most once
                    // until Clear.
                    ms_CashedDic.Add( key_FurnitureMakingLevel, list);
                    return list;
                }
            }
            else
                return ms_CashedDic[ key_FurnitureMakingLevel ];
            
            // Only reached without a database; returns null and caches nothing.
            RsSqliteDBMgr.Instance.Log( string.Format("DBC_FurnitureMakingLevelTable::GetAll(FurnitureMakingLevel={0})  Failed!!!", key_FurnitureMakingLevel) );
            
            return null;
        }
        
        public static List<DBC_FurnitureMakingLevelTable> GetAll() {
            // The table is read only while ms_CashedList is null; after that the same list is
            // returned.
            if( ms_CashedList == null )
                {
                InitDB();
                
                if( ms_DB != null ) {
                    string stmt = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, null );
                    
                    ms_CashedList = ConvertToList( ms_DB.Execute( stmt ) );
                    
                    // A fresh dictionary replaces entries stored by earlier per-level lookups, so
                    // every level present in the table now maps to all of its rows.
                    ms_CashedDic = new Dictionary<int, List<DBC_FurnitureMakingLevelTable>>();
                    foreach( DBC_FurnitureMakingLevelTable value in ms_CashedList )
                        {
                        if( false == ms_CashedDic.ContainsKey( value.FurnitureMakingLevel ) )
                            {								
                            ms_CashedDic.Add( value.FurnitureMakingLevel, new List<DBC_FurnitureMakingLevelTable>());
                            }
                        
                        ms_CashedDic[value.FurnitureMakingLevel].Add(value);
                        }
                    
                    return ms_CashedList;
                }
            }
            else
                return ms_CashedList;
            
            // Reached only when ms_DB is null, leaving ms_CashedList null.
            RsSqliteDBMgr.Instance.Log( string.Format("DBC_FurnitureMakingLevelTable::GetAll()") );
            
            return null;
        }
        
        /// <summary>
        /// Takes only the first row and disposes the reader; no row means a log entry and null.
        /// </summary>
        static private DBC_FurnitureMakingLevelTable ConvertTo(IDataReader dataReader) {
            if( dataReader == null )
                return null;
            using( dataReader )
            {
                if( dataReader.Read())
                    return Create( dataReader );
                RsSqliteDBMgr.Instance.Log( string.Format("DBC_FurnitureMakingLevelTable::ConvertTo    Failed !!!") );
                return null;
            }
        }
        
        static private List<DBC_FurnitureMakingLevelTable> ConvertToList(IDataReader dataReader) {
            List<DBC_FurnitureMakingLevelTable> list = new List<DBC_FurnitureMakingLevelTable>();
            
            // A null reader still gives an empty list, never null.
            if( dataReader == null )
                return list;
            using( dataReader )
            {
                while( dataReader.Read())
                    list.Add( Create( dataReader ) );
            }
            
            return list;
        }
        static private DBC_FurnitureMakingLevelTable Create(IDataReader dataReader) {
            DBC_FurnitureMakingLevelTable result = new DBC_FurnitureMakingLevelTable();
            // NULL columns keep the default 0 for level and experience.
            if( !dataReader.IsDBNull(0) )
                result.FurnitureMakingLevel = dataReader.GetInt32(0);
            if( !dataReader.IsDBNull(1) )
                result.FurnitureMakingExp = dataReader.GetInt32(1);
            return result;
        }

        #region ..Clear
        /// <summary>
        /// Resets the caches, the database reference and the init flag together, so the next lookup
        /// fetches and queries again.
        /// </summary>
        static public void Clear() {
            ms_CashedList = null;
            ms_CashedDic = null;
            ms_DB = null;
            ms_InitDB = false;
        }
        #endregion // ..Clear
        
        #region ..by Editor
        /// <summary>
        /// Always clears and reloads; a failed registration is only logged, and the caches stay
        /// empty.
        /// </summary>
        static public void LoadByEditor( byte[] bytes ) {
            Clear();
            
            // The database registered under this table name is disposed before registering the
            // bytes and after GetAll has read them; the rows remain in the static caches.
            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
            if(RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ))
                GetAll();
            else
                RsSqliteDBMgr.Instance.Log( "DBC_FurnitureMakingLevelTable ResisterDB Failed!!!" );
            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
        }
        #endregion // ..by Editor   
    }
}
