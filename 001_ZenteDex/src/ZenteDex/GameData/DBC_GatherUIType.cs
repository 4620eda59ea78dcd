/*
 * Reads GatherUIType rows, each pairing an integer Value with an icon sprite name, from SQLite and
 * keeps them in static caches. GetData and GetAll(int) look rows up by Value through a dictionary
 * that is filled one key at a time. GetAll() loads the full table and rebuilds that dictionary.
 * The database handle is fetched lazily by InitDB. Clear forgets it along with the caches, and
 * LoadByEditor preloads everything from raw bytes.
 */
using System;
using System.Data;
using System.Collections.Generic;
using UnityEngine;

namespace ZenteDex.GameData
{
	public class DBC_GatherUIType : DBC_Base
	{
		public DBC_GatherUIType()
		{
		}

		public static string _ColumnNames = "Value,IconSpriteName";
		public static string _QuotedTableName = "GatherUIType";
		public static string _KeyName = "Value";

		public Int32 Value { get; set; }
		public String IconSpriteName { get; set; }


		/// <summary>
		/// Output looks like DBC_GatherUIType[Value=3, IconSpriteName=x, ]. A null sprite name
		/// prints as nothing.
		/// </summary>
		public override string ToString()
		{
			string dataText;
			dataText = "DBC_GatherUIType[";
			dataText += "Value=";
			dataText += Value.ToString();
			dataText += ", ";
			dataText += "IconSpriteName=";
			if (IconSpriteName != null) { dataText += IconSpriteName; }
			dataText += ", ";
			dataText += "]";
			return dataText;
		}


		/// <summary>
		/// Once set, InitDB does not ask again, even if the handle it got was null. Only Clear
		/// resets it.
		/// </summary>
		private static bool ms_InitDB = false;
		private static RsSqliteDB ms_DB = null;
		private static List<DBC_GatherUIType> ms_CashedList = null;
		/// <summary>
		/// Each Value maps to all rows sharing it. The lists returned to callers are these cached
		/// instances.
		/// </summary>
		private static Dictionary<int, List<DBC_GatherUIType>> ms_CashedDic = null;

		protected static void InitDB()
		{
			if (ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null) { RsSqliteDBMgr.Instance.Log("DBC_GatherUIType:InitDB Failed!!!"); }
			}
		}

		/// <summary>
		/// Gives the first row for the Value, or null when none is found or the database is
		/// unavailable.
		/// </summary>
		public static DBC_GatherUIType GetData(int key_Value, bool IsOutputLog = true)
		{
			List<DBC_GatherUIType> dataList = GetAll(key_Value);
			if (dataList != null && dataList.Count > 0)
			{
				return dataList[0];
			}
			if (IsOutputLog) { RsSqliteDBMgr.Instance.Log(string.Format("DBC_GatherUIType::{0}(Value={1})  Failed!!!", "GetData", key_Value)); }
			return null;
		}

		public static List<DBC_GatherUIType> GetAll(int key_Value)
		{
			if (ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_GatherUIType>>();
			}
			// Empty results are stored too, so repeated lookups of an absent Value do not query
			// again.
			if (ms_CashedDic.ContainsKey(key_Value) == false)
			{
				InitDB();

				if (ms_DB != null)
				{
					// Builds a condition such as Value=3 from the integer key.
					String sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_Value));
					List<DBC_GatherUIType> dataList = ConvertToList(ms_DB.Execute(sql));
					ms_CashedDic.Add(key_Value, dataList);
					return dataList;
				}
			}
			else
			{
				return ms_CashedDic[key_Value];
			}
			// Reached only when the handle is null. Nothing is cached, so a later call repeats the
			// attempt.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_GatherUIType::{0}(Value={1})  Failed!!!", "GetAll", key_Value));
			return null;
		}

		public static List<DBC_GatherUIType> GetAll()
		{
			if (ms_CashedList == null)
			{
				InitDB();

				if (ms_DB != null)
				{
					String sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(sql));
					// Groups all rows by Value, replacing any dictionary built by earlier keyed
					// lookups.
					ms_CashedDic = new Dictionary<int, List<DBC_GatherUIType>>();
					foreach (DBC_GatherUIType Data in ms_CashedList)
					{
						if (ms_CashedDic.ContainsKey(Data.Value) == false)
						{
							ms_CashedDic.Add(Data.Value, new List<DBC_GatherUIType>());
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
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_GatherUIType::{0}()", "GetAll"));
			return null;
		}

		/// <summary>
		/// Consumes at most one row and always disposes the reader.
		/// </summary>
		private static DBC_GatherUIType ConvertTo(IDataReader dataReader)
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
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_GatherUIType::{0}    Failed !!!", "ConvertTo"));
				return null;
			}
		}

		/// <summary>
		/// Returns an empty list, not null, when the reader is null or yields no rows.
		/// </summary>
		private static List<DBC_GatherUIType> ConvertToList(IDataReader dataReader)
		{
			List<DBC_GatherUIType> dataList = new List<DBC_GatherUIType>();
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
		/// Column 0 is Value (0 if null) and column 1 is the sprite name (empty if null).
		/// </summary>
		private static DBC_GatherUIType Create(IDataReader dataReader)
		{
			var Data = new DBC_GatherUIType();
			if (!dataReader.IsDBNull(0)) { Data.Value = dataReader.GetInt32(0); }
			if (dataReader.IsDBNull(1)) { Data.IconSpriteName = string.Empty; } else { Data.IconSpriteName = dataReader.GetString(1); }
			return Data;
		}

		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// Skips work when force is false and the dictionary already exists. Otherwise it clears
		/// the caches, replaces the registered database with the given bytes, caches every row with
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
				DBC_GatherUIType.GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_GatherUIType ResisterDB Failed!!!");
			}

			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
