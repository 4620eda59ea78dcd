/*
 * Loads InvenPreset rows from SQLite into static caches keyed by ItemId; each row holds an item
 * id, an item value, a character id and an equipped flag. GetData returns the first row of
 * GetAll(key), which queries only that key on a cache miss. GetAll() reads the entire table and
 * regroups it, so rows sharing one ItemId sit in one list. InitDB fetches the database handle once
 * per Clear cycle, and LoadByEditor registers a database from bytes, fills the caches, then
 * disposes it.
 */
using System;
using System.Collections.Generic;
using System.Data;
namespace ZenteDex.GameData
{
public class DBC_InvenPreset : DBC_Base
{
#region [ 메모리 해제 예약 공간 ]

	// DB 초기화
	private static bool ms_InitDB = false;
	/// <summary>
	/// If this is still null after InitDB, lookups log a failure and return null until Clear resets
	/// the state.
	/// </summary>
	private static RsSqliteDB ms_DB = null;

	// 캐쉬 데이터
	private static List<DBC_InvenPreset> ms_CashedList = null; // 전체 데이터 캐쉬
    /// <summary>
    /// Create reads columns by position in this order, ItemId at 0 through IsEquip at 3.
    /// </summary>
    public static string _ColumnNames = "ItemId,ItemValue,CharId,IsEquip";

    public static string _QuotedTableName = "InvenPreset";
	public static string _KeyName = "ItemId";
 

	/// <summary>
	/// ItemId is not enforced as unique here, so each key holds a list, and GetData uses only its
	/// first element.
	/// </summary>
	private static Dictionary<int, List<DBC_InvenPreset>> ms_CashedDic = null; // 캐슁된 DB 데이터의 Dictionary 캐슁

#endregion

#region [ 멤버 변수 영역 ]

    /// <summary>
    /// 컬럼명 : ItemId
    /// Primary Key
    /// </summary>
    public int ItemId { get; set; }

	/// <summary>
	/// 컬럼명 : ItemValue
	/// </summary>
	public int ItemValue { get; set; }

	/// <summary>
	/// 컬럼명 : CharId
	/// </summary>
	public int CharId { get; set; }

	/// <summary>
	/// 컬럼명 : IsEquip
	/// </summary>
	public bool IsEquip { get; set; }

#endregion

#region [ 객체 화 ]

	/// <summary>
	/// IsEquip is not part of the text.
	/// </summary>
	public override string ToString()
	{
	    var ret = "DBC_InvenPreset[";	
    	ret += "ItemId=";
		ret += ItemId.ToString();
		ret += ", ";
		ret += "ItemValue=";
		ret += ItemValue.ToString();
		ret += ", ";
		ret += "CharId=";
		ret += CharId.ToString();	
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
		if (ms_InitDB == false)
		{
			ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
			ms_InitDB = true;
			if (ms_DB == null)
			{
				RsSqliteDBMgr.Instance.Log("DBC_InvenPreset:InitDB Failed!!!");
			}

		}
	}

    /// <summary>
    /// Example: if the table has two rows with ItemId 12, GetData(12) returns whichever the query
    /// yielded first, while GetAll(12) returns both.
    /// </summary>
    public static DBC_InvenPreset GetData( Int32 key_ItemId, bool IsOutputLog = true )
	{
		List<DBC_InvenPreset> list = GetAll( key_ItemId );
		if( list != null && list.Count > 0 )
		{
			return list[0];
		}
		else if( IsOutputLog )
		{
			RsSqliteDBMgr.Instance.Log( string.Format("DBC_InvenPreset::GetData(ItemId={0})  Failed!!!",key_ItemId));
		}
		return null;
	}

    public static List<DBC_InvenPreset> GetAll( Int32 key_ItemId )
    {
        if( null == ms_CashedDic )
        {
            ms_CashedDic = new Dictionary< int, List<DBC_InvenPreset> >();
        }

        // A key already present returns its cached list, even when that list is empty from an
        // earlier miss.
        if( false == ms_CashedDic.ContainsKey( key_ItemId ) )
        {
            InitDB();
            if( ms_DB != null )
            {
		        string SQLCommand = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_ItemId) );			
		        var list = ConvertToList(ms_DB.Execute(SQLCommand));
                ms_CashedDic.Add(key_ItemId, list);
		        return list;
            }
        }
        else
        {
            return ms_CashedDic[ key_ItemId ];   
        }
		
		// Only reached when no database is available; the null result is not cached, so a call
		// after Clear can still query.
		RsSqliteDBMgr.Instance.Log( string.Format("DBC_InvenPreset::GetAll(ItemId={0})  Failed!!!",key_ItemId));
		return null;
	}

	public static List<DBC_InvenPreset> GetAll( )
	{
		if( null == ms_CashedList )
		{
			InitDB();
			if( ms_DB != null )
			{
				string SQLCommand = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, null );
				ms_CashedList = ConvertToList(ms_DB.Execute(SQLCommand));

                // Lists cached by earlier per-key calls are discarded and rebuilt from the full
                // read.
                ms_CashedDic = new Dictionary<int, List<DBC_InvenPreset>>();

                foreach( var item in ms_CashedList )
                {
                    if( false == ms_CashedDic.ContainsKey( item.ItemId ) )
                    {
                        ms_CashedDic.Add( item.ItemId , new List<DBC_InvenPreset>() );
                    }
                    ms_CashedDic[item.ItemId].Add( item );
                }
				return ms_CashedList;
			}
		}
		else
		{
			return ms_CashedList;
		}
		
		RsSqliteDBMgr.Instance.Log( string.Format("DBC_InvenPreset::GetAll()"));
		return null;
	}

    /// <summary>
    /// Returns null for a null reader or an empty result, and logs only in the second case.
    /// </summary>
    private static DBC_InvenPreset ConvertTo(IDataReader dataReader)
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

			RsSqliteDBMgr.Instance.Log( string.Format("DBC_InvenPreset::ConvertTo    Failed !!!" ) );
			return null;
		}
	}

    /// <summary>
    /// The using block disposes the reader after all rows are read.
    /// </summary>
    private static List<DBC_InvenPreset> ConvertToList(IDataReader dataReader)
    {
		var list = new List<DBC_InvenPreset>();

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

	static DBC_InvenPreset Create(IDataReader dataReader)
	{
		DBC_InvenPreset item = new DBC_InvenPreset ();
		// A NULL column leaves its property at the default, which is 0 for the ids and the value
		// and false for IsEquip.
		if( false == dataReader.IsDBNull( 0 ) )
		{
			item.ItemId = dataReader.GetInt32( 0 );
		}
		
		if( false == dataReader.IsDBNull( 1 ) )
		{
			item.ItemValue = dataReader.GetInt32( 1 );
		}
		
		if( false == dataReader.IsDBNull( 2 ) )
		{
			item.CharId = dataReader.GetInt32( 2 );
		}
		
		if( false == dataReader.IsDBNull( 3 ) )
		{
			item.IsEquip = dataReader.GetBoolean( 3 );
		}
		
		return item;
	}
	
	/// <summary>
	/// After this, the next lookup calls InitDB again and reads from whatever database the manager
	/// then holds.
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
        // With force false, any existing dictionary skips the reload, even one holding only
        // single-key lookups.
        if( force == false && ms_CashedDic != null ) return; // 이미 캐슁됬기에 캐슁 안한다.

        Clear();        
        RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
        if(true == RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
        {
            // The returned list is ignored; the call matters because it fills ms_CashedList and
            // ms_CashedDic from the newly registered bytes.
            GetAll();
        }
        else
        {
            RsSqliteDBMgr.Instance.Log("DBC_InvenPreset ResisterDB Failed!!!" );
        }

        RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
	}
    #endregion
}
}
