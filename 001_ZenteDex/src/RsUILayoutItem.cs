/*
 * A layout leaf backed by a pooled draw item of one prefab type, held weakly and read through
 * GetDrawItem. Its size is the spawned instance's widget size, or the prefab's recorded size when
 * no instance exists, plus the prefab's adjustments. That size is recomputed only while
 * IsDirtyViewRect is set. When clipping makes the item visible, it takes an instance from the
 * layout, positions it and runs its update hooks. When hidden, it gives the instance back only if
 * the layout despawns on clipping out.
 */
using System;
using UnityEngine;


public class RsUILayoutItem : RsUILayoutRect
{
    public class DrawData
    {
        /// <summary>
        /// Counts written by SetLengthCount.
        /// </summary>
        public int wCount = 0;
        public int hCount = 0;

        public virtual long UniqueKey
        {
            get { return -1; }
        }
        /// <summary>
        /// Subclasses override these; the base returns -1 for both.
        /// </summary>
        public virtual int RealIndex
        {
            get
            {
                return -1; // 없을 경우 리턴 -1, 내부적으로 기본계산식 사용(원하는 식으로 오버라이딩 해서 사용하세요)
            }
        }

        /// <summary>
        /// Each count is capped at its maximum and becomes 1 when not positive. Example: w 5 with
        /// wMax 3 gives 3, and w 0 gives 1.
        /// </summary>
        public void SetLengthCount(int w, int h, int wMax, int hMax)
        {
            wCount = 1;
            hCount = 1;

            if (w > 0)
            {
                wCount = (w > wMax) ? wMax : w;
            }
            if (h > 0)
            {
                hCount = (h > hMax) ? hMax : h;
            }
        }
    }

    protected System.Type mBasePrefabType = null;
    /// <summary>
    /// Weak, so the layout item does not keep the instance alive.
    /// </summary>
    protected System.WeakReference mInstObject = null;
    protected DrawData m_DrawData = null;
    protected bool mIsDirtyViewRect = false;


    public RsUILayoutItem(RsUILayout layout, System.Type baseItemType, DrawData drawData, eRsLayoutAlign align = eRsLayoutAlign.Center)
        : base(layout, align)
    {
        mBasePrefabType = baseItemType;
        m_DrawData = drawData;
    }

    public DrawData mDrawData
    {
        get { return m_DrawData; }
    }

    public System.Type GetBasePrefabType()
    {
        return mBasePrefabType;
    }

    public bool IsDirtyViewRect
    {
        set { mIsDirtyViewRect = value; }
        get { return mIsDirtyViewRect; }
    }

    public T GetDrawItem<T>() where T : RsUILayoutDrawItem
    {
        // Returns null once the instance is gone or when it is not a T.
        if ((mInstObject != null) && (mInstObject.Target != null))
        {
            return (mInstObject.Target as T);
        }
        return null;
    }

    public RsUILayoutDrawItem GetDrawItem()
    {
        return GetDrawItem<RsUILayoutDrawItem>();
    }

    public T GetDrawData<T>() where T : DrawData
    {
        return m_DrawData as T;
    }

    public override string ToString()
    {
        return mBasePrefabType.ToString();
    }

    protected void SetDrawData(DrawData drawData)
    {
        m_DrawData = drawData;
    }

    public override void CalculateRelativeRect()
    {
        // The flag is cleared even when no prefab info is found, which leaves the old size in
        // place.
        if (IsDirtyViewRect == true)
        {
            RsUILayoutBasePrefab prefabInfo = mLayout.GetBasePrefab(mBasePrefabType);
            if (prefabInfo != null)
            {
                RsUILayoutDrawItem item = GetDrawItem();
                if (item != null)
                {
                    mViewRect.width = item.drawWidth + prefabInfo.AdjustWidth;
                    mViewRect.height = item.drawHeight + prefabInfo.AdjustHeight;
                }
                else
                {
                    mViewRect.width = prefabInfo.Width + prefabInfo.AdjustWidth;
                    mViewRect.height = prefabInfo.Height + prefabInfo.AdjustHeight;
                }
            }

            IsDirtyViewRect = false;
        }
    }

    public override void CalculateRealRect(Vector2 offset)
    {
        base.CalculateRealRect(offset);
    }

    public override void CalculateItemPos()
    {
        SettingItemPos();
    }

    public virtual void SettingItemPos()
    {
        RsUILayoutDrawItem item = GetDrawItem();
        if (item != null)
        {
            if (item.mWidget != null)
            {
                Vector3[] v = item.mWidget.localCorners;

                // localCorners[0] and [2] are the bottom-left and top-right corners, so this is
                // the widget's centre in the item's space. Example: a real-rect centre of (100,
                // -50) and a widget centre of (10, 0) give a local position of (90, -50).
                Vector3 vCenter = (v[2] + v[0]) / 2;
                item.transform.localPosition = new Vector3(mRealRect.center.x - vCenter.x, mRealRect.center.y - vCenter.y, 0f);
            }
        }
    }

    public override void OnChangedClippingRectIn(bool rectIn)
    {
        RsUILayoutDrawItem item = GetDrawItem();
        if (item != null)
        {
            item.OnClippingRectInDrawItem(this, rectIn);
        }
    }

    public override void OnChangedVisible(bool visible)
    {
        // A layout item with no prefab type never spawns anything.
        if (mBasePrefabType == null)
        {
            return;
        }

        RsUILayoutDrawItem item = GetDrawItem();
        if (visible == true && item == null)
        {
            // The spawn position uses view coordinates; SettingItemPos then moves the instance
            // onto the real rect.
            item = mLayout.UseItem(mBasePrefabType, new Vector3(mViewRect.x, mViewRect.y, 0), this);
            if (item != null)
            {
                mInstObject = new WeakReference(item);
            }
            SettingItemPos();

            // SpawnDrawItem is raised even when UseItem returned null.
            if (item != null)
            {
                item.EventExecuteUpdateInfo();
                item.OnUpdateDrawItem(this);
            }

            mLayout.OnLayoutEvent(eRsLayoutEvent.SpawnDrawItem, this, item);
        }
        else if (visible == false && item != null)
        {
            // Under any other despawn kind, a hidden item keeps its instance.
            if (mLayout.LayoutDespawnKind == eRsLayoutDespawnKind.ClippingOut)
            {
                mLayout.UnUseItem(mBasePrefabType, item);
                mInstObject = null;
                mLayout.OnLayoutEvent(eRsLayoutEvent.DespawnDrawItem, this, null);
            }
        }
    }
}
