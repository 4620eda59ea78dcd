/*
 * Maps the BalloonIconType SQLite table, which has an int Value column and a MediumIcon string
 * column, to DBC_BalloonIconType objects. Those objects are cached in static fields shared by
 * every caller. Single-key lookups run a filtered query on a miss and cache whatever list it
 * returns, empty lists included. A full load caches every row and regroups them by Value. Clear
 * resets the caches and database handle, and LoadByEditor rebuilds them from database bytes.
 */
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
    public class DBC_BalloonIconType : DBC_Base
    {
        #region member
        /// <summary>
        /// Set after the first GetDB attempt even if it fails, so a missing database is not looked
        /// up again until Clear.
        /// </summary>
        static bool       ms_InitDB         = false;
        static RsSqliteDB ms_DB             = null;

        static List<DBC_BalloonIconType> ms_CashedList = null;

        /// <summary>
        /// Value to matching rows. Entries are added per key by keyed lookups or rebuilt wholesale
        /// by the full GetAll.
        /// </summary>
        static Dictionary<int , List<DBC_BalloonIconType> > ms_CashedDic = null;
        
        #endregion

        #region property
        // member variable
        public static string _ColumnNames        = "Value,MediumIcon";
        public static string _QuotedTableName    = "BalloonIconType";
        public static string _KeyName            = "Value";
        
        /// <summary>
        /// Key column, read from column 0. It stays 0 when the column is NULL, so such rows are
        /// grouped under key 0.
        /// </summary>
        public int    Value       { get; set; }
        public string MediumIcon  { get; set; }

        #endregion
        
        #region function

        public override string ToString()
        {
            string text = "DBC_BalloonIconType[";
            text += "Value=";
            text += Value.ToString();
            text += ", ";
            text += "MediumIcon=";
            if( MediumIcon != null )
            {
                text += MediumIcon;
            }
            text += ", ";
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
                    RsSqliteDBMgr.Instance.Log( "DBC_BalloonIconType:InitDB Failed!!!" );
                }
            }
        }
        
        /// <summary>
        /// First cached row for the Value, or null when none matches or no database handle is
        /// available.
        /// </summary>
        public static DBC_BalloonIconType GetData( int key_Value , bool IsOutputLog = true )
        {
            List< DBC_BalloonIconType > cashedList = GetAll( key_Value );
            if( cashedList != null && cashedList.Count > 0 )
            {
                return cashedList[ 0 ];
            }
            
            if( IsOutputLog == true )
            {
                RsSqliteDBMgr.Instance.Log( string.Format( "DBC_BalloonIconType::GetData(Value={0})  Failed!!!" , key_Value) );
            }
            return null;
        }
        
        /// <summary>
        /// A miss queries rows with this Value, and the result is cached even when empty. Null
        /// comes back only when the database handle is missing, and that result is not cached.
        /// </summary>
        public static List< DBC_BalloonIconType > GetAll( int key_Value )
        {
            if( ms_CashedDic == null )
            {
                ms_CashedDic = new Dictionary< int , List< DBC_BalloonIconType > >();
            }
            
            if( ms_CashedDic.ContainsKey( key_Value ) == false )
            {
                InitDB();
                
                if( ms_DB != null )
                {
                    // The int key is formatted into the filter, so key 3 yields Value=3.
                    string szSelectStatement = RsSqliteUtil.ToSelectStatement( _ColumnNames , _QuotedTableName , string.Format( "{0}={1}" , _KeyName , key_Value ) );
                    
                    List< DBC_BalloonIconType > new_list = ConvertToList( ms_DB.Execute( szSelectStatement ) );
                    
                    ms_CashedDic.Add( key_Value , new_list );
                    
                    return new_list;
                }
            }
            else
            {
                return ms_CashedDic[ key_Value ];
            }
            
            RsSqliteDBMgr.Instance.Log( string.Format( "DBC_BalloonIconType::GetAll(Value={0})  Failed!!!" , key_Value) );
            return null;
        }

        /// <summary>
        /// Loads the whole table once, then returns the same list instance until Clear.
        /// </summary>
        public static List< DBC_BalloonIconType > GetAll()
        {
            if( ms_CashedList == null )
            {
                InitDB();
                
                if( ms_DB != null )
                {
                    string szSelectStatement = RsSqliteUtil.ToSelectStatement( _ColumnNames , _QuotedTableName , null );
                    
                    ms_CashedList = ConvertToList( ms_DB.Execute( szSelectStatement ) );

                    // Replaces the per-key dictionary so every Value in the table maps to its rows
                    // in reader order.
                    ms_CashedDic = new Dictionary<int, List<DBC_BalloonIconType>>();
                    foreach(var data in ms_CashedList)
                    {
                        if( ms_CashedDic.ContainsKey( data.Value ) == false )
                        {
                            ms_CashedDic.Add( data.Value , new List<DBC_BalloonIconType>() );
                        }

                        ms_CashedDic[data.Value].Add( data );
                    }
                    
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            
            RsSqliteDBMgr.Instance.Log( string.Format( "DBC_BalloonIconType::GetAll()") );
            return null;
        }
        
        private static DBC_BalloonIconType ConvertTo( IDataReader dataReader )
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
                
                RsSqliteDBMgr.Instance.Log( string.Format( "DBC_BalloonIconType::ConvertTo    Failed !!!") );
                return null;
            }
        }
        
        private static List< DBC_BalloonIconType > ConvertToList( IDataReader dataReader )
        {
            List< DBC_BalloonIconType > list = new List< DBC_BalloonIconType >();
            if( dataReader == null )
            {
                return list;
            }
            
            using ( dataReader )
            {
                while ( dataReader.Read() )
                {
                    DBC_BalloonIconType data = Create( dataReader );

                    list.Add( data );
                }
            }
            return list;
        }
        
        /// <summary>
        /// Column 0 is the int key and column 1 is the icon text, matching _ColumnNames. NULL text
        /// is stored as "".
        /// </summary>
        private static DBC_BalloonIconType Create( IDataReader dataReader )
        {
            DBC_BalloonIconType data = new DBC_BalloonIconType();
            
            if( dataReader.IsDBNull( 0 ) == false )
            {
                data.Value = dataReader.GetInt32( 0 );
            }
            
            if( dataReader.IsDBNull( 1 ) == true )
            {
                data.MediumIcon = "";
            }
            else
            {
                data.MediumIcon = dataReader.GetString( 1 );
            }
            
            return data;
        }
        #endregion

        /// <summary>
        /// Resets all static state; the next lookup calls InitDB and queries again.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic  = null;
            ms_DB         = null;
            ms_InitDB     = false;
        }

        /// <summary>
        /// With force false, any existing dictionary, even one built by a single keyed lookup,
        /// makes this return early. Otherwise it registers the bytes, fills the caches through
        /// GetAll and disposes the database again.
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
                RsSqliteDBMgr.Instance.Log( "DBC_BalloonIconType ResisterDB Failed!!!" );
            }

            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
        }
    }
}
