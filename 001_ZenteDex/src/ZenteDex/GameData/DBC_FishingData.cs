/*
 * Reads FishingData rows from a SQLite database registered with RsSqliteDBMgr and caches them in
 * static fields that every caller shares. A keyed lookup runs a WHERE query on MinigameId once per
 * key and stores the resulting list, even an empty one. GetAll() loads the whole table and
 * rebuilds the per-key dictionary from it. Create maps each reader row by column position, so
 * _ColumnNames must stay in step with Create's indexes. LoadByEditor registers a database from raw
 * bytes, fills the cache and then disposes the database, so later reads depend on what was cached.
 */
using System.Collections.Generic;
using System;
using System.Data;


namespace ZenteDex.GameData
{
	public class DBC_FishingData : DBC_Base
	{
		public int MinigameId{ get ; set ; }
		public int GameTime{ get ; set ; }
		/// <summary>
		/// Stays an empty array, not null, when the RegenOrder column is NULL or an empty string.
		/// </summary>
		public int[] RegenOrderArray = new int[0];
		public string AttachedSkinName{ get ; set ; }


		public DBC_FishingData()
		{
		}

		/// <summary>
		/// The order here fixes the reader indexes used by Create: 0 MinigameId, 1 GameTime, 2
		/// RegenOrder, 3 AttachedSkinName.
		/// </summary>
		static public string _ColumnNames = "MinigameId,GameTime,RegenOrder,AttachedSkinName";

		static public string _QuotedTableName = "FishingData";

		static public string _KeyName = "MinigameId";
		
		/// <summary>
		/// Leaves out RegenOrderArray; a null AttachedSkinName prints nothing after its equals
		/// sign.
		/// </summary>
		public override string ToString()
		{
			string strRet = "DBC_FishingData[";
			strRet += "MinigameId=";
			strRet += this.MinigameId.ToString();
			strRet += ", ";
			strRet += "GameTime=";
			strRet += this.GameTime.ToString();
			strRet += ", ";
			strRet += "AttachedSkinName=";
			if (this.AttachedSkinName != null)
			{
				strRet += this.AttachedSkinName;
			}
			strRet += "]";
			return strRet;
		}

		// ------------------------------
		// Query Function
		// ------------------------------

		static private bool ms_InitDB = false;
		
		static private RsSqliteDB ms_DB;

		static private List<DBC_FishingData> ms_CashedList = null;

		static private Dictionary<int, List<DBC_FishingData>> ms_CashedDic = null;
		
		protected static void InitDB()
		{
			// The flag is set even when GetDB returns null, so a failed lookup is not retried
			// until Clear resets it.
			if(ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(DBC_FishingData._QuotedTableName);
				ms_InitDB = true;
				if(ms_DB==null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_FishingData:InitDB Failed!!!");
				}
			}
		}
		
		/// <summary>
		/// Returns the first row cached for the key. A null or empty list gives null, and passing
		/// IsOutputLog as false suppresses the miss log.
		/// </summary>
		static public DBC_FishingData GetData(int key_MinigameId,bool IsOutputLog = true)
		{
			List<DBC_FishingData> list = GetAll(key_MinigameId);
			if(list!=null && list.Count>0)
			{
				return list[0];
			}			

			if(IsOutputLog)
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_FishingData::GetData(MinigameId={0})  Failed!!!", key_MinigameId));
			return null;
		}
		
		static public List<DBC_FishingData> GetAll(int key_MinigameId)
		{
			if (ms_CashedDic == null) {
					ms_CashedDic = new Dictionary<int, List<DBC_FishingData>>();
			}
			// Once a key has been queried it stays cached, even with an empty result, so repeated
			// lookups of an absent id do not query again.
			if (ms_CashedDic.ContainsKey (key_MinigameId) == false) {
					InitDB ();
					if (ms_DB != null) {
							string sqlStr = RsSqliteUtil.ToSelectStatement (DBC_FishingData._ColumnNames, DBC_FishingData._QuotedTableName, 
                                               string.Format ("{0}={1}", DBC_FishingData._KeyName, key_MinigameId));
							List<DBC_FishingData> list = DBC_FishingData.ConvertToList (ms_DB.Execute (sqlStr));
							ms_CashedDic.Add (key_MinigameId, list);
							return list;
					}
			} else {
					return ms_CashedDic [key_MinigameId];
			}

			// Reached only when ms_DB is null; nothing is cached, so the next call for this key
			// logs again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_FishingData::GetAll(MinigameId={0})  Failed!!!", key_MinigameId));
			return null;
		}

		static public List<DBC_FishingData> GetAll()
		{
			if(ms_CashedList==null)
			{
				InitDB();
				if(ms_DB!=null)
				{
					string sqlStr = RsSqliteUtil.ToSelectStatement(DBC_FishingData._ColumnNames, DBC_FishingData._QuotedTableName, null);
					ms_CashedList = DBC_FishingData.ConvertToList(ms_DB.Execute(sqlStr));
					// The dictionary is replaced, which drops any per-key lists cached earlier.
					// Ids missing from the table get no entry, so a later GetAll(key) for them
					// queries the database again.
					ms_CashedDic = new Dictionary<int, List<DBC_FishingData>>();
					foreach(var item in ms_CashedList)
					{
						if(ms_CashedDic.ContainsKey(item.MinigameId)==false)
						{
							ms_CashedDic.Add(item.MinigameId,new List<DBC_FishingData>());
						}
						ms_CashedDic[item.MinigameId].Add(item);
					}
					return ms_CashedList;
				}
			}else
			{
				return ms_CashedList;
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_FishingData::GetAll()"));
			return null;
		}

		/// <summary>
		/// Builds at most one object, from the first row, and disposes the reader; an empty result
		/// logs and returns null.
		/// </summary>
		static private DBC_FishingData ConvertTo(IDataReader dataReader)
		{
			if(dataReader==null)
				return null;
			
			using (dataReader)
			{
				if (dataReader.Read())
				{			    	
					return DBC_FishingData.Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_FishingData::ConvertTo    Failed !!!"));
				return null;
			}
		}	
		
		/// <summary>
		/// A null reader gives an empty list instead of null, so the callers that cache this result
		/// always store a list.
		/// </summary>
		static private List<DBC_FishingData> ConvertToList(IDataReader dataReader)
		{
			List<DBC_FishingData> list = new List<DBC_FishingData>();
			
			if(dataReader==null)
				return list;
			
			using (dataReader)
			{
				while(dataReader.Read())
				{
					list.Add( DBC_FishingData.Create(dataReader) );
				}
			}
			return list;
		}
		
		static private DBC_FishingData Create(IDataReader dataReader)
		{
			DBC_FishingData newData = new DBC_FishingData();
			if (!dataReader.IsDBNull(0))
			{
				newData.MinigameId = dataReader.GetInt32(0);
			}
			if (!dataReader.IsDBNull(1))
			{
				newData.GameTime = dataReader.GetInt32(1);
			}
			string regenOrdersString = string.Empty;
			
			// The short-circuit means GetString is only called on a column that is not NULL.
			if (dataReader.IsDBNull(2) || dataReader.GetString(2).Length == 0)
			{
				regenOrdersString = string.Empty;
			}else
			{
				regenOrdersString = dataReader.GetString(2);	
				// RegenOrder is a '|' separated list of integers, e.g. "3|1|2" becomes {3, 1, 2};
				// an empty string gives none; int.Parse throws on an empty piece, so a trailing '|'
				// fails the whole load.
				string[] regenOrderStrArr = regenOrdersString.Split('|');
				int tempCount = regenOrderStrArr.Length;
				newData.RegenOrderArray = new int[tempCount];
				for(int i=0 ; i<tempCount ; ++i)
				{
					int temprank = int.Parse(regenOrderStrArr[i]);
					newData.RegenOrderArray[i] = temprank;
				}
			}
			// NULL becomes string.Empty, so AttachedSkinName is never null on rows read from the
			// database.
			if (dataReader.IsDBNull(3))
			{
				newData.AttachedSkinName = string.Empty;
			}else
			{
				newData.AttachedSkinName = dataReader.GetString(3);
			}
			return newData;
		}
		
		/// <summary>
		/// Drops the cached rows and the handle, so the next lookup runs InitDB again.
		/// </summary>
		static public void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		static public void LoadByEditor(byte[] bytes, bool force=true)
		{
			// With force false, any existing dictionary counts as loaded, including one created by
			// a single keyed lookup.
			if (force == false && ms_CashedDic!=null) return;

			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(DBC_FishingData._QuotedTableName);
			if(RsSqliteDBMgr.Instance.ResisterDBFile(DBC_FishingData._QuotedTableName,bytes))
			{
				// Reads every row while the newly registered database is still open, because it is
				// disposed straight after.
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_FishingData ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(DBC_FishingData._QuotedTableName);
		}
	}

}
