/*
 * Reads rows of the CharBodyColorSet SQLite table into DBC_CharBodyColorSet objects and keeps them
 * in static caches that every caller shares. GetData and the keyed GetAll look up one BodyColorID
 * and query the database only when that key is not yet cached. The parameterless GetAll loads the
 * whole table once and rebuilds the per-key dictionary from it. Both paths open the database
 * lazily through InitDB and turn reader rows into objects through ConvertToList and Create. Clear
 * resets all of this state, and LoadByEditor uses it to reload the table from a byte array.
 */
using System.Data;
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.GameData 
{
    public class DBC_CharBodyColorSet : DBC_Base
    {
        /// <summary>
        /// Set to true after the first open attempt even when GetDB returned null, so a failed open
        /// is not retried until Clear resets this flag.
        /// </summary>
        private static bool             ms_InitDB;
        private static RsSqliteDB       ms_DB;
        /// <summary>
        /// Whole-table cache filled by the parameterless GetAll; null means the table has not been
        /// loaded yet.
        /// </summary>
        private static List<DBC_CharBodyColorSet>                    ms_CashedList;
        /// <summary>
        /// Per-key cache in which each BodyColorID maps to every row that has that key, so a
        /// repeated key keeps all its rows; a key that was queried but matched no row maps to an
        /// empty list.
        /// </summary>
        private static Dictionary<int , List<DBC_CharBodyColorSet>>  ms_CashedDic;


        /// <summary>
        /// The column order here fixes the reader indexes that Create uses: index 0 is BodyColorID
        /// and index 10 is ColorA.
        /// </summary>
        public static string   _ColumnNames      = "BodyColorID,ColorName_Kor,ColorName_Eng,ColorName_Jpn,ColorId,IconTagType,SortIndex,ColorR,ColorG,ColorB,ColorA";
        public static string   _QuotedTableName   = "CharBodyColorSet";
        public static string   _KeyName           = "BodyColorID";
        
        public  int BodyColorID { get; set; }
	public  string ColorName_Kor { get; set; }
	public  string ColorName_Eng { get; set; }
	public  string ColorName_Jpn { get; set; }
	public  int ColorId { get; set; }
	public  Ref_IconTagType IconTagType; 
	public  int SortIndex { get; set; }
	public  int ColorR { get; set; }
	public  int ColorG { get; set; }
	public  int ColorB { get; set; }
	public  int ColorA { get; set; }

        public string ColorName 
        {
            get
            {
                // Picks the name column for the current language; any language other than these
                // three falls back to the English name.
                switch(RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor:
                        return ColorName_Kor; 
                    case RsLanguage.eDefine._Eng:
                        return ColorName_Eng; 
                    case RsLanguage.eDefine._Jpn:
                        return ColorName_Jpn; 
				}
                return ColorName_Eng; 
            }
        }


        /// <summary>
        /// Shows only the key and the Korean and English names. A null name leaves nothing after
        /// its equals sign, so BodyColorID 7 with a null Korean name produces
        /// "DBC_CharBodyColorSet[BodyColorID=7, ColorName_Kor=, ColorName_Eng=" followed by the
        /// English name and "]".
        /// </summary>
        public override string ToString()
		{
			string baseString = "DBC_CharBodyColorSet[";
			baseString += "BodyColorID=";
			baseString += BodyColorID.ToString();
			baseString += ", ";
			baseString += "ColorName_Kor=";
			if( null != ColorName_Kor )
			{
				baseString += ColorName_Kor;
			}
			baseString += ", ";
			baseString += "ColorName_Eng=";
			if( null != ColorName_Eng )
			{
				baseString += ColorName_Eng;
			}
			baseString += "]";
			return baseString;
		}

        protected static void InitDB()
        {
            if (!ms_InitDB)
            {
                ms_DB       = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
                ms_InitDB   = true;

                if(null == ms_DB)
                {
                    RsSqliteDBMgr.Instance.Log( "DBC_CharBodyColorSet:InitDB Failed!!!" );
                }

            }
        }

        /// <summary>
        /// Returns the first row of the keyed lookup, or null when the lookup failed or found no
        /// row; setting IsOutputLog to false suppresses only the log line, not the null result.
        /// </summary>
        public static DBC_CharBodyColorSet GetData(int key_BodyColorID,bool IsOutputLog = true)
        {
            List<DBC_CharBodyColorSet> list = GetAll(key_BodyColorID);
            if(null != list && list.Count > 0)
            {
                return list[0];
            }

            if(IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log( string.Format("DBC_CharBodyColorSet::GetData(BodyColorID={0})  Failed!!!",key_BodyColorID) );
            }

            return null;
        }
        
        public static List<DBC_CharBodyColorSet> GetAll(int key_BodyColorID)
        {
            // Creates the dictionary on the first keyed use, so keyed lookups work with or without
            // an earlier full GetAll.
            if(null == ms_CashedDic)
            {
                ms_CashedDic = new Dictionary<int , List<DBC_CharBodyColorSet>>();
            }

            // On a miss, queries only this key and caches the result even when it is empty, so a
            // later call for the same absent key is answered from the cache.
            if( false == ms_CashedDic.ContainsKey(key_BodyColorID))
            {
                InitDB();

                if(null != ms_DB)
                {
                    // The filter text is formatted from the key name and value, so key 12 gives
                    // BodyColorID=12.
                    string sqlText = RsSqliteUtil.ToSelectStatement( _ColumnNames , _QuotedTableName, string.Format("{0}={1}", _KeyName, 
                        key_BodyColorID));
                    List<DBC_CharBodyColorSet> list = ConvertToList(ms_DB.Execute(sqlText));
                    ms_CashedDic.Add(key_BodyColorID,list);
                    return list;
                }
            }
            else
            {
                return ms_CashedDic[key_BodyColorID];

            }

            // Reached only when the key was not cached and no database handle is available;
            // nothing is cached for the key in this case.
            RsSqliteDBMgr.Instance.Log( string.Format("DBC_CharBodyColorSet::GetAll(BodyColorID={0})  Failed!!!",key_BodyColorID) );
            return null;
        }
        
        public static List<DBC_CharBodyColorSet> GetAll()
        {
            // Loads the table once; later calls return the same list instance until Clear runs.
            if(null == ms_CashedList)
            {
                InitDB();

                if(null != ms_DB)
                {
                    string sqlText  = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName , null);
                    ms_CashedList   = ConvertToList(ms_DB.Execute(sqlText));
                    // Replaces any per-key cache built by earlier keyed lookups and regroups every
                    // row by BodyColorID, so both caches hold the same objects.
                    ms_CashedDic    = new Dictionary<int,List<DBC_CharBodyColorSet>>();

                    foreach( DBC_CharBodyColorSet tempData in ms_CashedList)
                    {
                        if( false == ms_CashedDic.ContainsKey(tempData.BodyColorID))
                        {
                            ms_CashedDic.Add(tempData.BodyColorID,new List<DBC_CharBodyColorSet>());
                        }

                        ms_CashedDic[tempData.BodyColorID].Add(tempData);
                    }
                    
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
        
            // Reached when no database handle is available; ms_CashedList stays null and the
            // method returns null.
            RsSqliteDBMgr.Instance.Log( string.Format("DBC_CharBodyColorSet::GetAll()") );
            return null;		
        }
        
        /// <summary>
        /// Reads at most one row and then disposes the reader; it logs and returns null when the
        /// reader has no rows.
        /// </summary>
        private static DBC_CharBodyColorSet ConvertTo(IDataReader dataReader)
        {
            if (null == dataReader)
            {
                return null;
            }

            using(dataReader)
            {
                if (dataReader.Read())
                {
                    return Create(dataReader);
                }
            
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_CharBodyColorSet::ConvertTo    Failed !!!"));
                return null;
            }
        }

        /// <summary>
        /// Always returns a list, which is empty when the reader is null or has no rows; the using
        /// block disposes the reader after the last row.
        /// </summary>
        private static  List<DBC_CharBodyColorSet> ConvertToList(IDataReader dataReader)
        {
            List<DBC_CharBodyColorSet> list = new List<DBC_CharBodyColorSet>();

            if (null == dataReader)
            {
                return list;
            }

            using(dataReader)
            {
                while (dataReader.Read())
                {
                    list.Add(Create(dataReader));
                }
            }

            return list;
        }
        
        private static DBC_CharBodyColorSet Create(IDataReader dataReader)
        {
            // Builds one object from the reader's current row. A NULL integer column leaves its
            // field at the default 0, while a NULL text column becomes string.Empty, so the names
            // of rows built here are never null.
            DBC_CharBodyColorSet newDBC_CharBodyColorSet = new DBC_CharBodyColorSet();
            if(false == dataReader.IsDBNull(0))
			{
				newDBC_CharBodyColorSet.BodyColorID = dataReader.GetInt32(0);
			}
			
			if(true == dataReader.IsDBNull(1))
			{
				newDBC_CharBodyColorSet.ColorName_Kor = string.Empty;
			}
			else
			{
				newDBC_CharBodyColorSet.ColorName_Kor = dataReader.GetString(1);
			}
			
			if(true == dataReader.IsDBNull(2))
			{
				newDBC_CharBodyColorSet.ColorName_Eng = string.Empty;
			}
			else
			{
				newDBC_CharBodyColorSet.ColorName_Eng = dataReader.GetString(2);
			}
			
			if(true == dataReader.IsDBNull(3))
			{
				newDBC_CharBodyColorSet.ColorName_Jpn = string.Empty;
			}
			else
			{
				newDBC_CharBodyColorSet.ColorName_Jpn = dataReader.GetString(3);
			}
			
			if(false == dataReader.IsDBNull(4))
			{
				newDBC_CharBodyColorSet.ColorId = dataReader.GetInt32(4);
			}
			
			if(false == dataReader.IsDBNull(5))
			{
				// The stored integer is cast to Ref_IconTagType without checking that it matches a
				// defined member.
				newDBC_CharBodyColorSet.IconTagType = (Ref_IconTagType)dataReader.GetInt32(5);
			}
			
			if(false == dataReader.IsDBNull(6))
			{
				newDBC_CharBodyColorSet.SortIndex = dataReader.GetInt32(6);
			}
			
			if(false == dataReader.IsDBNull(7))
			{
				newDBC_CharBodyColorSet.ColorR = dataReader.GetInt32(7);
			}
			
			if(false == dataReader.IsDBNull(8))
			{
				newDBC_CharBodyColorSet.ColorG = dataReader.GetInt32(8);
			}
			
			if(false == dataReader.IsDBNull(9))
			{
				newDBC_CharBodyColorSet.ColorB = dataReader.GetInt32(9);
			}
			
			if(false == dataReader.IsDBNull(10))
			{
				newDBC_CharBodyColorSet.ColorA = dataReader.GetInt32(10);
			}
			
            return newDBC_CharBodyColorSet;
        }
        
        /// <summary>
        /// Drops both caches and the database handle, so the next lookup runs InitDB and queries
        /// again.
        /// </summary>
        public static void Clear()
        {
            ms_CashedList   = null;
            ms_CashedDic    = null;
            ms_DB           = null;
            ms_InitDB       = false;    
        }

        public static void LoadByEditor(byte[] bytes, bool force = true)
        {
            // With force false, an already built per-key cache, whether from a keyed or a full
            // lookup, is kept and the bytes are ignored.
            if( false == force && null != ms_CashedDic )
            {
                return;
            }

            Clear();

            // Disposes any database already registered under the table name before the new bytes
            // are registered.
            RsSqliteDBMgr.Instance.DisposeDB    ( _QuotedTableName );

            if( true == RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ) )
            {
                // Fills both caches from the newly registered bytes before the database is
                // disposed again below.
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log( "DBC_CharBodyColorSet ResisterDB Failed!!!" );
            }

            // The caches filled by GetAll stay in place after this dispose.
            RsSqliteDBMgr.Instance.DisposeDB    ( _QuotedTableName );
        }
    }
}
