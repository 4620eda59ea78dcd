/*
 * Keeps reusable UI objects, grouped first by component type and then by an integer kind, in two
 * parallel maps. One map holds items in use and the other holds items waiting for reuse; both are
 * keyed by GameObject instance ID. UseItem takes a waiting item, or builds one through MakeItem,
 * parents it under UseAttachNode, records it as used and broadcasts OnSpawned. UnUseItem and the
 * two UnUseItemAll overloads reverse this: they broadcast OnDespawned, deactivate the object,
 * parent it under UnUseAttachNode and move it to the waiting map. GetPrefabDic is the shared
 * lookup that creates missing per-type and per-kind maps, so any call that goes through it leaves
 * empty entries behind.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RsUIPool
{
    #region Public Item Nodes

    //Item used will located at this attach node
    private Transform m_ItemUseNode;
    public Transform UseAttachNode { get { return m_ItemUseNode; } set { m_ItemUseNode = value; } }

    //Item unused will located at this attach node
    private Transform m_ItemUnUnseNode;
    public Transform UnUseAttachNode { get { return m_ItemUnUnseNode; } set { m_ItemUnUnseNode = value; } }

    public static Vector3 UnUsedItemWorldPos = new Vector3(-1000f, -1000f, -1000f);

    #endregion

    /// <summary>
    /// Used items as component type, then kind, then instance ID, then GameObject. UseItem and
    /// UnUseItem log an error instead of adding an ID that is already present.
    /// </summary>
    private Dictionary<System.Type, Dictionary<int, Dictionary<int, GameObject> > > mUsedItemDic = new Dictionary<System.Type, Dictionary<int, Dictionary<int, GameObject> > >();
    /// <summary>
    /// Same shape as mUsedItemDic, but for idle items waiting to be handed out again.
    /// </summary>
    private Dictionary<System.Type, Dictionary<int, Dictionary<int, GameObject> > > mRemainItemDic = new Dictionary<System.Type, Dictionary<int, Dictionary<int, GameObject> > >();

    
	/// <summary>
	/// Builds one new item. It instantiates prefabGO through RsUtil.PrefabToGameObject when a
	/// prefab is given, and otherwise creates an empty GameObject carrying only TItem. Returns null
	/// if instantiation fails or the object lacks a TItem component; the second case is logged.
	/// </summary>
	private TItem MakeItem<TItem>(GameObject prefabGO, bool immediateUse) where TItem : MonoBehaviour
    {
        System.Type useItemType = typeof(TItem);
        TItem newItem = null;
        GameObject newGameObject = null;
        if(prefabGO != null)
        {
            newGameObject = RsUtil.PrefabToGameObject(prefabGO, true, "RsUIPool.MakeItem");
            if(newGameObject == null)
                return null;
        }
        else
        {
            newGameObject = new GameObject();
            newGameObject.AddComponent(useItemType);
        }

        // Activated here even when the item is built for the idle side; the UnUse paths are what
        // deactivate objects.
        newGameObject.SetActive(true);

        newItem = newGameObject.GetComponent<TItem>();

        if (newItem != null)
        {
            // Parent choice: UseAttachNode when immediateUse is set and the node exists, otherwise
            // UnUseAttachNode if that exists, otherwise the item keeps whatever parent it was
            // created with.
            if (immediateUse && UseAttachNode != null)
            {
                SetParentTransform(newItem.gameObject, UseAttachNode);
            }
            else if (UnUseAttachNode != null)
            {
                SetParentTransform(newItem.gameObject, UnUseAttachNode);
            }

            // Reset after reparenting, so these local values are relative to the new parent and
            // the item sits at its origin.
            newItem.transform.localPosition = Vector3.zero;
            newItem.transform.localRotation = Quaternion.identity;
            newItem.transform.localScale = Vector3.one;
        }
        else
        {
            RsDebug.LogError("RsUIPool MakeItem Error!!! Type = {0}", useItemType);
        }

        return newItem;
    }
	

	/// <summary>
	/// Returns the waiting and used maps for TItem and kind, creating and registering any missing
	/// level in both outer maps. Both out parameters are therefore non-null on return.
	/// </summary>
	private void GetPrefabDic<TItem>(int kind, out Dictionary<int, GameObject> remainDic, out Dictionary<int, GameObject> usedDic) where TItem : MonoBehaviour, IPoolObject
    {
        System.Type useItemType = typeof(TItem);

        //kind프리팹 중에 분리된 프리팹이 있는지
        Dictionary<int, Dictionary<int, GameObject> > kindDic = null;
        if(mRemainItemDic.TryGetValue(useItemType, out kindDic) == false)
        {
            //없으면 만들어 준다.
            kindDic = new Dictionary<int, Dictionary<int, GameObject> >();
            mRemainItemDic.Add(useItemType, kindDic);
        }

        if(kindDic.TryGetValue(kind, out remainDic) == false)
        {
            remainDic = new Dictionary<int, GameObject>();
            kindDic.Add(kind, remainDic);
        }


        //kind프리팹 중에 사용중이 있는지
        Dictionary<int, Dictionary<int, GameObject> > useKindDict = null;
        if(mUsedItemDic.TryGetValue(useItemType, out useKindDict) == false)
        {
            //없으면 만들어 준다.
            useKindDict = new Dictionary<int, Dictionary<int, GameObject> >();
            mUsedItemDic.Add(useItemType, useKindDict);
        }

        if(useKindDict.TryGetValue(kind, out usedDic) == false)
        {
            usedDic = new Dictionary<int, GameObject>();
            useKindDict.Add(kind, usedDic);
        }
    }



    /// <summary>
    /// Hands out an item of TItem for the given kind. If a waiting item exists it is reused,
    /// otherwise a new one is built from prefabGO. Returns null only when no item could be built;
    /// kind must later be passed unchanged to UnUseItem.
    /// </summary>
    public TItem UseItem<TItem>(GameObject prefabGO, Vector3 localPos, int kind = 0) where TItem : MonoBehaviour, IPoolObject
    {
        System.Type useItemType = typeof(TItem);

        TItem useItem = null;

        Dictionary<int, GameObject>  remainItems = null;
        Dictionary<int, GameObject>  usedItems = null;
        this.GetPrefabDic<TItem>(kind, out remainItems, out usedItems);


        if(remainItems.Count > 0)
        {
            // Only the first enumerated entry is taken. Dictionary enumeration order is not
            // defined, so which idle item comes back is arbitrary.
            System.Collections.IDictionaryEnumerator enumerator = remainItems.GetEnumerator();

            if(enumerator.MoveNext())
            {
                GameObject gameObj = enumerator.Value as GameObject;
                if(gameObj != null)
                {
                    useItem = gameObj.GetComponent<TItem>();
                }
                else
                {
                    useItem = null;
                }

                if (useItem != null)
                {
                    //남는 목록에서 제거하고 UI에 추가하기.
                    remainItems.Remove(useItem.gameObject.GetInstanceID());
                }
                else
                {
                    // On a type mismatch or a destroyed object the entry is dropped and a fresh
                    // item is built in its place.
                    RsDebug.LogError("RsUIPool UseItem Error !!! Missmatch class Type !!! {0} -> {1}", enumerator.Value.GetType().ToString(), useItemType.ToString());
                    // The key is the instance ID, so the bad entry is dropped even though no TItem
                    // could be read from it.
                    remainItems.Remove((int)enumerator.Key);
                    useItem = MakeItem<TItem>(prefabGO, true);
                }
            }

            if (useItem != null)
                SetParentTransform(useItem.gameObject, UseAttachNode);
        }
        else
        {
            useItem = MakeItem<TItem>(prefabGO, true);
        }

        if (useItem != null)
        {
			
			
            if (UseAttachNode != null)
            {
                SetParentTransform(useItem.gameObject, UseAttachNode);
            }

            useItem.transform.localPosition = Vector3.zero;
            useItem.transform.localRotation = Quaternion.identity;
            useItem.transform.localScale = Vector3.one;


            // A duplicate ID is only logged; the item is still positioned, activated and returned.
            if(usedItems.ContainsKey(useItem.gameObject.GetInstanceID()))
            {
                RsDebug.LogError("RsUIPool UseItem() Duplicate usedDic !!! basePrefabType = {0}, InstanceID={1}, Name={2}", 
                    useItemType , 
                    useItem.gameObject.GetInstanceID(), 
                    useItem.name);
            }
            else
            {
                //마킹용
                usedItems.Add(useItem.gameObject.GetInstanceID(), useItem.gameObject);
            }

            // Applied after the reset above, so localPos is relative to UseAttachNode, or to the
            // item's current parent when that node is null. Rotation and scale stay at identity
            // and one.
            useItem.transform.localPosition = localPos;
            useItem.gameObject.SetActive(true);
            // BroadcastMessage targets components on this object and all its children.
            // DontRequireReceiver means no error is raised when nothing handles OnSpawned.
            useItem.gameObject.BroadcastMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
        }

        return useItem;
    }

    /// <summary>
    /// Returns an item to the waiting map for its type and kind. It returns false without touching
    /// the object when the item is not recorded as used under this kind, for example when a
    /// different kind is passed than was given to UseItem.
    /// </summary>
    public bool UnUseItem<TItem>(TItem item, int kind = 0) where TItem : MonoBehaviour, IPoolObject
    {
        Dictionary<int, GameObject>  remainItems = null;
        Dictionary<int, GameObject>  usedItems = null;
        this.GetPrefabDic<TItem>(kind, out remainItems, out usedItems);


        if (!usedItems.ContainsKey(item.gameObject.GetInstanceID()))
        {
            RsDebug.LogError(eRsDebug.UILayout, "RsUIPool UnUseItem() wrong useItem !!!!");
            return false;
        }

        //마킹용
        usedItems.Remove(item.gameObject.GetInstanceID());

        if (remainItems.ContainsKey(item.gameObject.GetInstanceID()))
        {
            RsDebug.LogError(eRsDebug.UILayout, "RsUIPool UnUseItem() Duplicate remainDic !!!!");
            return false;
        }

        // Order: reparent, broadcast OnDespawned, deactivate, then reset the local transform. This
        // leaves the idle item at the origin of UnUseAttachNode.
        SetParentTransform(item.gameObject, UnUseAttachNode);
        item.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
        item.gameObject.SetActive(false);

        item.gameObject.transform.localPosition = Vector3.zero;
        item.gameObject.transform.localRotation = Quaternion.identity;
        item.gameObject.transform.localScale = Vector3.one;


        remainItems.Add(item.gameObject.GetInstanceID(), item.gameObject);

        return true;
    }

    /// <summary>
    /// Moves every used item of one type and kind to the waiting map. Items already waiting are
    /// logged and skipped, yet the used map is still cleared afterwards, so those items stop being
    /// tracked as used as well.
    /// </summary>
    public void UnUseItemAll<TItem>(int kind = 0) where TItem : MonoBehaviour, IPoolObject
    {
        Dictionary<int, GameObject>  remainItems = null;
        Dictionary<int, GameObject>  usedItems = null;
        this.GetPrefabDic<TItem>(kind, out remainItems, out usedItems);

        System.Collections.IDictionaryEnumerator enumerator = usedItems.GetEnumerator();

        while (enumerator.MoveNext())
        {
            GameObject gameObj = enumerator.Value as GameObject;

            if (remainItems.ContainsKey(gameObj.GetInstanceID()))
            {
                RsDebug.LogError(eRsDebug.UILayout, "RsUIPool UnUseItem() Duplicate remainDic !!!!");
                continue;
            }

            SetParentTransform(gameObj, UnUseAttachNode);
            TItem item = gameObj.GetComponent<TItem>();
            gameObj.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
            gameObj.SetActive(false);

            gameObj.transform.localPosition = Vector3.zero;
            gameObj.transform.localRotation = Quaternion.identity;
            gameObj.transform.localScale = Vector3.one;

            remainItems.Add(gameObj.GetInstanceID(), gameObj);
        }

        // Cleared only after the loop, because changing a Dictionary while it is being enumerated
        // throws InvalidOperationException.
        usedItems.Clear();
    }

    /// <summary>
    /// Same as the generic overload, but for every type and kind registered in mUsedItemDic. A
    /// waiting map is created for any type or kind that has none yet.
    /// </summary>
    public void UnUseItemAll()
    {
        System.Collections.IDictionaryEnumerator useKindDictEnumerator = mUsedItemDic.GetEnumerator();

        while (useKindDictEnumerator.MoveNext())
        {
            // The non-generic enumerator yields object keys and values, hence the casts.
            System.Type useItemType = useKindDictEnumerator.Key as System.Type;
            Dictionary<int, Dictionary<int, GameObject> > useKindDict = useKindDictEnumerator.Value as Dictionary<int, Dictionary<int, GameObject> >;

            Dictionary<int, Dictionary<int, GameObject> > remainUsedKindDict = null;
            if (mRemainItemDic.TryGetValue(useItemType, out remainUsedKindDict) == false)
            {
                remainUsedKindDict = new Dictionary<int, Dictionary<int, GameObject> >();
                mRemainItemDic.Add(useItemType, remainUsedKindDict);
            }

            System.Collections.IDictionaryEnumerator useItemsEnumerator = useKindDict.GetEnumerator();

            while (useItemsEnumerator.MoveNext())
            {
                int kind = (int)useItemsEnumerator.Key;
                Dictionary<int, GameObject> usedItems = useItemsEnumerator.Value as Dictionary<int, GameObject>;

                Dictionary<int, GameObject>  remainItems = null;
                if (remainUsedKindDict.TryGetValue(kind, out remainItems) == false)
                {
                    remainItems = new Dictionary<int, GameObject>();
                    remainUsedKindDict.Add(kind, remainItems);
                }
                
                foreach (KeyValuePair<int, GameObject> pair in usedItems)
                {
                    GameObject gameObj = pair.Value;

                    SetParentTransform(gameObj, UnUseAttachNode);
                    gameObj.gameObject.BroadcastMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
                    gameObj.SetActive(false);
                    gameObj.transform.localPosition = Vector3.zero;
                    gameObj.transform.localRotation = Quaternion.identity;
                    gameObj.transform.localScale = Vector3.one;

                    // The entry keeps its instance-ID key when it moves between maps.
                    remainItems.Add(pair.Key, pair.Value);
                }
                // Cleared after the foreach for the same enumeration reason as in the generic
                // overload.
                usedItems.Clear();
            }
        }
    }

    /// <summary>
    /// Kind안에 사용중인 갯수 파악하기.
    /// </summary>
    public int GetUsedCount<TItem>(int kind) where TItem : MonoBehaviour, IPoolObject
    {
        Dictionary<int, GameObject>  remainItems = null;
        Dictionary<int, GameObject>  usedItems = null;
        // Going through GetPrefabDic registers empty maps for a type and kind that were never
        // used. This overload is therefore not side-effect free, unlike the one without kind.
        this.GetPrefabDic<TItem>(kind, out remainItems, out usedItems);

        if (usedItems != null)
            return usedItems.Count;

        return 0;
    }

    //사용중인 갯수 파악하기.
    public int GetUsedCount<TItem>() where TItem : MonoBehaviour, IPoolObject
    {
        System.Type useItemType = typeof(TItem);
        int useKindCount = 0;

        //해당 아이템 열거
        Dictionary<int, Dictionary<int, GameObject> > useTypeDic = null;
        if (mUsedItemDic.TryGetValue(typeof(TItem), out useTypeDic))
        {
            if (useTypeDic != null)
            {
                //해당 아이템 열거
                System.Collections.IDictionaryEnumerator kindDicEnumerator = useTypeDic.GetEnumerator();

                while (kindDicEnumerator.MoveNext())
                {
                    Dictionary<int, GameObject> kindDic = kindDicEnumerator.Value as Dictionary<int, GameObject>;
                    if (kindDic != null)
                    {
                        useKindCount += kindDic.Count;
                    }
                }
            }
        }

        return useKindCount;
    }

    /// <summary>
    /// Collects used items of TItem from every kind into a new list, in dictionary enumeration
    /// order.
    /// </summary>
    public List<TItem> GetUsedItems<TItem>() where TItem : MonoBehaviour, IPoolObject
    {
        System.Type useItemType = typeof(TItem);

        List<TItem> result = new List<TItem>();

        Dictionary<int, Dictionary<int, GameObject> > useTypeDic = null;
        if (mUsedItemDic.TryGetValue(typeof(TItem), out useTypeDic))
        {
            if (useTypeDic != null)
            {
                System.Collections.IDictionaryEnumerator kindDicEnumerator = useTypeDic.GetEnumerator();

                while (kindDicEnumerator.MoveNext())
                {
                    Dictionary<int, GameObject> kindDic = kindDicEnumerator.Value as Dictionary<int, GameObject>;
                    if (kindDic != null)
                    {
                        System.Collections.IDictionaryEnumerator kindEnumerator = kindDic.GetEnumerator();

                        while (kindEnumerator.MoveNext())
                        {
                            GameObject gameObj = kindEnumerator.Value as GameObject;

                            // Unity's overloaded null check also treats destroyed objects as null,
                            // so entries for destroyed items are skipped here, as are objects
                            // without TItem.
                            if (gameObj != null)
                            {
                                TItem item = gameObj.GetComponent<TItem>();
                                if (item != null)
                                {
                                    result.Add(item);
                                }
                            }
                        }
                    }
                }
            }
        }

        return result;
    }

    //아이템을 사용 또는 사용 중지시 부모를 옮겨줌으로서 최적화를 해본다.
    public void SetParentTransform(GameObject item, Transform parentTrans)
    {
        if (parentTrans != null && item.transform.parent != parentTrans)
        {
            item.transform.parent = parentTrans;
        }
    }

}
