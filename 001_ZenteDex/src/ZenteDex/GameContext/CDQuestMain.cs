/*
 * Holds one quest's display and reward state as bindable values, reached through a lazily created
 * shared instance. Every scalar is stored in a private readonly EZData Property<T> and exposed
 * twice: once as the Property object itself, for code that binds to it, and once as a plain
 * property whose getter and setter forward to GetValue and SetValue on that same object. The
 * constructor builds three CDQuestStep objects that hold per-step data, reached by field or by
 * zero-based index through GetQuestStep. DataInit clears the reward numbers, the NPC reward slots,
 * Field1 to Field3 and the icon strings of all three steps, and leaves titles, scripts, flags and
 * names as they were.
 */
using UnityEngine;
using UnityEngine.Networking;


using EZData;
using ZenteDex.GameData;

namespace ZenteDex.GameContext
{
    /// <summary>
    /// Derives from EZData's Context. All state lives in instance fields, so an instance made with
    /// new is independent of the one returned by Get.
    /// </summary>
    public class CDQuestMain : Context
    {
		/// <summary>
		/// Creates the three steps up front. DataInit calls InitItemIcon on each of them and would
		/// throw a NullReferenceException if any were null, and GetQuestStep hands these same
		/// objects out directly.
		/// </summary>
		public CDQuestMain()
		{
			Step1 = new CDQuestStep();
			Step2 = new CDQuestStep();
			Step3 = new CDQuestStep();
		}

		/// <summary>
		/// Backing field for Get; it stays null until the first read of Get.
		/// </summary>
		static CDQuestMain m_instance = null;
		/// <summary>
		/// Lazy accessor: the first read constructs the instance and every later read returns that
		/// same object. The constructor is public, so an object made with new is a separate
		/// instance whose values are not seen through Get.
		/// </summary>
		public static CDQuestMain Get
		{
			get
			{
				// Creates on demand rather than eagerly, so no CDQuestMain exists until some code
				// asks for it.
				if (m_instance == null)
				{
					m_instance = new CDQuestMain();
				}
				return m_instance;
			}
		}

		#region 직렬화 변수 부분

		#region 속성 - PrevQuestID
		/// <summary>
		/// Every value in this class follows one pattern. A readonly Property&lt;T&gt; is created
		/// at field initialization, so the holder itself is never replaced, and bindings taken from
		/// PrevQuestIDProperty keep pointing at the live value.
		/// </summary>
		private readonly Property<int> _privatePrevQuestIDProperty = new Property<int>();

		/// <summary>
		/// Returns the holder object, not its current value, so code that keeps this reference
		/// reads and writes the same storage as PrevQuestID.
		/// </summary>
		public Property<int> PrevQuestIDProperty
		{
			get
			{
				return this._privatePrevQuestIDProperty;
			}
		}

		/// <summary>
		/// Forwards to the holder, so reading or writing here is interchangeable with going through
		/// PrevQuestIDProperty.
		/// </summary>
		public int PrevQuestID
		{
			get
			{
				return this.PrevQuestIDProperty.GetValue();
			}
			set
			{
				this.PrevQuestIDProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - NextQuestID
		/// <summary>
		/// A bare int with no link to PrevQuestID and no lookup in this class; the code that fills
		/// these decides what the numbers refer to.
		/// </summary>
		private readonly Property<int> _privateNextQuestIDProperty = new Property<int>();

		public Property<int> NextQuestIDProperty
		{
			get
			{
				return this._privateNextQuestIDProperty;
			}
		}

		public int NextQuestID
		{
			get
			{
				return this.NextQuestIDProperty.GetValue();
			}
			set
			{
				this.NextQuestIDProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - QuestTitle
		/// <summary>
		/// The text fields QuestTitle, NpcName, NpcIconName and QuestScript are not touched by
		/// DataInit, so each keeps its last value until a caller overwrites it.
		/// </summary>
		private readonly Property<string> _privateQuestTitleProperty = new Property<string>();

		public Property<string> QuestTitleProperty
		{
			get
			{
				return this._privateQuestTitleProperty;
			}
		}

		public string QuestTitle
		{
			get
			{
				return this.QuestTitleProperty.GetValue();
			}
			set
			{
				this.QuestTitleProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - NpcName
		private readonly Property<string> _privateNpcNameProperty = new Property<string>();

		public Property<string> NpcNameProperty
		{
			get
			{
				return this._privateNpcNameProperty;
			}
		}

		public string NpcName
		{
			get
			{
				return this.NpcNameProperty.GetValue();
			}
			set
			{
				this.NpcNameProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - NpcIconName
		private readonly Property<string> _privateNpcIconNameProperty = new Property<string>();

		public Property<string> NpcIconNameProperty
		{
			get
			{
				return this._privateNpcIconNameProperty;
			}
		}

		public string NpcIconName
		{
			get
			{
				return this.NpcIconNameProperty.GetValue();
			}
			set
			{
				this.NpcIconNameProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - QuestScript
		private readonly Property<string> _privateQuestScriptProperty = new Property<string>();

		public Property<string> QuestScriptProperty
		{
			get
			{
				return this._privateQuestScriptProperty;
			}
		}

		public string QuestScript
		{
			get
			{
				return this.QuestScriptProperty.GetValue();
			}
			set
			{
				this.QuestScriptProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - IsCutScene
		/// <summary>
		/// The bool flags IsCutScene, IsEnableComplate and IsLimitTime are also left unchanged by
		/// DataInit.
		/// </summary>
		private readonly Property<bool> _privateIsCutSceneProperty = new Property<bool>();

		public Property<bool> IsCutSceneProperty
		{
			get
			{
				return this._privateIsCutSceneProperty;
			}
		}

		public bool IsCutScene
		{
			get
			{
				return this.IsCutSceneProperty.GetValue();
			}
			set
			{
				this.IsCutSceneProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - IsEnableComplate
		private readonly Property<bool> _privateIsEnableComplateProperty = new Property<bool>();

		public Property<bool> IsEnableComplateProperty
		{
			get
			{
				return this._privateIsEnableComplateProperty;
			}
		}

		public bool IsEnableComplate
		{
			get
			{
				return this.IsEnableComplateProperty.GetValue();
			}
			set
			{
				this.IsEnableComplateProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - IsLimitTime
		/// <summary>
		/// IsLimitTime and RemainTime are separate holders; setting one does not change the other,
		/// and nothing here keeps them consistent.
		/// </summary>
		private readonly Property<bool> _privateIsLimitTimeProperty = new Property<bool>();

		public Property<bool> IsLimitTimeProperty
		{
			get
			{
				return this._privateIsLimitTimeProperty;
			}
		}

		public bool IsLimitTime
		{
			get
			{
				return this.IsLimitTimeProperty.GetValue();
			}
			set
			{
				this.IsLimitTimeProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RemainTime
		/// <summary>
		/// Stored as a string rather than a number, so any countdown arithmetic must happen before
		/// the value is set here; this class does no formatting or parsing.
		/// </summary>
		private readonly Property<string> _privateRemainTimeProperty = new Property<string>();

		public Property<string> RemainTimeProperty
		{
			get
			{
				return this._privateRemainTimeProperty;
			}
		}

		public string RemainTime
		{
			get
			{
				return this.RemainTimeProperty.GetValue();
			}
			set
			{
				this.RemainTimeProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewGold
		/// <summary>
		/// RewGold, RewCash, RewExp and RewHeart are all set to 0 by DataInit.
		/// </summary>
		private readonly Property<int> _privateRewGoldProperty = new Property<int>();

		public Property<int> RewGoldProperty
		{
			get
			{
				return this._privateRewGoldProperty;
			}
		}

		public int RewGold
		{
			get
			{
				return this.RewGoldProperty.GetValue();
			}
			set
			{
				this.RewGoldProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewCash
		private readonly Property<int> _privateRewCashProperty = new Property<int>();

		public Property<int> RewCashProperty
		{
			get
			{
				return this._privateRewCashProperty;
			}
		}

		public int RewCash
		{
			get
			{
				return this.RewCashProperty.GetValue();
			}
			set
			{
				this.RewCashProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewExp
		private readonly Property<int> _privateRewExpProperty = new Property<int>();

		public Property<int> RewExpProperty
		{
			get
			{
				return this._privateRewExpProperty;
			}
		}

		public int RewExp
		{
			get
			{
				return this.RewExpProperty.GetValue();
			}
			set
			{
				this.RewExpProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewHeart
		private readonly Property<int> _privateRewHeartProperty = new Property<int>();

		public Property<int> RewHeartProperty
		{
			get
			{
				return this._privateRewHeartProperty;
			}
		}

		public int RewHeart
		{
			get
			{
				return this.RewHeartProperty.GetValue();
			}
			set
			{
				this.RewHeartProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewItemIcon1Atlas
		/// <summary>
		/// One atlas value for each reward item slot, 1 to 3. DataInit leaves all three unchanged.
		/// </summary>
		private readonly Property<Type_AtlasType> _privateRewItemIcon1AtlasProperty = new Property<Type_AtlasType>();

		public Property<Type_AtlasType> RewItemIcon1AtlasProperty
		{
			get
			{
				return this._privateRewItemIcon1AtlasProperty;
			}
		}

		public Type_AtlasType RewItemIcon1Atlas
		{
			get
			{
				return this.RewItemIcon1AtlasProperty.GetValue();
			}
			set
			{
				this.RewItemIcon1AtlasProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewItemIcon2Atlas
		private readonly Property<Type_AtlasType> _privateRewItemIcon2AtlasProperty = new Property<Type_AtlasType>();

		public Property<Type_AtlasType> RewItemIcon2AtlasProperty
		{
			get
			{
				return this._privateRewItemIcon2AtlasProperty;
			}
		}

		public Type_AtlasType RewItemIcon2Atlas
		{
			get
			{
				return this.RewItemIcon2AtlasProperty.GetValue();
			}
			set
			{
				this.RewItemIcon2AtlasProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewItemIcon3Atlas
		private readonly Property<Type_AtlasType> _privateRewItemIcon3AtlasProperty = new Property<Type_AtlasType>();

		public Property<Type_AtlasType> RewItemIcon3AtlasProperty
		{
			get
			{
				return this._privateRewItemIcon3AtlasProperty;
			}
		}

		public Type_AtlasType RewItemIcon3Atlas
		{
			get
			{
				return this.RewItemIcon3AtlasProperty.GetValue();
			}
			set
			{
				this.RewItemIcon3AtlasProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewItemIcon1
		/// <summary>
		/// Each reward item slot n, for n from 1 to 3, has three strings: RewItemIcon n,
		/// RewItemIcon nA and RewItemIcon nB. DataInit clears none of these nine, although it does
		/// clear the step icon strings.
		/// </summary>
		private readonly Property<string> _privateRewItemIcon1Property = new Property<string>();

		public Property<string> RewItemIcon1Property
		{
			get
			{
				return this._privateRewItemIcon1Property;
			}
		}

		public string RewItemIcon1
		{
			get
			{
				return this.RewItemIcon1Property.GetValue();
			}
			set
			{
				this.RewItemIcon1Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewItemIcon1A
		private readonly Property<string> _privateRewItemIcon1AProperty = new Property<string>();

		public Property<string> RewItemIcon1AProperty
		{
			get
			{
				return this._privateRewItemIcon1AProperty;
			}
		}

		public string RewItemIcon1A
		{
			get
			{
				return this.RewItemIcon1AProperty.GetValue();
			}
			set
			{
				this.RewItemIcon1AProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewItemIcon1B
		private readonly Property<string> _privateRewItemIcon1BProperty = new Property<string>();

		public Property<string> RewItemIcon1BProperty
		{
			get
			{
				return this._privateRewItemIcon1BProperty;
			}
		}

		public string RewItemIcon1B
		{
			get
			{
				return this.RewItemIcon1BProperty.GetValue();
			}
			set
			{
				this.RewItemIcon1BProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewItemIcon2
		private readonly Property<string> _privateRewItemIcon2Property = new Property<string>();

		public Property<string> RewItemIcon2Property
		{
			get
			{
				return this._privateRewItemIcon2Property;
			}
		}

		public string RewItemIcon2
		{
			get
			{
				return this.RewItemIcon2Property.GetValue();
			}
			set
			{
				this.RewItemIcon2Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewItemIcon2A
		private readonly Property<string> _privateRewItemIcon2AProperty = new Property<string>();

		public Property<string> RewItemIcon2AProperty
		{
			get
			{
				return this._privateRewItemIcon2AProperty;
			}
		}

		public string RewItemIcon2A
		{
			get
			{
				return this.RewItemIcon2AProperty.GetValue();
			}
			set
			{
				this.RewItemIcon2AProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewItemIcon2B
		private readonly Property<string> _privateRewItemIcon2BProperty = new Property<string>();

		public Property<string> RewItemIcon2BProperty
		{
			get
			{
				return this._privateRewItemIcon2BProperty;
			}
		}

		public string RewItemIcon2B
		{
			get
			{
				return this.RewItemIcon2BProperty.GetValue();
			}
			set
			{
				this.RewItemIcon2BProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewItemIcon3
		private readonly Property<string> _privateRewItemIcon3Property = new Property<string>();

		public Property<string> RewItemIcon3Property
		{
			get
			{
				return this._privateRewItemIcon3Property;
			}
		}

		public string RewItemIcon3
		{
			get
			{
				return this.RewItemIcon3Property.GetValue();
			}
			set
			{
				this.RewItemIcon3Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewItemIcon3A
		private readonly Property<string> _privateRewItemIcon3AProperty = new Property<string>();

		public Property<string> RewItemIcon3AProperty
		{
			get
			{
				return this._privateRewItemIcon3AProperty;
			}
		}

		public string RewItemIcon3A
		{
			get
			{
				return this.RewItemIcon3AProperty.GetValue();
			}
			set
			{
				this.RewItemIcon3AProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewItemIcon3B
		private readonly Property<string> _privateRewItemIcon3BProperty = new Property<string>();

		public Property<string> RewItemIcon3BProperty
		{
			get
			{
				return this._privateRewItemIcon3BProperty;
			}
		}

		public string RewItemIcon3B
		{
			get
			{
				return this.RewItemIcon3BProperty.GetValue();
			}
			set
			{
				this.RewItemIcon3BProperty.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewItemId1
		/// <summary>
		/// Reward item ids and the counts below line up by suffix, for example RewItemId1 with
		/// RewItemCnt1. Nothing here checks that they agree, and DataInit sets all six to 0.
		/// </summary>
		private readonly Property<int> _privateRewItemId1Property = new Property<int>();

		public Property<int> RewItemId1Property
		{
			get
			{
				return this._privateRewItemId1Property;
			}
		}

		public int RewItemId1
		{
			get
			{
				return this.RewItemId1Property.GetValue();
			}
			set
			{
				this.RewItemId1Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewItemId2
		private readonly Property<int> _privateRewItemId2Property = new Property<int>();

		public Property<int> RewItemId2Property
		{
			get
			{
				return this._privateRewItemId2Property;
			}
		}

		public int RewItemId2
		{
			get
			{
				return this.RewItemId2Property.GetValue();
			}
			set
			{
				this.RewItemId2Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewItemId3
		private readonly Property<int> _privateRewItemId3Property = new Property<int>();

		public Property<int> RewItemId3Property
		{
			get
			{
				return this._privateRewItemId3Property;
			}
		}

		public int RewItemId3
		{
			get
			{
				return this.RewItemId3Property.GetValue();
			}
			set
			{
				this.RewItemId3Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewItemCnt1
		private readonly Property<int> _privateRewItemCnt1Property = new Property<int>();

		public Property<int> RewItemCnt1Property
		{
			get
			{
				return this._privateRewItemCnt1Property;
			}
		}

		public int RewItemCnt1
		{
			get
			{
				return this.RewItemCnt1Property.GetValue();
			}
			set
			{
				this.RewItemCnt1Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewItemCnt2
		private readonly Property<int> _privateRewItemCnt2Property = new Property<int>();

		public Property<int> RewItemCnt2Property
		{
			get
			{
				return this._privateRewItemCnt2Property;
			}
		}

		public int RewItemCnt2
		{
			get
			{
				return this.RewItemCnt2Property.GetValue();
			}
			set
			{
				this.RewItemCnt2Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewItemCnt3
		private readonly Property<int> _privateRewItemCnt3Property = new Property<int>();

		public Property<int> RewItemCnt3Property
		{
			get
			{
				return this._privateRewItemCnt3Property;
			}
		}

		public int RewItemCnt3
		{
			get
			{
				return this.RewItemCnt3Property.GetValue();
			}
			set
			{
				this.RewItemCnt3Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewNpcId1
		/// <summary>
		/// NPC reward slots line up by suffix: RewNpcId n, RewNpcValue n and RewNpcIcon n. DataInit
		/// sets the ids and values to 0 and the icons to string.Empty for all three slots.
		/// </summary>
		private readonly Property<int> _privateRewNpcId1Property = new Property<int>();

		public Property<int> RewNpcId1Property
		{
			get
			{
				return this._privateRewNpcId1Property;
			}
		}

		public int RewNpcId1
		{
			get
			{
				return this.RewNpcId1Property.GetValue();
			}
			set
			{
				this.RewNpcId1Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewNpcValue1
		private readonly Property<int> _privateRewNpcValue1Property = new Property<int>();

		public Property<int> RewNpcValue1Property
		{
			get
			{
				return this._privateRewNpcValue1Property;
			}
		}

		public int RewNpcValue1
		{
			get
			{
				return this.RewNpcValue1Property.GetValue();
			}
			set
			{
				this.RewNpcValue1Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewNpcId2
		private readonly Property<int> _privateRewNpcId2Property = new Property<int>();

		public Property<int> RewNpcId2Property
		{
			get
			{
				return this._privateRewNpcId2Property;
			}
		}

		public int RewNpcId2
		{
			get
			{
				return this.RewNpcId2Property.GetValue();
			}
			set
			{
				this.RewNpcId2Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewNpcValue2
		private readonly Property<int> _privateRewNpcValue2Property = new Property<int>();

		public Property<int> RewNpcValue2Property
		{
			get
			{
				return this._privateRewNpcValue2Property;
			}
		}

		public int RewNpcValue2
		{
			get
			{
				return this.RewNpcValue2Property.GetValue();
			}
			set
			{
				this.RewNpcValue2Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewNpcId3
		private readonly Property<int> _privateRewNpcId3Property = new Property<int>();

		public Property<int> RewNpcId3Property
		{
			get
			{
				return this._privateRewNpcId3Property;
			}
		}

		public int RewNpcId3
		{
			get
			{
				return this.RewNpcId3Property.GetValue();
			}
			set
			{
				this.RewNpcId3Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewNpcValue3
		private readonly Property<int> _privateRewNpcValue3Property = new Property<int>();

		public Property<int> RewNpcValue3Property
		{
			get
			{
				return this._privateRewNpcValue3Property;
			}
		}

		public int RewNpcValue3
		{
			get
			{
				return this.RewNpcValue3Property.GetValue();
			}
			set
			{
				this.RewNpcValue3Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewNpcIcon1
		private readonly Property<string> _privateRewNpcIcon1Property = new Property<string>();

		public Property<string> RewNpcIcon1Property
		{
			get
			{
				return this._privateRewNpcIcon1Property;
			}
		}

		public string RewNpcIcon1
		{
			get
			{
				return this.RewNpcIcon1Property.GetValue();
			}
			set
			{
				this.RewNpcIcon1Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewNpcIcon2
		private readonly Property<string> _privateRewNpcIcon2Property = new Property<string>();

		public Property<string> RewNpcIcon2Property
		{
			get
			{
				return this._privateRewNpcIcon2Property;
			}
		}

		public string RewNpcIcon2
		{
			get
			{
				return this.RewNpcIcon2Property.GetValue();
			}
			set
			{
				this.RewNpcIcon2Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewNpcIcon3
		private readonly Property<string> _privateRewNpcIcon3Property = new Property<string>();

		public Property<string> RewNpcIcon3Property
		{
			get
			{
				return this._privateRewNpcIcon3Property;
			}
		}

		public string RewNpcIcon3
		{
			get
			{
				return this.RewNpcIcon3Property.GetValue();
			}
			set
			{
				this.RewNpcIcon3Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - Field1
		/// <summary>
		/// DataInit resets Field1 to Field3 to 0 but keeps the matching FieldName and FieldIconName
		/// strings below. After a reset, a name can remain set while its number is 0.
		/// </summary>
		private readonly Property<int> _privateField1Property = new Property<int>();

		public Property<int> Field1Property
		{
			get
			{
				return this._privateField1Property;
			}
		}

		public int Field1
		{
			get
			{
				return this.Field1Property.GetValue();
			}
			set
			{
				this.Field1Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - Field2
		private readonly Property<int> _privateField2Property = new Property<int>();

		public Property<int> Field2Property
		{
			get
			{
				return this._privateField2Property;
			}
		}

		public int Field2
		{
			get
			{
				return this.Field2Property.GetValue();
			}
			set
			{
				this.Field2Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - Field3
		private readonly Property<int> _privateField3Property = new Property<int>();

		public Property<int> Field3Property
		{
			get
			{
				return this._privateField3Property;
			}
		}

		public int Field3
		{
			get
			{
				return this.Field3Property.GetValue();
			}
			set
			{
				this.Field3Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - FieldName1
		private readonly Property<string> _privateFieldName1Property = new Property<string>();

		public Property<string> FieldName1Property
		{
			get
			{
				return this._privateFieldName1Property;
			}
		}

		public string FieldName1
		{
			get
			{
				return this.FieldName1Property.GetValue();
			}
			set
			{
				this.FieldName1Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - FieldName2
		private readonly Property<string> _privateFieldName2Property = new Property<string>();

		public Property<string> FieldName2Property
		{
			get
			{
				return this._privateFieldName2Property;
			}
		}

		public string FieldName2
		{
			get
			{
				return this.FieldName2Property.GetValue();
			}
			set
			{
				this.FieldName2Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - FieldName3
		private readonly Property<string> _privateFieldName3Property = new Property<string>();

		public Property<string> FieldName3Property
		{
			get
			{
				return this._privateFieldName3Property;
			}
		}

		public string FieldName3
		{
			get
			{
				return this.FieldName3Property.GetValue();
			}
			set
			{
				this.FieldName3Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - FieldIconName1
		/// <summary>
		/// Like FieldName1 to FieldName3, these three icon strings keep their values through
		/// DataInit.
		/// </summary>
		private readonly Property<string> _privateFieldIconName1Property = new Property<string>();

		public Property<string> FieldIconName1Property
		{
			get
			{
				return this._privateFieldIconName1Property;
			}
		}

		public string FieldIconName1
		{
			get
			{
				return this.FieldIconName1Property.GetValue();
			}
			set
			{
				this.FieldIconName1Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - FieldIconName2
		private readonly Property<string> _privateFieldIconName2Property = new Property<string>();

		public Property<string> FieldIconName2Property
		{
			get
			{
				return this._privateFieldIconName2Property;
			}
		}

		public string FieldIconName2
		{
			get
			{
				return this.FieldIconName2Property.GetValue();
			}
			set
			{
				this.FieldIconName2Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - FieldIconName3
		private readonly Property<string> _privateFieldIconName3Property = new Property<string>();

		public Property<string> FieldIconName3Property
		{
			get
			{
				return this._privateFieldIconName3Property;
			}
		}

		public string FieldIconName3
		{
			get
			{
				return this.FieldIconName3Property.GetValue();
			}
			set
			{
				this.FieldIconName3Property.SetValue((value));
			}
		}
		#endregion

		#region 속성 - RewDesc
		/// <summary>
		/// DataInit does not reset RewDesc either.
		/// </summary>
		private readonly Property<string> _privateRewDescProperty = new Property<string>();

		public Property<string> RewDescProperty
		{
			get
			{
				return this._privateRewDescProperty;
			}
		}

		public string RewDesc
		{
			get
			{
				return this.RewDescProperty.GetValue();
			}
			set
			{
				this.RewDescProperty.SetValue((value));
			}
		}
		#endregion
		#region 속성 - Step1
		/// <summary>
		/// A public, non-readonly field rather than a Property. The constructor assigns it once,
		/// but any code can replace it or set it to null. A null here would make DataInit throw and
		/// change what GetQuestStep(0) returns.
		/// </summary>
		public CDQuestStep Step1;
		#endregion

		#region 속성 - Step2
		/// <summary>
		/// This is the object returned by GetQuestStep(1).
		/// </summary>
		public CDQuestStep Step2;
		#endregion

		#region 속성 - Step3
		/// <summary>
		/// This is the object returned by GetQuestStep(2).
		/// </summary>
		public CDQuestStep Step3;
		#endregion

		#endregion

		#region Public 함수

		/// <summary>
		/// Resets the numeric reward state to zero and clears the icon strings. It assigns through
		/// the public setters, so each value passes through its Property's SetValue as an ordinary
		/// write would. It does not touch PrevQuestID, NextQuestID, titles, scripts, flags,
		/// RemainTime, atlas values, reward item icon strings, FieldName, FieldIconName or RewDesc.
		/// </summary>
		public void DataInit()
        {
            // Sets the currency, experience and heart rewards to 0.
            RewExp = 0;
            RewGold = 0;
            RewCash = 0;
            RewHeart = 0;

            // Sets the ids and counts of all three item slots to 0.
            RewItemId1 = 0;
            RewItemId2 = 0;
            RewItemId3 = 0;
            RewItemCnt1 = 0;
            RewItemCnt2 = 0;
            RewItemCnt3 = 0;

            RewNpcId1 = 0;
            RewNpcId2 = 0;
            RewNpcId3 = 0;
            RewNpcValue1 = 0;
            RewNpcValue2 = 0;
            RewNpcValue3 = 0;
            // Uses string.Empty instead of null, so readers of RewNpcIcon1 to RewNpcIcon3 get an
            // empty string after a reset.
            RewNpcIcon1 = string.Empty;
            RewNpcIcon2 = string.Empty;
            RewNpcIcon3 = string.Empty;

            Field1 = 0;
            Field2 = 0;
            Field3 = 0;

            // Clears only each step's icon name strings; progress, flags, description and the
            // step's own RewGold keep their values. This requires all three steps to be non-null.
            Step1.InitItemIcon();
            Step2.InitItemIcon();
            Step3.InitItemIcon();
        }

        /// <summary>
        /// Maps a zero-based index to a step: 0 gives Step1, 1 gives Step2 and 2 gives Step3. For
        /// example, GetQuestStep(2) returns the object in Step3.
        /// </summary>
        public CDQuestStep GetQuestStep(int n)
        {
            // The mapping is a fixed switch over three fields, so adding a fourth step means
            // adding a field, a case here, a line in the constructor and a line in DataInit.
            switch (n)
            {
                case 0:
                    return Step1;

                case 1:
                    return Step2;

                case 2:
                    return Step3;
            }
            // Any other index, including -1 or 3, reaches here and returns null, so callers that
            // loop past three steps must check the result before using it.
            return null;
        }
        #endregion
    }

}
