/*
 * Turns rows of the FieldPreset table into DBC_FieldPreset objects and keeps them in static
 * caches. InitDB opens the table once, GetAll(key) queries and caches every row for one FieldId,
 * GetData returns the first of those rows, and GetAll() loads the whole table and regroups it by
 * FieldId. Because a FieldId can map to several rows, callers that need all of a field's entries
 * must use GetAll(key) rather than GetData. Clear and LoadByEditor reset the caches and reload
 * them from a byte array.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;
namespace ZenteDex.GameData
{
	/// <summary>
	/// 테이블 FieldPreset DBC_FieldPreset class 
	/// </summary>
	[DBC_Class()]
	public class DBC_FieldPreset : DBC_Base
	{
		/// <summary>
		/// The first InitDB call sets this even if the open fails, so no retry happens before
		/// Clear.
		/// </summary>
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;
		private static List<DBC_FieldPreset> ms_CashedList = null;
		/// <summary>
		/// Maps a FieldId to all of its preset rows, in query order.
		/// </summary>
		private static Dictionary<int, List<DBC_FieldPreset>> ms_CashedDic = null;
		
		public DBC_FieldPreset()
		{
		}

		/// 
		/// DB의 제대로된 기능이 없어 사용하는 코드
		/// 
		public	static string	_ColumnNames		= "FieldId,ZoneId,CreateIndex,ParentIndex,ItemId,IsFlip,TileCoordX,TileCoordY";
		public	static string	_QuotedTableName	= "FieldPreset";
		/// <summary>
		/// The key forms a plain condition such as FieldId=12, so ZoneId and CreateIndex play no
		/// part in lookups.
		/// </summary>
		public	static string	_KeyName			= "FieldId";

		[DBC_Field("필드번호")]
		public	int	FieldId
		{
			get; set;
		}

		[DBC_Field("존번호")]
		public	int	ZoneId
		{
			get; set;
		}

		[DBC_Field("생성번호")]
		public	int	CreateIndex
		{
			get; set;
		}

		[DBC_Field("부모번호")]
		public	int	ParentIndex
		{
			get; set;
		}
		
		[DBC_Field("아이템")]
		public int	ItemId
		{
			get; set;
		}
		
		[DBC_Field("반전여부")]
		public	bool	IsFlip
		{
			get; set;
		}

		[DBC_Field("x좌표")]
		public int	TileCoordX
		{
			get; set;
		}
		
		[DBC_Field("y좌표")]
		public int	TileCoordY
		{
			get; set;
		}
		
		
		/// <summary>
		/// Shows only FieldId, ZoneId and CreateIndex; parent, item, flip and coordinates are left
		/// out.
		/// </summary>
		public override string ToString()
		{
			string	message = "DBC_FieldPreset[";
			message += "FieldId=";
			message += FieldId.ToString();
			message += ", ";
			message += "ZoneId=";
			message += ZoneId.ToString();
			message += ", ";
			message += "CreateIndex=";
			message += CreateIndex.ToString();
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
					RsSqliteDBMgr.Instance.Log( "DBC_FieldPreset:InitDB Failed!!!" );
				}
			}
		}

		/// <summary>
		/// Returns only the first row of the key's list, or null; IsOutputLog controls just this
		/// miss log.
		/// </summary>
		public static DBC_FieldPreset GetData( int key_FieldId, bool IsOutputLog = true )
		{
			List<DBC_FieldPreset> list = GetAll( key_FieldId );
			if( list != null && list.Count > 0 )
			{
				return list[0];
			}
		
			if( IsOutputLog )
			{
				RsSqliteDBMgr.Instance.Log( string.Format( "DBC_FieldPreset::GetData(FieldId={0})  Failed!!!", key_FieldId ) );
			}
			return null;
		}

		public static List<DBC_FieldPreset> GetAll( int key_FieldId )
		{
			// Created lazily so a key lookup works before GetAll() has run.
			if( ms_CashedDic == null )
			{
				ms_CashedDic = new Dictionary<int, List<DBC_FieldPreset>>();
			}
			if( ms_CashedDic.ContainsKey( key_FieldId ) == false )
			{
				InitDB();
				if( ms_DB != null )
				{
					string	query	= RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format( "{0}={1}", _KeyName, key_FieldId ) );
					List<DBC_FieldPreset> list	= ConvertToList( ms_DB.Execute( query ) );
					// Cached even when empty, so an id with no presets is queried only once.
					ms_CashedDic.Add( key_FieldId, list );
					return list;
				}
			}
			else
			{
				return ms_CashedDic[ key_FieldId ];
			}
			// Only reached with no table handle; nothing is cached and null comes back on each
			// call.
			RsSqliteDBMgr.Instance.Log( string.Format( "DBC_FieldPreset::GetAll(FieldId={0})  Failed!!!", key_FieldId ) );
			return null;
		}

		/// <summary>
		/// Reads every row once; for example, rows with FieldId 4, 4, 9 group into {4: [two rows],
		/// 9: [one row]}.
		/// </summary>
		public static List<DBC_FieldPreset> GetAll()
		{
			if( ms_CashedList == null )
			{
				InitDB();
				if( ms_DB != null )
				{
					string	query	= RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName );
					ms_CashedList = ConvertToList( ms_DB.Execute( query ) );

					// Replaces the dictionary, dropping lists that GetAll(key) filled before, so
					// both caches hold the same objects.
					ms_CashedDic = new Dictionary<int, List<DBC_FieldPreset>>();
					foreach( DBC_FieldPreset dbc in ms_CashedList )
					{
						if( ms_CashedDic.ContainsKey( dbc.FieldId ) == false )
						{
							ms_CashedDic.Add( dbc.FieldId, new List<DBC_FieldPreset>() );
						}
						ms_CashedDic[ dbc.FieldId ].Add( dbc );
					}

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			RsSqliteDBMgr.Instance.Log( string.Format( "DBC_FieldPreset::GetAll()" ) );
			return null;
		}

		/// <summary>
		/// Takes only the first row and disposes the reader; a null reader gives null.
		/// </summary>
		private static DBC_FieldPreset ConvertTo( IDataReader dataReader )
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
				RsSqliteDBMgr.Instance.Log( string.Format( "DBC_FieldPreset::ConvertTo    Failed !!!" ) );
				return null;
			}
		}

		/// <summary>
		/// Never returns null: a null reader or a query with no rows yields an empty list.
		/// </summary>
		private static List<DBC_FieldPreset> ConvertToList( IDataReader dataReader )
		{
			List<DBC_FieldPreset>	list_instance = new List<DBC_FieldPreset>();
			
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
		/// Indexes 0 to 7 follow the order of _ColumnNames, from FieldId to TileCoordY. A null
		/// column keeps the default of 0, or false for IsFlip.
		/// </summary>
		private static DBC_FieldPreset Create( IDataReader dataReader )
		{
			DBC_FieldPreset	instance		= new DBC_FieldPreset();
						
			
			if( dataReader.IsDBNull( 0 ) == false )
			{
				instance.FieldId = dataReader.GetInt32( 0 );
			}

			if( dataReader.IsDBNull( 1 ) == false )
			{
				instance.ZoneId = dataReader.GetInt32( 1 );
			}

			if( dataReader.IsDBNull( 2 ) == false )
			{
				instance.CreateIndex = dataReader.GetInt32( 2 );
			}

			if( dataReader.IsDBNull( 3 ) == false )
			{
				instance.ParentIndex = dataReader.GetInt32( 3 );
			}

			if( dataReader.IsDBNull( 4 ) == false )
			{
				instance.ItemId = dataReader.GetInt32( 4 );
			}

			if( dataReader.IsDBNull( 5 ) == false )
			{
				instance.IsFlip = dataReader.GetBoolean( 5 );
			}

			if( dataReader.IsDBNull( 6 ) == false )
			{
				instance.TileCoordX = dataReader.GetInt32( 6 );
			}

			if( dataReader.IsDBNull( 7 ) == false )
			{
				instance.TileCoordY = dataReader.GetInt32( 7 );
			}


			return instance;
		}


		/// <summary>
		/// After this, the next lookup runs InitDB again and asks RsSqliteDBMgr for the table anew.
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
			// With force false, even one earlier key lookup counts as loaded, because that call
			// creates ms_CashedDic.
			if( force == false && ms_CashedDic != null )
			{
				return;
			}
			Clear();

			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
			if( RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ) )
			{
				// Fills both caches while the registered bytes are open.
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log( "DBC_FieldPreset ResisterDB Failed!!!" );
			}
			// Disposes the table after loading; the cached objects remain.
			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
		}
	}
}
