/*
 * Serves rows of the AchieveInfoTable SQLite table as DBC_AchieveInfoTable objects and caches them
 * in static fields for the rest of the run. GetData and the keyed GetAll look up one AchieveId. On
 * a cache miss they run a filtered SELECT and store the resulting list, even when it is empty. The
 * parameterless GetAll loads the whole table once and rebuilds the per-key dictionary from it.
 * Create turns each reader row into an object by column position. Clear and LoadByEditor reset
 * that static state, and LoadByEditor reloads it from a byte array.
 */
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
    public class DBC_AchieveInfoTable : DBC_Base
    {
        #region member
        /// <summary>
        /// Set to true after the first GetDB attempt whether or not a handle came back. A failed
        /// lookup is therefore not retried until Clear resets this flag.
        /// </summary>
        static bool       ms_InitDB         = false;
        static RsSqliteDB ms_DB             = null;
        
        /// <summary>
        /// Whole-table result of the parameterless GetAll. Null means the full table has not been
        /// loaded since the last Clear.
        /// </summary>
        static List<DBC_AchieveInfoTable> ms_CashedList = null;

        /// <summary>
        /// AchieveId to matching rows. Keyed lookups fill it one key at a time, and a full GetAll
        /// replaces it with every key grouped. A key that matched no rows is stored as an empty
        /// list, so the database is not queried for it again.
        /// </summary>
        static Dictionary<int , List<DBC_AchieveInfoTable> > ms_CashedDic = null;
        
        /// <summary>
        /// Filled from columns 15 and 21 by casting the stored integer straight to the enum, so any
        /// integer is accepted without checking it against the defined members.
        /// </summary>
        public Ref_StepType StepType;
        public Ref_RewardType RewType;
        #endregion

        #region property
        // member variable
        public static string _ColumnNames        = "AchieveId,SortIndex,ReqAchieveId,IsSecret,IconId,Grade,AchieveName_Kor,AchieveName_Eng,AchieveName_Jpn,TitleName_Kor,TitleName_Eng,TitleName_Jpn,AchieveDescription_Kor,AchieveDescription_Eng,AchieveDescription_Jpn,StepType,Value1,Value2,Value3,Value4,Value5,RewType,RewStatusValue,RewItemId,RewItemCnt,UsePeriod,LimitTimeStart,LimitTimeEnd";
        /// <summary>
        /// Used both as the database name passed to RsSqliteDBMgr and as the table name in each
        /// SELECT.
        /// </summary>
        public static string _QuotedTableName    = "AchieveInfoTable";
        public static string _KeyName            = "AchieveId";
        
        public int    AchieveId               { get; set; }
        public int    SortIndex               { get; set; }
        public int    ReqAchieveId            { get; set; }
        public bool   IsSecret                { get; set; }
        public string IconId                  { get; set; }
        public int    Grade                   { get; set; }
        public string AchieveName_Kor         { get; set; }
        public string AchieveName_Eng         { get; set; }
        public string AchieveName_Jpn         { get; set; }
        public string TitleName_Kor           { get; set; }
        public string TitleName_Eng           { get; set; }
        public string TitleName_Jpn           { get; set; }
        public string AchieveDescription_Kor  { get; set; }
        public string AchieveDescription_Eng  { get; set; }
        public string AchieveDescription_Jpn  { get; set; }
        public int    Value1                  { get; set; }
        public int    Value2                  { get; set; }
        public int    Value3                  { get; set; }
        public int    Value4                  { get; set; }
        public int    Value5                  { get; set; }
        public int    RewStatusValue          { get; set; }
        public int    RewItemId               { get; set; }
        public int    RewItemCnt              { get; set; }
        public bool   UsePeriod               { get; set; }
        public string LimitTimeStart          { get; set; }
        public string LimitTimeEnd            { get; set; }

        // 특수형
        public string AchieveName
        {
            // Picks the column for RsLanguage.CurrentLanguage. Any language other than the three
            // handled falls back to the English text.
            get
            {
                switch ( RsLanguage.CurrentLanguage )
                {
                    case RsLanguage.eDefine._Kor:
                        return AchieveName_Kor;
                    case RsLanguage.eDefine._Eng:
                        return AchieveName_Eng;
                    case RsLanguage.eDefine._Jpn:
                        return AchieveName_Jpn;
                }
                return AchieveName_Eng;
            }
        }
        
        // 특수형
        public string TitleName
        {
            get
            {
                switch ( RsLanguage.CurrentLanguage )
                {
                    case RsLanguage.eDefine._Kor:
                        return TitleName_Kor;
                    case RsLanguage.eDefine._Eng:
                        return TitleName_Eng;
                    case RsLanguage.eDefine._Jpn:
                        return TitleName_Jpn;
                }
                return TitleName_Eng;
            }
        }
        
        // 특수형
        public string AchieveDescription
        {
            get
            {
                switch ( RsLanguage.CurrentLanguage )
                {
                    case RsLanguage.eDefine._Kor:
                        return AchieveDescription_Kor;
                    case RsLanguage.eDefine._Eng:
                        return AchieveDescription_Eng;
                    case RsLanguage.eDefine._Jpn:
                        return AchieveDescription_Jpn;
                }
                return AchieveDescription_Eng;
            }
        }

        #endregion
        
        #region function

        /// <summary>
        /// Shows only the id, sort index and required achievement id, not the other columns.
        /// </summary>
        public override string ToString()
        {
            string text = "DBC_AchieveInfoTable[";
            text += "AchieveId=";
            text += AchieveId.ToString();
            text += ", ";
            text += "SortIndex=";
            text += SortIndex.ToString();
            text += ", ";
            text += "ReqAchieveId=";
            text += ReqAchieveId.ToString();
            text += "]";
            
            return text;
        }
        
        /// <summary>
        /// Caches the handle from RsSqliteDBMgr on first use; later calls do nothing until Clear
        /// runs.
        /// </summary>
        protected static void InitDB()
        {
            if( ms_InitDB == false )
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
                ms_InitDB = true;
                
                if( ms_DB == null )
                {
                    RsSqliteDBMgr.Instance.Log( "DBC_AchieveInfoTable:InitDB Failed!!!" );
                }
            }
        }
        
        /// <summary>
        /// Returns the first row cached for the id, in the order the reader returned them. Returns
        /// null when no row matches or the database is unavailable. IsOutputLog only silences this
        /// method's own message; the keyed GetAll still logs when the database is missing.
        /// </summary>
        public static DBC_AchieveInfoTable GetData( int key_AchieveId , bool IsOutputLog = true )
        {
            List< DBC_AchieveInfoTable > cashedList = GetAll( key_AchieveId );
            if( cashedList != null && cashedList.Count > 0 )
            {
                return cashedList[ 0 ];
            }
            
            if( IsOutputLog == true )
            {
                RsSqliteDBMgr.Instance.Log( string.Format( "DBC_AchieveInfoTable::GetData(AchieveId={0})  Failed!!!" , key_AchieveId) );
            }
            return null;
        }
        
        /// <summary>
        /// Cached per-key lookup. A hit returns the stored list instance itself. A miss queries
        /// only rows with this AchieveId and caches the result. It returns null without caching
        /// only when no database handle exists.
        /// </summary>
        public static List< DBC_AchieveInfoTable > GetAll( int key_AchieveId )
        {
            if( ms_CashedDic == null )
            {
                ms_CashedDic = new Dictionary< int , List< DBC_AchieveInfoTable > >();
            }
            
            if( ms_CashedDic.ContainsKey( key_AchieveId ) == false )
            {
                InitDB();
                
                if( ms_DB != null )
                {
                    // The int key is formatted directly into the filter, so id 1001 gives the
                    // condition AchieveId=1001.
                    string szSelectStatement = RsSqliteUtil.ToSelectStatement( _ColumnNames , _QuotedTableName , string.Format( "{0}={1}" , _KeyName , key_AchieveId ) );
                    
                    List< DBC_AchieveInfoTable > new_list = ConvertToList( ms_DB.Execute( szSelectStatement ) );
                    
                    // Adding is safe here because the branch is entered only when the key is
                    // absent. An empty result is cached too.
                    ms_CashedDic.Add( key_AchieveId , new_list );
                    
                    return new_list;
                }
            }
            else
            {
                return ms_CashedDic[ key_AchieveId ];
            }
            
            // Reached only on a cache miss with no database handle.
            RsSqliteDBMgr.Instance.Log( string.Format( "DBC_AchieveInfoTable::GetAll(AchieveId={0})  Failed!!!" , key_AchieveId) );
            return null;
        }

        /// <summary>
        /// Loads every row once, then serves the same list instance until Clear.
        /// </summary>
        public static List< DBC_AchieveInfoTable > GetAll()
        {
            if( ms_CashedList == null )
            {
                InitDB();
                
                if( ms_DB != null )
                {
                    string szSelectStatement = RsSqliteUtil.ToSelectStatement( _ColumnNames , _QuotedTableName , null );
                    
                    ms_CashedList = ConvertToList( ms_DB.Execute( szSelectStatement ) );

                    // Replaces any per-key lists built earlier, so after a full load every id
                    // present in the table has an entry. Rows sharing an id are appended in reader
                    // order, so GetData returns the first one read.
                    ms_CashedDic = new Dictionary<int, List<DBC_AchieveInfoTable>>();
                    foreach(var data in ms_CashedList)
                    {
                        if( ms_CashedDic.ContainsKey( data.AchieveId ) == false )
                        {
                            ms_CashedDic.Add( data.AchieveId , new List<DBC_AchieveInfoTable>() );
                        }

                        ms_CashedDic[data.AchieveId].Add( data );
                    }
                    
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
            
            // Reached only when nothing is cached and no database handle exists. The logged text
            // carries no failure marker.
            RsSqliteDBMgr.Instance.Log( string.Format( "DBC_AchieveInfoTable::GetAll()") );
            return null;
        }
        
        /// <summary>
        /// Reads just the first row and disposes the reader. Returns null for a null reader or an
        /// empty result.
        /// </summary>
        private static DBC_AchieveInfoTable ConvertTo( IDataReader dataReader )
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
                
                RsSqliteDBMgr.Instance.Log( string.Format( "DBC_AchieveInfoTable::ConvertTo    Failed !!!") );
                return null;
            }
        }
        
        /// <summary>
        /// Always returns a list, empty for a null reader or no rows, and disposes the reader when
        /// finished.
        /// </summary>
        private static List< DBC_AchieveInfoTable > ConvertToList( IDataReader dataReader )
        {
            List< DBC_AchieveInfoTable > list = new List< DBC_AchieveInfoTable >();
            if( dataReader == null )
            {
                return list;
            }
            
            using ( dataReader )
            {
                while ( dataReader.Read() )
                {
                    DBC_AchieveInfoTable data = Create( dataReader );

                    list.Add( data );
                }
            }
            return list;
        }
        
        /// <summary>
        /// Reads columns by index, so the order here must match _ColumnNames. A NULL numeric or
        /// boolean column leaves the default (0, false or the enum's zero value), while a NULL text
        /// column becomes an empty string.
        /// </summary>
        private static DBC_AchieveInfoTable Create( IDataReader dataReader )
        {
            DBC_AchieveInfoTable data = new DBC_AchieveInfoTable();
            
            if( dataReader.IsDBNull( 0 ) == false )
            {
                data.AchieveId = dataReader.GetInt32( 0 );
            }

            if( dataReader.IsDBNull( 1 ) == false )
            {
                data.SortIndex = dataReader.GetInt32( 1 );
            }

            if( dataReader.IsDBNull( 2 ) == false )
            {
                data.ReqAchieveId = dataReader.GetInt32( 2 );
            }
            
            if( dataReader.IsDBNull( 3 ) == false )
            {
                // The column is read with GetBoolean, so the provider must be able to return the
                // stored value as a bool.
                data.IsSecret = dataReader.GetBoolean( 3 );
            }
            
            if( dataReader.IsDBNull( 4 ) == true )
            {
                data.IconId = "";
            }
            else
            {
                data.IconId = dataReader.GetString( 4 );
            }
            
            if( dataReader.IsDBNull( 5 ) == false )
            {
                data.Grade = dataReader.GetInt32( 5 );
            }
            
            if( dataReader.IsDBNull( 6 ) == true )
            {
                data.AchieveName_Kor = "";
            }
            else
            {
                data.AchieveName_Kor = dataReader.GetString( 6 );
            }
            
            if( dataReader.IsDBNull( 7 ) == true )
            {
                data.AchieveName_Eng = "";
            }
            else
            {
                data.AchieveName_Eng = dataReader.GetString( 7 );
            }
            
            if( dataReader.IsDBNull( 8 ) == true )
            {
                data.AchieveName_Jpn = "";
            }
            else
            {
                data.AchieveName_Jpn = dataReader.GetString( 8 );
            }
            
            if( dataReader.IsDBNull( 9 ) == true )
            {
                data.TitleName_Kor = "";
            }
            else
            {
                data.TitleName_Kor = dataReader.GetString( 9 );
            }
            
            if( dataReader.IsDBNull( 10 ) == true )
            {
                data.TitleName_Eng = "";
            }
            else
            {
                data.TitleName_Eng = dataReader.GetString( 10 );
            }
            
            if( dataReader.IsDBNull( 11 ) == true )
            {
                data.TitleName_Jpn = "";
            }
            else
            {
                data.TitleName_Jpn = dataReader.GetString( 11 );
            }
            
            if( dataReader.IsDBNull( 12 ) == true )
            {
                data.AchieveDescription_Kor = "";
            }
            else
            {
                data.AchieveDescription_Kor = dataReader.GetString( 12 );
            }
            
            if( dataReader.IsDBNull( 13 ) == true )
            {
                data.AchieveDescription_Eng = "";
            }
            else
            {
                data.AchieveDescription_Eng = dataReader.GetString( 13 );
            }
            
            if( dataReader.IsDBNull( 14 ) == true )
            {
                data.AchieveDescription_Jpn = "";
            }
            else
            {
                data.AchieveDescription_Jpn = dataReader.GetString( 14 );
            }
            
            if( dataReader.IsDBNull( 15 ) == false )
            {
                data.StepType = (Ref_StepType)dataReader.GetInt32( 15 );
            }
            
            if( dataReader.IsDBNull( 16 ) == false )
            {
                data.Value1 = dataReader.GetInt32( 16 );
            }
            
            if( dataReader.IsDBNull( 17 ) == false )
            {
                data.Value2 = dataReader.GetInt32( 17 );
            }
            
            if( dataReader.IsDBNull( 18 ) == false )
            {
                data.Value3 = dataReader.GetInt32( 18 );
            }
            
            if( dataReader.IsDBNull( 19 ) == false )
            {
                data.Value4 = dataReader.GetInt32( 19 );
            }
            
            if( dataReader.IsDBNull( 20 ) == false )
            {
                data.Value5 = dataReader.GetInt32( 20 );
            }
            
            if( dataReader.IsDBNull( 21 ) == false )
            {
                data.RewType = (Ref_RewardType)dataReader.GetInt32( 21 );
            }

            if( dataReader.IsDBNull( 22 ) == false )
            {
                data.RewStatusValue = dataReader.GetInt32( 22 );
            }
            
            if( dataReader.IsDBNull( 23 ) == false )
            {
                data.RewItemId = dataReader.GetInt32( 23 );
            }
            
            if( dataReader.IsDBNull( 24 ) == false )
            {
                data.RewItemCnt = dataReader.GetInt32( 24 );
            }
            
            if( dataReader.IsDBNull( 25 ) == false )
            {
                data.UsePeriod = dataReader.GetBoolean( 25 );
            }
            
            if( dataReader.IsDBNull( 26 ) == true )
            {
                data.LimitTimeStart = "";
            }
            else
            {
                data.LimitTimeStart = dataReader.GetString( 26 );
            }
            
            if( dataReader.IsDBNull( 27 ) == true )
            {
                data.LimitTimeEnd = "";
            }
            else
            {
                data.LimitTimeEnd = dataReader.GetString( 27 );
            }
            
            return data;
        }
        #endregion

        /// <summary>
        /// Drops both caches and the handle. The next lookup calls InitDB again and requeries.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList = null;
            ms_CashedDic  = null;
            ms_DB         = null;
            ms_InitDB     = false;
        }

        /// <summary>
        /// Reloads the table from raw database bytes and fills both caches through a full GetAll.
        /// </summary>
        public static void LoadByEditor( byte[] bytes , bool force = true )
        {
            // With force false it skips the load when the dictionary exists at all. A single keyed
            // lookup also creates the dictionary, so even that counts as already loaded.
            if( force == false && ms_CashedDic != null )
            {
                return;
            }

            Clear();
            // Any previously registered database under this name is disposed before the bytes are
            // registered.
            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );

            if( RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName , bytes ) == true )
            {
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log( "DBC_AchieveInfoTable ResisterDB Failed!!!" );
            }

            // Disposed again after loading, so later reads are expected to come from the caches
            // filled by GetAll above.
            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
        }
    }
}
