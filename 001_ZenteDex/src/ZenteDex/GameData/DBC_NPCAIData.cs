/*
 * Static read-only access to NPC AI rows stored in an SQLite table. On the first GetAll call,
 * every row is read through RsSqliteDBMgr, turned into objects by Create, and cached both as a
 * list and grouped by AIGroupID. After that, GetAll(key) and GetData are answered only from that
 * cache. Clear empties the cache so the next read goes back to the database. LoadByEditor
 * registers new database bytes, fills the cache, and then disposes the database again.
 */
using System.Collections.Generic;
using System.Data;

namespace ZenteDex.GameData
{
	/// <summary>
	/// Row type for the NPCAIData table: NPC AI entries of a group (keyed by group): move, go-to-target
	/// and talk behaviour. Rows are cached statically after the first read.
	/// </summary>
	public class DBC_NPCAIData : DBC_Base
	{
		/// <summary>
		/// Selection column order. Create reads the columns by position in this same order, from 0
		/// to 35, so adding or moving a column means changing both places.
		/// </summary>
		public static string _ColumnNames = "AIID,AIGroupID,AIDes,IsStartType,AIType,Move_Point_TileCoord_X,Move_Point_TileCoord_Y,Move_ArriveText_Kor,Move_ArriveText_Eng,Move_ArriveText_Jpn,Move_ArriveRestTime,Move_Anim_Names,Move_NextAIID,Move_TouchLinkAIID,ToTarget_Obj_ItemID,ToTarget_ArriveText_Kor,ToTarget_ArriveText_Eng,ToTarget_ArriveText_Jpn,ToTarget_ArriveRestTime,ToTarget_NextAIID,NoTarget_NextAIID,Totarget_TouchLinkAIID,Talk_AskText_Kor,Talk_AskText_Eng,Talk_AskText_Jpn,ReplyCount,Talk_ReplyTextList_Kor,Talk_ReplyTextList_Eng,Talk_ReplyTextList_Jpn,Talk_Reply_AI_Id_List,Talk_RestTime,Talk_NoReplyAIID,IsAttatchCamera,CameraOffset_X,CameraOffset_Y,ZoomFactor";
		public static string _QuotedTableName = "NPCAIData";
		public static string _KeyName = "AIGroupID";
		/// <summary>
		/// Set by InitDB once it has tried the lookup, and reset only by Clear.
		/// </summary>
		private static bool ms_InitDB;
		private static RsSqliteDB ms_DB;
		/// <summary>
		/// ms_CashedList holds all rows in read order. ms_CashedDic holds the same objects grouped
		/// by AIGroupID. GetAll fills both together, and Clear empties both together.
		/// </summary>
		private static List<DBC_NPCAIData> ms_CashedList;
		private static Dictionary<int, List<DBC_NPCAIData>> ms_CashedDic;

		public int AIID { get; set; }
		public int AIGroupID { get; set; }
		public string AIDes { get; set; }
		public bool IsStartType { get; set; }
		public int AIType { get; set; }
		public int Move_Point_TileCoord_X { get; set; }
		public int Move_Point_TileCoord_Y { get; set; }
		public string Move_ArriveText_Kor { get; set; }
		public string Move_ArriveText_Eng { get; set; }
		public string Move_ArriveText_Jpn { get; set; }
		public float Move_ArriveRestTime { get; set; }
		/// <summary>
		/// List columns are stored as public arrays, not properties. RsSqliteUtil parses them from
		/// a single column each.
		/// </summary>
		public string[] Move_Anim_NamesArray;
		public int Move_NextAIID { get; set; }
		public int Move_TouchLinkAIID { get; set; }
		public int ToTarget_Obj_ItemID { get; set; }
		public string ToTarget_ArriveText_Kor { get; set; }
		public string ToTarget_ArriveText_Eng { get; set; }
		public string ToTarget_ArriveText_Jpn { get; set; }
		public float ToTarget_ArriveRestTime { get; set; }
		public int ToTarget_NextAIID { get; set; }
		public int NoTarget_NextAIID { get; set; }
		public int Totarget_TouchLinkAIID { get; set; }
		public string Talk_AskText_Kor { get; set; }
		public string Talk_AskText_Eng { get; set; }
		public string Talk_AskText_Jpn { get; set; }
		public int ReplyCount { get; set; }
		public string[] Talk_ReplyTextList_KorArray;
		public string[] Talk_ReplyTextList_EngArray;
		public string[] Talk_ReplyTextList_JpnArray;
		/// <summary>
		/// The reply AI IDs are parsed as an int array, separately from the reply texts.
		/// </summary>
		public int[] Talk_Reply_AI_Id_ListArray;
		public float Talk_RestTime { get; set; }
		public int Talk_NoReplyAIID { get; set; }
		public bool IsAttatchCamera { get; set; }
		public float CameraOffset_X { get; set; }
		public float CameraOffset_Y { get; set; }
		public float ZoomFactor { get; set; }

		public override string ToString()
		{
			// Shows only the group key, so rows of the same group print the same.
			return "DBC_NPCAIData[AIGroupID=" + AIGroupID + "]";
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
					RsSqliteDBMgr.Instance.Log("DBC_NPCAIData:InitDB Failed!!!");
				}
			}
		}

		/// <summary>
		/// Returns the first row read for that group. The result is null when the table cannot be
		/// loaded or the group has no rows, and the failure is logged only if IsOutputLog is true.
		/// </summary>
		public static DBC_NPCAIData GetData(int key_AIGroupID, bool IsOutputLog = true)
		{
			List<DBC_NPCAIData> items = GetAll(key_AIGroupID);
			if (items != null && items.Count > 0)
			{
				return items[0];
			}

			if (IsOutputLog)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_NPCAIData::GetData(AIGroupID={0})  Failed!!!", key_AIGroupID));
			}
			return null;
		}

		/// <summary>
		/// Answers from the rows GetAll() cached; an unknown key gives an empty list.
		/// </summary>
		public static List<DBC_NPCAIData> GetAll(int key_AIGroupID)
		{
			// Null here means the table could not be loaded at all, which is different from an
			// empty result for an unknown key.
			if (GetAll() == null)
			{
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_NPCAIData::GetAll(AIGroupID={0})  Failed!!!", key_AIGroupID));
				return null;
			}

			List<DBC_NPCAIData> items;
			// For a known key, this returns the cached list itself, so changes a caller makes to
			// it also change the cache.
			return ms_CashedDic.TryGetValue(key_AIGroupID, out items) ? items : new List<DBC_NPCAIData>();
		}

		/// <summary>
		/// Reads all rows once and indexes them by AIGroupID.
		/// </summary>
		public static List<DBC_NPCAIData> GetAll()
		{
			if (ms_CashedList != null)
			{
				return ms_CashedList;
			}

			// When the database lookup failed, InitDB does not try again. The cache stays null, so
			// every later call logs and returns null until Clear runs.
			InitDB();
			if (ms_DB != null)
			{
				// A null reader gives an empty list, so the cache is then empty but not null.
				ms_CashedList = ConvertToList(ms_DB.Execute(RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, null)));
				ms_CashedDic = new Dictionary<int, List<DBC_NPCAIData>>();
				foreach (var item in ms_CashedList)
				{
					// Rows keep their read order inside each group, which decides which row
					// GetData returns.
					if (!ms_CashedDic.ContainsKey(item.AIGroupID))
					{
						ms_CashedDic.Add(item.AIGroupID, new List<DBC_NPCAIData>());
					}
					ms_CashedDic[item.AIGroupID].Add(item);
				}
				return ms_CashedList;
			}

			RsSqliteDBMgr.Instance.Log("DBC_NPCAIData::GetAll()");
			return null;
		}

		private static List<DBC_NPCAIData> ConvertToList(IDataReader dataReader)
		{
			var result = new List<DBC_NPCAIData>();
			if (dataReader == null)
				return result;

			// The reader is disposed once all rows have been read.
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
		private static DBC_NPCAIData Create(IDataReader dataReader)
		{
			var item = new DBC_NPCAIData();
			if (!dataReader.IsDBNull(0)) item.AIID = dataReader.GetInt32(0);
			if (!dataReader.IsDBNull(1)) item.AIGroupID = dataReader.GetInt32(1);
			item.AIDes = RsSqliteUtil.GetString(dataReader, 2);
			if (!dataReader.IsDBNull(3)) item.IsStartType = dataReader.GetBoolean(3);
			if (!dataReader.IsDBNull(4)) item.AIType = dataReader.GetInt32(4);
			if (!dataReader.IsDBNull(5)) item.Move_Point_TileCoord_X = dataReader.GetInt32(5);
			if (!dataReader.IsDBNull(6)) item.Move_Point_TileCoord_Y = dataReader.GetInt32(6);
			item.Move_ArriveText_Kor = RsSqliteUtil.GetString(dataReader, 7);
			item.Move_ArriveText_Eng = RsSqliteUtil.GetString(dataReader, 8);
			item.Move_ArriveText_Jpn = RsSqliteUtil.GetString(dataReader, 9);
			if (!dataReader.IsDBNull(10)) item.Move_ArriveRestTime = dataReader.GetFloat(10);
			item.Move_Anim_NamesArray = RsSqliteUtil.GetStringArray(dataReader, 11);
			if (!dataReader.IsDBNull(12)) item.Move_NextAIID = dataReader.GetInt32(12);
			if (!dataReader.IsDBNull(13)) item.Move_TouchLinkAIID = dataReader.GetInt32(13);
			if (!dataReader.IsDBNull(14)) item.ToTarget_Obj_ItemID = dataReader.GetInt32(14);
			item.ToTarget_ArriveText_Kor = RsSqliteUtil.GetString(dataReader, 15);
			item.ToTarget_ArriveText_Eng = RsSqliteUtil.GetString(dataReader, 16);
			item.ToTarget_ArriveText_Jpn = RsSqliteUtil.GetString(dataReader, 17);
			if (!dataReader.IsDBNull(18)) item.ToTarget_ArriveRestTime = dataReader.GetFloat(18);
			if (!dataReader.IsDBNull(19)) item.ToTarget_NextAIID = dataReader.GetInt32(19);
			if (!dataReader.IsDBNull(20)) item.NoTarget_NextAIID = dataReader.GetInt32(20);
			if (!dataReader.IsDBNull(21)) item.Totarget_TouchLinkAIID = dataReader.GetInt32(21);
			item.Talk_AskText_Kor = RsSqliteUtil.GetString(dataReader, 22);
			item.Talk_AskText_Eng = RsSqliteUtil.GetString(dataReader, 23);
			item.Talk_AskText_Jpn = RsSqliteUtil.GetString(dataReader, 24);
			if (!dataReader.IsDBNull(25)) item.ReplyCount = dataReader.GetInt32(25);
			item.Talk_ReplyTextList_KorArray = RsSqliteUtil.GetStringArray(dataReader, 26);
			item.Talk_ReplyTextList_EngArray = RsSqliteUtil.GetStringArray(dataReader, 27);
			item.Talk_ReplyTextList_JpnArray = RsSqliteUtil.GetStringArray(dataReader, 28);
			item.Talk_Reply_AI_Id_ListArray = RsSqliteUtil.GetIntArray(dataReader, 29);
			if (!dataReader.IsDBNull(30)) item.Talk_RestTime = dataReader.GetFloat(30);
			if (!dataReader.IsDBNull(31)) item.Talk_NoReplyAIID = dataReader.GetInt32(31);
			if (!dataReader.IsDBNull(32)) item.IsAttatchCamera = dataReader.GetBoolean(32);
			if (!dataReader.IsDBNull(33)) item.CameraOffset_X = dataReader.GetFloat(33);
			if (!dataReader.IsDBNull(34)) item.CameraOffset_Y = dataReader.GetFloat(34);
			if (!dataReader.IsDBNull(35)) item.ZoomFactor = dataReader.GetFloat(35);
			return item;
		}

		public static void Clear()
		{
			// The next GetAll call opens the database through InitDB again and rebuilds both
			// caches.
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
			// Disposes any database already registered under this name before the new bytes are
			// registered.
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
			if (RsSqliteDBMgr.Instance.ResisterDBFile(_QuotedTableName, bytes))
			{
				// Fills the cache while the database is still registered. Later reads are served
				// from the cache after the disposal below.
				GetAll();
			}
			else
			{
				// When registration fails, the cache stays empty after Clear, so later reads
				// return null.
				RsSqliteDBMgr.Instance.Log("DBC_NPCAIData ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(_QuotedTableName);
		}
	}
}
