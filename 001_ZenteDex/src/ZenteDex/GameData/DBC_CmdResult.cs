/*
 * Loads rows of the "CmdResult" SQLite table into objects and keeps them in static caches so each
 * row is read once. GetData and GetAll(key) query one key on a cache miss, while GetAll() reads
 * the whole table and rebuilds the per-key cache from it. Both paths open the table's database
 * through InitDB and turn reader rows into objects with ConvertToList and Create. Clear resets
 * every static, and LoadByEditor uses it to reload the table from raw bytes.
 */
using System.Data;
using System.Collections.Generic;

using UnityEngine;

namespace ZenteDex.GameData
{
	/// <summary>
	/// 목적 : 명령어 결과
	/// ColumnNames : Result_ID,Name_Kor,ClientHide,Name_Eng,Name_Jpn
	/// </summary>
	public class DBC_CmdResult : DBC_Base
	{
		#region 초기화
		/// <summary>
		/// Set to true after the first GetDB attempt, whether it worked or not, so the database is
		/// looked up only once until Clear runs.
		/// </summary>
		static bool ms_InitDB = false;
		static RsSqliteDB ms_DB = null;
		static List<DBC_CmdResult> ms_CashedList = null;
		/// <summary>
		/// Maps a key to every row with that key; a key queried with no matching rows maps to an
		/// empty list.
		/// </summary>
		static Dictionary<int, List<DBC_CmdResult>> ms_CashedDic = null;

		public DBC_CmdResult()
		{
		}

		public static string _ColumnNames = "Result_ID,Name_Kor,ClientHide,Name_Eng,Name_Jpn";
		public static string _QuotedTableName = "CmdResult";
		public static string _KeyName = "Result_ID";
		#endregion

		#region 멤버 변수
		public int Result_ID { get; set; }
		public string Name_Kor { get; set; }
		public int ClientHide { get; set; }
		public string Name_Eng { get; set; }
		public string Name_Jpn { get; set; }
		/// <summary>
		/// Picks the localized name for the current language.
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
					// Any language other than Korean or Japanese falls back to the English name.
					default:
						return Name_Eng;
				}
			}
		}
		#endregion 멤버 변수

		// 출력
		public override string ToString()
		{
			string strRet = "DBC_CmdResult[";
			strRet += "Result_ID="; strRet += Result_ID.ToString(); strRet += ", ";
			strRet += "Name_Kor="; if( Name_Kor != null) { strRet += Name_Kor;} strRet += ", ";
			strRet += "ClientHide="; strRet += ClientHide.ToString();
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
					RsSqliteDBMgr.Instance.Log("DBC_CmdResult:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// Returns the first row for the key, or null (with an optional log) when the key has no
		/// rows or the database is unavailable.
		/// </summary>
		public static DBC_CmdResult GetData(int key_Result_ID, bool IsOutputLog = true)
		{
			List<DBC_CmdResult> listRet = GetAll( key_Result_ID );
			if (listRet != null)
			{
				if (listRet.Count > 0)
				{
					return listRet[0];
				}
			}

			if (IsOutputLog)  RsSqliteDBMgr.Instance.Log(string.Format("DBC_CmdResult::GetData(Result_ID={0})  Failed!!!" , key_Result_ID));
			return null;
		}


		public static List<DBC_CmdResult> GetAll(int key_Result_ID)
		{
			if(ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_CmdResult>>();
            }

			// On a miss the key is queried alone, e.g. key 5 passes the condition text
			// "Result_ID=5" to ToSelectStatement.
			if( !ms_CashedDic.ContainsKey( key_Result_ID ) )
			{
				InitDB();
						
				if (ms_DB != null)
				{
					string strQuery = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format( "{0}={1}" , _KeyName, key_Result_ID) );
					List<DBC_CmdResult> listRet = ConvertToList( ms_DB.Execute( strQuery ) );

					// The result is cached even when it is empty, so a missing key is not queried
					// again.
					ms_CashedDic.Add( key_Result_ID , listRet );

					return listRet;
				}
			}
			else
			{
				return ms_CashedDic[key_Result_ID];
			}


			// Reached only when ms_DB is null; nothing is cached for the key, so each later call
			// for it logs again until Clear lets InitDB retry.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_CmdResult::GetAll(Result_ID={0})  Failed!!!" , key_Result_ID));
			return null;
		}

        public static List<DBC_CmdResult> GetAll()
		{
			if(ms_CashedList == null){
                InitDB();
						
				if (ms_DB != null)
				{
					string strQuery = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList( ms_DB.Execute( strQuery ) );

					// 캐쉬
					ms_CashedDic = new Dictionary<int, List<DBC_CmdResult>>();
					// Replaces the per-key cache with one built from the full list, so rows that
					// share a Result_ID end up in the same list.
					foreach(DBC_CmdResult data in ms_CashedList){
						if( !ms_CashedDic.ContainsKey( data.Result_ID ) ){
							ms_CashedDic.Add(data.Result_ID, new List<DBC_CmdResult>());
                        }

						ms_CashedDic[data.Result_ID].Add(data);
                    }

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}


            // Reached only when the database could not be opened, and ms_CashedList stays null.
            RsSqliteDBMgr.Instance.Log(string.Format("DBC_CmdResult::GetAll()"));
			return null;
		}

		// IDataReader에서 객체로 변환
		static DBC_CmdResult ConvertTo(IDataReader dataReader)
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
					RsSqliteDBMgr.Instance.Log(string.Format("DBC_CmdResult::ConvertTo    Failed !!!"));
					return null;
				}
			}
		}
	
		static List<DBC_CmdResult> ConvertToList(IDataReader dataReader)
		{
            List<DBC_CmdResult> OutputList = new List<DBC_CmdResult>();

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
		/// Column ordinals follow the order of _ColumnNames; null integer columns leave the
		/// property at 0, and null text columns become empty strings.
		/// </summary>
		static DBC_CmdResult Create(IDataReader dataReader)
		{
			DBC_CmdResult Instance = new DBC_CmdResult();

			if (!dataReader.IsDBNull(0))
			{
				Instance.Result_ID = dataReader.GetInt32(0);
			}

			if (dataReader.IsDBNull(1))
			{
				Instance.Name_Kor = string.Empty;
			}
			else
			{
				Instance.Name_Kor = dataReader.GetString(1);
			}

			if (!dataReader.IsDBNull(2))
			{
				Instance.ClientHide = dataReader.GetInt32(2);
			}

			if (dataReader.IsDBNull(3))
			{
				Instance.Name_Eng = string.Empty;
			}
			else
			{
				Instance.Name_Eng = dataReader.GetString(3);
			}

			if (dataReader.IsDBNull(4))
			{
				Instance.Name_Jpn = string.Empty;
			}
			else
			{
				Instance.Name_Jpn = dataReader.GetString(4);
			}


			return Instance;
		}

		/// <summary>
		/// After this, the next lookup calls GetDB again and rebuilds both caches.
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
			// With force false, an existing per-key cache is kept and nothing is reloaded.
			if( !force && ms_CashedDic != null )
				return;

			Clear();

			// Drops any database already registered under the table name so that ResisterDBFile
			// registers the new bytes.
			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );

			if( RsSqliteDBMgr.Instance.ResisterDBFile( _QuotedTableName, bytes ) )
			{
				// Reads the whole table into the static caches while the registered database is
				// open.
				GetAll();

			}
			else
			{
				RsSqliteDBMgr.Instance.Log( "DBC_CmdResult ResisterDB Failed!!!" );
			}

			// The loaded rows stay in the static caches after the table's database is disposed.
			RsSqliteDBMgr.Instance.DisposeDB( _QuotedTableName );
		}

		#endregion 검색 관련 함수들
	};
}
