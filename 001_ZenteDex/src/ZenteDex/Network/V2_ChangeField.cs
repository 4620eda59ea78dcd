/*
 * Two empty request and response types; the request doesn't override Url.
 */
namespace ZenteDex.Network
{
   	public class ChangeFieldReq : Req_Valrinor
   	{
   	}

   	public class ChangeFieldRes : Res_Valrinor
	{
   	}
}
