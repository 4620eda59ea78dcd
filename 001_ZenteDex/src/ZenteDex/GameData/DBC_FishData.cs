/*
 * Turns rows of the FishData table into DBC_FishData objects and keeps them in static caches.
 * InitDB opens the table once; GetAll(key) queries and caches the rows for one FishId, GetData
 * returns the first of them, and GetAll() loads the whole table and regroups it by FishId. Create
 * converts each row, casting two integer columns to enums and splitting the GroupValue and
 * GroupRate texts into integer arrays. Clear and LoadByEditor reset the caches and reload them
 * from a byte array.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Data;
namespace ZenteDex.GameData
{
	/// <summary>
	/// 테이블 FishData DBC_FishData class 
	/// </summary>
	public class DBC_FishData : DBC_Base
	{
		/// <summary>
		/// The first InitDB call sets this even if the open fails, so there is no retry before
		/// Clear.
		/// </summary>
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;
		private static List<DBC_FishData> ms_CashedList = null;
		/// <summary>
		/// Maps a FishId to its rows; an id with no rows is stored as an empty list.
		/// </summary>
		private static Dictionary<int, List<DBC_FishData>> ms_CashedDic = null;
		
		public DBC_FishData()
		{
		}

		/// 
		/// DB의 제대로된 기능이 없어 사용하는 코드
		/// 
		public	static string	_ColumnNames		= "FishId,ObjType,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Score,Speed,ZoneCount,ZoneSize,GroupValue,GroupRate";
		public	static string	_QuotedTableName	= "FishData";
		/// <summary>
		/// The key forms a plain condition; for example, key 20 gives FishId=20.
		/// </summary>
		public	static string	_KeyName			= "FishId";

		public	int	FishId
		{
			get; set;
		}

		/// <summary>
		/// Filled by casting the stored integer; a null column leaves the enum's zero value, and
		/// AtlasType below works the same way.
		/// </summary>
		public Type_MinigameObjType ObjType;
		
		public string	IconId
		{
			get; set;
		}
		
		public Type_AtlasType AtlasType;
		
		public string	Name_Kor
		{
			get; set;
		}
		
		public string	Name_Eng
		{
			get; set;
		}
		
		public string	Name_Jpn
		{
			get; set;
		}
		
		public int	Score
		{
			get; set;
		}
		
		public float	Speed
		{
			get; set;
		}
		
		public int	ZoneCount
		{
			get; set;
		}
		
		public int	ZoneSize
		{
			get; set;
		}

		/// <summary>
		/// Both arrays start empty rather than null, and they stay empty when Create finds a null
		/// or empty column.
		/// </summary>
		public int[] GroupValueArray = new int[0];
		public int[] GroupRateArray = new int[0];


		public string	Name
		{
			get
			{
				// Korean, English and Japanese each choose their own column; any other language
				// falls back to Name_Eng.
				switch( RsLanguage.CurrentLanguage )
				{
				case RsLanguage.eDefine._Kor :	return Name_Kor;
				case RsLanguage.eDefine._Eng :	return Name_Eng;
				case RsLanguage.eDefine._Jpn :	return Name_Jpn;
				default :						return Name_Eng;
				}
			}
		}
		
		
		/// <summary>
		/// Shows only FishId, ObjType and IconId; a null IconId is skipped.
		/// </summary>
		public override string ToString()
		{
			string	message = "DBC_FishData[";
			message += "FishId=";
			message += FishId.ToString();
			message += ", ";
			message += "ObjType=";
			message += ObjType.ToString();
			message += ", ";
			message += "IconId=";
			if( IconId != null )
				message += IconId;
			message += "]";
			
			return message;
		}
		

		protected static void	InitDB()
		{
			if( ms_InitDB == false )
			{
				ms_DB							= RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
				ms_InitDB		= true;
				
				if( ms_DB == null )
				{
					RsSqliteDBMgr.Instance.Log( "DBC_FishData:InitDB Failed!!!" );
				}
			}
		}

		/// <summary>
		/// Returns the first cached row for the key, or null; IsOutputLog controls only this log
		/// line.
		/// </summary>
		public static DBC_FishData GetData( int key_FishId, bool IsOutputLog = true )
		{
			List<DBC_FishData> list = GetAll( key_FishId );
			if( list != null && list.Count > 0 )
			{
				return list[0];
			}
		
			if( IsOutputLog )
			{
				RsSqliteDBMgr.Instance.Log( string.Format( "DBC_FishData::GetData(FishId={0})  Failed!!!", key_FishId ) );
			}
			return null;
		}

		public static List<DBC_FishData> GetAll( int key_FishId )
		{
			// Created lazily so that a key lookup works before GetAll() has run.
			if( ms_CashedDic == null )
			{
				ms_CashedDic = new Dictionary<int, List<DBC_FishData>>();
			}
			if( ms_CashedDic.ContainsKey( key_FishId ) == false )
			{
				InitDB();
				if( ms_DB != null )
				{
					string	query	= RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format( "{0}={1}", _KeyName, key_FishId ) );
					List<DBC_FishData> list	= ConvertToList( ms_DB.Execute( query ) );
					// Cached even when empty, so an unknown fish id costs one query.
					ms_CashedDic.Add( key_FishId, list );
					return list;
				}
			}
			else
			{
				return ms_CashedDic[ key_FishId ];
			}
			// Reached only with no table handle; nothing is cached and every call returns null.
			RsSqliteDBMgr.Instance.Log( string.Format( "DBC_FishData::GetAll(FishId={0})  Failed!!!", key_FishId ) );
			return null;
		}

		/// <summary>
		/// Loads every fish once and groups the rows by FishId, replacing any per-key lists cached
		/// earlier.
		/// </summary>
		public static List<DBC_FishData> GetAll()
		{
			if( ms_CashedList == null )
			{
				InitDB();
				if( ms_DB != null )
				{
					string	query	= RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName );
					ms_CashedList = ConvertToList( ms_DB.Execute( query ) );

					// A fresh dictionary, so both caches share the same objects afterwards.
					ms_CashedDic = new Dictionary<int, List<DBC_FishData>>();
					foreach( DBC_FishData dbc in ms_CashedList )
					{
						if( ms_CashedDic.ContainsKey( dbc.FishId ) == false )
						{
							ms_CashedDic.Add( dbc.FishId, new List<DBC_FishData>() );
						}
						ms_CashedDic[ dbc.FishId ].Add( dbc );
					}

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			RsSqliteDBMgr.Instance.Log( string.Format( "DBC_FishData::GetAll()" ) );
			return null;
		}

		/// <summary>
		/// Converts only the first row and disposes the reader; a null reader gives null.
		/// </summary>
		private static DBC_FishData ConvertTo( IDataReader dataReader )
		{
			if( dataReader == null )
			{
				return null;
			}
			
			using( dataReader )
			{
				if( dataReader.Read() )
				{
					return Create( dataReader );
				}
				RsSqliteDBMgr.Instance.Log( string.Format( "DBC_FishData::ConvertTo    Failed !!!" ) );
				return null;
			}
		}

		/// <summary>
		/// Returns an empty list, never null, for a null reader or no rows.
		/// </summary>
		private static List<DBC_FishData> ConvertToList( IDataReader dataReader )
		{
			List<DBC_FishData>	list_instance = new List<DBC_FishData>();
			
			if( dataReader == null )
			{
				return list_instance;
			}
			
			using( dataReader )
			{
				while( dataReader.Read() )
				{
					list_instance.Add( Create( dataReader ) );
				}
				return list_instance;
			}
		}

		/// <summary>
		/// Indexes 0 to 12 follow the order of _ColumnNames, from FishId to GroupRate. Null text
		/// columns become string.Empty; null numbers keep 0, and a null Speed keeps 0f.
		/// </summary>
		private static DBC_FishData Create( IDataReader dataReader )
		{
			DBC_FishData	instance		= new DBC_FishData();
						
			if( dataReader.IsDBNull( 0 ) == false )
			{
				instance.FishId = dataReader.GetInt32( 0 );
			}
			
			if( dataReader.IsDBNull( 1 ) == false )
			{
				instance.ObjType = (Type_MinigameObjType) dataReader.GetInt32( 1 );
			}
			
			if( dataReader.IsDBNull( 2 ) )
			{
				instance.IconId = string.Empty;
			}
			else
			{
				instance.IconId = dataReader.GetString( 2 );
			}
			
			if( dataReader.IsDBNull( 3 ) == false )
			{
				instance.AtlasType = (Type_AtlasType) dataReader.GetInt32( 3 );
			}
			
			if( dataReader.IsDBNull( 4 ) )
			{
				instance.Name_Kor = string.Empty;
			}
			else
			{
				instance.Name_Kor = dataReader.GetString( 4 );
			}
			
			if( dataReader.IsDBNull( 5 ) )
			{
				instance.Name_Eng = string.Empty;
			}
			else
			{
				instance.Name_Eng = dataReader.GetString( 5 );
			}
			
			if( dataReader.IsDBNull( 6 ) )
			{
				instance.Name_Jpn = string.Empty;
			}
			else
			{
				instance.Name_Jpn = dataReader.GetString( 6 );
			}
			
			if( dataReader.IsDBNull( 7 ) == false )
			{
				instance.Score = dataReader.GetInt32( 7 );
			}
			
			if( dataReader.IsDBNull( 8 ) == false )
			{
				instance.Speed = dataReader.GetFloat( 8 );
			}
			
			if( dataReader.IsDBNull( 9 ) == false )
			{
				instance.ZoneCount = dataReader.GetInt32( 9 );
			}
			
			if( dataReader.IsDBNull( 10 ) == false )
			{
				instance.ZoneSize = dataReader.GetInt32( 10 );
			}

			string groupValueStr = string.Empty;
			// A null or zero-length text skips parsing and leaves GroupValueArray as its default
			// empty array.
			if( dataReader.IsDBNull( 11 ) || dataReader.GetString( 11 ).Length == 0 )
			{
				groupValueStr = string.Empty;
			}
			else
			{
				groupValueStr = dataReader.GetString( 11 );
				// Pipe-separated integers, e.g. "1|3|5" gives {1, 3, 5}; an empty text gives none.
				// int.Parse throws on an empty part such as "1||5", which stops the whole table
				// from loading.
				string[] splitedColonStr = groupValueStr.Split( '|' );
				int Length = splitedColonStr.Length;
				instance.GroupValueArray = new int[ Length ];
				for( int i_ = 0; i_ < Length; i_++ )
				{
					int value = int.Parse( splitedColonStr[ i_ ] );
					instance.GroupValueArray[ i_ ] = value;
				}
			}
			string groupRateStr = string.Empty;
			// GroupRate follows the same null and empty rule as GroupValue and fills its own
			// array.
			if( dataReader.IsDBNull( 12 ) || dataReader.GetString( 12 ).Length == 0 )
			{
				groupRateStr = string.Empty;
			}
			else
			{
				groupRateStr = dataReader.GetString( 12 );
				// Same pipe format as GroupValue, for example "10|20" gives {10, 20}; the two
				// arrays' lengths come from their own texts and are not checked against each
				// other.
				string[] splitedColonStr = groupRateStr.Split( '|' );
				int Length = splitedColonStr.Length;
				instance.GroupRateArray = new int[ Length ];
				for( int i_ = 0; i_ < Length; i_++ )
				{
					int value = int.Parse( splitedColonStr[ i_ ] );
					instance.GroupRateArray[ i_ ] = value;
				}
			}

			return instance;
		}


		/// <summary>
		/// The next lookup after this runs InitDB again and asks RsSqliteDBMgr for the table anew.
		/// </summary>
		public static	void	Clear()
		{
			ms_CashedList	= null;
			ms_CashedDic	= null;
			ms_DB			= null;
			ms_InitDB		= false;
		}
		
		public	static	void	LoadByEditor( byte[] bytes, bool force = true )
		{
			// With force false, any earlier key lookup counts as loaded, because it created
			// ms_CashedDic.
			if( force == false && ms_CashedDic != null )
			{
				return;
			}
			Clear();

			// Disposed first so registration starts with no open table under this name.
			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
			if( RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ) )
			{
				// Loads every row into the caches while the registered bytes are open; a malformed
				// group text makes int.Parse throw here.
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log( "DBC_FishData ResisterDB Failed!!!" );
			}
			// Disposes the table after loading; the cached objects keep the rows.
			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
		}
	}
}
