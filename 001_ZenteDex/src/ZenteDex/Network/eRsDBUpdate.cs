/*
 * Bit flags choosing which stored data to refresh; there is no zero member.
 */
using UnityEngine;

namespace ZenteDex.Network
{
    /// <summary>
    /// 처리상황별 플로우
    /// </summary>
    [System.Flags]
    public enum eRsDBUpdate
    {
        CollectFarmList = 1 << 0,
        FarmingTime = 1 << 1,
        DecoPoint = 1 << 2,
        RequestList = 1 << 3,
        UpdateLoginTime = 1 << 4,
        DailyInit = 1 << 5,
        /// <summary>
        /// int.MaxValue sets bits 0 to 30, so it includes every flag above.
        /// </summary>
        All = int.MaxValue
    }
}
