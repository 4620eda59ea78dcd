/*
 * Plain holders for a login outcome with its token and integer, and a command outcome with its
 * data and string parameters.
 */
using System.Collections.Generic;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public class RsLoginResult
    {
        public eRsNetLoginResult result;
        public string tokenID;
        public int data = 0;
    }



    public class RsCommandResult
    {
        public Ref_CmdResult cmdResult;
        public string data;
        public List<string> subParams;
    }


}
