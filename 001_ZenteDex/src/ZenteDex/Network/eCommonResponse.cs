using UnityEngine;

namespace ZenteDex.Network
{
    // 클라이언트 내부 코드
    public enum eCommonResponse
    {
        /// <summary>
        /// NextExecute is 0, so an unassigned value reads as NextExecute.
        /// </summary>
        NextExecute,
        PassThrough,
    }
}
