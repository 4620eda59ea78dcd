/*
 * Loads FreeBundleString rows keyed by String_ID. Each row carries Korean, English and Japanese
 * texts, a message box type, two flags and the texts for the OK, No and Cancel buttons. Name
 * chooses among the language texts using RsLanguage.CurrentLanguage. Rows are cached in static
 * fields, one list per queried id and the whole table after GetAll(). Create turns NULL string
 * columns into string.Empty, so the text properties of rows read from the database are never null.
 */
using System.Collections.Generic;
using System.Data;


namespace ZenteDex.GameData
{
	public class DBC_FreeBundleString : DBC_Base
	{
		public int String_ID{ get ; set ; }
		public string Name_Kor{ get ; set ; }
		/// <summary>
		/// Kept as a raw int; the code here gives no meaning to its values.
		/// </summary>
		public int MessageBoxType{ get ; set ; }
		public bool IsNotify{ get ; set ; }
		public bool IgnoreBackButton{ get ; set ; }
		public string TextOkYes{ get ; set ; }
		public string TextNo{ get ; set ; }
		public string TextCancel{ get ; set ; }
		public string Name_Eng{ get ; set ; }
		public string Name_Jpn{ get ; set ; }



        // Multi Language
        public string Name
        {
            get
            {
                // Any language other than the three listed falls back to the English text.
                switch (RsLanguage.CurrentLanguage)
                {
                    case RsLanguage.eDefine._Kor: return this.Name_Kor;
                    case RsLanguage.eDefine._Eng: return this.Name_Eng;
                    case RsLanguage.eDefine._Jpn: return this.Name_Jpn;
                    default:
                        {
                            return Name_Eng;
                        }
                }
            }
        }

		public DBC_FreeBundleString()
		{
		}

		/// <summary>
		/// Create reads in this order: 0 String_ID, 1 Name_Kor, 2 MessageBoxType, 3 IsNotify, 4
		/// IgnoreBackButton, 5 to 7 button texts, 8 Name_Eng, 9 Name_Jpn. The English and Japanese
		/// names come after the button texts.
		/// </summary>
		static public string _ColumnNames = "String_ID,Name_Kor,MessageBoxType,IsNotify,IgnoreBackButton,TextOkYes,TextNo,TextCancel,Name_Eng,Name_Jpn";

		static public string _QuotedTableName = "FreeBundleString";

		static public string _KeyName = "String_ID";
		
		/// <summary>
		/// Prints only the id, the Korean name and the message box type; a null Korean name prints
		/// as nothing.
		/// </summary>
		public override string ToString()
		{
			string strRet = "DBC_FreeBundleString[";
			strRet += "String_ID=";
			strRet += this.String_ID.ToString();
			strRet += ", ";
			strRet += "Name_Kor=";
			if (this.Name_Kor != null)
			{
				strRet += this.Name_Kor;
			}
			strRet += ", ";
			strRet += "MessageBoxType=";
			strRet += this.MessageBoxType.ToString();
			strRet += "]";
			return strRet;
		}

		// ------------------------------
		// Query Function
		// ------------------------------

		static private bool ms_InitDB = false;
		
		static private RsSqliteDB ms_DB;

		static private List<DBC_FreeBundleString> ms_CashedList = null;

		static private Dictionary<int, List<DBC_FreeBundleString>> ms_CashedDic = null;
		
		protected static void InitDB()
		{
			// The flag is set even on failure, so a null handle is kept until Clear.
			if(ms_InitDB == false)
			{
				ms_DB = RsSqliteDBMgr.Instance.GetDB(DBC_FreeBundleString._QuotedTableName);
				ms_InitDB = true;
				if(ms_DB==null)
				{
					RsSqliteDBMgr.Instance.Log("DBC_FreeBundleString:InitDB Failed!!!");
				}
			}
		}
		
		/// <summary>
		/// Returns the first row cached for the id; IsOutputLog false silences the miss log.
		/// </summary>
		static public DBC_FreeBundleString GetData(int key_String_ID,bool IsOutputLog = true)
		{
			List<DBC_FreeBundleString> list = GetAll(key_String_ID);
			if(list!=null && list.Count>0)
			{
				return list[0];
			}			

			if(IsOutputLog)
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_FreeBundleString::GetData(String_ID={0})  Failed!!!", key_String_ID));
			return null;
		}
		
		static public List<DBC_FreeBundleString> GetAll(int key_String_ID)
		{
			if (ms_CashedDic == null) {
					ms_CashedDic = new Dictionary<int, List<DBC_FreeBundleString>>();
			}
			// Caches each id's result, empty or not, so later calls for it skip the query.
			if (ms_CashedDic.ContainsKey (key_String_ID) == false) {
					InitDB ();
					if (ms_DB != null) {
							string sqlStr = RsSqliteUtil.ToSelectStatement (DBC_FreeBundleString._ColumnNames, DBC_FreeBundleString._QuotedTableName, 
                                               string.Format ("{0}={1}", DBC_FreeBundleString._KeyName, key_String_ID));
							List<DBC_FreeBundleString> list = DBC_FreeBundleString.ConvertToList (ms_DB.Execute (sqlStr));
							ms_CashedDic.Add (key_String_ID, list);
							return list;
					}
			} else {
					return ms_CashedDic [key_String_ID];
			}

			// Only reached when no database handle is available, and nothing is cached then.
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_FreeBundleString::GetAll(String_ID={0})  Failed!!!", key_String_ID));
			return null;
		}

		static public List<DBC_FreeBundleString> GetAll()
		{
			if(ms_CashedList==null)
			{
				InitDB();
				if(ms_DB!=null)
				{
					string sqlStr = RsSqliteUtil.ToSelectStatement(DBC_FreeBundleString._ColumnNames, DBC_FreeBundleString._QuotedTableName, null);
					ms_CashedList = DBC_FreeBundleString.ConvertToList(ms_DB.Execute(sqlStr));
					// Regroups every loaded row by String_ID, replacing the lists that keyed
					// lookups cached before.
					ms_CashedDic = new Dictionary<int, List<DBC_FreeBundleString>>();
					foreach(var item in ms_CashedList)
					{
						if(ms_CashedDic.ContainsKey(item.String_ID)==false)
						{
							ms_CashedDic.Add(item.String_ID,new List<DBC_FreeBundleString>());
						}
						ms_CashedDic[item.String_ID].Add(item);
					}
					return ms_CashedList;
				}
			}else
			{
				return ms_CashedList;
			}
			RsSqliteDBMgr.Instance.Log(string.Format("DBC_FreeBundleString::GetAll()"));
			return null;
		}

		/// <summary>
		/// Builds from the first row only and logs when the reader has no rows.
		/// </summary>
		static private DBC_FreeBundleString ConvertTo(IDataReader dataReader)
		{
			if(dataReader==null)
				return null;
			
			using (dataReader)
			{
				if (dataReader.Read())
				{			    	
					return DBC_FreeBundleString.Create(dataReader);
				}
				RsSqliteDBMgr.Instance.Log(string.Format("DBC_FreeBundleString::ConvertTo    Failed !!!"));
				return null;
			}
		}	
		
		/// <summary>
		/// A null reader gives an empty list, never null.
		/// </summary>
		static private List<DBC_FreeBundleString> ConvertToList(IDataReader dataReader)
		{
			List<DBC_FreeBundleString> list = new List<DBC_FreeBundleString>();
			
			if(dataReader==null)
				return list;
			
			using (dataReader)
			{
				while(dataReader.Read())
				{
					list.Add( DBC_FreeBundleString.Create(dataReader) );
				}
			}
			return list;
		}
		
		static private DBC_FreeBundleString Create(IDataReader dataReader)
		{
			DBC_FreeBundleString newData = new DBC_FreeBundleString();
			if (!dataReader.IsDBNull(0))
			{
				newData.String_ID = dataReader.GetInt32(0);
			}
			// Every string column follows this pattern: NULL becomes string.Empty, and other
			// values are read as they are.
			if (dataReader.IsDBNull(1))
			{
				newData.Name_Kor = string.Empty;
			}else
			{
				newData.Name_Kor = dataReader.GetString(1);
			}
			if (!dataReader.IsDBNull(2))
			{
				newData.MessageBoxType = dataReader.GetInt32(2);
			}
			// Columns 3 and 4 are read with GetBoolean, and a NULL leaves the flag false.
			if (!dataReader.IsDBNull(3))
			{
				newData.IsNotify = dataReader.GetBoolean(3);
			}
			if (!dataReader.IsDBNull(4))
			{
				newData.IgnoreBackButton = dataReader.GetBoolean(4);
			}
			if (dataReader.IsDBNull(5))
			{
				newData.TextOkYes = string.Empty;
			}else
			{
				newData.TextOkYes = dataReader.GetString(5);
			}
			if (dataReader.IsDBNull(6))
			{
				newData.TextNo = string.Empty;
			}else
			{
				newData.TextNo = dataReader.GetString(6);
			}
			if (dataReader.IsDBNull(7))
			{
				newData.TextCancel = string.Empty;
			}else
			{
				newData.TextCancel = dataReader.GetString(7);
			}
			if (dataReader.IsDBNull(8))
			{
				newData.Name_Eng = string.Empty;
			}else
			{
				newData.Name_Eng = dataReader.GetString(8);
			}
			if (dataReader.IsDBNull(9))
			{
				newData.Name_Jpn = string.Empty;
			}else
			{
				newData.Name_Jpn = dataReader.GetString(9);
			}
			return newData;
		}
		
		/// <summary>
		/// Resets the caches and the handle so the next lookup starts over.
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
			// With force false, an existing dictionary, even one from a single keyed lookup, skips
			// the reload.
			if (force == false && ms_CashedDic!=null) return;

			Clear();
			RsSqliteDBMgr.Instance.DisposeDB(DBC_FreeBundleString._QuotedTableName);
			if(RsSqliteDBMgr.Instance.ResisterDBFile(DBC_FreeBundleString._QuotedTableName,bytes))
			{
				// Loads every row before the database is disposed below, so later reads are served
				// from the cache.
				GetAll();
			}
			else
			{
				RsSqliteDBMgr.Instance.Log("DBC_FreeBundleString ResisterDB Failed!!!");
			}
			RsSqliteDBMgr.Instance.DisposeDB(DBC_FreeBundleString._QuotedTableName);
		}
	}

}
