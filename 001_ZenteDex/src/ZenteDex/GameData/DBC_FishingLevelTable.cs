/*
 * Uses the same static caching scheme for the FishingLevelTable table, which maps each
 * FishingLevel to a FishingExp value. A keyed lookup queries one level and caches the list it
 * gets. GetAll() loads every row and regroups the rows by level. Unlike the other tables here,
 * this class has no base type, GetData always logs a miss and LoadByEditor always reloads.
 */
using System.Collections.Generic;
using System.Data;


namespace ZenteDex.GameData
{
	public class DBC_FishingLevelTable
	{
		public int FishingLevel{ get ; set ; }
		public int FishingExp{ get ; set ; }

		public DBC_FishingLevelTable()
		{
		}

		/// <summary>
		/// Create reads by position in this order: 0 FishingLevel, 1 FishingExp.
		/// </summary>
		static public string _ColumnNames = "FishingLevel,FishingExp";

		static public string _QuotedTableName = "FishingLevelTable";

		static public string _KeyName = "FishingLevel";
		
		/// <summary>
		/// For level 3 with 120 exp this gives "DBC_FishingLevelTable[FishingLevel=3,
		/// FishingExp=120, ]", trailing separator included.
		/// </summary>
		public override string ToString()
		{
			string strRet = "DBC_FishingLevelTable[";
			strRet += "FishingLevel=";
			strRet += this.FishingLevel.ToString();
			strRet += ", ";
			strRet += "FishingExp=";
			strRet += this.FishingExp.ToString();
			strRet += ", ";
			strRet += "]";
			return strRet;
		}

		// ------------------------------
		// Query Function
		// ------------------------------

		static private bool ms_InitDB = false;
		
		static private RsSqliteDB ms_DB;

		static private List<DBC_FishingLevelTable> ms_CashedList = null;

		static private Dictionary<int, List<DBC_FishingLevelTable>> ms_CashedDic = null;
		
		protected static void InitDB()
		{
			// The flag is set even if GetDB fails, so a null handle stays until Clear.
			if(ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(DBC_FishingLevelTable._QuotedTableName);
				ms_InitDB = true;
				if(ms_DB==null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_FishingLevelTable:InitDB Failed!!!");
				}
			}
		}
		
		/// <summary>
		/// Has no switch to silence the log, so every miss logs. The first cached row for the level
		/// is returned.
		/// </summary>
		static public DBC_FishingLevelTable GetData(int key_FishingLevel)
		{
			List<DBC_FishingLevelTable> list = GetAll(key_FishingLevel);
			if(list!=null && list.Count>0)
			{
				return list[0];
			}			

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_FishingLevelTable::GetData(FishingLevel={0})  Failed!!!", key_FishingLevel));
			return null;
		}
		
		static public List<DBC_FishingLevelTable> GetAll(int key_FishingLevel)
		{
			if (ms_CashedDic == null) {
					ms_CashedDic = new Dictionary<int, List<DBC_FishingLevelTable>>();
			}
			// An empty result is cached as well, so a level missing from the table is queried only
			// once.
			if (ms_CashedDic.ContainsKey (key_FishingLevel) == false) {
					InitDB ();
					if (ms_DB != null) {
							string sqlStr = RsSqliteUtil.ToSelectStatement (DBC_FishingLevelTable._ColumnNames, DBC_FishingLevelTable._QuotedTableName, 
                                               string.Format ("{0}={1}", DBC_FishingLevelTable._KeyName, key_FishingLevel));
							List<DBC_FishingLevelTable> list = DBC_FishingLevelTable.ConvertToList (ms_DB.Execute (sqlStr));
							ms_CashedDic.Add (key_FishingLevel, list);
							return list;
					}
			} else {
					return ms_CashedDic [key_FishingLevel];
			}

			// Only reached when no database handle could be obtained.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_FishingLevelTable::GetAll(FishingLevel={0})  Failed!!!", key_FishingLevel));
			return null;
		}

		static public List<DBC_FishingLevelTable> GetAll()
		{
			if(ms_CashedList==null)
			{
				InitDB();
				if(ms_DB!=null)
				{
					string sqlStr = RsSqliteUtil.ToSelectStatement(DBC_FishingLevelTable._ColumnNames, DBC_FishingLevelTable._QuotedTableName, null);
					ms_CashedList = DBC_FishingLevelTable.ConvertToList(ms_DB.Execute(sqlStr));
					// Rows that share a level end up in one list in reader order, and GetData
					// returns the first of them.
					ms_CashedDic = new Dictionary<int, List<DBC_FishingLevelTable>>();
					foreach(var item in ms_CashedList)
					{
						if(ms_CashedDic.ContainsKey(item.FishingLevel)==false)
						{
							ms_CashedDic.Add(item.FishingLevel,new List<DBC_FishingLevelTable>());
						}
						ms_CashedDic[item.FishingLevel].Add(item);
					}
					return ms_CashedList;
				}
			}else
			{
				return ms_CashedList;
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_FishingLevelTable::GetAll()"));
			return null;
		}

		/// <summary>
		/// Consumes only the first row and disposes the reader whether or not a row was found.
		/// </summary>
		static private DBC_FishingLevelTable ConvertTo(IDataReader dataReader)
		{
			if(dataReader==null)
				return null;
			
			using (dataReader)
			{
				if (dataReader.Read())
				{			    	
					return DBC_FishingLevelTable.Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_FishingLevelTable::ConvertTo    Failed !!!"));
				return null;
			}
		}	
		
		/// <summary>
		/// A null reader gives an empty list, not null.
		/// </summary>
		static private List<DBC_FishingLevelTable> ConvertToList(IDataReader dataReader)
		{
			List<DBC_FishingLevelTable> list = new List<DBC_FishingLevelTable>();
			
			if(dataReader==null)
				return list;
			
			using (dataReader)
			{
				while(dataReader.Read())
				{
					list.Add( DBC_FishingLevelTable.Create(dataReader) );
				}
			}
			return list;
		}
		
		static private DBC_FishingLevelTable Create(IDataReader dataReader)
		{
			DBC_FishingLevelTable newData = new DBC_FishingLevelTable();
			// A NULL column leaves the property at its default of 0.
			if (!dataReader.IsDBNull(0))
			{
				newData.FishingLevel = dataReader.GetInt32(0);
			}
			if (!dataReader.IsDBNull(1))
			{
				newData.FishingExp = dataReader.GetInt32(1);
			}
			return newData;
		}
		
		/// <summary>
		/// Resets all static state so the next lookup opens the database again.
		/// </summary>
		static public void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// Takes no force flag, so every call clears and reloads.
		/// </summary>
		static public void LoadByEditor(byte[] bytes)
		{
			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(DBC_FishingLevelTable._QuotedTableName);
			if(RsSqliteDBMgr.Instance.ResisterDBFile(DBC_FishingLevelTable._QuotedTableName,bytes))
			{
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_FishingLevelTable ResisterDB Failed!!!");
			}
			// Disposed only after GetAll has copied every row into the cache.
			RsSqliteDBMgr.Instance.DisposeDB(DBC_FishingLevelTable._QuotedTableName);
		}
	}

}
