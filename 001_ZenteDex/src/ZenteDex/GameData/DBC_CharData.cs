/*
 * Turns rows of the CharData table into DBC_CharData objects, one character body type each with
 * its default part ids, and keeps them in static caches for the whole program. Lookups by CharId
 * go through GetAll(int), which answers from a per-key dictionary and queries the database only
 * for keys not seen before. GetAll() reads the entire table once, stores the list, and regroups
 * the rows into a new dictionary. InitDB supplies the database handle lazily, and Create maps each
 * reader row by column position. Clear and LoadByEditor reset the caches and reload them from
 * supplied bytes.
 */
using System.Data;
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.GameData 
{
    public class DBC_CharData : DBC_Base
    {
        /// <summary>
        /// Guards InitDB so GetDB is called once per Clear cycle; it stays true after a failed open
        /// as well.
        /// </summary>
        private static bool             ms_InitDB;
        private static RsSqliteDB       ms_DB;
        /// <summary>
        /// Cached result of the full-table read, shared by all callers and returned as the same
        /// instance each time.
        /// </summary>
        private static List<DBC_CharData>                    ms_CashedList;
        /// <summary>
        /// Groups rows under their CharId; every key queried so far has an entry, possibly an empty
        /// list.
        /// </summary>
        private static Dictionary<int , List<DBC_CharData>>  ms_CashedDic;


        /// <summary>
        /// The fourteen names here are read by index in Create, from CharId at 0 to SortIndex at
        /// 13; the two lists must stay in the same order.
        /// </summary>
        public static string   _ColumnNames      = "CharId,ENUMName,ResName,BodyTypeName_Kor,BodyTypeName_Eng,BodyTypeName_Jpn,DefaultHairSkinPartId,DefaultHairColorPartId,DefaultBodyColorPartId,DefaultFaceSkinPartId,DefaultEyeColorPartId,DefaultClothSkinPartId,CharGender,SortIndex";
        public static string   _QuotedTableName   = "CharData";
        public static string   _KeyName           = "CharId";
        
        public  int CharId { get; set; }
	public  string ENUMName { get; set; }
	public  string ResName { get; set; }
	public  string BodyTypeName_Kor { get; set; }
	public  string BodyTypeName_Eng { get; set; }
	public  string BodyTypeName_Jpn { get; set; }
	public  int DefaultHairSkinPartId { get; set; }
	public  int DefaultHairColorPartId { get; set; }
	public  int DefaultBodyColorPartId { get; set; }
	public  int DefaultFaceSkinPartId { get; set; }
	public  int DefaultEyeColorPartId { get; set; }
	public  int DefaultClothSkinPartId { get; set; }
	public  int CharGender { get; set; }
	public  int SortIndex { get; set; }

        public string BodyTypeName 
        {
            get
            {
                // Chooses the body type name for the active language; a language other than these
                // three gets the English text.
                switch(RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor:
                        return BodyTypeName_Kor; 
                    case RsLanguage.eDefine._Eng:
                        return BodyTypeName_Eng; 
                    case RsLanguage.eDefine._Jpn:
                        return BodyTypeName_Jpn; 
				}
                return BodyTypeName_Eng; 
            }
        }


        /// <summary>
        /// Lists only CharId, ENUMName and ResName; a null string is skipped, leaving the equals
        /// sign with nothing after it.
        /// </summary>
        public override string ToString()
		{
			string baseString = "DBC_CharData[";
			baseString += "CharId=";
			baseString += CharId.ToString();
			baseString += ", ";
			baseString += "ENUMName=";
			if( null != ENUMName )
			{
				baseString += ENUMName;
			}
			baseString += ", ";
			baseString += "ResName=";
			if( null != ResName )
			{
				baseString += ResName;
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
                    RsSqliteDBMgr.Instance.Log( "DBC_CharData:InitDB Failed!!!" );
                }

            }
        }

        /// <summary>
        /// Wraps the keyed GetAll and keeps only its first row; when several rows share a CharId,
        /// the others are reached only through GetAll(int).
        /// </summary>
        public static DBC_CharData GetData(int key_CharId,bool IsOutputLog = true)
        {
            List<DBC_CharData> list = GetAll(key_CharId);
            if(null != list && list.Count > 0)
            {
                return list[0];
            }

            if(IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log( string.Format("DBC_CharData::GetData(CharId={0})  Failed!!!",key_CharId) );
            }

            return null;
        }
        
        public static List<DBC_CharData> GetAll(int key_CharId)
        {
            // The dictionary is created on demand here, so a keyed lookup works before any full
            // load.
            if(null == ms_CashedDic)
            {
                ms_CashedDic = new Dictionary<int , List<DBC_CharData>>();
            }

            // For a new key, the database is queried with a filter such as CharId=101, and the
            // result is cached even when no row matched.
            if( false == ms_CashedDic.ContainsKey(key_CharId))
            {
                InitDB();

                if(null != ms_DB)
                {
                    string sqlText = RsSqliteUtil.ToSelectStatement( _ColumnNames , _QuotedTableName, string.Format("{0}={1}", _KeyName, 
                        key_CharId));
                    List<DBC_CharData> list = ConvertToList(ms_DB.Execute(sqlText));
                    ms_CashedDic.Add(key_CharId,list);
                    return list;
                }
            }
            else
            {
                return ms_CashedDic[key_CharId];

            }

            // Reached when the key was new and no database handle exists; null is returned and
            // nothing is cached.
            RsSqliteDBMgr.Instance.Log( string.Format("DBC_CharData::GetAll(CharId={0})  Failed!!!",key_CharId) );
            return null;
        }
        
        public static List<DBC_CharData> GetAll()
        {
            // Only the first successful call queries the table; the result is reused until Clear.
            if(null == ms_CashedList)
            {
                InitDB();

                if(null != ms_DB)
                {
                    string sqlText  = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName , null);
                    ms_CashedList   = ConvertToList(ms_DB.Execute(sqlText));
                    // The old per-key dictionary is discarded and rebuilt from the full list, so
                    // each key maps to all of its rows in table order.
                    ms_CashedDic    = new Dictionary<int,List<DBC_CharData>>();

                    foreach( DBC_CharData tempData in ms_CashedList)
                    {
                        if( false == ms_CashedDic.ContainsKey(tempData.CharId))
                        {
                            ms_CashedDic.Add(tempData.CharId,new List<DBC_CharData>());
                        }

                        ms_CashedDic[tempData.CharId].Add(tempData);
                    }
                    
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
        
            // The database could not be opened here; null is returned and ms_CashedList stays
            // null.
            RsSqliteDBMgr.Instance.Log( string.Format("DBC_CharData::GetAll()") );
            return null;		
        }
        
        /// <summary>
        /// Returns the first row as an object, or null when the reader is null or empty; the reader
        /// is disposed in both cases where it exists.
        /// </summary>
        private static DBC_CharData ConvertTo(IDataReader dataReader)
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
            
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_CharData::ConvertTo    Failed !!!"));
                return null;
            }
        }

        /// <summary>
        /// Reads every row through Create and disposes the reader when done; the list is empty when
        /// the reader is null or has no rows.
        /// </summary>
        private static  List<DBC_CharData> ConvertToList(IDataReader dataReader)
        {
            List<DBC_CharData> list = new List<DBC_CharData>();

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
        
        private static DBC_CharData Create(IDataReader dataReader)
        {
            // Each column is checked for NULL before it is read. Integer fields stay 0 when NULL,
            // and text fields become string.Empty.
            DBC_CharData newDBC_CharData = new DBC_CharData();
            if(false == dataReader.IsDBNull(0))
			{
				newDBC_CharData.CharId = dataReader.GetInt32(0);
			}
			
			if(true == dataReader.IsDBNull(1))
			{
				newDBC_CharData.ENUMName = string.Empty;
			}
			else
			{
				newDBC_CharData.ENUMName = dataReader.GetString(1);
			}
			
			if(true == dataReader.IsDBNull(2))
			{
				newDBC_CharData.ResName = string.Empty;
			}
			else
			{
				newDBC_CharData.ResName = dataReader.GetString(2);
			}
			
			if(true == dataReader.IsDBNull(3))
			{
				newDBC_CharData.BodyTypeName_Kor = string.Empty;
			}
			else
			{
				newDBC_CharData.BodyTypeName_Kor = dataReader.GetString(3);
			}
			
			if(true == dataReader.IsDBNull(4))
			{
				newDBC_CharData.BodyTypeName_Eng = string.Empty;
			}
			else
			{
				newDBC_CharData.BodyTypeName_Eng = dataReader.GetString(4);
			}
			
			if(true == dataReader.IsDBNull(5))
			{
				newDBC_CharData.BodyTypeName_Jpn = string.Empty;
			}
			else
			{
				newDBC_CharData.BodyTypeName_Jpn = dataReader.GetString(5);
			}
			
			if(false == dataReader.IsDBNull(6))
			{
				// The six default part ids are stored as plain integers, and no check is made that
				// a matching part row exists.
				newDBC_CharData.DefaultHairSkinPartId = dataReader.GetInt32(6);
			}
			
			if(false == dataReader.IsDBNull(7))
			{
				newDBC_CharData.DefaultHairColorPartId = dataReader.GetInt32(7);
			}
			
			if(false == dataReader.IsDBNull(8))
			{
				newDBC_CharData.DefaultBodyColorPartId = dataReader.GetInt32(8);
			}
			
			if(false == dataReader.IsDBNull(9))
			{
				newDBC_CharData.DefaultFaceSkinPartId = dataReader.GetInt32(9);
			}
			
			if(false == dataReader.IsDBNull(10))
			{
				newDBC_CharData.DefaultEyeColorPartId = dataReader.GetInt32(10);
			}
			
			if(false == dataReader.IsDBNull(11))
			{
				newDBC_CharData.DefaultClothSkinPartId = dataReader.GetInt32(11);
			}
			
			if(false == dataReader.IsDBNull(12))
			{
				// CharGender is kept as a raw integer, without an enum cast.
				newDBC_CharData.CharGender = dataReader.GetInt32(12);
			}
			
			if(false == dataReader.IsDBNull(13))
			{
				newDBC_CharData.SortIndex = dataReader.GetInt32(13);
			}
			
            return newDBC_CharData;
        }
        
        /// <summary>
        /// Forgets the handle and both caches, so the next lookup reopens the database and queries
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
            // Skips the reload only when force is false and some lookup has already built the
            // per-key cache.
            if( false == force && null != ms_CashedDic )
            {
                return;
            }

            // Caches are cleared before any database is disposed, so no stale rows remain if
            // registration fails.
            Clear();

            RsSqliteDBMgr.Instance.DisposeDB    ( _QuotedTableName );

            // Registration hands the byte array to the manager under the table name; on success
            // GetAll loads every row into the caches.
            if( true == RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ) )
            {
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log( "DBC_CharData ResisterDB Failed!!!" );
            }

            // The database is disposed again after the load, while the caches filled by GetAll
            // stay in place.
            RsSqliteDBMgr.Instance.DisposeDB    ( _QuotedTableName );
        }
    }
}
