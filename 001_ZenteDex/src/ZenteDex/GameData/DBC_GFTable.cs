/*
 * Loads the GFTable rows, each pairing a level with an experience value, from a SQLite database
 * fetched by table name and keeps them in static caches. GetData goes through GetAll(level), which
 * answers from a per-level dictionary and queries only on a miss. GetAll() reads the whole table
 * once and rebuilds that dictionary by grouping rows on GFLv. InitDB fetches the database lazily,
 * ConvertToList and Create build the objects, and Clear resets everything so LoadByEditor can
 * reload the caches from a byte array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Data;
namespace ZenteDex.GameData
{
    public class DBC_GFTable : DBC_Base
    {
        /// <summary>
        /// True after the first InitDB call even when no database was returned, which stops further
        /// fetch attempts until Clear.
        /// </summary>
        static bool ms_InitDB = false;
        static RsSqliteDB ms_DB = null;

        /// <summary>
        /// Full-table list from GetAll(); null until loaded.
        /// </summary>
        static List<DBC_GFTable> ms_CashedList = null;
        /// <summary>
        /// Level to matching rows; an empty list marks a level already queried with no match.
        /// </summary>
        static Dictionary<int, List<DBC_GFTable>> ms_CashedDic = null;
        /// <summary>
        /// Create reads by ordinal, so GFLv must stay first and GFExp second.
        /// </summary>
        public static string _ColumnNames = "GFLv,GFExp";
        public static string _QuotedTableName = "GFTable";
        public static string _KeyName = "GFLv";
        [ReadOnlyFieldAttribute( "GFLv",  true)]
        public int       GFLv { get; set; } // int key
        [ReadOnlyFieldAttribute( "GFExp",  false)]
        public int      GFExp { get; set; }
        
        /// <summary>
        /// Level 4 with experience 300 gives "DBC_GFTable[GFLv=4, GFExp=300, ]".
        /// </summary>
        public override String ToString()
        {
            string innerText = "DBC_GFTable[";
            innerText += "GFLv=";
            innerText += GFLv.ToString();
            innerText += ", ";
            innerText += "GFExp=";
            innerText += GFExp.ToString();
            innerText += ", ";
            innerText += "]";
            return innerText;
        }
        
        protected static void InitDB() {
            if( !ms_InitDB )
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );

                ms_InitDB = true;

                if( ms_DB == null )
                    RsSqliteDBMgr.Instance.Log( "DBC_GFTable:InitDB Failed!!!" );
            }
        }
        
        /// <summary>
        /// Returns the first row for the level or null; IsOutputLog false suppresses the miss log
        /// only.
        /// </summary>
        public static DBC_GFTable GetData(int key_GFLv, bool IsOutputLog = true)
        {
            List<DBC_GFTable> ds = GetAll( key_GFLv );
            if( ds != null && ds.Count > 0 )
                return ds[0];


            if( IsOutputLog )
                RsSqliteDBMgr.Instance.Log( string.Format("DBC_GFTable::GetData(GFLv={0})  Failed!!!", key_GFLv ) );

            return null;
        }
        
        public static List<DBC_GFTable> GetAll( int key_GFLv ) {
            if( ms_CashedDic == null )
                ms_CashedDic = new Dictionary<int, List<DBC_GFTable>>();
            
            // A hit returns the cached list, which may be empty, with no query.
            if( !ms_CashedDic.ContainsKey( key_GFLv ) ) {
                InitDB();
                
                if( ms_DB != null ) {
                    // For level 4 the filter text is "GFLv=4".
                    string stmt = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_GFLv) );
                    
                    List<DBC_GFTable> list = ConvertToList( ms_DB.Execute( stmt ) );
                    
                    // Even an empty result is stored, so a missing level is queried once only.
                    ms_CashedDic.Add( key_GFLv, list);
                    return list;
                }
            }
            else
                return ms_CashedDic[ key_GFLv ];
            
            // Reached only without a database; null is returned and nothing is cached.
            RsSqliteDBMgr.Instance.Log( string.Format("DBC_GFTable::GetAll(GFLv={0})  Failed!!!", key_GFLv) );
            
            return null;
        }
        
        public static List<DBC_GFTable> GetAll() {
            // The full table is read only while ms_CashedList is null.
            if( ms_CashedList == null )
                {
                InitDB();
                
                if( ms_DB != null ) {
                    string stmt = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, null );
                    
                    ms_CashedList = ConvertToList( ms_DB.Execute( stmt ) );
                    
                    // Discards entries built by per-level lookups and regroups all rows by GFLv.
                    ms_CashedDic = new Dictionary<int, List<DBC_GFTable>>();
                    foreach( DBC_GFTable value in ms_CashedList )
                        {
                        if( false == ms_CashedDic.ContainsKey( value.GFLv ) )
                            {								
                            ms_CashedDic.Add( value.GFLv, new List<DBC_GFTable>());
                            }
                        
                        ms_CashedDic[value.GFLv].Add(value);
                        }
                    
                    return ms_CashedList;
                }
            }
            else
                return ms_CashedList;
            
            // Reached only when ms_DB is null; ms_CashedList stays null.
            RsSqliteDBMgr.Instance.Log( string.Format("DBC_GFTable::GetAll()") );
            
            return null;
        }
        
        /// <summary>
        /// Reads only the first row and disposes the reader; logs and returns null if there is
        /// none.
        /// </summary>
        static private DBC_GFTable ConvertTo(IDataReader dataReader) {
            if( dataReader == null )
                return null;
            using( dataReader )
            {
                if( dataReader.Read())
                    return Create( dataReader );
                RsSqliteDBMgr.Instance.Log( string.Format("DBC_GFTable::ConvertTo    Failed !!!") );
                return null;
            }
        }
        
        static private List<DBC_GFTable> ConvertToList(IDataReader dataReader) {
            List<DBC_GFTable> list = new List<DBC_GFTable>();
            
            // A null reader gives an empty list, which GetAll(level) then caches.
            if( dataReader == null )
                return list;
            using( dataReader )
            {
                while( dataReader.Read())
                    list.Add( Create( dataReader ) );
            }
            
            return list;
        }
        static private DBC_GFTable Create(IDataReader dataReader) {
            DBC_GFTable result = new DBC_GFTable();
            // NULL columns leave the default 0.
            if( !dataReader.IsDBNull(0) )
                result.GFLv = dataReader.GetInt32(0);
            if( !dataReader.IsDBNull(1) )
                result.GFExp = dataReader.GetInt32(1);
            return result;
        }

        #region ..Clear
        /// <summary>
        /// The next lookup after this fetches the database again and re-queries.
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

            
            // With force false, an existing dictionary, even from one key lookup, skips the
            // reload.
            if( force == false
                && ms_CashedDic != null )
                return;
            
            Clear();
            
            // Disposes the table's database before registering the bytes and again after GetAll;
            // the loaded rows stay in the static caches.
            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
            if(RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ))
                GetAll();
            else
                RsSqliteDBMgr.Instance.Log( "DBC_GFTable ResisterDB Failed!!!" );
            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
        }
        #endregion // ..by Editor   
    }
}
