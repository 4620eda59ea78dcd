/*
 * Turns rows of the FieldList SQLite table into DBC_FieldList objects and keeps them in static
 * caches. A lookup by FieldId goes through GetAll(key), which opens the table once via InitDB,
 * runs a filtered SELECT, builds one object per row in Create and caches that list under the key;
 * GetData returns the first entry of that list. GetAll() reads the whole table once and rebuilds
 * the per-key dictionary from it. Clear drops the caches and the table handle, and LoadByEditor
 * uses Clear to reload everything from a byte array.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Data;
namespace ZenteDex.GameData
{
	/// <summary>
	/// 테이블 FieldList DBC_FieldList class 
	/// </summary>
	public class DBC_FieldList : DBC_Base
	{
		/// <summary>
		/// The first InitDB call sets this even when the table could not be opened, so a failed
		/// open is not retried until Clear resets it.
		/// </summary>
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;
		/// <summary>
		/// Whole-table result of GetAll(); it stays null until that call succeeds, and later calls
		/// then return it as is.
		/// </summary>
		private static List<DBC_FieldList> ms_CashedList = null;
		/// <summary>
		/// Maps a FieldId to its rows. A key queried with no rows is stored as an empty list, so a
		/// repeated miss does not query the database again.
		/// </summary>
		private static Dictionary<int, List<DBC_FieldList>> ms_CashedDic = null;
		
		public DBC_FieldList()
		{
		}

		/// 
		/// DB의 제대로된 기능이 없어 사용하는 코드
		/// 
		public	static string	_ColumnNames		= "FieldId,Name_Kor,Name_Eng,Name_Jpn,FieldPrefabName,BuyPriceType,BuyPriceValue,StartX,StartY,EndX,EndY,XminusY_Min,XminusY_Max,SaveToServer";
		public	static string	_QuotedTableName	= "FieldList";
		/// <summary>
		/// The key is combined with this name into a plain condition; for example key 3 gives
		/// FieldId=3.
		/// </summary>
		public	static string	_KeyName			= "FieldId";

		public	int	FieldId
		{
			get; set;
		}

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
		
		public string	FieldPrefabName
		{
			get; set;
		}
		
		/// <summary>
		/// Create fills this by casting the stored integer to Ref_PriceType; a null column leaves
		/// the enum's zero value.
		/// </summary>
		public Ref_PriceType	BuyPriceType;
		
		public int	BuyPriceValue
		{
			get; set;
		}

		
		public int	StartX
		{
			get; set;
		}
		
		public int	StartY
		{
			get; set;
		}
		
		public int	EndX
		{
			get; set;
		}
		
		public int	EndY
		{
			get; set;
		}
		
		public int	XminusY_Min
		{
			get; set;
		}
		
		public int	XminusY_Max
		{
			get; set;
		}
		
		public	bool	SaveToServer
		{
			get;	set;
		}


		public string	Name
		{
			get
			{
				// Korean, English and Japanese each pick their own column; any other language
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
		/// Shows only the id and two names; a null name is skipped and leaves its label empty.
		/// </summary>
		public override string ToString()
		{
			string	message = "DBC_FieldList[";
			message += "FieldId=";
			message += FieldId.ToString();
			message += ", ";
			message += "Name_Kor=";
			if( Name_Kor != null )
				message += Name_Kor;
			message += ", ";
			message += "Name_Eng=";
			if( Name_Eng != null )
				message += Name_Eng;
			message += "]";
			
			return message;
		}
		

		/// <summary>
		/// Opens the table handle at most once between Clear calls; callers test ms_DB afterwards
		/// because there is no return value.
		/// </summary>
		protected static void	InitDB()
		{
			if( ms_InitDB == false )
			{
				ms_DB							= RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
				ms_InitDB		= true;
				
				if( ms_DB == null )
				{
					RsSqliteDBMgr.Instance.Log( "DBC_FieldList:InitDB Failed!!!" );
				}
			}
		}

		/// <summary>
		/// Returns the first cached row for the key, in query order, or null. IsOutputLog silences
		/// only this miss log and not the one GetAll(key) writes when the table is unavailable.
		/// </summary>
		public static DBC_FieldList GetData( int key_FieldId, bool IsOutputLog = true )
		{
			List<DBC_FieldList> list = GetAll( key_FieldId );
			if( list != null && list.Count > 0 )
			{
				return list[0];
			}
		
			if( IsOutputLog )
			{
				RsSqliteDBMgr.Instance.Log( string.Format( "DBC_FieldList::GetData(FieldId={0})  Failed!!!", key_FieldId ) );
			}
			return null;
		}

		public static List<DBC_FieldList> GetAll( int key_FieldId )
		{
			// The dictionary is created lazily so that a key lookup works before GetAll() has ever
			// run.
			if( ms_CashedDic == null )
			{
				ms_CashedDic = new Dictionary<int, List<DBC_FieldList>>();
			}
			if( ms_CashedDic.ContainsKey( key_FieldId ) == false )
			{
				InitDB();
				if( ms_DB != null )
				{
					string	query	= RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format( "{0}={1}", _KeyName, key_FieldId ) );
					List<DBC_FieldList> list	= ConvertToList( ms_DB.Execute( query ) );
					// The list is cached even when empty, so a missing id costs one query.
					ms_CashedDic.Add( key_FieldId, list );
					return list;
				}
			}
			else
			{
				return ms_CashedDic[ key_FieldId ];
			}
			// Reached only when the table handle is null; nothing is cached, so every call returns
			// null until Clear and a new registration.
			RsSqliteDBMgr.Instance.Log( string.Format( "DBC_FieldList::GetAll(FieldId={0})  Failed!!!", key_FieldId ) );
			return null;
		}

		/// <summary>
		/// Loads the table once and groups the rows by FieldId; for example, rows with ids 1, 1, 2
		/// give {1: [first, second], 2: [third]}.
		/// </summary>
		public static List<DBC_FieldList> GetAll()
		{
			if( ms_CashedList == null )
			{
				InitDB();
				if( ms_DB != null )
				{
					string	query	= RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName );
					ms_CashedList = ConvertToList( ms_DB.Execute( query ) );

					// A fresh dictionary replaces any entries that GetAll(key) filled earlier, so
					// afterwards both caches share the same objects.
					ms_CashedDic = new Dictionary<int, List<DBC_FieldList>>();
					foreach( DBC_FieldList dbc in ms_CashedList )
					{
						if( ms_CashedDic.ContainsKey( dbc.FieldId ) == false )
						{
							ms_CashedDic.Add( dbc.FieldId, new List<DBC_FieldList>() );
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
			// Handle unavailable; ms_CashedList stays null, so a call after Clear can load again.
			RsSqliteDBMgr.Instance.Log( string.Format( "DBC_FieldList::GetAll()" ) );
			return null;
		}

		/// <summary>
		/// Reads only the first row and disposes the reader in either case; a null reader gives
		/// null.
		/// </summary>
		private static DBC_FieldList ConvertTo( IDataReader dataReader )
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
				RsSqliteDBMgr.Instance.Log( string.Format( "DBC_FieldList::ConvertTo    Failed !!!" ) );
				return null;
			}
		}

		/// <summary>
		/// Returns an empty list, never null, when the reader is null or has no rows; the using
		/// block disposes the reader after the last row.
		/// </summary>
		private static List<DBC_FieldList> ConvertToList( IDataReader dataReader )
		{
			List<DBC_FieldList>	list_instance = new List<DBC_FieldList>();
			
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
		/// Reader indexes follow the order of _ColumnNames, from FieldId at 0 to SaveToServer at
		/// 13, so any change to that string needs the same change here. Null text columns become
		/// string.Empty; null numeric or flag columns keep their defaults of 0 or false.
		/// </summary>
		private static DBC_FieldList Create( IDataReader dataReader )
		{
			DBC_FieldList	instance		= new DBC_FieldList();
						
			if( dataReader.IsDBNull( 0 ) == false )
			{
				instance.FieldId = dataReader.GetInt32( 0 );
			}
			
			if( dataReader.IsDBNull( 1 ) )
			{
				instance.Name_Kor = string.Empty;
			}
			else
			{
				instance.Name_Kor = dataReader.GetString( 1 );
			}
			
			if( dataReader.IsDBNull( 2 ) )
			{
				instance.Name_Eng = string.Empty;
			}
			else
			{
				instance.Name_Eng = dataReader.GetString( 2 );
			}
			
			if( dataReader.IsDBNull( 3 ) )
			{
				instance.Name_Jpn = string.Empty;
			}
			else
			{
				instance.Name_Jpn = dataReader.GetString( 3 );
			}
			
			if( dataReader.IsDBNull( 4 ) )
			{
				instance.FieldPrefabName = string.Empty;
			}
			else
			{
				instance.FieldPrefabName = dataReader.GetString( 4 );
			}

			if( dataReader.IsDBNull( 5 ) == false )
			{
				instance.BuyPriceType = (Ref_PriceType)dataReader.GetInt32( 5 );
			}
			
			if( dataReader.IsDBNull( 6 ) == false )
			{
				instance.BuyPriceValue = dataReader.GetInt32( 6 );
			}
			
			if( dataReader.IsDBNull( 7 ) == false )
			{
				instance.StartX = dataReader.GetInt32( 7 );
			}
			
			if( dataReader.IsDBNull( 8 ) == false )
			{
				instance.StartY = dataReader.GetInt32( 8 );
			}
			
			if( dataReader.IsDBNull( 9 ) == false )
			{
				instance.EndX = dataReader.GetInt32( 9 );
			}
			
			if( dataReader.IsDBNull( 10 ) == false )
			{
				instance.EndY = dataReader.GetInt32( 10 );
			}
			
			if( dataReader.IsDBNull( 11 ) == false )
			{
				instance.XminusY_Min = dataReader.GetInt32( 11 );
			}
			
			if( dataReader.IsDBNull( 12 ) == false )
			{
				instance.XminusY_Max = dataReader.GetInt32( 12 );
			}
			
			if( dataReader.IsDBNull( 13 ) == false )
			{
				instance.SaveToServer = dataReader.GetBoolean( 13 );
			}

			return instance;
		}


		/// <summary>
		/// Returns the class to its state before any load; the next lookup runs InitDB again and
		/// asks RsSqliteDBMgr for the table anew.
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
			// With force false, any earlier lookup counts as loaded, because a single GetAll(key)
			// call already creates ms_CashedDic.
			if( force == false && ms_CashedDic != null )
			{
				return;
			}
			Clear();

			// Disposed first so that registration starts with no open table under this name.
			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
			if( RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ) )
			{
				// Fills both caches while the registered data is open, so later reads are served
				// from the caches.
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log( "DBC_FieldList ResisterDB Failed!!!" );
			}
			// The table is disposed again after loading; the cached objects filled above keep the
			// rows.
			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
		}
	}
}
