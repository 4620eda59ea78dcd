/*
 * Maps rows of the "CraftType" SQLite table (an integer Value, a Name and a BalloonIconName) to
 * objects and caches them in statics. GetData and GetAll(key) query a single Value on a cache
 * miss, while GetAll() reads the whole table and regroups it by Value. InitDB opens the database
 * once, and ConvertToList with Create build the objects from a reader. Clear resets the state, and
 * LoadByEditor registers raw bytes as the table, loads everything and disposes the database.
 */
using System.Data;
using System.Collections.Generic;

using UnityEngine;

namespace ZenteDex.GameData
{
	/// <summary>
	/// 목적 : Table. CraftType : Script-Generator
	/// ColumnNames : Value,Name,BalloonIconName
	/// </summary>
	public class DBC_CraftType : DBC_Base
	{
		#region 초기화
		/// <summary>
		/// Marks that GetDB has been tried; a failed attempt is not retried until Clear.
		/// </summary>
		static bool ms_InitDB = false;
		static RsSqliteDB ms_DB = null;
		static List<DBC_CraftType> ms_CashedList = null;
		/// <summary>
		/// Maps a Value to its rows; unknown Values queried through GetAll(int) map to empty lists.
		/// </summary>
		static Dictionary<int, List<DBC_CraftType>> ms_CashedDic = null;

		public DBC_CraftType()
		{
		}

		public static string _ColumnNames = "Value,Name,BalloonIconName";
		public static string _QuotedTableName = "CraftType";
		public static string _KeyName = "Value";
		#endregion

		#region 멤버 변수
		public int Value { get; set; }
		/// <summary>
		/// Unlike the localized tables, this is a single name column with no language switch.
		/// </summary>
		public string Name { get; set; }
		public string BalloonIconName { get; set; }
		#endregion 멤버 변수

		// 출력
		public override string ToString()
		{
			string strRet = "DBC_CraftType[";
			strRet += "Value="; strRet += Value.ToString(); strRet += ", ";
			strRet += "Name="; if( Name != null) { strRet += Name;} strRet += ", ";
			strRet += "BalloonIconName="; if( BalloonIconName != null) { strRet += BalloonIconName;}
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
					RsSqliteDBMgr.Instance.Log("DBC_CraftType:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// Returns the first row for the Value, or null when there is none; the log is written
		/// unless IsOutputLog is false.
		/// </summary>
		public static DBC_CraftType GetData(int key_Value, bool IsOutputLog = true)
		{
			List<DBC_CraftType> listRet = GetAll( key_Value );
			if (listRet != null)
			{
				if (listRet.Count > 0)
				{
					return listRet[0];
				}
			}

			if (IsOutputLog)  RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftType::GetData(Value={0})  Failed!!!" , key_Value));
			return null;
		}


		public static List<DBC_CraftType> GetAll(int key_Value)
		{
			if(ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_CraftType>>();
            }

			// On a miss, for Value 2 the condition text "Value=2" is passed to ToSelectStatement
			// and the resulting list is cached.
			if( !ms_CashedDic.ContainsKey( key_Value ) )
			{
				InitDB();
						
				if (ms_DB != null)
				{
					string strQuery = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format( "{0}={1}" , _KeyName, key_Value) );
					List<DBC_CraftType> listRet = ConvertToList( ms_DB.Execute( strQuery ) );

					// Even an empty list is stored, so a missing Value is not queried a second
					// time.
					ms_CashedDic.Add( key_Value , listRet );

					return listRet;
				}
			}
			else
			{
				return ms_CashedDic[key_Value];
			}


			// Reached only when no database could be opened; nothing is cached.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftType::GetAll(Value={0})  Failed!!!" , key_Value));
			return null;
		}

        /// <summary>
        /// The first successful call stores the full list and rebuilds the per-key cache; later
        /// calls return the stored list.
        /// </summary>
        public static List<DBC_CraftType> GetAll()
		{
			if(ms_CashedList == null){
                InitDB();
						
				if (ms_DB != null)
				{
					string strQuery = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList( ms_DB.Execute( strQuery ) );

					// 캐쉬
					ms_CashedDic = new Dictionary<int, List<DBC_CraftType>>();
					// Groups rows by Value, so duplicate Values share one list, and any entries
					// GetAll(int) added earlier are replaced.
					foreach(DBC_CraftType data in ms_CashedList){
						if( !ms_CashedDic.ContainsKey( data.Value ) ){
							ms_CashedDic.Add(data.Value, new List<DBC_CraftType>());
                        }

						ms_CashedDic[data.Value].Add(data);
                    }

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}


            RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftType::GetAll()"));
			return null;
		}

		// IDataReader에서 객체로 변환
		static DBC_CraftType ConvertTo(IDataReader dataReader)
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
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_CraftType::ConvertTo    Failed !!!"));
					return null;
				}
			}
		}
	
		static List<DBC_CraftType> ConvertToList(IDataReader dataReader)
		{
            List<DBC_CraftType> OutputList = new List<DBC_CraftType>();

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
		/// Ordinals follow _ColumnNames; a null Value stays 0 and null text columns become empty
		/// strings.
		/// </summary>
		static DBC_CraftType Create(IDataReader dataReader)
		{
			DBC_CraftType Instance = new DBC_CraftType();

			if (!dataReader.IsDBNull(0))
			{
				Instance.Value = dataReader.GetInt32(0);
			}

			if (dataReader.IsDBNull(1))
			{
				Instance.Name = string.Empty;
			}
			else
			{
				Instance.Name = dataReader.GetString(1);
			}

			if (dataReader.IsDBNull(2))
			{
				Instance.BalloonIconName = string.Empty;
			}
			else
			{
				Instance.BalloonIconName = dataReader.GetString(2);
			}


			return Instance;
		}

		/// <summary>
		/// Clears the caches and the database handle, so the next lookup calls GetDB again.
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
			// A call with force false is skipped when the per-key cache already exists.
			if( !force && ms_CashedDic != null )
				return;

			Clear();

			// Disposes whatever is registered under the table name before the bytes are
			// registered.
			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );

			if( RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ) )
			{
				// Loads every row into the caches; they remain in memory after the final dispose.
				GetAll();

			}
			else
			{
				RsSqliteDBMgr.Instance.Log( "DBC_CraftType ResisterDB Failed!!!" );
			}

			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
		}

		#endregion 검색 관련 함수들
	};
}
