/*
 * Reads the InviteReward SQLite table into objects and keeps them in static caches, one list per
 * InviteRewId. A lookup by id goes from GetData to GetAll(key), which uses InitDB's shared handle
 * to select only that id and caches the result, even an empty one. GetAll() reads every row once
 * and rebuilds the dictionary by grouping rows on their id. Clear resets the caches and handle,
 * and LoadByEditor uses it before registering a database from bytes and preloading the table.
 */
using System;
using System.Collections.Generic;
using System.Data;
namespace ZenteDex.GameData
{
public class DBC_InviteReward : DBC_Base
{
#region [ 메모리 해제 예약 공간 ]

	// DB 초기화
	private static bool ms_InitDB = false;
	/// <summary>
	/// Shared by all lookups; when it is null after InitDB, uncached requests log a failure and
	/// return null.
	/// </summary>
	private static RsSqliteDB ms_DB = null;

	// 캐쉬 데이터
	private static List<DBC_InviteReward> ms_CashedList = null; // 전체 데이터 캐쉬
    /// <summary>
    /// Create reads by ordinal in this order, InviteRewId at 0 through InviteRewResName at 6.
    /// </summary>
    public static string _ColumnNames = "InviteRewId,InviteEventId,InviteCnt,RewType,RewItemId,RewValue,InviteRewResName";

    public static string _QuotedTableName = "InviteReward";
	public static string _KeyName = "InviteRewId";
 

	/// <summary>
	/// Filled per id by GetAll(key) or wholesale by GetAll(), and the full load replaces the
	/// dictionary.
	/// </summary>
	private static Dictionary<int, List<DBC_InviteReward>> ms_CashedDic = null; // 캐슁된 DB 데이터의 Dictionary 캐슁

#endregion

#region [ 멤버 변수 영역 ]

    /// <summary>
    /// 컬럼명 : InviteRewId
    /// Primary Key
    /// </summary>
    public int InviteRewId { get; set; }

	/// <summary>
	/// 컬럼명 : InviteEventId
	/// </summary>
	public int InviteEventId { get; set; }

	/// <summary>
	/// 컬럼명 : InviteCnt
	/// </summary>
	public int InviteCnt { get; set; }

	/// <summary>
	/// 컬럼명 : RewType
	/// </summary>
	public Ref_RewardType RewType;

	/// <summary>
	/// 컬럼명 : RewItemId
	/// </summary>
	public int RewItemId { get; set; }

	/// <summary>
	/// 컬럼명 : RewValue
	/// </summary>
	public int RewValue { get; set; }

	/// <summary>
	/// 컬럼명 : InviteRewResName
	/// </summary>
	public string InviteRewResName { get; set; }

#endregion

#region [ 객체 화 ]

	/// <summary>
	/// Only the ids and count are written; reward fields and the resource name are not part of the
	/// text.
	/// </summary>
	public override string ToString()
	{
	    var ret = "DBC_InviteReward[";	
    	ret += "InviteRewId=";
		ret += InviteRewId.ToString();
		ret += ", ";
		ret += "InviteEventId=";
		ret += InviteEventId.ToString();
		ret += ", ";
		ret += "InviteCnt=";
		ret += InviteCnt.ToString();	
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
		// After the first call, later calls do nothing until Clear, whether or not a database was
		// found.
		if (ms_InitDB == false)
		{
			ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
			ms_InitDB = true;
			if (ms_DB == null)
			{
				RsSqliteDBMgr.Instance.Log("DBC_InviteReward:InitDB Failed!!!");
			}

		}
	}

    /// <summary>
    /// Example: with rows for ids 1 and 2 cached, GetData(2) returns the first row in list 2, and
    /// GetData(9) queries once, caches an empty list for 9, logs and returns null.
    /// </summary>
    public static DBC_InviteReward GetData( Int32 key_InviteRewId, bool IsOutputLog = true )
	{
		List<DBC_InviteReward> list = GetAll( key_InviteRewId );
		if( list != null && list.Count > 0 )
		{
			return list[0];
		}
		else if( IsOutputLog )
		{
			RsSqliteDBMgr.Instance.Log( string.Format("DBC_InviteReward::GetData(InviteRewId={0})  Failed!!!",key_InviteRewId));
		}
		return null;
	}

    public static List<DBC_InviteReward> GetAll( Int32 key_InviteRewId )
    {
        if( null == ms_CashedDic )
        {
            ms_CashedDic = new Dictionary< int, List<DBC_InviteReward> >();
        }

        // Cached keys return at once, including keys whose list is empty because an earlier query
        // found nothing.
        if( false == ms_CashedDic.ContainsKey( key_InviteRewId ) )
        {
            InitDB();
            if( ms_DB != null )
            {
		        // The condition text joins _KeyName and the id, so id 9 gives "InviteRewId=9".
		        string SQLCommand = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_InviteRewId) );			
		        var list = ConvertToList(ms_DB.Execute(SQLCommand));
                ms_CashedDic.Add(key_InviteRewId, list);
		        return list;
            }
        }
        else
        {
            return ms_CashedDic[ key_InviteRewId ];   
        }
		
		// Only reached when there is no database; the null result is not cached.
		RsSqliteDBMgr.Instance.Log( string.Format("DBC_InviteReward::GetAll(InviteRewId={0})  Failed!!!",key_InviteRewId));
		return null;
	}

	/// <summary>
	/// Loads the table once and returns the same list object on every later call until Clear.
	/// </summary>
	public static List<DBC_InviteReward> GetAll( )
	{
		if( null == ms_CashedList )
		{
			InitDB();
			if( ms_DB != null )
			{
				string SQLCommand = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, null );
				ms_CashedList = ConvertToList(ms_DB.Execute(SQLCommand));

                // Rows sharing an InviteRewId end up together in one list, in the order the query
                // returned them.
                ms_CashedDic = new Dictionary<int, List<DBC_InviteReward>>();

                foreach( var item in ms_CashedList )
                {
                    if( false == ms_CashedDic.ContainsKey( item.InviteRewId ) )
                    {
                        ms_CashedDic.Add( item.InviteRewId , new List<DBC_InviteReward>() );
                    }
                    ms_CashedDic[item.InviteRewId].Add( item );
                }
				return ms_CashedList;
			}
		}
		else
		{
			return ms_CashedList;
		}
		
		RsSqliteDBMgr.Instance.Log( string.Format("DBC_InviteReward::GetAll()"));
		return null;
	}

    /// <summary>
    /// Yields null for a null reader or when no row is read, and logs only in the second case.
    /// </summary>
    private static DBC_InviteReward ConvertTo(IDataReader dataReader)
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

			RsSqliteDBMgr.Instance.Log( string.Format("DBC_InviteReward::ConvertTo    Failed !!!" ) );
			return null;
		}
	}

    /// <summary>
    /// Never returns null; a null reader or an empty result gives an empty list.
    /// </summary>
    private static List<DBC_InviteReward> ConvertToList(IDataReader dataReader)
    {
		var list = new List<DBC_InviteReward>();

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

	static DBC_InviteReward Create(IDataReader dataReader)
	{
		DBC_InviteReward item = new DBC_InviteReward ();
		// NULL numeric columns keep their default of 0.
		if( false == dataReader.IsDBNull( 0 ) )
		{
			item.InviteRewId = dataReader.GetInt32( 0 );
		}
		
		if( false == dataReader.IsDBNull( 1 ) )
		{
			item.InviteEventId = dataReader.GetInt32( 1 );
		}
		
		if( false == dataReader.IsDBNull( 2 ) )
		{
			item.InviteCnt = dataReader.GetInt32( 2 );
		}
		
		// The integer is cast to Ref_RewardType without a range check, so any stored number
		// becomes a value of that type.
		if( false == dataReader.IsDBNull( 3 ) )
		{
			item.RewType = (Ref_RewardType)dataReader.GetInt32( 3 );
		}
		
		if( false == dataReader.IsDBNull( 4 ) )
		{
			item.RewItemId = dataReader.GetInt32( 4 );
		}
		
		if( false == dataReader.IsDBNull( 5 ) )
		{
			item.RewValue = dataReader.GetInt32( 5 );
		}
		
		// A NULL resource name becomes an empty string rather than null.
		if( true == dataReader.IsDBNull( 6 ) )
		{
			item.InviteRewResName = string.Empty;
		}
		else
		{
			item.InviteRewResName = dataReader.GetString( 6 );
		}
		
		return item;
	}
	
	/// <summary>
	/// Resetting the flag and handle makes the next lookup fetch the database again through InitDB.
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
        // With force false, an existing dictionary skips the reload, even one built only from
        // per-id lookups.
        if( force == false && ms_CashedDic != null ) return; // 이미 캐슁됬기에 캐슁 안한다.

        Clear();        
        RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        if(true == RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
        {
            GetAll();
        }
        else
        {
            RsSqliteDBMgr.Instance.Log("DBC_InviteReward ResisterDB Failed!!!" );
        }

        // Releases the database again after preloading, and rows already in the caches are still
        // served from memory.
        RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
	}
    #endregion
}
}
