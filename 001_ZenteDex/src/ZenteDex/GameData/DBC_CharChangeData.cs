/*
 * Reads rows of the CharChangeData table, a price entry per ChangeSetType, into DBC_CharChangeData
 * objects held in static caches. A keyed request through GetData or GetAll(int) hits the per-key
 * dictionary first and runs a filtered select only on a miss. GetAll() instead selects every row
 * once and regroups the rows by ChangeSetType, replacing the dictionary. Every query path opens
 * the database through InitDB and maps columns by position in Create. LoadByEditor swaps in table
 * bytes, fills the caches, and disposes the database again.
 */
using System.Data;
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.GameData 
{
    public class DBC_CharChangeData : DBC_Base
    {
        /// <summary>
        /// Becomes true on the first open attempt whether or not GetDB succeeded; only Clear sets
        /// it back to false.
        /// </summary>
        private static bool             ms_InitDB;
        private static RsSqliteDB       ms_DB;
        private static List<DBC_CharChangeData>                    ms_CashedList;
        /// <summary>
        /// Maps each ChangeSetType to every row with that key; an empty list records a key that was
        /// queried and not found.
        /// </summary>
        private static Dictionary<int , List<DBC_CharChangeData>>  ms_CashedDic;


        /// <summary>
        /// Create reads the columns by these positions, from ChangeSetType at 0 to SaleValue at 4,
        /// so reordering this list requires the same change there.
        /// </summary>
        public static string   _ColumnNames      = "ChangeSetType,BuyPriceType,BuyPriceValue,IsSale,SaleValue";
        public static string   _QuotedTableName   = "CharChangeData";
        public static string   _KeyName           = "ChangeSetType";
        
        public  int ChangeSetType { get; set; }
	public  Ref_PriceType BuyPriceType; 
	public  int BuyPriceValue { get; set; }
	public  bool IsSale { get; set; }
	public  int SaleValue { get; set; }


        /// <summary>
        /// Includes the key, the price type and the buy price, but not IsSale or SaleValue; for
        /// example, type 3 with price 500 prints "DBC_CharChangeData[ChangeSetType=3,
        /// BuyPriceType=" followed by the enum text, then ", BuyPriceValue=500]".
        /// </summary>
        public override string ToString()
		{
			string baseString = "DBC_CharChangeData[";
			baseString += "ChangeSetType=";
			baseString += ChangeSetType.ToString();
			baseString += ", ";
			baseString += "BuyPriceType=";
			baseString += BuyPriceType.ToString();
			baseString += ", ";
			baseString += "BuyPriceValue=";
			baseString += BuyPriceValue.ToString();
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
                    RsSqliteDBMgr.Instance.Log( "DBC_CharChangeData:InitDB Failed!!!" );
                }

            }
        }

        /// <summary>
        /// Gives the first cached row for the key. It returns null, logging unless IsOutputLog is
        /// false, when no row exists or the database could not be opened.
        /// </summary>
        public static DBC_CharChangeData GetData(int key_ChangeSetType,bool IsOutputLog = true)
        {
            List<DBC_CharChangeData> list = GetAll(key_ChangeSetType);
            if(null != list && list.Count > 0)
            {
                return list[0];
            }

            if(IsOutputLog)
            {
                RsSqliteDBMgr.Instance.Log( string.Format("DBC_CharChangeData::GetData(ChangeSetType={0})  Failed!!!",key_ChangeSetType) );
            }

            return null;
        }
        
        public static List<DBC_CharChangeData> GetAll(int key_ChangeSetType)
        {
            if(null == ms_CashedDic)
            {
                ms_CashedDic = new Dictionary<int , List<DBC_CharChangeData>>();
            }

            // A cached empty list counts as a hit, so an absent key is queried only once.
            if( false == ms_CashedDic.ContainsKey(key_ChangeSetType))
            {
                InitDB();

                if(null != ms_DB)
                {
                    // The condition is the key name joined to the number with an equals sign, such
                    // as ChangeSetType=4.
                    string sqlText = RsSqliteUtil.ToSelectStatement( _ColumnNames , _QuotedTableName, string.Format("{0}={1}", _KeyName, 
                        key_ChangeSetType));
                    List<DBC_CharChangeData> list = ConvertToList(ms_DB.Execute(sqlText));
                    ms_CashedDic.Add(key_ChangeSetType,list);
                    return list;
                }
            }
            else
            {
                return ms_CashedDic[key_ChangeSetType];

            }

            // Only the path without a database handle reaches this point, and it returns null
            // without caching.
            RsSqliteDBMgr.Instance.Log( string.Format("DBC_CharChangeData::GetAll(ChangeSetType={0})  Failed!!!",key_ChangeSetType) );
            return null;
        }
        
        public static List<DBC_CharChangeData> GetAll()
        {
            // A non-null list means the full table is already loaded, and it is returned as is.
            if(null == ms_CashedList)
            {
                InitDB();

                if(null != ms_DB)
                {
                    string sqlText  = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName , null);
                    ms_CashedList   = ConvertToList(ms_DB.Execute(sqlText));
                    // A fresh dictionary is built here, so lists cached by earlier keyed lookups
                    // are replaced by groups made from this full load.
                    ms_CashedDic    = new Dictionary<int,List<DBC_CharChangeData>>();

                    foreach( DBC_CharChangeData tempData in ms_CashedList)
                    {
                        if( false == ms_CashedDic.ContainsKey(tempData.ChangeSetType))
                        {
                            ms_CashedDic.Add(tempData.ChangeSetType,new List<DBC_CharChangeData>());
                        }

                        ms_CashedDic[tempData.ChangeSetType].Add(tempData);
                    }
                    
                    return ms_CashedList;
                }
            }
            else
            {
                return ms_CashedList;
            }
        
            // Runs when the database could not be opened; the list stays null, so a later call
            // tries the load again.
            RsSqliteDBMgr.Instance.Log( string.Format("DBC_CharChangeData::GetAll()") );
            return null;		
        }
        
        private static DBC_CharChangeData ConvertTo(IDataReader dataReader)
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
            
                RsSqliteDBMgr.Instance.Log(string.Format("DBC_CharChangeData::ConvertTo    Failed !!!"));
                return null;
            }
        }

        /// <summary>
        /// A null reader gives an empty list rather than null, so callers can cache and count the
        /// result directly.
        /// </summary>
        private static  List<DBC_CharChangeData> ConvertToList(IDataReader dataReader)
        {
            List<DBC_CharChangeData> list = new List<DBC_CharChangeData>();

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
        
        /// <summary>
        /// Fields whose column is NULL keep their defaults, so a NULL IsSale reads as false and a
        /// NULL price as 0.
        /// </summary>
        private static DBC_CharChangeData Create(IDataReader dataReader)
        {
            DBC_CharChangeData newDBC_CharChangeData = new DBC_CharChangeData();
            if(false == dataReader.IsDBNull(0))
			{
				newDBC_CharChangeData.ChangeSetType = dataReader.GetInt32(0);
			}
			
			if(false == dataReader.IsDBNull(1))
			{
				// The integer is cast to Ref_PriceType without a range check.
				newDBC_CharChangeData.BuyPriceType = (Ref_PriceType)dataReader.GetInt32(1);
			}
			
			if(false == dataReader.IsDBNull(2))
			{
				newDBC_CharChangeData.BuyPriceValue = dataReader.GetInt32(2);
			}
			
			if(false == dataReader.IsDBNull(3))
			{
				// Read as a boolean, so the column must hold a value the reader can convert with
				// GetBoolean.
				newDBC_CharChangeData.IsSale = dataReader.GetBoolean(3);
			}
			
			if(false == dataReader.IsDBNull(4))
			{
				newDBC_CharChangeData.SaleValue = dataReader.GetInt32(4);
			}
			
            return newDBC_CharChangeData;
        }
        
        /// <summary>
        /// Returns the class to its unloaded state; the next lookup opens the database again.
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
            // When force is false and a per-key cache exists, the method returns without touching
            // the database.
            if( false == force && null != ms_CashedDic )
            {
                return;
            }

            Clear();

            RsSqliteDBMgr.Instance.DisposeDB    ( _QuotedTableName );

            // On success the whole table is read into the caches; on failure the caches stay empty
            // after the Clear above.
            if( true == RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ) )
            {
                GetAll();
            }
            else
            {
                RsSqliteDBMgr.Instance.Log( "DBC_CharChangeData ResisterDB Failed!!!" );
            }

            // Runs after either branch, so the registered database is disposed even when
            // registration failed.
            RsSqliteDBMgr.Instance.DisposeDB    ( _QuotedTableName );
        }
    }
}
