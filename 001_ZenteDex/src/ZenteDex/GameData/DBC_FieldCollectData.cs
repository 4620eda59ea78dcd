/*
 * Maps rows of the FieldCollectData SQLite table onto DBC_FieldCollectData objects keyed by
 * FieldId and caches them in static fields. GetData and GetAll(key) query and cache one key at a
 * time, while GetAll() loads the whole table once and regroups it by FieldId. Both paths get a
 * database handle that InitDB fetches once, and both go through Create, which reads columns by
 * their position in _ColumnNames. Clear resets the statics, and LoadByEditor reloads the table
 * from a byte array.
 */
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	public class DBC_FieldCollectData : DBC_Base
	{
		/// <summary>
		/// Set on the first InitDB call even when no handle is found, so the lookup is not retried
		/// until Clear.
		/// </summary>
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		private static List<DBC_FieldCollectData> ms_CashedList;
		/// <summary>
		/// Maps FieldId to its rows. GetAll(key) fills it one key at a time, including empty lists
		/// for missing ids, and GetAll() replaces it wholesale.
		/// </summary>
		private static Dictionary<int, List<DBC_FieldCollectData>> ms_CashedDic;
		public Type_GatherFarmType GatherFarmType;
		public int[] LimitCntLevelArray;
		public int[] LimitCntArray;

        /// <summary>
        /// Zero-length arrays keep the list fields non-null when their columns are null or empty.
        /// </summary>
        public DBC_FieldCollectData() {
            LimitCntLevelArray = new int[0];
            LimitCntArray = new int[0];
        }
		/// <summary>
		/// Create reads by index in this order: FieldId is 0, GatherFarmType is 1, LimitCntLevel is
		/// 2 and LimitCnt is 3.
		/// </summary>
		public static string _ColumnNames = "FieldId,GatherFarmType,LimitCntLevel,LimitCnt";
		public static string _QuotedTableName = "FieldCollectData";
		public static string _KeyName = "FieldId";
		public int FieldId { get; set; }

		public override string ToString()
		{
			string ret = "DBC_FieldCollectData[";
			ret += "FieldId="; ret += FieldId.ToString();
			ret += ", ";
			ret += "GatherFarmType="; ret += GatherFarmType.ToString();
			ret += ", ";
			ret += "]";
			return ret;
		}

		/// <summary>
		/// \~korean
		/// DB관련 초기화
		/// (GetData함수를 호출하면 1회 호출됨)
		/// \~english 
		/// </summary>
		protected static void InitDB()
		{
			if (!ms_InitDB)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_FieldCollectData:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// \~korean
		/// 테이블 데이터를 조회한다.(1row)
		/// \~english 
		/// </summary>
		/// <param name="key_FieldId"></param>
		/// <param name="IsOutputLog">Console창에 Log출력여부를 결정한다.</param>
		/// <returns>
		/// 성공:data
		/// 실패:null
		/// </returns>
		public static DBC_FieldCollectData GetData(int key_FieldId, bool IsOutputLog = true)
		{
			// Returns the first row for the key, or null when there is no database or no matching
			// row.
			List<DBC_FieldCollectData> list = GetAll(key_FieldId);
			if(list != null && list.Count>0)
			{
				return list[0];
			}
			if(IsOutputLog)
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_FieldCollectData::GetData(FieldId={0})  Failed!!!", key_FieldId));
			return null;
		}

		/// <summary>
		/// \~korean
		/// 테이블 데이터를 조회한다.(n rows)
		/// \~english 
		/// </summary>
		/// <param name="key_FieldId"></param>
		/// <returns>
		/// 성공:data
		/// 실패:null
		/// </returns>
		public static List<DBC_FieldCollectData> GetAll(int key_FieldId)
		{
			if(ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_FieldCollectData>>();
			}
			// Cached empty lists are returned too, so an id with no row is queried only once. With
			// a null database nothing is cached and null is returned.
			if(!ms_CashedDic.ContainsKey(key_FieldId))
			{
				InitDB();
				if (ms_DB != null)
				{
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_FieldId));
					List<DBC_FieldCollectData> list = ConvertToList(ms_DB.Execute(sql));
					ms_CashedDic.Add(key_FieldId, list);
					return list;
				}
			}
			else
			{
				return ms_CashedDic[key_FieldId];
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_FieldCollectData::GetAll(FieldId={0})  Failed!!!", key_FieldId));
			return null;
		}

		/// <summary>
		/// \~korean
		/// 테이블 데이터를 조회한다.(All)
		/// \~english 
		/// </summary>
		/// <returns>
		/// 성공:datas
		/// 실패:null
		/// </returns>
		public static List<DBC_FieldCollectData> GetAll()
		{
			if(ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(sql));
					// Rebuilt from the full result, which drops earlier single-key entries and
					// groups duplicate FieldIds in read order.
					ms_CashedDic = new Dictionary<int, List<DBC_FieldCollectData>>();
					foreach(DBC_FieldCollectData data in ms_CashedList)
					{
						if(!ms_CashedDic.ContainsKey(data.FieldId))
						{
							ms_CashedDic.Add(data.FieldId, new List<DBC_FieldCollectData>());
						}
						ms_CashedDic[data.FieldId].Add(data);
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_FieldCollectData::GetAll()"));
			return null;
		}

		/// <summary>
		/// \~korean
		/// 테이블 데이터를 조회한다.(1row)
		/// \~english 
		/// </summary>
		/// <returns>
		/// 성공:DBC_FieldCollectData
		/// 실패:null
		/// </returns>
		private static DBC_FieldCollectData ConvertTo(IDataReader dataReader)
		{
			if (dataReader == null) return null;
			using (dataReader)
			{
				if (dataReader.Read())
				{
					return Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_FieldCollectData::ConvertTo    Failed !!!"));
				return null;
			}
		}

		/// <summary>
		/// \~korean
		/// 테이블 데이터를 조회한다.(n rows)
		/// \~english 
		/// </summary>
		/// <returns>
		/// 성공:List&lt;DBC_FieldCollectData&gt;
		/// 실패:빈 List
		/// </returns>
		private static List<DBC_FieldCollectData> ConvertToList(IDataReader dataReader)
		{
			List<DBC_FieldCollectData> list = new List<DBC_FieldCollectData>();
			// A null reader yields an empty list, which GetAll(key) then caches for that key.
			if (dataReader == null) return list;
			using (dataReader)
			{
				while (dataReader.Read())
					list.Add(Create(dataReader));
			}
			return list;
		}

		/// <summary>
		/// \~korean
		/// 테이블 데이터를 조회한다.(1row)
		/// \~english 
		/// </summary>
		/// <returns>
		/// DBC_FieldCollectData
		/// </returns>
		private static DBC_FieldCollectData Create(IDataReader dataReader)
		{
			DBC_FieldCollectData ret = new DBC_FieldCollectData();
			if(!dataReader.IsDBNull(0)) ret.FieldId = (int)dataReader.GetInt32(0);
			if(!dataReader.IsDBNull(1)) ret.GatherFarmType = (Type_GatherFarmType)dataReader.GetInt32(1);
			// Holds pipe-joined numbers; for example, "10|20" becomes [10, 20]. A null or empty
			// column keeps the zero-length array, and a segment that int.Parse rejects throws out
			// of Create.
			string LimitCntLevel = string.Empty;
				if(dataReader.IsDBNull(2) || dataReader.GetString(2).Length == 0) LimitCntLevel = string.Empty;
				else {
					LimitCntLevel = dataReader.GetString(2);
					string[] splits = LimitCntLevel.Split('|');
					int count = (int)splits.Length;
					ret.LimitCntLevelArray = new int[count];
					for(int i = 0; i < count; i++)
					{
						int temp = int.Parse(splits[i]);
						ret.LimitCntLevelArray[i] = temp;
					}
				}
			// LimitCntArray is parsed on its own, so nothing here makes its length match
			// LimitCntLevelArray.
			string LimitCnt = string.Empty;
				if(dataReader.IsDBNull(3) || dataReader.GetString(3).Length == 0) LimitCnt = string.Empty;
				else {
					LimitCnt = dataReader.GetString(3);
					string[] splits = LimitCnt.Split('|');
					int count = (int)splits.Length;
					ret.LimitCntArray = new int[count];
					for(int i = 0; i < count; i++)
					{
						int temp = int.Parse(splits[i]);
						ret.LimitCntArray[i] = temp;
					}
				}
			return ret;
		}

		/// <summary>
		/// 모든 정적 변수 초기화
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// DB초기화한다.
		/// </summary>
		/// <param name="bytes">New load bytes array</param>
		/// <param name="force">load변수의 데이터가 존재해도 무시하고 reload하는옵션</param>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// With force false, any existing dictionary, even one built only from single-key
			// lookups, skips the reload.
			if (!force && ms_CashedDic != null)
			{
				return;
			}
			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			// GetAll() runs between the two disposals so the rows are cached in memory before the
			// database is released.
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_FieldCollectData ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}		
	}
}
