/*
 * Loads rows of the "ColorListData" SQLite table, which hold a color id, names in three languages
 * and four integer color channels, into objects and caches them in statics. Lookups by ColorId
 * query one key on a cache miss and keep the result, while GetAll() reads the whole table once and
 * regroups it by ColorId. InitDB opens the table's database once, and ConvertToList with Create
 * map each reader row to an object. Clear resets the caches and the database handle, and
 * LoadByEditor reloads the table from raw bytes.
 */
using System.Data;
using System.Collections.Generic;

using UnityEngine;

namespace ZenteDex.GameData
{
	/// <summary>
	/// 목적 : Table. ColorListData : Script-Generator
	/// ColumnNames : ColorId,Name_Kor,Name_Eng,Name_Jpn,ColorR,ColorG,ColorB,ColorA
	/// </summary>
	public class DBC_ColorListData : DBC_Base
	{
		#region 초기화
		/// <summary>
		/// Becomes true after the first GetDB call, even if that call returned null, so GetDB is
		/// not called again until Clear runs.
		/// </summary>
		static bool ms_InitDB = false;
		static RsSqliteDB ms_DB = null;
		/// <summary>
		/// Filled only by GetAll(); while it is null, GetAll() will try to read the full table.
		/// </summary>
		static List<DBC_ColorListData> ms_CashedList = null;
		/// <summary>
		/// Built lazily one key at a time by GetAll(int), or rebuilt in full by GetAll().
		/// </summary>
		static Dictionary<int, List<DBC_ColorListData>> ms_CashedDic = null;

		public DBC_ColorListData()
		{
		}

		public static string _ColumnNames = "ColorId,Name_Kor,Name_Eng,Name_Jpn,ColorR,ColorG,ColorB,ColorA";
		public static string _QuotedTableName = "ColorListData";
		public static string _KeyName = "ColorId";
		#endregion

		#region 멤버 변수
		public int ColorId { get; set; }
		public string Name_Kor { get; set; }
		public string Name_Eng { get; set; }
		public string Name_Jpn { get; set; }
		public int ColorR { get; set; }
		public int ColorG { get; set; }
		public int ColorB { get; set; }
		public int ColorA { get; set; }
		/// <summary>
		/// The text depends on the current language; any language other than Korean or Japanese
		/// returns the English name.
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
		#endregion 멤버 변수

		// 출력
		public override string ToString()
		{
			string strRet = "DBC_ColorListData[";
			strRet += "ColorId="; strRet += ColorId.ToString(); strRet += ", ";
			strRet += "Name_Kor="; if( Name_Kor != null) { strRet += Name_Kor;} strRet += ", ";
			strRet += "Name_Eng="; if( Name_Eng != null) { strRet += Name_Eng;}
			strRet += "]";

			return strRet;
		}

		#region 검색 관련 함수들

		protected static void InitDB()
		{
			if (!ms_InitDB)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB( _QuotedTableName );
				ms_InitDB = true;

				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_ColorListData:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// Returns the first cached row for the id, or null when the id has no rows or the database
		/// is missing; IsOutputLog false skips the failure log.
		/// </summary>
		public static DBC_ColorListData GetData(int key_ColorId, bool IsOutputLog = true)
		{
			List<DBC_ColorListData> listRet = GetAll( key_ColorId );
			if (listRet != null)
			{
				if (listRet.Count > 0)
				{
					return listRet[0];
				}
			}

			if (IsOutputLog)  RsSqliteDBMgr.Instance.Log(string.Format("DBC_ColorListData::GetData(ColorId={0})  Failed!!!" , key_ColorId));
			return null;
		}


		/// <summary>
		/// Uses the cache first; on a miss it queries only this id and caches the result list.
		/// </summary>
		public static List<DBC_ColorListData> GetAll(int key_ColorId)
		{
			if(ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_ColorListData>>();
            }

			if( !ms_CashedDic.ContainsKey( key_ColorId ) )
			{
				InitDB();
						
				if (ms_DB != null)
				{
					// For id 3 the condition text handed to ToSelectStatement is "ColorId=3".
					string strQuery = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format( "{0}={1}" , _KeyName, key_ColorId) );
					List<DBC_ColorListData> listRet = ConvertToList( ms_DB.Execute( strQuery ) );

					// An empty result is cached too, so later calls for an unknown id return the
					// empty list without querying again.
					ms_CashedDic.Add( key_ColorId , listRet );

					return listRet;
				}
			}
			else
			{
				return ms_CashedDic[key_ColorId];
			}


			// Reached only when no database is available; the id is not cached, so the next call
			// comes back to this point.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_ColorListData::GetAll(ColorId={0})  Failed!!!" , key_ColorId));
			return null;
		}

        /// <summary>
        /// Reads the full table once and then serves the cached list on later calls.
        /// </summary>
        public static List<DBC_ColorListData> GetAll()
		{
			if(ms_CashedList == null){
                InitDB();
						
				if (ms_DB != null)
				{
					string strQuery = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList( ms_DB.Execute( strQuery ) );

					// 캐쉬
					ms_CashedDic = new Dictionary<int, List<DBC_ColorListData>>();
					// Rebuilding from the full list replaces any entries GetAll(int) cached
					// earlier, and rows that share a ColorId are grouped under one key.
					foreach(DBC_ColorListData data in ms_CashedList){
						if( !ms_CashedDic.ContainsKey( data.ColorId ) ){
							ms_CashedDic.Add(data.ColorId, new List<DBC_ColorListData>());
                        }

						ms_CashedDic[data.ColorId].Add(data);
                    }

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}


            // Reached only when the database is null, and the method returns null.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_ColorListData::GetAll()"));
			return null;
		}

		// IDataReader에서 객체로 변환
		static DBC_ColorListData ConvertTo(IDataReader dataReader)
		{
			if (dataReader == null)
			{
				return null;
			}	
			
			using (dataReader)
			{
				if (dataReader.Read()) 
				{
					return Create( dataReader );
				}
				else
				{
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_ColorListData::ConvertTo    Failed !!!"));
					return null;
				}
			}
		}
	
		/// <summary>
		/// A null reader gives an empty list; otherwise the reader is disposed after every row has
		/// been read.
		/// </summary>
		static List<DBC_ColorListData> ConvertToList(IDataReader dataReader)
		{
            List<DBC_ColorListData> OutputList = new List<DBC_ColorListData>();

            if (dataReader == null)
			{
				return OutputList;
			}	
			
			using (dataReader)
			{
				while(dataReader.Read()) 
				{
					OutputList.Add( Create( dataReader ) );
				}
			}

            return OutputList;
		}
		
		/// <summary>
		/// Ordinals 0 to 7 must match the order in _ColumnNames, e.g. ordinal 4 is ColorR.
		/// </summary>
		static DBC_ColorListData Create(IDataReader dataReader)
		{
			DBC_ColorListData Instance = new DBC_ColorListData();

			if (!dataReader.IsDBNull(0))
			{
				Instance.ColorId = dataReader.GetInt32(0);
			}

			if (dataReader.IsDBNull(1))
			{
				Instance.Name_Kor = string.Empty;
			}
			else
			{
				Instance.Name_Kor = dataReader.GetString(1);
			}

			if (dataReader.IsDBNull(2))
			{
				Instance.Name_Eng = string.Empty;
			}
			else
			{
				Instance.Name_Eng = dataReader.GetString(2);
			}

			if (dataReader.IsDBNull(3))
			{
				Instance.Name_Jpn = string.Empty;
			}
			else
			{
				Instance.Name_Jpn = dataReader.GetString(3);
			}

			// A null color channel leaves its property at 0.
			if (!dataReader.IsDBNull(4))
			{
				Instance.ColorR = dataReader.GetInt32(4);
			}

			if (!dataReader.IsDBNull(5))
			{
				Instance.ColorG = dataReader.GetInt32(5);
			}

			if (!dataReader.IsDBNull(6))
			{
				Instance.ColorB = dataReader.GetInt32(6);
			}

			if (!dataReader.IsDBNull(7))
			{
				Instance.ColorA = dataReader.GetInt32(7);
			}


			return Instance;
		}

		/// <summary>
		/// Resets every static, so the next lookup calls GetDB and runs the queries again.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null; 
			ms_InitDB = false;
		}

		/// <summary>
		/// Replaces the cached table with the contents of the given bytes; with force false it does
		/// nothing once the per-key cache exists.
		/// </summary>
		public static void LoadByEditor( byte[] bytes, bool force = true )
		{
			if( !force && ms_CashedDic != null )
				return;

			Clear();

			// Disposing first clears any database still registered under this table name before
			// the new bytes are registered.
			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );

			if( RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ) )
			{
				// Fills both caches before the database is disposed again below.
				GetAll();

			}
			else
			{
				RsSqliteDBMgr.Instance.Log( "DBC_ColorListData ResisterDB Failed!!!" );
			}

			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
		}

		#endregion 검색 관련 함수들
	};
}
