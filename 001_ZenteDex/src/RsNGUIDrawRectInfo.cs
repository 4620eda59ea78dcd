/*
 * Serializable rectangle data for NGUI drawing: min and max corners, x and y ratios, an offset
 * ratio and a size multiplier, with the rect kind looked up from its string name the first time it
 * is read.
 */
using UnityEngine;

[System.Serializable]
public class RsNGUIDrawRectInfo
{
    public string KindName;
    private bool initKind = false;
    private eNGUIRectKind mKindValue;
    public eNGUIRectKind KindValue
    {
        get
        {
            // The lookup runs once and is cached; changing KindName afterwards does not change
            // KindValue.
            if (!initKind)
            {
                mKindValue = RsEnum.eNGUIRectKind_GetValue(KindName);
                initKind = true;
            }
            return mKindValue;
        }
    }
    public Vector3 minPos = new Vector3();
    public Vector3 maxPos = new Vector3();
    public float xRatio = 1.0f;
    public float yRatio = 1.0f;
    public Vector2 OffsetRatio = new Vector2(0.0f, 0.0f);
    public float SizeMultiply = 1.0f; //광고 프리팹 배너 크기 조정 용도

    /// <summary>
    /// Copies only the corners and the two ratios; KindName, OffsetRatio and SizeMultiply keep
    /// their own values.
    /// </summary>
    public void CopyValue(RsNGUIDrawRectInfo other)
    {
        minPos.x = other.minPos.x;
        minPos.y = other.minPos.y;
        minPos.z = other.minPos.z;

        maxPos.x = other.maxPos.x;
        maxPos.y = other.maxPos.y;
        maxPos.z = other.maxPos.z;

        xRatio = other.xRatio;
        yRatio = other.yRatio;
    }

    public bool Equals(RsNGUIDrawRectInfo other)
    {
        // Compares the same subset that CopyValue copies, using exact float equality; other must
        // not be null because its fields are read directly.
        if (minPos.x != other.minPos.x)
            return false;
        if (minPos.y != other.minPos.y)
            return false;
        if (minPos.z != other.minPos.z)
            return false;

        if (maxPos.x != other.maxPos.x)
            return false;
        if (maxPos.y != other.maxPos.y)
            return false;
        if (maxPos.z != other.maxPos.z)
            return false;

        if (xRatio != other.xRatio)
            return false;
        if (yRatio != other.yRatio)
            return false;
        return true;
    }

}
