/*
 * Singleton context for loading screens: it exposes bindable progress, tip text and version
 * fields, and supplies tip strings and loading images. Tips come in three groups: start-app tips
 * keyed by progress, visit-field tips and opening tips. SettingTipInfo fills the groups from
 * ArticleInfos; any group still null is built lazily from the DBC_LoadingData table, once the game
 * status is past asset-bundle loading. SetTipStringByPriority and SetTipStringByRandom then pick a
 * tip for TipDesc, and GetRandomImageUrl returns a shuffled set of images from ImageInfos.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;
using System.Data;
using UnityEngine;
using EZData;
using ZenteDex.GameData;
using ZenteDex.Network;
using ZenteDex.GameContext;

namespace ZenteDex.GameContext
{
	public class CDLoading : Context
	{
		private static CDLoading instance;
		
		/// <summary>
		/// Never assigned in this class; GetRandomImageUrl reads it and returns null while it is
		/// null.
		/// </summary>
		public List<LoadingImage> ImageInfos;
		
		/// <summary>
		/// Never assigned in this class; SettingTipInfo does nothing while it is null or empty.
		/// </summary>
		public List<LoadingArticle> ArticleInfos;

		/// <summary>
		/// Each key is the progress percentage below which its tip is chosen; SortedDictionary
		/// keeps the keys ascending, which SetTipStringByPriority relies on.
		/// </summary>
		SortedDictionary<int, string> m_TipStringStartAppDic;
		List<string> m_TipStringVisitField;
		List<string> m_TipStringOpening1;
		
		private readonly Property<float> _privateCurPercentProperty = new Property<float>();
		
		public Property<float> CurPercentProperty
		{
			get
			{
				return _privateCurPercentProperty;
			}
		}
		
		public float CurPercent
		{
			get
			{
				return CurPercentProperty.GetValue();
			}
			set
			{
				CurPercentProperty.SetValue(value);
			}
		}
		
		private readonly Property<float> _privateMaxPercentProperty = new Property<float>();
		
		public Property<float> MaxPercentProperty
		{
			get
			{
				return _privateMaxPercentProperty;
			}
		}
		
		public float MaxPercent
		{
			get
			{
				return MaxPercentProperty.GetValue();
			}
			set
			{
				MaxPercentProperty.SetValue(value);
			}
		}
		
		private readonly Property<String> _privateTipDescProperty = new Property<String>();
		
		public Property<String> TipDescProperty
		{
			get
			{
				return _privateTipDescProperty;
			}
		}
		
		public String TipDesc
		{
			get
			{
				return TipDescProperty.GetValue();
			}
			set
			{
				TipDescProperty.SetValue(value);
			}
		}
		
		public CDLoading()
		{
		}
		
		public static CDLoading Get
		{
			get
			{
				if(instance == null)
				{
					instance = new CDLoading();
				}
				
				return instance;
			}
		}
		
		private readonly Property<String> _privateNetworkConnectionTypeProperty = new Property<String>();
		
		public Property<String> NetworkConnectionTypeProperty
		{
			get
			{
				return _privateNetworkConnectionTypeProperty;
			}
		}
		
		public String NetworkConnectionType
		{
			get
			{
				return NetworkConnectionTypeProperty.GetValue();
			}
			set
			{
				NetworkConnectionTypeProperty.SetValue(value);
			}
		}
		
		private readonly Property<String> _privateVersionTextProperty = new Property<String>();
		
		public Property<String> VersionTextProperty
		{
			get
			{
				return _privateVersionTextProperty;
			}
		}
		
		public String VersionText
		{
			get
			{
				return VersionTextProperty.GetValue();
			}
			set
			{
				VersionTextProperty.SetValue(value);
			}
		}

		public SortedDictionary<int, string> TipStringStartAppDic
		{
			get 
			{
				// Built only while the field is still null and the status is past asset-bundle
				// loading. Before that the getter returns null without caching, so a later access
				// tries again. Rows sharing a ProcessMax overwrite each other, and the last one
				// wins.
				if (m_TipStringStartAppDic == null && RsGlobalGameStatusMgr.Get.CurrentStatusIsAssetBundleAfter)
				{
					m_TipStringStartAppDic = new System.Collections.Generic.SortedDictionary<int, string>();
					
					List<DBC_LoadingData> dataList = DBC_LoadingData.GetAll();
					
					if(dataList != null)
					{
						List<DBC_LoadingData> tipDataList = dataList.FindAll(delegate(DBC_LoadingData d) 
						{
							if(d.LoadingType == Type_LoadingType.STARTAPP)
							{
								return true;
							}
							else
							{
								return false;
							}
						});
						
						foreach (DBC_LoadingData data in tipDataList)
						{
							m_TipStringStartAppDic[data.ProcessMax] = data.Desc;
						}
					}
				}
			
				return m_TipStringStartAppDic;
			}
			set { m_TipStringStartAppDic = value; }
		}

		public List<string> TipStringVisitField
		{
			get 
			{
				if (m_TipStringVisitField == null && RsGlobalGameStatusMgr.Get.CurrentStatusIsAssetBundleAfter)
				{
					m_TipStringVisitField = new List<string>();
					
					List<DBC_LoadingData> dataList = DBC_LoadingData.GetAll();
					
					if(dataList != null)
					{
						List<DBC_LoadingData> tipDataList = dataList.FindAll(delegate(DBC_LoadingData d) 
						{
							if(d.LoadingType == Type_LoadingType.VISITFILED)
							{
								return true;
							}
							else
							{
								return false;
							}
						});
						
						foreach (DBC_LoadingData data in tipDataList)
						{
							m_TipStringVisitField.Add(data.Desc);
						}
					}
				}
				return m_TipStringVisitField;
			}
			set { m_TipStringVisitField = value; }
		}

		public List<string> TipStringOpening1
		{
			get 
			{
				if (m_TipStringOpening1 == null && RsGlobalGameStatusMgr.Get.CurrentStatusIsAssetBundleAfter)
				{
					m_TipStringOpening1 = new List<string>();
					
					List<DBC_LoadingData> dataList = DBC_LoadingData.GetAll();
					
					if(dataList != null)
					{
						List<DBC_LoadingData> tipDataList = dataList.FindAll(delegate(DBC_LoadingData d) 
						{
							if(d.LoadingType == Type_LoadingType.OPENING1)
							{
								return true;
							}
							else
							{
								return false;
							}
						});
						
						foreach (DBC_LoadingData data in tipDataList)
						{
							m_TipStringOpening1.Add(data.Desc);
						}
					}
				}
				return m_TipStringOpening1;
			}
			set { m_TipStringOpening1 = value; }
		}
		public void SettingTipInfo()
		{
			// Tip 정보를 세팅한다.
			if(ArticleInfos != null && 0 < ArticleInfos.Count)
			{
				// Only articles flagged isShow are used. Each group is rebuilt from scratch,
				// replacing anything the lazy getters built. A group whose filter matches nothing
				// becomes an empty list, which the getters then keep because it is no longer null.
				List<LoadingArticle> sdInfos = ArticleInfos.FindAll( delegate(LoadingArticle d)
				{
					if(d.isShow == true && d.loadingType == (int)Type_LoadingType.STARTAPP)
					{
						return true;
					}
					else{
						return false;
					}
				});
				
				m_TipStringStartAppDic = new System.Collections.Generic.SortedDictionary<int, string>();
				
				foreach(LoadingArticle sdInfo in sdInfos)
				{
					// Articles with the same progress value overwrite each other.
					m_TipStringStartAppDic[sdInfo.progress] = sdInfo.article;
				}
				
				sdInfos = ArticleInfos.FindAll( delegate(LoadingArticle d)
				{
					if(d.isShow == true && d.loadingType == (int)Type_LoadingType.VISITFILED)
					{
						return true;
					}
					else{
						return false;
					}
				});
				
				m_TipStringVisitField = new System.Collections.Generic.List<string>();
				
				foreach(LoadingArticle sdInfo in sdInfos)
				{
					m_TipStringVisitField.Add(sdInfo.article);
				}
				
				sdInfos = ArticleInfos.FindAll( delegate(LoadingArticle d)
				{
					if(d.isShow == true && d.loadingType == (int)Type_LoadingType.OPENING1)
					{
						return true;
					}
					else{
						return false;
					}
				});
				
				// ID순으로 Sorting한다.
				sdInfos.Sort(delegate(LoadingArticle lhs, LoadingArticle rhs) {
					return lhs.id.CompareTo(rhs.id);
				});
				
				// Opening tips end up in id order, while visit-field tips keep the order of
				// ArticleInfos.
				m_TipStringOpening1 = new System.Collections.Generic.List<string>();
				
				foreach(LoadingArticle sdInfo in sdInfos)
				{
					m_TipStringOpening1.Add(sdInfo.article);
				}
			}
		}
		
		public void SetTipStringByRandom()
		{
			// Goes through the property so the table fallback can apply; TipDesc is left unchanged
			// when no tip is available.
			if(TipStringVisitField != null && TipStringVisitField.Count > 0)
			{
				// JSON 파일이 없거나 Update에 실패했을경우
				// Client파일에 있는 정보를 이용하여 Tip정보를 출력한다. 
				TipDesc = TipStringVisitField[RsNetRandom.CreateRandomNumber(0, TipStringVisitField.Count)];
			}
		}
		
		// Percent는 0 ~ 1값이 온다.
		public void SetTipStringByPriority(float percentage)
		{
			if(TipStringStartAppDic != null && TipStringStartAppDic.Count > 0)
			{
				// Walks the keys in ascending order and takes the first one above the current
				// percentage. Example: with keys 30, 60 and 100, a value of 0.45 gives 45, so the
				// tip keyed 60 is used. A value of 1.0 with 100 as the largest key matches nothing
				// and leaves TipDesc unchanged.
				IDictionaryEnumerator it = (IDictionaryEnumerator)TipStringStartAppDic.GetEnumerator();
				
				while(it.MoveNext())
				{
					int keyProgress = (int)it.Key;
					if(percentage * 100f < keyProgress)
					{
						TipDesc = (string)it.Value;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Returns null when ImageInfos is null or the type is neither STARTAPP nor VISITFILED;
		/// otherwise it returns a new array, which may be empty.
		/// </summary>
		public LoadingImage[] GetRandomImageUrl(Type_LoadingType loadingType)
		{
			if(ImageInfos != null)
			{
				List<LoadingImage> sdInfos = null;

				if(loadingType == Type_LoadingType.STARTAPP)
				{
					sdInfos = ImageInfos.FindAll( delegate(LoadingImage d)
					{
						if(d.isShow == true && d.isApp == true)
						{
							return true;
						}
						else{
							return false;
						}
					});
				}
				else if(loadingType == Type_LoadingType.VISITFILED)
				{
					sdInfos = ImageInfos.FindAll( delegate(LoadingImage d)
					{
						if(d.isShow == true && d.isResource == true)
						{
							return true;
						}
						else{
							return false;
						}
					});
				}

				if(sdInfos != null)
				{
					LoadingImage[] loadingImages = sdInfos.ToArray();

					if (1 < loadingImages.Length) 
					{
						// Swaps two randomly chosen positions once per element. ImageInfos keeps
						// its own order, because ToArray made a separate array.
						for( int cnt = 0; cnt < loadingImages.Length; cnt++ )
						{
							int randomA = RsNetRandom.CreateRandomNumber(0, loadingImages.Length);
							int randomB = RsNetRandom.CreateRandomNumber(0, loadingImages.Length);

							LoadingImage temp = loadingImages[randomA];
							loadingImages[randomA] = loadingImages[randomB];
							loadingImages[randomB] = temp;
						}
					}

					return loadingImages;
				}
			}

			return null;
		}
	}
}
