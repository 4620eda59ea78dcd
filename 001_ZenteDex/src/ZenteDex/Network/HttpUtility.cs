using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using ZenteDex.GameData;

namespace ZenteDex.Network
{
    public static class HttpUtility
    {
        // Posts the request as JSON to url/subUrl and applies the reply; a transport error is
        // applied as CONNECT_ERROR.
        public static IEnumerator HttpPost2(string url, IRsFunction func, Req_Base packet, string subUrl)
        {
            string reqJson = RsNetFunction.ToJson(packet);
            Dictionary<string, string> headers = new Dictionary<string, string>();
            headers["Content-Type"] = "application/json";

            WWW www = new WWW(url + "/" + subUrl, Encoding.UTF8.GetBytes(reqJson), headers);
            yield return www;

            if (string.IsNullOrEmpty(www.error))
                func.Execute(www.text);
            else
                func.Execute(Ref_CmdResult.CONNECT_ERROR);
        }
    }
}
