/*
 * Spawns placeable field objects from a SpawnPool and creates visitor NPC objects, through one
 * static instance. Awake must run before any other call: it reuses or adds the SpawnPool on this
 * GameObject and publishes the instance. Spawn loads the prefab named by the item data and takes
 * an instance from the pool. It then sets up that instance's RsPlacementObject with spawn type,
 * bundle info, a cache key, a pre-placement position, a parent and the item data. Pooled objects
 * go back through Despawn or DespawnAll, while NPC objects skip the pool and are destroyed.
 */
using UnityEngine;
using PathologicalGames;
using ZenteDex.GameContext;

public class ObjectPoolManager : MonoBehaviour
{
    /// <summary>
    /// Null until Awake runs; a later Awake on another instance overwrites it.
    /// </summary>
    public static ObjectPoolManager instance = null;

    //------------------------------------------------------------
    // Object Pool.
    //------------------------------------------------------------
    protected SpawnPool mObjectPool = null;       

    //------------------------------------------------------------
    void Awake()
    {        
        // Every later pool call depends on this lookup or the added component below.
        mObjectPool = gameObject.GetComponent<SpawnPool>();
        if ( mObjectPool == null ) mObjectPool = gameObject.AddComponent<SpawnPool>();

        instance = this;
    }

    //------------------------------------------------------------	
    /**
	 * @param       target         부모 Transform
	 * @param       furniture      RsPlacementObject에 세팅된 CDFieldObject
	 * @return      RsPlacementObject
	*/
    public RsPlacementObject Spawn(Transform target, CDFieldObject furniture, eRsSpawnType spawnType = eRsSpawnType.Field )
    {
        // The direct cast throws if the loaded asset is not a GameObject, while a null result is
        // logged and returns null.
        GameObject _object = (GameObject)RsUtil.ResourcesLoad( furniture.PrefabName, furniture.PrefabBundleNameType);
        if ( _object == null ) 
        {
            RsDebug.LogError( eRsDebug.Field, "ObjectPoolManager.Spawn Error !!![ ItemID = {0}, BundleNameType = {1}, PrefabName = {2}", furniture.Item_ID, furniture.PrefabBundleNameType, furniture.PrefabName );

            return null;
        }

        // The pool hands back an instance's Transform, and a null result is logged the same way as
        // a failed load.
        Transform _objInstanceTran = mObjectPool.Spawn( _object );
        if ( _objInstanceTran == null )
        {
            RsDebug.LogError( eRsDebug.Field, "ObjectPoolManager.Spawn Error !!![ ItemID = {0}, BundleNameType = {1}, PrefabName = {2}", furniture.Item_ID, furniture.PrefabBundleNameType, furniture.PrefabName );

            return null;
        }
        
        // Without this component the else branch logs the error and the method returns null.
        RsPlacementObject _objInstanceHandler = _objInstanceTran.gameObject.GetComponent<RsPlacementObject>();
        if(_objInstanceHandler != null)
        {
            _objInstanceHandler.SpawnType = spawnType;

            _objInstanceHandler.LoadedBundleNameType = furniture.PrefabBundleNameType;
            _objInstanceHandler.LoadedPrefabName = furniture.PrefabName;            

            // The cache key XORs the two hash codes, so hashes 12 and 10 give key 6.
            _objInstanceHandler.SetMeshCashingInfo( true, false, 3, ( furniture.Item_ID.GetHashCode() ^ furniture.PrefabName.GetHashCode() ) );

            // Carpets and other objects use different default positions until they are placed.
            if ( _objInstanceHandler.ObjectKind == eRsFieldObjectKind.Carpet )
            {
                // 새로 스폰될 오브젝트는 배치전이므로 Dafault Position 값을 넣어준다.           
                _objInstanceTran.position = Constants.CARPET_DEFAULT_POSITION;
            }
            else
            {
                // 새로 스폰될 오브젝트는 배치전이므로 Dafault Position 값을 넣어준다.           
                _objInstanceTran.position = Constants.FURNITURE_DEFAULT_POSITION;
            }

            // Assigning Transform.parent keeps the world position, so the default position set
            // above is kept.
            if(target != null) _objInstanceTran.parent = target;            
                
            _objInstanceHandler.SetContextData( furniture );

            _objInstanceHandler.LoadData();

        } else {

            RsDebug.LogError( eRsDebug.Field, "ObjectPoolManager.Spawn Error !!! RsPlacementObject component is null [ ItemID = {0}, BundleNameType = {1}, PrefabName = {2} ]", furniture.Item_ID, furniture.PrefabBundleNameType, furniture.PrefabName );
        }

        return _objInstanceHandler;
    }

    //------------------------------------------------------------	
    public void Despawn( RsPlacementObject fur )
    {
        // A null argument throws when its transform is read.
        mObjectPool.Despawn(fur.transform);
    }

    //------------------------------------------------------------	
    /**
	 * @brief       Object Pool에 Spawn한 오브젝트를 모두 Despawn시킨다. 
	 * @param       없음.
	*/
    public void DespawnAll()
    {
        mObjectPool.DespawnAll();
    }


    #region 게임방문 NPC

    //------------------------------------------------------------	
    /**
	 * @return      RsObjectHandler
	*/
    public RsObjectHandler SpawnNPCHandler(Transform parent, Vector3 pos = default(Vector3))
    {
        // Instantiated directly rather than through the pool, so it must be removed with
        // DespawnNPC, not Despawn.
        GameObject _objTemplate = (GameObject)RsUtil.ResourcesLoad( Constants.PREFABS_CHARACTER + "NPC_Handler", eBundleNameType.Character);
        
        GameObject gameObject = GameObject.Instantiate(_objTemplate) as GameObject;
        if (parent != null)
        {
            gameObject.transform.parent = parent;
        }

        RsObjectHandler handler = gameObject.GetComponent<RsObjectHandler>();

        // A zero vector counts as "no position given". Passing (0,0,0) on purpose therefore still
        // places the NPC at NPC_DEFAULT_POSITION.
        if (pos.Equals(Vector3.zero) == false)
        {
            handler.transform.position = pos;
        }
        else
        {
            handler.transform.position = Constants.NPC_DEFAULT_POSITION;
        }

        return handler;
    }

    //------------------------------------------------------------	
    public void DespawnNPC( RsObjectHandler npc )
    {
        // The instance was not spawned through mObjectPool.Spawn, so it is destroyed directly.
        Destroy(npc.gameObject);
    }

    #endregion


    #region 공유 NPC

    //------------------------------------------------------------	
    /**
	 * @return      RsObjectHandler
	*/
    public RsObjectHandler SpawnFriendHandler(Transform parent, Vector3 pos = default(Vector3))
    {
        // Unlike SpawnNPCHandler, this loads straight from Resources, and the as-cast gives null
        // for a missing or non-GameObject asset.
        GameObject _objTemplate = Resources.Load(Constants.PREFABS_NPC + "FriendVisitRoom") as GameObject;

        GameObject gameObject = GameObject.Instantiate(_objTemplate) as GameObject;
        if (parent != null)
        {
            gameObject.transform.parent = parent;
        }

        RsObjectHandler handler = gameObject.GetComponent<RsObjectHandler>();        

        // The same zero-vector rule as SpawnNPCHandler applies here.
        if (pos.Equals(Vector3.zero) == false)
        {
            handler.transform.position = pos;
        }
        else
        {
            handler.transform.position = Constants.NPC_DEFAULT_POSITION;
        }

        return handler;
    }

    //------------------------------------------------------------	
    public void DespawnFriend(RsObjectHandler npc)
    {        
        // Destroying the GameObject also removes any children parented under it.
        Destroy(npc.gameObject);
    }

    #endregion
}
