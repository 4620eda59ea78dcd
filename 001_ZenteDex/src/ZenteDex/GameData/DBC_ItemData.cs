/*
 * Turns rows of the ItemData SQLite table into DBC_ItemData objects and keeps them in static
 * caches, so each query runs once until Clear is called. GetData and GetAll(int) look up one
 * ItemId and store the resulting list per key. GetAll() loads the whole table once and rebuilds
 * the per-key dictionary from that list. Create maps each reader column, by its position in
 * _ColumnNames, onto a field or a '|'-split array. InitDB fetches the database handle lazily,
 * Clear resets every cache, and LoadByEditor registers a byte image, fills the cache, then
 * disposes the database. The localized getters pick a text variant from
 * RsLanguage.CurrentLanguage.
 */
using System;
using System.Collections.Generic;
using System.Data;
using UnityEngine;
using System.Text;


namespace ZenteDex.GameData
{
	public class DBC_ItemData : DBC_Base
	{
		#region fields
			/// <summary>
			/// The order of these names fixes the reader ordinals that Create uses: the name at
			/// position i is read with index i. Inserting or moving a name here shifts every later
			/// column, so the indexes in Create must change with it.
			/// </summary>
			public static string _ColumnNames = "ItemId,ItemGroupId,IconId,IconId_ColorA,IconId_ColorB,AtlasType,Name_Kor,Name_Eng,Name_Jpn,Desc_Kor,Desc_Eng,Desc_Jpn,BuyPriceType,BuyPriceValue,SellPriceType,SellPriceValue,MaxStack,IsUnique,Grade,GetType,GetId,BuffName_Kor,BuffName_Eng,BuffTime,BuffType,BuffID,BuffValue,BuffDesc,BuffDescValue,BuffNameValue,ReqBodyType,ItemType,MakeType,FarmType,FarmId,UseType,UseAloneType,UseAloneValue,UseAloneDesc_Kor,UseAloneDesc_Eng,UseAloneDesc_Jpn,GFTargetNpcId,PlaceType,PlaceLocate,IsFloor,IsGround,IsBeach,IsFishery,PlaceSkinType,DyeColorIdList,DyeColorRate,ResId,RevResId,FloorType,Stackable,WallType,IsSkinMode,PlaceWidth,PlaceHeight,UiLinkType,SkinType,SkinName,IsSkinColorA,SkinColorAMeterialType,SkinColorAId,IsSkinColorB,SkinColorBMeterialType,SkinColorBId,AnimName,IsLimit,LimitCntLevel,LimitCnt,DecoPoint,Upgradeable,OpenDataId,OpenValue,ReqItemId,ReqItemValue,IsPass,PassPriceType,PassPriceValue,GrowthTime,GetGoldValue,GetHeartValue,GetPayCashValue,GetFreeCashValue,GetItemId,GetItemValue,IsRegular,RegularType,IconWidth,IconHeight,BalloonShow,IsMove,IsSell,IsStore,IsTrade,IconTag,Eatable,EatableCnt,EFBonusRewPriceTypeList,EFBonusRewPriceValueList,EFBonusItemId,EFBounsCnt,EatFriendRewHeartCnt,EatFriendRewId,EatFriendRewCnt,InvenTapType,SaleRate,IsShow,SortIndex";
			public static string _QuotedTableName = "ItemData";
			/// <summary>
			/// Used in the WHERE clause that GetAll(int) builds. For key 5 the condition text is
			/// "ItemId=5".
			/// </summary>
			public static string _KeyName = "ItemId";
			
			/// <summary>
			/// Set to true after the first lookup even when GetDB returns null. A failed lookup is
			/// therefore not repeated until Clear resets this flag.
			/// </summary>
			static bool ms_InitDB = false;
			static RsSqliteDB ms_DB = null;
			/// <summary>
			/// The full table result, filled only by GetAll(). While it is null, the next GetAll()
			/// call queries the database again.
			/// </summary>
			static List<DBC_ItemData> ms_CashedList = null;
			/// <summary>
			/// Maps ItemId to all rows with that id. GetAll(int) adds to it one key at a time.
			/// GetAll() replaces it with a dictionary built from the full list, so its lists hold
			/// the same objects as ms_CashedList.
			/// </summary>
			static Dictionary<int, List<DBC_ItemData>> ms_CashedDic= null;
		#endregion


		#region properties
			public int ItemId { get; set; }
			public int ItemGroupId { get; set; }
			public string IconId { get; set; }
			public string IconId_ColorA { get; set; }
			public string IconId_ColorB { get; set; }
			/// <summary>
			/// Enum-typed columns are public fields rather than properties. Create casts the stored
			/// integer without a range check, so a value outside the enum's named members is kept
			/// as it is.
			/// </summary>
			public Type_AtlasType AtlasType;
			public string Name_Kor { get; set; }
			public string Name_Eng { get; set; }
			public string Name_Jpn { get; set; }
			public string Desc_Kor { get; set; }
			public string Desc_Eng { get; set; }
			public string Desc_Jpn { get; set; }
			public Ref_PriceType BuyPriceType;
			public int BuyPriceValue { get; set; }
			public Ref_PriceType SellPriceType;
			public int SellPriceValue { get; set; }
			public int MaxStack { get; set; }
			public bool IsUnique { get; set; }
			public int Grade { get; set; }
			public int BuffTime { get; set; }
			public Ref_ItemType ItemType;
			public Type_MakeType MakeType;
			public Type_FarmType FarmType;
			public int FarmId { get; set; }
			public Type_ItemUseType UseType;
			public Type_ItemUseAloneType UseAloneType;
			public int UseAloneValue { get; set; }
			public string UseAloneDesc_Kor { get; set; }
			public string UseAloneDesc_Eng { get; set; }
			public string UseAloneDesc_Jpn { get; set; }
			public int GFTargetNpcId { get; set; }
			public Type_ItemPlaceType PlaceType;
			public Type_ItemPlaceLocateType PlaceLocate;
			public bool IsFloor { get; set; }
			public bool IsGround { get; set; }
			public bool IsBeach { get; set; }
			public bool IsFishery { get; set; }
			public Type_ItemPlaceSkinType PlaceSkinType;
			public string ResId { get; set; }
			public string RevResId { get; set; }
			public Type_ItemFloorType FloorType;
			public bool Stackable { get; set; }
			public Type_ItemWallType WallType;
			public bool IsSkinMode { get; set; }
			public int PlaceWidth { get; set; }
			public int PlaceHeight { get; set; }
			public Ref_UiLinkType UiLinkType;
			public Type_ItemCharSkinType SkinType;
			public string SkinName { get; set; }
			public bool IsSkinColorA { get; set; }
			public Type_ColorKindType SkinColorAMeterialType;
			public int SkinColorAId { get; set; }
			public bool IsSkinColorB { get; set; }
			public Type_ColorKindType SkinColorBMeterialType;
			public int SkinColorBId { get; set; }
			public string AnimName { get; set; }
			public bool IsLimit { get; set; }
			public int DecoPoint { get; set; }
			public bool Upgradeable { get; set; }
			public bool IsPass { get; set; }
			public Ref_PriceType PassPriceType;
			public int PassPriceValue { get; set; }
			public int GrowthTime { get; set; }
			public int GetGoldValue { get; set; }
			public int GetHeartValue { get; set; }
			public int GetPayCashValue { get; set; }
			public int GetFreeCashValue { get; set; }
			public bool IsRegular { get; set; }
			public int RegularType { get; set; }
			public int IconWidth { get; set; }
			public int IconHeight { get; set; }
			public bool BalloonShow { get; set; }
			public bool IsMove { get; set; }
			public bool IsSell { get; set; }
			public bool IsStore { get; set; }
			public bool IsTrade { get; set; }
			public Ref_IconTagType IconTag;
			public bool Eatable { get; set; }
			public int EatableCnt { get; set; }
			public int EatFriendRewHeartCnt { get; set; }
			public Type_InvenTapType InvenTapType;
			public int SaleRate { get; set; }
			public bool IsShow { get; set; }
			public int SortIndex { get; set; }
		#endregion


		#region functions
			/// <summary>
			/// The pipe-list columns start as zero-length arrays. A NULL or empty column then
			/// leaves an empty array instead of null, so callers can read Length without a null
			/// check.
			/// </summary>
			public Type_ItemGetType[] GetTypeArray = new Type_ItemGetType[0];
			public int[] GetIdArray = new int[0];

			public string[] BuffName_KorArray = new string[0];
			public string[] BuffName_EngArray = new string[0];
			/// <summary>
			/// Has no Japanese branch. With Japanese selected, or any language other than Korean,
			/// this returns the English buff names.
			/// </summary>
			public string[] BuffNameArray{
				get{
				switch (RsLanguage.CurrentLanguage) 
				{
					case RsLanguage.eDefine._Kor:	return BuffName_KorArray;
					case RsLanguage.eDefine._Eng:	return BuffName_EngArray;
					default:						return BuffName_EngArray;
				}
				}
			}
			/// <summary>
			/// Paired arrays such as BuffTypeArray, BuffIDArray and BuffValueArray are parsed
			/// separately. Nothing checks that they have the same length, so code that indexes them
			/// together must guard each one.
			/// </summary>
			public int[] BuffTypeArray = new int[0];
			public int[] BuffIDArray = new int[0];
			public int[] BuffValueArray = new int[0];
			public Ref_BuffDesc[] BuffDescArray = new Ref_BuffDesc[0];
			public int[] BuffDescValueArray = new int[0];
			public string[] BuffNameValueArray = new string[0];
			public Ref_CharData[] ReqBodyTypeArray = new Ref_CharData[0];
			public int[] DyeColorIdListArray = new int[0];
			public int[] DyeColorRateArray = new int[0];
			public int[] LimitCntLevelArray = new int[0];
			public int[] LimitCntArray = new int[0];
			public int[] OpenDataIdArray = new int[0];
			public int[] OpenValueArray = new int[0];
			public int[] ReqItemIdArray = new int[0];
			public int[] ReqItemValueArray = new int[0];
			public int[] GetItemIdArray = new int[0];
			public int[] GetItemValueArray = new int[0];
			public Ref_PriceType[] EFBonusRewPriceTypeListArray = new Ref_PriceType[0];
			public int[] EFBonusRewPriceValueListArray = new int[0];
			public int[] EFBonusItemIdArray = new int[0];
			public int[] EFBounsCntArray = new int[0];
			public int[] EatFriendRewIdArray = new int[0];
			public int[] EatFriendRewCntArray = new int[0];
			/// <summary>
			/// Unknown languages fall back to the English name. Create never leaves these strings
			/// null, because it turns NULL text into string.Empty.
			/// </summary>
			public string Name
			{
				get
				{
					switch (RsLanguage.CurrentLanguage) 
					{
						case RsLanguage.eDefine._Kor:	return Name_Kor;
						case RsLanguage.eDefine._Eng:	return Name_Eng;
						case RsLanguage.eDefine._Jpn:	return Name_Jpn;
						default:						return Name_Eng;
					}
				}
			}
			/// <summary>
			/// Uses the same selection as Name: Korean, English or Japanese, with English for
			/// anything else.
			/// </summary>
			public string Desc
			{
				get
				{
					switch (RsLanguage.CurrentLanguage) 
					{
						case RsLanguage.eDefine._Kor:	return Desc_Kor;
						case RsLanguage.eDefine._Eng:	return Desc_Eng;
						case RsLanguage.eDefine._Jpn:	return Desc_Jpn;
						default:						return Desc_Eng;
					}
				}
			}
			/// <summary>
			/// Uses the same language selection and English fallback as Name and Desc.
			/// </summary>
			public string UseAloneDesc
			{
				get
				{
					switch (RsLanguage.CurrentLanguage) 
					{
						case RsLanguage.eDefine._Kor:	return UseAloneDesc_Kor;
						case RsLanguage.eDefine._Eng:	return UseAloneDesc_Eng;
						case RsLanguage.eDefine._Jpn:	return UseAloneDesc_Jpn;
						default:						return UseAloneDesc_Eng;
					}
				}
			}

			/// <summary>
			/// Prints only the key fields. ItemId 5, ItemGroupId 2 and IconId "abc" give
			/// "DBC_ItemData[ItemId=5, ItemGroupId=2, IconId=abc]". A null IconId prints as nothing
			/// between "=" and "]".
			/// </summary>
			public override string ToString()
			{
				string retStr = "DBC_ItemData[";
				retStr += "ItemId=";            retStr += ItemId.ToString();            retStr += ", ";
				retStr += "ItemGroupId=";       retStr += ItemGroupId.ToString();       retStr += ", ";
				retStr += "IconId=";            retStr += (IconId==null)?"":IconId;      		
				retStr += "]";
				return retStr;
			}	
		
		
			/// <summary>
			/// Called before each query that needs the database. It asks the manager for the handle
			/// registered under the table name, and only on the first call after start or after
			/// Clear.
			/// </summary>
			protected static void InitDB()
			{
				if (ms_InitDB==false) 
				{
					ms_DB = RsSqliteDBMgr.Instance.GetDB(_QuotedTableName);
					ms_InitDB = true;
					// The flag is already set at this point, so later calls skip the lookup and
					// keep the null handle. Callers then see the null ms_DB and log their own
					// failure.
					if (ms_DB == null) RsSqliteDBMgr.Instance.Log ("DBC_ItemData:InitDB Failed!!!");
				}
			}
			/// <summary>
			/// Returns the first row cached for the key, or null when there are no rows or no
			/// database. Passing IsOutputLog false silences only this method's log line.
			/// GetAll(int) still logs when the database handle is missing.
			/// </summary>
			public static DBC_ItemData GetData (int key_ItemId, bool IsOutputLog = true)
			{
				var temp = GetAll(key_ItemId) ;
				// When the table holds several rows with the same ItemId, only the first one the
				// reader returned is used here.
				if (temp!= null && temp.Count>0) return temp[0] ;
				else{
					if (IsOutputLog) RsSqliteDBMgr.Instance.Log (string.Format("DBC_ItemData::GetData(ItemId={0})  Failed!!!", key_ItemId)) ;
					return null;
				}
			}
			/// <summary>
			/// Cached lists are returned as the same instance, so a caller that edits the list also
			/// changes the cache.
			/// </summary>
			public static List<DBC_ItemData> GetAll (int key_ItemId) 
			{
				// Created lazily here, but GetAll() may replace it with a fully populated
				// dictionary later.
				if (ms_CashedDic==null) ms_CashedDic= new Dictionary<int, List<DBC_ItemData>>() ;
				if (ms_CashedDic.ContainsKey(key_ItemId)==false)
				{
					InitDB();
					if (ms_DB != null)
					{
						// Builds a SELECT of every column in _ColumnNames, filtered by key. Key 5
						// adds the condition "ItemId=5".
						string str = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName, string.Format("{0}={1}", _KeyName, key_ItemId)) ;
						var retList = ConvertToList(ms_DB.Execute (str)) ;
						// An empty result is cached as well, so an id missing from the table is
						// queried only once. After that it returns an empty list rather than null.
						ms_CashedDic.Add (key_ItemId, retList) ;
						return retList ;
					}
				}
				else return ms_CashedDic[key_ItemId] ;
				
				// Reached only when the handle is null. Nothing is cached in that case, so the
				// next call for the same key comes back here.
				RsSqliteDBMgr.Instance.Log (string.Format("DBC_ItemData::GetAll(ItemId={0})  Failed!!!", key_ItemId)) ;
				return null;
			}			
			/// <summary>
			/// Loads every row on the first successful call and then keeps returning the same list.
			/// </summary>
			public static List<DBC_ItemData> GetAll() 
			{
				if (ms_CashedList==null)
				{
					InitDB();
					if (ms_DB != null)
					{
						string str = RsSqliteUtil.ToSelectStatement(_ColumnNames, _QuotedTableName) ;
						ms_CashedList = ConvertToList(ms_DB.Execute (str)) ;
							
						// Any entries that GetAll(int) cached earlier are discarded. Every ItemId
						// in the table gets a list, but an id absent from the table is not a key,
						// so GetAll(int) for it still queries the database.
						ms_CashedDic = new Dictionary<int, List<DBC_ItemData>>() ;
						foreach (var data in ms_CashedList)
						{
							// Rows that share an ItemId are appended in reader order to the same
							// list. GetData then returns the first of them.
							if (ms_CashedDic.ContainsKey(data.ItemId)==false) ms_CashedDic.Add (data.ItemId, new List<DBC_ItemData>()) ;	
								ms_CashedDic[data.ItemId].Add(data);
						}					
						
						return ms_CashedList;	
					}
				}
				else return ms_CashedList;
				
				// Reached only when the handle is null. ms_CashedList stays null and callers
				// receive null.
				RsSqliteDBMgr.Instance.Log (string.Format("DBC_ItemData::GetAll()")) ;
				return null;
			}


			/// <summary>
			/// Reads only the first row and disposes the reader afterwards. A reader with no rows
			/// logs a failure and yields null.
			/// </summary>
			static DBC_ItemData ConvertTo (IDataReader dataReader) 
			{
				if (dataReader == null) return null;

				using (dataReader) 
				{
					if (dataReader.Read ()) 
					{
						return Create(dataReader);
					}
					RsSqliteDBMgr.Instance.Log (string.Format("DBC_ItemData::ConvertTo    Failed !!!")) ;
					return null;
				}
			}
			/// <summary>
			/// A null reader gives an empty list rather than null, and GetAll(int) caches that
			/// empty list like any other result.
			/// </summary>
			static List<DBC_ItemData> ConvertToList (IDataReader dataReader)
			{
				var recordList = new List<DBC_ItemData> ();
				if (dataReader == null)
				{
					return recordList;
				}
				
				// The using block disposes the reader once every row has been read.
				using (dataReader) 
				{
					while (dataReader.Read ()) 
					{
						recordList.Add (Create(dataReader));
					}
				}
				return recordList;
			}		
			/// <summary>
			/// Reads one row by column ordinal. The ordinals must match the positions in
			/// _ColumnNames, because the SELECT lists the columns in that order.
			/// </summary>
			static DBC_ItemData Create (IDataReader dataReader) 
			{
				var temp = new DBC_ItemData ();
				// A NULL numeric, bool or enum column is skipped, so the field keeps its default
				// of 0, false or the enum's zero value.
				if (!dataReader.IsDBNull(0)) temp.ItemId = dataReader.GetInt32(0);
				if (!dataReader.IsDBNull(1)) temp.ItemGroupId = dataReader.GetInt32(1);
				// NULL text becomes string.Empty here, so the text fields and the localized
				// getters never return null for loaded rows.
				if (dataReader.IsDBNull(2)) temp.IconId = string.Empty ;
				else temp.IconId = dataReader.GetString(2);
				if (dataReader.IsDBNull(3)) temp.IconId_ColorA = string.Empty ;
				else temp.IconId_ColorA = dataReader.GetString(3);
				if (dataReader.IsDBNull(4)) temp.IconId_ColorB = string.Empty ;
				else temp.IconId_ColorB = dataReader.GetString(4);
				if (!dataReader.IsDBNull(5)) temp.AtlasType = (Type_AtlasType)dataReader.GetInt32(5);
				if (dataReader.IsDBNull(6)) temp.Name_Kor = string.Empty ;
				else temp.Name_Kor = dataReader.GetString(6);
				if (dataReader.IsDBNull(7)) temp.Name_Eng = string.Empty ;
				else temp.Name_Eng = dataReader.GetString(7);
				if (dataReader.IsDBNull(8)) temp.Name_Jpn = string.Empty ;
				else temp.Name_Jpn = dataReader.GetString(8);
				if (dataReader.IsDBNull(9)) temp.Desc_Kor = string.Empty ;
				else temp.Desc_Kor = dataReader.GetString(9);
				if (dataReader.IsDBNull(10)) temp.Desc_Eng = string.Empty ;
				else temp.Desc_Eng = dataReader.GetString(10);
				if (dataReader.IsDBNull(11)) temp.Desc_Jpn = string.Empty ;
				else temp.Desc_Jpn = dataReader.GetString(11);
				if (!dataReader.IsDBNull(12)) temp.BuyPriceType = (Ref_PriceType)dataReader.GetInt32(12);
				if (!dataReader.IsDBNull(13)) temp.BuyPriceValue = dataReader.GetInt32(13);
				if (!dataReader.IsDBNull(14)) temp.SellPriceType = (Ref_PriceType)dataReader.GetInt32(14);
				if (!dataReader.IsDBNull(15)) temp.SellPriceValue = dataReader.GetInt32(15);
				if (!dataReader.IsDBNull(16)) temp.MaxStack = dataReader.GetInt32(16);
				if (!dataReader.IsDBNull(17)) temp.IsUnique = dataReader.GetBoolean(17);
				if (!dataReader.IsDBNull(18)) temp.Grade = dataReader.GetInt32(18);
				var str19 = string.Empty;
				// IsDBNull is checked first, and the || stops evaluation, so GetString is never
				// called on a NULL column. An empty string also leaves the default empty array.
				if (dataReader.IsDBNull(19) || dataReader.GetString(19).Length == 0) str19 = string.Empty;
				else{	str19 = dataReader.GetString(19);
						// A pipe-separated list: "3|5|7" splits into three pieces and gives the
						// values 3, 5 and 7. Whitespace inside a piece is passed straight to
						// int.Parse.
						var temp19 = str19.Split('|') ;
						int t19_length  = temp19.Length;
						temp.GetTypeArray = new Type_ItemGetType[t19_length];
						for (int i=0; i<t19_length; ++i)
						{	
							// int.Parse throws on an empty or non-numeric piece. For example "1|"
							// splits into "1" and "", and the exception leaves Create, so the
							// whole query call fails.
							var val19 = int.Parse(temp19[i]) ;
							temp.GetTypeArray[i] = (Type_ItemGetType)val19;
						}
				}
				
				var str20 = string.Empty;
				if (dataReader.IsDBNull(20) || dataReader.GetString(20).Length == 0) str20 = string.Empty;
				else{	str20 = dataReader.GetString(20);
						var temp20 = str20.Split('|') ;
						int t20_length  = temp20.Length;
						temp.GetIdArray = new int[t20_length];
						for (int i=0; i<t20_length; ++i)
						{	
							var val20 = int.Parse(temp20[i]) ;
							temp.GetIdArray[i] = val20;
						}
				}
				
				var str21 = string.Empty;
				// The string-list columns check only for NULL. An empty string still splits, and
				// "" gives a one-element array that holds an empty string, unlike the integer
				// lists, which stay zero-length.
				if (dataReader.IsDBNull(21)) str21 = string.Empty;
				else{	str21 = dataReader.GetString(21);
						var temp21 = str21.Split('|') ;
						int t21_length  = temp21.Length;
						// Pieces are copied as they are, without trimming. "a|b" gives the two
						// entries "a" and "b".
						temp.BuffName_KorArray = new string[t21_length];
						for (int i=0; i<t21_length; ++i)
						{	
							var val21 = temp21[i] ;
							temp.BuffName_KorArray[i] = val21;
						}
				}
				
				var str22 = string.Empty;
				if (dataReader.IsDBNull(22)) str22 = string.Empty;
				else{	str22 = dataReader.GetString(22);
						var temp22 = str22.Split('|') ;
						int t22_length  = temp22.Length;
						temp.BuffName_EngArray = new string[t22_length];
						for (int i=0; i<t22_length; ++i)
						{	
							var val22 = temp22[i] ;
							temp.BuffName_EngArray[i] = val22;
						}
				}
				
				// Column 23 is a single integer, not a list, even though it sits between the list
				// columns.
				if (!dataReader.IsDBNull(23)) temp.BuffTime = dataReader.GetInt32(23);
				var str24 = string.Empty;
				if (dataReader.IsDBNull(24) || dataReader.GetString(24).Length == 0) str24 = string.Empty;
				else{	str24 = dataReader.GetString(24);
						var temp24 = str24.Split('|') ;
						int t24_length  = temp24.Length;
						temp.BuffTypeArray = new int[t24_length];
						for (int i=0; i<t24_length; ++i)
						{	
							var val24 = int.Parse(temp24[i]) ;
							temp.BuffTypeArray[i] = val24;
						}
				}
				
				var str25 = string.Empty;
				if (dataReader.IsDBNull(25) || dataReader.GetString(25).Length == 0) str25 = string.Empty;
				else{	str25 = dataReader.GetString(25);
						var temp25 = str25.Split('|') ;
						int t25_length  = temp25.Length;
						temp.BuffIDArray = new int[t25_length];
						for (int i=0; i<t25_length; ++i)
						{	
							var val25 = int.Parse(temp25[i]) ;
							temp.BuffIDArray[i] = val25;
						}
				}
				
				var str26 = string.Empty;
				if (dataReader.IsDBNull(26) || dataReader.GetString(26).Length == 0) str26 = string.Empty;
				else{	str26 = dataReader.GetString(26);
						var temp26 = str26.Split('|') ;
						int t26_length  = temp26.Length;
						temp.BuffValueArray = new int[t26_length];
						for (int i=0; i<t26_length; ++i)
						{	
							var val26 = int.Parse(temp26[i]) ;
							temp.BuffValueArray[i] = val26;
						}
				}
				
				var str27 = string.Empty;
				if (dataReader.IsDBNull(27) || dataReader.GetString(27).Length == 0) str27 = string.Empty;
				else{	str27 = dataReader.GetString(27);
						var temp27 = str27.Split('|') ;
						int t27_length  = temp27.Length;
						temp.BuffDescArray = new Ref_BuffDesc[t27_length];
						for (int i=0; i<t27_length; ++i)
						{	
							var val27 = int.Parse(temp27[i]) ;
							temp.BuffDescArray[i] = (Ref_BuffDesc)val27;
						}
				}
				
				var str28 = string.Empty;
				if (dataReader.IsDBNull(28) || dataReader.GetString(28).Length == 0) str28 = string.Empty;
				else{	str28 = dataReader.GetString(28);
						var temp28 = str28.Split('|') ;
						int t28_length  = temp28.Length;
						temp.BuffDescValueArray = new int[t28_length];
						for (int i=0; i<t28_length; ++i)
						{	
							var val28 = int.Parse(temp28[i]) ;
							temp.BuffDescValueArray[i] = val28;
						}
				}
				
				var str29 = string.Empty;
				// The same NULL-only check as the buff name columns, so an empty column gives one
				// empty entry.
				if (dataReader.IsDBNull(29)) str29 = string.Empty;
				else{	str29 = dataReader.GetString(29);
						var temp29 = str29.Split('|') ;
						int t29_length  = temp29.Length;
						temp.BuffNameValueArray = new string[t29_length];
						for (int i=0; i<t29_length; ++i)
						{	
							var val29 = temp29[i] ;
							temp.BuffNameValueArray[i] = val29;
						}
				}
				
				var str30 = string.Empty;
				if (dataReader.IsDBNull(30) || dataReader.GetString(30).Length == 0) str30 = string.Empty;
				else{	str30 = dataReader.GetString(30);
						var temp30 = str30.Split('|') ;
						int t30_length  = temp30.Length;
						// Each integer is cast to Ref_CharData without a check that the value is a
						// defined member.
						temp.ReqBodyTypeArray = new Ref_CharData[t30_length];
						for (int i=0; i<t30_length; ++i)
						{	
							var val30 = int.Parse(temp30[i]) ;
							temp.ReqBodyTypeArray[i] = (Ref_CharData)val30;
						}
				}
				// The plain enum and scalar columns resume here, from ItemType on to
				// GFTargetNpcId.
				if (!dataReader.IsDBNull(31)) temp.ItemType = (Ref_ItemType)dataReader.GetInt32(31);
				if (!dataReader.IsDBNull(32)) temp.MakeType = (Type_MakeType)dataReader.GetInt32(32);
				if (!dataReader.IsDBNull(33)) temp.FarmType = (Type_FarmType)dataReader.GetInt32(33);
				if (!dataReader.IsDBNull(34)) temp.FarmId = dataReader.GetInt32(34);
				if (!dataReader.IsDBNull(35)) temp.UseType = (Type_ItemUseType)dataReader.GetInt32(35);
				if (!dataReader.IsDBNull(36)) temp.UseAloneType = (Type_ItemUseAloneType)dataReader.GetInt32(36);
				if (!dataReader.IsDBNull(37)) temp.UseAloneValue = dataReader.GetInt32(37);
				// NULL localized descriptions become empty strings, in the same way as the name
				// columns.
				if (dataReader.IsDBNull(38)) temp.UseAloneDesc_Kor = string.Empty ;
				else temp.UseAloneDesc_Kor = dataReader.GetString(38);
				if (dataReader.IsDBNull(39)) temp.UseAloneDesc_Eng = string.Empty ;
				else temp.UseAloneDesc_Eng = dataReader.GetString(39);
				if (dataReader.IsDBNull(40)) temp.UseAloneDesc_Jpn = string.Empty ;
				else temp.UseAloneDesc_Jpn = dataReader.GetString(40);
				if (!dataReader.IsDBNull(41)) temp.GFTargetNpcId = dataReader.GetInt32(41);
				if (!dataReader.IsDBNull(42)) temp.PlaceType = (Type_ItemPlaceType)dataReader.GetInt32(42);
				if (!dataReader.IsDBNull(43)) temp.PlaceLocate = (Type_ItemPlaceLocateType)dataReader.GetInt32(43);
				if (!dataReader.IsDBNull(44)) temp.IsFloor = dataReader.GetBoolean(44);
				if (!dataReader.IsDBNull(45)) temp.IsGround = dataReader.GetBoolean(45);
				if (!dataReader.IsDBNull(46)) temp.IsBeach = dataReader.GetBoolean(46);
				if (!dataReader.IsDBNull(47)) temp.IsFishery = dataReader.GetBoolean(47);
				if (!dataReader.IsDBNull(48)) temp.PlaceSkinType = (Type_ItemPlaceSkinType)dataReader.GetInt32(48);
				var str49 = string.Empty;
				if (dataReader.IsDBNull(49) || dataReader.GetString(49).Length == 0) str49 = string.Empty;
				else{	str49 = dataReader.GetString(49);
						var temp49 = str49.Split('|') ;
						int t49_length  = temp49.Length;
						// Dye color ids and rates come from separate columns. Their lengths are
						// not compared, so a caller that pairs them must check both arrays.
						temp.DyeColorIdListArray = new int[t49_length];
						for (int i=0; i<t49_length; ++i)
						{	
							var val49 = int.Parse(temp49[i]) ;
							temp.DyeColorIdListArray[i] = val49;
						}
				}
				
				var str50 = string.Empty;
				if (dataReader.IsDBNull(50) || dataReader.GetString(50).Length == 0) str50 = string.Empty;
				else{	str50 = dataReader.GetString(50);
						var temp50 = str50.Split('|') ;
						int t50_length  = temp50.Length;
						temp.DyeColorRateArray = new int[t50_length];
						for (int i=0; i<t50_length; ++i)
						{	
							var val50 = int.Parse(temp50[i]) ;
							temp.DyeColorRateArray[i] = val50;
						}
				}
				// Resource ids are plain strings, and NULL becomes empty.
				if (dataReader.IsDBNull(51)) temp.ResId = string.Empty ;
				else temp.ResId = dataReader.GetString(51);
				if (dataReader.IsDBNull(52)) temp.RevResId = string.Empty ;
				else temp.RevResId = dataReader.GetString(52);
				if (!dataReader.IsDBNull(53)) temp.FloorType = (Type_ItemFloorType)dataReader.GetInt32(53);
				if (!dataReader.IsDBNull(54)) temp.Stackable = dataReader.GetBoolean(54);
				if (!dataReader.IsDBNull(55)) temp.WallType = (Type_ItemWallType)dataReader.GetInt32(55);
				if (!dataReader.IsDBNull(56)) temp.IsSkinMode = dataReader.GetBoolean(56);
				if (!dataReader.IsDBNull(57)) temp.PlaceWidth = dataReader.GetInt32(57);
				if (!dataReader.IsDBNull(58)) temp.PlaceHeight = dataReader.GetInt32(58);
				if (!dataReader.IsDBNull(59)) temp.UiLinkType = (Ref_UiLinkType)dataReader.GetInt32(59);
				if (!dataReader.IsDBNull(60)) temp.SkinType = (Type_ItemCharSkinType)dataReader.GetInt32(60);
				if (dataReader.IsDBNull(61)) temp.SkinName = string.Empty ;
				else temp.SkinName = dataReader.GetString(61);
				if (!dataReader.IsDBNull(62)) temp.IsSkinColorA = dataReader.GetBoolean(62);
				if (!dataReader.IsDBNull(63)) temp.SkinColorAMeterialType = (Type_ColorKindType)dataReader.GetInt32(63);
				if (!dataReader.IsDBNull(64)) temp.SkinColorAId = dataReader.GetInt32(64);
				if (!dataReader.IsDBNull(65)) temp.IsSkinColorB = dataReader.GetBoolean(65);
				if (!dataReader.IsDBNull(66)) temp.SkinColorBMeterialType = (Type_ColorKindType)dataReader.GetInt32(66);
				if (!dataReader.IsDBNull(67)) temp.SkinColorBId = dataReader.GetInt32(67);
				if (dataReader.IsDBNull(68)) temp.AnimName = string.Empty ;
				else temp.AnimName = dataReader.GetString(68);
				if (!dataReader.IsDBNull(69)) temp.IsLimit = dataReader.GetBoolean(69);
				var str70 = string.Empty;
				if (dataReader.IsDBNull(70) || dataReader.GetString(70).Length == 0) str70 = string.Empty;
				else{	str70 = dataReader.GetString(70);
						var temp70 = str70.Split('|') ;
						int t70_length  = temp70.Length;
						// Level thresholds and counts are parsed into two independent arrays.
						// Their lengths are not compared.
						temp.LimitCntLevelArray = new int[t70_length];
						for (int i=0; i<t70_length; ++i)
						{	
							var val70 = int.Parse(temp70[i]) ;
							temp.LimitCntLevelArray[i] = val70;
						}
				}
				
				var str71 = string.Empty;
				if (dataReader.IsDBNull(71) || dataReader.GetString(71).Length == 0) str71 = string.Empty;
				else{	str71 = dataReader.GetString(71);
						var temp71 = str71.Split('|') ;
						int t71_length  = temp71.Length;
						temp.LimitCntArray = new int[t71_length];
						for (int i=0; i<t71_length; ++i)
						{	
							var val71 = int.Parse(temp71[i]) ;
							temp.LimitCntArray[i] = val71;
						}
				}
				// Scalar columns between the list groups are read directly, and NULL keeps the
				// default.
				if (!dataReader.IsDBNull(72)) temp.DecoPoint = dataReader.GetInt32(72);
				if (!dataReader.IsDBNull(73)) temp.Upgradeable = dataReader.GetBoolean(73);
				var str74 = string.Empty;
				if (dataReader.IsDBNull(74) || dataReader.GetString(74).Length == 0) str74 = string.Empty;
				else{	str74 = dataReader.GetString(74);
						var temp74 = str74.Split('|') ;
						int t74_length  = temp74.Length;
						temp.OpenDataIdArray = new int[t74_length];
						// The open, required-item and reward lists below follow the same
						// split-and-parse pattern, with the same empty-column and parse-failure
						// behavior.
						for (int i=0; i<t74_length; ++i)
						{	
							var val74 = int.Parse(temp74[i]) ;
							temp.OpenDataIdArray[i] = val74;
						}
				}
				
				var str75 = string.Empty;
				if (dataReader.IsDBNull(75) || dataReader.GetString(75).Length == 0) str75 = string.Empty;
				else{	str75 = dataReader.GetString(75);
						var temp75 = str75.Split('|') ;
						int t75_length  = temp75.Length;
						temp.OpenValueArray = new int[t75_length];
						for (int i=0; i<t75_length; ++i)
						{	
							var val75 = int.Parse(temp75[i]) ;
							temp.OpenValueArray[i] = val75;
						}
				}
				
				var str76 = string.Empty;
				if (dataReader.IsDBNull(76) || dataReader.GetString(76).Length == 0) str76 = string.Empty;
				else{	str76 = dataReader.GetString(76);
						var temp76 = str76.Split('|') ;
						int t76_length  = temp76.Length;
						temp.ReqItemIdArray = new int[t76_length];
						for (int i=0; i<t76_length; ++i)
						{	
							var val76 = int.Parse(temp76[i]) ;
							temp.ReqItemIdArray[i] = val76;
						}
				}
				
				var str77 = string.Empty;
				if (dataReader.IsDBNull(77) || dataReader.GetString(77).Length == 0) str77 = string.Empty;
				else{	str77 = dataReader.GetString(77);
						var temp77 = str77.Split('|') ;
						int t77_length  = temp77.Length;
						temp.ReqItemValueArray = new int[t77_length];
						for (int i=0; i<t77_length; ++i)
						{	
							var val77 = int.Parse(temp77[i]) ;
							temp.ReqItemValueArray[i] = val77;
						}
				}
				// The pass, growth and reward amount columns are plain integers or bools. NULL
				// leaves 0 or false.
				if (!dataReader.IsDBNull(78)) temp.IsPass = dataReader.GetBoolean(78);
				if (!dataReader.IsDBNull(79)) temp.PassPriceType = (Ref_PriceType)dataReader.GetInt32(79);
				if (!dataReader.IsDBNull(80)) temp.PassPriceValue = dataReader.GetInt32(80);
				if (!dataReader.IsDBNull(81)) temp.GrowthTime = dataReader.GetInt32(81);
				if (!dataReader.IsDBNull(82)) temp.GetGoldValue = dataReader.GetInt32(82);
				if (!dataReader.IsDBNull(83)) temp.GetHeartValue = dataReader.GetInt32(83);
				if (!dataReader.IsDBNull(84)) temp.GetPayCashValue = dataReader.GetInt32(84);
				if (!dataReader.IsDBNull(85)) temp.GetFreeCashValue = dataReader.GetInt32(85);
				var str86 = string.Empty;
				if (dataReader.IsDBNull(86) || dataReader.GetString(86).Length == 0) str86 = string.Empty;
				else{	str86 = dataReader.GetString(86);
						var temp86 = str86.Split('|') ;
						int t86_length  = temp86.Length;
						temp.GetItemIdArray = new int[t86_length];
						for (int i=0; i<t86_length; ++i)
						{	
							var val86 = int.Parse(temp86[i]) ;
							temp.GetItemIdArray[i] = val86;
						}
				}
				
				var str87 = string.Empty;
				if (dataReader.IsDBNull(87) || dataReader.GetString(87).Length == 0) str87 = string.Empty;
				else{	str87 = dataReader.GetString(87);
						var temp87 = str87.Split('|') ;
						int t87_length  = temp87.Length;
						temp.GetItemValueArray = new int[t87_length];
						for (int i=0; i<t87_length; ++i)
						{	
							var val87 = int.Parse(temp87[i]) ;
							temp.GetItemValueArray[i] = val87;
						}
				}
				// Flag and size columns. NULL leaves false or 0.
				if (!dataReader.IsDBNull(88)) temp.IsRegular = dataReader.GetBoolean(88);
				if (!dataReader.IsDBNull(89)) temp.RegularType = dataReader.GetInt32(89);
				if (!dataReader.IsDBNull(90)) temp.IconWidth = dataReader.GetInt32(90);
				if (!dataReader.IsDBNull(91)) temp.IconHeight = dataReader.GetInt32(91);
				if (!dataReader.IsDBNull(92)) temp.BalloonShow = dataReader.GetBoolean(92);
				if (!dataReader.IsDBNull(93)) temp.IsMove = dataReader.GetBoolean(93);
				if (!dataReader.IsDBNull(94)) temp.IsSell = dataReader.GetBoolean(94);
				if (!dataReader.IsDBNull(95)) temp.IsStore = dataReader.GetBoolean(95);
				if (!dataReader.IsDBNull(96)) temp.IsTrade = dataReader.GetBoolean(96);
				if (!dataReader.IsDBNull(97)) temp.IconTag = (Ref_IconTagType)dataReader.GetInt32(97);
				if (!dataReader.IsDBNull(98)) temp.Eatable = dataReader.GetBoolean(98);
				if (!dataReader.IsDBNull(99)) temp.EatableCnt = dataReader.GetInt32(99);
				var str100 = string.Empty;
				if (dataReader.IsDBNull(100) || dataReader.GetString(100).Length == 0) str100 = string.Empty;
				else{	str100 = dataReader.GetString(100);
						var temp100 = str100.Split('|') ;
						int t100_length  = temp100.Length;
						// Each piece is cast to Ref_PriceType. "1|2" gives the values 1 and 2 cast
						// to that enum.
						temp.EFBonusRewPriceTypeListArray = new Ref_PriceType[t100_length];
						for (int i=0; i<t100_length; ++i)
						{	
							var val100 = int.Parse(temp100[i]) ;
							temp.EFBonusRewPriceTypeListArray[i] = (Ref_PriceType)val100;
						}
				}
				
				var str101 = string.Empty;
				if (dataReader.IsDBNull(101) || dataReader.GetString(101).Length == 0) str101 = string.Empty;
				else{	str101 = dataReader.GetString(101);
						var temp101 = str101.Split('|') ;
						int t101_length  = temp101.Length;
						temp.EFBonusRewPriceValueListArray = new int[t101_length];
						for (int i=0; i<t101_length; ++i)
						{	
							var val101 = int.Parse(temp101[i]) ;
							temp.EFBonusRewPriceValueListArray[i] = val101;
						}
				}
				
				var str102 = string.Empty;
				if (dataReader.IsDBNull(102) || dataReader.GetString(102).Length == 0) str102 = string.Empty;
				else{	str102 = dataReader.GetString(102);
						var temp102 = str102.Split('|') ;
						int t102_length  = temp102.Length;
						temp.EFBonusItemIdArray = new int[t102_length];
						for (int i=0; i<t102_length; ++i)
						{	
							var val102 = int.Parse(temp102[i]) ;
							temp.EFBonusItemIdArray[i] = val102;
						}
				}
				
				var str103 = string.Empty;
				if (dataReader.IsDBNull(103) || dataReader.GetString(103).Length == 0) str103 = string.Empty;
				else{	str103 = dataReader.GetString(103);
						var temp103 = str103.Split('|') ;
						int t103_length  = temp103.Length;
						temp.EFBounsCntArray = new int[t103_length];
						for (int i=0; i<t103_length; ++i)
						{	
							var val103 = int.Parse(temp103[i]) ;
							temp.EFBounsCntArray[i] = val103;
						}
				}
				// A single integer between the list columns. NULL leaves 0.
				if (!dataReader.IsDBNull(104)) temp.EatFriendRewHeartCnt = dataReader.GetInt32(104);
				var str105 = string.Empty;
				if (dataReader.IsDBNull(105) || dataReader.GetString(105).Length == 0) str105 = string.Empty;
				else{	str105 = dataReader.GetString(105);
						var temp105 = str105.Split('|') ;
						int t105_length  = temp105.Length;
						temp.EatFriendRewIdArray = new int[t105_length];
						for (int i=0; i<t105_length; ++i)
						{	
							var val105 = int.Parse(temp105[i]) ;
							temp.EatFriendRewIdArray[i] = val105;
						}
				}
				
				var str106 = string.Empty;
				if (dataReader.IsDBNull(106) || dataReader.GetString(106).Length == 0) str106 = string.Empty;
				else{	str106 = dataReader.GetString(106);
						var temp106 = str106.Split('|') ;
						int t106_length  = temp106.Length;
						temp.EatFriendRewCntArray = new int[t106_length];
						for (int i=0; i<t106_length; ++i)
						{	
							var val106 = int.Parse(temp106[i]) ;
							temp.EatFriendRewCntArray[i] = val106;
						}
				}
				// The last columns run up to SortIndex at ordinal 110, which is the final name in
				// _ColumnNames.
				if (!dataReader.IsDBNull(107)) temp.InvenTapType = (Type_InvenTapType)dataReader.GetInt32(107);
				if (!dataReader.IsDBNull(108)) temp.SaleRate = dataReader.GetInt32(108);
				if (!dataReader.IsDBNull(109)) temp.IsShow = dataReader.GetBoolean(109);
				if (!dataReader.IsDBNull(110)) temp.SortIndex = dataReader.GetInt32(110);
				// Returns a fully populated object. Nothing is cached here; the callers decide
				// where it is stored.
				return temp;
			}
			
			/// <summary>
			/// Drops both caches and the handle reference, and clears the flag, so the next query
			/// calls InitDB and fetches the handle again. It does not dispose the database itself.
			/// </summary>
			public static void Clear()
			{
				ms_CashedList = null ;
				ms_CashedDic = null ;
				ms_DB = null;
				ms_InitDB = false;
			}

			/// <summary>
			/// Loads table data from a byte image and fills the cache right away, so later lookups
			/// come from memory.
			/// </summary>
			public static void LoadByEditor (byte[] bytes, bool force = true)
			{
				// With force false the reload is skipped whenever the dictionary exists. That
				// includes the case where only single-key GetAll(int) calls have run, not just a
				// full load.
				if (force==false && ms_CashedDic!=null) return ;
				
				// Clear must run before registering, so InitDB fetches the newly registered
				// database instead of keeping the old handle.
				Clear ();
				RsSqliteDBMgr.Instance.DisposeDB (_QuotedTableName) ;
				// On success GetAll() reads every row and builds both caches. On failure the
				// caches stay null after Clear and a log line is written.
				if (RsSqliteDBMgr.Instance.ResisterDBFile (_QuotedTableName, bytes))
				{
					GetAll() ;
				}
				else RsSqliteDBMgr.Instance.Log ("DBC_ItemData ResisterDB Failed!!!");
				// Disposal runs whether registration succeeded or not. Rows already loaded by
				// GetAll() stay in the static caches, and lookups for cached keys no longer need
				// the database.
				RsSqliteDBMgr.Instance.DisposeDB (_QuotedTableName) ;
			}
		#endregion
	}
}
