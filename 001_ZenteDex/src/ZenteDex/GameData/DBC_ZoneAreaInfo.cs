/*
 * Maps rows of the ZoneAreaInfo SQLite table to objects and keeps them in static caches. InitDB
 * fetches the table's database from RsSqliteDBMgr once. GetAll(key) queries one zone's rows on
 * demand and stores that list per ZoneId, while GetAll() reads the whole table and rebuilds the
 * per-zone dictionary from it. Both pass the query's reader through ConvertToList and Create,
 * which read columns by position, and GetData returns the first row of a zone's list. Clear resets
 * all static state, and LoadByEditor registers a database from bytes, fills the caches and then
 * releases it.
 */
using System;
using System.Collections.Generic;
using System.Data;



namespace ZenteDex.GameData
{
	[DBC_Class]
	public class DBC_ZoneAreaInfo : DBC_Base
	{
		/// <summary>
		/// Create reads columns by ordinal in this order, so reordering or inserting names here
		/// shifts every field mapping; for example, swapping StartX and StartY would load each
		/// value into the other property.
		/// </summary>
		public static string _ColumnNames = "ZoneId,AreaId,AreaKind,IsWall,StartX,StartY,EndX,EndY,PlaceableTileCount" ;
		public static string _QuotedTableName = "ZoneAreaInfo" ;
		/// <summary>
		/// GetAll(key) filters on this column and GetAll() groups by it, so one key can map to many
		/// rows.
		/// </summary>
		public static string _KeyName = "ZoneId" ;


		[DBC_Field("존번호")]
		public Int32 ZoneId { get; set; }
		[DBC_Field("영역 고유번호")]
		public Int32 AreaId { get; set; }
		[DBC_Field("영역 종류")]
		public Int32 AreaKind { get; set; }
		[DBC_Field("벽인지 아닌지")]
		public Boolean IsWall { get; set; }
		[DBC_Field("시작점 x")]
		public Int32 StartX { get; set; }
		[DBC_Field("시작점 y")]
		public Int32 StartY { get; set; }
		[DBC_Field("끝점 x")]
		public Int32 EndX { get; set; }
		[DBC_Field("끝점 y")]
		public Int32 EndY { get; set; }
		[DBC_Field("배치 가능 타일 개수")]
		public Int32 PlaceableTileCount { get; set; }




		/// <summary>
		/// Only the first three columns appear; coordinates, wall flag and tile count are left out.
		/// </summary>
		public override string ToString()
		{
			string str = "DBC_ZoneAreaInfo[" ;

			str += "ZoneId=" ; str += this.ZoneId.ToString() ; str += ", " ;
			str += "AreaId=" ; str += this.AreaId.ToString() ; str += ", " ;
			str += "AreaKind=" ; str += this.AreaKind.ToString() ;  
			str += "]";
			return str;
		}




		/// <summary>
		/// Set to true after the first lookup attempt even when GetDB returns null, so the manager
		/// is not asked again until Clear resets it.
		/// </summary>
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;

		protected static void InitDB()
		{
			if (ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true ;
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_ZoneAreaInfo:InitDB Failed!!!");
				}
			}
		}


		// primary key 로 호출
		public static DBC_ZoneAreaInfo GetData(Int32 key_ZoneId, bool IsOutputLog = true)
		{
			// Returns only the first row of the zone's list; other rows sharing the ZoneId are
			// reachable only through GetAll(key).
			var list = GetAll(key_ZoneId) ;
			if (list != null && list.Count > 0)
				return list[0];

			if (IsOutputLog) RsSqliteDBMgr.Instance.Log( string.Format("DBC_ZoneAreaInfo::GetData(ZoneId={0})  Failed!!!", key_ZoneId));
			return null;
		}


		//==================================================
		// where 절 하나로만 호출.
		static private Dictionary<int, List<DBC_ZoneAreaInfo>> ms_CashedDic = null;
		public static List<DBC_ZoneAreaInfo> GetAll(Int32 key_ZoneId)
		{
			if (ms_CashedDic == null) ms_CashedDic = new Dictionary<int, List<DBC_ZoneAreaInfo>>();
			// A zone with no rows is cached as an empty list, so it is queried at most once; only
			// an unavailable database leaves the key uncached and returns null.
			if (ms_CashedDic.ContainsKey(key_ZoneId) == false)
			{
				InitDB();
				if (ms_DB != null)
				{
					string sqlStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_ZoneId));
					List<DBC_ZoneAreaInfo> dataList = ConvertToList(ms_DB.Execute(sqlStatement));
					ms_CashedDic.Add(key_ZoneId, dataList);
					return dataList;
				}
			}
			else
			{
				// The cached list instance itself is returned, so a caller that modifies it
				// changes what later calls see.
				return ms_CashedDic[key_ZoneId];
			}

			RsSqliteDBMgr.Instance.Log( string.Format("DBC_ZoneAreaInfo::GetAll(ZoneId={0})  Failed!!!", key_ZoneId));
			return null;
		}



		static private List<DBC_ZoneAreaInfo> ms_CashedList = null;
		public static List<DBC_ZoneAreaInfo> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string sqlStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = DBC_ZoneAreaInfo.ConvertToList(ms_DB.Execute(sqlStatement));

					// Replaces any per-zone lists cached earlier by GetAll(key), and each new list
					// holds the same objects as ms_CashedList. Example: rows with ZoneId 5, 5, 7
					// give {5: [first, second], 7: [third]}. A zone absent from the table gets no
					// key, so GetAll(key) still queries the database for it.
					ms_CashedDic = new Dictionary<int, List<DBC_ZoneAreaInfo>>() ;
					foreach (var kv in ms_CashedList)
					{
						if (ms_CashedDic.ContainsKey(kv.ZoneId) == false)
							ms_CashedDic.Add(kv.ZoneId, new List<DBC_ZoneAreaInfo>());

						ms_CashedDic[kv.ZoneId].Add(kv) ;
					}
					
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList ;
			}

			// Reached only when the database is unavailable; ms_CashedList stays null, so each
			// later call comes back here without InitDB refetching.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_ZoneAreaInfo::GetAll()"));
			return null ;
		}



		private static DBC_ZoneAreaInfo ConvertTo(IDataReader dataReader)
		{
			if( dataReader == null )
				return null;

			using( dataReader )
			{
				if(dataReader.Read())
					return Create( dataReader );

				RsSqliteDBMgr.Instance.Log(string.Format("DBC_ZoneAreaInfo::ConvertTo    Failed !!!"));
				return null ;
			}
		}



		private static List<DBC_ZoneAreaInfo> ConvertToList(IDataReader dataReader)
		{
			List<DBC_ZoneAreaInfo> dataList = new List<DBC_ZoneAreaInfo>();

			if( dataReader == null )
				return dataList;

			// The using block disposes the reader once every row is read; a null reader yields an
			// empty list rather than null.
			using( dataReader )
			{
				while(dataReader.Read())
					dataList.Add( Create( dataReader ) );
			}
			return dataList;
		}
		
		
		private static DBC_ZoneAreaInfo Create( IDataReader dataReader )
		{
			DBC_ZoneAreaInfo data = new DBC_ZoneAreaInfo();
			
			// A NULL column leaves the property at its default, 0 or false.
			if( dataReader.IsDBNull( 0 ) == false )
				data.ZoneId = dataReader.GetInt32( 0 );

			if( dataReader.IsDBNull( 1 ) == false )
				data.AreaId = dataReader.GetInt32( 1 );

			if( dataReader.IsDBNull( 2 ) == false )
				data.AreaKind = dataReader.GetInt32( 2 );

			if( dataReader.IsDBNull( 3 ) == false )
				data.IsWall = dataReader.GetBoolean( 3 );

			if( dataReader.IsDBNull( 4 ) == false )
				data.StartX = dataReader.GetInt32( 4 );

			if( dataReader.IsDBNull( 5 ) == false )
				data.StartY = dataReader.GetInt32( 5 );

			if( dataReader.IsDBNull( 6 ) == false )
				data.EndX = dataReader.GetInt32( 6 );

			if( dataReader.IsDBNull( 7 ) == false )
				data.EndY = dataReader.GetInt32( 7 );

			if( dataReader.IsDBNull( 8 ) == false )
				data.PlaceableTileCount = dataReader.GetInt32( 8 );


			return data;
		}

		public static void Clear()
		{
			ms_CashedList = null ;
			ms_CashedDic = null ;
			ms_DB = null ;
			ms_InitDB = false ;
		}

		public static void LoadByEditor(byte[] bytes, bool force=true )
		{
			// ms_CashedDic is also created by GetAll(key), so with force false any earlier
			// single-zone lookup counts as already loaded.
			if( force == false && ms_CashedDic != null )
				return ;

			DBC_ZoneAreaInfo.Clear() ;
			RsSqliteDBMgr.Instance.DisposeDB(DBC_ZoneAreaInfo._QuotedTableName);

			// GetAll runs after Clear and registration, so InitDB fetches the newly registered
			// database and the caches are built from it before the final DisposeDB.
			if( RsSqliteDBMgr.Instance.ResisterDBFile(DBC_ZoneAreaInfo._QuotedTableName, bytes) )
				DBC_ZoneAreaInfo.GetAll() ;
			else
				RsSqliteDBMgr.Instance.Log("DBC_ZoneAreaInfo ResisterDB Failed!!!");

			RsSqliteDBMgr.Instance.DisposeDB(DBC_ZoneAreaInfo._QuotedTableName);
		}
	}
}
