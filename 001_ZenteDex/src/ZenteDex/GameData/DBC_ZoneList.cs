/*
 * Maps rows of the ZoneList table to objects with per-language names and descriptions, splitting
 * pipe-separated columns into arrays. Loading works as in the area table class: InitDB fetches the
 * database once, GetAll(key) caches each ZoneId's rows on demand, GetAll() loads everything and
 * regroups it by ZoneId, and GetData picks the first row for a key. Create converts one row by
 * column position, turning NULL strings into empty strings and NULL or empty list columns into
 * empty arrays. Clear and LoadByEditor reset the cached state and reload it from supplied bytes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using UnityEngine;

namespace ZenteDex.GameData
{
	public class DBC_ZoneList : DBC_Base
	{
		/// <summary>
		/// Create reads by ordinal in this order, so indices 0 to 21 follow this list; BuyPriceType
		/// is 9 and SortIndex is 21. Any reorder here must be matched there.
		/// </summary>
		public static string _ColumnNames = "ZoneId,FieldId,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,IsPass,BuyPriceType,BuyPriceValue,ZoneType,IconId,AtlasType,OpenDataId,OpenValue,ReqItemId,ReqItemValue,AnimName,AnimAttachedSkin,AnimTime,SortIndex" ;
		public static string _QuotedTableName = "ZoneList" ;
		public static string _KeyName = "ZoneId" ;


		public Int32 ZoneId { get; set; }
		public Int32 FieldId { get; set; }
		public string Name_Kor { get; set; }
		public string Name_Eng { get; set; }
		public string Name_Jpn { get; set; }
		/// <summary>
		/// Picks the column for RsLanguage.CurrentLanguage, and any other language falls back to
		/// Name_Eng. Because Create stores string.Empty for NULL, a missing translation returns ""
		/// instead of falling back.
		/// </summary>
		public string Name
		{ 
			get 
			{
				switch( RsLanguage.CurrentLanguage )
				{
				case RsLanguage.eDefine._Kor : return this.Name_Kor ;
				case RsLanguage.eDefine._Eng : return this.Name_Eng ;
				case RsLanguage.eDefine._Jpn : return this.Name_Jpn ;
				default:return this.Name_Eng ;
				}
			} 
		}
		public string Desc_Kor { get; set; }
		public string Desc_Eng { get; set; }
		public string Desc_Jpn { get; set; }
		/// <summary>
		/// Uses the same selection and English fallback as Name, applied to the description
		/// columns.
		/// </summary>
		public string Desc
		{ 
			get 
			{
				switch( RsLanguage.CurrentLanguage )
				{
				case RsLanguage.eDefine._Kor : return this.Desc_Kor ;
				case RsLanguage.eDefine._Eng : return this.Desc_Eng ;
				case RsLanguage.eDefine._Jpn : return this.Desc_Jpn ;
				default:return this.Desc_Eng ;
				}
			} 
		}
		public Boolean IsPass { get; set; }
		/// <summary>
		/// Starts as an empty array so a row whose list column is NULL or empty still yields a
		/// zero-length array, never null. Create replaces the instance only when the column has
		/// text.
		/// </summary>
		public Ref_PriceType[] BuyPriceTypeArray = new Ref_PriceType[0];
		public Int32[] BuyPriceValueArray = new Int32[0];
		public Int32 ZoneType { get; set; }
		public string IconId { get; set; }
		/// <summary>
		/// A plain field rather than a property; a NULL column leaves it at the enum's zero value.
		/// </summary>
		public Type_AtlasType AtlasType;
		public Int32[] OpenDataIdArray = new Int32[0];
		public Int32[] OpenValueArray = new Int32[0];
		public Int32[] ReqItemIdArray = new Int32[0];
		public Int32[] ReqItemValueArray = new Int32[0];
		public string AnimName { get; set; }
		public string AnimAttachedSkin { get; set; }
		public Int32 AnimTime { get; set; }
		public Int32 SortIndex { get; set; }




		/// <summary>
		/// Includes only ZoneId, FieldId and the Korean name, whatever the current language is.
		/// </summary>
		public override string ToString()
		{
			string str = "DBC_ZoneList[" ;

			str += "ZoneId=" ; str += this.ZoneId.ToString() ; str += ", " ;
			str += "FieldId=" ; str += this.FieldId.ToString() ; str += ", " ;
			str += "Name_Kor=" ; str += this.Name_Kor ;  
			str += "]";
			return str;
		}




		/// <summary>
		/// Set after the first lookup attempt even if GetDB fails, so the manager is asked again
		/// only after Clear.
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
					RsSqliteDBMgr.Instance.Log("DBC_ZoneList:InitDB Failed!!!");
				}
			}
		}


		// primary key 로 호출
		public static DBC_ZoneList GetData(Int32 key_ZoneId, bool IsOutputLog = true)
		{
			// Returns the first row cached for the key. An absent zone and an unavailable database
			// both give null, which is logged unless IsOutputLog is false.
			var list = GetAll(key_ZoneId) ;
			if (list != null && list.Count > 0)
				return list[0];

			if (IsOutputLog) RsSqliteDBMgr.Instance.Log( string.Format("DBC_ZoneList::GetData(ZoneId={0})  Failed!!!", key_ZoneId));
			return null;
		}


		//==================================================
		// where 절 하나로만 호출.
		static private Dictionary<int, List<DBC_ZoneList>> ms_CashedDic = null;
		public static List<DBC_ZoneList> GetAll(Int32 key_ZoneId)
		{
			if (ms_CashedDic == null) ms_CashedDic = new Dictionary<int, List<DBC_ZoneList>>();
			// Empty results are cached as empty lists, so a zone missing from the table is queried
			// only once; only a null database skips caching and falls through to the log and null.
			if (ms_CashedDic.ContainsKey(key_ZoneId) == false)
			{
				InitDB();
				if (ms_DB != null)
				{
					string sqlStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_ZoneId));
					List<DBC_ZoneList> dataList = ConvertToList(ms_DB.Execute(sqlStatement));
					ms_CashedDic.Add(key_ZoneId, dataList);
					return dataList;
				}
			}
			else
			{
				// Returns the shared cached list, so a caller's changes to it persist for later
				// calls.
				return ms_CashedDic[key_ZoneId];
			}

			RsSqliteDBMgr.Instance.Log( string.Format("DBC_ZoneList::GetAll(ZoneId={0})  Failed!!!", key_ZoneId));
			return null;
		}



		static private List<DBC_ZoneList> ms_CashedList = null;
		public static List<DBC_ZoneList> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string sqlStatement = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = DBC_ZoneList.ConvertToList(ms_DB.Execute(sqlStatement));

					// Rebuilds the dictionary from the full list, discarding lists cached earlier
					// by GetAll(key); the grouped lists share their objects with ms_CashedList.
					ms_CashedDic = new Dictionary<int, List<DBC_ZoneList>>() ;
					foreach (var kv in ms_CashedList)
					{
						if (ms_CashedDic.ContainsKey(kv.ZoneId) == false)
							ms_CashedDic.Add(kv.ZoneId, new List<DBC_ZoneList>());

						ms_CashedDic[kv.ZoneId].Add(kv) ;
					}
					
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList ;
			}

			// Reached when the database is unavailable; nothing is cached, so each later call logs
			// again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_ZoneList::GetAll()"));
			return null ;
		}



		private static DBC_ZoneList ConvertTo(IDataReader dataReader)
		{
			if( dataReader == null )
				return null;

			using( dataReader )
			{
				if(dataReader.Read())
					return Create( dataReader );

				RsSqliteDBMgr.Instance.Log(string.Format("DBC_ZoneList::ConvertTo    Failed !!!"));
				return null ;
			}
		}



		private static List<DBC_ZoneList> ConvertToList(IDataReader dataReader)
		{
			List<DBC_ZoneList> dataList = new List<DBC_ZoneList>();

			if( dataReader == null )
				return dataList;

			using( dataReader )
			{
				// Each Read advances one row, Create reads from that current row, and the reader
				// is disposed when the loop ends.
				while(dataReader.Read())
					dataList.Add( Create( dataReader ) );
			}
			return dataList;
		}
		
		
		private static DBC_ZoneList Create( IDataReader dataReader )
		{
			DBC_ZoneList data = new DBC_ZoneList();
			
			if( dataReader.IsDBNull( 0 ) == false )
				data.ZoneId = dataReader.GetInt32( 0 );

			if( dataReader.IsDBNull( 1 ) == false )
				data.FieldId = dataReader.GetInt32( 1 );

			// NULL text becomes string.Empty, so Name and Desc never return null for a loaded row.
			if( dataReader.IsDBNull( 2 ) == true )
				data.Name_Kor = string.Empty ;
			else
				data.Name_Kor = dataReader.GetString( 2 );

			if( dataReader.IsDBNull( 3 ) == true )
				data.Name_Eng = string.Empty ;
			else
				data.Name_Eng = dataReader.GetString( 3 );

			if( dataReader.IsDBNull( 4 ) == true )
				data.Name_Jpn = string.Empty ;
			else
				data.Name_Jpn = dataReader.GetString( 4 );

			if( dataReader.IsDBNull( 5 ) == true )
				data.Desc_Kor = string.Empty ;
			else
				data.Desc_Kor = dataReader.GetString( 5 );

			if( dataReader.IsDBNull( 6 ) == true )
				data.Desc_Eng = string.Empty ;
			else
				data.Desc_Eng = dataReader.GetString( 6 );

			if( dataReader.IsDBNull( 7 ) == true )
				data.Desc_Jpn = string.Empty ;
			else
				data.Desc_Jpn = dataReader.GetString( 7 );

			if( dataReader.IsDBNull( 8 ) == false )
				data.IsPass = dataReader.GetBoolean( 8 );

			string strBuyPriceTypeArray = string.Empty;
			// The || short-circuits, so GetString is called only on a non-NULL column; both NULL
			// and "" leave the default empty array in place.
			if( dataReader.IsDBNull( 9 ) == true || dataReader.GetString( 9 ).Length == 0 )
			{
				strBuyPriceTypeArray = string.Empty ;
			}
			else
			{
				// A pipe-separated list such as "1|3" becomes { 1, 3 }, each cast to Ref_PriceType
				// without a range check. int.Parse throws FormatException on any non-numeric
				// piece, including the empty middle of "1||3". A NULL or empty column keeps the
				// empty array.
				strBuyPriceTypeArray = dataReader.GetString( 9 );
				string[] tempArray = strBuyPriceTypeArray.Split('|');
				int count = tempArray.Length;
				data.BuyPriceTypeArray = new Ref_PriceType[count];
				for( int i = 0 ; i < count; ++i )
				{
					int val = int.Parse(tempArray[i]);
					data.BuyPriceTypeArray[i] = (Ref_PriceType)val;
				}
			}
			string strBuyPriceValueArray = string.Empty;
			// Uses the same pipe-separated format as the price types, parsed to plain integers;
			// "100|250" gives {100, 250}. Each array takes its length from its own column alone,
			// so nothing here ties it to the length of BuyPriceTypeArray.
			if( dataReader.IsDBNull( 10 ) == true || dataReader.GetString( 10 ).Length == 0 )
			{
				strBuyPriceValueArray = string.Empty ;
			}
			else
			{
				strBuyPriceValueArray = dataReader.GetString( 10 );
				string[] tempArray = strBuyPriceValueArray.Split('|');
				int count = tempArray.Length;
				data.BuyPriceValueArray = new Int32[count];
				for( int i = 0 ; i < count; ++i )
				{
					int val = int.Parse(tempArray[i]);
					data.BuyPriceValueArray[i] = val;
				}
			}

			if( dataReader.IsDBNull( 11 ) == false )
				data.ZoneType = dataReader.GetInt32( 11 );

			if( dataReader.IsDBNull( 12 ) == true )
				data.IconId = string.Empty ;
			else
				data.IconId = dataReader.GetString( 12 );

			if( dataReader.IsDBNull( 13 ) == false )
				data.AtlasType = (Type_AtlasType)dataReader.GetInt32( 13 );

			string strOpenDataIdArray = string.Empty;
			if( dataReader.IsDBNull( 14 ) == true || dataReader.GetString( 14 ).Length == 0 )
			{
				strOpenDataIdArray = string.Empty ;
			}
			else
			{
				strOpenDataIdArray = dataReader.GetString( 14 );
				// A single value with no pipe, such as "12", splits into one piece and gives the
				// one-element array {12}.
				string[] tempArray = strOpenDataIdArray.Split('|');
				int count = tempArray.Length;
				data.OpenDataIdArray = new Int32[count];
				for( int i = 0 ; i < count; ++i )
				{
					int val = int.Parse(tempArray[i]);
					data.OpenDataIdArray[i] = val;
				}
			}
			string strOpenValueArray = string.Empty;
			if( dataReader.IsDBNull( 15 ) == true || dataReader.GetString( 15 ).Length == 0 )
			{
				strOpenValueArray = string.Empty ;
			}
			else
			{
				strOpenValueArray = dataReader.GetString( 15 );
				string[] tempArray = strOpenValueArray.Split('|');
				int count = tempArray.Length;
				data.OpenValueArray = new Int32[count];
				for( int i = 0 ; i < count; ++i )
				{
					int val = int.Parse(tempArray[i]);
					data.OpenValueArray[i] = val;
				}
			}
			string strReqItemIdArray = string.Empty;
			if( dataReader.IsDBNull( 16 ) == true || dataReader.GetString( 16 ).Length == 0 )
			{
				strReqItemIdArray = string.Empty ;
			}
			else
			{
				strReqItemIdArray = dataReader.GetString( 16 );
				string[] tempArray = strReqItemIdArray.Split('|');
				int count = tempArray.Length;
				data.ReqItemIdArray = new Int32[count];
				for( int i = 0 ; i < count; ++i )
				{
					int val = int.Parse(tempArray[i]);
					data.ReqItemIdArray[i] = val;
				}
			}
			string strReqItemValueArray = string.Empty;
			if( dataReader.IsDBNull( 17 ) == true || dataReader.GetString( 17 ).Length == 0 )
			{
				strReqItemValueArray = string.Empty ;
			}
			else
			{
				strReqItemValueArray = dataReader.GetString( 17 );
				string[] tempArray = strReqItemValueArray.Split('|');
				int count = tempArray.Length;
				data.ReqItemValueArray = new Int32[count];
				for( int i = 0 ; i < count; ++i )
				{
					int val = int.Parse(tempArray[i]);
					data.ReqItemValueArray[i] = val;
				}
			}

			// The animation name and attached skin also map NULL to string.Empty, like the name
			// and description columns.
			if( dataReader.IsDBNull( 18 ) == true )
				data.AnimName = string.Empty ;
			else
				data.AnimName = dataReader.GetString( 18 );

			if( dataReader.IsDBNull( 19 ) == true )
				data.AnimAttachedSkin = string.Empty ;
			else
				data.AnimAttachedSkin = dataReader.GetString( 19 );

			// A NULL AnimTime or SortIndex stays 0.
			if( dataReader.IsDBNull( 20 ) == false )
				data.AnimTime = dataReader.GetInt32( 20 );

			if( dataReader.IsDBNull( 21 ) == false )
				data.SortIndex = dataReader.GetInt32( 21 );


			return data;
		}

		/// <summary>
		/// After Clear, the next lookup refetches the database through InitDB and rebuilds the
		/// caches from it.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null ;
			ms_CashedDic = null ;
			ms_DB = null ;
			ms_InitDB = false ;
		}

		public static void LoadByEditor(byte[] bytes, bool force=true )
		{
			// Any earlier GetAll(key) also creates ms_CashedDic, so with force false even a single
			// earlier lookup skips the reload.
			if( force == false && ms_CashedDic != null )
				return ;

			DBC_ZoneList.Clear() ;
			RsSqliteDBMgr.Instance.DisposeDB(DBC_ZoneList._QuotedTableName);

			// GetAll fills the caches between registration and the final DisposeDB, while the
			// supplied bytes are registered as this table's database.
			if( RsSqliteDBMgr.Instance.ResisterDBFile(DBC_ZoneList._QuotedTableName, bytes) )
				DBC_ZoneList.GetAll() ;
			else
				RsSqliteDBMgr.Instance.Log("DBC_ZoneList ResisterDB Failed!!!");

			RsSqliteDBMgr.Instance.DisposeDB(DBC_ZoneList._QuotedTableName);
		}
	}
}
