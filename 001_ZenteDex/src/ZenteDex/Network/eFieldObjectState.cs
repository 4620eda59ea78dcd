/*
 * Bit flags for a field object's upgrade state, which can be combined.
 */
using UnityEngine;

namespace ZenteDex.Network
{
    // 클라이언트 내부 코드
    [System.Flags]
    public enum eFieldObjectState
    {
        None = 0,
        UpgradeProgress = 1 << 0,
        UpgradeFinish = 1 << 1,
        UpgradeReady = 1 << 2,
        UpgradeMax = 1 << 3,
        /// <summary>
        /// 15 is 1|2|4|8, the union of all four upgrade bits.
        /// </summary>
        UpgradeFlags = 15,
    }
}
