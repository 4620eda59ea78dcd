using UnityEngine;

namespace ZenteDex.Network
{
    // 클라이언트 내부 코드
    public enum ePostSenderKind
    {
        /// <summary>
        /// None is 0, the default. Max is 5 and counts None as well.
        /// </summary>
        None,                               // 없음
        Notice,                             // 공지 / 카네모
        User,                               // 유저
        Npc,                                // NPC
        Sysop,                              // 운영자
        Max
    }
}
