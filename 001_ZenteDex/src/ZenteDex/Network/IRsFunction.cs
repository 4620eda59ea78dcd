/*
 * Contract for one pending network call. It can be run from a command result, raw JSON, both, or
 * both plus Valrinor sub-info; it reports expiry and timeout, and exposes its result and response
 * object.
 */
using UnityEngine;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    // 클라이언트 내부 코드
    public interface IRsFunction
    {
        void Execute(Ref_CmdResult cmd);                                                        // 처리;
        void Execute(string json);

        void Execute(Ref_CmdResult cmd, string json);
        void ExecuteValrinor(Ref_CmdResult cmd, string json, Res_ValrinorSubInfo subInfo);
        bool IsExpired();


        void TimeOut();                                                     // 처리;
        Ref_CmdResult GetResult();
        
        object GetResponse();
    }
}
