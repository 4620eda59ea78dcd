/*
 * Wraps a command outcome as a result code, a JSON string of a Res_Base whose retCode follows that
 * outcome, and optional string parameters.
 */
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class RsCmdResult
    {

        public Ref_CmdResult  m_cmdResult  = Ref_CmdResult.SUCCESS;
        public string m_datajsonString = null;
        public List<string> m_subParams = new List<string>();

        public RsCmdResult()
        {
            // The default constructor marks the request as undefined and leaves the JSON null.
            m_cmdResult = Ref_CmdResult.UNDEFINED_REQUEST;
        }

        public RsCmdResult(Res_Base obj)
        {
            m_cmdResult = Ref_CmdResult.SUCCESS;
            // The caller's object is changed: retCode becomes 200 and isClientMode true before it
            // is serialized.
            obj.retCode = 200;
            obj.isClientMode = true;
            m_datajsonString = RsNetFunction.ToJson(obj);
            m_subParams = null;
        }

        public RsCmdResult(Ref_CmdResult cmdResult, params object[] subParams)
        {
            m_cmdResult = cmdResult;

            Res_Base obj = new Res_Base();
            obj.retCode = (int)cmdResult;
            obj.isClientMode = true;
            m_datajsonString = RsNetFunction.ToJson(obj);
            

            m_subParams.Clear();
            // Each parameter is stored through ToString, so a null element throws.
            for (int i = 0; i < subParams.Length; i++ )
            {
                m_subParams.Add(subParams[i].ToString());
            }

        }
    }
}
