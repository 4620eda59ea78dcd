/*
 * Holds one draw-item prefab type's instance, measured size and size adjustments. When no instance
 * is spawned, RsUILayoutItem sizes itself from Width plus AdjustWidth and Height plus
 * AdjustHeight.
 */
using System;
using UnityEngine;


public class RsUILayoutBasePrefab
{
    public Type PrefabType;
    public GameObject mObject;
    public float Width;
    public float Height;
    public int ArrayNum;
    /// <summary>
    /// The constructor does not set this, so it stays 0.
    /// </summary>
    public int CreateIndex;
    public float AdjustWidth;
    public float AdjustHeight;


    public RsUILayoutBasePrefab(Type prefabType, GameObject obj, int arrayNum, float width, float height, float adjustWidth, float adjustHeight)
    {
        PrefabType = prefabType;
        mObject = obj;
        ArrayNum = arrayNum;
        Width = width;
        Height = height;
        AdjustWidth = adjustWidth;
        AdjustHeight = adjustHeight;
    }
}
