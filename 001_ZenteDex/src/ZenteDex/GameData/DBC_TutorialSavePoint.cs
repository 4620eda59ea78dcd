/*
 * Reads rows of the TutorialSavePoint SQLite table, each holding a save point id, a reward id and
 * a tutorial id, into DBC_TutorialSavePoint objects held in static caches. Lookups by SavePointId
 * run one filtered query per key and remember the result list, while GetAll() loads the whole
 * table once and regroups it by key. Clear and LoadByEditor reset the caches and refill them from
 * supplied database bytes.
 */
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
public class DBC_TutorialSavePoint  : DBC_Base  {

	/// <summary>
	/// Becomes true after the first handle request whether or not it succeeded; only Clear sets it
	/// back.
	/// </summary>
	private static bool ms_InitDB;
	private static RsSqliteDB ms_DB;

	private static List< DBC_TutorialSavePoint>		ms_CashedList;
	/// <summary>
	/// Key to all rows with that SavePointId; an empty list records a key known to have no row.
	/// </summary>
	private static Dictionary< int, List< DBC_TutorialSavePoint> >	ms_CashedDic;
    public DBC_TutorialSavePoint()
    {
    }

	/// <summary>
	/// Create reads columns by these positions: 0 SavePointId, 1 TutorialRewardId, 2 TutorialId.
	/// </summary>
	public static string _ColumnNames = "SavePointId,TutorialRewardId,TutorialId";
	public static  string _QuotedTableName = "TutorialSavePoint";
	public static  string _KeyName = "SavePointId";

	public int	 SavePointId {get; set;}
	public int	 TutorialRewardId {get; set;}
	public int	 TutorialId {get; set;}



	public override string ToString()
	{
		string descString = "DBC_TutorialSavePoint[";
		descString += "SavePointId=";
		descString += SavePointId.ToString();
		descString += ", ";
		descString += "TutorialRewardId=";
		descString += TutorialRewardId.ToString();
		descString += ", ";
		descString += "TutorialId=";
		descString += TutorialId.ToString();
		descString += "]";
		
		return descString;
	}

	protected static void InitDB()
	{
		if( !ms_InitDB )
		{
			ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
			ms_InitDB = true;

			if( ms_DB == null )
			{
				RsSqliteDBMgr.Instance.Log( "DBC_TutorialSavePoint:InitDB Failed!!!" );
			}
		}
	}

	/// <summary>
	/// Gives the first row cached for the key; null means no row or no database, and only this
	/// method's log honours IsOutputLog.
	/// </summary>
	public static DBC_TutorialSavePoint GetData( int key_SavePointId, bool IsOutputLog = true )
	{
		List< DBC_TutorialSavePoint> result = GetAll( key_SavePointId);

		if( result != null && result.Count > 0 )
		{
			return result[0];
		}

		if( IsOutputLog )
		{
			RsSqliteDBMgr.Instance.Log( string.Format( "DBC_TutorialSavePoint::GetData(SavePointId={0})  Failed!!!", key_SavePointId ) );
		}

		return null;	
	}

	/// <summary>
	/// Example: key 4 runs the filter SavePointId=4 once; the list, possibly empty, is stored under
	/// 4 and handed back on every later call.
	/// </summary>
	public static List< DBC_TutorialSavePoint > GetAll( int key_SavePointId )
	{
		if( ms_CashedDic == null)
			ms_CashedDic = new Dictionary< int, List< DBC_TutorialSavePoint> >();
		

		if( ms_CashedDic.ContainsKey(key_SavePointId) == false)
		{
			InitDB();
			
			if( ms_DB != null )
			{
				string sqlStatement = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format( "{0}={1}", _KeyName, key_SavePointId ) );
				List< DBC_TutorialSavePoint> resultList = ConvertToList( ms_DB.Execute( sqlStatement ) );

				ms_CashedDic.Add(key_SavePointId, resultList);

				return resultList;
			}
		}
		else
		{
			return ms_CashedDic[key_SavePointId];
		}
		
		// Only reached without a database handle; nothing is stored for the key.
		RsSqliteDBMgr.Instance.Log( string.Format( "DBC_TutorialSavePoint::GetAll(SavePointId={0})  Failed!!!", key_SavePointId ) );
		return null;
	}

	public static List< DBC_TutorialSavePoint > GetAll()
	{	
		if( ms_CashedList == null)
		{
			InitDB();
			
			if( ms_DB != null )
			{
				// SELECT SavePointId,TutorialRewardId,TutorialId FROM TutorialSavePoint;
				string sqlStatement = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName );
				ms_CashedList = ConvertToList( ms_DB.Execute( sqlStatement ) );

				// Rebuilding the dictionary discards whatever GetAll(key) had cached, so duplicate
				// ids end up grouped in reader order.
				ms_CashedDic = new Dictionary< int, List< DBC_TutorialSavePoint > >();
				 foreach( DBC_TutorialSavePoint data in ms_CashedList )
				 {
					 if( ms_CashedDic.ContainsKey(data.SavePointId) == false)
					 {
						 ms_CashedDic.Add(data.SavePointId, new List< DBC_TutorialSavePoint>());
					 }
					 
					 ms_CashedDic[data.SavePointId].Add(data);
				}

				return ms_CashedList;
			}
		}
		else
		{
			return ms_CashedList;
		}
		
		RsSqliteDBMgr.Instance.Log( string.Format( "DBC_TutorialSavePoint::GetAll()" ) );
		return null;
	}

	private static DBC_TutorialSavePoint ConvertTo( IDataReader dataReader )
	{
		if ( dataReader == null )
		{
			return null;
		}
		
		using ( dataReader )
		{
			if ( dataReader.Read() )
			{
				return Create( dataReader );
			}

			RsSqliteDBMgr.Instance.Log( string.Format( "DBC_TutorialSavePoint::ConvertTo    Failed !!!" ) );
			return null;
		}
	}

	/// <summary>
	/// Returns an empty list for a null reader and disposes the reader after reading every row.
	/// </summary>
	private static List< DBC_TutorialSavePoint > ConvertToList( IDataReader dataReader )
	{	
		List< DBC_TutorialSavePoint> result = new List< DBC_TutorialSavePoint>();
		
		if( dataReader == null)
		{
			return result;
		}
		
		using ( dataReader )
		{
			while ( dataReader.Read() )
			{
				result.Add( Create( dataReader) );
			}
		}

		return result;
	}

	/// <summary>
	/// A NULL column leaves that id at 0.
	/// </summary>
	private static DBC_TutorialSavePoint Create( IDataReader dataReader )
	{
		DBC_TutorialSavePoint result = new DBC_TutorialSavePoint();

		if(!dataReader.IsDBNull(0))
		{
			result.SavePointId = dataReader.GetInt32(0);
		}
		
		if(!dataReader.IsDBNull(1))
		{
			result.TutorialRewardId = dataReader.GetInt32(1);
		}
		
		if(!dataReader.IsDBNull(2))
		{
			result.TutorialId = dataReader.GetInt32(2);
		}
		return result;
	}

	//////////////////////////////////////////////////
	//Editor
	//////////////////////////////////////////////////
	public static void Clear()
	{
		ms_CashedList = null;
		ms_CashedDic = null;
		ms_DB = null;
		ms_InitDB = false;
	}

	/// <summary>
	/// Passing force false skips the reload once any lookup has created ms_CashedDic; otherwise the
	/// caches are rebuilt from the bytes and the database is disposed again afterwards.
	/// </summary>
	public static void LoadByEditor( byte[] bytes, bool force = true )
	{
		if( !force )
		{
			if(ms_CashedDic != null)
				return;
		}

		Clear();
		RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );

		if( RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ) )
		{
			GetAll();
		}
		else
		{
			RsSqliteDBMgr.Instance.Log( "DBC_TutorialSavePoint ResisterDB Failed!!!" );
		}

		RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
	}
}
}
