/*
 * Request naming a food field object and its owner; Url returns its fixed endpoint.
 */
namespace ZenteDex.Network
{
   	public class EatFoodReq : Req_Valrinor
	{
		public string ownerId;
		public long fieldObjectId;

		public override string Url
		{
		   	get{ return "myhome_game://v1/field/food/eat"; }
		}
	}
}
