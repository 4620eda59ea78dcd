/*
 * Reads GroupItemData rows, which tie an item ID and grade to an item group, from SQLite and
 * caches them statically by group ID. A group can hold several rows, so GetAll(int) returns the
 * whole group while GetData returns only its first row. GetAll() reads the full table once and
 * regroups it into the dictionary. InitDB supplies the handle lazily, Clear resets every cache and
 * the handle, and LoadByEditor fills the cache from a database image.
 */
using System;
using System.Data;
using System.Collections.Generic;
using UnityEngine;

namespace ZenteDex.GameData
{
	public class DBC_GroupItemData : DBC_Base
	{
		public DBC_GroupItemData()
		{
		}

		public static string _ColumnNames = "ItemGroupId,ItemId,Grade";
		public static string _QuotedTableName = "GroupItemData";
		public static string _KeyName = "ItemGroupId";

		public Int32 ItemGroupId { get; set; }
		public Int32 ItemId { get; set; }
		public Int32 Grade { get; set; }


		/// <summary>
		/// Example output: DBC_GroupItemData[ItemGroupId=7, ItemId=100, Grade=2].
		/// </summary>
		public override string ToString()
		{
			string dataText;
			dataText = "DBC_GroupItemData[";
			dataText += "ItemGroupId=";
			dataText += ItemGroupId.ToString();
			dataText += ", ";
			dataText += "ItemId=";
			dataText += ItemId.ToString();
			dataText += ", ";
			dataText += "Grade=";
			dataText += Grade.ToString();
			dataText += "]";
			return dataText;
		}


		/// <summary>
		/// Stays true after the first InitDB, whether or not a handle was obtained, until Clear
		/// runs.
		/// </summary>
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;
		private static List<DBC_GroupItemData> ms_CashedList = null;
		/// <summary>
		/// Keyed by ItemGroupId. Each list holds every item row of that group, in reader order.
		/// </summary>
		private static Dictionary<int, List<DBC_GroupItemData>> ms_CashedDic = null;

		protected static void InitDB()
		{
			if (ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null) { RsSqliteDBMgr.Instance.Log("DBC_GroupItemData:InitDB Failed!!!"); }
			}
		}

		/// <summary>
		/// Returns only the first row of the group. Use GetAll(int) to get every item in it.
		/// </summary>
		public static DBC_GroupItemData GetData(int key_ItemGroupId, bool IsOutputLog = true)
		{
			List<DBC_GroupItemData> dataList = GetAll(key_ItemGroupId);
			if (dataList != null && dataList.Count > 0)
			{
				return dataList[0];
			}
			if (IsOutputLog) { RsSqliteDBMgr.Instance.Log(string.Format("DBC_GroupItemData::{0}(ItemGroupId={1})  Failed!!!", "GetData", key_ItemGroupId)); }
			return null;
		}

		public static List<DBC_GroupItemData> GetAll(int key_ItemGroupId)
		{
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_GroupItemData>>();
			}
			// Every queried group is stored, including one with no rows, so the database is asked
			// at most once per group while the handle exists.
			if (ms_CashedDic.ContainsKey(key_ItemGroupId) == false)
			{
				InitDB();

				if (ms_DB != null)
				{
					// The condition reads ItemGroupId=7 for key 7.
					String sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_ItemGroupId));
					List<DBC_GroupItemData> dataList = ConvertToList(ms_DB.Execute(sql));
					ms_CashedDic.Add(key_ItemGroupId, dataList);
					return dataList;
				}
			}
			else
			{
				return ms_CashedDic[key_ItemGroupId];
			}
			// Reached only when no handle is available, and nothing is cached in that case.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_GroupItemData::{0}(ItemGroupId={1})  Failed!!!", "GetAll", key_ItemGroupId));
			return null;
		}

		public static List<DBC_GroupItemData> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();

				if (ms_DB != null)
				{
					String sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(sql));
					// Rows (group 7, item 100), (7, 101) and (8, 200) give 7 mapping to items 100
					// and 101, and 8 mapping to 200. Any earlier per-group entries are replaced.
					ms_CashedDic = new Dictionary<int, List<DBC_GroupItemData>>();
					foreach (DBC_GroupItemData Data in ms_CashedList)
					{
						if (ms_CashedDic.ContainsKey(Data.ItemGroupId) == false)
						{
							ms_CashedDic.Add(Data.ItemGroupId, new List<DBC_GroupItemData>());
						}
						ms_CashedDic[Data.ItemGroupId].Add(Data);
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_GroupItemData::{0}()", "GetAll"));
			return null;
		}

		/// <summary>
		/// Turns the first row into an object and disposes the reader whether a row exists or not.
		/// </summary>
		private static DBC_GroupItemData ConvertTo(IDataReader dataReader)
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
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_GroupItemData::{0}    Failed !!!", "ConvertTo"));
				return null;
			}
		}

		/// <summary>
		/// Always returns a list. It is empty when the reader is null or has no rows.
		/// </summary>
		private static List<DBC_GroupItemData> ConvertToList(IDataReader dataReader)
		{
			List<DBC_GroupItemData> dataList = new List<DBC_GroupItemData>();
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
		/// Each integer column stays 0 when the database value is null.
		/// </summary>
		private static DBC_GroupItemData Create(IDataReader dataReader)
		{
			var Data = new DBC_GroupItemData();
			if (!dataReader.IsDBNull(0)) { Data.ItemGroupId = dataReader.GetInt32(0); }
			if (!dataReader.IsDBNull(1)) { Data.ItemId = dataReader.GetInt32(1); }
			if (!dataReader.IsDBNull(2)) { Data.Grade = dataReader.GetInt32(2); }
			return Data;
		}

		/// <summary>
		/// Resets everything, so the next lookup re-fetches the handle and re-queries.
		/// </summary>
		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// With force false, an existing dictionary stops the reload, and keyed lookups alone
		/// create one. Otherwise it registers the bytes, loads all rows into the cache via
		/// GetAll(), and disposes the database afterwards.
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
				DBC_GroupItemData.GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_GroupItemData ResisterDB Failed!!!");
			}

			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
