/*
 * Login outcomes: success values count up from 0, failures from 100.
 */
using UnityEngine;

namespace ZenteDex.Network
{
    // 클라이언트 내부 코드
    public enum eRsNetLoginResult
    {
        OK,
        SUCCESS,
        COMPLETE,
        ERROR = 100,
        TIMEOUT,
        EXPIRED,
        FAIL,
    }
}
