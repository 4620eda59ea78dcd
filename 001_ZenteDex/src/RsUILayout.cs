/*
 * Builds a nested UI layout tree of groups, spaces and items, and supplies pooled visual objects
 * for the items that a refresh finds on screen. Each base prefab is registered once under its
 * draw-item component type. Its instances then move between a used pool and a remaining pool, both
 * keyed by instance id, and are reparented between a UseNode and a far-away UnUseNode. Building a
 * layout begins with BeginLayout, nests groups through Begin/End calls that move a parent/current
 * cursor, and ends with EndLayout. Refresh then recalculates the layout until no spawned item has
 * changed its measured size.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Derived classes customise clipping, start offset and the per-frame hooks through the virtual
/// members. Pooling, group nesting and the relayout loop stay here.
/// </summary>
public class RsUILayout : MonoBehaviour
{
    #region Static Variable
    /// <summary>
    /// World position where unused items and the UnUseNode are parked, so pooled objects stay alive
    /// but sit well away from the visible area.
    /// </summary>
    public static Vector3 UnUsedItemWorldPos = new Vector3(-1000, -1000, -1000);
    #endregion

    #region Variable
    /// <summary>
    /// Inspector list of prefabs. The index of each entry becomes its array number in
    /// InitBasePrefab, which is the key that GetBasePrefab(int) searches for.
    /// </summary>
    public RsUILayoutDrawItemPrefabInfo[] m_LayoutBasePrefab;

    public int AutolayoutGroupPrefabNum = -1;
    public int AutolayoutItemPrefabNum = 0;

    public int AutoLayoutItemCountForLine = 1;

    public eRsLayoutDir AutoLayoutDirection;
    public int AutoLayoutGroupSpacing = 0;
    public bool AutoLayoutGroupSizeFixMode;

    public eRsLayoutOverlayPos OverlayPosKind;
    public RsUISubState OverlaySubState = null; [RsEnumString(typeof(eRsUISubState))] public string OverlaySubState_ShowName = "LayoutOverlay_Show"; [RsEnumString(typeof(eRsUISubState))] public string OverlaySubState_HideName = "LayoutOverlay_Hide";
    public int OverlaySpace = 0;
    public float OverlayApplyThreshold = 2.0f;
    #endregion

    #region Instance Variable
    private Transform mItemAttachTarget = null;
    private Transform mItemUseNode = null;
    private Transform mItemUnUnseNode = null;
    /// <summary>
    /// One entry per draw-item component type. Because Dictionary.Add throws on a repeated key, two
    /// prefabs whose root draw item has the same concrete type cannot both be registered.
    /// </summary>
    private Dictionary<Type, RsUILayoutBasePrefab> mLayoutBasePrefabDic = new Dictionary<Type, RsUILayoutBasePrefab>();
    /// <summary>
    /// Draw items currently assigned to layout items, grouped by component type and keyed by
    /// GetInstanceID. UseItem adds to it, and UnUseItem and UnUseItemAll empty it into
    /// mRemainItemDic.
    /// </summary>
    private Dictionary<Type, Dictionary<int, RsUILayoutDrawItem>> mUsedItemDic = new Dictionary<Type, Dictionary<int, RsUILayoutDrawItem>>();
    /// <summary>
    /// Pool of spare draw items, keyed the same way as mUsedItemDic. UseItem takes from it before
    /// instantiating anything new.
    /// </summary>
    private Dictionary<Type, Dictionary<int, RsUILayoutDrawItem>> mRemainItemDic = new Dictionary<Type, Dictionary<int, RsUILayoutDrawItem>>();

    private Transform m_Trans = null;
    protected Rect m_LayoutClipViewRect;
    protected Vector2 m_LayoutStartOffset;

    private RsUILayoutMain mMainLayoutGroup = null;
    /// <summary>
    /// Together with tempCurrentGroup this forms the cursor that the Begin/End group calls move.
    /// Add calls attach to the current group, or to the parent when no group is current.
    /// </summary>
    private RsUILayoutGroup tempParentGroup = null;
    private RsUILayoutGroup tempCurrentGroup = null;

    private LayoutEventFunc mLayoutEventFunc = null;

    private bool mInitBasePrefab = false;

    /// <summary>
    /// Only layout items whose draw data has a UniqueKey above 0 are stored here. HaveItemList
    /// holds every registered item.
    /// </summary>
    private Dictionary<long, RsUILayoutItem> UniqueItemDic = new Dictionary<long, RsUILayoutItem>();
    private List<RsUILayoutItem> HaveItemList = new List<RsUILayoutItem>();
    #endregion
    #region Property
    /// <summary>
    /// The getter lazily falls back to this object's own transform and makes sure the UseNode and
    /// UnUseNode children exist, moving UnUseNode to UnUsedItemWorldPos. Assigning null also falls
    /// back to the own transform, and any assignment rebuilds both nodes, so BeginLayout,
    /// ClearLayout and InitBasePrefab reset the node pair through this setter.
    /// </summary>
    public Transform ItemAttachTarget { get { if(mItemAttachTarget == null) { mItemAttachTarget = mTrans; mItemUseNode = RsUtil.FindChildOrMake(mItemAttachTarget , "UseNode" , true); mItemUnUnseNode = RsUtil.FindChildOrMake(mItemAttachTarget , "UnUseNode" , true); mItemUnUnseNode.position = UnUsedItemWorldPos; } return mItemAttachTarget; } set { if(value != null) { mItemAttachTarget = value; } else { mItemAttachTarget = mTrans; } mItemUseNode = RsUtil.FindChildOrMake(mItemAttachTarget , "UseNode" , true); mItemUnUnseNode = RsUtil.FindChildOrMake(mItemAttachTarget , "UnUseNode" , true); mItemUnUnseNode.position = UnUsedItemWorldPos; } }
    /// <summary>
    /// Both nodes are null until ItemAttachTarget has been read or set once, which InitBasePrefab
    /// does on its first run.
    /// </summary>
    private Transform UseAttachNode { get { return mItemUseNode; } }
    private Transform UnUseAttachNode { get { return mItemUnUnseNode; } }
    /// <summary>
    /// Size of the whole laid-out content as computed by the main group. It reads 0 before
    /// BeginLayout and after ClearLayout.
    /// </summary>
    public float TotalWidth { get { return mMainLayoutGroup != null ? mMainLayoutGroup.mViewRect.width : 0; } }
    public float TotalHeight { get { return mMainLayoutGroup != null ? mMainLayoutGroup.mViewRect.height : 0; } }

    /// <summary>
    /// Only the side named by OverlayPosKind receives OverlaySpace. For example Top with
    /// OverlaySpace 40 gives MainTopSpace 40 while the bottom, left and right spaces stay 0.
    /// </summary>
    public int MainTopSpace { get { return OverlayPosKind == eRsLayoutOverlayPos.Top ? OverlaySpace : 0; } }
    public int MainBottomSpace { get { return OverlayPosKind == eRsLayoutOverlayPos.Bottom ? OverlaySpace : 0; } }
    public int MainLeftSpace { get { return OverlayPosKind == eRsLayoutOverlayPos.Left ? OverlaySpace : 0; } }
    public int MainRightSpace { get { return OverlayPosKind == eRsLayoutOverlayPos.Right ? OverlaySpace : 0; } }

    protected Transform mTrans { get { if(m_Trans == null) { m_Trans = transform; } return m_Trans; } }
    /// <summary>
    /// Base values: no clipping, despawn on clipping out, and no start offset. Refresh feeds these
    /// to CalculateClipping, so a derived class changes clipping behaviour by overriding them.
    /// </summary>
    public virtual Rect LayoutClipRealRect { get { return m_LayoutClipViewRect; } }
    public virtual eRsLayoutClippingKind LayoutClippingKind { get { return eRsLayoutClippingKind.None; } }
    public virtual eRsLayoutDespawnKind LayoutDespawnKind { get { return eRsLayoutDespawnKind.ClippingOut; } }
    public virtual Vector2 LayoutStartOffset { get { return Vector2.zero; } }

    /// <summary>
    /// Set by BeginLayout and by UseItem when a spawned item reports a new size. EndLayout and
    /// Refresh keep recalculating until it stays false.
    /// </summary>
    public bool IsRelativeDirty { get; set; }
    public bool IsWaitRefresh { get; set; }
    #endregion

    #region BasePrefab
    public void UnRegisterBasePrefabAll()
    {
        mLayoutBasePrefabDic.Clear();
    }

    /// <summary>
    /// Registers a prefab under the concrete type of its RsUILayoutDrawItem component and returns
    /// that type as the key for later calls. If the component is missing, the method logs the
    /// failure and returns typeof(RsUILayoutDrawItem) without registering anything. Pre-made
    /// instances are built only in play mode, so an editor-time registration fills no pool.
    /// </summary>
    public System.Type RegisterBasePrefab(GameObject item, int arrayNum, float width, float height, float adjustWidth, float adjustHeight, int preMakeCount)
    {
        RsUILayoutDrawItem baseitem = item.GetComponent<RsUILayoutDrawItem>();
        if(baseitem == null)
        {
            RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUILayout::ResisterBasePrefab RsUILayoutDrawItem component Find Failed!!!!", gameObject);
            return typeof(RsUILayoutDrawItem);
        }

        System.Type baseitemType = baseitem.GetType();
        mLayoutBasePrefabDic.Add(baseitemType, new RsUILayoutBasePrefab(baseitemType, item, arrayNum, width, height, adjustWidth, adjustHeight));

        if(Application.isPlaying)
        {
            PreMakeItem(baseitemType, preMakeCount);
        }

        return baseitemType;
    }

    /// <summary>
    /// Linear search over the registered prefabs for the first one whose ArrayNum matches. It
    /// returns null when none does. InitBasePrefab runs first, so this works even before Awake.
    /// </summary>
    public RsUILayoutBasePrefab GetBasePrefab(int arrayNum)
    {
        InitBasePrefab();

        IDictionaryEnumerator e = mLayoutBasePrefabDic.GetEnumerator();
        while(e.MoveNext())
        {
            RsUILayoutBasePrefab baseprefab = e.Value as RsUILayoutBasePrefab;
            if(baseprefab != null)
            {
                if(baseprefab.ArrayNum == arrayNum)
                {
                    return baseprefab;
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Lookup by component type. An unknown type is logged and returns null, which the Begin/Attach
    /// callers check for.
    /// </summary>
    public RsUILayoutBasePrefab GetBasePrefab(Type basePrefabType)
    {
        InitBasePrefab();

        RsUILayoutBasePrefab retBasePrefab;
        if(mLayoutBasePrefabDic.TryGetValue(basePrefabType, out retBasePrefab))
        {
            return retBasePrefab;
        }
        RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUILayout GetBasePrefab Error !!! Type={0}", basePrefabType);
        return null;
    }
    #endregion

    #region Item Spawn
    /// <summary>
    /// Used items are destroyed before the remaining pool. Each object gets OnRemoveDrawItem before
    /// Destroy, and both dictionaries end up empty.
    /// </summary>
    public void DestroyItemAll()
    {
        DestroyUsedItem();
        DestroyRemainItem();
    }

    public void DestroyUsedItem()
    {
        if(mUsedItemDic != null)
        {
            IDictionaryEnumerator e = mUsedItemDic.GetEnumerator();
            while(e.MoveNext())
            {
                Dictionary<int, RsUILayoutDrawItem> itemDic = e.Value as Dictionary<int, RsUILayoutDrawItem>;
                if(itemDic != null)
                {
                    foreach(RsUILayoutDrawItem item in itemDic.Values)
                    {
                        item.OnRemoveDrawItem();
                        // Destroy gets the item's GameObject, so the instantiated object is
                        // removed from the scene.
                        Destroy(item.gameObject);
                    }
                    itemDic.Clear();
                }
            }
            mUsedItemDic.Clear();
        }
    }

    public void DestroyRemainItem()
    {
        if(mRemainItemDic != null)
        {
            IDictionaryEnumerator e = mRemainItemDic.GetEnumerator();
            while(e.MoveNext())
            {
                Dictionary<int, RsUILayoutDrawItem> itemDic = e.Value as Dictionary<int, RsUILayoutDrawItem>;
                if(itemDic != null)
                {
                    foreach(RsUILayoutDrawItem item in itemDic.Values)
                    {
                        item.OnRemoveDrawItem();
                        Destroy(item.gameObject);
                    }
                    itemDic.Clear();
                }
            }
            mRemainItemDic.Clear();
        }
    }

    /// <summary>
    /// Returns the remaining and used pools for a type, creating and storing empty ones on first
    /// use, so callers can add to them without further null checks.
    /// </summary>
    private void GetPrefabDic(System.Type basePrefabType, out Dictionary<int, RsUILayoutDrawItem> remainDic, out Dictionary<int, RsUILayoutDrawItem> usedDic)
    {
        if(!mRemainItemDic.TryGetValue(basePrefabType, out remainDic))
        {
            remainDic = new Dictionary<int, RsUILayoutDrawItem>();
            mRemainItemDic.Add(basePrefabType, remainDic);
        }

        if(!mUsedItemDic.TryGetValue(basePrefabType, out usedDic))
        {
            usedDic = new Dictionary<int, RsUILayoutDrawItem>();
            mUsedItemDic.Add(basePrefabType, usedDic);
        }
    }

    /// <summary>
    /// Instantiates one draw item from a registered prefab and parents it to UseNode or UnUseNode
    /// depending on immediateUse. Either way it resets the local transform and then parks the item
    /// at UnUsedItemWorldPos. Callers are responsible for putting the result into a pool, because
    /// this method records it in neither dictionary. An unregistered type logs and returns null.
    /// </summary>
    private RsUILayoutDrawItem MakeItem(System.Type basePrefabType, bool immediateUse)
    {
        InitBasePrefab();

        RsUILayoutDrawItem retItem = null;
        RsUILayoutBasePrefab baseprefab = null;

        if(!mLayoutBasePrefabDic.TryGetValue(basePrefabType, out baseprefab))
        {
            RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUILayout MakeItem() Base Prefab Find Failed !!! basePrefabType = {0}", basePrefabType);
            return retItem;
        }

        GameObject go = RsUtil.PrefabToGameObject(baseprefab.mObject, true, "RsUILayout.MakeItem");
        go.SetActive(true);
        retItem = go.GetComponent<RsUILayoutDrawItem>();
        // The item takes the prefab's current counter, which is incremented at the end, so
        // successive instances of one prefab get consecutive CreateIndex values.
        retItem.CreateIndex = baseprefab.CreateIndex;

        if(immediateUse)
        {
            if(retItem.transform.parent != UseAttachNode)
            {
                // NGUITools.MarkParentAsChanged lets NGUI widgets under the moved object notice
                // their new parent. The same pairing follows every reparent in this class.
                retItem.transform.parent = UseAttachNode;
                NGUITools.MarkParentAsChanged(retItem.gameObject);
            }
        }
        else
        {
            if(retItem.transform.parent != UnUseAttachNode)
            {
                retItem.transform.parent = UnUseAttachNode;
                NGUITools.MarkParentAsChanged(retItem.gameObject);
            }
        }

        retItem.transform.localPosition = Vector3.zero;
        retItem.transform.localRotation = Quaternion.identity;
        retItem.transform.localScale = Vector3.one;
        retItem.transform.position = UnUsedItemWorldPos;

        retItem.mLayoutSystem = this;
        // Marking every child widget dirty makes NGUI rebuild their geometry for the freshly
        // instantiated object.
        UIWidget[] widget = go.GetComponentsInChildren<UIWidget>();
        if(widget != null && widget.Length > 0)
        {
            for(int n = 0; n < widget.Length; n++)
            {
                widget[n].SetDirty();
            }
        }
        retItem.OnCreateDrawItem();

        baseprefab.CreateIndex++;

        return retItem;
    }

    /// <summary>
    /// Fills the remaining pool with preMakeCount inactive-by-position instances, so early UseItem
    /// calls reuse objects instead of instantiating. A zero or negative count makes nothing.
    /// </summary>
    private void PreMakeItem(System.Type basePrefabType, int preMakeCount)
    {
        Dictionary<int, RsUILayoutDrawItem> remainDic, useDic;
        GetPrefabDic(basePrefabType, out remainDic, out useDic);

        RsUILayoutDrawItem drawitem = null;
        for(int n = 0; n < preMakeCount; n++)
        {
            drawitem = MakeItem(basePrefabType, false);
            if(drawitem != null)
            {
                // An instance id that is already present is logged and skipped rather than passed
                // to Dictionary.Add, which would throw.
                if(remainDic.ContainsKey(drawitem.GetInstanceID()))
                {
                    RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUILayout PreMakeItem() Duplicate remainDic !!! basePrefabType = {0}, InstanceID={1}, Name={2}", basePrefabType, drawitem.GetInstanceID(), drawitem.name);
                    continue;
                }
                remainDic.Add(drawitem.GetInstanceID(), drawitem);
            }
        }
    }

    /// <summary>
    /// Hands out a draw item for a layout item. The first entry found in the remaining pool is
    /// reused and moved under UseNode, otherwise a new one is made directly under UseNode. The item
    /// is placed at localPos and told its owner through OnSpawnedDrawItem. If that call returns
    /// UpdateRect, the item's drawn size plus the prefab's adjust size replaces the owner's rect
    /// size when it differs, and the layout is marked dirty.
    /// </summary>
    public RsUILayoutDrawItem UseItem(System.Type basePrefabType, Vector3 localPos, RsUILayoutItem owner)
    {
        InitBasePrefab();

        RsUILayoutDrawItem retItem = null;
        Dictionary<int, RsUILayoutDrawItem> remainDic, useDic;
        GetPrefabDic(basePrefabType, out remainDic, out useDic);

        if(remainDic.Count > 0)
        {
            // Only the first entry from the enumerator is taken. Which pooled item that is does
            // not matter, because every entry of a type comes from the same prefab.
            IDictionaryEnumerator e = remainDic.GetEnumerator();
            if(e.MoveNext())
            {
                retItem = e.Value as RsUILayoutDrawItem;
                remainDic.Remove(retItem.GetInstanceID());
            }

            if(retItem.transform.parent != UseAttachNode)
            {
                retItem.transform.parent = UseAttachNode;
                NGUITools.MarkParentAsChanged(retItem.gameObject);
            }
        }
        else
        {
            retItem = MakeItem(basePrefabType, true);
        }

        if(retItem != null)
        {
            if(useDic.ContainsKey(retItem.GetInstanceID()))
            {
                RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUILayout UseItem() Duplicate usedDic !!! basePrefabType = {0}, InstanceID={1}, Name={2}", basePrefabType, retItem.GetInstanceID(), retItem.name);
            }
            else
            {
                useDic.Add(retItem.GetInstanceID(), retItem);
            }

            // localPos is relative to UseNode, since both reused and new items are parented there
            // above.
            retItem.transform.localPosition = localPos;
            eRsLayoutSpawnResult spawnResult = retItem.OnSpawnedDrawItem(owner);

            if(spawnResult == eRsLayoutSpawnResult.UpdateRect)
            {
                // Example: drawWidth 120 with AdjustWidth 10 gives 130. If the owner's rect is 110
                // wide, it becomes 130 and IsRelativeDirty is set, which makes EndLayout or
                // Refresh run another pass.
                float width = retItem.drawWidth;
                float height = retItem.drawHeight;
                RsUILayoutBasePrefab baseprefab = null;
                if(mLayoutBasePrefabDic.TryGetValue(basePrefabType, out baseprefab))
                {
                    width += baseprefab.AdjustWidth;
                    height += baseprefab.AdjustHeight;
                }

                if(owner.mViewRect.width != width || owner.mViewRect.height != height)
                {
                    // The stored size includes the prefab's adjust size, matching the comparison
                    // above.
                    owner.mViewRect.width = width;
                    owner.mViewRect.height = height;

                    IsRelativeDirty = true;
                }
            }
        }

        return retItem;
    }

    /// <summary>
    /// Returns one draw item to the remaining pool: it is parented under UnUseNode, moved to
    /// UnUsedItemWorldPos, added to the remaining dictionary and then given OnDespawnedDrawItem. An
    /// item that is not in the used pool for this type is logged and left untouched.
    /// </summary>
    public void UnUseItem(System.Type basePrefabType, RsUILayoutDrawItem item)
    {
        Dictionary<int, RsUILayoutDrawItem> remainDic;
        if(!mRemainItemDic.TryGetValue(basePrefabType, out remainDic))
        {
            remainDic = new Dictionary<int, RsUILayoutDrawItem>();
            mRemainItemDic.Add(basePrefabType, remainDic);
        }

        Dictionary<int, RsUILayoutDrawItem> useDic;
        if(!mUsedItemDic.TryGetValue(basePrefabType, out useDic))
        {
            useDic = new Dictionary<int, RsUILayoutDrawItem>();
            mUsedItemDic.Add(basePrefabType, useDic);
        }

        if(!useDic.ContainsKey(item.GetInstanceID()))
        {
            RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUILayout UnUseItem() wrong useItem !!!!");
            return;
        }

        useDic.Remove(item.GetInstanceID());

        if(remainDic.ContainsKey(item.GetInstanceID()))
        {
            RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUILayout UnUseItem() Duplicate remainDic !!!!");
            return;
        }

        if(item.transform.parent != UnUseAttachNode)
        {
            item.transform.parent = UnUseAttachNode;
            NGUITools.MarkParentAsChanged(item.gameObject);
        }
        item.transform.position = UnUsedItemWorldPos;

        remainDic.Add(item.GetInstanceID(), item);
        item.OnDespawnedDrawItem();
    }

    /// <summary>
    /// Moves every used item of every type into the remaining pool and empties each used
    /// dictionary, while keeping the per-type dictionaries themselves. BeginLayout and ClearLayout
    /// call it so that the items survive between layouts.
    /// </summary>
    public void UnUseItemAll()
    {
        IDictionaryEnumerator e = mUsedItemDic.GetEnumerator();
        while(e.MoveNext())
        {
            System.Type basePrefubType = e.Key as System.Type;
            Dictionary<int, RsUILayoutDrawItem> useDic = e.Value as Dictionary<int, RsUILayoutDrawItem>;

            Dictionary<int, RsUILayoutDrawItem> remainDic;
            if(!mRemainItemDic.TryGetValue(basePrefubType, out remainDic))
            {
                remainDic = new Dictionary<int, RsUILayoutDrawItem>();
                mRemainItemDic.Add(basePrefubType, remainDic);
            }

            foreach(KeyValuePair<int,RsUILayoutDrawItem> v in useDic)
            {
                RsUILayoutDrawItem item = v.Value;
                // Before ItemAttachTarget has ever been touched UnUseNode is null, so reparenting
                // is skipped then, but the item is still moved to the parked position and
                // despawned.
                if(UnUseAttachNode != null && item.transform.parent != UnUseAttachNode)
                {
                    item.transform.parent = UnUseAttachNode;
                    NGUITools.MarkParentAsChanged(item.gameObject);
                }
                item.transform.position = UnUsedItemWorldPos;
                item.OnDespawnedDrawItem();
                remainDic.Add(v.Key, v.Value);
            }
            useDic.Clear();
        }
    }

    /// <summary>
    /// Collects draw items of type T, used items first and then, unless onlyUsedItem is set, the
    /// remaining ones. With checkAssignableFrom every registered type that T can be assigned from
    /// is scanned, so a base class finds its subclasses. Without it only the pool keyed exactly by
    /// typeof(T) is read. Each call returns a new list.
    /// </summary>
    public List<T> FindDrawItems<T>(bool onlyUsedItem, bool checkAssignableFrom) where T : RsUILayoutDrawItem
    {
        List<T> retItemList = new List<T>();
        T item = default(T);

        Dictionary<int, RsUILayoutDrawItem> dic = null;
        if (checkAssignableFrom)
        {
            IDictionaryEnumerator e = mUsedItemDic.GetEnumerator();
            while (e.MoveNext())
            {
                System.Type basePrefubType = (System.Type)e.Key;
                dic = e.Value as Dictionary<int, RsUILayoutDrawItem>;

                if (typeof(T).IsAssignableFrom(basePrefubType) && dic != null)
                {
                    foreach (RsUILayoutDrawItem o in dic.Values)
                    {
                        item = o as T;
                        if (item != null)
                        {
                            retItemList.Add(item);
                        }
                    }
                }
            }
        }
        else
        {
            if (mUsedItemDic.TryGetValue(typeof(T), out dic))
            {
                foreach (RsUILayoutDrawItem o in dic.Values)
                {
                    item = o as T;
                    if (item != null)
                    {
                        retItemList.Add(item);
                    }
                }
            }
        }

        if (!onlyUsedItem)
        {
            Dictionary<int, RsUILayoutDrawItem> remainDic = null;
            if (checkAssignableFrom)
            {
                IDictionaryEnumerator e = mRemainItemDic.GetEnumerator();
                while (e.MoveNext())
                {
                    System.Type basePrefubType = (System.Type)e.Key;
                    remainDic = e.Value as Dictionary<int, RsUILayoutDrawItem>;

                    if (typeof(T).IsAssignableFrom(basePrefubType) && remainDic != null)
                    {
                        foreach (RsUILayoutDrawItem o in remainDic.Values)
                        {
                            item = o as T;
                            if (item != null)
                            {
                                retItemList.Add(item);
                            }
                        }
                    }
                }
            }
            else
            {
                if (mRemainItemDic.TryGetValue(typeof(T), out remainDic))
                {
                    foreach (RsUILayoutDrawItem o in remainDic.Values)
                    {
                        item = o as T;
                        if (item != null)
                        {
                            retItemList.Add(item);
                        }
                    }
                }
            }
        }

        return retItemList;
    }
    #endregion
    #region Public Functions
    /// <summary>
    /// Null until BeginLayout and again after ClearLayout.
    /// </summary>
    public RsUILayoutMain MainLayoutGroup
    {
        get { return mMainLayoutGroup; }
    }

    /// <summary>
    /// Tears down the current layout without destroying objects. Draw items go back to the pool,
    /// item registrations are cleared, the attach target returns to this transform, and the main
    /// group and the cursor are dropped.
    /// </summary>
    public void ClearLayout()
    {
        UnUseItemAll();
        UnRegisterLayoutItemAll();

        ItemAttachTarget = null;
        mMainLayoutGroup = null;
        tempParentGroup = null;
        tempCurrentGroup = null;
    }

    /// <summary>
    /// Starts a new layout tree in the given direction. Items from the previous layout are returned
    /// to the pool and unregistered first, and the optional target becomes the attach parent, null
    /// meaning this object. The cursor then points at the new main group, so the following
    /// Begin/Add calls nest under it.
    /// </summary>
    public RsUILayoutMain BeginLayout(eRsLayoutDir dir, Transform target = null)
    {
        IsRelativeDirty = true;

        UnUseItemAll();
        UnRegisterLayoutItemAll();

        ItemAttachTarget = target;
        mMainLayoutGroup = new RsUILayoutMain(this, dir);

        tempParentGroup = null;
        tempCurrentGroup = mMainLayoutGroup;

        return mMainLayoutGroup;
    }

    /// <summary>
    /// Finishes the layout by recalculating relative rects and view positions. Because an item
    /// spawned during these steps can change size and set IsRelativeDirty again, the loop repeats
    /// until the flag stays clear. A warning is logged once more than 2 passes were needed, but
    /// there is no upper limit on passes.
    /// </summary>
    public void EndLayout()
    {
        if(mMainLayoutGroup == null)
        {
            RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUILayout EndLayout Error !!!!!");
            return;
        }

        int count = 0;
        while(IsRelativeDirty)
        {
            IsRelativeDirty = false;

            mMainLayoutGroup.CalculateRelativeRect();
            mMainLayoutGroup.CalculateViewPos();

            count++;
            if(count > 2)
            {
                RsDebug.LogWarning(eRsDebug.UILayout, gameObject, "RsUILayout.Refresh Calculate Count = {0}", count.ToString());
            }
        }
    }

    /// <summary>
    /// Lays out and clips the content for scroll position pos. A pending relayout is applied first,
    /// then clipping runs with the start offset. If clipping makes any spawned item change size
    /// (UseItem sets IsRelativeDirty), the relayout and the clipping are repeated until the layout
    /// is stable. OnRefreshAfter runs once at the end. Before BeginLayout the call only logs and
    /// returns.
    /// </summary>
    public void Refresh(Vector2 pos)
    {
        if (mMainLayoutGroup == null)
        {
            RsDebug.Log(eRsDebug.UILayout, gameObject, "RsUILayout Refresh Error [ MainLayoutGroup is null ]!!!!!");
            return;
        }

        int count = 0;
        if (IsRelativeDirty)
        {
            mMainLayoutGroup.CalculateRelativeRect();
            mMainLayoutGroup.CalculateViewPos();
            IsRelativeDirty = false;
        }

        mMainLayoutGroup.CalculateClipping(pos + LayoutStartOffset, LayoutClippingKind, LayoutClipRealRect, false);
        while (IsRelativeDirty)
        {
            IsRelativeDirty = false;

            mMainLayoutGroup.CalculateRelativeRect();
            mMainLayoutGroup.CalculateViewPos();
            mMainLayoutGroup.CalculateClipping(pos + LayoutStartOffset, LayoutClippingKind, LayoutClipRealRect, false);

            count++;
            if (count > 2)
            {
                RsDebug.LogWarning(eRsDebug.UILayout, gameObject, "RsUILayout.Refresh Calculate Count = {0}", count.ToString());
            }
        }
        OnRefreshAfter();
    }
    protected virtual void OnRefreshAfter(){}

   
    /// <summary>
    /// Points the cursor at an existing group so Add calls target it. The parent is taken from the
    /// group's mParent through a direct cast, so that parent must be an RsUILayoutGroup.
    /// </summary>
    public void SetCurrentGroup(RsUILayoutGroup group)
    {
        tempParentGroup = (RsUILayoutGroup)group.mParent;
        tempCurrentGroup = group;
    }

    /// <summary>
    /// Moves the cursor one level up: the parent becomes current and its own parent, if that is a
    /// group, becomes the parent. Example: with Main &gt; A &gt; B open, ending B leaves current A
    /// with parent Main, and ending A leaves current Main.
    /// </summary>
    public void ParentToCurrent()
    {
        RsUILayoutGroup tempgroup = tempParentGroup != null ? tempParentGroup.mParent as RsUILayoutGroup : null;
        RsUILayoutGroup thisgroup = tempParentGroup;

        tempParentGroup = tempgroup;
        tempCurrentGroup = thisgroup;
    }

    /// <summary>
    /// Opens a vertical group, attaches it to the current group at insertPosition (-1 appends), and
    /// makes it current until EndVertical. With a base prefab type, half the prefab's adjust width
    /// is passed twice and half its adjust height twice as the group's spacing. For example
    /// AdjustWidth 10 and AdjustHeight 6 give 5, 5, 3, 3.
    /// </summary>
    public RsUILayoutGroup BeginVertical(string name, eRsLayoutAlign align = eRsLayoutAlign.Center, int insertPosition = -1, Type basePrefabType = null, RsUILayoutItem.DrawData drawData = null)
    {
        RsUILayoutGroup group = new RsUILayoutGroup(this, eRsLayoutDir.Vertical, name, align, basePrefabType, drawData);
        if(basePrefabType != null)
        {
            RsUILayoutBasePrefab baseprefab = GetBasePrefab(basePrefabType);
            if(baseprefab == null)
            {
                RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUILayout.BeginVertical Failed!!! < BasePrefab is Null = {0} >", basePrefabType.ToString());
            }
            else
            {
                group.SetSpacing(baseprefab.AdjustWidth / 2, baseprefab.AdjustWidth / 2, baseprefab.AdjustHeight / 2, baseprefab.AdjustHeight / 2);
            }
        }

        // The group that was current becomes the parent of the new one. When nothing is current,
        // the existing parent receives the group instead.
        if(tempCurrentGroup != null)
        {
            tempParentGroup = tempCurrentGroup;
        }
        tempCurrentGroup = group;
        tempParentGroup.AttachChild(group, insertPosition);
        return tempCurrentGroup;
    }

    /// <summary>
    /// The closing call must match: if the current group is not vertical, only an error is logged
    /// and the cursor stays where it is. The group's rect is calculated before the cursor moves up.
    /// </summary>
    public void EndVertical()
    {
        if(tempCurrentGroup == null || tempCurrentGroup.mDir != eRsLayoutDir.Vertical)
        {
            RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUILayout EndVertical Error !!!!!");
            return;
        }

        tempCurrentGroup.CalculateRelativeRect();
        tempCurrentGroup = null;
        ParentToCurrent();
    }

    /// <summary>
    /// Same group construction as BeginVertical, but the group is attached straight to parentRect
    /// and the cursor is not moved, so no EndVertical follows. A null parentRect does nothing.
    /// </summary>
    public void AttachVertical(RsUILayoutRect parentRect , string name , eRsLayoutAlign align = eRsLayoutAlign.Center , int insertPosition = -1, Type basePrefabType = null , RsUILayoutItem.DrawData drawData = null)
    {
        if(parentRect != null)
        {
            RsUILayoutGroup group = new RsUILayoutGroup(this , eRsLayoutDir.Vertical, name , align , basePrefabType , drawData);
            if(basePrefabType != null)
            {
                RsUILayoutBasePrefab baseprefab = GetBasePrefab(basePrefabType);
                if(baseprefab == null)
                {
                    RsDebug.LogError(eRsDebug.UILayout , gameObject , "RsUILayout.AttachVertical Failed!!! < BasePrefab is Null = {0} >" , basePrefabType.ToString());
                }
                else
                {
                    group.SetSpacing(baseprefab.AdjustWidth / 2 , baseprefab.AdjustWidth / 2 , baseprefab.AdjustHeight / 2 , baseprefab.AdjustHeight / 2);
                }
            }

            parentRect.AttachChild(group , insertPosition);
        }
    }

    /// <summary>
    /// Horizontal counterpart of BeginVertical, using the same spacing rule and the same cursor
    /// handling. The call must be closed by EndHorizontal.
    /// </summary>
    public RsUILayoutGroup BeginHorizontal(string name, eRsLayoutAlign align = eRsLayoutAlign.Center, int insertPosition = -1, Type basePrefabType = null, RsUILayoutItem.DrawData drawData = null)
    {
        RsUILayoutGroup group = new RsUILayoutGroup(this , eRsLayoutDir.Horizontal , name , align , basePrefabType , drawData);
        if(basePrefabType != null)
        {
            RsUILayoutBasePrefab baseprefab = GetBasePrefab(basePrefabType);
            if(baseprefab == null)
            {
                RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUILayout.BeginHorizontal Failed!!! < BasePrefab is Null = {0} >", basePrefabType.ToString());
            }
            else
            {
                group.SetSpacing(baseprefab.AdjustWidth / 2 , baseprefab.AdjustWidth / 2 , baseprefab.AdjustHeight / 2 , baseprefab.AdjustHeight / 2);
            }
        }

        if(tempCurrentGroup != null)
        {
            tempParentGroup = tempCurrentGroup;
        }
        tempCurrentGroup = group;
        tempParentGroup.AttachChild(group, insertPosition);
        return group;
    }


    public void EndHorizontal()
    {
        if(tempCurrentGroup == null || tempCurrentGroup.mDir != eRsLayoutDir.Horizontal)
        {
            RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUILayout EndHorizontal Error !!!!!");
            return;
        }

        tempCurrentGroup.CalculateRelativeRect();
        tempCurrentGroup = null;
        ParentToCurrent();
    }

    /// <summary>
    /// Horizontal counterpart of AttachVertical that also returns the new group. It returns null
    /// when parentRect is null.
    /// </summary>
    public RsUILayoutGroup AttachHorizontal(RsUILayoutRect parentRect , string name , eRsLayoutAlign align = eRsLayoutAlign.Center , int insertPosition = -1, Type basePrefabType = null , RsUILayoutItem.DrawData drawData = null)
    {
        if(parentRect != null)
        {
            RsUILayoutGroup group = new RsUILayoutGroup(this , eRsLayoutDir.Horizontal , name , align , basePrefabType , drawData);
            if(basePrefabType != null)
            {
                RsUILayoutBasePrefab baseprefab = GetBasePrefab(basePrefabType);
                if(baseprefab == null)
                {
                    RsDebug.LogError(eRsDebug.UILayout , gameObject , "RsUILayout.AttachHorizontal Failed!!! < BasePrefab is Null = {0} >" , basePrefabType.ToString());
                }
                else
                {
                    group.SetSpacing(baseprefab.AdjustWidth / 2 , baseprefab.AdjustWidth / 2 , baseprefab.AdjustHeight / 2 , baseprefab.AdjustHeight / 2);
                }
            }

            parentRect.AttachChild(group, insertPosition);
            return group;
        }
        return null;
    }

    /// <summary>
    /// Appends a fixed-size gap to the current group, or to the parent when no group is current. It
    /// logs and adds nothing when the cursor is empty.
    /// </summary>
    public void AddSpace(int sizeX, int sizeY)
    {
        RsUILayoutGroup parentGroup = null;
        if(tempCurrentGroup == null)
        {
            if(tempParentGroup == null)
            {
                RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUILayout AddSpace Error !!!!! tempCurrentGroup is null");
                return;
            }
            parentGroup = tempParentGroup;
        }
        else
        {
            parentGroup = tempCurrentGroup;
        }

        AttachSpace(parentGroup , sizeX, sizeY, -1);
    }

    public void AttachSpace(RsUILayoutRect parentRect , int sizeX, int sizeY, int insertPosition = -1)
    {
        if(parentRect != null)
        {
            parentRect.AttachChild(new RsUILayoutSpace(this, sizeX, sizeY), insertPosition);
        }
    }

    /// <summary>
    /// Creates a layout item that spans wCount by hCount prefab cells, each cell counting its
    /// adjust size. Example: Width 100, AdjustWidth 10 and wCount 2 give a width of 220. No draw
    /// item is spawned here; the rect only reserves space in the tree.
    /// </summary>
    public RsUILayoutItem AttachItem(RsUILayoutRect parentRect , System.Type basePrefabType , RsUILayoutItem.DrawData callbackObj , eRsLayoutAlign align , int wCount , int hCount , int insertPosition = -1)
    {
        if(parentRect == null)
        {
            return null;
        }

        RsUILayoutBasePrefab baseprefab = GetBasePrefab(basePrefabType);
        if(baseprefab == null)
        {
            RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUILayout.AttachItem Failed!!! < BasePrefab is Null = {0} >", basePrefabType.ToString());
            return null;
        }

        RsUILayoutItem item = new RsUILayoutItem(this, basePrefabType, callbackObj , align);
        item.mViewRect.width = baseprefab.Width * wCount + baseprefab.AdjustWidth * wCount;
        item.mViewRect.height = baseprefab.Height * hCount + baseprefab.AdjustHeight * hCount;

        parentRect.AttachChild(item, insertPosition);
        return item;
    }

    /// <summary>
    /// Attaches an item of one prefab cell to the current group, falling back to the parent when
    /// nothing is current. These four arguments select the one-cell AttachItem overload.
    /// </summary>
    public RsUILayoutItem AddItem(System.Type basePrefabType, RsUILayoutItem.DrawData callbackObj, int insertPosition = -1)
    {
        RsUILayoutGroup parentGroup = null;
        if(tempCurrentGroup == null)
        {
            if(tempParentGroup == null)
            {
                RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUILayout AddItem Error !!!!! tempCurrentGroup is null");
                return null;
            }
            parentGroup = tempParentGroup;
        }
        else
        {
            parentGroup = tempCurrentGroup;
        }

        return AttachItem(parentGroup, basePrefabType, callbackObj, insertPosition);
    }

    /// <summary>
    /// One-cell item whose rect is the prefab size plus its adjust size, the same total that
    /// UseItem later compares against when an item reports UpdateRect.
    /// </summary>
    public RsUILayoutItem AttachItem(RsUILayoutRect parentRect , System.Type basePrefabType , RsUILayoutItem.DrawData callbackObj , int insertPosition = -1)
    {
        if (parentRect == null)
        {
            return null;
        }

        RsUILayoutBasePrefab baseprefab = GetBasePrefab(basePrefabType);
        if (baseprefab == null)
        {
            RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUILayout.AttachItem Failed!!! < BasePrefab is Null = {0} >", basePrefabType.ToString());
            return null;
        }

        RsUILayoutItem item = new RsUILayoutItem(this, basePrefabType, callbackObj);
        item.mViewRect.width = baseprefab.Width + baseprefab.AdjustWidth;
        item.mViewRect.height = baseprefab.Height + baseprefab.AdjustHeight;

        parentRect.AttachChild(item, insertPosition);
        return item;
    }

    /// <summary>
    /// Attaches an already built layout item to the current group after resizing its rect to one
    /// prefab cell. The align argument is not used by this overload.
    /// </summary>
    public RsUILayoutItem AttachItem(RsUILayoutItem layoutItem, eRsLayoutAlign align , int insertPosition = -1)
    {
        RsUILayoutBasePrefab baseprefab = GetBasePrefab(layoutItem.GetBasePrefabType());
        if(baseprefab == null)
        {
            RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUILayout AddItem Error !!!!! basePrefab is null");
            return null;
        }

        RsUILayoutGroup parentGroup = null;
        if(tempCurrentGroup == null)
        {
            if(tempParentGroup == null)
            {
                RsDebug.LogError(eRsDebug.UILayout, gameObject, "RsUILayout AddItem Error !!!!! tempCurrentGroup is null");
                return null;
            }
            parentGroup = tempParentGroup;
        }
        else
        {
            parentGroup = tempCurrentGroup;
        }

        layoutItem.mViewRect.width = baseprefab.Width + baseprefab.AdjustWidth;
        layoutItem.mViewRect.height = baseprefab.Height + baseprefab.AdjustHeight;
        parentGroup.AttachChild(layoutItem, insertPosition);

        return layoutItem;
    }
    #endregion

    #region Layout Event


    /// <summary>
    /// Clears only the bookkeeping lists. Draw items and groups are left as they are.
    /// </summary>
    public void UnRegisterLayoutItemAll()
    {
        UniqueItemDic.Clear();
        HaveItemList.Clear();
    }

    /// <summary>
    /// The unique-key entry is removed whenever the key is present, without checking that it maps
    /// to this particular item.
    /// </summary>
    public void UnRegisterLayoutItem(RsUILayoutItem item)
    {
        if (HaveItemList.Contains(item))
        {
            HaveItemList.Remove(item);
        }

        if (item.mDrawData != null && UniqueItemDic.ContainsKey(item.mDrawData.UniqueKey) == true)
        {
            UniqueItemDic.Remove(item.mDrawData.UniqueKey);
        }
    }

    /// <summary>
    /// Every item joins HaveItemList. An item with a positive UniqueKey is also indexed unless the
    /// key is already taken, in which case the first item keeps the key and the duplicate is only
    /// logged.
    /// </summary>
    public void RegisterLayoutItem(RsUILayoutItem item)
    {
        HaveItemList.Add(item);

        if (item.mDrawData != null && item.mDrawData.UniqueKey > 0)
        {
            if (UniqueItemDic.ContainsKey(item.mDrawData.UniqueKey) == false)
            {
                UniqueItemDic[item.mDrawData.UniqueKey] = item;
            }
            else
            {
                RsDebug.LogError(eRsDebug.UILayout , this , "RegisterLayoutItem Failed. duplcate uniqueKey. [ uniqueKey = {0} ] " , item , item.mDrawData.UniqueKey);
            }
        }
    }

    /// <summary>
    /// Returns the live list rather than a copy, so changes made by the caller affect this layout's
    /// registry.
    /// </summary>
    public List<RsUILayoutItem> GetLayoutItems()
    {
        return HaveItemList;
    }

    /// <summary>
    /// Uses the dictionary indexer, so an unregistered or non-positive key throws
    /// KeyNotFoundException instead of returning null.
    /// </summary>
    public RsUILayoutItem GetLayoutItem(long uniqueKey)
    {
        return UniqueItemDic[uniqueKey];
    }

    public LayoutEventFunc onLayoutEvent
    {
        get
        {
            return mLayoutEventFunc;
        }
        set
        {
            mLayoutEventFunc = value;
        }
    }

    public delegate void LayoutEventFunc(eRsLayoutEvent layoutEvent , RsUILayoutItem item , RsUILayoutDrawItem drawItem);
    /// <summary>
    /// Forwards the event to the onLayoutEvent delegate when one is set. Overrides can add
    /// handling, and they skip the delegate unless they call this base method.
    /// </summary>
    public virtual void OnLayoutEvent(eRsLayoutEvent layoutEvent , RsUILayoutItem item , RsUILayoutDrawItem drawItem)
    {
        if(mLayoutEventFunc != null)
        {
            mLayoutEventFunc(layoutEvent, item , drawItem);
        }
    }

    /// <summary>
    /// Empty hooks called from Awake, Start, Update and LateUpdate, so derived classes do not need
    /// to hide the Unity message methods.
    /// </summary>
    protected virtual void OnAwakeLayout() { }

    protected virtual void OnStartLayout() { }
    protected virtual void OnLateUpdateLayout() { }
    protected virtual void OnUpdateLayout() { }

    public enum eRegisterKind
    {
        None,
        List,
        UniqueKeyDic,
    }

    public virtual void OnPressLayoutItem(bool pressed)
    { }

    public virtual void OnDragLayoutItem(Vector2 delta)
    {}

    public virtual void OnScrollLayoutItem(float delta) 
    { }
    #endregion
    #region Unity Methods
    /// <summary>
    /// Prefabs are registered before OnAwakeLayout, so derived classes can already use
    /// GetBasePrefab in their hook.
    /// </summary>
    private void Awake()
    {
        InitBasePrefab();
        OnAwakeLayout();

        if (OverlaySubState != null) OverlaySubState.IgnoreWindowShowHideAction = true;
    }

    /// <summary>
    /// Registers every inspector prefab once, or again when force is set. Each pass resets the
    /// attach target and clears the prefab table first, so a forced pass does not hit the
    /// duplicate-key Add. Null entries are skipped. Each prefab needs a UIWidget at its root, whose
    /// width and height become the base cell size; without one the entry is logged and left out. In
    /// play mode each registration also pre-makes PremakeCount items.
    /// </summary>
    protected void InitBasePrefab( bool force = false )
    {
        if ( mInitBasePrefab == false || force == true )
        {
            // The flag is set before registering, so the nested InitBasePrefab calls made by
            // GetBasePrefab and MakeItem during registration return immediately instead of
            // recursing.
            mInitBasePrefab = true;

            ItemAttachTarget = null;
            UnRegisterBasePrefabAll();

            if ( m_LayoutBasePrefab != null )
            {
                for ( int n = 0 ; n < m_LayoutBasePrefab.Length ; n++ )
                {
                    if ( m_LayoutBasePrefab[n] == null || m_LayoutBasePrefab[n].Prefab == null )
                    {
                        continue;
                    }

                    UIWidget widget = m_LayoutBasePrefab[n].Prefab.GetComponent<UIWidget>();
                    if ( widget != null )
                    {
                        // n is passed as the array number, so GetBasePrefab(int) finds the prefab
                        // by its index in m_LayoutBasePrefab even when earlier entries were
                        // skipped.
                        RegisterBasePrefab( m_LayoutBasePrefab[n].Prefab.gameObject , n , widget.width , widget.height , m_LayoutBasePrefab[n].AdjustWidth , m_LayoutBasePrefab[n].AdjustHeight , m_LayoutBasePrefab[n].PremakeCount );
                    }
                    else
                    {
                        Debug.LogError( "RsUILayoutScrollView layoutBasePrefab must have Widget!!!" );
                    }
                }
            }
        }
    }

    void Start()
    {
        OnStartLayout();
    }

    void Update()
    {
        OnUpdateLayout();
    }

    void LateUpdate()
    {
        OnLateUpdateLayout();
    }
    #endregion
}
