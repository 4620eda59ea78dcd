using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Row type for the RewardType table: reward kinds by Ref_RewardType value, with names and icons.
	/// Rows are cached statically after the first read.
	/// </summary>
	public class DBC_RewardType : DBC_Base
	{
		public static string _ColumnNames = "Value,Name_Kor,Name_Eng,Name_Jpn,AtlasType,SmallIcon,LargeIcon";
		public static string _QuotedTableName = "RewardType";
		public static string _KeyName = "Value";
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		private static List<DBC_RewardType> ms_CashedList;
		private static Dictionary<int, List<DBC_RewardType>> ms_CashedDic;

		public int Value { get; set; }
		public string Name_Kor { get; set; }
		public string Name_Eng { get; set; }
		public string Name_Jpn { get; set; }
		public Type_AtlasType AtlasType;
		public string SmallIcon { get; set; }
		public string LargeIcon { get; set; }

		public string Name
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor:	return Name_Kor;
					case RsLanguage.eDefine._Jpn:	return Name_Jpn;
				}
				return Name_Eng;
			}
		}

		public override string ToString()
		{
			return "DBC_RewardType[Value=" + Value + "]";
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
					RsSqliteDBMgr.Instance.Log("DBC_RewardType:InitDB Failed!!!");
				}
			}
		}

		public static DBC_RewardType GetData(int key_Value, bool IsOutputLog = true)
		{
			List<DBC_RewardType> items = GetAll(key_Value);
			if (items != null && items.Count > 0)
			{
				return items[0];
			}

			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_RewardType::GetData(Value={0})  Failed!!!", key_Value));
			}
			return null;
		}

		/// <summary>
		/// Answers from the rows GetAll() cached; an unknown key gives an empty list.
		/// </summary>
		public static List<DBC_RewardType> GetAll(int key_Value)
		{
			if (GetAll() == null)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_RewardType::GetAll(Value={0})  Failed!!!", key_Value));
				return null;
			}

			List<DBC_RewardType> items;
			return ms_CashedDic.TryGetValue(key_Value, out items) ? items : new List<DBC_RewardType>();
		}

		/// <summary>
		/// Reads all rows once and indexes them by Value.
		/// </summary>
		public static List<DBC_RewardType> GetAll()
		{
			if (ms_CashedList != null)
			{
				return ms_CashedList;
			}

			InitDB();
			if (ms_DB != null)
			{
				ms_CashedList = ConvertToList(ms_DB.Execute(RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null)));
				ms_CashedDic = new Dictionary<int, List<DBC_RewardType>>();
				foreach (var item in ms_CashedList)
				{
					if (!ms_CashedDic.ContainsKey(item.Value))
					{
						ms_CashedDic.Add(item.Value, new List<DBC_RewardType>());
					}
					ms_CashedDic[item.Value].Add(item);
				}
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log("DBC_RewardType::GetAll()");
			return null;
		}

		private static List<DBC_RewardType> ConvertToList(IDataReader dataReader)
		{
			var result = new List<DBC_RewardType>();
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
		private static DBC_RewardType Create(IDataReader dataReader)
		{
			var item = new DBC_RewardType();
			if (!dataReader.IsDBNull(0)) item.Value = dataReader.GetInt32(0);
			item.Name_Kor = RsSqliteUtil.GetString(dataReader, 1);
			item.Name_Eng = RsSqliteUtil.GetString(dataReader, 2);
			item.Name_Jpn = RsSqliteUtil.GetString(dataReader, 3);
			if (!dataReader.IsDBNull(4)) item.AtlasType = (Type_AtlasType)dataReader.GetInt32(4);
			item.SmallIcon = RsSqliteUtil.GetString(dataReader, 5);
			item.LargeIcon = RsSqliteUtil.GetString(dataReader, 6);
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
				RsSqliteDBMgr.Instance.Log("DBC_RewardType ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
