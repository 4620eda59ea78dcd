/*
 * Gives static, cached access to the OpenType table through a handle from RsSqliteDBMgr. Keyed
 * lookups query one Value at a time and store the result in a dictionary. GetAll() reads the whole
 * table into a list and regroups it into that dictionary. Create maps reader columns to fields by
 * position. Clear and LoadByEditor reset the cache, and LoadByEditor also refills it from supplied
 * table bytes.
 */
using UnityEngine;

namespace ZenteDex.GameData
{
	public class DBC_OpenType : DBC_Base
	{
		/// <summary>
		/// Create relies on this order (Value 0, AtlasType 1, MediumIcon 2). Changing it alone
		/// would mismatch the fields.
		/// </summary>
		public static string _ColumnNames                                = "Value,AtlasType,MediumIcon";
		public static string _QuotedTableName                            = "OpenType";

		public static string _KeyName        								= "Value";
		/// <summary>
		/// Marks that GetDB has been tried. It stays true after a null result, so no further
		/// attempt is made before Clear.
		/// </summary>
		private static bool 					ms_InitDB;
		private static RsSqliteDB 				ms_DB;
		private static System.Collections.Generic.List<DBC_OpenType> 				ms_CashedList;
		/// <summary>
		/// Keyed by Value. Empty lists from queries that matched nothing are kept, so the same key
		/// is not queried twice.
		/// </summary>
		private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_OpenType>> 	ms_CashedDic;
		public int Value { get; set; }
		public Type_AtlasType AtlasType;
		public string MediumIcon { get; set; }

		/// <summary>
		/// Prints all three columns. A null MediumIcon prints as nothing.
		/// </summary>
		public override string ToString()
		{
			string result = "DBC_OpenType[";
			result += "Value=";
			result += this.Value.ToString();
			result += ", ";
			result += "AtlasType=";
			result += this.AtlasType.ToString();
			result += ", ";
			result += "MediumIcon=";
			if (this.MediumIcon != null)
			{
				result += this.MediumIcon;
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
					RsSqliteDBMgr.Instance.Log("DBC_OpenType:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// Returns the first row of the keyed list, so duplicates after it are ignored. Null means
		/// either no match or no database.
		/// </summary>
		public static DBC_OpenType GetData(int key_Value, bool IsOutputLog = true)
		{
			System.Collections.Generic.List<DBC_OpenType> items = GetAll(key_Value);
			if(items != null && items.Count > 0)
			{
				return items[0];
			}

			if(IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenType::GetData(Value={0})  Failed!!!", key_Value));
			}
			return null;
		}

		public static System.Collections.Generic.List<DBC_OpenType> GetAll(int key_Value)
		{
			if(ms_CashedDic == null)
			{
				ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_OpenType>>();
			}

			// For example, the first GetAll(9) queries with "Value=9" and caches the resulting
			// list under 9. The second call returns that cached list.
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

			// Reached when the key is uncached and ms_DB is null. Nothing is stored, so each retry
			// logs again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenType::GetAll(Value={0})  Failed!!!", key_Value));
			return null;
		}


		/// <summary>
		/// Replaces any dictionary filled by earlier keyed lookups with one grouped from the
		/// complete list.
		/// </summary>
		public static System.Collections.Generic.List<DBC_OpenType> GetAll()
		{
			if(ms_CashedList == null)
			{
				InitDB();
				if(ms_DB != null)
				{
					string stmt = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList( ms_DB.Execute(stmt) );

					ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_OpenType>>();
					// Rows with equal Value share one list in read order. For example, 0, 2 and 2
					// give {0: [first], 2: [second, third]}.
					foreach (var item in ms_CashedList)
					{
						if(!ms_CashedDic.ContainsKey(item.Value))
						{
							ms_CashedDic.Add(item.Value, new System.Collections.Generic.List<DBC_OpenType>());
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

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenType::GetAll()"));
			return null;
		}

		/// <summary>
		/// Returns the first row only and disposes the reader in all cases. An empty reader logs
		/// and returns null.
		/// </summary>
		private static DBC_OpenType ConvertTo(System.Data.IDataReader dataReader)
		{
			if (dataReader == null)
				return null;

            using (dataReader)
			if (dataReader.Read())
            {
            	return DBC_OpenType.Create(dataReader);
            }
            else
            {
			    RsSqliteDBMgr.Instance.Log(string.Format("DBC_OpenType::ConvertTo    Failed !!!"));
            	return null;
            }
		}

		/// <summary>
		/// The result is empty, not null, for a null reader. The using block disposes the reader
		/// after all rows are read.
		/// </summary>
		private static System.Collections.Generic.List<DBC_OpenType> ConvertToList(System.Data.IDataReader dataReader)
		{
			var result = new System.Collections.Generic.List<DBC_OpenType> ();
			if (dataReader == null)
				return result;

            using (dataReader)
            while (dataReader.Read())
            {
              	result.Add( DBC_OpenType.Create(dataReader) );
            }
			return result;
		}


		/// <summary>
		/// NULL integers leave Value at 0 and AtlasType at its zero value. A NULL MediumIcon
		/// becomes an empty string.
		/// </summary>
		private static DBC_OpenType Create(System.Data.IDataReader dataReader)
		{
			var item = new DBC_OpenType();
			if(!dataReader.IsDBNull(0)) item.Value = dataReader.GetInt32(0);
			if(!dataReader.IsDBNull(1)) item.AtlasType = (Type_AtlasType)dataReader.GetInt32(1);
			if(!dataReader.IsDBNull(2)) item.MediumIcon = dataReader.GetString(2); else item.MediumIcon = string.Empty;
			return item;
		}





	    /// <summary>
	    /// Forces the next access to fetch the handle from RsSqliteDBMgr again and rebuild the
	    /// caches by querying.
	    /// </summary>
	    public static void Clear()
	    {
	        ms_CashedList   = null;
	        ms_CashedDic    = null;
	        ms_DB           = null;
	        ms_InitDB       = false;
	    }

		/// <summary>
		/// A non-forced call returns early when ms_CashedDic exists, including one created by a
		/// single keyed lookup.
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
                // Reads all rows into the caches while the database is registered. They stay in
                // memory after DisposeDB below.
                GetAll();
            }
            else
            {
				RsSqliteDBMgr.Instance.Log("DBC_OpenType ResisterDB Failed!!!");
			}

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
