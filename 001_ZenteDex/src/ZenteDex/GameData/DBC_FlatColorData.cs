/*
 * Loads FlatColorData rows keyed by fc_Id. Each row holds eight type and category enum values plus
 * integer RGBA components for a face color and an outline color. Rows are cached the same way as
 * the other tables: one list per queried id, and the whole table with every id regrouped once
 * GetAll() has run. Create reads 17 columns by position and casts columns 1 to 8 to their enum
 * types. LoadByEditor fills the cache from raw database bytes, and with force false it skips
 * loading if a dictionary already exists.
 */
using System.Collections.Generic;
using System.Data;


namespace ZenteDex.GameData
{
	public class DBC_FlatColorData : DBC_Base
	{
		public int fc_Id{ get ; set ; }
		/// <summary>
		/// The enum members are public fields, not properties, and Create sets them by casting the
		/// stored integers.
		/// </summary>
		public Type_FlatColorType fc_Type;
		public Type_FlatColorSystemType fc_SystemType;
		public Ref_ItemType fc_ItemType;
		public Type_ItemPlaceType fc_PlaceType;
		public Type_MakeType fc_MakeType;
		public Type_ItemPlaceLocateType fc_PlaceLocate;
		public Type_ItemFloorType fc_FloorType;
		public Type_ItemWallType fc_WallType;
		/// <summary>
		/// Color components are stored as plain ints with no range check; any value in the column
		/// is kept.
		/// </summary>
		public int fc_FaceColorR{ get ; set ; }
		public int fc_FaceColorG{ get ; set ; }
		public int fc_FaceColorB{ get ; set ; }
		public int fc_FaceColorA{ get ; set ; }
		public int fc_OutlineColorR{ get ; set ; }
		public int fc_OutlineColorG{ get ; set ; }
		public int fc_OutlineColorB{ get ; set ; }
		public int fc_OutlineColorA{ get ; set ; }

		public DBC_FlatColorData()
		{
		}

		/// <summary>
		/// The 17 names fix Create's indexes: 0 fc_Id, 1 to 8 the enum columns, 9 to 12 face RGBA,
		/// 13 to 16 outline RGBA.
		/// </summary>
		static public string _ColumnNames = "fc_Id,fc_Type,fc_SystemType,fc_ItemType,fc_PlaceType,fc_MakeType,fc_PlaceLocate,fc_FloorType,fc_WallType,fc_FaceColorR,fc_FaceColorG,fc_FaceColorB,fc_FaceColorA,fc_OutlineColorR,fc_OutlineColorG,fc_OutlineColorB,fc_OutlineColorA";

		static public string _QuotedTableName = "FlatColorData";

		static public string _KeyName = "fc_Id";
		
		/// <summary>
		/// Prints only the id, type and system type; the color values and the other enums are left
		/// out.
		/// </summary>
		public override string ToString()
		{
			string strRet = "DBC_FlatColorData[";
			strRet += "fc_Id=";
			strRet += this.fc_Id.ToString();
			strRet += ", ";
			strRet += "fc_Type=";
			strRet += this.fc_Type.ToString();
			strRet += ", ";
			strRet += "fc_SystemType=";
			strRet += this.fc_SystemType.ToString();
			strRet += "]";
			return strRet;
		}

		// ------------------------------
		// Query Function
		// ------------------------------

		static private bool ms_InitDB = false;
		
		static private RsSqliteDB ms_DB;

		static private List<DBC_FlatColorData> ms_CashedList = null;

		static private Dictionary<int, List<DBC_FlatColorData>> ms_CashedDic = null;
		
		protected static void InitDB()
		{
			// The handle is fetched once; a null result is logged and kept until Clear.
			if(ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(DBC_FlatColorData._QuotedTableName);
				ms_InitDB = true;
				if(ms_DB==null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_FlatColorData:InitDB Failed!!!");
				}
			}
		}
		
		/// <summary>
		/// Returns the first cached row for the id, or null, and logs the miss unless IsOutputLog
		/// is false.
		/// </summary>
		static public DBC_FlatColorData GetData(int key_fc_Id,bool IsOutputLog = true)
		{
			List<DBC_FlatColorData> list = GetAll(key_fc_Id);
			if(list!=null && list.Count>0)
			{
				return list[0];
			}			

			if(IsOutputLog)
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_FlatColorData::GetData(fc_Id={0})  Failed!!!", key_fc_Id));
			return null;
		}
		
		static public List<DBC_FlatColorData> GetAll(int key_fc_Id)
		{
			if (ms_CashedDic == null) {
					ms_CashedDic = new Dictionary<int, List<DBC_FlatColorData>>();
			}
			// Both found and empty results are cached per id, so each id hits the database at most
			// once between clears.
			if (ms_CashedDic.ContainsKey (key_fc_Id) == false) {
					InitDB ();
					if (ms_DB != null) {
							string sqlStr = RsSqliteUtil.ToSelectStatement (DBC_FlatColorData._ColumnNames, DBC_FlatColorData._QuotedTableName, 
                                               string.Format ("{0}={1}", DBC_FlatColorData._KeyName, key_fc_Id));
							List<DBC_FlatColorData> list = DBC_FlatColorData.ConvertToList (ms_DB.Execute (sqlStr));
							ms_CashedDic.Add (key_fc_Id, list);
							return list;
					}
			} else {
					return ms_CashedDic [key_fc_Id];
			}

			// Reached only when ms_DB is null, and nothing is cached in that case.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_FlatColorData::GetAll(fc_Id={0})  Failed!!!", key_fc_Id));
			return null;
		}

		static public List<DBC_FlatColorData> GetAll()
		{
			if(ms_CashedList==null)
			{
				InitDB();
				if(ms_DB!=null)
				{
					string sqlStr = RsSqliteUtil.ToSelectStatement(DBC_FlatColorData._ColumnNames, DBC_FlatColorData._QuotedTableName, null);
					ms_CashedList = DBC_FlatColorData.ConvertToList(ms_DB.Execute(sqlStr));
					// Rebuilding the dictionary replaces per-id lists cached by earlier keyed
					// lookups with lists taken from the full table.
					ms_CashedDic = new Dictionary<int, List<DBC_FlatColorData>>();
					foreach(var item in ms_CashedList)
					{
						if(ms_CashedDic.ContainsKey(item.fc_Id)==false)
						{
							ms_CashedDic.Add(item.fc_Id,new List<DBC_FlatColorData>());
						}
						ms_CashedDic[item.fc_Id].Add(item);
					}
					return ms_CashedList;
				}
			}else
			{
				return ms_CashedList;
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_FlatColorData::GetAll()"));
			return null;
		}

		/// <summary>
		/// Reads a single row; with no row it logs and returns null.
		/// </summary>
		static private DBC_FlatColorData ConvertTo(IDataReader dataReader)
		{
			if(dataReader==null)
				return null;
			
			using (dataReader)
			{
				if (dataReader.Read())
				{			    	
					return DBC_FlatColorData.Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_FlatColorData::ConvertTo    Failed !!!"));
				return null;
			}
		}	
		
		/// <summary>
		/// Returns an empty list when the reader is null.
		/// </summary>
		static private List<DBC_FlatColorData> ConvertToList(IDataReader dataReader)
		{
			List<DBC_FlatColorData> list = new List<DBC_FlatColorData>();
			
			if(dataReader==null)
				return list;
			
			using (dataReader)
			{
				while(dataReader.Read())
				{
					list.Add( DBC_FlatColorData.Create(dataReader) );
				}
			}
			return list;
		}
		
		static private DBC_FlatColorData Create(IDataReader dataReader)
		{
			DBC_FlatColorData newData = new DBC_FlatColorData();
			// A NULL column leaves the field at its default: 0 for the ints, and the zero value
			// for the enums.
			if (!dataReader.IsDBNull(0))
			{
				newData.fc_Id = dataReader.GetInt32(0);
			}
			if (!dataReader.IsDBNull(1))
			{
				// A C# enum cast accepts any int, so a stored number with no matching member is
				// kept as that number without an error.
				newData.fc_Type = (Type_FlatColorType)dataReader.GetInt32(1);
			}
			if (!dataReader.IsDBNull(2))
			{
				newData.fc_SystemType = (Type_FlatColorSystemType)dataReader.GetInt32(2);
			}
			if (!dataReader.IsDBNull(3))
			{
				newData.fc_ItemType = (Ref_ItemType)dataReader.GetInt32(3);
			}
			if (!dataReader.IsDBNull(4))
			{
				newData.fc_PlaceType = (Type_ItemPlaceType)dataReader.GetInt32(4);
			}
			if (!dataReader.IsDBNull(5))
			{
				newData.fc_MakeType = (Type_MakeType)dataReader.GetInt32(5);
			}
			if (!dataReader.IsDBNull(6))
			{
				newData.fc_PlaceLocate = (Type_ItemPlaceLocateType)dataReader.GetInt32(6);
			}
			if (!dataReader.IsDBNull(7))
			{
				newData.fc_FloorType = (Type_ItemFloorType)dataReader.GetInt32(7);
			}
			if (!dataReader.IsDBNull(8))
			{
				newData.fc_WallType = (Type_ItemWallType)dataReader.GetInt32(8);
			}
			if (!dataReader.IsDBNull(9))
			{
				// Columns 9 to 12 hold face red, green, blue and alpha in that order.
				newData.fc_FaceColorR = dataReader.GetInt32(9);
			}
			if (!dataReader.IsDBNull(10))
			{
				newData.fc_FaceColorG = dataReader.GetInt32(10);
			}
			if (!dataReader.IsDBNull(11))
			{
				newData.fc_FaceColorB = dataReader.GetInt32(11);
			}
			if (!dataReader.IsDBNull(12))
			{
				newData.fc_FaceColorA = dataReader.GetInt32(12);
			}
			if (!dataReader.IsDBNull(13))
			{
				// Columns 13 to 16 hold the same four components for the outline color.
				newData.fc_OutlineColorR = dataReader.GetInt32(13);
			}
			if (!dataReader.IsDBNull(14))
			{
				newData.fc_OutlineColorG = dataReader.GetInt32(14);
			}
			if (!dataReader.IsDBNull(15))
			{
				newData.fc_OutlineColorB = dataReader.GetInt32(15);
			}
			if (!dataReader.IsDBNull(16))
			{
				newData.fc_OutlineColorA = dataReader.GetInt32(16);
			}
			return newData;
		}
		
		/// <summary>
		/// Clears both caches and the handle, so the next read opens the database again.
		/// </summary>
		static public void Clear()
		{
			ms_CashedList = null;
			ms_CashedDic = null;
			ms_DB = null;
			ms_InitDB = false;
		}

		static public void LoadByEditor(byte[] bytes, bool force=true)
		{
			// With force false, a dictionary created by any earlier lookup is enough to skip the
			// reload.
			if (force == false && ms_CashedDic!=null) return;

			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(DBC_FlatColorData._QuotedTableName);
			if(RsSqliteDBMgr.Instance.ResisterDBFile(DBC_FlatColorData._QuotedTableName,bytes))
			{
				// Fills both caches before the database is disposed below.
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_FlatColorData ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(DBC_FlatColorData._QuotedTableName);
		}
	}

}
