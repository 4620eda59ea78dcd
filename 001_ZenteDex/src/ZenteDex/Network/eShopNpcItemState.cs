using UnityEngine;

namespace ZenteDex.Network
{
    // 클라이언트 내부 코드
    [System.Flags]
    public enum eShopNpcItemState
    {
        None = 0,
        AvailablePurchase = 1 << 0,             // 구매 가능 상태.
        /// <summary>
        /// 2 &lt;&lt; 0 is 2, the bit next to AvailablePurchase, so both can be set at once.
        /// </summary>
        WaitStock = 2 << 0                      // 상점 입고 대기 상태.
    }
}
