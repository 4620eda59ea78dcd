/*
 * Reads rows of the GameString SQLite table into objects that hold a numeric ID and three
 * localized strings, and serves them from static caches. A lookup by ID goes through GetAll(int),
 * which queries the table once per ID and keeps the resulting list. GetAll() reads the whole table
 * and rebuilds the per-ID dictionary from it. InitDB fetches the database handle on the first
 * query. Clear drops all cached state, and LoadByEditor fills the cache from a supplied database
 * image.
 */
using System;
using System.Data;
using System.Collections.Generic;
using UnityEngine;

namespace ZenteDex.GameData
{
	public class DBC_GameString : DBC_Base
	{
		public DBC_GameString()
		{
		}

		public static string _ColumnNames = "String_ID,Name_Kor,Name_Eng,Name_Jpn";
		public static string _QuotedTableName = "GameString";
		public static string _KeyName = "String_ID";

		public Int32 String_ID { get; set; }
		public String Name_Kor { get; set; }
		public String Name_Eng { get; set; }
		public String Name_Jpn { get; set; }
		/// <summary>
		/// Picks the text for RsLanguage.CurrentLanguage. Any language other than the three listed
		/// falls back to Name_Eng.
		/// </summary>
		public String Name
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
					default:
						return Name_Eng;
				}
			}
		}


		/// <summary>
		/// Prints the ID and the Korean and English text, e.g. DBC_GameString[String_ID=5,
		/// Name_Kor=a, Name_Eng=b]. The Japanese text is not included.
		/// </summary>
		public override string ToString()
		{
			string dataText;
			dataText = "DBC_GameString[";
			dataText += "String_ID=";
			dataText += String_ID.ToString();
			dataText += ", ";
			dataText += "Name_Kor=";
			if (Name_Kor != null) { dataText += Name_Kor; }
			dataText += ", ";
			dataText += "Name_Eng=";
			if (Name_Eng != null) { dataText += Name_Eng; }
			dataText += "]";
			return dataText;
		}


		/// <summary>
		/// Becomes true once InitDB has asked the manager for the handle, even if that returned
		/// null, so a failed fetch is not retried until Clear resets it.
		/// </summary>
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;
		private static List<DBC_GameString> ms_CashedList = null;
		/// <summary>
		/// Maps each ID to every row with that ID. An ID cached with an empty list is known to have
		/// no rows.
		/// </summary>
		private static Dictionary<int, List<DBC_GameString>> ms_CashedDic = null;

		protected static void InitDB()
		{
			if (ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null) { RsSqliteDBMgr.Instance.Log("DBC_GameString:InitDB Failed!!!"); }
			}
		}

		/// <summary>
		/// Returns the first row in the ID's list. Returns null when that list is null or empty,
		/// and logs it unless IsOutputLog is false.
		/// </summary>
		public static DBC_GameString GetData(int key_String_ID, bool IsOutputLog = true)
		{
			List<DBC_GameString> dataList = GetAll(key_String_ID);
			if (dataList != null && dataList.Count > 0)
			{
				return dataList[0];
			}
			if (IsOutputLog) { RsSqliteDBMgr.Instance.Log(string.Format("DBC_GameString::{0}(String_ID={1})  Failed!!!", "GetData", key_String_ID)); }
			return null;
		}

		public static List<DBC_GameString> GetAll(int key_String_ID)
		{
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_GameString>>();
			}
			// A queried ID is cached even when its result is empty, so a missing ID reaches the
			// database only once. When the handle is null nothing is cached, and the next call
			// tries again.
			if (ms_CashedDic.ContainsKey(key_String_ID) == false)
			{
				InitDB();

				if (ms_DB != null)
				{
					// The key is formatted straight into the condition, e.g. ID 5 gives
					// String_ID=5.
					String sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_String_ID));
					List<DBC_GameString> dataList = ConvertToList(ms_DB.Execute(sql));
					ms_CashedDic.Add(key_String_ID, dataList);
					return dataList;
				}
			}
			else
			{
				return ms_CashedDic[key_String_ID];
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_GameString::{0}(String_ID={1})  Failed!!!", "GetAll", key_String_ID));
			return null;
		}

		public static List<DBC_GameString> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();

				if (ms_DB != null)
				{
					String sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(sql));
					// Replaces the per-ID dictionary, so entries cached earlier by GetAll(int) are
					// discarded. IDs absent from the table are not in the new dictionary and are
					// queried again on lookup.
					ms_CashedDic = new Dictionary<int, List<DBC_GameString>>();
					foreach (DBC_GameString Data in ms_CashedList)
					{
						if (ms_CashedDic.ContainsKey(Data.String_ID) == false)
						{
							ms_CashedDic.Add(Data.String_ID, new List<DBC_GameString>());
						}
						ms_CashedDic[Data.String_ID].Add(Data);
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_GameString::{0}()", "GetAll"));
			return null;
		}

		/// <summary>
		/// Reads only the first row and disposes the reader in both outcomes. Returns null when
		/// there is no row.
		/// </summary>
		private static DBC_GameString ConvertTo(IDataReader dataReader)
		{
			if (dataReader == null)
			{
				return null;
			}
			using (dataReader)
			{
				if (dataReader.Read())
				{
					return Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_GameString::{0}    Failed !!!", "ConvertTo"));
				return null;
			}
		}

		private static List<DBC_GameString> ConvertToList(IDataReader dataReader)
		{
			List<DBC_GameString> dataList = new List<DBC_GameString>();
			if (dataReader == null)
			{
				return dataList;
			}
			using (dataReader)
			{
				while (dataReader.Read())
				{
					dataList.Add(Create(dataReader));
				}
			}
			return dataList;
		}

		/// <summary>
		/// Reads columns by position in _ColumnNames order. A null ID stays 0, and null strings
		/// become empty strings.
		/// </summary>
		private static DBC_GameString Create(IDataReader dataReader)
		{
			var Data = new DBC_GameString();
			if (!dataReader.IsDBNull(0)) { Data.String_ID = dataReader.GetInt32(0); }
			if (dataReader.IsDBNull(1)) { Data.Name_Kor = string.Empty; } else { Data.Name_Kor = dataReader.GetString(1); }
			if (dataReader.IsDBNull(2)) { Data.Name_Eng = string.Empty; } else { Data.Name_Eng = dataReader.GetString(2); }
			if (dataReader.IsDBNull(3)) { Data.Name_Jpn = string.Empty; } else { Data.Name_Jpn = dataReader.GetString(3); }
			return Data;
		}

		/// <summary>
		/// After this, the next query fetches the handle from RsSqliteDBMgr again.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// With force false, returns early once the dictionary exists, which is already the case
		/// after any GetAll(int) call. Otherwise it drops the cache, registers the bytes as this
		/// table's database, loads every row through GetAll(), and then disposes the database.
		/// </summary>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			if (!force && ms_CashedDic != null)
			{
				return;
			}
			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);

			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				DBC_GameString.GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_GameString ResisterDB Failed!!!");
			}

			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
