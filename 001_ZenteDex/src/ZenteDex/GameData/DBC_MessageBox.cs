using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Row type for the MessageBox table: message box texts by Ref_MessageBox id, with the box kind and
	/// button labels. Rows are cached statically after the first read.
	/// </summary>
	public class DBC_MessageBox : DBC_Base
	{
		public static string _ColumnNames = "String_ID,Name_Kor,Name_Eng,Name_Jpn,MessageBoxKind,IgnoreBackButton,TextOkYes,TextNo,TextCancel";
		public static string _QuotedTableName = "MessageBox";
		public static string _KeyName = "String_ID";
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		private static List<DBC_MessageBox> ms_CashedList;
		private static Dictionary<int, List<DBC_MessageBox>> ms_CashedDic;

		public int String_ID { get; set; }
		public string Name_Kor { get; set; }
		public string Name_Eng { get; set; }
		public string Name_Jpn { get; set; }
		public Type_MessageBoxKind MessageBoxKind;
		public bool IgnoreBackButton { get; set; }
		public string TextOkYes { get; set; }
		public string TextNo { get; set; }
		public string TextCancel { get; set; }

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
			return "DBC_MessageBox[String_ID=" + String_ID + "]";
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
					RsSqliteDBMgr.Instance.Log("DBC_MessageBox:InitDB Failed!!!");
				}
			}
		}

		public static DBC_MessageBox GetData(int key_String_ID, bool IsOutputLog = true)
		{
			List<DBC_MessageBox> items = GetAll(key_String_ID);
			if (items != null && items.Count > 0)
			{
				return items[0];
			}

			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_MessageBox::GetData(String_ID={0})  Failed!!!", key_String_ID));
			}
			return null;
		}

		/// <summary>
		/// Answers from the rows GetAll() cached; an unknown key gives an empty list.
		/// </summary>
		public static List<DBC_MessageBox> GetAll(int key_String_ID)
		{
			if (GetAll() == null)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_MessageBox::GetAll(String_ID={0})  Failed!!!", key_String_ID));
				return null;
			}

			List<DBC_MessageBox> items;
			return ms_CashedDic.TryGetValue(key_String_ID, out items) ? items : new List<DBC_MessageBox>();
		}

		/// <summary>
		/// Reads all rows once and indexes them by String_ID.
		/// </summary>
		public static List<DBC_MessageBox> GetAll()
		{
			if (ms_CashedList != null)
			{
				return ms_CashedList;
			}

			InitDB();
			if (ms_DB != null)
			{
				ms_CashedList = ConvertToList(ms_DB.Execute(RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null)));
				ms_CashedDic = new Dictionary<int, List<DBC_MessageBox>>();
				foreach (var item in ms_CashedList)
				{
					if (!ms_CashedDic.ContainsKey(item.String_ID))
					{
						ms_CashedDic.Add(item.String_ID, new List<DBC_MessageBox>());
					}
					ms_CashedDic[item.String_ID].Add(item);
				}
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log("DBC_MessageBox::GetAll()");
			return null;
		}

		private static List<DBC_MessageBox> ConvertToList(IDataReader dataReader)
		{
			var result = new List<DBC_MessageBox>();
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
		private static DBC_MessageBox Create(IDataReader dataReader)
		{
			var item = new DBC_MessageBox();
			if (!dataReader.IsDBNull(0)) item.String_ID = dataReader.GetInt32(0);
			item.Name_Kor = RsSqliteUtil.GetString(dataReader, 1);
			item.Name_Eng = RsSqliteUtil.GetString(dataReader, 2);
			item.Name_Jpn = RsSqliteUtil.GetString(dataReader, 3);
			if (!dataReader.IsDBNull(4)) item.MessageBoxKind = (Type_MessageBoxKind)dataReader.GetInt32(4);
			if (!dataReader.IsDBNull(5)) item.IgnoreBackButton = dataReader.GetBoolean(5);
			item.TextOkYes = RsSqliteUtil.GetString(dataReader, 6);
			item.TextNo = RsSqliteUtil.GetString(dataReader, 7);
			item.TextCancel = RsSqliteUtil.GetString(dataReader, 8);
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
				RsSqliteDBMgr.Instance.Log("DBC_MessageBox ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
