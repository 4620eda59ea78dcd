using UnityEngine;

namespace ZenteDex.Network
{
    // 클라이언트 내부 코드
    public interface Handler
    {
        /// <summary>
        /// This is the only member. Implementers return their URL as a string.
        /// </summary>
        string Url();
    }
}
