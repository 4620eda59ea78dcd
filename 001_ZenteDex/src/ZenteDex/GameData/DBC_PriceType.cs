/*
 * Reads the PriceType table into static caches, using a database handle that RsSqliteDBMgr returns
 * for the table name. GetData and GetAll(key) serve rows from a dictionary keyed by Value, and
 * query only for keys seen for the first time. GetAll() loads every row and rebuilds that
 * dictionary. Name chooses one of three localized names, and Create fills each field, including
 * four icon strings, from reader columns by position. Clear and LoadByEditor reset and reload the
 * shared state.
 */
using UnityEngine;

namespace ZenteDex.GameData
{
	public class DBC_PriceType : DBC_Base
	{
		/// <summary>
		/// Create reads these columns by index, from Value at 0 through XLargeIcon at 8. Adding or
		/// moving a column here requires matching changes there.
		/// </summary>
		public static string _ColumnNames                                = "Value,Name_Kor,Name_Eng,Name_Jpn,AtlasType,SmallIcon,MediumIcon,LargeIcon,XLargeIcon";
		public static string _QuotedTableName                            = "PriceType";

		public static string _KeyName        								= "Value";
		/// <summary>
		/// Set after the first GetDB call even if that call returned null, so a missing database is
		/// not looked up again until Clear.
		/// </summary>
		private static bool 					ms_InitDB;
		private static RsSqliteDB 				ms_DB;
		private static System.Collections.Generic.List<DBC_PriceType> 				ms_CashedList;
		/// <summary>
		/// Maps Value to every row carrying it. Cached empty lists record keys that matched no row,
		/// and those keys are not re-queried.
		/// </summary>
		private static System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_PriceType>> 	ms_CashedDic;
		public int Value { get; set; }
		public string Name_Kor { get; set; }
		public string Name_Eng { get; set; }
		public string Name_Jpn { get; set; }
		public Type_AtlasType AtlasType;
		public string SmallIcon { get; set; }
		public string MediumIcon { get; set; }
		public string LargeIcon { get; set; }
		public string XLargeIcon { get; set; }

		/// <summary>
		/// Chooses the name for RsLanguage.CurrentLanguage. Any other language returns Name_Eng.
		/// </summary>
		public string Name {
			get {
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:	return this.Name_Kor;
					case RsLanguage.eDefine._Eng:	return this.Name_Eng;
					case RsLanguage.eDefine._Jpn:	return this.Name_Jpn;
				}
				return this.Name_Eng;
			}
		}

		/// <summary>
		/// Only Value, Name_Kor and Name_Eng are printed. Null names print as nothing after their
		/// labels.
		/// </summary>
		public override string ToString()
		{
			string result = "DBC_PriceType[";
			result += "Value=";
			result += this.Value.ToString();
			result += ", ";
			result += "Name_Kor=";
			if (this.Name_Kor != null)
			{
				result += this.Name_Kor;
			}
			result += ", ";
			result += "Name_Eng=";
			if (this.Name_Eng != null)
			{
				result += this.Name_Eng;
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
					RsSqliteDBMgr.Instance.Log("DBC_PriceType:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// Returns the first row for the key, so with duplicate Values the earliest row read is
		/// used. Null is returned both for no match and for an unavailable database.
		/// </summary>
		public static DBC_PriceType GetData(int key_Value, bool IsOutputLog = true)
		{
			System.Collections.Generic.List<DBC_PriceType> items = GetAll(key_Value);
			if(items != null && items.Count > 0)
			{
				return items[0];
			}

			if(IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_PriceType::GetData(Value={0})  Failed!!!", key_Value));
			}
			return null;
		}

		public static System.Collections.Generic.List<DBC_PriceType> GetAll(int key_Value)
		{
			if(ms_CashedDic == null)
			{
				ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_PriceType>>();
			}

			// For example, GetAll(4) on a fresh cache queries with "Value=4" and stores the list
			// under 4, even when it is empty. Any later GetAll(4) returns that stored list.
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

			// Only an uncached key without a database handle reaches this line. Nothing is cached,
			// so repeated calls keep logging.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_PriceType::GetAll(Value={0})  Failed!!!", key_Value));
			return null;
		}


		/// <summary>
		/// The first successful call builds a new dictionary from the full list, replacing any
		/// entries stored earlier by keyed lookups.
		/// </summary>
		public static System.Collections.Generic.List<DBC_PriceType> GetAll()
		{
			if(ms_CashedList == null)
			{
				InitDB();
				if(ms_DB != null)
				{
					string stmt = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList( ms_DB.Execute(stmt) );

					ms_CashedDic = new System.Collections.Generic.Dictionary<int, System.Collections.Generic.List<DBC_PriceType>>();
					// Groups the list by Value in read order. For example, Values 1, 5 and 5 give
					// {1: [first], 5: [second, third]}.
					foreach (var item in ms_CashedList)
					{
						if(!ms_CashedDic.ContainsKey(item.Value))
						{
							ms_CashedDic.Add(item.Value, new System.Collections.Generic.List<DBC_PriceType>());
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

			RsSqliteDBMgr.Instance.Log(string.Format("DBC_PriceType::GetAll()"));
			return null;
		}

		/// <summary>
		/// Reads one row at most and disposes the reader through using. When there is no row, it
		/// logs and returns null.
		/// </summary>
		private static DBC_PriceType ConvertTo(System.Data.IDataReader dataReader)
		{
			if (dataReader == null)
				return null;

            using (dataReader)
			if (dataReader.Read())
            {
            	return DBC_PriceType.Create(dataReader);
            }
            else
            {
			    RsSqliteDBMgr.Instance.Log(string.Format("DBC_PriceType::ConvertTo    Failed !!!"));
            	return null;
            }
		}

		/// <summary>
		/// Returns an empty list for a null reader or zero rows. The reader is disposed once all
		/// rows are read.
		/// </summary>
		private static System.Collections.Generic.List<DBC_PriceType> ConvertToList(System.Data.IDataReader dataReader)
		{
			var result = new System.Collections.Generic.List<DBC_PriceType> ();
			if (dataReader == null)
				return result;

            using (dataReader)
            while (dataReader.Read())
            {
              	result.Add( DBC_PriceType.Create(dataReader) );
            }
			return result;
		}


		/// <summary>
		/// A NULL Value stays 0 and a NULL AtlasType keeps its zero value. Each of the three names
		/// and four icon paths becomes an empty string when its column is NULL.
		/// </summary>
		private static DBC_PriceType Create(System.Data.IDataReader dataReader)
		{
			var item = new DBC_PriceType();
			if(!dataReader.IsDBNull(0)) item.Value = dataReader.GetInt32(0);
			{
			if(!dataReader.IsDBNull(1)) item.Name_Kor = dataReader.GetString(1); else item.Name_Kor = string.Empty;
			if(!dataReader.IsDBNull(2)) item.Name_Eng = dataReader.GetString(2); else item.Name_Eng = string.Empty;
			if(!dataReader.IsDBNull(3)) item.Name_Jpn = dataReader.GetString(3); else item.Name_Jpn = string.Empty;
			}
			if(!dataReader.IsDBNull(4)) item.AtlasType = (Type_AtlasType)dataReader.GetInt32(4);
			if(!dataReader.IsDBNull(5)) item.SmallIcon = dataReader.GetString(5); else item.SmallIcon = string.Empty;
			if(!dataReader.IsDBNull(6)) item.MediumIcon = dataReader.GetString(6); else item.MediumIcon = string.Empty;
			if(!dataReader.IsDBNull(7)) item.LargeIcon = dataReader.GetString(7); else item.LargeIcon = string.Empty;
			if(!dataReader.IsDBNull(8)) item.XLargeIcon = dataReader.GetString(8); else item.XLargeIcon = string.Empty;
			return item;
		}





	    /// <summary>
	    /// Resets both caches and the handle, and lets InitDB call GetDB again on the next lookup.
	    /// </summary>
	    public static void Clear()
	    {
	        ms_CashedList   = null;
	        ms_CashedDic    = null;
	        ms_DB           = null;
	        ms_InitDB       = false;
	    }

		/// <summary>
		/// With force false, an existing ms_CashedDic, even one built by a single keyed lookup,
		/// skips the reload.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if(!force && ms_CashedDic != null)
			{
				return;
			}

            // Clearing first makes the GetAll call below obtain the freshly registered database
            // rather than reuse an earlier handle.
            Clear();
            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
            if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
            {
                // Fills the list and the dictionary before DisposeDB runs below, so the loaded
                // rows remain in memory.
                GetAll();
            }
            else
            {
				RsSqliteDBMgr.Instance.Log("DBC_PriceType ResisterDB Failed!!!");
			}

            RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
