/*
 * Reads rows of the OpenTooltipType table through RsSqliteDBMgr into static caches: a full list,
 * and a dictionary from Value to the rows holding it. Lookups by key fill the dictionary one key
 * at a time with filtered queries, while GetAll() loads everything and rebuilds the dictionary.
 * Clear resets the caches and the handle, and LoadByEditor uses it before registering new table
 * bytes, loading all rows and disposing the database.
 */
using UnityEngine;

namespace ZenteDex.GameData
{
	public class DBC_OpenTooltipType : DBC_Base
	{
		/// <summary>
		/// Create reads columns by index in exactly this order (Value 0, Desc 1, AtlasType 2,
		/// MediumIcon 3), so this string and Create must change together.
		/// </summary>
		public static string _ColumnNames                                = "Value,Desc,AtlasType,MediumIcon";
		public static string _QuotedTableName                            = "OpenTooltipType";

		public static string _KeyName        								= "Value";
		/// <summary>
		/// Becomes true after the first GetDB call whether or not that call succeeded, which stops
		/// repeated GetDB attempts until Clear runs.
		/// </summary>
		private static bool 					ms_InitDB;
		private static RsSqliteDB 				ms_DB;
		private static System.Collections.Generic.List<DBC_OpenTooltipType> 				ms_CashedList;
		/// <summary>
		/// A key found here is never queried again, even if its cached list is empty because no row
		/// matched.
		/// </summary>
		private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_OpenTooltipType>> 	ms_CashedDic;
		public int Value { get; set; }
		public string Desc { get; set; }
		public Type_AtlasType AtlasType;
		public string MediumIcon { get; set; }

		/// <summary>
		/// MediumIcon is not included. A null Desc prints as nothing after "Desc=".
		/// </summary>
		public override string ToString()
		{
			string result = "DBC_OpenTooltipType[";
			result += "Value=";
			result += this.Value.ToString();
			result += ", ";
			result += "Desc=";
			if (this.Desc != null)
			{
				result += this.Desc;
			}
			result += ", ";
			result += "AtlasType=";
			result += this.AtlasType.ToString();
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
					RsSqliteDBMgr.Instance.Log("DBC_OpenTooltipType:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// Takes the first row for the key, so when Value is duplicated the first row read is
		/// returned. A null result does not distinguish a missing row from an unavailable database.
		/// </summary>
		public static DBC_OpenTooltipType GetData(int key_Value, bool IsOutputLog = true)
		{
			System.Collections.Generic.List<DBC_OpenTooltipType> items = GetAll(key_Value);
			if(items != null && items.Count > 0)
			{
				return items[0];
			}

			if(IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenTooltipType::GetData(Value={0})  Failed!!!", key_Value));
			}
			return null;
		}

		public static System.Collections.Generic.List<DBC_OpenTooltipType> GetAll(int key_Value)
		{
			if(ms_CashedDic == null)
			{
				ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_OpenTooltipType>>();
			}

			// For example, GetAll(2) runs a query filtered by "Value=2" once and caches whatever
			// comes back, including an empty list.
			if(!ms_CashedDic.ContainsKey(key_Value))
			{
				InitDB();
				if(ms_DB != null)
				{
					string stmt = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value));
					var lists = ConvertToList( ms_DB.Execute(stmt) );
					ms_CashedDic.Add(key_Value, lists);
					return lists;
				}
			}
			else
			{
				return ms_CashedDic[key_Value];
			}

			// Only an uncached key with no database handle gets here. No entry is stored, so later
			// calls for the same key log again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenTooltipType::GetAll(Value={0})  Failed!!!", key_Value));
			return null;
		}


		/// <summary>
		/// On the first successful call, the dictionary is rebuilt from the full list, which
		/// replaces entries added earlier by keyed lookups.
		/// </summary>
		public static System.Collections.Generic.List<DBC_OpenTooltipType> GetAll()
		{
			if(ms_CashedList == null)
			{
				InitDB();
				if(ms_DB != null)
				{
					string stmt = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList( ms_DB.Execute(stmt) );

					ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_OpenTooltipType>>();
					// Rows sharing a Value are collected into one list in read order. For example,
					// Values 1, 1 and 4 give {1: [first, second], 4: [third]}.
					foreach (var item in ms_CashedList)
					{
						if(!ms_CashedDic.ContainsKey(item.Value))
						{
							ms_CashedDic.Add(item.Value, new System.Collections.Generic.List<DBC_OpenTooltipType>());
						}
						ms_CashedDic[item.Value].Add(item);
					}

					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenTooltipType::GetAll()"));
			return null;
		}

		/// <summary>
		/// Returns only the first row and disposes the reader through using. No rows gives a log
		/// entry and null.
		/// </summary>
		private static DBC_OpenTooltipType ConvertTo(System.Data.IDataReader dataReader)
		{
			if (dataReader == null)
				return null;

            using (dataReader)
			if (dataReader.Read())
            {
            	return DBC_OpenTooltipType.Create(dataReader);
            }
            else
            {
			    RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenTooltipType::ConvertTo    Failed !!!"));
            	return null;
            }
		}

		/// <summary>
		/// Always returns a list, which is empty when the reader is null or has no rows. The reader
		/// is disposed after the last row.
		/// </summary>
		private static System.Collections.Generic.List<DBC_OpenTooltipType> ConvertToList(System.Data.IDataReader dataReader)
		{
			var result = new System.Collections.Generic.List<DBC_OpenTooltipType> ();
			if (dataReader == null)
				return result;

            using (dataReader)
            while (dataReader.Read())
            {
              	result.Add( DBC_OpenTooltipType.Create(dataReader) );
            }
			return result;
		}


		/// <summary>
		/// A NULL Value stays 0 and a NULL AtlasType stays at its zero value. NULL Desc and
		/// MediumIcon become empty strings.
		/// </summary>
		private static DBC_OpenTooltipType Create(System.Data.IDataReader dataReader)
		{
			var item = new DBC_OpenTooltipType();
			if(!dataReader.IsDBNull(0)) item.Value = dataReader.GetInt32(0);
			if(!dataReader.IsDBNull(1)) item.Desc = dataReader.GetString(1); else item.Desc = string.Empty;
			if(!dataReader.IsDBNull(2)) item.AtlasType = (Type_AtlasType)dataReader.GetInt32(2);
			if(!dataReader.IsDBNull(3)) item.MediumIcon = dataReader.GetString(3); else item.MediumIcon = string.Empty;
			return item;
		}





	    /// <summary>
	    /// After this, the next lookup goes back to RsSqliteDBMgr for the handle and re-queries.
	    /// </summary>
	    public static void Clear()
	    {
	        ms_CashedList   = null;
	        ms_CashedDic    = null;
	        ms_DB           = null;
	        ms_InitDB       = false;
	    }

		/// <summary>
		/// When force is false and any dictionary exists, even one built by a single keyed lookup,
		/// nothing is reloaded.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if(!force && ms_CashedDic != null)
			{
				return;
			}

            Clear();
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                // Loads every row into the caches before the database is disposed below, so those
                // rows remain available from memory.
                GetAll();
            }
            else
            {
				RsSqliteDBMgr.Instance.Log("DBC_OpenTooltipType ResisterDB Failed!!!");
			}

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
