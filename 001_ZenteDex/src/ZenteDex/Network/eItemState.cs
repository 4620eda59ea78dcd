/*
 * Bit flags for item states; one value can carry several, and None is zero.
 */
using UnityEngine;

namespace ZenteDex.Network
{
    // 클라이언트 내부 코드
    [System.Flags]
    public enum eItemState
    {
        None = 0,

        IsUseItem = 1 << 0,
        IsCheckEndBuff = 1 << 1,
        IsEquip = 1 << 2,
        IsWear = 1 << 3,
        IsPost = 1 << 4,
        IsGetItem = 1 << 5,

        IsFood = 1 << 6,
    }
}
