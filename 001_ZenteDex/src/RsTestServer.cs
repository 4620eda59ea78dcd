using UnityEngine;
using ZenteDex.Network;

/// <summary>
/// Inspector-held test server settings; the request objects are edited in the inspector as fields.
/// </summary>
public class RsTestServer : MonoBehaviour 
{
    public string Url = "http://10.10.0.128:10005/myroom";
    public string AddUrlLogin = "session/login";

    public Req_Login ReqLogin = new Req_Login();    //.  인자를 Json형태식의 문자열을 편집해서 처리한다.

    /// <summary>
    /// Uses the same path as the login request.
    /// </summary>
    public string AddUrlCreateUser = "session/login";

    public Req_CreateUser ReqCreateUser = new Req_CreateUser();    //. 인자를 Json형태식의 문자열을 편집해서 처리한다.
}
