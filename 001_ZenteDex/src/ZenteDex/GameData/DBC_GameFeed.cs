/*
 * Loads GameFeed rows keyed by Value from a SQLite database fetched by table name and keeps them
 * in static caches. GetData goes through GetAll(key), which serves a per-key dictionary and
 * queries only on a miss. GetAll() reads the whole table once and regroups the dictionary by
 * Value. InitDB fetches the database lazily, and Create maps each reader row, turning NULL text
 * into empty strings and splitting the Tag column on '|' into TagArray. Clear resets all static
 * state, and LoadByEditor relies on it to refill the caches from a byte array.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Data;
namespace ZenteDex.GameData
{
    public class DBC_GameFeed : DBC_Base
    {
        /// <summary>
        /// Set on the first InitDB call even if no database was returned, so no further fetch
        /// happens until Clear.
        /// </summary>
        static bool ms_InitDB = false;
        static RsSqliteDB ms_DB = null;

        /// <summary>
        /// Whole-table list from GetAll(); null until loaded.
        /// </summary>
        static List<DBC_GameFeed> ms_CashedList = null;
        /// <summary>
        /// Value to matching rows; an empty list marks a key already queried with no match, and
        /// duplicate keys share one list.
        /// </summary>
        static Dictionary<int, List<DBC_GameFeed>> ms_CashedDic = null;
        /// <summary>
        /// Create reads by ordinal in exactly this order, so Tag must stay at 7 and UILink at 9;
        /// reordering here means changing Create too.
        /// </summary>
        public static string _ColumnNames = "Value,TemplateType,Desc_Kor,Desc_Eng,Desc_Jpn,SharePriceType,SharePriceValue,Tag,ShortcutType,UILink";
        public static string _QuotedTableName = "GameFeed";
        public static string _KeyName = "Value";
        [ReadOnlyFieldAttribute( "Value",  true)]
        public int       Value { get; set; } // int key
        [ReadOnlyFieldAttribute( "TemplateType",  false)]
        public int      TemplateType { get; set; }
        [ReadOnlyFieldAttribute( "Desc_Kor",  false)]
        public string   Desc_Kor { get; set; } // string
        [ReadOnlyFieldAttribute( "Desc_Eng",  false)]
        public string   Desc_Eng { get; set; } // string
        [ReadOnlyFieldAttribute( "Desc_Jpn",  false)]
        public string   Desc_Jpn { get; set; } // string
        public Ref_PriceType   SharePriceType;
        [ReadOnlyFieldAttribute( "SharePriceValue",  false)]
        public int      SharePriceValue { get; set; }
        /// <summary>
        /// Starts as an empty array so a NULL Tag column still leaves a non-null array.
        /// </summary>
        public string[] TagArray = new string[0];
        [ReadOnlyFieldAttribute( "ShortcutType",  false)]
        public int      ShortcutType { get; set; }
        [ReadOnlyFieldAttribute( "UILink",  false)]
        public string   UILink { get; set; } // string
        /// <summary>
        /// Picks the description for RsLanguage.CurrentLanguage; any language other than Korean,
        /// English or Japanese falls back to English.
        /// </summary>
        public string Desc{ 
            get{
                switch( RsLanguage.CurrentLanguage )
                    {
                    case RsLanguage.eDefine._Kor: 	return Desc_Kor;
                    case RsLanguage.eDefine._Eng: 	return Desc_Eng;
                    case RsLanguage.eDefine._Jpn: 	return Desc_Jpn;
                    default:							return Desc_Eng;
                    }
            }
        }
        
        /// <summary>
        /// Only the key, TemplateType and Korean text appear; a null Korean text is skipped, e.g.
        /// "DBC_GameFeed[Value=10, TemplateType=2, FsDesc_Kor=]" style with Desc_Kor.
        /// </summary>
        public override String ToString()
        {
            string innerText = "DBC_GameFeed[";
            innerText += "Value=";
            innerText += Value.ToString();
            innerText += ", ";
            innerText += "TemplateType=";
            innerText += TemplateType.ToString();
            innerText += ", ";
            innerText += "Desc_Kor=";
            if( Desc_Kor != null )
                innerText += Desc_Kor;
            innerText += "]";
            return innerText;
        }
        
        protected static void InitDB() {
            if( !ms_InitDB )
            {
                ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );

                ms_InitDB = true;

                if( ms_DB == null )
                    RsSqliteDBMgr.Instance.Log( "DBC_GameFeed:InitDB Failed!!!" );
            }
        }
        
        /// <summary>
        /// Returns the first row for the key or null; IsOutputLog false suppresses only the miss
        /// log.
        /// </summary>
        public static DBC_GameFeed GetData(int key_Value, bool IsOutputLog = true)
        {
            List<DBC_GameFeed> ds = GetAll( key_Value );
            if( ds != null && ds.Count > 0 )
                return ds[0];


            if( IsOutputLog )
                RsSqliteDBMgr.Instance.Log( string.Format("DBC_GameFeed::GetData(Value={0})  Failed!!!", key_Value ) );

            return null;
        }
        
        public static List<DBC_GameFeed> GetAll( int key_Value ) {
            if( ms_CashedDic == null )
                ms_CashedDic = new Dictionary<int, List<DBC_GameFeed>>();
            
            // A hit returns the cached list, possibly empty, without querying.
            if( !ms_CashedDic.ContainsKey( key_Value ) ) {
                InitDB();
                
                if( ms_DB != null ) {
                    // For key 10 the filter text is "Value=10".
                    string stmt = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value) );
                    
                    List<DBC_GameFeed> list = ConvertToList( ms_DB.Execute( stmt ) );
                    
                    // An empty result is cached too, so a missing key is queried once only.
                    ms_CashedDic.Add( key_Value, list);
                    return list;
                }
            }
            else
                return ms_CashedDic[ key_Value ];
            
            // Reached only without a database; returns null and caches nothing.
            RsSqliteDBMgr.Instance.Log( string.Format("DBC_GameFeed::GetAll(Value={0})  Failed!!!", key_Value) );
            
            return null;
        }
        
        public static List<DBC_GameFeed> GetAll() {
            // The table is read only while ms_CashedList is null; later calls return the same
            // list.
            if( ms_CashedList == null )
                {
                InitDB();
                
                if( ms_DB != null ) {
                    string stmt = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, null );
                    
                    ms_CashedList = ConvertToList( ms_DB.Execute( stmt ) );
                    
                    // Replaces entries from per-key lookups with groups built from every row.
                    ms_CashedDic = new Dictionary<int, List<DBC_GameFeed>>();
                    foreach( DBC_GameFeed value in ms_CashedList )
                        {
                        if( false == ms_CashedDic.ContainsKey( value.Value ) )
                            {								
                            ms_CashedDic.Add( value.Value, new List<DBC_GameFeed>());
                            }
                        
                        ms_CashedDic[value.Value].Add(value);
                        }
                    
                    return ms_CashedList;
                }
            }
            else
                return ms_CashedList;
            
            // Reached only when ms_DB is null; ms_CashedList stays null.
            RsSqliteDBMgr.Instance.Log( string.Format("DBC_GameFeed::GetAll()") );
            
            return null;
        }
        
        /// <summary>
        /// Takes only the first row and disposes the reader; no row gives a log entry and null.
        /// </summary>
        static private DBC_GameFeed ConvertTo(IDataReader dataReader) {
            if( dataReader == null )
                return null;
            using( dataReader )
            {
                if( dataReader.Read())
                    return Create( dataReader );
                RsSqliteDBMgr.Instance.Log( string.Format("DBC_GameFeed::ConvertTo    Failed !!!") );
                return null;
            }
        }
        
        static private List<DBC_GameFeed> ConvertToList(IDataReader dataReader) {
            List<DBC_GameFeed> list = new List<DBC_GameFeed>();
            
            // A null reader yields an empty list, which GetAll(key) then caches.
            if( dataReader == null )
                return list;
            using( dataReader )
            {
                while( dataReader.Read())
                    list.Add( Create( dataReader ) );
            }
            
            return list;
        }
        static private DBC_GameFeed Create(IDataReader dataReader) {
            DBC_GameFeed result = new DBC_GameFeed();
            // NULL integer columns leave 0, and a NULL SharePriceType leaves the enum's zero
            // value.
            if( !dataReader.IsDBNull(0) )
                result.Value = dataReader.GetInt32(0);
            if( !dataReader.IsDBNull(1) )
                result.TemplateType = dataReader.GetInt32(1);
            // NULL text becomes string.Empty, so Desc never returns null for rows built here.
            if( dataReader.IsDBNull(2) ) result.Desc_Kor = string.Empty; else
                result.Desc_Kor = dataReader.GetString(2);
            if( dataReader.IsDBNull(3) ) result.Desc_Eng = string.Empty; else
                result.Desc_Eng = dataReader.GetString(3);
            if( dataReader.IsDBNull(4) ) result.Desc_Jpn = string.Empty; else
                result.Desc_Jpn = dataReader.GetString(4);
            if( !dataReader.IsDBNull(5) )
                result.SharePriceType = (Ref_PriceType)dataReader.GetInt32(5);
            if( !dataReader.IsDBNull(6) )
                result.SharePriceValue = dataReader.GetInt32(6);

            // A NULL tag leaves TagArray as the empty array from its initializer.
            string tag = string.Empty;
            if( dataReader.IsDBNull(7) ) tag = string.Empty; else
            {
                tag = dataReader.GetString(7);

                // "sale|new" gives two tags, "sale" and "new"; an empty but non-NULL string gives
                // one empty tag, and "a||b" keeps an empty middle tag.
                string[] tagArray = tag.Split( '|' );

                int arrayLength = tagArray.Length;

                // Each element is copied into a new array of the same length.
                result.TagArray = new string[arrayLength];
                for( int i = 0; i < arrayLength; ++i )
                {
                    string tagText = tagArray[i];

                    result.TagArray[i] = tagText;
                }
            }

            if( !dataReader.IsDBNull(8) )
                result.ShortcutType = dataReader.GetInt32(8);
            // A NULL UILink becomes string.Empty.
            if( dataReader.IsDBNull(9) ) result.UILink = string.Empty; else
                result.UILink = dataReader.GetString(9);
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

            
            // With force false, an existing dictionary, even one from a single key lookup, skips
            // the reload.
            if( force == false
                && ms_CashedDic != null )
                return;
            
            Clear();
            
            // Disposes the table's database before registering the bytes and again after GetAll
            // has filled the caches; the rows stay in the static list and dictionary.
            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
            if(RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ))
                GetAll();
            else
                RsSqliteDBMgr.Instance.Log( "DBC_GameFeed ResisterDB Failed!!!" );
            RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
        }
        #endregion // ..by Editor   
    }
}
