/*
 * Spawns pooled reward popups (exp, item, gold, cash, heart) and quest item-minus markers on this
 * UI panel, and aims each popup at a target handler registered for its kind. Callers register
 * handlers with SetTargetObject. AddExp, AddItem and AddPrice then find the target through
 * GetHandlerPos, convert field positions into panel-local space, take an instance from mObjPool
 * and hand it OnFarmingResultFinished as its finish callback. That callback returns the instance
 * to the pool. When no used instance of that reward type remains, it moves the matching
 * CDHudDisplay status from HaveResultObj to ZeroResultObj.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.GameData;

public class RsUIPanelResultObjMgr : MonoBehaviour
{
	/// <summary>
	/// Each value is cast to int and passed to mObjPool.UseItem and to the Init call, so reordering
	/// these values changes the numbers the pool and spawned objects see.
	/// </summary>
	public enum ePrefabKind
	{
		FarmingResultExp,
		FarmingResultItem,
		FarmingResultPrice,
		UIRewardExp,
		UIRewardGold,
		UIRewardCash,
		UIRewardHeart,
		UIRewardItem,
		QuestMinusItem
	}
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy only while it still points at this object, so
	/// destroying an older instance does not wipe a newer one's registration.
	/// </summary>
	static RsUIPanelResultObjMgr m_instance; 
	
	public GameObject TestPos = null;

	// FarmingResultExp Prefab
	public RsFarmingResultExp Farming_Exp;

	// FarmingResultItem Prefab
	public RsFarmingResultExp Farming_Item;

	// FarmingResultPrice Prefab
	public RsFarmingResultExp Farming_Price;

	// FarmingResult Price Tint
	public Color Famring_Gold_TintColor;
	/// <summary>
	/// These tints are used only for field-position price popups, through InitPrice; UI-position
	/// popups go through InitText and get no tint.
	/// </summary>
	public Color Famring_Cash_TintColor;
	public Color Famring_Heart_TintColor;

	// UIRewardExp Prefab
	public RsFarmingResultExp UI_Exp;

	// UIRewardItem Prefab
	public RsFarmingResultExp UI_Item;

	// UIRewardGold Prefab
	public RsFarmingResultExp UI_Gold;

	// UIRewardCash Prefab
	public RsFarmingResultExp UI_Cash;

	// UIRewardHeart Prefab
	public RsFarmingResultExp UI_Heart;

	/// <summary>
	/// Prefab spawned by QuestItemMinus.
	/// </summary>
	public RsQuestMinusItem Quest_ItemMinus;

	public static RsUIPanelResultObjMgr Get
	{
		get { return m_instance; }
	}
	
	//< Private Fields ---------------------------
	
	[System.NonSerialized]
	public bool TestEffect_HarvestBonus = false;
	
	/// <summary>
	/// Weak references keep this manager from holding handlers alive, so a lookup can find an entry
	/// whose Target is gone.
	/// </summary>
	private Dictionary<eRsUIResultTargetKind, System.WeakReference> ResultTargetDic = new Dictionary<eRsUIResultTargetKind, System.WeakReference>();
	/// <summary>
	/// Position captured at registration; GetHandlerPos falls back to it when the weak reference is
	/// empty. ClearTargetObject empties only ResultTargetDic, so these positions outlive it.
	/// </summary>
	private Dictionary<eRsUIResultTargetKind, Vector3> ResultTargetLastPosDic = new Dictionary<eRsUIResultTargetKind, Vector3>();

	/// <summary>
	/// Its use and unused attach nodes are assigned in Awake, before any Add call can spawn from
	/// it.
	/// </summary>
	protected RsUIPool mObjPool = new RsUIPool();
	
	private UIPanel MyPanel = null;
	
	/// <summary>
	/// Scratch value rewritten on every read of TestFieldWorldPos.
	/// </summary>
	private Vector3 fieldWorldPos = Vector3.zero;
	
	
	//< MonoBehaviour event functions ---------------------------
	public void Awake()
	{
		m_instance = this;
		
		MyPanel = gameObject.GetComponent<UIPanel>();
		
		mObjPool.UseAttachNode = RsUtil.FindChildOrMake(transform, "UseNode", true);            // 적용된 아이템 담을 GameObject(빈)
		mObjPool.UnUseAttachNode = RsUtil.FindChildOrMake(transform, "UnUseNode", true);        // 미적용 아이템 담을 GameObject(빈)
		
		// 미적용 아이템 위치 화면밖으로 이동
		mObjPool.UnUseAttachNode.transform.position = RsUIPool.UnUsedItemWorldPos;
		
		// A missing UIPanel is only logged; Awake has already finished setting up the pool.
		if(MyPanel == null)
		{
			RsDebug.LogError( eRsDebug.UI, "RsUIPanelResultObjMgr.Awake Failed !!! [ MyPanel is null ]");
		}
	}
	
	public void OnDestroy()
	{
		if( m_instance == this )
		{
			m_instance = null;
		}
	}
	
	//> MonoBehaviour event functions ---------------------------
	//< Public Functions ---------------------------

	public void ClearTargetObject()
	{
		ResultTargetDic.Clear();
	}

	/// <summary>
	/// A null handler is ignored and leaves any earlier entry for that kind in place. The stored
	/// position is a snapshot taken now and is not updated if the handler moves later.
	/// </summary>
	public void SetTargetObject(eRsUIResultTargetKind kind, RsUIResultTargetHandler handler)
	{
		if(handler != null)
		{
			ResultTargetDic[kind] = new System.WeakReference(handler);
			ResultTargetLastPosDic[kind] = handler.transform.position;
		}
	}
	
	public RsUIResultTargetHandler GetHandler(eRsUIResultTargetKind kind)
	{
		System.WeakReference weakRef;
		if (ResultTargetDic.TryGetValue(kind, out weakRef))
		{
			return weakRef.Target != null ? (weakRef.Target as RsUIResultTargetHandler) : null;
		}

		return null;
	}

	/// <summary>
	/// Returns true with the live handler and its current position. If the handler is gone, it
	/// returns true with handler null and the registration-time position. Example: registered at
	/// (10,0,0), handler since collected, gives true, null, (10,0,0). It returns false, leaving
	/// handlerPos untouched, only when the kind was never registered.
	/// </summary>
	public bool GetHandlerPos(eRsUIResultTargetKind kind, ref RsUIResultTargetHandler handler, ref Vector3 handlerPos)
	{
		handler = null;

		System.WeakReference weakRef;
		if (ResultTargetDic.TryGetValue(kind, out weakRef) && weakRef != null && weakRef.Target != null)
		{
			handler = (weakRef.Target as RsUIResultTargetHandler);
		}

		if(handler != null)
		{
			handlerPos = handler.transform.position;
			return true;
		}
		
		Vector3 lastPos;		
		if (ResultTargetLastPosDic.TryGetValue(kind, out lastPos))
		{
			handlerPos = lastPos;
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Checks run in a fixed order: handler lookup, then a logged-only warning, then a silent
	/// return when exp &lt;= 0. A missing target is therefore reported even for zero exp.
	/// </summary>
	public void AddExp(int exp, long totalExp, ref int createIndex, bool isFieldWorldPos, Vector3 worldPos)
	{
		RsUIResultTargetHandler handler = null;
		Vector3 handlerPos = new Vector3();
		if(false == GetHandlerPos(eRsUIResultTargetKind.Exp, ref handler, ref handlerPos))
		{
			RsDebug.LogError( eRsDebug.UI, "RsUIPanelResultObjMgr.AddExp Error!!!. [ TargetHandler is null ]" );
			return;
		}
		
		// A NotSetResultObj status is only logged; the popup is still spawned.
		if( CDHudDisplay.Get != null &&  
		   CDHudDisplay.Get.LevelInfo.Status == eRsHudStatus.NotSetResultObj )
		{
			RsDebug.LogError( eRsDebug.UI, "RsUIPanelResultObjMgr.AddExp Warning!!!. [ CDHudDisplay.LevelInfo.Status == {0} ]", 
			                 CDHudDisplay.Get.LevelInfo.Status );
		}
		
		if(exp <= 0)
		{
			return;
		}
		
		Vector3 convertedWorldPos = worldPos;
		RsFarmingResultExp prefabObj = null;
		RsUIPanelResultObjMgr.ePrefabKind prefabKind = ePrefabKind.FarmingResultExp;
		
		if(isFieldWorldPos == true)
		{
			// Field coordinates are converted into UI world space first; UI positions are used as
			// given.
			convertedWorldPos = RsCamera.FieldPos_To_UIPos(worldPos, true);
			
			prefabObj = Farming_Exp;
			prefabKind = ePrefabKind.FarmingResultExp;
		}
		else
		{
			prefabObj = UI_Exp;
			prefabKind = ePrefabKind.UIRewardExp;
		}

		if(prefabObj == null)
		{
			RsDebug.LogError( eRsDebug.UI, "RsUIPanelResultObjMgr.AddExp Error!!!. [ prefabObj is null ]" );
			return;
		}

		// Flattening z to 0 keeps every popup on the panel plane, whatever depth the source
		// position had.
		Vector3 localPos = transform.worldToLocalMatrix.MultiplyPoint( convertedWorldPos );
		localPos.z = 0.0f;

		RsFarmingResultExp obj = mObjPool.UseItem<RsFarmingResultExp>( prefabObj.gameObject, localPos, (int)prefabKind );
		if( obj != null )
		{
			if(CDHudDisplay.Get != null)
			{
				// Marks the level HUD as having a popup in flight; OnFarmingResultFinished moves
				// it to ZeroResultObj once the last EXP popup finishes.
				CDHudDisplay.Get.LevelInfo.Status = eRsHudStatus.HaveResultObj;
			}

			Vector3 handlerLocalPos = transform.worldToLocalMatrix.MultiplyPoint(handlerPos);
			// The popup flies from localPos to the handler's panel-local position and calls
			// OnFarmingResultFinished when it is done.
			obj.InitText(handler, Ref_RewardType.EXP, exp, totalExp, createIndex, localPos, handlerLocalPos, (int)prefabKind, new RsFarmingResultMove._OnActionFinished(OnFarmingResultFinished));
			
			// 삭제된 오브젝트의 index에 새로  init 될수도 있으므로 새로운 index 지정한다..
			++createIndex;
		}
	}
		
	/// <summary>
	/// Items gain a stacking rule that exp lacks, and they drive InventoryGageInfo instead of
	/// LevelInfo, without the NotSetResultObj warning.
	/// </summary>
	public void AddItem(int itemID, int itemCount, ref int createIndex, bool isFieldWorldPos, Vector3 worldPos)
	{
		RsUIResultTargetHandler handler = null;
		Vector3 handlerPos = new Vector3();
		if(false == GetHandlerPos(eRsUIResultTargetKind.Item, ref handler, ref handlerPos))
		{
			RsDebug.LogError( eRsDebug.UI, "RsUIPanelResultObjMgr.AddItem Error!!!. [ TargetHandler is null ]" );
			return;
		}
		
		
		Vector3 convertedWorldPos = worldPos;
		RsFarmingResultExp prefabObj = null;
		RsUIPanelResultObjMgr.ePrefabKind prefabKind = ePrefabKind.FarmingResultItem;
		int stackMax = 1;
		int effectNumberCount = 0;
		
		if(isFieldWorldPos == true)
		{
			convertedWorldPos = RsCamera.FieldPos_To_UIPos(worldPos, true);
			
			prefabObj = Farming_Item;
			prefabKind = ePrefabKind.FarmingResultItem;
			// In field mode, up to 9 items spawn one popup each; from 10 up they merge into one
			// popup.
			stackMax = 10;
			effectNumberCount = 2;
		}
		else
		{
			prefabObj = UI_Item;
			prefabKind = ePrefabKind.UIRewardItem;
			stackMax = 1;
			effectNumberCount = 1;
		}

		if(prefabObj == null)
		{
			RsDebug.LogError( eRsDebug.UI, "RsUIPanelResultObjMgr.AddItem Error!!!. [ prefabObj is null ]" );
			return;
		}

		Vector3 localPos = transform.worldToLocalMatrix.MultiplyPoint( convertedWorldPos );
		localPos.z = 0.0f;

		// With itemCount >= stackMax, one popup shows the whole count; otherwise itemCount popups
		// show 1 each. Field, stackMax 10: 3 gives three popups of 1, and 12 gives one popup of
		// 12. UI, stackMax 1: any count from 1 up gives one popup. A count of 0 or less gives
		// createCount <= 0, so nothing spawns.
		int createCount = itemCount >= stackMax ? 1 : itemCount;
		int itemTemp = itemCount >= stackMax ? itemCount : 1;
		for(int i = 0; i < createCount; ++i)
		{
			RsFarmingResultExp obj = mObjPool.UseItem<RsFarmingResultExp>( prefabObj.gameObject, localPos, (int)prefabKind );
			if( obj != null )
			{
				if(CDHudDisplay.Get != null)
				{
					CDHudDisplay.Get.InventoryGageInfo.Status = eRsHudStatus.HaveResultObj;
				}

				Vector3 handlerLocalPos = transform.worldToLocalMatrix.MultiplyPoint(handlerPos);
				obj.InitItem(handler, itemID, itemTemp, effectNumberCount, createIndex, localPos, handlerLocalPos, (int)prefabKind, new RsFarmingResultMove._OnActionFinished(OnFarmingResultFinished));
				
				// 삭제된 오브젝트의 index에 새로  init 될수도 있으므로 새로운 index 지정한다..
				++createIndex;
			}	
		}
	}
		
	/// <summary>
	/// A non-positive priceValue is rejected before any HUD status or handler lookup. Each currency
	/// then sets its HUD status inside the switch, before the handler and prefab checks below.
	/// </summary>
	public void AddPrice(Ref_PriceType priceType, long priceValue, long totalValue, ref int createIndex, bool isFieldWorldPos, Vector3 worldPos)
	{
		if(priceValue <= 0)
		{
			RsDebug.LogError( eRsDebug.UI, "RsUIPanelResultObjMgr.AddPrice Error!!!. [ priceValue is {0} ]", priceValue );
			return;
		}

		RsUIPanelResultObjMgr.ePrefabKind prefabKind = ePrefabKind.FarmingResultPrice;
		Ref_RewardType rewardType = Ref_RewardType.Max;
		

		RsFarmingResultExp prefabObj = null;
		RsUIResultTargetHandler handler = null;
		Color tintColor = Color.white;
		Vector3 handlerPos = new Vector3();
		bool pickedHandlerPos = false;

		int stackMax = 1;
		switch(priceType)
		{
			case Ref_PriceType.GOLD:
			{
				if(CDHudDisplay.Get != null)
				{
					if( CDHudDisplay.Get.Gold.Status == eRsHudStatus.NotSetResultObj )
					{
						RsDebug.LogError( eRsDebug.UI, "RsUIPanelResultObjMgr.AddPrice Warning!!!. [ priceType = {0}, CDHudDisplay.Gold.Status == {1} ]", 
						                 priceType,
						                 CDHudDisplay.Get.Gold.Status );
					}

					CDHudDisplay.Get.Gold.Status = eRsHudStatus.HaveResultObj;
				}
				
				// The result is checked after the switch, so all currencies share one failure
				// path.
				pickedHandlerPos = GetHandlerPos(eRsUIResultTargetKind.Gold, ref handler, ref handlerPos);
				
				if(isFieldWorldPos == true)
				{
					tintColor  = Famring_Gold_TintColor;
					prefabObj = Farming_Price;
					prefabKind = ePrefabKind.FarmingResultPrice;
				}
				else
				{
					prefabObj = UI_Gold;
					prefabKind = ePrefabKind.UIRewardGold;
				}
				
				stackMax = 1;
				rewardType = Ref_RewardType.GOLD;
				
				break;
			}
			case Ref_PriceType.CASH:
			{
				if(CDHudDisplay.Get != null)
				{
					if( CDHudDisplay.Get.Cash.Status == eRsHudStatus.NotSetResultObj )
					{
						RsDebug.LogError( eRsDebug.UI, "RsUIPanelResultObjMgr.AddPrice Warning!!!. [ priceType = {0}, CDHudDisplay.Cash.Status == {1} ]", 
						                 priceType,
						                 CDHudDisplay.Get.Cash.Status );
					}

					CDHudDisplay.Get.Cash.Status = eRsHudStatus.HaveResultObj;
				}
				
				pickedHandlerPos = GetHandlerPos(eRsUIResultTargetKind.Cash, ref handler, ref handlerPos);
				
				if(isFieldWorldPos == true)
				{
					tintColor  = Famring_Cash_TintColor;
					prefabObj = Farming_Price;
					prefabKind = ePrefabKind.FarmingResultPrice;
				}
				else
				{
					prefabObj = UI_Cash;
					prefabKind = ePrefabKind.UIRewardCash;
				}
				
				stackMax = 1;
				rewardType = Ref_RewardType.CASH;
				break;
			}
			case Ref_PriceType.HEART:
			{
				if(CDHudDisplay.Get != null)
				{
					if( CDHudDisplay.Get.Heart.Status == eRsHudStatus.NotSetResultObj )
					{
						RsDebug.LogError( eRsDebug.UI, "RsUIPanelResultObjMgr.AddPrice Warning!!!. [ priceType = {0}, CDHudDisplay.Heart.Status == {1} ]", 
						                 priceType,
						                 CDHudDisplay.Get.Heart.Status );
					}

					CDHudDisplay.Get.Heart.Status = eRsHudStatus.HaveResultObj;
				}
				
				pickedHandlerPos = GetHandlerPos(eRsUIResultTargetKind.Heart, ref handler, ref handlerPos);
				
				if(isFieldWorldPos == true)
				{
					// Only heart popups from field positions stack by count; every other currency
					// always spawns a single popup.
					stackMax = 10;
					tintColor  = Famring_Heart_TintColor;
					prefabObj = Farming_Price;
					prefabKind = ePrefabKind.FarmingResultPrice;
				}
				else
				{
					stackMax = 1;
					prefabObj = UI_Heart;
					prefabKind = ePrefabKind.UIRewardHeart;
				}
				
				rewardType = Ref_RewardType.HEART;
				
				break;
		
			}
			// REALCASH reuses the Cash HUD status, target, tint and prefab, and reports itself as
			// CASH. Its popups are therefore counted together with CASH in GetResultObjectCount.
			case Ref_PriceType.REALCASH:
			{
				if(CDHudDisplay.Get != null)
				{
					if( CDHudDisplay.Get.Cash.Status == eRsHudStatus.NotSetResultObj )
					{
						RsDebug.LogError( eRsDebug.UI, "RsUIPanelResultObjMgr.AddPrice Warning!!!. [ priceType = {0}, CDHudDisplay.Cash.Status == {1} ]", 
						                 priceType,
						                 CDHudDisplay.Get.Cash.Status );
					}

					CDHudDisplay.Get.Cash.Status = eRsHudStatus.HaveResultObj;
				}

				pickedHandlerPos = GetHandlerPos(eRsUIResultTargetKind.Cash, ref handler, ref handlerPos);
				
				if(isFieldWorldPos == true)
				{
					tintColor  = Famring_Cash_TintColor;
					prefabObj = Farming_Price;
					prefabKind = ePrefabKind.FarmingResultPrice;
				}
				else
				{
					prefabObj = UI_Cash;
					prefabKind = ePrefabKind.UIRewardCash;
				}
				
				stackMax = 1;
				rewardType = Ref_RewardType.CASH;
				break;
			}
			// An unknown type leaves pickedHandlerPos false, so the method returns at the handler
			// check.
			default:
			{
				RsDebug.LogError( eRsDebug.UI, "RsUIPanelResultObjMgr.AddPrice Error!!!. [ priceType is {0} ]", priceType );
				break;
			}
		}
		
		if(pickedHandlerPos == false)
		{
			RsDebug.LogError( eRsDebug.UI, "RsUIPanelResultObjMgr.AddPrice Error!!!. [ TargetHandler is null ]" );
			return;
		}
		
		if(prefabObj == null)
		{
			RsDebug.LogError( eRsDebug.UI, "RsUIPanelReusltObjMgr.AddPrice Error!!!. [ prefabObj is null ]" );
			return;
		}

		Vector3 worldPos_temp = worldPos;
		if(isFieldWorldPos == true)
		{
			worldPos_temp = RsCamera.FieldPos_To_UIPos(worldPos, true);
		}
		
		Vector3 localPos = transform.worldToLocalMatrix.MultiplyPoint( worldPos_temp );
		localPos.z = 0.0f;

		// Same stacking rule as AddItem, on long values. Heart from the field (stackMax 10): 4
		// gives four popups of 1, and 25 gives one popup of 25.
		long createCount = priceValue >= stackMax ? 1 : priceValue;
		long priceTemp = priceValue >= stackMax ? priceValue : 1;
		for(int i = 0; i < createCount; ++i)
		{
			RsFarmingResultExp obj = mObjPool.UseItem<RsFarmingResultExp>( prefabObj.gameObject, localPos, (int)prefabKind );
			if( obj != null )
			{
				Vector3 handlerLocalPosition = transform.worldToLocalMatrix.MultiplyPoint(handlerPos);

				// Field popups get the currency tint through InitPrice; UI popups use InitText
				// with the mapped reward type.
				if(isFieldWorldPos == true)
				{
					obj.InitPrice(handler, priceType, priceTemp, totalValue, tintColor, createIndex, localPos, handlerLocalPosition, (int)prefabKind, new RsFarmingResultMove._OnActionFinished(OnFarmingResultFinished));
				}
				else
				{
					obj.InitText(handler, rewardType, priceTemp, totalValue, createIndex, localPos, handlerLocalPosition, (int)prefabKind, new RsFarmingResultMove._OnActionFinished(OnFarmingResultFinished));
				}	
				
				// 삭제된 오브젝트의 index에 새로  init 될수도 있으므로 새로운 index 지정한다..
				++createIndex;
			}
		}
	}	
		
	/// <summary>
	/// Finish callback handed to every popup spawned by the Add methods.
	/// </summary>
	public void OnFarmingResultFinished(RsFarmingResultMove move)
	{
		// Anything other than an RsFarmingResultExp is ignored and is not returned to the pool
		// here.
		RsFarmingResultExp obj = move as RsFarmingResultExp;
		if(obj != null)
		{
			// The reward type is read before the object goes back to the pool.
			Ref_RewardType rewardType = obj.RewardType;
			
			mObjPool.UnUseItem<RsFarmingResultExp>(obj, obj.PrefabKind);
			
			
			// The count is taken after UnUseItem, so it runs on the pool's state after this
			// object's return.
			int remainCount = GetResultObjectCount(rewardType);
			if(remainCount <= 0)
			{
				if(CDHudDisplay.Get != null)
				{
					// Only a HaveResultObj status is moved to ZeroResultObj; any other status, and
					// reward types without a case, leave the HUD unchanged.
					switch(rewardType)
					{	
						case Ref_RewardType.GOLD:
							if( CDHudDisplay.Get.Gold.Status == eRsHudStatus.HaveResultObj )
							{
								CDHudDisplay.Get.Gold.Status = eRsHudStatus.ZeroResultObj;
							}
							break;
						case Ref_RewardType.CASH:
							if( CDHudDisplay.Get.Cash.Status == eRsHudStatus.HaveResultObj )
							{
								CDHudDisplay.Get.Cash.Status = eRsHudStatus.ZeroResultObj;
							}
							break;
						case Ref_RewardType.HEART:
							if( CDHudDisplay.Get.Heart.Status == eRsHudStatus.HaveResultObj )
							{
								CDHudDisplay.Get.Heart.Status = eRsHudStatus.ZeroResultObj;
							}
							break;
						case Ref_RewardType.EXP:
							if( CDHudDisplay.Get.LevelInfo.Status == eRsHudStatus.HaveResultObj )
							{
								CDHudDisplay.Get.LevelInfo.Status = eRsHudStatus.ZeroResultObj;
							}
							break;
						case Ref_RewardType.ITEM:
							if( CDHudDisplay.Get.InventoryGageInfo.Status == eRsHudStatus.HaveResultObj )
							{
								CDHudDisplay.Get.InventoryGageInfo.Status = eRsHudStatus.ZeroResultObj;
							}
							break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Linear scan of the pool's used RsFarmingResultExp instances, matched on RewardType; cost
	/// grows with the number of popups in flight.
	/// </summary>
	public int GetResultObjectCount(Ref_RewardType rewardType)
	{
		List<RsFarmingResultExp> useItemList = mObjPool.GetUsedItems<RsFarmingResultExp>();
		
		int count = 0;
		foreach(RsFarmingResultExp item in useItemList)
		{
			if(item.RewardType == rewardType)
			{
				++count;
			}
		}
		
		return count;
	}

	

	/// <summary>
	/// Converts TestPos, or this panel's own position, from UI space into field space. When a tile
	/// manager exists, z is pinned to its depth plus FIELD_OBJECT_Z_VALUE. Otherwise z is whatever
	/// the conversion produced.
	/// </summary>
	public Vector3 TestFieldWorldPos
	{
		get
		{

			if(TestPos != null)
			{
				fieldWorldPos = RsCamera.UIPos_To_FieldPos( TestPos.transform.position, true );
			}
			else
			{
				fieldWorldPos = RsCamera.UIPos_To_FieldPos( transform.position, true );
			}
			
			if(RsFieldTileMgr.Get != null)
			{
				fieldWorldPos.z = RsFieldTileMgr.Get.gameObject.transform.position.z + Constants.FIELD_OBJECT_Z_VALUE;
				return fieldWorldPos;
			}
			else
			{
				return fieldWorldPos;
			}
		}
	}	
				
	/// <summary>
	/// UI-space counterpart of TestFieldWorldPos, using the same TestPos fallback to this
	/// transform.
	/// </summary>
	public Vector3 TestUIWorldPos
	{
		get
		{

			if(TestPos != null)
			{
				return TestPos.transform.position;
			}
			else
			{
				return transform.position;
			}
		}
	}

	/// <summary>
	/// Unlike the Add methods, z is not flattened and no finish callback is registered. The return
	/// value is the marker's WaitTime when it has a tween player, otherwise 0, so callers can wait
	/// that long.
	/// </summary>
	public float QuestItemMinus(int ItemID,int count,Vector3 pos)
	{
		Vector3 localPos = transform.worldToLocalMatrix.MultiplyPoint( pos );
		RsQuestMinusItem obj = mObjPool.UseItem<RsQuestMinusItem>( Quest_ItemMinus.gameObject, localPos, (int) ePrefabKind.QuestMinusItem );
		if(obj != null)
		{
			obj.SetItem(ItemID);
			// Shows the count with a leading minus, e.g. 3 gives "-3".
			obj.lacount.text = string.Format("-{0}",count.ToString());
			if(obj.tweenPlayer != null)
				return obj.WaitTime;
		}
		return 0f;
	}
	//> Public Functions ---------------------------
}
