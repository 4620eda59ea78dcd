/*
 * Network delegate types and a handler contract. One delegate returns an eCommonResponse from a
 * response type, command result and sub-parameters; another receives a parsed base response;
 * IRsDelegate turns a JSON string into an RsCmdResult.
 */
using UnityEngine;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    // 클라이언트 내부 코드
    public delegate eCommonResponse RsPreCommonResult(System.Type resType, Ref_CmdResult cmdesult, System.Collections.Generic.List<string> subParams, bool useRetry);
    public delegate void RsBasePreCommonResponse(Res_Base resBase, Res_ValrinorSubInfo resValrinorSubInfo, bool useRetry);
    
    // 클라이언트 내부 코드
    public interface IRsDelegate
    {
        RsCmdResult Execute(string json);
    }
}
