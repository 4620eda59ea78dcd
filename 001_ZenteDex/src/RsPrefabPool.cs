/*
 * Keeps one persistent pool object that hands out and takes back display copies of field and farm
 * prefabs for UI use, plus farming-result objects from a PathologicalGames SpawnPool. The static
 * Get accessor creates the instance on first use, from a loaded prefab or as a bare GameObject,
 * and keeps it across scene loads; after the application quits it makes no new one. Awake finds or
 * makes the "UseNode" and "UnUseNode" children that the RsUIPool parents copies under. UI spawns
 * look up item or farm data by ID, load the prefab, take a pooled copy keyed by that ID, and
 * switch off colliders and RsFieldActionCtrl components so the copy can't be clicked. Despawns
 * return the copy under the ID stored on it.
 */
using System;
using UnityEngine;
using PathologicalGames;
using ZenteDex;
using ZenteDex.GameData;

public class RsPrefabPool : MonoBehaviour
{
	// ========================================================================
	// 기본 구조
	// ========================================================================

	// 싱글톤 인스턴스.
	static RsPrefabPool m_Instance = null;

	/// <summary>
	/// Cleared in OnApplicationQuit, so a Get call during shutdown returns null instead of building
	/// a new instance.
	/// </summary>
	static bool m_IsAllowMake = true;

	public static bool IsInstancing
	{
		// Unlike Get, reading this never creates an instance.
		get { return (m_Instance != null) ? true : false; }
	}

	public static RsPrefabPool Get
	{
		get
		{
			if ( m_Instance == null && m_IsAllowMake ) // 인스턴스가 소멸상태면 생성시도
			{
				GameObject pPrefabObj = (GameObject)RsUtil.ResourcesLoad( "Singleton/RsPrefabPool", eBundleNameType.Singleton_PrefabPool );
				// If the prefab can't be loaded, an empty GameObject with only this component is
				// used. Its public FarmingResultObject and FarmingResultObjectPool fields are then
				// unassigned, so Spawn_FarmingResultObject logs an error and returns null.
				if( pPrefabObj == null )
				{
					GameObject pPoolObj = new GameObject();
					pPoolObj.name = "RsPrefabPool";
					pPoolObj.AddComponent<RsPrefabPool>();
					m_Instance = pPoolObj.GetComponent<RsPrefabPool>();
					GameObject.DontDestroyOnLoad( pPoolObj );
				}
				else
				{
					var pNewObj = (GameObject)GameObject.Instantiate( pPrefabObj );
					m_Instance = pNewObj.GetComponent<RsPrefabPool>();
					GameObject.DontDestroyOnLoad( pNewObj );
				}
			}
			return m_Instance;
		}
	}

	void OnApplicationQuit() 
	{
		m_IsAllowMake = false;
		if ( m_Instance == this ) 
		{
			// 인스턴스 정리.
			m_Instance = null;
		}
	}

	/// <summary>
	/// The check means destroying some other copy of this component leaves the current singleton in
	/// place.
	/// </summary>
	void OnDestroy()
	{
		if ( m_Instance == this )
		{
			// 인스턴스 정리.
			m_Instance = null;
		}
	}


	// ========================================================================
	// 개별 오브젝트 Pool
	// ========================================================================

	// FieldObject ( UI용 prefab ) 
	RsUIPool FieldObjectForUI = new RsUIPool();

	// Pathologic_Pool 타입 오브젝트
	// 농사결과 표시 오브젝트 
	public RsFarmingResultObject FarmingResultObject;	// 출력할 오브젝트 prefab
	public SpawnPool FarmingResultObjectPool;			// 농사결과 출력용 pool					



	public void Init()	// 특별히 초기화할 내용이 없음
	{
	}
	
	void Awake()
	{
		FieldObjectForUI.UseAttachNode = RsUtil.FindChildOrMake( transform, "UseNode", true );
		FieldObjectForUI.UnUseAttachNode = RsUtil.FindChildOrMake( transform, "UnUseNode", true );
		// Copies parked under the unused node end up at this fixed world position.
		FieldObjectForUI.UnUseAttachNode.transform.position = RsUIPool.UnUsedItemWorldPos;
	}



	// ========================================================================
	// UI용 FieldObject 
	// ========================================================================

	public RsFieldObject Spawn_FieldObjectForUI( Transform parent, int Item_ID )
	{
		RsDebug.Log( eRsDebug.Field, "========== Spawn1 ===  Id : " + Item_ID + " =======" );
		DBC_ItemData pItem = DBC_ItemData.GetData( Item_ID );
		if( pItem != null )
		{
			RsFieldObject pFieldObj = null;

			// FieldObject 프리팹 로딩
			eBundleNameType BundleNameType = eBundleNameType.None;
			string sResID = pItem.ResId;
			// Only a PLACEITEM picks a bundle: place type FIELD selects furnitures and PRODUCETYPE
			// selects FarmingObjs. Every other combination loads with None.
			if( pItem.ItemType == Ref_ItemType.PLACEITEM )
			{
				if( pItem.PlaceType == Type_ItemPlaceType.FIELD )
				{
					BundleNameType = eBundleNameType.furnitures;
				}
				else if( pItem.PlaceType == Type_ItemPlaceType.PRODUCETYPE )
				{
					BundleNameType = eBundleNameType.FarmingObjs;

				}
			}
			GameObject pPrefabObj = (GameObject)RsUtil.ResourcesLoad( sResID, BundleNameType );
			if( pPrefabObj == null ) 
			{
				RsDebug.LogError( eRsDebug.Singleton, "RsPrefabPool.Spawn_FieldobjectForUI Error !!! [ Prefab Object is null. PrefabName = {0}, BundleName = {1}", sResID, BundleNameType );
				return null;
			}

			// pool에서 제공하는 아이템으로 출력
			pFieldObj = FieldObjectForUI.UseItem<RsFieldObject>( pPrefabObj, Vector3.zero, Item_ID );
			if( pFieldObj != null )
			{ 
				pFieldObj.SpawnType = eRsSpawnType.UI; // UI용 
				pFieldObj.SpawnUI_ItemID = Item_ID; // 아이템ID. 회수할 때 해당 아이템ID정보가 필요함.

				// boxCollider,Script Turn Off ( 일반 필드 object는 빈 슬롯에 생성된 프리팹오브젝트에 설치하고, 해당 슬롯을 선택해서 정보를 볼 수 있어야함. 즉 클릭이 안됨 )
				if( parent != null ) pFieldObj.transform.parent = parent;
				// Passing true also includes inactive children, so colliders on hidden parts are
				// switched off as well.
				var aCols = pFieldObj.gameObject.GetComponentsInChildren<Collider>(true);
				for( int i = 0; i < aCols.Length; i++ )
				{
					aCols[i].enabled = false;
				}
				var aCtrls = pFieldObj.gameObject.GetComponentsInChildren<RsFieldActionCtrl>(true);
				for( int i = 0; i < aCtrls.Length; i++ )
				{
					aCtrls[i].enabled = false;
				}
			}
			else
			{
				RsDebug.LogError( eRsDebug.Singleton, "RsPrefabPool.Spawn_FieldobjectForUI Error!!! [ ItemID = {0} ]", Item_ID );
			}
			return pFieldObj;
		}
		return null;
	}

	public RsFieldObject Spawn_FarmObjectForUI( Transform parent, int farmID )
	{
		// Farm IDs share the same RsUIPool and the same SpawnUI_ItemID field as item IDs. The
		// bundle here is always FarmingObjs.
		DBC_FarmData farmdata = DBC_FarmData.GetData( farmID );
		if( farmdata != null)
		{
			RsFieldObject pFieldObj = null;

			// FieldObject 프리팹 로딩
			eBundleNameType BundleNameType = eBundleNameType.FarmingObjs;
			string sResID = farmdata.ResId;
			GameObject pPrefabObj = (GameObject)RsUtil.ResourcesLoad( sResID, BundleNameType );
			if( pPrefabObj == null ) 
			{
				RsDebug.LogError( eRsDebug.Singleton, "RsPrefabPool.Spawn_FieldobjectForUI Error !!! [ Prefab Object is null. PrefabName = {0}, BundleName = {1}", sResID, BundleNameType );
				return null;
			}

			// pool에서 제공하는 아이템으로 출력
			pFieldObj = FieldObjectForUI.UseItem<RsFieldObject>( pPrefabObj, Vector3.zero, farmID );
			if( pFieldObj != null )
			{ 
				pFieldObj.SpawnType = eRsSpawnType.UI; // UI용 
				pFieldObj.SpawnUI_ItemID = farmID; // 아이템ID. 회수할 때 해당 아이템ID정보가 필요함.
				// Without the includeInactive flag, colliders on inactive children are left as
				// they are.
				Collider[] cols = pFieldObj.gameObject.GetComponentsInChildren<Collider>();
				for( int i = 0; i < cols.Length; i++ )
				{
					cols[i].enabled = false;
				}
				RsFieldActionCtrl[] ctrls = pFieldObj.gameObject.GetComponentsInChildren<RsFieldActionCtrl>(true);
				for( int i = 0; i < ctrls.Length; i++ )
				{
					ctrls[i].enabled = false;
				}
				if( parent != null ) pFieldObj.transform.parent = parent;
			}
			else
			{
				RsDebug.LogError( eRsDebug.Singleton, "RsPrefabPool.Spawn_FarmObjectForUI Error!!! [ farmID = {0} ]", farmID );
			}
			return pFieldObj;
		}
		return null;
	}

	/// <summary>
	/// A null argument is ignored. The key comes from the object itself, not from the caller.
	/// </summary>
	public void Despawn_FieldObjectForUI( RsFieldObject fieldObj )
	{
		if( fieldObj != null ) 
		{ 
			// 필드오브젝트는 생성한 오브젝트의 아이템 ID 정보가 중요함. 해당 아이템ID값을 넘겨줌.
			FieldObjectForUI.UnUseItem<RsFieldObject>( fieldObj, fieldObj.SpawnUI_ItemID );
		}
	}

	/// <summary>
	/// Empties the one shared pool, so every UI copy is returned, farm objects included.
	/// </summary>
	public void DespawnAll_FieldObjectForUI()
	{
		FieldObjectForUI.UnUseItemAll();
	}

	/// <summary>
	/// Does the same as Despawn_FieldObjectForUI on the same pool.
	/// </summary>
	public void Despawn_FarmObjectForUI( RsFieldObject fieldObj )
	{
		if( fieldObj != null ) 
		{ 
			// 필드오브젝트는 생성한 오브젝트의 아이템 ID 정보가 중요함. 해당 아이템ID값을 넘겨줌.
			FieldObjectForUI.UnUseItem<RsFieldObject>( fieldObj, fieldObj.SpawnUI_ItemID );
		}
	}

	/// <summary>
	/// Same call as DespawnAll_FieldObjectForUI; either one returns both item and farm copies.
	/// </summary>
	public void DespawnAll_FarmObjectForUI()
	{
		FieldObjectForUI.UnUseItemAll();
	}	

	// ========================================================================
	// Pathologic_Pool 타입
	// ========================================================================

	// 농사결과 표시 오브젝트.
	public RsFarmingResultObject Spawn_FarmingResultObject()
	{
		if(FarmingResultObjectPool == null)
		{
			RsDebug.LogError( eRsDebug.Singleton, "RsPrefabPool.Spawn_FarmingResultObject [ pool is null.]");
			return null;
		}
		if(FarmingResultObject == null)
		{
			RsDebug.LogError( eRsDebug.Singleton, "RsPrefabPool.Spawn_FarmingResultObject [ prefabObj is null.]");
			return null;
		}

		// Spawns at the origin with no rotation; the caller does the placing.
		Transform aTrans = FarmingResultObjectPool.Spawn( FarmingResultObject.transform, Vector3.zero, Quaternion.identity );
		if( aTrans != null ) 
		{
			// Returns null if the spawned object has no RsFarmingResultObject component.
			RsFarmingResultObject newObj = aTrans.gameObject.GetComponent<RsFarmingResultObject>();
			return newObj;
		}
		return null;
	}

	public void Despawn_FarmingResultObject( RsFarmingResultObject obj )
	{
		if(FarmingResultObjectPool == null)
		{
			RsDebug.LogError( eRsDebug.Singleton, "RsPrefabPool.Spawn_FarmingResultObject [ pool is null.]");
			return;
		}
		// obj is dereferenced without a check, so it must be non-null. It should be an object
		// spawned by this pool.
		FarmingResultObjectPool.Despawn( obj.transform );
	}
}
