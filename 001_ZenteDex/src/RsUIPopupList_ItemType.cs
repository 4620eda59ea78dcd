/*
 * Popup list variant that creates a CDEnumItemType context and sets it on a NguiRootContext on the
 * same object, adding that component if missing, before base Awake runs.
 */
using UnityEngine;

using ZenteDex.GameContext;

[ContextLinkAttribute(typeof(CDEnumItemType))]
public class RsUIPopupList_ItemType : RsUIPopupList
{
    CDEnumItemType mItemTypeContext;

    public override void Awake()
    {
        mItemTypeContext = new CDEnumItemType();
        NguiRootContext root = base.gameObject.GetComponent<NguiRootContext>();
        if (null == root)
        {
            root = base.gameObject.AddComponent<NguiRootContext>();
        }
        root.SetContext(mItemTypeContext);

        base.Awake();
    }

}
