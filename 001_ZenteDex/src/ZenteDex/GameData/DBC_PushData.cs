using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Row type for the PushData table: notification texts by Ref_PushData value. Rows are cached
	/// statically after the first read.
	/// </summary>
	public class DBC_PushData : DBC_Base
	{
		public static string _ColumnNames = "Value,PushTitle_Kor,PushTitle_Eng,PushTitle_Jpn,PushDesc_Kor,PushDesc_Eng,PushDesc_Jpn";
		public static string _QuotedTableName = "PushData";
		public static string _KeyName = "Value";
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		private static List<DBC_PushData> ms_CashedList;
		private static Dictionary<int, List<DBC_PushData>> ms_CashedDic;

		public int Value { get; set; }
		public string PushTitle_Kor { get; set; }
		public string PushTitle_Eng { get; set; }
		public string PushTitle_Jpn { get; set; }
		public string PushDesc_Kor { get; set; }
		public string PushDesc_Eng { get; set; }
		public string PushDesc_Jpn { get; set; }

		public string PushTitle
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:	return PushTitle_Kor;
					case RsLanguage.eDefine._Jpn:	return PushTitle_Jpn;
				}
				return PushTitle_Eng;
			}
		}

		public string PushDesc
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:	return PushDesc_Kor;
					case RsLanguage.eDefine._Jpn:	return PushDesc_Jpn;
				}
				return PushDesc_Eng;
			}
		}

		public override string ToString()
		{
			return "DBC_PushData[Value=" + Value + "]";
		}

		/// <summary>
		/// Sets ms_InitDB even on failure, so a missing database is not looked up again until Clear
		/// runs.
		/// </summary>
		protected static void InitDB()
		{
			if (!ms_InitDB)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_PushData:InitDB Failed!!!");
				}
			}
		}

		public static DBC_PushData GetData(int key_Value, bool IsOutputLog = true)
		{
			List<DBC_PushData> items = GetAll(key_Value);
			if (items != null && items.Count > 0)
			{
				return items[0];
			}

			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_PushData::GetData(Value={0})  Failed!!!", key_Value));
			}
			return null;
		}

		/// <summary>
		/// Answers from the rows GetAll() cached; an unknown key gives an empty list.
		/// </summary>
		public static List<DBC_PushData> GetAll(int key_Value)
		{
			if (GetAll() == null)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_PushData::GetAll(Value={0})  Failed!!!", key_Value));
				return null;
			}

			List<DBC_PushData> items;
			return ms_CashedDic.TryGetValue(key_Value, out items) ? items : new List<DBC_PushData>();
		}

		/// <summary>
		/// Reads all rows once and indexes them by Value.
		/// </summary>
		public static List<DBC_PushData> GetAll()
		{
			if (ms_CashedList != null)
			{
				return ms_CashedList;
			}

			InitDB();
			if (ms_DB != null)
			{
				ms_CashedList = ConvertToList(ms_DB.Execute(RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null)));
				ms_CashedDic = new Dictionary<int, List<DBC_PushData>>();
				foreach (var item in ms_CashedList)
				{
					if (!ms_CashedDic.ContainsKey(item.Value))
					{
						ms_CashedDic.Add(item.Value, new List<DBC_PushData>());
					}
					ms_CashedDic[item.Value].Add(item);
				}
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log("DBC_PushData::GetAll()");
			return null;
		}

		private static List<DBC_PushData> ConvertToList(IDataReader dataReader)
		{
			var result = new List<DBC_PushData>();
			if (dataReader == null)
				return result;

			using (dataReader)
			while (dataReader.Read())
			{
				result.Add(Create(dataReader));
			}
			return result;
		}

		/// <summary>
		/// NULL number columns keep zero, NULL text becomes string.Empty and NULL lists empty arrays.
		/// </summary>
		private static DBC_PushData Create(IDataReader dataReader)
		{
			var item = new DBC_PushData();
			if (!dataReader.IsDBNull(0)) item.Value = dataReader.GetInt32(0);
			item.PushTitle_Kor = RsSqliteUtil.GetString(dataReader, 1);
			item.PushTitle_Eng = RsSqliteUtil.GetString(dataReader, 2);
			item.PushTitle_Jpn = RsSqliteUtil.GetString(dataReader, 3);
			item.PushDesc_Kor = RsSqliteUtil.GetString(dataReader, 4);
			item.PushDesc_Eng = RsSqliteUtil.GetString(dataReader, 5);
			item.PushDesc_Jpn = RsSqliteUtil.GetString(dataReader, 6);
			return item;
		}

		public static void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// force false keeps an existing cache. Otherwise the bytes are registered, all rows are
		/// cached, and the database is disposed again.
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
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_PushData ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
