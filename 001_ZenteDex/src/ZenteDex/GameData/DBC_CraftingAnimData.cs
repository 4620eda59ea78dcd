/*
 * Loads rows of the "CraftingAnimData" SQLite table into objects keyed by ItemId and caches them
 * in statics, splitting one text column into an array of names. GetData and GetAll(key) query one
 * ItemId on a cache miss, while GetAll() reads the whole table and regroups it. InitDB opens the
 * database once, and ConvertToList with Create build the objects. Clear resets the state, and
 * LoadByEditor reloads the table from raw bytes and then disposes its database.
 */
using System;
using System.Data;
using System.Collections.Generic;

using UnityEngine;

namespace ZenteDex.GameData
{
	/// <summary>
	/// 목적 : Table. CraftingAnimData : Script-Generator
	/// ColumnNames : ItemId,AnimName,AnimAttachedSkin,TouchAnimNames
	/// </summary>
	public class DBC_CraftingAnimData : DBC_Base
	{
		#region 초기화
		/// <summary>
		/// Set after the first GetDB attempt whether or not it succeeded; only Clear lets GetDB run
		/// again.
		/// </summary>
		static bool ms_InitDB = false;
		static RsSqliteDB ms_DB = null;
		static List<DBC_CraftingAnimData> ms_CashedList = null;
		/// <summary>
		/// Holds the rows for each ItemId; an ItemId queried with no matching rows maps to an empty
		/// list.
		/// </summary>
		static Dictionary<int, List<DBC_CraftingAnimData>> ms_CashedDic = null;

		public DBC_CraftingAnimData()
		{
		}

		public static string _ColumnNames = "ItemId,AnimName,AnimAttachedSkin,TouchAnimNames";
		public static string _QuotedTableName = "CraftingAnimData";
		public static string _KeyName = "ItemId";
		#endregion

		#region 멤버 변수
		public int ItemId { get; set; }
		public string AnimName { get; set; }
		public string AnimAttachedSkin { get; set; }
		/// <summary>
		/// Starts empty, so a row whose TouchAnimNames column is null keeps an empty array rather
		/// than null.
		/// </summary>
		public string[] TouchAnimNamesArray = new string[]{};
		#endregion 멤버 변수

		// 출력
		public override string ToString()
		{
			string strRet = "DBC_CraftingAnimData[";
			strRet += "ItemId="; strRet += ItemId.ToString(); strRet += ", ";
			strRet += "AnimName="; if( AnimName != null) { strRet += AnimName;} strRet += ", ";
			strRet += "AnimAttachedSkin="; if( AnimAttachedSkin != null) { strRet += AnimAttachedSkin;}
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
					RsSqliteDBMgr.Instance.Log("DBC_CraftingAnimData:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// Returns the first row for the ItemId, or null (logged unless IsOutputLog is false) when
		/// there is none.
		/// </summary>
		public static DBC_CraftingAnimData GetData(int key_ItemId, bool IsOutputLog = true)
		{
			List<DBC_CraftingAnimData> listRet = GetAll( key_ItemId );
			if (listRet != null)
			{
				if (listRet.Count > 0)
				{
					return listRet[0];
				}
			}

			if (IsOutputLog)  RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftingAnimData::GetData(ItemId={0})  Failed!!!" , key_ItemId));
			return null;
		}


		public static List<DBC_CraftingAnimData> GetAll(int key_ItemId)
		{
			if(ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_CraftingAnimData>>();
            }

			// On a miss, ItemId 7 builds the condition text "ItemId=7" for ToSelectStatement, and
			// the result is cached even when it is empty.
			if( !ms_CashedDic.ContainsKey( key_ItemId ) )
			{
				InitDB();
						
				if (ms_DB != null)
				{
					string strQuery = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format( "{0}={1}" , _KeyName, key_ItemId) );
					List<DBC_CraftingAnimData> listRet = ConvertToList( ms_DB.Execute( strQuery ) );

					ms_CashedDic.Add( key_ItemId , listRet );

					return listRet;
				}
			}
			else
			{
				return ms_CashedDic[key_ItemId];
			}


			// Reached only when ms_DB is null; the ItemId is not cached, so each call for it ends
			// here.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftingAnimData::GetAll(ItemId={0})  Failed!!!" , key_ItemId));
			return null;
		}

        /// <summary>
        /// Reads the full table on the first successful call and serves the stored list afterward.
        /// </summary>
        public static List<DBC_CraftingAnimData> GetAll()
		{
			if(ms_CashedList == null){
                InitDB();
						
				if (ms_DB != null)
				{
					string strQuery = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList( ms_DB.Execute( strQuery ) );

					// 캐쉬
					ms_CashedDic = new Dictionary<int, List<DBC_CraftingAnimData>>();
					// Replaces the per-key cache with one grouped from the full list; rows sharing
					// an ItemId share one list.
					foreach(DBC_CraftingAnimData data in ms_CashedList){
						if( !ms_CashedDic.ContainsKey( data.ItemId ) ){
							ms_CashedDic.Add(data.ItemId, new List<DBC_CraftingAnimData>());
                        }

						ms_CashedDic[data.ItemId].Add(data);
                    }

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}


            RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftingAnimData::GetAll()"));
			return null;
		}

		// IDataReader에서 객체로 변환
		static DBC_CraftingAnimData ConvertTo(IDataReader dataReader)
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
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftingAnimData::ConvertTo    Failed !!!"));
					return null;
				}
			}
		}
	
		/// <summary>
		/// A null reader yields an empty list; otherwise every row is converted and the reader is
		/// disposed.
		/// </summary>
		static List<DBC_CraftingAnimData> ConvertToList(IDataReader dataReader)
		{
            List<DBC_CraftingAnimData> OutputList = new List<DBC_CraftingAnimData>();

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
		/// Ordinals must match _ColumnNames; a null ItemId stays 0 and null text columns become
		/// empty strings.
		/// </summary>
		static DBC_CraftingAnimData Create(IDataReader dataReader)
		{
			DBC_CraftingAnimData Instance = new DBC_CraftingAnimData();

			if (!dataReader.IsDBNull(0))
			{
				Instance.ItemId = dataReader.GetInt32(0);
			}

			if (dataReader.IsDBNull(1))
			{
				Instance.AnimName = string.Empty;
			}
			else
			{
				Instance.AnimName = dataReader.GetString(1);
			}

			if (dataReader.IsDBNull(2))
			{
				Instance.AnimAttachedSkin = string.Empty;
			}
			else
			{
				Instance.AnimAttachedSkin = dataReader.GetString(2);
			}


			string strTouchAnimNames = string.Empty;
			if (dataReader.IsDBNull(3))
			{
				strTouchAnimNames = string.Empty;
			}
			else
			{
				strTouchAnimNames = dataReader.GetString(3);
				// Splits on '|', e.g. "Idle|Tap" gives {"Idle", "Tap"}; an empty string gives one
				// empty element, and adjacent separators give empty entries.
				string[] strArrayTouchAnimNames = strTouchAnimNames.Split('|');
				int ArrayCount = strArrayTouchAnimNames.Length;
				Instance.TouchAnimNamesArray = new string[ArrayCount];
				for(int i=0; i<ArrayCount; ++i)
				{
				    string strEach = strArrayTouchAnimNames[i];
                    Instance.TouchAnimNamesArray[i] = strEach;
				}
			}





			return Instance;
		}

		/// <summary>
		/// Drops the caches and the database handle so the next lookup starts over from GetDB.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null; 
			ms_InitDB = false;
		}

		public static void LoadByEditor( byte[] bytes, bool force = true )
		{
			// With force false, an existing per-key cache is left as is.
			if( !force && ms_CashedDic != null )
				return;

			Clear();

			// Disposes any database registered under the table name so the new bytes can be
			// registered.
			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );

			if( RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ) )
			{
				// Loads every row into the caches before the database is disposed again below.
				GetAll();

			}
			else
			{
				RsSqliteDBMgr.Instance.Log( "DBC_CraftingAnimData ResisterDB Failed!!!" );
			}

			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
		}

		#endregion 검색 관련 함수들
	};
}
