/*
 * Reads IconTagType rows from SQLite, each with an integer Value, a color ID and names in three
 * languages. It keeps them in static caches keyed by Value. Keyed lookups go through GetAll(int),
 * which queries and caches one Value at a time. GetAll() loads the whole table and regroups it
 * into the same dictionary. The handle comes from InitDB on first use. Clear forgets all state,
 * and LoadByEditor preloads the table from supplied bytes.
 */
using System;
using System.Data;
using System.Collections.Generic;
using UnityEngine;

namespace ZenteDex.GameData
{
	public class DBC_IconTagType : DBC_Base
	{
		public DBC_IconTagType()
		{
		}

		public static string _ColumnNames = "Value,ColorId,Name_Kor,Name_Eng,Name_Jpn";
		public static string _QuotedTableName = "IconTagType";
		public static string _KeyName = "Value";

		public Int32 Value { get; set; }
		public Int32 ColorId { get; set; }
		public String Name_Kor { get; set; }
		public String Name_Eng { get; set; }
		public String Name_Jpn { get; set; }
		/// <summary>
		/// Chooses a name by RsLanguage.CurrentLanguage. Unlisted languages return the English
		/// name.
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
		/// Prints Value, ColorId and the Korean name, e.g. DBC_IconTagType[Value=4, ColorId=2,
		/// Name_Kor=a]. The other names are left out.
		/// </summary>
		public override string ToString()
		{
			string dataText;
			dataText = "DBC_IconTagType[";
			dataText += "Value=";
			dataText += Value.ToString();
			dataText += ", ";
			dataText += "ColorId=";
			dataText += ColorId.ToString();
			dataText += ", ";
			dataText += "Name_Kor=";
			if (Name_Kor != null) { dataText += Name_Kor; }
			dataText += "]";
			return dataText;
		}


		/// <summary>
		/// Set by the first InitDB even when GetDB returned null, so no new attempt happens before
		/// Clear.
		/// </summary>
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;
		private static List<DBC_IconTagType> ms_CashedList = null;
		/// <summary>
		/// Value to rows with that Value. An empty list records that the Value was queried and had
		/// no rows.
		/// </summary>
		private static Dictionary<int, List<DBC_IconTagType>> ms_CashedDic = null;

		protected static void InitDB()
		{
			if (ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null) { RsSqliteDBMgr.Instance.Log("DBC_IconTagType:InitDB Failed!!!"); }
			}
		}

		/// <summary>
		/// First matching row, or null with an optional log line when no row is found.
		/// </summary>
		public static DBC_IconTagType GetData(int key_Value, bool IsOutputLog = true)
		{
			List<DBC_IconTagType> dataList = GetAll(key_Value);
			if (dataList != null && dataList.Count > 0)
			{
				return dataList[0];
			}
			if (IsOutputLog) { RsSqliteDBMgr.Instance.Log(string.Format("DBC_IconTagType::{0}(Value={1})  Failed!!!", "GetData", key_Value)); }
			return null;
		}

		public static List<DBC_IconTagType> GetAll(int key_Value)
		{
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_IconTagType>>();
			}
			// Only a Value missing from the dictionary triggers InitDB and a query. Cached Values,
			// including empty ones, are answered directly.
			if (ms_CashedDic.ContainsKey(key_Value) == false)
			{
				InitDB();

				if (ms_DB != null)
				{
					// Puts the integer straight into the condition, e.g. Value=4.
					String sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value));
					List<DBC_IconTagType> dataList = ConvertToList(ms_DB.Execute(sql));
					ms_CashedDic.Add(key_Value, dataList);
					return dataList;
				}
			}
			else
			{
				return ms_CashedDic[key_Value];
			}
			// Only reached without a handle. The failure is logged and not cached.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_IconTagType::{0}(Value={1})  Failed!!!", "GetAll", key_Value));
			return null;
		}

		public static List<DBC_IconTagType> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();

				if (ms_DB != null)
				{
					String sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(sql));
					// Discards entries from earlier keyed lookups and refills the dictionary from
					// the full table. Values absent from the table will be queried again later.
					ms_CashedDic = new Dictionary<int, List<DBC_IconTagType>>();
					foreach (DBC_IconTagType Data in ms_CashedList)
					{
						if (ms_CashedDic.ContainsKey(Data.Value) == false)
						{
							ms_CashedDic.Add(Data.Value, new List<DBC_IconTagType>());
						}
						ms_CashedDic[Data.Value].Add(Data);
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_IconTagType::{0}()", "GetAll"));
			return null;
		}

		/// <summary>
		/// Reads a single row and disposes the reader on both paths.
		/// </summary>
		private static DBC_IconTagType ConvertTo(IDataReader dataReader)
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
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_IconTagType::{0}    Failed !!!", "ConvertTo"));
				return null;
			}
		}

		/// <summary>
		/// Builds one object per row until the reader is exhausted, then disposes it.
		/// </summary>
		private static List<DBC_IconTagType> ConvertToList(IDataReader dataReader)
		{
			List<DBC_IconTagType> dataList = new List<DBC_IconTagType>();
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
		/// Integer columns keep 0 on null, and the three name columns become empty strings on null,
		/// so Name never returns null for a loaded row.
		/// </summary>
		private static DBC_IconTagType Create(IDataReader dataReader)
		{
			var Data = new DBC_IconTagType();
			if (!dataReader.IsDBNull(0)) { Data.Value = dataReader.GetInt32(0); }
			if (!dataReader.IsDBNull(1)) { Data.ColorId = dataReader.GetInt32(1); }
			if (dataReader.IsDBNull(2)) { Data.Name_Kor = string.Empty; } else { Data.Name_Kor = dataReader.GetString(2); }
			if (dataReader.IsDBNull(3)) { Data.Name_Eng = string.Empty; } else { Data.Name_Eng = dataReader.GetString(3); }
			if (dataReader.IsDBNull(4)) { Data.Name_Jpn = string.Empty; } else { Data.Name_Jpn = dataReader.GetString(4); }
			return Data;
		}

		/// <summary>
		/// Drops both caches and the handle, and allows InitDB to run again.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// When force is false and the dictionary exists, returns at once. Otherwise it clears the
		/// caches, disposes and re-registers this table's database from the bytes, caches all rows
		/// with GetAll(), and disposes the database again.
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
				DBC_IconTagType.GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_IconTagType ResisterDB Failed!!!");
			}

			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
