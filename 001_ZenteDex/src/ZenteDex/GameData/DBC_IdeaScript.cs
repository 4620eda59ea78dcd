/*
 * Turns rows of the IdeaScript SQLite table into typed objects and keeps them in static caches,
 * loading them only when first asked for. A lookup by id goes GetData → GetAll(key) → InitDB. It
 * then runs a select filtered on the key column, and ConvertToList builds the objects row by row
 * through Create. GetAll() loads the whole table once and rebuilds the per-key dictionary from it.
 * All state is static and shared by every caller until Clear resets it, and LoadByEditor swaps in
 * a database from raw bytes and preloads the full table.
 */
using System;
using System.Collections.Generic;
using System.Data;
namespace ZenteDex.GameData
{
public class DBC_IdeaScript : DBC_Base
{
#region [ 메모리 해제 예약 공간 ]

	// DB 초기화
	private static bool ms_InitDB = false;
	/// <summary>
	/// Stays null when the manager had no database for the table; since ms_InitDB is set anyway,
	/// InitDB does not ask again until Clear runs.
	/// </summary>
	private static RsSqliteDB ms_DB = null;

	// 캐쉬 데이터
	private static List<DBC_IdeaScript> ms_CashedList = null; // 전체 데이터 캐쉬
    /// <summary>
    /// This order fixes the ordinals Create reads, IdeaId at 0 through RemoveTime at 4, so adding
    /// or reordering a column means changing Create as well.
    /// </summary>
    public static string _ColumnNames = "IdeaId,Desc_Kor,Desc_Eng,Desc_Jpn,RemoveTime";

    public static string _QuotedTableName = "IdeaScript";
	public static string _KeyName = "IdeaId";
 

	/// <summary>
	/// Maps an IdeaId to every row with that id; a key cached with an empty list records that the
	/// table had no such row, and that key is not queried again.
	/// </summary>
	private static Dictionary<int, List<DBC_IdeaScript>> ms_CashedDic = null; // 캐슁된 DB 데이터의 Dictionary 캐슁

#endregion

#region [ 멤버 변수 영역 ]

    /// <summary>
    /// 컬럼명 : IdeaId
    /// Primary Key
    /// </summary>
    public int IdeaId { get; set; }

	/// <summary>
	/// 컬럼명 : Desc_Kor
	/// </summary>
	public string Desc_Kor { get; set; }

	/// <summary>
	/// 컬럼명 : Desc_Eng
	/// </summary>
	public string Desc_Eng { get; set; }

	/// <summary>
	/// 컬럼 명: Desc_Jpn
	/// </summary>
	public string Desc_Jpn { get; set; }

	/// <summary>
	/// 컬럼명 : RemoveTime
	/// </summary>
	public int RemoveTime { get; set; }

    public string Desc
    {
        get
        {
            // Any language other than Korean or Japanese, including values not listed here, falls
            // back to the English text.
            switch (RsLanguage.CurrentLanguage)
            {
                case RsLanguage.eDefine._Kor:
                    return Desc_Kor;

                case RsLanguage.eDefine._Eng:
                    return Desc_Eng;

                case RsLanguage.eDefine._Jpn:
                    return Desc_Jpn;

                default:
                    return Desc_Eng;
            }
        }
    }

#endregion

#region [ 객체 화 ]

	/// <summary>
	/// Only IdeaId and the Korean and English texts are written; a null text leaves nothing after
	/// its label.
	/// </summary>
	public override string ToString()
	{
	    var ret = "DBC_IdeaScript[";	
    	ret += "IdeaId=";
		ret += IdeaId.ToString();
		ret += ", ";
		ret += "Desc_Kor=";
		if( Desc_Kor != null )
		{
			ret += Desc_Kor;
		}
		ret += ", ";
		ret += "Desc_Eng=";
		if( Desc_Eng != null )
		{
			ret += Desc_Eng;
		}	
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
		// The flag is set even when no database is found, so a failed fetch is not retried on
		// every lookup.
		if (ms_InitDB == false)
		{
			ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
			ms_InitDB = true;
			if (ms_DB == null)
			{
				RsSqliteDBMgr.Instance.Log("DBC_IdeaScript:InitDB Failed!!!");
			}

		}
	}

    /// <summary>
    /// Returns the first row cached for the key, or null when there is none or no database; pass
    /// false to skip the failure log for ids that may be absent.
    /// </summary>
    public static DBC_IdeaScript GetData( Int32 key_IdeaId, bool IsOutputLog = true )
	{
		List<DBC_IdeaScript> list = GetAll( key_IdeaId );
		if( list != null && list.Count > 0 )
		{
			return list[0];
		}
		else if( IsOutputLog )
		{
			RsSqliteDBMgr.Instance.Log( string.Format("DBC_IdeaScript::GetData(IdeaId={0})  Failed!!!",key_IdeaId));
		}
		return null;
	}

    public static List<DBC_IdeaScript> GetAll( Int32 key_IdeaId )
    {
        if( null == ms_CashedDic )
        {
            ms_CashedDic = new Dictionary< int, List<DBC_IdeaScript> >();
        }

        // Example: the first GetAll(7) selects with the condition "IdeaId=7" and caches the result
        // even if it is empty, so a second GetAll(7) returns that same list without a query.
        if( false == ms_CashedDic.ContainsKey( key_IdeaId ) )
        {
            InitDB();
            if( ms_DB != null )
            {
		        string SQLCommand = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_IdeaId) );			
		        var list = ConvertToList(ms_DB.Execute(SQLCommand));
                ms_CashedDic.Add(key_IdeaId, list);
		        return list;
            }
        }
        else
        {
            return ms_CashedDic[ key_IdeaId ];   
        }
		
		// Reached only when no database is available; nothing is cached, and the caller gets null
		// rather than an empty list.
		RsSqliteDBMgr.Instance.Log( string.Format("DBC_IdeaScript::GetAll(IdeaId={0})  Failed!!!",key_IdeaId));
		return null;
	}

	public static List<DBC_IdeaScript> GetAll( )
	{
		if( null == ms_CashedList )
		{
			InitDB();
			if( ms_DB != null )
			{
				string SQLCommand = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, null );
				ms_CashedList = ConvertToList(ms_DB.Execute(SQLCommand));

                // A new dictionary drops lists cached by earlier per-key calls, and every id is
                // regrouped from the full read, with rows that share an id landing in one list.
                ms_CashedDic = new Dictionary<int, List<DBC_IdeaScript>>();

                foreach( var item in ms_CashedList )
                {
                    if( false == ms_CashedDic.ContainsKey( item.IdeaId ) )
                    {
                        ms_CashedDic.Add( item.IdeaId , new List<DBC_IdeaScript>() );
                    }
                    ms_CashedDic[item.IdeaId].Add( item );
                }
				// Callers receive the cached list itself, so changing it changes what later calls
				// return.
				return ms_CashedList;
			}
		}
		else
		{
			return ms_CashedList;
		}
		
		RsSqliteDBMgr.Instance.Log( string.Format("DBC_IdeaScript::GetAll()"));
		return null;
	}

    /// <summary>
    /// Reads at most one row, and the reader is disposed whether or not a row was found.
    /// </summary>
    private static DBC_IdeaScript ConvertTo(IDataReader dataReader)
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

			RsSqliteDBMgr.Instance.Log( string.Format("DBC_IdeaScript::ConvertTo    Failed !!!" ) );
			return null;
		}
	}

    /// <summary>
    /// A null reader yields an empty list, not null, which GetAll(key) then caches as "no rows".
    /// </summary>
    private static List<DBC_IdeaScript> ConvertToList(IDataReader dataReader)
    {
		var list = new List<DBC_IdeaScript>();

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

	static DBC_IdeaScript Create(IDataReader dataReader)
	{
		DBC_IdeaScript item = new DBC_IdeaScript ();
		// NULL integer columns keep the default 0, while NULL text columns become empty strings,
		// so Desc never returns null for a row built here.
		if( false == dataReader.IsDBNull( 0 ) )
		{
			item.IdeaId = dataReader.GetInt32( 0 );
		}
		
		if( true == dataReader.IsDBNull( 1 ) )
		{
			item.Desc_Kor = string.Empty;
		}
		else
		{
			item.Desc_Kor = dataReader.GetString( 1 );
		}
		
		if( true == dataReader.IsDBNull( 2 ) )
		{
			item.Desc_Eng = string.Empty;
		}
		else
		{
			item.Desc_Eng = dataReader.GetString( 2 );
		}

		if( true == dataReader.IsDBNull( 3 ) )
		{
			item.Desc_Jpn = string.Empty;
		}
		else
		{
			item.Desc_Jpn = dataReader.GetString( 3 );
		}

		if( false == dataReader.IsDBNull( 4 ) )
		{
			item.RemoveTime = dataReader.GetInt32( 4 );
		}
		
		return item;
	}
	
	/// <summary>
	/// Resetting the init flag makes the next lookup fetch the database afresh from the manager.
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
        // Any existing dictionary counts, even one filled only by per-key lookups, in which case
        // the full table is not loaded.
        if( force == false && ms_CashedDic != null ) return; // 이미 캐슁됬기에 캐슁 안한다.

        // Clearing first makes the GetAll below query the newly registered bytes instead of
        // returning the old cache.
        Clear();        
        RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        if(true == RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
        {
            // Fills both caches while the registered database is open; after the final DisposeDB,
            // ids already cached are answered from memory.
            GetAll();
        }
        else
        {
            RsSqliteDBMgr.Instance.Log("DBC_IdeaScript ResisterDB Failed!!!" );
        }

        RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
	}
    #endregion
}
}
