/*
 * Reads rows of the TutorialReward SQLite table into DBC_TutorialReward objects and keeps them in
 * static caches that every caller shares. GetData and GetAll(key) run one filtered query per key
 * and remember each result list, including empty ones. GetAll() reads the whole table once into
 * ms_CashedList and regroups it by id into ms_CashedDic. InitDB fetches the database handle
 * lazily, ConvertToList drains and disposes each reader, and Create maps columns by position.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
public class DBC_TutorialReward  : DBC_Base  {

	/// <summary>
	/// Set as soon as InitDB has asked for the handle, even if the answer was null, so a missing
	/// table is not looked up again until Clear resets the flag.
	/// </summary>
	private static bool ms_InitDB;
	private static RsSqliteDB ms_DB;

	/// <summary>
	/// Filled only by GetAll(); GetAll(key) never touches it, so it can stay null while
	/// ms_CashedDic already holds entries.
	/// </summary>
	private static List< DBC_TutorialReward>		ms_CashedList;
	/// <summary>
	/// Maps a key to every row with that id; a key that matched nothing maps to an empty list, so
	/// the miss is not queried twice.
	/// </summary>
	private static Dictionary< int, List< DBC_TutorialReward> >	ms_CashedDic;
    public DBC_TutorialReward()
    {
    }

	/// <summary>
	/// This order fixes the indexes Create reads: 0 is the id, 5 and 6 are the pipe-separated item
	/// lists, 7 is IsPopup.
	/// </summary>
	public static string _ColumnNames = "TutorialRewardId,Reward_Cash,Reward_Exp,Reward_Gold,Reward_Heart,Reward_Items,Reward_Item_Amount,IsPopup";
	public static  string _QuotedTableName = "TutorialReward";
	public static  string _KeyName = "TutorialRewardId";

	public int	 TutorialRewardId {get; set;}
	public int	 Reward_Cash {get; set;}
	public int	 Reward_Exp {get; set;}
	public int	 Reward_Gold {get; set;}
	public int	 Reward_Heart {get; set;}
	public int[] Reward_ItemsArray = new int[] {};
	public int[] Reward_Item_AmountArray = new int[] {};
	public bool	 IsPopup {get; set;}



	/// <summary>
	/// Only the id, cash and exp appear; gold, heart, items and IsPopup are left out.
	/// </summary>
	public override string ToString()
	{
		string descString = "DBC_TutorialReward[";
		descString += "TutorialRewardId=";
		descString += TutorialRewardId.ToString();
		descString += ", ";
		descString += "Reward_Cash=";
		descString += Reward_Cash.ToString();
		descString += ", ";
		descString += "Reward_Exp=";
		descString += Reward_Exp.ToString();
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
				RsSqliteDBMgr.Instance.Log( "DBC_TutorialReward:InitDB Failed!!!" );
			}
		}
	}

	/// <summary>
	/// Returns the first row for the key, or null when no row matches or there is no database;
	/// IsOutputLog silences only this method's log, not the one in GetAll(key).
	/// </summary>
	public static DBC_TutorialReward GetData( int key_TutorialRewardId, bool IsOutputLog = true )
	{
		List< DBC_TutorialReward> result = GetAll( key_TutorialRewardId);

		if( result != null && result.Count > 0 )
		{
			return result[0];
		}

		if( IsOutputLog )
		{
			RsSqliteDBMgr.Instance.Log( string.Format( "DBC_TutorialReward::GetData(TutorialRewardId={0})  Failed!!!", key_TutorialRewardId ) );
		}

		return null;	
	}

	/// <summary>
	/// Example: key 7 builds the filter TutorialRewardId=7 and caches the resulting list under 7,
	/// even when it is empty, and the next call for 7 returns that same list without a query.
	/// </summary>
	public static List< DBC_TutorialReward > GetAll( int key_TutorialRewardId )
	{
		if( ms_CashedDic == null)
			ms_CashedDic = new Dictionary< int, List< DBC_TutorialReward> >();
		

		if( ms_CashedDic.ContainsKey(key_TutorialRewardId) == false)
		{
			InitDB();
			
			if( ms_DB != null )
			{
				string sqlStatement = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format( "{0}={1}", _KeyName, key_TutorialRewardId ) );
				List< DBC_TutorialReward> resultList = ConvertToList( ms_DB.Execute( sqlStatement ) );

				ms_CashedDic.Add(key_TutorialRewardId, resultList);

				return resultList;
			}
		}
		else
		{
			return ms_CashedDic[key_TutorialRewardId];
		}
		
		// Reached only when ms_DB is null; nothing is cached, so each later call ends here again
		// until Clear lets InitDB retry.
		RsSqliteDBMgr.Instance.Log( string.Format( "DBC_TutorialReward::GetAll(TutorialRewardId={0})  Failed!!!", key_TutorialRewardId ) );
		return null;
	}

	public static List< DBC_TutorialReward > GetAll()
	{	
		if( ms_CashedList == null)
		{
			InitDB();
			
			if( ms_DB != null )
			{
				// SELECT TutorialRewardId,Reward_Cash,Reward_Exp,Reward_Gold,Reward_Heart,Reward_Items,Reward_Item_Amount,IsPopup FROM TutorialReward;
				string sqlStatement = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName );
				ms_CashedList = ConvertToList( ms_DB.Execute( sqlStatement ) );

				// A new dictionary replaces the old one, which drops per-key entries from earlier
				// GetAll(key) calls, cached empty misses included.
				ms_CashedDic = new Dictionary< int, List< DBC_TutorialReward > >();
				 foreach( DBC_TutorialReward data in ms_CashedList )
				 {
					 // Rows that share an id are grouped into one list in reader order, which is
					 // why GetData returns the first of them.
					 if( ms_CashedDic.ContainsKey(data.TutorialRewardId) == false)
					 {
						 ms_CashedDic.Add(data.TutorialRewardId, new List< DBC_TutorialReward>());
					 }
					 
					 ms_CashedDic[data.TutorialRewardId].Add(data);
				}

				return ms_CashedList;
			}
		}
		else
		{
			return ms_CashedList;
		}
		
		RsSqliteDBMgr.Instance.Log( string.Format( "DBC_TutorialReward::GetAll()" ) );
		return null;
	}

	private static DBC_TutorialReward ConvertTo( IDataReader dataReader )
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

			RsSqliteDBMgr.Instance.Log( string.Format( "DBC_TutorialReward::ConvertTo    Failed !!!" ) );
			return null;
		}
	}

	/// <summary>
	/// A null reader gives an empty list, not null; the using block disposes the reader after the
	/// last row.
	/// </summary>
	private static List< DBC_TutorialReward > ConvertToList( IDataReader dataReader )
	{	
		List< DBC_TutorialReward> result = new List< DBC_TutorialReward>();
		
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
	/// Each field is set only when its column is non-null; otherwise it keeps its default of 0,
	/// false or an empty array.
	/// </summary>
	private static DBC_TutorialReward Create( IDataReader dataReader )
	{
		DBC_TutorialReward result = new DBC_TutorialReward();

		if(!dataReader.IsDBNull(0))
		{
			result.TutorialRewardId = dataReader.GetInt32(0);
		}
		
		if(!dataReader.IsDBNull(1))
		{
			result.Reward_Cash = dataReader.GetInt32(1);
		}
		
		if(!dataReader.IsDBNull(2))
		{
			result.Reward_Exp = dataReader.GetInt32(2);
		}
		
		if(!dataReader.IsDBNull(3))
		{
			result.Reward_Gold = dataReader.GetInt32(3);
		}
		
		if(!dataReader.IsDBNull(4))
		{
			result.Reward_Heart = dataReader.GetInt32(4);
		}
		
		string rewardItems = string.Empty;
		if(dataReader.IsDBNull(5) || dataReader.GetString(5).Length == 0)
		{
			rewardItems = string.Empty;
		}
		else
		{
			rewardItems = dataReader.GetString(5);
			
			// Pipe-separated ids, for example "101|205" gives {101, 205}. An empty string gives
			// no ids; a non-numeric piece makes int.Parse throw, which aborts the whole load.
			string [] splits = rewardItems.Split('|');
			int splitCount = splits.Length;
			result.Reward_ItemsArray = new int[splitCount];
			for(int i = 0; i < splitCount; ++i)
			{
				int subValue = int.Parse(splits[i]);
				result.Reward_ItemsArray[i] = subValue;
			}
		}
		
		string rewardItemAmount = string.Empty;
		if(dataReader.IsDBNull(6) || dataReader.GetString(6).Length == 0)
		{
			rewardItemAmount = string.Empty;
		}
		else
		{
			rewardItemAmount = dataReader.GetString(6);
			
			// Parsed like the item ids but independently of them, so the two arrays are never
			// checked for equal length; "1|3" gives {1, 3}.
			string [] splits = rewardItemAmount.Split('|');
			int splitCount = splits.Length;
			result.Reward_Item_AmountArray = new int[splitCount];
			for(int i = 0; i < splitCount; ++i)
			{
				int subValue = int.Parse(splits[i]);
				result.Reward_Item_AmountArray[i] = subValue;
			}
		}
		
		if(!dataReader.IsDBNull(7))
		{
			result.IsPopup = dataReader.GetBoolean(7);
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
	/// With force false, returns early whenever ms_CashedDic exists, which a single GetAll(key)
	/// call is enough to cause. Otherwise clears the caches, registers the bytes as the table's
	/// database, loads every row through GetAll() and disposes the database, so the data survives
	/// only in the static caches.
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
			// On failure the caches stay cleared and nothing is loaded.
			RsSqliteDBMgr.Instance.Log( "DBC_TutorialReward ResisterDB Failed!!!" );
		}

		RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
	}
}
}
