/*
 * Reads rows of the ShopScriptData SQLite table into objects and keeps them in static caches, so a
 * key is queried at most once until Clear runs. A keyed lookup goes GetData → GetAll(key) → InitDB
 * for the connection, then ConvertToList and Create turn reader rows into objects. GetAll() loads
 * the whole table and rebuilds the per-key dictionary from it. All cache and connection state is
 * static and shared by every caller. LoadByEditor refills the caches from a byte image of the
 * database.
 */
using UnityEngine;
using System.Data;
using System;
using System.Collections.Generic;

namespace ZenteDex.GameData
{
	public class DBC_ShopScriptData : DBC_Base
	{
		public static string _ColumnNames = "ShopScriptID,TabID,NpcId,NpcGFMinLv,NpcGFMaxLv,ItemId,NpcScript_Kor,NpcScript_Eng,NpcScript_Jpn,NpcAnim,IsShow";
		public static string _QuotedTableName = "ShopScriptData";
		public static string _KeyName= "ShopScriptID";

		public int ShopScriptID
		{
			get;
			set;
		}
		public int TabID
		{
			get;
			set;
		}
		public int NpcId
		{
			get;
			set;
		}
		public int NpcGFMinLv
		{
			get;
			set;
		}
		public int NpcGFMaxLv
		{
			get;
			set;
		}
		public int ItemId
		{
			get;
			set;
		}
		/// <summary>
		/// Chooses the script for RsLanguage.CurrentLanguage; any other language falls back to the
		/// English text.
		/// </summary>
		public string NpcScript
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor:
					return NpcScript_Kor;
				case RsLanguage.eDefine._Eng:
					return NpcScript_Eng;
				case RsLanguage.eDefine._Jpn:
					return NpcScript_Jpn;
				default:
					return NpcScript_Eng;
				}
			}
		}
		public string NpcScript_Kor
		{
			get;
			set;
		}
		public string NpcScript_Eng
		{
			get;
			set;
		}
		public string NpcScript_Jpn
		{
			get;
			set;
		}
		/// <summary>
		/// Create fills this from the pipe-separated NpcAnim column; it stays an empty array when
		/// that column is NULL.
		/// </summary>
		public string[] NpcAnimArray = new string[0];
		public bool IsShow
		{
			get;
			set;
		}

		/// <summary>
		/// Only the key, tab and NPC ids are printed; the rest of the row is left out.
		/// </summary>
		public override string ToString()
		{
			string sRet = "DBC_ShopScriptData[";
			sRet += "ShopScriptID=";
			sRet += ShopScriptID.ToString();
			sRet += ", ";
			sRet += "TabID=";
			sRet += TabID.ToString();
			sRet += ", ";
			sRet += "NpcId=";
			sRet += NpcId.ToString();
			sRet += "]";

			return sRet;
		}

		#region Instance Methods

		/// <summary>
		/// ms_InitDB is set even when GetDB returns null, so a failed lookup is not retried until
		/// Clear resets both fields.
		/// </summary>
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB;
		
		protected static void InitDB()
		{
			if( !ms_InitDB )
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
				ms_InitDB = true;
				if( ms_DB == null )
					RsSqliteDBMgr.Instance.Log( "DBC_ShopScriptData:InitDB Failed!!!" );
			}
		}
		
		/// <summary>
		/// Returns the first row cached for the key. An empty or null list logs, unless IsOutputLog
		/// is false, and returns null.
		/// </summary>
		public static DBC_ShopScriptData GetData( int key_ShopScriptID, bool IsOutputLog = true )
		{
			List<DBC_ShopScriptData> arData = GetAll( key_ShopScriptID );
			if( arData != null && arData.Count > 0 )
				return arData[ 0 ];

			if( IsOutputLog )
				RsSqliteDBMgr.Instance.Log( string.Format( "DBC_ShopScriptData::GetData(ShopScriptID={0})  Failed!!!", key_ShopScriptID ) );

			return null;
		}

		public static List<DBC_ShopScriptData> GetAll( int key_ShopScriptID )
		{
			
			// The dictionary is created lazily here, so a keyed lookup works before any GetAll()
			// call.
			if( ms_CashedDic == null )
				ms_CashedDic = new Dictionary<int, List<DBC_ShopScriptData>>();
			
			if( !ms_CashedDic.ContainsKey( key_ShopScriptID ) )
			{
				InitDB();
				if( ms_DB != null )
				{
					// For key 5 the filter is "ShopScriptID=5". The result is cached even when it
					// is an empty list, so a missing key is not queried again.
					string sql = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_ShopScriptID) );
					List<DBC_ShopScriptData> arData = ConvertToList( ms_DB.Execute(sql) );
					ms_CashedDic.Add( key_ShopScriptID, arData );
					return arData;
				}
			}
			else
			{
				return ms_CashedDic[ key_ShopScriptID ];
			}
			
			// Reached only when there is no connection. Nothing is cached, and InitDB will not
			// retry, so later calls also return null until Clear.
			RsSqliteDBMgr.Instance.Log( string.Format("DBC_ShopScriptData::GetAll(ShopScriptID={0})  Failed!!!", key_ShopScriptID) );
			return null;
		}

		
		private static List<DBC_ShopScriptData> ms_CashedList;
		private static Dictionary<int, List<DBC_ShopScriptData>> ms_CashedDic;

		public static List<DBC_ShopScriptData> GetAll()
		{
			
			if( ms_CashedList == null )
			{
				InitDB();
				if( ms_DB != null )
				{
					string sql = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, null );
					ms_CashedList = ConvertToList( ms_DB.Execute(sql) );
					// The dictionary is replaced, not merged, so entries cached earlier by
					// GetAll(key) are dropped and rebuilt from the full table. Rows that share an
					// ID go into one list.
					ms_CashedDic = new Dictionary<int, List<DBC_ShopScriptData>>();
					foreach( var data in ms_CashedList )
					{
						if( !ms_CashedDic.ContainsKey( data.ShopScriptID ) )
							ms_CashedDic.Add( data.ShopScriptID, new List<DBC_ShopScriptData>() );
						ms_CashedDic[ data.ShopScriptID ].Add( data );
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			
			RsSqliteDBMgr.Instance.Log( string.Format("DBC_ShopScriptData::GetAll()") );
			return null;
		}
		
		/// <summary>
		/// Builds an object from the first row only and disposes the reader. When there is no row
		/// it logs and returns null.
		/// </summary>
		private static DBC_ShopScriptData ConvertTo(IDataReader dataReader)
		{
			if (dataReader == null)
				return null;
			
			using (dataReader) 
			{
				if (dataReader.Read()) {
					return Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log( string.Format("DBC_ShopScriptData::ConvertTo    Failed !!!") );
				return null;
			}
		}
		
		/// <summary>
		/// A null reader gives an empty list, not null. The using block disposes the reader after
		/// the last row.
		/// </summary>
		private static List<DBC_ShopScriptData> ConvertToList(IDataReader dataReader)
		{
			List<DBC_ShopScriptData> results = new List<DBC_ShopScriptData>();
			if (dataReader == null)
				return results;
			
			using (dataReader) {
				while (dataReader.Read()) {
					results.Add(Create(dataReader));
				}
			}
			
			return results;
		}

		/// <summary>
		/// Column indexes follow the order of _ColumnNames, so the two must change together. NULL
		/// numeric and bool columns keep their defaults (0, false), while NULL text becomes
		/// string.Empty.
		/// </summary>
		private static DBC_ShopScriptData Create(IDataReader dataReader) 
		{
			DBC_ShopScriptData newData = new DBC_ShopScriptData();
			
			if (!dataReader.IsDBNull(0)) newData.ShopScriptID = dataReader.GetInt32(0);
			if (!dataReader.IsDBNull(1)) newData.TabID = dataReader.GetInt32(1);
			if (!dataReader.IsDBNull(2)) newData.NpcId = dataReader.GetInt32(2);
			if (!dataReader.IsDBNull(3)) newData.NpcGFMinLv = dataReader.GetInt32(3);
			if (!dataReader.IsDBNull(4)) newData.NpcGFMaxLv = dataReader.GetInt32(4);
			if (!dataReader.IsDBNull(5)) newData.ItemId = dataReader.GetInt32(5);
			if (dataReader.IsDBNull(6)) newData.NpcScript_Kor = string.Empty;
			else newData.NpcScript_Kor = dataReader.GetString(6);
			if (dataReader.IsDBNull(7)) newData.NpcScript_Eng = string.Empty;
			else newData.NpcScript_Eng = dataReader.GetString(7);
			if (dataReader.IsDBNull(8)) newData.NpcScript_Jpn = string.Empty;
			else newData.NpcScript_Jpn = dataReader.GetString(8);
			string NpcAnim = string.Empty;
			if (dataReader.IsDBNull(9))
			{
				NpcAnim = string.Empty;
			}
			else
			{
				NpcAnim = dataReader.GetString(9);
				// For example, "idle|wave" gives ["idle","wave"]. An empty string still gives one
				// empty element, not an empty array.
				string[] arSplit = NpcAnim.Split( '|' );
				int total = arSplit.Length;
				newData.NpcAnimArray = new string[ total ];
				for( int i = 0; i < total; i++ )
				{
					var value = arSplit[ i ];
					newData.NpcAnimArray[ i ] = value;
				}
			}
			if (!dataReader.IsDBNull(10)) newData.IsShow = dataReader.GetBoolean(10);

			return newData;
		}

		#endregion

		/// <summary>
		/// Resetting ms_InitDB makes the next lookup fetch the connection again.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			
			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// With force false, an existing dictionary skips the reload, even one made by a single
		/// keyed lookup. Otherwise the caches are cleared, the bytes are registered under the table
		/// name and GetAll() fills the caches. The database is then disposed, but the cached
		/// objects stay in the static fields.
		/// </summary>
		public static void LoadByEditor( byte[] bytes, bool force = true )
		{
			if( !force && ms_CashedDic != null )
				return;

			Clear();
			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );

			if( RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ) )
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log( "DBC_ShopScriptData ResisterDB Failed!!!" );
			}

			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
		}
	}
}
