using UnityEngine;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public delegate void RsEvent<TEventArgs>(TEventArgs e);

    public delegate void RsEvent<T1, T2>(T1 e, T2 ee);

    public delegate eCommonResponse RsCommandEvent<RES, RESArgs>(Ref_CmdResult cmdesult, RES e, RESArgs args);

    /// <summary>
    /// Same as RsCommandEvent with an added Res_ValrinorSubInfo. Both return eCommonResponse to the
    /// caller.
    /// </summary>
    public delegate eCommonResponse RsValrinorEvent<RES, RESArgs>(Ref_CmdResult cmdesult, RES e, RESArgs args, Res_ValrinorSubInfo subInfo);
    
    public delegate RsCmdResult RsHandler<REQ>(REQ req);
}
