/*
 * Loads rows of the ShopSetInfo SQLite table into objects and caches them in static fields keyed
 * by ShopSetId. GetData and GetAll(key) look up one key: they query the table once per key through
 * the connection from InitDB, and cache the list that ConvertToList and Create build. GetAll()
 * reads the whole table and replaces the keyed dictionary with one grouped from that list. The
 * Name and Desc properties pick localized text from the current language. Clear drops all cached
 * state, and LoadByEditor rebuilds it from a database image given as bytes.
 */
using UnityEngine;
using System.Data;
using System.Collections.Generic;

namespace ZenteDex.GameData
{
	public class DBC_ShopSetInfo : DBC_Base
	{
		public static string _ColumnNames = "ShopSetId,BannerResName,IconResName,PreviewResName,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SaleRate,IconTag,IsKor,IsEng,IsJpn,IsShow,StartDate,EndDate";
		public static string _QuotedTableName = "ShopSetInfo";
		public static string _KeyName= "ShopSetId";

		public int ShopSetId
		{
			get;
			set;
		}
		public string BannerResName
		{
			get;
			set;
		}
		public string IconResName
		{
			get;
			set;
		}
		public string PreviewResName
		{
			get;
			set;
		}
		public string Name_Kor
		{
			get;
			set;
		}
		public string Name_Eng
		{
			get;
			set;
		}
		public string Name_Jpn
		{
			get;
			set;
		}
		/// <summary>
		/// Returns the text for RsLanguage.CurrentLanguage; an unlisted language falls back to
		/// Name_Eng.
		/// </summary>
		public string Name
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
				case RsLanguage.eDefine._Kor:
					return Name_Kor;
				case RsLanguage.eDefine._Eng:
					return Name_Eng;
				case RsLanguage.eDefine._Jpn:
					return Name_Jpn;
				default:
					return Name_Eng;
				}
			}
		}
		public string Desc_Kor
		{
			get;
			set;
		}
		public string Desc_Eng
		{
			get;
			set;
		}
		public string Desc_Jpn
		{
			get;
			set;
		}
		/// <summary>
		/// Same selection as Name; English is the fallback for any other language.
		/// </summary>
		public string Desc
		{
			get
			{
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
		/// <summary>
		/// A public field, not a property, set in Create by casting the stored integer. A value
		/// outside the enum's members is kept as that number by the cast.
		/// </summary>
		public Ref_PriceType BuyPriceType;
		public int BuyPriceValue
		{
			get;
			set;
		}
		public int SaleRate
		{
			get;
			set;
		}
		/// <summary>
		/// Cast from an integer column like BuyPriceType. It keeps its default value when the
		/// column is NULL.
		/// </summary>
		public Ref_IconTagType IconTag;
		/// <summary>
		/// These three flags and IsShow read as false when their columns are NULL, because Create
		/// leaves the default in place.
		/// </summary>
		public bool IsKor
		{
			get;
			set;
		}
		public bool IsEng
		{
			get;
			set;
		}
		public bool IsJpn
		{
			get;
			set;
		}
		public bool IsShow
		{
			get;
			set;
		}
		/// <summary>
		/// Kept as the raw column text and not parsed into a date; a NULL column becomes
		/// string.Empty.
		/// </summary>
		public string StartDate
		{
			get;
			set;
		}
		public string EndDate
		{
			get;
			set;
		}

		/// <summary>
		/// Null resource names are skipped, so a field set to null directly prints as
		/// "BannerResName=" with nothing after it.
		/// </summary>
		public override string ToString()
		{
			string sRet = "DBC_ShopSetInfo[";
			sRet += "ShopSetId=";
			sRet += ShopSetId.ToString();
			sRet += ", ";
			sRet += "BannerResName=";
			if( BannerResName != null )
				sRet += BannerResName;
			sRet += ", ";
			sRet += "IconResName=";
			if( IconResName != null )
				sRet += IconResName;
			sRet += "]";

			return sRet;
		}

		#region Instance Methods

		/// <summary>
		/// Connection handle and a one-shot flag. The flag stays set after a failed GetDB, so later
		/// calls do not retry until Clear.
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
					RsSqliteDBMgr.Instance.Log( "DBC_ShopSetInfo:InitDB Failed!!!" );
			}
		}
		
		/// <summary>
		/// Gives the first row of the keyed list, or null with an optional log when the list is
		/// null or empty.
		/// </summary>
		public static DBC_ShopSetInfo GetData( int key_ShopSetId, bool IsOutputLog = true )
		{
			List<DBC_ShopSetInfo> arData = GetAll( key_ShopSetId );
			if( arData != null && arData.Count > 0 )
				return arData[ 0 ];

			if( IsOutputLog )
				RsSqliteDBMgr.Instance.Log( string.Format( "DBC_ShopSetInfo::GetData(ShopSetId={0})  Failed!!!", key_ShopSetId ) );

			return null;
		}

		public static List<DBC_ShopSetInfo> GetAll( int key_ShopSetId )
		{
			
			// Created on demand so a keyed lookup can run before GetAll().
			if( ms_CashedDic == null )
				ms_CashedDic = new Dictionary<int, List<DBC_ShopSetInfo>>();
			
			if( !ms_CashedDic.ContainsKey( key_ShopSetId ) )
			{
				InitDB();
				if( ms_DB != null )
				{
					// Key 7 produces the filter "ShopSetId=7". The list is cached even when empty,
					// so repeated misses do not hit the database.
					string sql = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_ShopSetId) );
					List<DBC_ShopSetInfo> arData = ConvertToList( ms_DB.Execute(sql) );
					ms_CashedDic.Add( key_ShopSetId, arData );
					return arData;
				}
			}
			else
			{
				return ms_CashedDic[ key_ShopSetId ];
			}
			
			// Only reached with no connection. Nothing is cached for the key.
			RsSqliteDBMgr.Instance.Log( string.Format("DBC_ShopSetInfo::GetAll(ShopSetId={0})  Failed!!!", key_ShopSetId) );
			return null;
		}

		
		private static List<DBC_ShopSetInfo> ms_CashedList;
		private static Dictionary<int, List<DBC_ShopSetInfo>> ms_CashedDic;

		public static List<DBC_ShopSetInfo> GetAll()
		{
			
			if( ms_CashedList == null )
			{
				InitDB();
				if( ms_DB != null )
				{
					string sql = RsSqliteUtil.ToSelectStatement( _ColumnNames, _QuotedTableName, null );
					ms_CashedList = ConvertToList( ms_DB.Execute(sql) );
					// Rebuilding the dictionary from the full list throws away entries from
					// earlier keyed lookups and groups rows by ShopSetId.
					ms_CashedDic = new Dictionary<int, List<DBC_ShopSetInfo>>();
					foreach( var data in ms_CashedList )
					{
						if( !ms_CashedDic.ContainsKey( data.ShopSetId ) )
							ms_CashedDic.Add( data.ShopSetId, new List<DBC_ShopSetInfo>() );
						ms_CashedDic[ data.ShopSetId ].Add( data );
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			
			RsSqliteDBMgr.Instance.Log( string.Format("DBC_ShopSetInfo::GetAll()") );
			return null;
		}
		
		/// <summary>
		/// Reads at most one row and disposes the reader. No row logs and returns null.
		/// </summary>
		private static DBC_ShopSetInfo ConvertTo(IDataReader dataReader)
		{
			if (dataReader == null)
				return null;
			
			using (dataReader) 
			{
				if (dataReader.Read()) {
					return Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log( string.Format("DBC_ShopSetInfo::ConvertTo    Failed !!!") );
				return null;
			}
		}
		
		/// <summary>
		/// Returns an empty list for a null reader, so callers that cache the result never store
		/// null.
		/// </summary>
		private static List<DBC_ShopSetInfo> ConvertToList(IDataReader dataReader)
		{
			List<DBC_ShopSetInfo> results = new List<DBC_ShopSetInfo>();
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
		/// Indexes 0 to 19 match _ColumnNames, so a reordered column list needs matching changes
		/// here. Text columns never stay null: a NULL becomes string.Empty.
		/// </summary>
		private static DBC_ShopSetInfo Create(IDataReader dataReader) 
		{
			DBC_ShopSetInfo newData = new DBC_ShopSetInfo();
			
			if (!dataReader.IsDBNull(0)) newData.ShopSetId = dataReader.GetInt32(0);
			if (dataReader.IsDBNull(1)) newData.BannerResName = string.Empty;
			else newData.BannerResName = dataReader.GetString(1);
			if (dataReader.IsDBNull(2)) newData.IconResName = string.Empty;
			else newData.IconResName = dataReader.GetString(2);
			if (dataReader.IsDBNull(3)) newData.PreviewResName = string.Empty;
			else newData.PreviewResName = dataReader.GetString(3);
			if (dataReader.IsDBNull(4)) newData.Name_Kor = string.Empty;
			else newData.Name_Kor = dataReader.GetString(4);
			if (dataReader.IsDBNull(5)) newData.Name_Eng = string.Empty;
			else newData.Name_Eng = dataReader.GetString(5);
			if (dataReader.IsDBNull(6)) newData.Name_Jpn = string.Empty;
			else newData.Name_Jpn = dataReader.GetString(6);
			if (dataReader.IsDBNull(7)) newData.Desc_Kor = string.Empty;
			else newData.Desc_Kor = dataReader.GetString(7);
			if (dataReader.IsDBNull(8)) newData.Desc_Eng = string.Empty;
			else newData.Desc_Eng = dataReader.GetString(8);
			if (dataReader.IsDBNull(9)) newData.Desc_Jpn = string.Empty;
			else newData.Desc_Jpn = dataReader.GetString(9);
			if (!dataReader.IsDBNull(10)) newData.BuyPriceType = (Ref_PriceType)dataReader.GetInt32(10);
			if (!dataReader.IsDBNull(11)) newData.BuyPriceValue = dataReader.GetInt32(11);
			if (!dataReader.IsDBNull(12)) newData.SaleRate = dataReader.GetInt32(12);
			if (!dataReader.IsDBNull(13)) newData.IconTag = (Ref_IconTagType)dataReader.GetInt32(13);
			if (!dataReader.IsDBNull(14)) newData.IsKor = dataReader.GetBoolean(14);
			if (!dataReader.IsDBNull(15)) newData.IsEng = dataReader.GetBoolean(15);
			if (!dataReader.IsDBNull(16)) newData.IsJpn = dataReader.GetBoolean(16);
			if (!dataReader.IsDBNull(17)) newData.IsShow = dataReader.GetBoolean(17);
			if (dataReader.IsDBNull(18)) newData.StartDate = string.Empty;
			else newData.StartDate = dataReader.GetString(18);
			if (dataReader.IsDBNull(19)) newData.EndDate = string.Empty;
			else newData.EndDate = dataReader.GetString(19);

			return newData;
		}

		#endregion

		/// <summary>
		/// Clears caches and the connection, so the next call runs InitDB again.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			
			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// When force is false and a dictionary exists, nothing happens; a single keyed lookup is
		/// enough to create one. Otherwise the table is disposed, re-registered from the bytes and
		/// loaded in full by GetAll(), then disposed again with the cached rows kept.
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
				RsSqliteDBMgr.Instance.Log( "DBC_ShopSetInfo ResisterDB Failed!!!" );
			}

			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
		}
	}
}
