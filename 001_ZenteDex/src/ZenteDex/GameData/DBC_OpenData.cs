/*
 * Reads rows of the OpenData table from a database handle that RsSqliteDBMgr returns for that
 * table name, and keeps them in static caches shared by the whole process. GetData and GetAll(key)
 * read a dictionary from OpenDataId to rows, and run a filtered query only for keys not yet
 * cached. GetAll() loads the full table and rebuilds that dictionary from it. Create turns each
 * reader row into an object by column position. Clear resets all static state, and LoadByEditor
 * registers raw table bytes, fills the caches and then disposes the database again.
 */
using UnityEngine;

namespace ZenteDex.GameData
{
	public class DBC_OpenData : DBC_Base
	{
		/// <summary>
		/// Create reads columns by position in this order, from OpenDataId at index 0 to ZoneId at
		/// index 9. Reordering this string without also changing Create would put values into the
		/// wrong fields.
		/// </summary>
		public static string _ColumnNames                                = "OpenDataId,OpenType,Desc_Kor,Desc_Eng,Desc_Jpn,WorldId,CraftlistId,ItemId,ItemGroupId,ZoneId";
		public static string _QuotedTableName                            = "OpenData";

		public static string _KeyName        								= "OpenDataId";
		/// <summary>
		/// This flag is set after the first GetDB attempt even when that attempt returns null, so a
		/// failed lookup is not retried until Clear resets it.
		/// </summary>
		private static bool 					ms_InitDB;
		private static RsSqliteDB 				ms_DB;
		private static System.Collections.Generic.List<DBC_OpenData> 				ms_CashedList;
		/// <summary>
		/// Each OpenDataId maps to all rows with that id. An entry can hold an empty list when a
		/// keyed query matched nothing, and that empty result stays cached.
		/// </summary>
		private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_OpenData>> 	ms_CashedDic;
		public int OpenDataId { get; set; }
		public Ref_OpenType OpenType;
		public string Desc_Kor { get; set; }
		public string Desc_Eng { get; set; }
		public string Desc_Jpn { get; set; }
		public int WorldId { get; set; }
		public int CraftlistId { get; set; }
		public int ItemId { get; set; }
		public int ItemGroupId { get; set; }
		public int ZoneId { get; set; }

		/// <summary>
		/// Returns the description for RsLanguage.CurrentLanguage. Any language other than the
		/// three listed falls back to Desc_Eng.
		/// </summary>
		public string Desc {
			get {
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:	return this.Desc_Kor;
					case RsLanguage.eDefine._Eng:	return this.Desc_Eng;
					case RsLanguage.eDefine._Jpn:	return this.Desc_Jpn;
				}
				return this.Desc_Eng;
			}
		}

		/// <summary>
		/// Only OpenDataId, OpenType and Desc_Kor are printed. A null Desc_Kor leaves nothing after
		/// "Desc_Kor=".
		/// </summary>
		public override string ToString()
		{
			string result = "DBC_OpenData[";
			result += "OpenDataId=";
			result += this.OpenDataId.ToString();
			result += ", ";
			result += "OpenType=";
			result += this.OpenType.ToString();
			result += ", ";
			result += "Desc_Kor=";
			if (this.Desc_Kor != null)
			{
				result += this.Desc_Kor;
			}
			result += "]";
			return result;
		}

		protected static void InitDB()
		{
			if (!ms_InitDB)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_OpenData:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// Returns the first row of the keyed list, so when ids are duplicated the earliest row
		/// read wins. It returns null both when the database is unavailable and when no row
		/// matches.
		/// </summary>
		public static DBC_OpenData GetData(int key_OpenDataId, bool IsOutputLog = true)
		{
			System.Collections.Generic.List<DBC_OpenData> items = GetAll(key_OpenDataId);
			if(items != null && items.Count > 0)
			{
				return items[0];
			}

			if(IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenData::GetData(OpenDataId={0})  Failed!!!", key_OpenDataId));
			}
			return null;
		}

		public static System.Collections.Generic.List<DBC_OpenData> GetAll(int key_OpenDataId)
		{
			if(ms_CashedDic == null)
			{
				ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_OpenData>>();
			}

			// For example, GetAll(5) on an empty cache runs a query filtered by "OpenDataId=5" and
			// stores the result under 5, even if that result is empty. The next GetAll(5) returns
			// the same list object without querying.
			if(!ms_CashedDic.ContainsKey(key_OpenDataId))
			{
				InitDB();
				if(ms_DB != null)
				{
					string stmt = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_OpenDataId));
					var lists = ConvertToList( ms_DB.Execute(stmt) );
					ms_CashedDic.Add(key_OpenDataId, lists);
					return lists;
				}
			}
			else
			{
				return ms_CashedDic[key_OpenDataId];
			}

			// This point is reached only when the key is not cached and ms_DB is null. Nothing is
			// cached in that case, so every such call logs again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenData::GetAll(OpenDataId={0})  Failed!!!", key_OpenDataId));
			return null;
		}


		/// <summary>
		/// Loads the table once and replaces ms_CashedDic with a dictionary built from the full
		/// list. Any per-key entries cached earlier are discarded, so the two caches agree.
		/// </summary>
		public static System.Collections.Generic.List<DBC_OpenData> GetAll()
		{
			if(ms_CashedList == null)
			{
				InitDB();
				if(ms_DB != null)
				{
					string stmt = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList( ms_DB.Execute(stmt) );

					ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_OpenData>>();
					// Groups rows by id. For example, rows with ids 3, 3 and 7 give {3: [first,
					// second], 7: [third]}.
					foreach (var item in ms_CashedList)
					{
						if(!ms_CashedDic.ContainsKey(item.OpenDataId))
						{
							ms_CashedDic.Add(item.OpenDataId, new System.Collections.Generic.List<DBC_OpenData>());
						}
						ms_CashedDic[item.OpenDataId].Add(item);
					}

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenData::GetAll()"));
			return null;
		}

		/// <summary>
		/// Reads at most one row, and the using block disposes the reader either way. An empty
		/// result is logged and yields null.
		/// </summary>
		private static DBC_OpenData ConvertTo(System.Data.IDataReader dataReader)
		{
			if (dataReader == null)
				return null;

            using (dataReader)
			if (dataReader.Read())
            {
            	return DBC_OpenData.Create(dataReader);
            }
            else
            {
			    RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenData::ConvertTo    Failed !!!"));
            	return null;
            }
		}

		/// <summary>
		/// Reads every row into the list and disposes the reader. A null reader yields an empty
		/// list, not null.
		/// </summary>
		private static System.Collections.Generic.List<DBC_OpenData> ConvertToList(System.Data.IDataReader dataReader)
		{
			var result = new System.Collections.Generic.List<DBC_OpenData> ();
			if (dataReader == null)
				return result;

            using (dataReader)
            while (dataReader.Read())
            {
              	result.Add( DBC_OpenData.Create(dataReader) );
            }
			return result;
		}


		/// <summary>
		/// A NULL integer column leaves its field at 0, and OpenType at its zero value. A NULL text
		/// column becomes an empty string rather than null.
		/// </summary>
		private static DBC_OpenData Create(System.Data.IDataReader dataReader)
		{
			var item = new DBC_OpenData();
			if(!dataReader.IsDBNull(0)) item.OpenDataId = dataReader.GetInt32(0);
			if(!dataReader.IsDBNull(1)) item.OpenType = (Ref_OpenType)dataReader.GetInt32(1);
			{
			if(!dataReader.IsDBNull(2)) item.Desc_Kor = dataReader.GetString(2); else item.Desc_Kor = string.Empty;
			if(!dataReader.IsDBNull(3)) item.Desc_Eng = dataReader.GetString(3); else item.Desc_Eng = string.Empty;
			if(!dataReader.IsDBNull(4)) item.Desc_Jpn = dataReader.GetString(4); else item.Desc_Jpn = string.Empty;
			}
			if(!dataReader.IsDBNull(5)) item.WorldId = dataReader.GetInt32(5);
			if(!dataReader.IsDBNull(6)) item.CraftlistId = dataReader.GetInt32(6);
			if(!dataReader.IsDBNull(7)) item.ItemId = dataReader.GetInt32(7);
			if(!dataReader.IsDBNull(8)) item.ItemGroupId = dataReader.GetInt32(8);
			if(!dataReader.IsDBNull(9)) item.ZoneId = dataReader.GetInt32(9);
			return item;
		}





	    /// <summary>
	    /// Dropping the handle and clearing ms_InitDB makes the next lookup call GetDB again and
	    /// query afresh.
	    /// </summary>
	    public static void Clear()
	    {
	        ms_CashedList   = null;
	        ms_CashedDic    = null;
	        ms_DB           = null;
	        ms_InitDB       = false;
	    }

		/// <summary>
		/// With force false, the load is skipped as soon as ms_CashedDic exists, and a single keyed
		/// lookup is enough to create it.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if(!force && ms_CashedDic != null)
			{
				return;
			}

            // Clear runs before registration so that InitDB, reached through GetAll, fetches the
            // newly registered database instead of keeping an older handle.
            Clear();
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                // Fills both caches while the database is still registered. After the DisposeDB
                // below, rows loaded here are answered from memory.
                GetAll();
            }
            else
            {
				RsSqliteDBMgr.Instance.Log("DBC_OpenData ResisterDB Failed!!!");
			}

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
