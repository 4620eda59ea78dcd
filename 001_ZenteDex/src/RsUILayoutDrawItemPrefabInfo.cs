/*
 * Serializable inspector entry naming a draw-item prefab, its size adjustments and a premake
 * count.
 */
using System;
using UnityEngine;


[System.Serializable]
public class RsUILayoutDrawItemPrefabInfo
{
    public RsUILayoutDrawItem Prefab;
    public int AdjustWidth;
    public int AdjustHeight;
    public int PremakeCount;
}
