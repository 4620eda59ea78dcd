/*
 * Post-response delegates with the same parameters as the pre-response ones, but returning
 * nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    // Post 방식용 델리게이트 
    public delegate void RsPostCommonResult(System.Type resType, Ref_CmdResult cmdesult, List<string> subParams, bool useRetry);
    public delegate void RsBasePostCommonResponse(Res_Base resBase, Res_ValrinorSubInfo resValrinorSubInfo, bool useRetry);
}
