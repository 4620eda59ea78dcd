/*
 * Maps rows of the FarmData SQLite table onto DBC_FarmData objects and keeps them in static
 * caches. GetData and GetAll(key) query one FarmId on demand and remember each result list by key.
 * GetAll() reads the whole table once and rebuilds the key dictionary from it. Every lookup goes
 * through InitDB, which asks RsSqliteDBMgr for the database handle once, and then through
 * ConvertToList and Create, which read columns by their position in _ColumnNames. Clear resets all
 * static fields, and LoadByEditor uses it to reload the table from a byte array.
 */
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	public class DBC_FarmData : DBC_Base
	{
		/// <summary>
		/// Set by the first InitDB call whether or not a handle was found, so a missing database is
		/// not looked up again until Clear resets it.
		/// </summary>
		private static bool ms_InitDB;
		/// <summary>
		/// Handle used by both GetAll overloads. It stays null when RsSqliteDBMgr has no database
		/// for the table, and then every uncached lookup returns null.
		/// </summary>
		private static RsSqliteDB ms_DB;
		/// <summary>
		/// Whole table in read order. It is null until GetAll() succeeds, and being non-null marks
		/// that the full load has happened.
		/// </summary>
		private static List<DBC_FarmData> ms_CashedList;
		/// <summary>
		/// Maps FarmId to its matching rows. Single-key lookups add entries one at a time,
		/// including empty lists for ids with no row. GetAll() replaces the whole dictionary with
		/// one grouped from the full table.
		/// </summary>
		private static Dictionary<int, List<DBC_FarmData>> ms_CashedDic;
		public Type_FarmType FarmType;
		public Type_MakeType MakeType;
		public Type_GatherFarmType GatherFarmType;
		public Ref_GatherUIType GatherUIType;
		public Type_AtlasType AtlasType;
		public Ref_PriceType BuyPriceType;
		public Ref_PriceType PassPriceType;
		/// <summary>
		/// The array fields hold pipe-separated column values that Create splits and parses. They
		/// keep the zero-length arrays from the constructor when the column is null or empty.
		/// </summary>
		public int[] OpenDataIdArray;
		public int[] OpenValueArray;
		public string[] IsPassArray;
		public int[] GetItemIdArray;
		public int[] GetItemValueArray;
		public int[] RareItemIdArray;
		public int[] RareItemValueArray;
		public int[] RareItemRateArray;
		public int[] HBRewHeartCntListArray;
		public float[] HBRewHeartCntRateListArray;
		public int[] HBRewItemIdListArray;
		public int[] HBRewItemCntListArray;
		public float[] HBRewItemRateListArray;

        /// <summary>
        /// Starting every array at length zero means a row whose list column is null or empty still
        /// gives callers an array to read instead of null.
        /// </summary>
        public DBC_FarmData() {
            OpenDataIdArray = new int[0];
            OpenValueArray = new int[0];
            IsPassArray = new string[0];
            GetItemIdArray = new int[0];
            GetItemValueArray = new int[0];
            RareItemIdArray = new int[0];
            RareItemValueArray = new int[0];
            RareItemRateArray = new int[0];
            HBRewHeartCntListArray = new int[0];
            HBRewHeartCntRateListArray = new float[0];
            HBRewItemIdListArray = new int[0];
            HBRewItemCntListArray = new int[0];
            HBRewItemRateListArray = new float[0];
        }
		/// <summary>
		/// Create reads columns by index, so this order fixes the meaning of each index: FarmId is
		/// 0, OpenDataId is 17 and SortIndex is 44. Adding or moving a name here needs the same
		/// change to the indices in Create.
		/// </summary>
		public static string _ColumnNames = "FarmId,FarmType,MakeType,GatherFarmType,GatherUIType,GatherUIGroup,ItemId,ResId,IconId,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,FarmCnt,OpenDataId,OpenValue,LifeCnt,BuyPriceType,BuyPriceValue,IsPass,PassPriceType,PassPriceValue,GrowthTime,GrowthDivideTime,UserExp,GetItemId,GetItemValue,GetRareItemEffect,RareItemCnt,RareItemId,RareItemValue,RareItemRate,RareItemRateMax,IsHeartBalloon,HBRewHeartRate,HBRewHeartCntList,HBRewHeartCntRateList,HBRewItemIdList,HBRewItemCntList,HBRewItemRateList,IsShow,SortIndex";
		public static string _QuotedTableName = "FarmData";
		public static string _KeyName = "FarmId";
		public int FarmId { get; set; }
		public int GatherUIGroup { get; set; }
		public int ItemId { get; set; }
		public string ResId { get; set; }
		public string IconId { get; set; }
		public string Name_Kor { get; set; }
		public string Name_Eng { get; set; }
		public string Name_Jpn { get; set; }
		public string Desc_Kor { get; set; }
		public string Desc_Eng { get; set; }
		public string Desc_Jpn { get; set; }
		public int FarmCnt { get; set; }
		public int LifeCnt { get; set; }
		public int BuyPriceValue { get; set; }
		public int PassPriceValue { get; set; }
		public int GrowthTime { get; set; }
		public int GrowthDivideTime { get; set; }
		public int UserExp { get; set; }
		public bool GetRareItemEffect { get; set; }
		public int RareItemCnt { get; set; }
		public int RareItemRateMax { get; set; }
		public bool IsHeartBalloon { get; set; }
		public float HBRewHeartRate { get; set; }
		public bool IsShow { get; set; }
		public int SortIndex { get; set; }

		/// <summary>
		/// Picks the name column for RsLanguage.CurrentLanguage. Any language other than Korean,
		/// English or Japanese falls back to the English text.
		/// </summary>
		public string Name
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor: return Name_Kor;
					case RsLanguage.eDefine._Eng: return Name_Eng;
					case RsLanguage.eDefine._Jpn: return Name_Jpn;
					default: return Name_Eng;
				}
			}
		}

		/// <summary>
		/// Uses the same language selection as Name, with English as the fallback.
		/// </summary>
		public string Desc
		{
			get
			{
				switch (RsLanguage.CurrentLanguage)
				{
					case RsLanguage.eDefine._Kor: return Desc_Kor;
					case RsLanguage.eDefine._Eng: return Desc_Eng;
					case RsLanguage.eDefine._Jpn: return Desc_Jpn;
					default: return Desc_Eng;
				}
			}
		}

		/// <summary>
		/// Prints only the key and two type fields, not the whole row.
		/// </summary>
		public override string ToString()
		{
			string ret = "DBC_FarmData[";
			ret += "FarmId="; ret += FarmId.ToString();
			ret += ", ";
			ret += "FarmType="; ret += FarmType.ToString();
			ret += ", ";
			ret += "MakeType="; ret += MakeType.ToString();
			ret += "]";
			return ret;
		}

		/// <summary>
		/// \~korean
		/// DB관련 초기화
		/// (GetData함수를 호출하면 1회 호출됨)
		/// \~english 
		/// </summary>
		protected static void InitDB()
		{
			// ms_InitDB is set even when GetDB returns null, so a failed lookup is logged once and
			// later calls keep the null handle.
			if (!ms_InitDB)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
				ms_InitDB = true;
				if (ms_DB == null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_FarmData:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// \~korean
		/// 테이블 데이터를 조회한다.(1row)
		/// \~english 
		/// </summary>
		/// <param name="key_FarmId"></param>
		/// <param name="IsOutputLog">Console창에 Log출력여부를 결정한다.</param>
		/// <returns>
		/// 성공:data
		/// 실패:null
		/// </returns>
		public static DBC_FarmData GetData(int key_FarmId, bool IsOutputLog = true)
		{
			// Returns the first row for the key. A null list (no database) and an empty list (no
			// such FarmId) both lead to null.
			List<DBC_FarmData> list = GetAll(key_FarmId);
			if(list != null && list.Count>0)
			{
				return list[0];
			}
			if(IsOutputLog)
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_FarmData::GetData(FarmId={0})  Failed!!!", key_FarmId));
			return null;
		}

		/// <summary>
		/// \~korean
		/// 테이블 데이터를 조회한다.(n rows)
		/// \~english 
		/// </summary>
		/// <param name="key_FarmId"></param>
		/// <returns>
		/// 성공:data
		/// 실패:null
		/// </returns>
		public static List<DBC_FarmData> GetAll(int key_FarmId)
		{
			// Created lazily here so single-key lookups work before, or without, a full GetAll().
			if(ms_CashedDic == null)
			{
				ms_CashedDic = new Dictionary<int, List<DBC_FarmData>>();
			}
			// A cached entry is returned even when it is an empty list, so an id with no row is
			// queried only once.
			if(!ms_CashedDic.ContainsKey(key_FarmId))
			{
				InitDB();
				if (ms_DB != null)
				{
					// The condition is built from the key as text; for example, key 12 gives
					// FarmId=12.
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_FarmId));
					List<DBC_FarmData> list = ConvertToList(ms_DB.Execute(sql));
					// Caching happens only when the database was present. When it is missing, the
					// method falls through to the log below and returns null without caching
					// anything.
					ms_CashedDic.Add(key_FarmId, list);
					return list;
				}
			}
			else
			{
				return ms_CashedDic[key_FarmId];
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_FarmData::GetAll(FarmId={0})  Failed!!!", key_FarmId));
			return null;
		}

		/// <summary>
		/// \~korean
		/// 테이블 데이터를 조회한다.(All)
		/// \~english 
		/// </summary>
		/// <returns>
		/// 성공:datas
		/// 실패:null
		/// </returns>
		public static List<DBC_FarmData> GetAll()
		{
			// Only the first successful call queries the database; later calls return the same
			// list instance from the cache.
			if(ms_CashedList == null)
			{
				InitDB();
				if (ms_DB != null)
				{
					string sql = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null);
					ms_CashedList = ConvertToList(ms_DB.Execute(sql));
					// The dictionary is rebuilt from the full result, which drops entries from
					// earlier single-key lookups. Rows sharing a FarmId are grouped in read order,
					// so GetData returns the first one read. An id with no row gets no entry here,
					// so a later GetAll(key) for it still queries the database.
					ms_CashedDic = new Dictionary<int, List<DBC_FarmData>>();
					foreach(DBC_FarmData data in ms_CashedList)
					{
						if(!ms_CashedDic.ContainsKey(data.FarmId))
						{
							ms_CashedDic.Add(data.FarmId, new List<DBC_FarmData>());
						}
						ms_CashedDic[data.FarmId].Add(data);
					}
					return ms_CashedList;
				}
			}
			else
			{
				return ms_CashedList;
			}
			// Reached only when the database handle is null. ms_CashedList stays null, so a later
			// call after Clear tries the query again.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_FarmData::GetAll()"));
			return null;
		}

		/// <summary>
		/// \~korean
		/// 테이블 데이터를 조회한다.(1row)
		/// \~english 
		/// </summary>
		/// <returns>
		/// 성공:DBC_FarmData
		/// 실패:null
		/// </returns>
		private static DBC_FarmData ConvertTo(IDataReader dataReader)
		{
			// Reads at most the first row. The using block disposes the reader on every path,
			// including when no row is found.
			if (dataReader == null) return null;
			using (dataReader)
			{
				if (dataReader.Read())
				{
					return Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_FarmData::ConvertTo    Failed !!!"));
				return null;
			}
		}

		/// <summary>
		/// \~korean
		/// 테이블 데이터를 조회한다.(n rows)
		/// \~english 
		/// </summary>
		/// <returns>
		/// 성공:List&lt;DBC_FarmData&gt;
		/// 실패:빈 List
		/// </returns>
		private static List<DBC_FarmData> ConvertToList(IDataReader dataReader)
		{
			// A null reader gives an empty list rather than null, and GetAll(key) caches that
			// empty list as the result for the key.
			List<DBC_FarmData> list = new List<DBC_FarmData>();
			if (dataReader == null) return list;
			using (dataReader)
			{
				// The using block disposes the reader once Create has turned every row into an
				// object.
				while (dataReader.Read())
					list.Add(Create(dataReader));
			}
			return list;
		}

		/// <summary>
		/// \~korean
		/// 테이블 데이터를 조회한다.(1row)
		/// \~english 
		/// </summary>
		/// <returns>
		/// DBC_FarmData
		/// </returns>
		private static DBC_FarmData Create(IDataReader dataReader)
		{
			// Null numeric and flag columns leave the field at its default (0, false or the enum's
			// zero value), while null text columns become string.Empty.
			DBC_FarmData ret = new DBC_FarmData();
			if(!dataReader.IsDBNull(0)) ret.FarmId = (int)dataReader.GetInt32(0);
			if(!dataReader.IsDBNull(1)) ret.FarmType = (Type_FarmType)dataReader.GetInt32(1);
			if(!dataReader.IsDBNull(2)) ret.MakeType = (Type_MakeType)dataReader.GetInt32(2);
			if(!dataReader.IsDBNull(3)) ret.GatherFarmType = (Type_GatherFarmType)dataReader.GetInt32(3);
			if(!dataReader.IsDBNull(4)) ret.GatherUIType = (Ref_GatherUIType)dataReader.GetInt32(4);
			if(!dataReader.IsDBNull(5)) ret.GatherUIGroup = (int)dataReader.GetInt32(5);
			if(!dataReader.IsDBNull(6)) ret.ItemId = (int)dataReader.GetInt32(6);
			if(dataReader.IsDBNull(7)) ret.ResId = string.Empty;
			else ret.ResId = dataReader.GetString(7);
			if(dataReader.IsDBNull(8)) ret.IconId = string.Empty;
			else ret.IconId = dataReader.GetString(8);
			if(!dataReader.IsDBNull(9)) ret.AtlasType = (Type_AtlasType)dataReader.GetInt32(9);
			if(dataReader.IsDBNull(10)) ret.Name_Kor = string.Empty;
			else ret.Name_Kor = dataReader.GetString(10);
			if(dataReader.IsDBNull(11)) ret.Name_Eng = string.Empty;
			else ret.Name_Eng = dataReader.GetString(11);
			if(dataReader.IsDBNull(12)) ret.Name_Jpn = string.Empty;
			else ret.Name_Jpn = dataReader.GetString(12);
			if(dataReader.IsDBNull(13)) ret.Desc_Kor = string.Empty;
			else ret.Desc_Kor = dataReader.GetString(13);
			if(dataReader.IsDBNull(14)) ret.Desc_Eng = string.Empty;
			else ret.Desc_Eng = dataReader.GetString(14);
			if(dataReader.IsDBNull(15)) ret.Desc_Jpn = string.Empty;
			else ret.Desc_Jpn = dataReader.GetString(15);
			if(!dataReader.IsDBNull(16)) ret.FarmCnt = (int)dataReader.GetInt32(16);
			// List columns hold values joined by '|'. IsDBNull is checked first, so GetString is
			// never called on a null column. For example, "3|5|7" becomes [3, 5, 7]. A segment
			// that int.Parse cannot read, such as the empty one in "3||7", throws out of Create.
			string OpenDataId = string.Empty;
				if(dataReader.IsDBNull(17) || dataReader.GetString(17).Length == 0) OpenDataId = string.Empty;
				else {
					OpenDataId = dataReader.GetString(17);
					string[] splits = OpenDataId.Split('|');
					int count = (int)splits.Length;
					ret.OpenDataIdArray = new int[count];
					for(int i = 0; i < count; i++)
					{
						int temp = int.Parse(splits[i]);
						ret.OpenDataIdArray[i] = temp;
					}
				}
			string OpenValue = string.Empty;
				if(dataReader.IsDBNull(18) || dataReader.GetString(18).Length == 0) OpenValue = string.Empty;
				else {
					OpenValue = dataReader.GetString(18);
					string[] splits = OpenValue.Split('|');
					int count = (int)splits.Length;
					ret.OpenValueArray = new int[count];
					for(int i = 0; i < count; i++)
					{
						int temp = int.Parse(splits[i]);
						ret.OpenValueArray[i] = temp;
					}
				}
			if(!dataReader.IsDBNull(19)) ret.LifeCnt = (int)dataReader.GetInt32(19);
			if(!dataReader.IsDBNull(20)) ret.BuyPriceType = (Ref_PriceType)dataReader.GetInt32(20);
			if(!dataReader.IsDBNull(21)) ret.BuyPriceValue = (int)dataReader.GetInt32(21);
			// Unlike the other list columns, only null is checked here and the segments stay as
			// text. An empty string therefore gives a one-element array holding an empty string.
			string IsPass = string.Empty;
				if(dataReader.IsDBNull(22)) IsPass = string.Empty;
				else {
					IsPass = dataReader.GetString(22);
					string[] splits = IsPass.Split('|');
					int count = (int)splits.Length;
					ret.IsPassArray = new string[count];
					for(int i = 0; i < count; i++)
					{
						string temp = splits[i];
						ret.IsPassArray[i] = temp;
					}
				}
			if(!dataReader.IsDBNull(23)) ret.PassPriceType = (Ref_PriceType)dataReader.GetInt32(23);
			if(!dataReader.IsDBNull(24)) ret.PassPriceValue = (int)dataReader.GetInt32(24);
			if(!dataReader.IsDBNull(25)) ret.GrowthTime = (int)dataReader.GetInt32(25);
			if(!dataReader.IsDBNull(26)) ret.GrowthDivideTime = (int)dataReader.GetInt32(26);
			if(!dataReader.IsDBNull(27)) ret.UserExp = (int)dataReader.GetInt32(27);
			string GetItemId = string.Empty;
				if(dataReader.IsDBNull(28) || dataReader.GetString(28).Length == 0) GetItemId = string.Empty;
				else {
					GetItemId = dataReader.GetString(28);
					string[] splits = GetItemId.Split('|');
					int count = (int)splits.Length;
					ret.GetItemIdArray = new int[count];
					for(int i = 0; i < count; i++)
					{
						int temp = int.Parse(splits[i]);
						ret.GetItemIdArray[i] = temp;
					}
				}
			string GetItemValue = string.Empty;
				if(dataReader.IsDBNull(29) || dataReader.GetString(29).Length == 0) GetItemValue = string.Empty;
				else {
					GetItemValue = dataReader.GetString(29);
					string[] splits = GetItemValue.Split('|');
					int count = (int)splits.Length;
					ret.GetItemValueArray = new int[count];
					for(int i = 0; i < count; i++)
					{
						int temp = int.Parse(splits[i]);
						ret.GetItemValueArray[i] = temp;
					}
				}
			if(!dataReader.IsDBNull(30)) ret.GetRareItemEffect = (bool)dataReader.GetBoolean(30);
			if(!dataReader.IsDBNull(31)) ret.RareItemCnt = (int)dataReader.GetInt32(31);
			string RareItemId = string.Empty;
				if(dataReader.IsDBNull(32) || dataReader.GetString(32).Length == 0) RareItemId = string.Empty;
				else {
					RareItemId = dataReader.GetString(32);
					string[] splits = RareItemId.Split('|');
					int count = (int)splits.Length;
					ret.RareItemIdArray = new int[count];
					for(int i = 0; i < count; i++)
					{
						int temp = int.Parse(splits[i]);
						ret.RareItemIdArray[i] = temp;
					}
				}
			string RareItemValue = string.Empty;
				if(dataReader.IsDBNull(33) || dataReader.GetString(33).Length == 0) RareItemValue = string.Empty;
				else {
					RareItemValue = dataReader.GetString(33);
					string[] splits = RareItemValue.Split('|');
					int count = (int)splits.Length;
					ret.RareItemValueArray = new int[count];
					for(int i = 0; i < count; i++)
					{
						int temp = int.Parse(splits[i]);
						ret.RareItemValueArray[i] = temp;
					}
				}
			string RareItemRate = string.Empty;
				if(dataReader.IsDBNull(34) || dataReader.GetString(34).Length == 0) RareItemRate = string.Empty;
				else {
					RareItemRate = dataReader.GetString(34);
					string[] splits = RareItemRate.Split('|');
					int count = (int)splits.Length;
					ret.RareItemRateArray = new int[count];
					for(int i = 0; i < count; i++)
					{
						int temp = int.Parse(splits[i]);
						ret.RareItemRateArray[i] = temp;
					}
				}
			if(!dataReader.IsDBNull(35)) ret.RareItemRateMax = (int)dataReader.GetInt32(35);
			if(!dataReader.IsDBNull(36)) ret.IsHeartBalloon = (bool)dataReader.GetBoolean(36);
			// Read directly with GetFloat, unlike the rate lists below, which are parsed from
			// text.
			if(!dataReader.IsDBNull(37)) ret.HBRewHeartRate = (float)dataReader.GetFloat(37);
			string HBRewHeartCntList = string.Empty;
				if(dataReader.IsDBNull(38) || dataReader.GetString(38).Length == 0) HBRewHeartCntList = string.Empty;
				else {
					HBRewHeartCntList = dataReader.GetString(38);
					string[] splits = HBRewHeartCntList.Split('|');
					int count = (int)splits.Length;
					ret.HBRewHeartCntListArray = new int[count];
					for(int i = 0; i < count; i++)
					{
						int temp = int.Parse(splits[i]);
						ret.HBRewHeartCntListArray[i] = temp;
					}
				}
			// These rates are parsed with float.Parse, which uses the current culture, so the
			// decimal separator in the stored text has to match it.
			string HBRewHeartCntRateList = string.Empty;
				if(dataReader.IsDBNull(39) || dataReader.GetString(39).Length == 0) HBRewHeartCntRateList = string.Empty;
				else {
					HBRewHeartCntRateList = dataReader.GetString(39);
					string[] splits = HBRewHeartCntRateList.Split('|');
					int count = (int)splits.Length;
					ret.HBRewHeartCntRateListArray = new float[count];
					for(int i = 0; i < count; i++)
					{
						float temp = float.Parse(splits[i]);
						ret.HBRewHeartCntRateListArray[i] = temp;
					}
				}
			string HBRewItemIdList = string.Empty;
				if(dataReader.IsDBNull(40) || dataReader.GetString(40).Length == 0) HBRewItemIdList = string.Empty;
				else {
					HBRewItemIdList = dataReader.GetString(40);
					string[] splits = HBRewItemIdList.Split('|');
					int count = (int)splits.Length;
					ret.HBRewItemIdListArray = new int[count];
					for(int i = 0; i < count; i++)
					{
						int temp = int.Parse(splits[i]);
						ret.HBRewItemIdListArray[i] = temp;
					}
				}
			string HBRewItemCntList = string.Empty;
				if(dataReader.IsDBNull(41) || dataReader.GetString(41).Length == 0) HBRewItemCntList = string.Empty;
				else {
					HBRewItemCntList = dataReader.GetString(41);
					string[] splits = HBRewItemCntList.Split('|');
					int count = (int)splits.Length;
					ret.HBRewItemCntListArray = new int[count];
					for(int i = 0; i < count; i++)
					{
						int temp = int.Parse(splits[i]);
						ret.HBRewItemCntListArray[i] = temp;
					}
				}
			string HBRewItemRateList = string.Empty;
				if(dataReader.IsDBNull(42) || dataReader.GetString(42).Length == 0) HBRewItemRateList = string.Empty;
				else {
					HBRewItemRateList = dataReader.GetString(42);
					string[] splits = HBRewItemRateList.Split('|');
					int count = (int)splits.Length;
					ret.HBRewItemRateListArray = new float[count];
					for(int i = 0; i < count; i++)
					{
						float temp = float.Parse(splits[i]);
						ret.HBRewItemRateListArray[i] = temp;
					}
				}
			if(!dataReader.IsDBNull(43)) ret.IsShow = (bool)dataReader.GetBoolean(43);
			if(!dataReader.IsDBNull(44)) ret.SortIndex = (int)dataReader.GetInt32(44);
			return ret;
		}

		/// <summary>
		/// 모든 정적 변수 초기화
		/// </summary>
		public static void Clear()
		{
			// Dropping the handle and resetting ms_InitDB makes the next lookup ask RsSqliteDBMgr
			// for the database again, and the null caches force fresh queries.
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		/// <summary>
		/// DB초기화한다.
		/// </summary>
		/// <param name="bytes">New load bytes array</param>
		/// <param name="force">load변수의 데이터가 존재해도 무시하고 reload하는옵션</param>
		public static void LoadByEditor(byte[] bytes, bool force = true)
		{
			// With force false, any existing dictionary stops the reload, including one that holds
			// only single-key results from GetAll(key).
			if (!force && ms_CashedDic != null)
			{
				return;
			}
			Clear();
			// Disposed before registering so the bytes replace any database already held under the
			// table name.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				// Filling both caches here keeps the rows available from memory after the database
				// is disposed below.
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_FarmData ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}		
	}
}
