/*
 * Request with no fields of its own; only its endpoint Url is set.
 */
namespace ZenteDex.Network
{
   	public class GetS3ConfigReq : Req_Valrinor
	{
	   	public override string Url
		{
		   	get{ return "myhome_game://v1/game/getS3Config"; }
		}
	}
}
