/*
 * Provides InventoryExpandData rows, each giving slot counts and a purchase price with Korean and
 * English labels, as objects cached in static fields keyed by InvenId. A single-id request runs
 * GetData → GetAll(key) → InitDB and a select on that id, then turns the rows into objects through
 * ConvertToList and Create and stores the result per key. GetAll() loads every row once and
 * regroups the dictionary from that full list. The caches and the database handle live until
 * Clear, which LoadByEditor also calls before it registers new bytes and preloads the table.
 */
using System;
using System.Collections.Generic;
using System.Data;
namespace ZenteDex.GameData
{
public class DBC_InventoryExpandData : DBC_Base
{
#region [ 메모리 해제 예약 공간 ]

	// DB 초기화
	private static bool ms_InitDB = false;
	/// <summary>
	/// Obtained once by InitDB; when it is null, every uncached lookup logs and returns null.
	/// </summary>
	private static RsSqliteDB ms_DB = null;

	// 캐쉬 데이터
	private static List<DBC_InventoryExpandData> ms_CashedList = null; // 전체 데이터 캐쉬
    /// <summary>
    /// Positions here are the ordinals Create uses: InvenId 0, MaxCnt 1, AddCnt 2, BuyPriceType 3,
    /// BuyPriceValue 4, BuyLabel_Kor 5, BuyLabel_Eng 6.
    /// </summary>
    public static string _ColumnNames = "InvenId,MaxCnt,AddCnt,BuyPriceType,BuyPriceValue,BuyLabel_Kor,BuyLabel_Eng";

    public static string _QuotedTableName = "InventoryExpandData";
	public static string _KeyName = "InvenId";
 

	/// <summary>
	/// Holds a list per InvenId because the full load groups rows with the same id together instead
	/// of rejecting duplicates.
	/// </summary>
	private static Dictionary<int, List<DBC_InventoryExpandData>> ms_CashedDic = null; // 캐슁된 DB 데이터의 Dictionary 캐슁

#endregion

#region [ 멤버 변수 영역 ]

    /// <summary>
    /// 컬럼명 : InvenId
    /// Primary Key
    /// </summary>
    public int InvenId { get; set; }

	/// <summary>
	/// 컬럼명 : MaxCnt
	/// </summary>
	public int MaxCnt { get; set; }

	/// <summary>
	/// 컬럼명 : AddCnt
	/// </summary>
	public int AddCnt { get; set; }

	/// <summary>
	/// 컬럼명 : BuyPriceType
	/// </summary>
	public Ref_PriceType BuyPriceType;

	/// <summary>
	/// 컬럼명 : BuyPriceValue
	/// </summary>
	public int BuyPriceValue { get; set; }

	/// <summary>
	/// 컬럼명 : BuyLabel_Kor
	/// </summary>
	public string BuyLabel_Kor { get; set; }

	/// <summary>
	/// 컬럼명 : BuyLabel_Eng
	/// </summary>
	public string BuyLabel_Eng { get; set; }

	/// <summary>
	/// Korean gets its own label; every other language, Japanese included, gets the English label.
	/// </summary>
	public string BuyLabel
	{
		get
		{
			switch( RsLanguage.CurrentLanguage )
			{
				case RsLanguage.eDefine._Kor:
				return BuyLabel_Kor;
				
				case RsLanguage.eDefine._Eng:
				return BuyLabel_Eng;
				
				default:
				return BuyLabel_Eng;
			}
		}
	}

#endregion

#region [ 객체 화 ]

	/// <summary>
	/// The price and labels are not included in the text.
	/// </summary>
	public override string ToString()
	{
	    var ret = "DBC_InventoryExpandData[";	
    	ret += "InvenId=";
		ret += InvenId.ToString();
		ret += ", ";
		ret += "MaxCnt=";
		ret += MaxCnt.ToString();
		ret += ", ";
		ret += "AddCnt=";
		ret += AddCnt.ToString();	
		ret += "]";
		return ret;
	}

#endregion

#region [ Static public 함수들 ]

    /// <summary>
	/// DB 초기화
	/// </summary>
	protected static void InitDB()
	{
		// Runs the fetch at most once between calls to Clear, even when it returns no database.
		if (ms_InitDB == false)
		{
			ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
			ms_InitDB = true;
			if (ms_DB == null)
			{
				RsSqliteDBMgr.Instance.Log("DBC_InventoryExpandData:InitDB Failed!!!");
			}

		}
	}

    /// <summary>
    /// Example: GetData(3, false) on an id the table lacks caches an empty list for 3, writes no
    /// log and returns null.
    /// </summary>
    public static DBC_InventoryExpandData GetData( Int32 key_InvenId, bool IsOutputLog = true )
	{
		List<DBC_InventoryExpandData> list = GetAll( key_InvenId );
		if( list != null && list.Count > 0 )
		{
			return list[0];
		}
		else if( IsOutputLog )
		{
			RsSqliteDBMgr.Instance.Log( string.Format("DBC_InventoryExpandData::GetData(InvenId={0})  Failed!!!",key_InvenId));
		}
		return null;
	}

    /// <summary>
    /// Creates the dictionary on first use, so a per-key lookup works before any full load.
    /// </summary>
    public static List<DBC_InventoryExpandData> GetAll( Int32 key_InvenId )
    {
        if( null == ms_CashedDic )
        {
            ms_CashedDic = new Dictionary< int, List<DBC_InventoryExpandData> >();
        }

        // After a full GetAll(), an id missing from the table is not in the dictionary, so asking
        // for it still sends one query and then caches the empty result.
        if( false == ms_CashedDic.ContainsKey( key_InvenId ) )
        {
            InitDB();
            if( ms_DB != null )
            {
		        // The key is formatted into the condition text, so InvenId 3 gives "InvenId=3".
		        string SQLCommand = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_InvenId) );			
		        var list = ConvertToList(ms_DB.Execute(SQLCommand));
                ms_CashedDic.Add(key_InvenId, list);
		        return list;
            }
        }
        else
        {
            return ms_CashedDic[ key_InvenId ];   
        }
		
		// Reached only when no database is available, so an empty result and a missing database
		// can be told apart: an empty list versus null.
		RsSqliteDBMgr.Instance.Log( string.Format("DBC_InventoryExpandData::GetAll(InvenId={0})  Failed!!!",key_InvenId));
		return null;
	}

	public static List<DBC_InventoryExpandData> GetAll( )
	{
		if( null == ms_CashedList )
		{
			InitDB();
			if( ms_DB != null )
			{
				string SQLCommand = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, null );
				ms_CashedList = ConvertToList(ms_DB.Execute(SQLCommand));

                // The full load replaces any dictionary built by per-key calls, so both caches
                // come from the same read.
                ms_CashedDic = new Dictionary<int, List<DBC_InventoryExpandData>>();

                foreach( var item in ms_CashedList )
                {
                    if( false == ms_CashedDic.ContainsKey( item.InvenId ) )
                    {
                        ms_CashedDic.Add( item.InvenId , new List<DBC_InventoryExpandData>() );
                    }
                    ms_CashedDic[item.InvenId].Add( item );
                }
				return ms_CashedList;
			}
		}
		else
		{
			return ms_CashedList;
		}
		
		RsSqliteDBMgr.Instance.Log( string.Format("DBC_InventoryExpandData::GetAll()"));
		return null;
	}

    /// <summary>
    /// Builds one object from the first row only and disposes the reader after it.
    /// </summary>
    private static DBC_InventoryExpandData ConvertTo(IDataReader dataReader)
    {
		if (dataReader == null)
		{
			return null;
		}

		using (dataReader)
		{
			if (dataReader.Read())
			{
				return Create(dataReader);
			}

			RsSqliteDBMgr.Instance.Log( string.Format("DBC_InventoryExpandData::ConvertTo    Failed !!!" ) );
			return null;
		}
	}

    /// <summary>
    /// Always returns a list, empty for a null reader or no rows, and disposes the reader after
    /// reading.
    /// </summary>
    private static List<DBC_InventoryExpandData> ConvertToList(IDataReader dataReader)
    {
		var list = new List<DBC_InventoryExpandData>();

		if (dataReader == null)
		{
			return list;
		}

		using (dataReader)
		{
			while (dataReader.Read())
			{
				list.Add(Create(dataReader));
			}
		}

		return list;
	}

	static DBC_InventoryExpandData Create(IDataReader dataReader)
	{
		DBC_InventoryExpandData item = new DBC_InventoryExpandData ();
		// Each NULL numeric column leaves the default 0 in place.
		if( false == dataReader.IsDBNull( 0 ) )
		{
			item.InvenId = dataReader.GetInt32( 0 );
		}
		
		if( false == dataReader.IsDBNull( 1 ) )
		{
			item.MaxCnt = dataReader.GetInt32( 1 );
		}
		
		if( false == dataReader.IsDBNull( 2 ) )
		{
			item.AddCnt = dataReader.GetInt32( 2 );
		}
		
		if( false == dataReader.IsDBNull( 3 ) )
		{
			// The stored integer is cast straight to Ref_PriceType; C# allows values with no named
			// member, so no check happens here.
			item.BuyPriceType = (Ref_PriceType)dataReader.GetInt32( 3 );
		}
		
		if( false == dataReader.IsDBNull( 4 ) )
		{
			item.BuyPriceValue = dataReader.GetInt32( 4 );
		}
		
		// A NULL label becomes an empty string, so BuyLabel yields "" for that row, not null.
		if( true == dataReader.IsDBNull( 5 ) )
		{
			item.BuyLabel_Kor = string.Empty;
		}
		else
		{
			item.BuyLabel_Kor = dataReader.GetString( 5 );
		}
		
		if( true == dataReader.IsDBNull( 6 ) )
		{
			item.BuyLabel_Eng = string.Empty;
		}
		else
		{
			item.BuyLabel_Eng = dataReader.GetString( 6 );
		}
		
		return item;
	}
	
	/// <summary>
	/// Drops both caches and the handle; rows handed out earlier stay with their holders but are no
	/// longer returned.
	/// </summary>
	public static void Clear()
	{
		ms_CashedList = null;
		ms_CashedDic = null;
		ms_DB = null;
		ms_InitDB = false;
	}
	
	public static void LoadByEditor(byte[] bytes, bool force = true)
    {
        // With force false, an existing dictionary stops the reload, even if it was filled only by
        // single-id lookups.
        if( force == false && ms_CashedDic != null ) return; // 이미 캐슁됬기에 캐슁 안한다.

        // Resetting first ensures the GetAll below reads the new bytes and not the previous cache.
        Clear();        
        RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        if(true == RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
        {
            GetAll();
        }
        else
        {
            RsSqliteDBMgr.Instance.Log("DBC_InventoryExpandData ResisterDB Failed!!!" );
        }

        // After this second release, ids already in the caches are still answered from memory.
        RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
	}
    #endregion
}
}
