/*
 * Exposes the AnimationLists SQLite table as DBC_AnimationLists objects keyed by animation name,
 * with static caches shared by all callers. Keyed lookups query one name and cache the list of
 * matches. The full load fills a name-to-rows dictionary in one pass. Create maps columns by
 * position, and it also splits the pipe-delimited random-animation column into an array. Clear and
 * LoadByEditor reset the shared state and reload it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
    public class DBC_AnimationLists : DBC_Base
    {
        #region member

        /// <summary>
        /// Stays true after the first lookup attempt even when GetDB returned null, until Clear.
        /// </summary>
        static bool       ms_InitDB         = false;
        static RsSqliteDB ms_DB             = null;
        
        static List<DBC_AnimationLists> ms_CashedList = null;

        /// <summary>
        /// Keyed by animation name. A row whose name column is NULL is stored under the empty
        /// string, because Create turns NULL text into "".
        /// </summary>
        static Dictionary<string , List<DBC_AnimationLists> > ms_CashedDic = null;

        /// <summary>
        /// Starts as an empty array and stays empty when the column is NULL. Otherwise it holds one
        /// entry per '|'-separated piece.
        /// </summary>
        public string[] RndAnimListsArray = new string[0];
        #endregion

        #region property
        // member variable
        public static string _ColumnNames        = "AnimName,AnimLoopType,DefaultNextAnim,RndMinTime,RndMaxTime,RndAnimLists,AnimDesc,IsUse,ExistFrontAnim,ExistBackAnim";
        public static string _QuotedTableName    = "AnimationLists";
        public static string _KeyName            = "AnimName";
        
        public string AnimName         { get; set; }
        public bool   AnimLoopType     { get; set; }
        public string DefaultNextAnim  { get; set; }
        public int    RndMinTime       { get; set; }
        public int    RndMaxTime       { get; set; }
        public string AnimDesc         { get; set; }
        public bool   IsUse            { get; set; }
        public bool   ExistFrontAnim   { get; set; }
        public bool   ExistBackAnim    { get; set; }

        #endregion
        
        #region function

        public override string ToString()
        {
            string text = "DBC_AnimationLists[";
            text += "AnimName=";
            if( AnimName != null )
            {
                text += AnimName;
            }
            text += ", ";
            text += "AnimLoopType=";
            text += AnimLoopType.ToString();
            text += ", ";
            text += "DefaultNextAnim=";
            if( DefaultNextAnim != null )
            {
                text += DefaultNextAnim;
            }
            text += "]";
            
            return text;
        }
        
        protected static void InitDB()
        {
            if( ms_InitDB == false )
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
                ms_InitDB = true;
                
                if( ms_DB == null )
                {
                    RsSqliteDBMgr.Instance.Log( "DBC_AnimationLists:InitDB Failed!!!" );
                }
            }
        }
        
        /// <summary>
        /// Returns the first cached row for the name, or null. The log flag affects only this
        /// method's own message.
        /// </summary>
        public static DBC_AnimationLists GetData( string key_AnimName , bool IsOutputLog = true )
        {
            List< DBC_AnimationLists > cashedList = GetAll( key_AnimName );
            if( cashedList != null && cashedList.Count > 0 )
            {
                return cashedList[ 0 ];
            }
            
            if( IsOutputLog == true )
            {
                RsSqliteDBMgr.Instance.Log( string.Format( "DBC_AnimationLists::GetData(AnimName={0})  Failed!!!" , key_AnimName) );
            }
            return null;
        }
        
        /// <summary>
        /// The name must not be null, because Dictionary.ContainsKey throws on a null key. A miss
        /// with a database handle always caches the list, including an empty one.
        /// </summary>
        public static List< DBC_AnimationLists > GetAll( string key_AnimName )
        {
            if( ms_CashedDic == null )
            {
                ms_CashedDic = new Dictionary< string , List< DBC_AnimationLists > >();
            }
            
            if( ms_CashedDic.ContainsKey( key_AnimName ) == false )
            {
                InitDB();
                
                if( ms_DB != null )
                {
                    // Single quotes are doubled so the name stays inside the SQL string literal,
                    // so it's becomes AnimName='it''s'.
                    string szSelectStatement = RsSqliteUtil.ToSelectStatement( _ColumnNames , _QuotedTableName , string.Format( "{0}='{1}'" , _KeyName , key_AnimName.Replace( "'" , "''" ) ) );
                    
                    List< DBC_AnimationLists > new_list = ConvertToList( ms_DB.Execute( szSelectStatement ) );
                    
                    ms_CashedDic.Add( key_AnimName , new_list );
                    
                    return new_list;
                }
            }
            else
            {
                return ms_CashedDic[ key_AnimName ];
            }
            
            RsSqliteDBMgr.Instance.Log( string.Format( "DBC_AnimationLists::GetAll(AnimName={0})  Failed!!!" , key_AnimName) );
            return null;
        }

        /// <summary>
        /// The first call loads all rows and regroups them by name, replacing any per-name lists
        /// cached before. Later calls return the same list until Clear.
        /// </summary>
        public static List< DBC_AnimationLists > GetAll()
        {
            if( ms_CashedList == null )
            {
                InitDB();
                
                if( ms_DB != null )
                {
                    string szSelectStatement = RsSqliteUtil.ToSelectStatement( _ColumnNames , _QuotedTableName , null );
                    
                    ms_CashedList = ConvertToList( ms_DB.Execute( szSelectStatement ) );

                    ms_CashedDic = new Dictionary<string, List<DBC_AnimationLists>>();
                    foreach(var data in ms_CashedList)
                    {
                        if( ms_CashedDic.ContainsKey( data.AnimName ) == false )
                        {
                            ms_CashedDic.Add( data.AnimName , new List<DBC_AnimationLists>() );
                        }

                        ms_CashedDic[data.AnimName].Add( data );
                    }
                    
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            
            RsSqliteDBMgr.Instance.Log( string.Format( "DBC_AnimationLists::GetAll()") );
            return null;
        }
        
        private static DBC_AnimationLists ConvertTo( IDataReader dataReader )
        {
            if( dataReader == null )
            {
                return null;
            }
            
            using ( dataReader )
            {
                if ( dataReader.Read() )
                {
                    return Create( dataReader );
                }
                
                RsSqliteDBMgr.Instance.Log( string.Format( "DBC_AnimationLists::ConvertTo    Failed !!!") );
                return null;
            }
        }
        
        /// <summary>
        /// A null reader yields an empty list, and the reader is disposed after the last row.
        /// </summary>
        private static List< DBC_AnimationLists > ConvertToList( IDataReader dataReader )
        {
            List< DBC_AnimationLists > list = new List< DBC_AnimationLists >();
            if( dataReader == null )
            {
                return list;
            }
            
            using ( dataReader )
            {
                while ( dataReader.Read() )
                {
                    DBC_AnimationLists data = Create( dataReader );

                    list.Add( data );
                }
            }
            return list;
        }
        
        /// <summary>
        /// Column indices follow _ColumnNames. NULL booleans and ints keep their defaults, and NULL
        /// text becomes "".
        /// </summary>
        private static DBC_AnimationLists Create( IDataReader dataReader )
        {
            DBC_AnimationLists data = new DBC_AnimationLists();
            
            if( dataReader.IsDBNull( 0 ) == true )
            {
                data.AnimName = "";
            }
            else
            {
                data.AnimName = dataReader.GetString( 0 );
            }
            
            if( dataReader.IsDBNull( 1 ) == false )
            {
                data.AnimLoopType = dataReader.GetBoolean( 1 );
            }
            
            if( dataReader.IsDBNull( 2 ) == true )
            {
                data.DefaultNextAnim = "";
            }
            else
            {
                data.DefaultNextAnim = dataReader.GetString( 2 );
            }
            
            if( dataReader.IsDBNull( 3 ) == false )
            {
                data.RndMinTime = dataReader.GetInt32( 3 );
            }
            
            if( dataReader.IsDBNull( 4 ) == false )
            {
                data.RndMaxTime = dataReader.GetInt32( 4 );
            }
            
            string temp = string.Empty;
            if( dataReader.IsDBNull( 5 ) == true )
            {
                temp = string.Empty;
            }
            else
            {
                temp = dataReader.GetString( 5 );
                
                // Every piece is kept, including empty ones, so "walk|idle" gives two entries and
                // "a||b" gives three with an empty middle entry. A non-NULL empty string gives one
                // empty entry.
                string[] sep = temp.Split( '|' );
                int iLen = sep.Length;
                data.RndAnimListsArray = new string[iLen];
                for ( int i = 0 ; i < iLen ; i++ )
                {
                    string item = sep[i];
                    data.RndAnimListsArray[i] = item;
                }
            }
            
            if( dataReader.IsDBNull( 6 ) == true )
            {
                data.AnimDesc = "";
            }
            else
            {
                data.AnimDesc = dataReader.GetString( 6 );
            }
            
            if( dataReader.IsDBNull( 7 ) == false )
            {
                data.IsUse = dataReader.GetBoolean( 7 );
            }
            
            if( dataReader.IsDBNull( 8 ) == false )
            {
                data.ExistFrontAnim = dataReader.GetBoolean( 8 );
            }
            
            if( dataReader.IsDBNull( 9 ) == false )
            {
                data.ExistBackAnim = dataReader.GetBoolean( 9 );
            }
            
            return data;
        }
        #endregion

        /// <summary>
        /// After this, the next lookup reacquires the database through InitDB and requeries.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic  = null;
            ms_DB         = null;
            ms_InitDB     = false;
        }

        /// <summary>
        /// Skips the reload only when force is false and a name dictionary already exists.
        /// Otherwise it registers the bytes, loads everything through GetAll and disposes the
        /// database again.
        /// </summary>
        public static void LoadByEditor( byte[] bytes , bool force = true )
        {
            if( force == false && ms_CashedDic != null )
            {
                return;
            }

            Clear();
            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );

            if( RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName , bytes ) == true )
            {
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log( "DBC_AnimationLists ResisterDB Failed!!!" );
            }

            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
        }
    }
}
