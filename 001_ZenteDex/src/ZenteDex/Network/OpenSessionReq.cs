/*
 * Empty request that only sets its endpoint, the one v2 path among these requests.
 */
namespace ZenteDex.Network
{
   	public class OpenSessionReq : Req_Valrinor
	{
	   	public override string Url
		{
		   	get{ return "myhome_game://v2/session/open"; }
		}
	}
}
