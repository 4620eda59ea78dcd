/*
 * Reads rows of the ShopSetItem SQLite table into objects and caches them in static fields keyed
 * by ShopSetItemIndex. Keyed calls go GetData → GetAll(key) → InitDB, then ConvertToList and
 * Create turn reader rows into objects. GetAll() loads every row and rebuilds the dictionary from
 * them. Rows are not grouped by ShopSetId here, so finding the items of one set means filtering
 * the full list. Clear and LoadByEditor reset and refill the shared static state.
 */
using UnityEngine;
using System.Data;
using System.Collections.Generic;

namespace ZenteDex.GameData
{
	public class DBC_ShopSetItem : DBC_Base
	{
		/// <summary>
		/// Create reads columns by position in this order.
		/// </summary>
		public static string _ColumnNames = "ShopSetItemIndex,ShopSetId,ItemId,ItemValue";
		public static string _QuotedTableName = "ShopSetItem";
		public static string _KeyName= "ShopSetItemIndex";

		public int ShopSetItemIndex
		{
			get;
			set;
		}
		public int ShopSetId
		{
			get;
			set;
		}
		public int ItemId
		{
			get;
			set;
		}
		public int ItemValue
		{
			get;
			set;
		}

		/// <summary>
		/// ItemValue is not printed.
		/// </summary>
		public override string ToString()
		{
			string sRet = "DBC_ShopSetItem[";
			sRet += "ShopSetItemIndex=";
			sRet += ShopSetItemIndex.ToString();
			sRet += ", ";
			sRet += "ShopSetId=";
			sRet += ShopSetId.ToString();
			sRet += ", ";
			sRet += "ItemId=";
			sRet += ItemId.ToString();
			sRet += "]";

			return sRet;
		}

		#region Instance Methods

		/// <summary>
		/// Once the flag is set it stays set, even when GetDB returned null, until Clear resets it.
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
					RsSqliteDBMgr.Instance.Log( "DBC_ShopSetItem:InitDB Failed!!!" );
			}
		}
		
		/// <summary>
		/// The key is ShopSetItemIndex, not ShopSetId. Returns the first matching row, or null with
		/// an optional log.
		/// </summary>
		public static DBC_ShopSetItem GetData( int key_ShopSetItemIndex, bool IsOutputLog = true )
		{
			List<DBC_ShopSetItem> arData = GetAll( key_ShopSetItemIndex );
			if( arData != null && arData.Count > 0 )
				return arData[ 0 ];

			if( IsOutputLog )
				RsSqliteDBMgr.Instance.Log( string.Format( "DBC_ShopSetItem::GetData(ShopSetItemIndex={0})  Failed!!!", key_ShopSetItemIndex ) );

			return null;
		}

		public static List<DBC_ShopSetItem> GetAll( int key_ShopSetItemIndex )
		{
			
			if( ms_CashedDic == null )
				ms_CashedDic = new Dictionary<int, List<DBC_ShopSetItem>>();
			
			// Key 3 is queried as "ShopSetItemIndex=3". Each result, including an empty list, is
			// cached under its key.
			if( !ms_CashedDic.ContainsKey( key_ShopSetItemIndex ) )
			{
				InitDB();
				if( ms_DB != null )
				{
					string sql = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_ShopSetItemIndex) );
					List<DBC_ShopSetItem> arData = ConvertToList( ms_DB.Execute(sql) );
					ms_CashedDic.Add( key_ShopSetItemIndex, arData );
					return arData;
				}
			}
			else
			{
				return ms_CashedDic[ key_ShopSetItemIndex ];
			}
			
			// Logged only when no connection exists; the call returns null and caches nothing.
			RsSqliteDBMgr.Instance.Log( string.Format("DBC_ShopSetItem::GetAll(ShopSetItemIndex={0})  Failed!!!", key_ShopSetItemIndex) );
			return null;
		}

		
		private static List<DBC_ShopSetItem> ms_CashedList;
		private static Dictionary<int, List<DBC_ShopSetItem>> ms_CashedDic;

		public static List<DBC_ShopSetItem> GetAll()
		{
			
			if( ms_CashedList == null )
			{
				InitDB();
				if( ms_DB != null )
				{
					string sql = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, null );
					ms_CashedList = ConvertToList( ms_DB.Execute(sql) );
					// A fresh dictionary replaces the old one, so entries from earlier keyed
					// lookups are rebuilt from the full list.
					ms_CashedDic = new Dictionary<int, List<DBC_ShopSetItem>>();
					foreach( var data in ms_CashedList )
					{
						if( !ms_CashedDic.ContainsKey( data.ShopSetItemIndex ) )
							ms_CashedDic.Add( data.ShopSetItemIndex, new List<DBC_ShopSetItem>() );
						ms_CashedDic[ data.ShopSetItemIndex ].Add( data );
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			
			RsSqliteDBMgr.Instance.Log( string.Format("DBC_ShopSetItem::GetAll()") );
			return null;
		}
		
		/// <summary>
		/// Turns the first row into an object and disposes the reader, or logs and returns null
		/// when there is no row.
		/// </summary>
		private static DBC_ShopSetItem ConvertTo(IDataReader dataReader)
		{
			if (dataReader == null)
				return null;
			
			using (dataReader) 
			{
				if (dataReader.Read()) {
					return Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log( string.Format("DBC_ShopSetItem::ConvertTo    Failed !!!") );
				return null;
			}
		}
		
		/// <summary>
		/// A null reader gives an empty list; the reader is disposed after reading.
		/// </summary>
		private static List<DBC_ShopSetItem> ConvertToList(IDataReader dataReader)
		{
			List<DBC_ShopSetItem> results = new List<DBC_ShopSetItem>();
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
		/// A NULL column leaves that field at 0.
		/// </summary>
		private static DBC_ShopSetItem Create(IDataReader dataReader) 
		{
			DBC_ShopSetItem newData = new DBC_ShopSetItem();
			
			if (!dataReader.IsDBNull(0)) newData.ShopSetItemIndex = dataReader.GetInt32(0);
			if (!dataReader.IsDBNull(1)) newData.ShopSetId = dataReader.GetInt32(1);
			if (!dataReader.IsDBNull(2)) newData.ItemId = dataReader.GetInt32(2);
			if (!dataReader.IsDBNull(3)) newData.ItemValue = dataReader.GetInt32(3);

			return newData;
		}

		#endregion

		/// <summary>
		/// After this, the next lookup fetches the connection and re-reads the table.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			
			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// Skips the reload when force is false and a dictionary already exists. Otherwise it
		/// reloads all rows from the bytes into the caches, then disposes the table, leaving the
		/// cached rows in place.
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
				RsSqliteDBMgr.Instance.Log( "DBC_ShopSetItem ResisterDB Failed!!!" );
			}

			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
		}
	}
}
